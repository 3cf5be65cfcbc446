/*
 * Reads and writes task records in an XML properties document, where each task sits under Scripty,
 * accounts, account, tasks, task, and its parameters sit under parameters, parameter inside the
 * task. All, ByUuid and Children each get the document from LoadProperties with the optional
 * Exchange and select elements by paths assembled with BuildXPath. They copy child element text
 * into Tasks or Parameters objects, leaving a field null when its child element is absent. Status
 * filtering compares a status element's text with the propertiesValue_ constants, and ranking
 * sorts parse Rank as an integer. AddPowerShell builds a task element and attaches it to the
 * matching account, then calls SaveProperties, CreateAccountDirectory, CreateDefaultTaskPowerShell
 * and Accounts.UpdateIdKey in that order.
 */
namespace Scripty.Service
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text.Json;
    using System.Xml;
    using System.Linq;
    using System;

    internal partial class Model
    {
        public partial class Accounts
        {
            public partial class Tasks
            {
                /// <summary>
                /// This method returns a list of tasks from the properties file.
                /// </summary>
                /// <param name="TaskStatus">Accepts Active,Inactive,Deleted and All</param>
                /// <param name="Sorting">Accepts Default and Ranking</param>
                /// <param name="Msg">Exchange object that can hold settings values</param>
                /// <returns>List of tasks</returns>
                public static List<Tasks> All(
                    StatusSelection TaskStatus = StatusSelection.Active,
                    SortingType Sorting = SortingType.Default,
                    Exchange Msg = null)
                {
                    // Starts empty and is returned empty when the properties document cannot be
                    // loaded or when no status element passes the filter.
                    List<Tasks> TaskList = new List<Tasks>();

                    // A null document means there is nothing to read, and the method goes straight
                    // to the sort check with an empty list. The check and the read below are two
                    // separate LoadProperties calls, so the document that is walked is whatever
                    // the second call returns.
                    if (LoadProperties(Msg) != null)
                    {
                        XmlDocument doc = LoadProperties(Msg);

                        // Selects status elements rather than task elements, so status drives the
                        // walk. A task with no status child at this path is never listed, even for
                        // StatusSelection.All. A task with two status children would be listed
                        // twice.
                        var nodes = doc.SelectNodes(BuildXPath(new string[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_status }));

                        foreach (XmlNode node in nodes)
                        {
                            // The four cases build identical Tasks objects and differ only in
                            // which status text they accept. A change to the field mapping must be
                            // repeated in every case and in ByUuid.
                            switch (TaskStatus)
                            {
                                // Keeps only tasks whose status text equals
                                // propertiesValue_active. This is the selection used when the
                                // caller passes no status.
                                case StatusSelection.Active:

                                    // Exact, case-sensitive string comparison with the stored
                                    // constant, so a status written in a different case does not
                                    // match.
                                    if (node.InnerText == propertiesValue_active)
                                    {
                                        // Each field reads a child of the task element
                                        // (node.ParentNode) and falls back to null when that child
                                        // is missing. Path and AccountUuid climb three levels,
                                        // from status to task to tasks to account, and read the
                                        // account's repository and uuid children. Path is set only
                                        // when both repository and file exist. Path.Combine joins
                                        // them: repository scripts and file a.ps1 give
                                        // scripts\a.ps1 on Windows, and a rooted file value
                                        // replaces the repository entirely.
                                        TaskList.Add(new Tasks
                                        {
                                            Title = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })).InnerText : null,
                                            Uuid = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                            Description = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })).InnerText : null,
                                            File = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText : null,
                                            Type = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                            Status = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                            Rank = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null,
                                            Path = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })) != null && node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? System.IO.Path.Combine(node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })).InnerText, node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText) : null,
                                            AccountUuid = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null
                                        });
                                    }

                                    break;

                                // Same construction as the Active case, accepting only text equal
                                // to propertiesValue_inactive.
                                case StatusSelection.Inactive:

                                    if (node.InnerText == propertiesValue_inactive)
                                    {
                                        TaskList.Add(new Tasks
                                        {
                                            Title = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })).InnerText : null,
                                            Uuid = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                            Description = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })).InnerText : null,
                                            File = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText : null,
                                            Type = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                            Status = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                            Rank = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null,
                                            Path = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })) != null && node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? System.IO.Path.Combine(node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })).InnerText, node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText) : null,
                                            AccountUuid = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null
                                        });
                                    }

                                    break;

                                // Same construction again, accepting only text equal to
                                // propertiesValue_deleted.
                                case StatusSelection.Deleted:

                                    if (node.InnerText == propertiesValue_deleted)
                                    {
                                        TaskList.Add(new Tasks
                                        {
                                            Title = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })).InnerText : null,
                                            Uuid = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                            Description = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })).InnerText : null,
                                            File = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText : null,
                                            Type = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                            Status = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                            Rank = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null,
                                            Path = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })) != null && node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? System.IO.Path.Combine(node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })).InnerText, node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText) : null,
                                            AccountUuid = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null
                                        });
                                    }

                                    break;

                                // Has no text test. Every selected status element yields a task,
                                // whatever its value, including text that matches none of the
                                // three constants.
                                case StatusSelection.All:

                                    TaskList.Add(new Tasks
                                    {
                                        Title = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })).InnerText : null,
                                        Uuid = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                        Description = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })).InnerText : null,
                                        File = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText : null,
                                        Type = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                        Status = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                        Rank = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null,
                                        Path = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })) != null && node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? System.IO.Path.Combine(node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })).InnerText, node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText) : null,
                                        AccountUuid = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null
                                    });

                                    break;
                            }
                        }
                    }

                    // Lists with zero or one item are returned unchanged, so the rank parse below
                    // never runs for them, even when their Rank is missing.
                    if (TaskList.Count > 1)
                    {
                        if (Sorting == SortingType.Ranking)
                        {
                            // Compares ranks as integers, so ranks 10, 2 and 7 come out as 2, 7,
                            // 10 rather than the string order 10, 2, 7. int.Parse throws when any
                            // Rank is null or not a whole number. List.Sort is not stable, so
                            // tasks with equal rank can change their relative order. With
                            // SortingType.Default the list keeps document order.
                            TaskList.Sort((x, y) => int.Parse(x.Rank).CompareTo(int.Parse(y.Rank)));
                        }
                    }

                    return TaskList;
                }

                /// <summary>
                /// This method returns a task from the properties file by its uuid.
                /// </summary>
                /// <param name="TaskUuid">Does actually exist</param>
                /// <param name="TaskStatus">Accepts Active,Inactive,Deleted and All</param>
                /// <param name="Msg">Exchange object that can hold settings values</param>
                /// <returns>Task object</returns>
                public static Tasks ByUuid(
                    string TaskUuid,
                    StatusSelection TaskStatus = StatusSelection.Active,
                    Exchange Msg = null)
                {
                    // This initial instance is replaced on a match and is never returned itself.
                    // Every miss ends with the fresh instance created at the end of the method.
                    Tasks Task = new Tasks();

                    // As in All, the null check and the document that is searched come from two
                    // separate LoadProperties calls.
                    if (LoadProperties(Msg) != null)
                    {
                        XmlDocument doc = LoadProperties(Msg);

                        // Selects the uuid element of every task in every account. The loop
                        // compares its text with TaskUuid exactly, so the caller's uuid must use
                        // the same case and format as the stored one.
                        var nodes = doc.SelectNodes(BuildXPath(new string[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }));

                        foreach (XmlNode node in nodes)
                        {
                            if (TaskUuid == node.InnerText)
                            {
                                // Uses the same mapping as All, but node is the uuid element here.
                                // Its parent is still the task, and three levels up is still the
                                // account, so every field means the same as in All.
                                Task = new Tasks
                                {
                                    Title = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_title })).InnerText : null,
                                    Uuid = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                    Description = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_description })).InnerText : null,
                                    File = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText : null,
                                    Type = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                    Status = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                    Rank = node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null,
                                    Path = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })) != null && node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })) != null ? System.IO.Path.Combine(node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_repository })).InnerText, node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_file })).InnerText) : null,
                                    AccountUuid = node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? node.ParentNode.ParentNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                };

                                // The status filter is applied only after the first task with the
                                // requested uuid has been found and fully built.
                                if (TaskStatus == StatusSelection.All)
                                {
                                    return Task;
                                }
                                else
                                {
                                    // Each branch pairs a requested selection with the stored text
                                    // it accepts. For example, asking for Active on a task whose
                                    // status reads the inactive value falls through every branch
                                    // to the break.
                                    if (TaskStatus == StatusSelection.Active && Task.Status == propertiesValue_active)
                                    {
                                        return Task;
                                    }
                                    else
                                    {
                                        if (TaskStatus == StatusSelection.Inactive && Task.Status == propertiesValue_inactive)
                                        {
                                            return Task;
                                        }
                                        else
                                        {
                                            if (TaskStatus == StatusSelection.Deleted && Task.Status == propertiesValue_deleted)
                                            {
                                                return Task;
                                            }
                                            else
                                            {
                                                // Stops at the first uuid match whose status fails
                                                // the filter, so a later task carrying the same uuid
                                                // is never examined.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached when the document is unavailable, no uuid matches, or the filter
                    // rejects the match. Callers get an empty Tasks object rather than null, so
                    // they must test its fields, for instance whether Uuid was set, to tell a miss
                    // from a hit.
                    return new Tasks();
                }

                /// <summary>
                /// This method returns a list of task parameters from the properties file by task uuid.
                /// </summary>
                /// <param name="TaskUuid">Does actually exist</param>
                /// <param name="ParameterStatus">Accepts Active,Inactive,Deleted and All</param>
                /// <param name="Sorting">Accepts Default and Ranking</param>
                /// <param name="Msg">Exchange object that can hold settings values</param>
                /// <returns>List of task parameters</returns>
                public static List<Parameters> Children(
                    string TaskUuid,
                    StatusSelection ParameterStatus = StatusSelection.Active,
                    SortingType Sorting = SortingType.Default,
                    Exchange Msg = null)
                {
                    // Collects the parameters of the requested task. The list stays empty when the
                    // document, the task or any matching parameter is absent.
                    List<Parameters> ParameterList = new List<Parameters>();

                    // As in the other readers, the null check and the searched document come from
                    // separate LoadProperties calls.
                    if (LoadProperties(Msg) != null)
                    {
                        XmlDocument doc = LoadProperties(Msg);

                        // Finds tasks across all accounts by their uuid element, in the same way
                        // as ByUuid.
                        var tasks = doc.SelectNodes(BuildXPath(new string[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid }));

                        foreach (XmlNode node in tasks)
                        {
                            // Unlike ByUuid, there is no break after a match. If two tasks share
                            // the uuid, their parameters are merged into one list in document
                            // order.
                            if (TaskUuid == node.InnerText)
                            {
                                // The path is relative to the task element (parameters, parameter,
                                // status), so only status children of parameters inside this task
                                // are visited. As in All, a parameter without a status element is
                                // skipped for every selection.
                                var nodes = node.ParentNode.SelectNodes(BuildXPath(new string[] { propertiesNode_parameters, propertiesNode_parameter, propertiesNode_status }));

                                foreach (XmlNode child_node in nodes)
                                {
                                    // Uses the same four-way filter as All, with identical object
                                    // construction in each case. A mapping change must be repeated
                                    // in all four.
                                    switch (ParameterStatus)
                                    {
                                        case StatusSelection.Active:

                                            if (child_node.InnerText == propertiesValue_active)
                                            {
                                                // Fields come from the parameter element
                                                // (child_node.ParentNode). The key child is looked
                                                // up by the literal name key rather than a constant,
                                                // and any missing child leaves its field null.
                                                ParameterList.Add(new Parameters
                                                {
                                                    Uuid = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                                    Key = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })).InnerText : null,
                                                    Type = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                                    Status = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                                    Rank = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null
                                                });
                                            }

                                            break;

                                        case StatusSelection.Inactive:

                                            if (child_node.InnerText == propertiesValue_inactive)
                                            {
                                                ParameterList.Add(new Parameters
                                                {
                                                    Uuid = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                                    Key = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })).InnerText : null,
                                                    Type = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                                    Status = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                                    Rank = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null
                                                });
                                            }

                                            break;

                                        case StatusSelection.Deleted:

                                            if (child_node.InnerText == propertiesValue_deleted)
                                            {
                                                ParameterList.Add(new Parameters
                                                {
                                                    Uuid = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                                    Key = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })).InnerText : null,
                                                    Type = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                                    Status = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                                    Rank = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null
                                                });
                                            }

                                            break;

                                        // Adds every parameter that has a status element,
                                        // regardless of its text.
                                        case StatusSelection.All:

                                            ParameterList.Add(new Parameters
                                            {
                                                Uuid = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_uuid })).InnerText : null,
                                                Key = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { "key" })).InnerText : null,
                                                Type = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_type })).InnerText : null,
                                                Status = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_status })).InnerText : null,
                                                Rank = child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })) != null ? child_node.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_rank })).InnerText : null
                                            });

                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // Zero or one parameter skips sorting, so a missing rank there causes no
                    // parse.
                    if (ParameterList.Count > 1)
                    {
                        if (Sorting == SortingType.Ranking)
                        {
                            // Uses the same integer sort as All: a null or non-numeric Rank
                            // throws, equal ranks may swap, and Default keeps document order.
                            ParameterList.Sort((x, y) => int.Parse(x.Rank).CompareTo(int.Parse(y.Rank)));
                        }
                    }

                    return ParameterList;
                }

                /// <summary>
                /// Creates an active PowerShell task under the account whose uuid element equals
                /// AccountUuid and returns the new task uuid as a string. It returns null when the
                /// document is unavailable, no account matches, saving, directory creation or
                /// script creation reports failure, or UpdateIdKey returns false.
                /// </summary>
                public static string AddPowerShell(
                    string TaskTitle,
                    string AccountUuid,
                    string Description = "",
                    Exchange Msg = null)
                {
                    // The generated Guid serves both as the task's uuid and as the base of its
                    // script file name.
                    Guid TaskUuid = Guid.NewGuid();
                    // Guid.ToString() uses the default D format: 32 lowercase hexadecimal digits
                    // in hyphen-separated groups, 36 characters in all.
                    string TaskString = TaskUuid.ToString();

                    // When no document is returned, nothing is created and the method falls
                    // through to return null.
                    if (LoadProperties(Msg) != null)
                    {
                        XmlDocument doc = LoadProperties(Msg);

                        // The task element and its children are created on the loaded document but
                        // stay detached until they are appended under an account. If no account
                        // matches, the document's tree is left unchanged.
                        XmlElement task = doc.CreateElement(propertiesNode_task);
                        // Every created element gets a changed attribute, each from its own
                        // SetXmlDateTime call.
                        task.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement title = doc.CreateElement(propertiesNode_title);
                        title.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement description = doc.CreateElement(propertiesNode_description);
                        description.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement uuid = doc.CreateElement(propertiesNode_uuid);
                        uuid.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement file = doc.CreateElement(propertiesNode_file);
                        file.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement type = doc.CreateElement(propertiesNode_type);
                        type.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement status = doc.CreateElement(propertiesNode_status);
                        status.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        XmlElement rank = doc.CreateElement(propertiesNode_rank);
                        rank.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        // An empty default Description still produces a description element, just
                        // one with no text.
                        title.InnerText = TaskTitle;
                        description.InnerText = Description;
                        uuid.InnerText = TaskString;
                        // The file name is the uuid plus .ps1. Joined with the account's
                        // repository, it forms the Path that All and ByUuid report.
                        file.InnerText = TaskString + ".ps1";
                        // This type text is written literally, not taken from a constant.
                        type.InnerText = "Powershell";
                        // New tasks always start active, so they appear in the default selection
                        // of All and ByUuid.
                        status.InnerText = propertiesValue_active;
                        // NewRank is asked for a rank before this task is appended, and it
                        // receives only the account uuid and Msg, not the element being built.
                        rank.InnerText = NewRank(AccountUuid, Msg).ToString();

                        // Children are appended in this order, so the stored task reads title,
                        // description, uuid, file, type, status, rank. The readers in this file
                        // look children up by name, so the order affects only the stored layout.
                        task.AppendChild(title);
                        task.AppendChild(description);
                        task.AppendChild(uuid);
                        task.AppendChild(file);
                        task.AppendChild(type);
                        task.AppendChild(status);
                        task.AppendChild(rank);

                        // Walks the uuid element of every account to find the target account by
                        // exact text comparison.
                        var accountNodes = doc.SelectNodes(BuildXPath(new string[] { "Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid }));

                        foreach (XmlNode accountNode in accountNodes)
                        {
                            if (accountNode.InnerText == AccountUuid)
                            {
                                // An account with no tasks container gets an empty one first, so
                                // the lookup and append below always find a parent.
                                if (accountNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_tasks })) == null)
                                {
                                    XmlElement tasks = doc.CreateElement(propertiesNode_tasks);
                                    accountNode.ParentNode.AppendChild(tasks);
                                }

                                ((XmlElement)accountNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_tasks }))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                                // Appends the task at the end of the account's tasks container. At
                                // this point the change exists only in the loaded document.
                                accountNode.ParentNode.SelectSingleNode(BuildXPath(new string[] { propertiesNode_tasks })).AppendChild(task);

                                // The && chain runs left to right and stops at the first false.
                                // The document is saved before the account directory and the
                                // default script are created, so if either later step fails, the
                                // saved properties already list a task whose script may not exist,
                                // and null is returned.
                                if (SaveProperties(Msg) && CreateAccountDirectory(AccountUuid, Msg) && CreateDefaultTaskPowerShell(AccountUuid, TaskString, Msg))
                                {
                                    // The uuid is returned only when UpdateIdKey also succeeds.
                                    // When it returns false, control leaves this block without
                                    // returning, and the loop carries on over the remaining
                                    // accounts.
                                    if (Accounts.UpdateIdKey(AccountUuid, Msg))
                                    {
                                        return TaskString;
                                    }
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }
                    }

                    // Reached when the document could not be loaded, no account uuid matched, or
                    // UpdateIdKey returned false for every matching account.
                    return null;
                }
            }
        }
    }
}
