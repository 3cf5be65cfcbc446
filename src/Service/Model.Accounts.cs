/*
 * Reads and edits the account entries in the XML properties document that LoadProperties returns,
 * and saves edits through SaveProperties. Each lookup walks the uuid elements under
 * Scripty/accounts/account and treats each uuid's parent as the account element, so an account is
 * found only if it has a uuid child. Status changes follow a fixed chain: Disable moves active to
 * inactive, Enable moves inactive back to active, and Delete moves only inactive to deleted, so an
 * active account must be disabled before it can be deleted. Setters stamp the changed attribute
 * with SetXmlDateTime on each element they write. They return false without saving when nothing
 * matched or nothing changed.
 */
namespace Scripty.Service
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    internal partial class Model
    {
        public partial class Accounts
        {
            /// <summary>
            /// List of Tasks in the selected Account
            /// </summary>
            /// <param name="AccountUuid"></param>
            /// <param name="TaskStatus"></param>
            /// <returns></returns>
            public static List<Tasks> Children(string AccountUuid, StatusSelection TaskStatus = StatusSelection.Active, SortingType Sorting = SortingType.Default, Exchange Msg = null)
            {
                // The list stays empty, and is returned empty, when the properties document cannot
                // be loaded or no account has the given uuid.
                List<Tasks> Tasks = new List<Tasks>();

                if (LoadProperties(Msg) != null)
                {
                    // Each match is a uuid element, and its parent is the account element that the
                    // loop below reads for tasks, repository and uuid. If several accounts carry
                    // the same uuid, tasks from all of them end up in the list.
                    foreach (XmlNode Account in LoadProperties(Msg).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        // Uuids are compared as exact, case-sensitive strings.
                        if (AccountUuid == Account.InnerText)
                        {
                            // Selects the status element of each task, so a task with no status
                            // child is skipped even under StatusSelection.All. The status
                            // element's parent is the task element that the lookups below read.
                            foreach (XmlNode accTask in Account.ParentNode.SelectNodes(BuildXPath(propertiesNode_tasks, propertiesNode_task, propertiesNode_status)))
                            {
                                // Any of these seven children may be absent, and each missing one
                                // becomes a null property on the built Tasks object rather than an
                                // error.
                                XmlNode accTaskUuid = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid));
                                XmlNode accTaskTitle = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_title));
                                XmlNode accTaskDescription = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_description));
                                XmlNode accTaskFile = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file));
                                XmlNode accTaskType = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type));
                                XmlNode accTaskStatus = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status));
                                XmlNode accTaskRank = accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank));

                                // Filters on the text of the task's status element. The first
                                // three cases add the task only when that text equals the matching
                                // propertiesValue constant, and All adds every task that has a
                                // status element. There is no default branch, so any other enum
                                // value adds nothing.
                                switch (TaskStatus)
                                {
                                    case StatusSelection.Active:
                                        {
                                            // Path is set only when both the account's repository
                                            // element and the task's file element exist, and is
                                            // their Path.Combine result. AccountUuid is copied
                                            // from the account's own uuid element.
                                            if (accTask.InnerText == propertiesValue_active)
                                                Tasks.Add(new Tasks
                                                {
                                                    Title = accTaskTitle != null ? accTaskTitle.InnerText : null,
                                                    Uuid = accTaskUuid != null ? accTaskUuid.InnerText : null,
                                                    Description = accTaskDescription != null ? accTaskDescription.InnerText : null,
                                                    File = accTaskFile != null ? accTaskFile.InnerText : null,
                                                    Type = accTaskType != null ? accTaskType.InnerText : null,
                                                    Status = accTaskStatus != null ? accTaskStatus.InnerText : null,
                                                    Rank = accTaskRank != null ? accTaskRank.InnerText : null,
                                                    Path = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)) != null && accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)) != null ? Path.Combine(Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)).InnerText, accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)).InnerText) : null,
                                                    AccountUuid = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)) != null ? Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)).InnerText : null,
                                                });
                                            break;
                                        }
                                    case StatusSelection.Inactive:
                                        {
                                            // Builds the same projection as the active case, taken
                                            // only for tasks whose status text is the inactive
                                            // value.
                                            if (accTask.InnerText == propertiesValue_inactive)
                                                Tasks.Add(new Tasks
                                                {
                                                    Title = accTaskTitle != null ? accTaskTitle.InnerText : null,
                                                    Uuid = accTaskUuid != null ? accTaskUuid.InnerText : null,
                                                    Description = accTaskDescription != null ? accTaskDescription.InnerText : null,
                                                    File = accTaskFile != null ? accTaskFile.InnerText : null,
                                                    Type = accTaskType != null ? accTaskType.InnerText : null,
                                                    Status = accTaskStatus != null ? accTaskStatus.InnerText : null,
                                                    Rank = accTaskRank != null ? accTaskRank.InnerText : null,
                                                    Path = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)) != null && accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)) != null ? Path.Combine(Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)).InnerText, accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)).InnerText) : null,
                                                    AccountUuid = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)) != null ? Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)).InnerText : null,
                                                });
                                            break;
                                        }
                                    case StatusSelection.Deleted:
                                        {
                                            // Builds the same projection again, taken only for
                                            // tasks whose status text is the deleted value.
                                            if (accTask.InnerText == propertiesValue_deleted)
                                                Tasks.Add(new Tasks
                                                {
                                                    Title = accTaskTitle != null ? accTaskTitle.InnerText : null,
                                                    Uuid = accTaskUuid != null ? accTaskUuid.InnerText : null,
                                                    Description = accTaskDescription != null ? accTaskDescription.InnerText : null,
                                                    File = accTaskFile != null ? accTaskFile.InnerText : null,
                                                    Type = accTaskType != null ? accTaskType.InnerText : null,
                                                    Status = accTaskStatus != null ? accTaskStatus.InnerText : null,
                                                    Rank = accTaskRank != null ? accTaskRank.InnerText : null,
                                                    Path = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)) != null && accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)) != null ? Path.Combine(Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)).InnerText, accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)).InnerText) : null,
                                                    AccountUuid = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)) != null ? Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)).InnerText : null,
                                                });
                                            break;
                                        }
                                    case StatusSelection.All:
                                        {
                                            // Adds every task that has a status element, whatever
                                            // its value, with the same fields as the cases above.
                                            Tasks.Add(new Tasks
                                            {
                                                Title = accTaskTitle != null ? accTaskTitle.InnerText : null,
                                                Uuid = accTaskUuid != null ? accTaskUuid.InnerText : null,
                                                Description = accTaskDescription != null ? accTaskDescription.InnerText : null,
                                                File = accTaskFile != null ? accTaskFile.InnerText : null,
                                                Type = accTaskType != null ? accTaskType.InnerText : null,
                                                Status = accTaskStatus != null ? accTaskStatus.InnerText : null,
                                                Rank = accTaskRank != null ? accTaskRank.InnerText : null,
                                                Path = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)) != null && accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)) != null ? Path.Combine(Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_repository)).InnerText, accTask.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_file)).InnerText) : null,
                                                AccountUuid = Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)) != null ? Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid)).InnerText : null,
                                            });
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }

                // Only Ranking reorders the list. The default keeps tasks in document order, and a
                // list of zero or one task is left alone. Every Rank must parse as an integer
                // here, since int.Parse throws on null or non-numeric text, for example a task
                // whose rank element is missing.
                if (Tasks.Count > 1 && Sorting == SortingType.Ranking)
                {
                    // Orders by ascending numeric rank, so ranks 10, 2 and 1 come out as 1, 2, 10
                    // rather than in text order. List.Sort is not stable, so tasks with equal rank
                    // may swap places.
                    Tasks.Sort((x, y) => int.Parse(x.Rank).CompareTo(int.Parse(y.Rank)));
                }

                return Tasks;
            }

            /// <summary>
            /// Add new account
            /// </summary>
            /// <param name="AccountTitle"></param>
            /// <param name="IdKey"></param>
            /// <param name="Msg"></param>
            /// <returns></returns>
            public static string Add(string AccountTitle, string IdKey = null, Exchange Msg = null)
            {
                // The uuid generated here is used for the uuid element, for the repository folder
                // name and, when no key is passed, to derive the id key.
                Guid accountGuid = Guid.NewGuid();
                string accountUuid = accountGuid.ToString();

                if (IdKey == null)
                {
                    // Runs before the properties document is checked, so a key is produced even
                    // when the method then returns null.
                    IdKey = NewIdKey(accountUuid, Msg);
                }

                if (LoadProperties(Msg) != null) // First we check if Properties file exist.
                {
                    // Every new element is created by this document so it can be appended into its
                    // tree.
                    XmlDocument XmlPropertiesFile = LoadProperties(Msg);
                    XmlElement XmlAccount = XmlPropertiesFile.CreateElement(propertiesNode_account);
                    // Every element written below gets its own changed stamp from SetXmlDateTime.
                    XmlAccount.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                    XmlElement XmlTitle = XmlPropertiesFile.CreateElement(propertiesNode_title);
                    XmlTitle.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    XmlTitle.InnerText = AccountTitle;

                    XmlElement XmlUuid = XmlPropertiesFile.CreateElement(propertiesNode_uuid);
                    XmlUuid.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    XmlUuid.InnerText = accountUuid;

                    XmlElement Xmlidkey = XmlPropertiesFile.CreateElement(propertiesNode_idKey);
                    Xmlidkey.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    Xmlidkey.InnerText = IdKey;

                    XmlElement XmlRepository = XmlPropertiesFile.CreateElement(propertiesNode_repository);
                    XmlRepository.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    // Each account gets its own folder, named after its uuid, under the default
                    // repository directory.
                    XmlRepository.InnerText = Path.Combine(DefaultAppDirectories(AppDirectories.Repository), accountUuid).ToString();

                    XmlElement XmlLastTaskType = XmlPropertiesFile.CreateElement(propertiesNode_lastTaskType);
                    XmlLastTaskType.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    // New accounts start with C# as the last task type, an active status and the
                    // default child sorting.
                    XmlLastTaskType.InnerText = "C#";

                    XmlElement XmlTaskStatus = XmlPropertiesFile.CreateElement(propertiesNode_status);
                    XmlTaskStatus.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    XmlTaskStatus.InnerText = propertiesValue_active;

                    XmlElement XmlRank = XmlPropertiesFile.CreateElement(propertiesNode_rank);
                    XmlRank.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    // NewRank is computed before this account is appended, so it does not count
                    // the new account itself. With three active or inactive accounts already
                    // present, the new one gets rank 4.
                    XmlRank.InnerText = NewRank(Msg).ToString();

                    XmlElement XmlSorting = XmlPropertiesFile.CreateElement(propertiesNode_childSorting);
                    XmlSorting.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    XmlSorting.InnerText = propertiesValue_default;

                    // Children are appended in a fixed order. Readers in this file look them up by
                    // name, not by position.
                    XmlAccount.AppendChild(XmlTitle);
                    XmlAccount.AppendChild(XmlUuid);
                    XmlAccount.AppendChild(Xmlidkey);
                    XmlAccount.AppendChild(XmlRepository);
                    XmlAccount.AppendChild(XmlLastTaskType);
                    XmlAccount.AppendChild(XmlTaskStatus);
                    XmlAccount.AppendChild(XmlRank);
                    XmlAccount.AppendChild(XmlSorting);

                    // Creates the accounts container on first use, directly under the Scripty
                    // root. SelectSingleNode("Scripty") must find that root, or the append throws.
                    if (XmlPropertiesFile.SelectSingleNode(BuildXPath("Scripty", propertiesNode_accounts)) == null)
                    {
                        XmlElement XmlAccounts = XmlPropertiesFile.CreateElement(propertiesNode_accounts);
                        XmlPropertiesFile.SelectSingleNode("Scripty").AppendChild(XmlAccounts);
                    }
                    ((XmlElement)XmlPropertiesFile.SelectSingleNode(BuildXPath("Scripty", propertiesNode_accounts))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                    XmlPropertiesFile.SelectSingleNode(BuildXPath("Scripty", propertiesNode_accounts)).AppendChild(XmlAccount);

                    // The account directory is created only after the save succeeds. If creating
                    // it then fails, the method returns null even though the account entry has
                    // already been saved, so a null return does not mean nothing was written.
                    if (SaveProperties(Msg) != false)
                        if (CreateAccountDirectory(accountUuid, Msg))
                            return accountUuid;
                        else
                            return null;
                    else
                        return null;
                }
                else
                {
                    // Without a properties document nothing is created, and the caller gets null.
                    return null;
                }
            }

            /// <summary>
            /// Disables Account.
            /// </summary>
            /// <param name="AccountUuid"></param>
            /// <returns></returns>
            public static bool Disable(string AccountUuid)
            {
                // Changes only an account whose status is currently active. An inactive or deleted
                // account, an unknown uuid or a missing document all give false without saving.
                if (LoadProperties(null) != null) // First we check if Properties file exist.
                {
                    foreach (XmlNode Account in LoadProperties(null).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        // The status element is read directly, so a matched account must have one.
                        if (AccountUuid == Account.InnerText
                            && Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_active)
                        {
                            // Updating XML Element Status
                            Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText = propertiesValue_inactive;
                            ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                            // Returns on the first match, so later accounts sharing the uuid are
                            // left untouched. The result is whatever SaveProperties reports.
                            return SaveProperties(null);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Enables Account.
            /// </summary>
            /// <param name="AccountUuid"></param>
            /// <returns></returns>
            public static bool Enable(string AccountUuid)
            {
                // Mirrors Disable: only an inactive account is switched back to active, and
                // everything else gives false.
                if (LoadProperties(null) != null) // First we check if Properties file exist.
                {
                    foreach (XmlNode Account in LoadProperties(null).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (AccountUuid == Account.InnerText
                            && Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_inactive)
                        {
                            // Updating XML Element Status
                            Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText = propertiesValue_active;
                            ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                            return SaveProperties(null);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Delete Account.
            /// </summary>
            /// <param name="AccountUuid"></param>
            /// <returns></returns>
            public static bool Delete(string AccountUuid)
            {
                // Only an inactive account can be marked deleted, so calling this on an active
                // account returns false and Disable must come first. The entry stays in the
                // document, now carrying the deleted value.
                if (LoadProperties(null) != null) // First we check if Properties file exist.
                {
                    foreach (XmlNode Account in LoadProperties(null).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (AccountUuid == Account.InnerText
                            && Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_inactive)
                        {
                            // Updating XML Element Status
                            Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText = propertiesValue_deleted;
                            ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                            return SaveProperties(null);
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Renames the first account with the given uuid and requires it to have a title
            /// element. Unlike the status setters, it writes and saves even when the title is
            /// unchanged.
            /// </summary>
            public static bool RememberTitle(string AccountUuid, string Title, Exchange Msg = null)
            {
                if (LoadProperties(Msg) != null) // First we check if Properties file exist.
                {
                    foreach (XmlNode Account in LoadProperties(Msg).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (AccountUuid == Account.InnerText)
                        {
                            // Updating XML Element Title
                            Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_title)).InnerText = Title;
                            ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_title))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                            // Called after the new title is written and before SaveProperties. The
                            // method's return value depends only on the save.
                            UpdateIdKey(AccountUuid, null);

                            return SaveProperties(Msg);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Get new rank value.
            /// </summary>
            /// <returns></returns>
            public static int NewRank(Exchange Msg = null)
            {
                // The counts come from All. With two active and one inactive account the result is
                // 1 + 2 + 1 = 4, and deleted accounts are never counted.
                return 1 + All(StatusSelection.Active, SortingType.Default, null).Count + All(StatusSelection.Inactive, SortingType.Default, null).Count;
            }

            /// <summary>
            /// Writes only when the stored childSorting text differs from
            /// GetChildSortingString(Type). Setting the current value again returns false and saves
            /// nothing, and the account must already have a childSorting element.
            /// </summary>
            public static bool SetChildSortingType(string AccountUuid, SortingType Type, Exchange Msg = null)
            {
                if (LoadProperties(null) != null) // First we check if Properties file exist.
                {
                    foreach (XmlNode Account in LoadProperties(null).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (AccountUuid == Account.InnerText
                            && Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_childSorting)).InnerText != GetChildSortingString(Type))
                        {
                            // Updating XML Element ChildSorting
                            Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_childSorting)).InnerText = GetChildSortingString(Type);
                            ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_childSorting))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                            return SaveProperties(null);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns the uuid of the active task in the account whose rank is the nearest one
            /// below CurrentRank, or null when no task ranks below it. With ranks 1, 3 and 4 and
            /// CurrentRank 4, the gaps are 3 and 1, so the task ranked 3 wins.
            /// </summary>
            public static string ChildRankHigherUuid(string AccountUuid, int CurrentRank)
            {
                // The starting gap is 999, so a task whose rank is 999 or more below CurrentRank
                // is never picked.
                int lowerRank = 999;
                string uuid = null;
                List<Tasks> Tasks = Children(AccountUuid);
                foreach (Tasks Task in Tasks)
                {
                    // A rank that is missing or not a number is treated as 1.
                    int i = int.TryParse(Task.Rank, out int rank) ? rank : 1;
                    // The strict comparison keeps the first task found when two tasks share the
                    // nearest rank.
                    if (i < CurrentRank && CurrentRank - i < lowerRank)
                    {
                        lowerRank = CurrentRank - i;
                        uuid = Task.Uuid;
                    }
                }
                return uuid;
            }

            /// <summary>
            /// Looks upward as the counterpart of ChildRankHigherUuid. With ranks 2, 5 and 7 and
            /// CurrentRank 2, the gaps are 3 and 5, so the task ranked 5 is returned. It returns
            /// null when nothing ranks above CurrentRank.
            /// </summary>
            public static string ChildRankLowerUuid(string AccountUuid, int CurrentRank)
            {
                // Gaps of 999 or more are ignored here as well. Ties again keep the first task
                // found, and unparseable ranks count as 1.
                int higherRank = 999;
                string uuid = null;
                List<Tasks> Tasks = Children(AccountUuid);
                foreach (Tasks Task in Tasks)
                {
                    int i = int.TryParse(Task.Rank, out int rank) ? rank : 1;
                    if (i > CurrentRank && i - CurrentRank < higherRank)
                    {
                        higherRank = i - CurrentRank;
                        uuid = Task.Uuid;
                    }
                }
                return uuid;
            }

            /// <summary>
            /// Returns the text of Scripty/memory/defaultAccountUuid. A missing element and an
            /// empty text are both reported as null, meaning no default.
            /// </summary>
            public static string DefaultUuid()
            {
                if (LoadProperties(null) != null && LoadProperties(null).SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid)) != null && LoadProperties(null).SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid)).InnerText != "")
                {
                    return LoadProperties(null).SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid)).InnerText;
                }

                return null;
            }

            /// <summary>
            /// The default argument of empty text clears the stored default, which DefaultUuid then
            /// reports as null. The memory element and its defaultAccountUuid child must already
            /// exist, since their text is read directly.
            /// </summary>
            public static bool SetDefaultUuid(string AccountUuid = "")
            {
                if (LoadProperties(null) != null)
                {
                    XmlDocument doc = LoadProperties(null);
                    // Writes only when the value changes, so setting the uuid already stored
                    // returns false and saves nothing.
                    if (doc.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid)).InnerText != AccountUuid)
                    {
                        doc.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid)).InnerText = AccountUuid;
                        ((XmlElement)doc.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_defaultAccountUuid))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        return SaveProperties(null);
                    }
                }
                return false;
            }

            /// <summary>
            /// Reports whether an account with this uuid exists in the requested status. A missing
            /// properties document or an unknown uuid gives false.
            /// </summary>
            public static bool Exists(string AccountUuid, StatusSelection AccountStatus = StatusSelection.Active, Exchange Msg = null)
            {
                if (LoadProperties(Msg) != null)
                {
                    foreach (XmlNode Account in LoadProperties(Msg).SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        // A uuid match whose status differs from AccountStatus does not end the
                        // search. A later account with the same uuid can still match.
                        if (Account.InnerText == AccountUuid)
                        {
                            switch (AccountStatus)
                            {
                                case StatusSelection.Active:
                                    {
                                        // For the three specific selections the status element is
                                        // read directly, so it must exist on the matched account.
                                        if (Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_active)
                                            return true;
                                        break;
                                    }
                                case StatusSelection.Inactive:
                                    {
                                        if (Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_inactive)
                                            return true;
                                        break;
                                    }
                                case StatusSelection.Deleted:
                                    {
                                        if (Account.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)).InnerText == propertiesValue_deleted)
                                            return true;
                                        break;
                                    }
                                case StatusSelection.All:
                                    {
                                        // All accepts any account with a matching uuid and never
                                        // reads its status element.
                                        return true;
                                    }
                            }
                        }
                    }
                }

                return false;
            }
        }
    }
}
