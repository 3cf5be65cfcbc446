/*
 * Reads and edits the parameter entries kept under each task of each account in the XML document
 * that LoadProperties returns. Queries (All, ByUuid, Exists) walk every parameter of every task
 * with one absolute XPath and then filter on the text of the status element. Edits (Add, Disable,
 * Enable, Delete) change that document, stamp the touched elements' changed attribute with
 * SetXmlDateTime, call Accounts.UpdateIdKey and SaveProperties, and report the outcome. Status
 * changes only rewrite the status text and never remove a parameter element. The same file also
 * declares the shared enums used by the Model classes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Scripty.Service
{
    internal partial class Model
    {
        public partial class Accounts
        {
            public partial class Tasks
            {
                public partial class Parameters
                {
                    /// <summary>
                    /// Kinds of parameter; GetType maps each member to the text stored in a
                    /// parameter's type element.
                    /// </summary>
                    public enum Types
                    {
                        Variable, Followed, Key
                    }
                    /// <summary>
                    /// Builds a fresh list of Parameters for every parameter whose status matches
                    /// ParameterStatus, in document order unless Ranking sorting is asked for. If
                    /// LoadProperties returns null, the result is an empty list, not null.
                    /// </summary>
                    public static List<Parameters> All(StatusSelection ParameterStatus = StatusSelection.Active, SortingType Sorting = SortingType.Default, Exchange? Msg = null)
                    {
                        var List = new List<Parameters>();
                        if (LoadProperties(Msg) is not null)
                        {
                            // The path selects the status element of each parameter, so each
                            // node's ParentNode is the parameter element whose other children are
                            // read below.
                            foreach (XmlNode _Status in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_status))!)
                            {
                                // The status filter compares exact strings. A status with any
                                // other text is only returned when ParameterStatus is All.
                                switch (ParameterStatus)
                                {
                                    // Each case copies the same five child texts. Any child that
                                    // is missing leaves its property null instead of throwing.
                                    case StatusSelection.Active:
                                        if (_Status.InnerText == propertiesValue_active)
                                        {
                                            List.Add(new Parameters
                                            {
                                                Uuid = _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid))!.InnerText : null,
                                                Key = _Status.ParentNode.SelectSingleNode(BuildXPath("key")) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath("key"))!.InnerText : null,
                                                Type = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type))!.InnerText : null,
                                                Status = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText : null,
                                                Rank = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank))!.InnerText : null,
                                            });
                                        }
                                        break;
                                    case StatusSelection.Inactive:
                                        if (_Status.InnerText == propertiesValue_inactive)
                                        {
                                            List.Add(new Parameters
                                            {
                                                Uuid = _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid))!.InnerText : null,
                                                Key = _Status.ParentNode.SelectSingleNode(BuildXPath("key")) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath("key"))!.InnerText : null,
                                                Type = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type))!.InnerText : null,
                                                Status = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText : null,
                                                Rank = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank))!.InnerText : null,
                                            });
                                        }
                                        break;
                                    case StatusSelection.Deleted:
                                        if (_Status.InnerText == propertiesValue_deleted)
                                        {
                                            List.Add(new Parameters
                                            {
                                                Uuid = _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid))!.InnerText : null,
                                                Key = _Status.ParentNode.SelectSingleNode(BuildXPath("key")) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath("key"))!.InnerText : null,
                                                Type = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type))!.InnerText : null,
                                                Status = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText : null,
                                                Rank = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank))!.InnerText : null,
                                            });
                                        }
                                        break;
                                    // All adds every parameter that has a status element, whatever
                                    // that element's text is.
                                    case StatusSelection.All:
                                        List.Add(new Parameters
                                        {
                                            Uuid = _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_uuid))!.InnerText : null,
                                            Key = _Status.ParentNode.SelectSingleNode(BuildXPath("key")) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath("key"))!.InnerText : null,
                                            Type = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type))!.InnerText : null,
                                            Status = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText : null,
                                            Rank = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank))!.InnerText : null,
                                        });
                                        break;
                                }
                            }
                        }
                        // Ranking sorts by the numeric value of Rank. int.Parse needs every Rank
                        // in the list to be present and an integer, so "10" sorts after "9" and
                        // not by string order. Lists of zero or one item are returned unsorted.
                        if (List.Count > 1 && Sorting == SortingType.Ranking)
                        {
                            // List.Sort is not stable, so parameters with equal ranks can come
                            // back in any order.
                            List.Sort(delegate (Parameters x, Parameters y) {
                                return int.Parse(x.Rank!).CompareTo(int.Parse(y.Rank!));
                            });
                        }
                        return List;
                    }
                    /// <summary>
                    /// Looks up one parameter by its uuid text and returns it only if its status
                    /// fits ParameterStatus. When nothing fits, it returns an empty Parameters with
                    /// all properties null, so callers must check a property such as Uuid instead
                    /// of checking for null.
                    /// </summary>
                    public static Parameters ByUuid(string ParameterUuid, StatusSelection ParameterStatus = StatusSelection.Active, Exchange? Msg = null)
                    {
                        var Parameter = new Parameters();
                        if (LoadProperties(Msg) is not null)
                        {
                            // The path selects uuid elements, and the first node whose text equals
                            // ParameterUuid decides the outcome.
                            foreach (XmlNode _Status in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_uuid))!)
                            {
                                if (ParameterUuid == _Status.InnerText)
                                {
                                    // The fields are filled before the status test. If the test
                                    // then fails, this object is dropped and a new empty one is
                                    // returned.
                                    Parameter.Uuid = _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid)) is not null ? _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_uuid))!.InnerText : null;
                                    Parameter.Key = _Status.ParentNode.SelectSingleNode(BuildXPath("key")) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath("key"))!.InnerText : null;
                                    Parameter.Type = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_type))!.InnerText : null;
                                    Parameter.Status = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText : null;
                                    Parameter.Rank = _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank)) is not null ? _Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_rank))!.InnerText : null;
                                    if (ParameterStatus == StatusSelection.All)
                                    {
                                        return Parameter;
                                    }
                                    else if (ParameterStatus == StatusSelection.Active && Parameter.Status == propertiesValue_active)
                                    {
                                        return Parameter;
                                    }
                                    else if (ParameterStatus == StatusSelection.Inactive && Parameter.Status == propertiesValue_inactive)
                                    {
                                        return Parameter;
                                    }
                                    else if (ParameterStatus == StatusSelection.Deleted && Parameter.Status == propertiesValue_deleted)
                                    {
                                        return Parameter;
                                    }
                                    // A uuid that matches with the wrong status ends the search
                                    // here. Any later element with the same uuid text is never
                                    // examined.
                                    break;
                                }
                            }
                        }
                        return new Parameters();
                    }
                    /// <summary>
                    /// Creates a new active parameter under the task whose uuid equals TaskUuid,
                    /// saves it, and returns the new uuid. It returns null if the document cannot
                    /// be loaded, no task matches, the save fails, or UpdateIdKey returns false.
                    /// </summary>
                    public static string? Add(string Key, string TaskUuid, string AccountUuid, string Type, Exchange? Msg = null)
                    {
                        // A new random GUID becomes the parameter's uuid, in the standard
                        // hyphenated text form that Guid.ToString gives.
                        var NewId = Guid.NewGuid();
                        var NewUuid = NewId.ToString();
                        if (LoadProperties(Msg) is not null)
                        {
                            var _Document = LoadProperties(Msg)!;
                            // Each new element gets its own changed stamp from a separate
                            // SetXmlDateTime call.
                            var _Parameter = _Document.CreateElement(propertiesNode_parameter);
                            _Parameter.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            var _Key = _Document.CreateElement("key");
                            _Key.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            var _Uuid = _Document.CreateElement(propertiesNode_uuid);
                            _Uuid.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            var _Type = _Document.CreateElement(propertiesNode_type);
                            _Type.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            var _State = _Document.CreateElement(propertiesNode_status);
                            _State.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            var _Rank = _Document.CreateElement(propertiesNode_rank);
                            _Rank.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            _Key.InnerText = Key;
                            _Uuid.InnerText = NewUuid;
                            _Type.InnerText = Type;
                            _State.InnerText = propertiesValue_active;
                            // The rank is worked out before the new element is attached, so
                            // NewRank's counts do not yet include this parameter.
                            _Rank.InnerText = NewRank(TaskUuid, Msg).ToString();
                            // The children are appended in the order key, uuid, type, status,
                            // rank. The readers above find them by name, so this order is not
                            // relied on here.
                            _Parameter.AppendChild(_Key);
                            _Parameter.AppendChild(_Uuid);
                            _Parameter.AppendChild(_Type);
                            _Parameter.AppendChild(_State);
                            _Parameter.AppendChild(_Rank);
                            // The path selects the uuid element of each task, and its ParentNode
                            // is the task element that receives the parameter.
                            foreach (XmlNode _Task in _Document.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_uuid))!)
                            {
                                if (_Task.InnerText == TaskUuid)
                                {
                                    // A task with no parameters container gets one created on
                                    // demand before the first parameter is appended.
                                    if (_Task.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_parameters)) is null)
                                    {
                                        var _Parameters = _Document.CreateElement(propertiesNode_parameters);
                                        _Task.ParentNode.AppendChild(_Parameters);
                                    }
                                    ((XmlElement)_Task.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_parameters))!).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                    // SelectSingleNode returns the first parameters child, so if a
                                    // task had several, the new parameter goes into the first one.
                                    _Task.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_parameters))!.AppendChild(_Parameter);
                                    // The document is saved before the account's id key is
                                    // updated, so a save failure returns null and UpdateIdKey is
                                    // not called.
                                    if (SaveProperties(Msg) == false)
                                    {
                                        return null;
                                    }
                                    // If UpdateIdKey returns false, the method does not return
                                    // here and the loop goes on with the remaining task uuid
                                    // nodes.
                                    if (Accounts.UpdateIdKey(AccountUuid, Msg))
                                    {
                                        return NewUuid;
                                    }
                                }
                            }
                        }
                        return null;
                    }
                    /// <summary>
                    /// Gets the stored value of a parameter from Data; it does not touch the XML
                    /// document.
                    /// </summary>
                    public static string? Value(string ParamterUuid)
                    {
                        return Data.GetParameterValue(ParamterUuid);
                    }
                    /// <summary>
                    /// Arguments are passed to Data.UpdateParameterValue with the uuid first and
                    /// the value second, the reverse of this method's own parameter order.
                    /// </summary>
                    public static bool RememberValue(string Value, string ParamterUuid)
                    {
                        return Data.UpdateParameterValue(ParamterUuid, Value);
                    }
                    /// <summary>
                    /// Converts a Types member to the text written in a parameter's type element.
                    /// Key maps to the literal "key", which is also the element name used for a
                    /// parameter's key. An integer cast to Types that is not a defined member
                    /// returns null.
                    /// </summary>
                    public static string? GetType(Types Type)
                    {
                        switch (Type)
                        {
                            case Types.Variable:
                                return propertiesValue_variable;
                            case Types.Followed:
                                return propertiesValue_followed;
                            case Types.Key:
                                return "key";
                            default:
                                return null;
                        }
                    }
                    /// <summary>
                    /// Switches the first parameter that has this uuid and an active status to
                    /// inactive. It returns SaveProperties' result, or false when no active
                    /// parameter has that uuid.
                    /// </summary>
                    public static bool Disable(string ParameterUuid, string AccountUuid, Exchange? Msg = null)
                    {
                        if (LoadProperties(Msg) is not null)
                        {
                            foreach (XmlNode _Status in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_uuid))!)
                            {
                                // A uuid that matches but is not active does not stop the loop, so
                                // the search goes on to later elements.
                                if (_Status.InnerText == ParameterUuid && _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText == propertiesValue_active)
                                {
                                    // The changed attribute is set on the status element only, not
                                    // on the parameter element.
                                    _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText = propertiesValue_inactive;
                                    ((XmlElement)_Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                    // UpdateIdKey's return value is ignored, so the result depends
                                    // only on the save.
                                    Accounts.UpdateIdKey(AccountUuid);
                                    return SaveProperties(Msg);
                                }
                            }
                        }
                        return false;
                    }
                    /// <summary>
                    /// The reverse of Disable: switches the first parameter that has this uuid and
                    /// an inactive status to active. It returns false when there is none, and
                    /// deleted parameters are never re-enabled by this method.
                    /// </summary>
                    public static bool Enable(string ParameterUuid, string AccountUuid, Exchange? Msg = null)
                    {
                        if (LoadProperties(Msg) is not null)
                        {
                            foreach (XmlNode _Status in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_uuid))!)
                            {
                                if (_Status.InnerText == ParameterUuid && _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText == propertiesValue_inactive)
                                {
                                    _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText = propertiesValue_active;
                                    ((XmlElement)_Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                    Accounts.UpdateIdKey(AccountUuid);
                                    return SaveProperties(Msg);
                                }
                            }
                        }
                        return false;
                    }
                    /// <summary>
                    /// Marks the first parameter with this uuid as deleted, whatever its current
                    /// status is. The element stays in the document, so All and ByUuid can still
                    /// return it with Deleted or All.
                    /// </summary>
                    public static bool Delete(string ParameterUuid, string AccountUuid, Exchange? Msg = null)
                    {
                        if (LoadProperties(Msg) is not null)
                        {
                            foreach (XmlNode _Status in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_uuid))!)
                            {
                                if (_Status.InnerText == ParameterUuid)
                                {
                                    // Unlike Disable and Enable, there is no status precondition,
                                    // so calling Delete again on a deleted parameter saves again
                                    // and can return true.
                                    _Status.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText = propertiesValue_deleted;
                                    ((XmlElement)_Status.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_status))!).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                                    Accounts.UpdateIdKey(AccountUuid);
                                    return SaveProperties(Msg);
                                }
                            }
                        }
                        return false;
                    }
                    /// <summary>
                    /// Reports whether any parameter with this uuid has a status that fits
                    /// ParameterStatus. With All, any element with that uuid counts.
                    /// </summary>
                    public static bool Exists(string ParameterUuid, StatusSelection ParameterStatus = StatusSelection.Active, Exchange? Msg = null)
                    {
                        if (LoadProperties(Msg) is not null)
                        {
                            foreach (XmlNode _Uuid in LoadProperties(Msg)!.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_tasks, propertiesNode_task, propertiesNode_parameters, propertiesNode_parameter, propertiesNode_uuid))!)
                            {
                                // A match with the wrong status only breaks out of the switch, and
                                // the foreach keeps checking later elements that share the uuid.
                                if (_Uuid.InnerText == ParameterUuid)
                                {
                                    switch (ParameterStatus)
                                    {
                                        case StatusSelection.Active:
                                            // Exists needs a status element on each matching
                                            // parameter, because the result of SelectSingleNode is
                                            // dereferenced without a null check.
                                            if (_Uuid.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText == propertiesValue_active)
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Inactive:
                                            if (_Uuid.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText == propertiesValue_inactive)
                                            {
                                                return true;
                                            }
                                            break;
                                        case StatusSelection.Deleted:
                                            if (_Uuid.ParentNode!.SelectSingleNode(BuildXPath(propertiesNode_status))!.InnerText == propertiesValue_deleted)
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
                    /// Computes the next rank as one more than the sum of two counts from
                    /// Accounts.Tasks.Children for TaskUuid: the count with Children's default
                    /// status and the Inactive count. For example, counts of 3 and 1 give 1 + 3 + 1
                    /// = 5.
                    /// </summary>
                    public static int NewRank(string TaskUuid, Exchange? Msg = null)
                    {
                        return 1 + Accounts.Tasks.Children(TaskUuid, Msg: null).Count + Accounts.Tasks.Children(TaskUuid, StatusSelection.Inactive).Count;
                    }
                }
            }
        } // <--- Class Accounts END
        public enum CopyMode
        {
            Standard, Import, Export
        }
        /// <summary>
        /// Filter used by the queries and status checks above. Active, Inactive and Deleted match
        /// the stored status text exactly, and All skips the status test.
        /// </summary>
        public enum StatusSelection
        {
            Active, Inactive, All, Deleted
        }
        /// <summary>
        /// Kinds of user action, grouped by the thing they act on: account, task, parameter, key,
        /// settings and shortcut.
        /// </summary>
        public enum AppAction
        {
            None,AccountCreate, AccountDeactivate, AccountReactivate, AccountDelete, AccountImport, AccountExport, AccountEditStuff,
            TaskClone, TaskDelete, TaskCreate, TaskAdd, TaskLink, TaskKeys, TaskReorderUp, TaskReorderDown, TaskEditStuff,
            ParameterCreate, ParameterDelete, KeyEditStuff,
            KeyDeactivate, KeyReactivate, KeyDelete, KeyCreate,
            SettingsChanged, SettingsChangedToDefault, ShortcutCreate, ShortcutDelete
        }
        /// <summary>
        /// Identifies which kind of entity a uuid belongs to. None is the first member and so has
        /// the underlying value 0.
        /// </summary>
        public enum UuidType
        {
            None, AccountUuid, TaskUuid, ParameterUuid, KeyUuid, InstanceUuid, ShortcutUuid
        }
        /// <summary>
        /// Values of Runner.FinishState and Runner.TaskState as stored in task_trail
        /// </summary>
        public enum RunningState
        {
            /// <summary>
            /// Possible outcomes of a script run. Because the names are the stored values, renaming
            /// or reordering members changes what task_trail records.
            /// </summary>
            AppShutDown, NotFoundScript, ErrorInScript, ErrorInRuntime, ManuallyCanceled, Success
        }
        public enum RunningMode
        {
            Sleeping, Foreground, Background
        }
        /// <summary>
        /// Holds the integer form of UuidType.None for code that needs a constant int instead of
        /// the enum.
        /// </summary>
        public static class UuidTypes
        {
            /// <summary>
            /// Equals 0 for as long as None stays the first member of UuidType.
            /// </summary>
            public const int null_value = (int)UuidType.None;
        }
        /// <summary>
        /// Result of an update check. The member name UpdateAvalible is spelled as declared, and
        /// references must use that exact spelling.
        /// </summary>
        public enum UpdateStatus
        {
            UpToDate, UpdateAvalible, Error
        }
    }
}
