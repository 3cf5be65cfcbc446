/*
 * Keeps task records inside the accounts of the XML properties document: it creates C# tasks,
 * changes their status, edits titles and descriptions, reorders them by rank, and clones or moves
 * them together with their parameters. Lookups load the document through LoadProperties and find a
 * task or account by matching the inner text of a uuid element under the Scripty/accounts/account
 * path, then work on that element's parent. Edits also stamp the changed attribute with
 * SetXmlDateTime and write back through SaveProperties. Status changes only swap the status text
 * between the active, inactive and deleted values; the task element stays in the document. Rank is
 * an integer per account, starting at 1, and moving a task swaps its rank with one neighbour
 * instead of renumbering. Run counts and last-run times are kept through Data, not in the XML.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace Scripty.Service
{
    internal partial class Model
    {
        public partial class Accounts
        {
            public partial class Tasks
            {
                /// <summary>
                /// Field holder for one task as returned by ByUuid; Rank is a string here, so
                /// RankUp and RankDown parse it with int.TryParse and fall back to 1.
                /// </summary>
                public string Title;
                public string Uuid;
                public string Status;
                /// <summary>
                /// For tasks made by AddCSharp this is the task uuid followed by ".cs".
                /// </summary>
                public string File;
                public string Type;
                public string Path;
                public string Description;
                public string AccountUuid;
                public string Rank;

                public partial class Parameters
                {
                    /// <summary>
                    /// Field holder for one task parameter; Clone and Move read its Key, Type and
                    /// Uuid to rebuild the parameter under a new task.
                    /// </summary>
                    public string Uuid;
                    public string Status;
                    public string Key;
                    public string Type;
                    public string Rank;
                }

                /// <summary>
                /// Creates a C# task in the account whose uuid element equals AccountUuid and
                /// returns the new task uuid, or null if any step fails. It builds the task element
                /// with title, description, uuid, file, type, status and rank children, appends it
                /// to the account's tasks container, saves, then creates the account directory and
                /// default script and updates the id key.
                /// </summary>
                public static string AddCSharp(string TaskTitle, string AccountUuid, string Description = "", Exchange Msg = null) 
                {
                    // One GUID string serves as the task uuid and as the base of the script file
                    // name.
                    Guid NewTaskUuid = Guid.NewGuid();
                    string NewTaskUuidString = NewTaskUuid.ToString();

                    // A null document means the properties could not be loaded, and the method
                    // returns null without creating anything.
                    if (LoadProperties(Msg) != null)
                    {
                        XmlDocument _CurrentProperties = LoadProperties(Msg);
                        XmlElement _NewTask = _CurrentProperties.CreateElement(propertiesNode_task);
                        // Each new element gets its own changed timestamp, so the task and all its
                        // fields start out with their creation time.
                        _NewTask.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _TitleField = _CurrentProperties.CreateElement(propertiesNode_title);
                        _TitleField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _DescriptionField = _CurrentProperties.CreateElement(propertiesNode_description);
                        _DescriptionField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _UuidField = _CurrentProperties.CreateElement(propertiesNode_uuid);
                        _UuidField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _FileField = _CurrentProperties.CreateElement(propertiesNode_file);
                        _FileField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _TypeField = _CurrentProperties.CreateElement(propertiesNode_type);
                        _TypeField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _StatusField = _CurrentProperties.CreateElement(propertiesNode_status);
                        _StatusField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                        XmlElement _RankField = _CurrentProperties.CreateElement(propertiesNode_rank);
                        _RankField.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        _TitleField.InnerText = TaskTitle;
                        _DescriptionField.InnerText = Description;
                        _UuidField.InnerText = NewTaskUuidString;
                        _FileField.InnerText = NewTaskUuidString + ".cs";
                        _TypeField.InnerText = "C#";
                        // New tasks start active, so Exists with its default
                        // StatusSelection.Active finds them right away.
                        _StatusField.InnerText = propertiesValue_active;
                        // Rank is computed before the task is appended, so it is the current child
                        // count plus one; an account with four children gives the new task rank 5.
                        _RankField.InnerText = NewRank(AccountUuid, Msg).ToString();

                        _NewTask.AppendChild(_TitleField);
                        _NewTask.AppendChild(_DescriptionField);
                        _NewTask.AppendChild(_UuidField);
                        _NewTask.AppendChild(_FileField);
                        _NewTask.AppendChild(_TypeField);
                        _NewTask.AppendChild(_StatusField);
                        _NewTask.AppendChild(_RankField);

                        // Walks every account uuid element; only the one whose text equals
                        // AccountUuid receives the task. If none matches, nothing is saved and the
                        // method ends with null.
                        foreach (XmlNode Account in _CurrentProperties.SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts,
                            propertiesNode_account, propertiesNode_uuid}))) 
                        {
                            if (Account.InnerText == AccountUuid)
                            {
                                // An account that has no tasks yet has no tasks container, so one
                                // is created first; without it the lookups below would return
                                // null, and the cast and AppendChild would throw.
                                if (Account.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_tasks })) == null)
                                {
                                    XmlElement _Tasks = _CurrentProperties.CreateElement(propertiesNode_tasks);
                                    Account.ParentNode.AppendChild(_Tasks);
                                }

                                ((XmlElement)Account.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_tasks }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                // The container's changed stamp is refreshed before the append,
                                // and AppendChild puts the new task after the existing ones in
                                // document order.
                                Account.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_tasks })).AppendChild(_NewTask);

                                // The order is: save the properties, create the account directory,
                                // write the default script, update the id key. A failure returns
                                // null, but earlier steps are not undone, so the saved task
                                // element can exist without its script.
                                if (!SaveProperties(Msg))
                                {
                                    return null;
                                }

                                if (!CreateAccountDirectory(AccountUuid, Msg))
                                {
                                    return null;
                                }

                                if (!CreateDefaultTaskCSharp(AccountUuid, NewTaskUuidString, Msg))
                                {
                                    return null;
                                }

                                // The uuid is returned only when UpdateIdKey succeeds; on false
                                // the loop goes on, and the method returns null unless another
                                // account node carries the same uuid.
                                if (Accounts.UpdateIdKey(AccountUuid, Msg))
                                {
                                    return NewTaskUuidString;
                                }
                            }
                        }
                    }

                    return null;
                }
        
                /// <summary>
                /// Switches a task from active to inactive. The task is found by uuid across all
                /// accounts; AccountUuid is used only for UpdateIdKey. A task that is missing,
                /// already inactive or deleted gives false, and nothing is saved.
                /// </summary>
                public static bool Disable(string TaskUuid, string AccountUuid, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts,
                            propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            // Both the uuid and the current status must match; a matching task
                            // with a different status is skipped and the search goes on.
                            if (TaskUuid == Uuid.InnerText && Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText == propertiesValue_active)
                            {
                                Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText = propertiesValue_inactive;
                                ((XmlElement)Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                // UpdateIdKey runs before the save and its result is ignored; the
                                // return value comes only from SaveProperties.
                                Accounts.UpdateIdKey(AccountUuid);
                                return SaveProperties(Msg);
                            }
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Mirror of Disable: switches a task from inactive to active and saves. A task
                /// that is missing, already active or deleted gives false, so this cannot bring
                /// back a deleted task.
                /// </summary>
                public static bool Enable(string TaskUuid, string AccountUuid, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts,
                            propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (TaskUuid == Uuid.InnerText && Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText == propertiesValue_inactive)
                            {
                                Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText = propertiesValue_active;
                                ((XmlElement)Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                // As in Disable, the id key is updated before the save and its
                                // result does not affect the return value.
                                Accounts.UpdateIdKey(AccountUuid);
                                return SaveProperties(Msg);
                            }
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Marks a task deleted whatever its current status. The element stays in the
                /// document, so Exists with StatusSelection.Deleted or All still finds it; calling
                /// this again on the same task saves again and returns that save's result.
                /// </summary>
                public static bool Delete(string TaskUuid, string AccountUuid, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts,
                            propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (TaskUuid == Uuid.InnerText) 
                            {
                                Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText = propertiesValue_deleted;
                                ((XmlElement)Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                Accounts.UpdateIdKey(AccountUuid);
                                return SaveProperties(Msg);  
                            }
                        }
                    }

                    return false;
                }
                
                /// <summary>
                /// True when a task with this uuid exists in any account and its status fits
                /// TaskStatus. StatusSelection.All matches on the uuid alone, whatever the status.
                /// </summary>
                public static bool Exists(string TaskUuid, StatusSelection TaskStatus = StatusSelection.Active, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (Uuid.InnerText == TaskUuid) 
                            {
                                // A status mismatch only leaves the switch, not the loop, so later
                                // task nodes with the same uuid are still checked; for example, a
                                // deleted task asked for with Active gives false only after the
                                // whole list is walked.
                                switch (TaskStatus) 
                                {
                                    case StatusSelection.Active:
                                        if (Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText == propertiesValue_active) 
                                        {
                                            return true;
                                        }
                                        break;
                                    case StatusSelection.Inactive:
                                        if (Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText == propertiesValue_inactive) 
                                        {
                                            return true;
                                        }
                                        break;
                                    case StatusSelection.Deleted:
                                        if (Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText == propertiesValue_deleted) 
                                        {
                                            return true;
                                        }
                                        break;
                                    case StatusSelection.All:
                                        return true;
                                }
                            }
                        }
                    }

                    return false;
                }
                
                /// <summary>
                /// True when the task has a parameter whose type element equals the followed value
                /// and whose key element equals FollowedLink, filtered by that parameter's status.
                /// </summary>
                public static bool IsLinked(string TaskUuid, string FollowedLink, StatusSelection ParameterStatus = StatusSelection.Active, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (Uuid.InnerText == TaskUuid) 
                            {
                                // The loop walks the status elements of the task's parameters and
                                // reaches the type and key elements through each status element's
                                // parent.
                                foreach (XmlNode Parameter in Uuid.ParentNode.SelectNodes(BuildXPath(new[] { propertiesNode_parameters, propertiesNode_parameter, propertiesNode_status }))) 
                                {
                                    switch (ParameterStatus) 
                                    {
                                        case StatusSelection.Active:
                                            // A parameter needs all three conditions; a followed
                                            // parameter with the right key but inactive status is
                                            // rejected under Active and accepted under Inactive or
                                            // All.
                                            if (Parameter.InnerText == propertiesValue_active && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == propertiesValue_followed && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == FollowedLink) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Inactive:
                                            if (Parameter.InnerText == propertiesValue_inactive && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == propertiesValue_followed && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == FollowedLink) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Deleted:
                                            if (Parameter.InnerText == propertiesValue_deleted && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == propertiesValue_followed && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == FollowedLink) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.All:
                                            // All drops the status test and checks type and key
                                            // only.
                                            if (Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == propertiesValue_followed && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == FollowedLink) 
                                            {
                                                return true;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Same search as IsLinked, but the parameter type must be the literal "key" and
                /// the key element must equal KeyUuid.
                /// </summary>
                public static bool HasKey(string TaskUuid, string KeyUuid, StatusSelection ParameterStatus = StatusSelection.Active, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (Uuid.InnerText == TaskUuid) 
                            {
                                foreach (XmlNode Parameter in Uuid.ParentNode.SelectNodes(BuildXPath(new[] { propertiesNode_parameters, propertiesNode_parameter, propertiesNode_status }))) 
                                {
                                    switch (ParameterStatus) 
                                    {
                                        case StatusSelection.Active:
                                            // Type, key and status must all match; a matching key
                                            // whose parameter has a different type gives false
                                            // here.
                                            if (Parameter.InnerText == propertiesValue_active && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == "key" && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == KeyUuid) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Inactive:
                                            if (Parameter.InnerText == propertiesValue_inactive && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == "key" && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == KeyUuid) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Deleted:
                                            if (Parameter.InnerText == propertiesValue_deleted && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == "key" && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == KeyUuid) 
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.All:
                                            // All drops the status test and checks type and key
                                            // only.
                                            if (Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_type })).InnerText == "key" && Parameter.ParentNode.SelectSingleNode(BuildXPath(new[] { "key" })).InnerText == KeyUuid) 
                                            {
                                                return true;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    return false;
                }
                
                /// <summary>
                /// Replaces the title of the task with this uuid, found across all accounts, stamps
                /// the title's changed attribute, updates the id key and returns the save result;
                /// false when the document or task is not found.
                /// </summary>
                public static bool RememberTitle(string TaskUuid, string AccountUuid, string Title, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (TaskUuid == Uuid.InnerText) 
                            {
                                Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText = Title;
                                ((XmlElement)Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                Accounts.UpdateIdKey(AccountUuid);
                                return SaveProperties(Msg);  
                            }
                        }
                    }

                    return false;
                }
                
                /// <summary>
                /// Replaces the description and saves, like RememberTitle, but without calling
                /// UpdateIdKey.
                /// </summary>
                public static bool RememberDescription(string TaskUuid, string AccountUuid, string Description, Exchange Msg = null) 
                {
                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Uuid in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }))) 
                        {
                            if (TaskUuid == Uuid.InnerText) 
                            {
                                Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_description })).InnerText = Description;
                                ((XmlElement)Uuid.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_description }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                return SaveProperties(Msg);  
                            }
                        }
                    }

                    return false;
                }
                
                /// <summary>
                /// Next free rank for an account: its children counted under StatusSelection.All,
                /// not just active ones, plus one; three children give rank 4.
                /// </summary>
                public static int NewRank(string AccountUuid, Exchange Msg = null) 
                {
                    return Accounts.Children(AccountUuid, StatusSelection.All, SortingType.Default).Count + 1;
                }

                /// <summary>
                /// Moves a task one place up by swapping its rank with the neighbour that
                /// ChildRankHigherUuid returns. The account's child sorting is switched to Ranking
                /// first, so the new order shows. It returns true when there is nothing to do and
                /// otherwise the save result.
                /// </summary>
                public static bool RankUp(string TaskUuid, string AccountUuid, Exchange Msg = null) 
                {
                    Accounts.SetChildSortingType(AccountUuid, SortingType.Ranking);
                    // A rank that is missing or not a number counts as 1, which makes the method
                    // return straight away.
                    int ThisRankValue = int.TryParse(ByUuid(TaskUuid).Rank, out var _value) ? _value : 1;

                    // Rank 1 is the top, so there is nothing to swap.
                    if (ThisRankValue == 1) {
                        return true;
                    }

                    // A null neighbour means no task ranks above this one, which counts as
                    // success.
                    string ExchangeTaskUuid = Accounts.ChildRankHigherUuid(AccountUuid, ThisRankValue);
                    if (ExchangeTaskUuid == null) {
                        return true;
                    }

                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Account in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid }))) 
                        {
                            if (AccountUuid == Account.InnerText) 
                            {
                                bool FoundTask = false;
                                bool FoundExchange = false;

                                // The neighbour's rank is read before the loop overwrites it. This
                                // local hides the ByUuid method within the block, so the method is
                                // reached as Tasks.ByUuid.
                                string ByUuid = Tasks.ByUuid(ExchangeTaskUuid).Rank;

                                // Swap example: a task at rank 3 with a neighbour at rank 2 ends
                                // at "2", and the neighbour ends at "3". Only the tasks of this
                                // account are visited.
                                foreach (XmlNode Task in Account.ParentNode.SelectNodes(BuildXPath(new[] { propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid })))
                                {
                                    if (TaskUuid == Task.InnerText) 
                                    {
                                        Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText = ByUuid;
                                        ((XmlElement)Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                        FoundTask = true;
                                    }

                                    if (ExchangeTaskUuid == Task.InnerText) 
                                    {
                                        Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText = ThisRankValue.ToString();
                                        ((XmlElement)Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                        FoundExchange = true;
                                    } 
                                }

                                // A save happens only when both tasks were found in this account;
                                // the method still ends by returning true.
                                if (FoundTask) {
                                    if (FoundExchange) {
                                        return SaveProperties(Msg); 
                                    }
                                }
                            }
                        }
                    }

                    // Also reached when the account or either task was not found; nothing is saved
                    // then, yet the method still returns true.
                    return true;
                }
                
                /// <summary>
                /// Moves a task one place down, the mirror of RankUp: the sorting is switched to
                /// Ranking, then the task's rank is swapped with the neighbour that
                /// ChildRankLowerUuid returns.
                /// </summary>
                public static bool RankDown(string TaskUuid, string AccountUuid, Exchange Msg = null) 
                {
                    Accounts.SetChildSortingType(AccountUuid, SortingType.Ranking);
                    // A missing or non-numeric rank counts as 1, as in RankUp.
                    int ThisRankValue = int.TryParse(ByUuid(TaskUuid).Rank, out var _value) ? _value : 1;

                    // NewRank minus one is the highest rank in use; five children give NewRank 6,
                    // so a task at rank 5 is already last and is left alone.
                    if (NewRank(AccountUuid) - 1 == ThisRankValue) {
                        return true;
                    }

                    // A null neighbour means no task ranks below this one, which counts as
                    // success.
                    string ExchangeTaskUuid = Accounts.ChildRankLowerUuid(AccountUuid, ThisRankValue);
                    if (ExchangeTaskUuid == null) {
                        return true;
                    }

                    if (LoadProperties(Msg) != null)
                    {
                        foreach (XmlNode Account in LoadProperties(Msg).SelectNodes(BuildXPath(new[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid }))) 
                        {
                            if (AccountUuid == Account.InnerText) 
                            {
                                bool FoundTask = false;
                                bool FoundExchange = false;

                                // Read before the loop changes it; the local hides the ByUuid
                                // method, hence the qualified call.
                                string ByUuid = Tasks.ByUuid(ExchangeTaskUuid).Rank;

                                foreach (XmlNode Task in Account.ParentNode.SelectNodes(BuildXPath(new[] { propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid })))
                                {
                                    if (TaskUuid == Task.InnerText) 
                                    {
                                        // The task takes the neighbour's rank and the neighbour
                                        // takes the task's old rank; a task at 2 with a neighbour
                                        // at 3 ends at "3", and the neighbour at "2".
                                        Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText = ByUuid;
                                        ((XmlElement)Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                        FoundTask = true;
                                    }

                                    if (ExchangeTaskUuid == Task.InnerText) 
                                    {
                                        Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText = ThisRankValue.ToString();
                                        ((XmlElement)Task.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                        FoundExchange = true;
                                    } 
                                }

                                // The save happens only when both tasks were found in this
                                // account.
                                if (FoundTask) 
                                {
                                    if (FoundExchange) 
                                    {
                                        return SaveProperties(Msg); 
                                    }
                                }
                            }
                        }
                    }

                    // Reached without saving when the account or a task was not found, and still
                    // returns true.
                    return true;
                }
                
                /// <summary>
                /// Gives the task's 1-based position among its account's active tasks, in the order
                /// set by the account's ChildSorting text. With active tasks A, B, C in that order,
                /// C gives 3. It returns 0 when the task is not in that list, such as an inactive
                /// or deleted task.
                /// </summary>
                public static int IndexByUuid(string TaskUuid) 
                {
                    string AccountUuid = ByUuid(TaskUuid).AccountUuid;
                    int result = 1;

                    foreach (Tasks Child in Accounts.Children(AccountUuid, StatusSelection.Active, GetChildSortingFromString(Accounts.ByUuid(AccountUuid, StatusSelection.Active).ChildSorting)))
                    {
                        if (Child.Uuid == TaskUuid) 
                        {
                            return result;
                        }

                        result++;
                    }

                    return 0;
                }

                /// <summary>
                /// Run statistics are kept through Data, not in the properties XML; this and the
                /// next three methods only forward the task uuid.
                /// </summary>
                public static int RunCount(string TaskUuid) 
                {
                    return Data.GetTaskRunCount(TaskUuid);
                }

                public static bool RememberRunCount(string TaskUuid) 
                {
                    return Data.UpdateTaskRunCount(TaskUuid);
                }

                public static long? LastRun(string TaskUuid) 
                {
                    return Data.GetTaskLastRun(TaskUuid);
                }

                /// <summary>
                /// The time comes first here, but Data.UpdateTaskLastRun takes the uuid first, so
                /// keep the order in mind when changing either.
                /// </summary>
                public static bool RememberLastRun(DateTime LastRun, string TaskUuid) 
                {
                    return Data.UpdateTaskLastRun(TaskUuid, LastRun);
                }
                
                /// <summary>
                /// Copies a task within one account into a new task with a new uuid, then its
                /// parameters, then its script file. Feedback is moved to the next failure reason
                /// before each stage, so an early return names the stage that stopped.
                /// ConfigTrailList keeps the entries added up to that point.
                /// </summary>
                public static Exchange Clone(string SourceTaskUuid, string AccountUuid) 
                {
                    Exchange Exchange = new Exchange();
                    Exchange.ConfigTrailList = new List<Trail.Config>();

                    // Only "Powershell" and "C#" are handled. Any other type leaves TaskUuid unset,
                    // and the clone stops below.
                    switch (ByUuid(SourceTaskUuid).Type) 
                    {
                        case "Powershell":
                            // The copy keeps the source title and description but gets a new uuid
                            // and, through the add method, the next rank at the end of the
                            // account.
                            Exchange.TaskUuid = Tasks.AddPowerShell(ByUuid(SourceTaskUuid).Title, AccountUuid, ByUuid(SourceTaskUuid).Description);
                            Exchange.FileExtension = ".ps1";
                            break;
                        case "C#":
                            Exchange.TaskUuid = Tasks.AddCSharp(ByUuid(SourceTaskUuid).Title, AccountUuid, ByUuid(SourceTaskUuid).Description);
                            Exchange.FileExtension = ".cs";
                            break;
                    }

                    // Feedback is still Bad, its first value, when no task was created.
                    if (Exchange.TaskUuid == null)
                    {
                        return Exchange;
                    }

                    // The trail entry for the new task records each field read back through ByUuid
                    // after creation, so it shows what was stored, including fields the add method
                    // set itself.
                    Trail.Config ConfigTask = new Trail.Config();
                    ConfigTask.Action = Trail.Actions.Clone;
                    ConfigTask.Uuid = Exchange.TaskUuid;
                    ConfigTask.UuidType = Trail.UuidTypes.Task;

                    List<Trail.Config.Result> TaskResults = new List<Trail.Config.Result>();
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Title, ByUuid(Exchange.TaskUuid).Title));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Uuid, ByUuid(Exchange.TaskUuid).Uuid));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Status, ByUuid(Exchange.TaskUuid).Status));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.File, ByUuid(Exchange.TaskUuid).File));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Type, ByUuid(Exchange.TaskUuid).Type));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Path, ByUuid(Exchange.TaskUuid).Path));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Description, ByUuid(Exchange.TaskUuid).Description));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.AccountUuid, ByUuid(Exchange.TaskUuid).AccountUuid));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Rank, ByUuid(Exchange.TaskUuid).Rank));
                    ConfigTask.ResultCollection = TaskResults;
                    Exchange.ConfigTrailList.Add(ConfigTask);

                    // Set before the loop, so a failed parameter add or value copy returns with
                    // this reason.
                    Exchange.Feedback = Exchange.FeedbackStatus.ParameterCreationFailed;

                    // Parameters of the source task are rebuilt one by one on the new task with
                    // the same key and type. A failure returns at once and keeps the parameters
                    // already added.
                    foreach (Parameters Parameter in Children(SourceTaskUuid)) 
                    {                        
                        string ParameterUuid = Tasks.Parameters.Add(Parameter.Key, Exchange.TaskUuid, AccountUuid, Parameter.Type);

                        if (ParameterUuid == null)
                        {
                            return Exchange;
                        }
                        
                        // Only variable parameters carry a value; it is read from the source
                        // parameter and written to the new one.
                        if (Parameter.Type == Tasks.Parameters.GetType(Tasks.Parameters.Types.Variable)) 
                        {
                            if (!Tasks.Parameters.RememberValue(Tasks.Parameters.Value(Parameter.Uuid), ParameterUuid))
                            {
                                return Exchange;
                            }
                        } 

                        // One trail entry per copied parameter, with values read back from the
                        // stored parameter.
                        Trail.Config ConfigParameter = new Trail.Config();
                        ConfigParameter.Action = Trail.Actions.Clone;
                        ConfigParameter.Uuid = ParameterUuid;
                        ConfigParameter.UuidType = Trail.UuidTypes.Parameter;

                        List<Trail.Config.Result> ParameterResults = new List<Trail.Config.Result>();
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Uuid, Tasks.Parameters.ByUuid(ParameterUuid).Uuid));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Status, Tasks.Parameters.ByUuid(ParameterUuid).Status));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Key, Tasks.Parameters.ByUuid(ParameterUuid).Key));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Type, Tasks.Parameters.ByUuid(ParameterUuid).Type));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Rank, Tasks.Parameters.ByUuid(ParameterUuid).Rank));
                        ConfigParameter.ResultCollection = ParameterResults;
                        Exchange.ConfigTrailList.Add(ConfigParameter);
                    }

                    // After all parameters are copied, only the script copy can still fail.
                    Exchange.Feedback = Exchange.FeedbackStatus.TaskScriptCopyFailed;

                    // Source and target account are the same here, so the script is copied inside
                    // one account from the source uuid to the new uuid, with the extension chosen
                    // in the switch.
                    if (!CopyTaskScript(AccountUuid, AccountUuid, SourceTaskUuid, Exchange.TaskUuid, Exchange.FileExtension))
                    {
                        return Exchange;
                    }

                    // Good is set only after every stage succeeds; the id key update after it does
                    // not change the feedback.
                    Exchange.Feedback = Exchange.FeedbackStatus.Good;
                    Accounts.UpdateIdKey(AccountUuid);
                    return Exchange;
                }
                
                /// <summary>
                /// Same stages as Clone, but the new task, its parameters and its script go to
                /// TargetAccountUuid, and the trail entries use the Move action. This method does
                /// not change the source task's status or its script; the returned TaskUuid is the
                /// new task's uuid in the target account.
                /// </summary>
                public static Exchange Move(string SourceTaskUuid, string SourceAccountUuid, string TargetAccountUuid) 
                {
                    Exchange Exchange = new Exchange();
                    Exchange.ConfigTrailList = new List<Trail.Config>();
                    
                    switch (ByUuid(SourceTaskUuid).Type) 
                    {
                        case "Powershell":
                            // The new task takes the next rank in the target account, since the
                            // add method counts the target account's children.
                            Exchange.TaskUuid = Tasks.AddPowerShell(ByUuid(SourceTaskUuid).Title, TargetAccountUuid, ByUuid(SourceTaskUuid).Description);
                            Exchange.FileExtension = ".ps1";
                            break;
                        case "C#":
                            Exchange.TaskUuid = Tasks.AddCSharp(ByUuid(SourceTaskUuid).Title, TargetAccountUuid, ByUuid(SourceTaskUuid).Description);
                            Exchange.FileExtension = ".cs";
                            break;
                    }

                    // Feedback is still Bad, its first value, when no task was created.
                    if (Exchange.TaskUuid == null)
                    {
                        return Exchange;
                    }

                    Trail.Config ConfigTask = new Trail.Config();
                    ConfigTask.Action = Trail.Actions.Move;
                    ConfigTask.Uuid = Exchange.TaskUuid;
                    ConfigTask.UuidType = Trail.UuidTypes.Task;

                    List<Trail.Config.Result> TaskResults = new List<Trail.Config.Result>();
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Title, ByUuid(Exchange.TaskUuid).Title));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Uuid, ByUuid(Exchange.TaskUuid).Uuid));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Status, ByUuid(Exchange.TaskUuid).Status));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.File, ByUuid(Exchange.TaskUuid).File));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Type, ByUuid(Exchange.TaskUuid).Type));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Path, ByUuid(Exchange.TaskUuid).Path));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Description, ByUuid(Exchange.TaskUuid).Description));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.AccountUuid, ByUuid(Exchange.TaskUuid).AccountUuid));
                    TaskResults.Add(Trail.AddChangedValueToResult(Trail.TaskModifications.Rank, ByUuid(Exchange.TaskUuid).Rank));
                    ConfigTask.ResultCollection = TaskResults;
                    Exchange.ConfigTrailList.Add(ConfigTask);

                    // Set before the loop, so a failed parameter add or value copy returns with
                    // this reason.
                    Exchange.Feedback = Exchange.FeedbackStatus.ParameterCreationFailed;

                    foreach (Parameters Parameter in Children(SourceTaskUuid)) 
                    {                        
                        // Parameters are created under the new task and the target account.
                        string ParameterUuid = Tasks.Parameters.Add(Parameter.Key, Exchange.TaskUuid, TargetAccountUuid, Parameter.Type);

                        if (ParameterUuid == null)
                        {
                            return Exchange;
                        }
                        
                        if (Parameter.Type == Tasks.Parameters.GetType(Tasks.Parameters.Types.Variable)) 
                        {
                            if (!Tasks.Parameters.RememberValue(Tasks.Parameters.Value(Parameter.Uuid), ParameterUuid))
                            {
                                return Exchange;
                            }
                        } 

                        Trail.Config ConfigParameter = new Trail.Config();
                        ConfigParameter.Action = Trail.Actions.Move;
                        ConfigParameter.Uuid = ParameterUuid;
                        ConfigParameter.UuidType = Trail.UuidTypes.Parameter;

                        List<Trail.Config.Result> ParameterResults = new List<Trail.Config.Result>();
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Uuid, Tasks.Parameters.ByUuid(ParameterUuid).Uuid));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Status, Tasks.Parameters.ByUuid(ParameterUuid).Status));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Key, Tasks.Parameters.ByUuid(ParameterUuid).Key));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Type, Tasks.Parameters.ByUuid(ParameterUuid).Type));
                        ParameterResults.Add(Trail.AddChangedValueToResult(Trail.ParameterModifications.Rank, Tasks.Parameters.ByUuid(ParameterUuid).Rank));
                        ConfigParameter.ResultCollection = ParameterResults;
                        Exchange.ConfigTrailList.Add(ConfigParameter);
                    }

                    // After all parameters are copied, only the script copy can still fail.
                    Exchange.Feedback = Exchange.FeedbackStatus.TaskScriptCopyFailed;
                    
                    // The script is copied across accounts: read under the source account and
                    // source uuid, written under the target account and new uuid.
                    if (!CopyTaskScript(SourceAccountUuid, TargetAccountUuid, SourceTaskUuid, Exchange.TaskUuid, Exchange.FileExtension))
                    {
                        return Exchange;
                    }

                    Exchange.Feedback = Exchange.FeedbackStatus.Good;
                    // The id key is updated for the target account only.
                    Accounts.UpdateIdKey(TargetAccountUuid);
                    return Exchange;
                }
            }
       }
   }
}
