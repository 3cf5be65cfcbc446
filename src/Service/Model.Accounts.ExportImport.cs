/*
 * Copies one account, with its tasks, parameters and scripts, into a zipped package, and copies
 * such a package back into the local store; it also keeps account-level settings in the properties
 * XML. Export and Import follow the same shape. They create the target account, then copy every
 * task in the source account's child order while recording each old-to-new task uuid in
 * Msg.FollowedByLinks. A second pass over the same tasks then rewrites Followed parameters, which
 * can point at tasks created later in the first pass. Calls that take the Exchange Msg work on the
 * package being built or unpacked, and calls without it work on local data. Each step sets
 * Msg.Feedback before it can fail, and an IdKey hash from NewIdKey travels with the package as a
 * seal that Import checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using Svg;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;
using System.Xml;

namespace Scripty.Service
{
    partial class Model
    {
        public partial class Accounts
        {
            /// <summary>
            /// Builds a package from AccountUuid in a temp directory named by a fresh ExportUuid
            /// and zips it as PackageName. On success it returns the Exchange with Feedback Good
            /// and Path pointing at the zip. Otherwise Feedback holds the status of the step that
            /// stopped it.
            /// </summary>
            public static Exchange Export(string AccountUuid, string PackageName)
            {
                Exchange Msg = new Exchange();
                Msg.ConfigTrailList = new List<Trail.Config>();
                Msg.ExportUuid = Guid.NewGuid().ToString();
                Msg.PackageName = PackageName;
                // Destination is temp/ExportUuid, the working directory that CreateExportDirectory
                // makes and ZipExportDirectory later packs.
                Msg.Destination = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Temp), Msg.ExportUuid);
                Msg.DestinationDone = false;

                // Feedback is set to the next step's failure status before that step runs, so each
                // early return below carries the matching code without extra bookkeeping.
                Msg.Feedback = Exchange.FeedbackStatus.Bad;
                if (!Model.CreateExportDirectory(Msg.ExportUuid))
                {
                    return Msg;
                }

                Msg.Feedback = Exchange.FeedbackStatus.Bad;
                if (!Model.CreateDefaultProperties(Msg))
                {
                    return Msg;
                }

                // Recomputes the source's IdKey in the local properties first, so the value read
                // on the next line reflects the current titles, scripts and parameters rather than
                // an older hash.
                UpdateIdKey(AccountUuid);
                Msg.SourceAccountUuid = AccountUuid;
                Msg.IdKey = Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active).IdKey;
                // The target account is created inside the package (Msg is passed) with the
                // source's title and IdKey. Its uuid is new, so references to the source account
                // uuid must be rewritten in the second pass.
                Msg.TargetAccountUuid = Accounts.Add(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active).Title, Msg.IdKey, Msg);
                Msg.FollowedByLinks = new List<KeyValuePair<string, string>>();
                // Tasks are visited in the account's configured child sorting. The second pass
                // enumerates them the same way and relies on seeing the same order.
                foreach (Accounts.Tasks Task in Accounts.Children(Msg.SourceAccountUuid, StatusSelection.Active, GetChildSortingFromString(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active).ChildSorting)))
                {
                    // Type selects the creator and the script extension that CopyTaskScript uses
                    // below, ".ps1" or ".cs".
                    switch (Task.Type)
                    {
                        case "Powershell":
                            Msg.TaskUuid = Tasks.AddPowerShell(Task.Title, Msg.TargetAccountUuid, Task.Description, Msg);
                            Msg.FileExtension = ".ps1";
                            break;
                        case "C#":
                            Msg.TaskUuid = Tasks.AddCSharp(Task.Title, Msg.TargetAccountUuid, Task.Description, Msg);
                            Msg.FileExtension = ".cs";
                            break;
                    }
                    // Records source task uuid to new task uuid; for example, copying T1 as N1
                    // adds (T1, N1). The list serves as the lookup table for Followed keys and, by
                    // index, gives the new uuid of the z-th task in the second pass.
                    Msg.FollowedByLinks.Add(new KeyValuePair<string, string>(Task.Uuid, Msg.TaskUuid));
                    
                    // In this method the trail entry carries the source task's uuid and its values
                    // read from the local store, whereas Import records the newly created task.
                    Trail.Config TaskConfigAdd = new Trail.Config();
                    TaskConfigAdd.Action = Trail.Config.ActionType.Add;
                    TaskConfigAdd.Uuid = Task.Uuid;
                    TaskConfigAdd.UuidType = Trail.UuidTypes.Task;
                    List<Trail.Config.Result> TaskConfigAddResult = new List<Trail.Config.Result>();
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskTitle, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Title));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskUuid, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Uuid));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskStatus, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Status));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskFile, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).File));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskType, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Type));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskPath, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Path));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskDescription, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Description));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskAccountUuid, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).AccountUuid));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskRank, Tasks.ByUuid(Task.Uuid, StatusSelection.Active).Rank));
                    TaskConfigAdd.ResultCollection = TaskConfigAddResult;
                    Msg.ConfigTrailList.Add(TaskConfigAdd);
                    

                    // Followed parameters match neither branch below, so they are not created in
                    // this pass. They are added in the second pass, once every new task uuid is
                    // known.
                    Msg.Feedback = Exchange.FeedbackStatus.ParameterCreationFailed;
                    foreach (Accounts.Tasks.Parameters Parameter in Accounts.Tasks.Children(Task.Uuid, StatusSelection.Active))
                    {
                        // Key parameters go into the package as "keyUuid/keyName", for example
                        // "K7/Token". Import can then match a local key by that name.
                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Key))
                        {
                            Accounts.Tasks.Parameters.Add(Parameter.Key + "/" + Keys.ByUuid(Parameter.Key, StatusSelection.Active).Name, Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type, Msg);
                        }

                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Variable))
                        {
                            // Variable parameters hold their value in Key and are copied
                            // unchanged.
                            Accounts.Tasks.Parameters.Add(Parameter.Key, Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type, Msg);
                        }

                        // A trail entry is added for every parameter of the task, whatever its
                        // type, built from the source parameter's stored values.
                        Trail.Config ParameterConfigAdd = new Trail.Config();
                        ParameterConfigAdd.Action = Trail.Config.ActionType.Add;
                        ParameterConfigAdd.Uuid = Parameter.Uuid;
                        ParameterConfigAdd.UuidType = Trail.UuidTypes.Parameter;
                        List<Trail.Config.Result> ParameterConfigAddResult = new List<Trail.Config.Result>();
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterUuid, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Uuid));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterStatus, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Status));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterKey, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Key));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterType, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Type));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterRank, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Rank));
                        ParameterConfigAdd.ResultCollection = ParameterConfigAddResult;
                        Msg.ConfigTrailList.Add(ParameterConfigAdd);
                    }

                    Msg.Feedback = Exchange.FeedbackStatus.TaskScriptCopyFailed;
                    // Copies the task's script into the export directory under the new task uuid
                    // with FileExtension. A failure ends the export with TaskScriptCopyFailed.
                    if (!Model.CopyTaskScript(Msg.SourceAccountUuid, Msg.TargetAccountUuid, Task.Uuid, Msg.TaskUuid, Msg.FileExtension, Msg.ExportUuid, null, Model.CopyMode.Export))
                    {
                        return Msg;
                    }

                }
                // z moves in step with the outer loop: the z-th task enumerated here is the z-th
                // task added in the first pass, so FollowedByLinks[z].Value is this ParentTask's
                // new uuid. It advances once per task, whether or not the task has Followed
                // parameters.
                var z = 0;
                foreach (Accounts.Tasks ParentTask in Accounts.Children(Msg.SourceAccountUuid, StatusSelection.Active, GetChildSortingFromString(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active).ChildSorting)))
                {
                    foreach (Accounts.Tasks.Parameters Parameter in Accounts.Tasks.Children(ParentTask.Uuid, StatusSelection.Active))
                    {
                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Followed))
                        {
                            // A Followed key has the form "accountUuid/taskUuid" or just
                            // "accountUuid". Split always returns at least one element, so the
                            // Length > 0 test below always holds.
                            var SourceAccountAndTaskKey = Parameter.Key.Split("/");

                            // A reference to the exported account itself is repointed to the
                            // target account. Keys naming another account keep their first part.
                            if (SourceAccountAndTaskKey.Length > 0 && SourceAccountAndTaskKey[0] == Msg.SourceAccountUuid)
                            {
                                Parameter.Key = Msg.TargetAccountUuid;
                            }

                            // Example: source A, target B, links (T1,N1) and (T2,N2). Key "A/T2"
                            // becomes "B" above and then "B/N2" here. If the task part is not
                            // among the links, nothing is appended.
                            if (SourceAccountAndTaskKey.Length == 2)
                            {
                                foreach (var kvp in Msg.FollowedByLinks)
                                {
                                    if (kvp.Key == SourceAccountAndTaskKey[1])
                                    {
                                        Parameter.Key += "/" + kvp.Value;
                                        break;
                                    }
                                }
                            }

                            if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Followed))
                            {
                                // The rewritten key is attached to the package's copy of
                                // ParentTask, found through FollowedByLinks[z].Value, in the
                                // target account.
                                Accounts.Tasks.Parameters.Add(Parameter.Key, Msg.FollowedByLinks[z].Value, Msg.TargetAccountUuid, Parameter.Type, Msg);
                            }

                            // As in the first pass, the trail entry is built from the source
                            // parameter's uuid.
                            Trail.Config ParameterConfigAdd = new Trail.Config();
                            ParameterConfigAdd.Action = Trail.Config.ActionType.Add;
                            ParameterConfigAdd.Uuid = Parameter.Uuid;
                            ParameterConfigAdd.UuidType = Trail.UuidTypes.Parameter;
                            List<Trail.Config.Result> ParameterConfigAddResult = new List<Trail.Config.Result>();
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterUuid, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Uuid));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterStatus, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Status));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterKey, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Key));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterType, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Type));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterRank, Tasks.Parameters.ByUuid(Parameter.Uuid, StatusSelection.Active).Rank));
                            ParameterConfigAdd.ResultCollection = ParameterConfigAddResult;
                            Msg.ConfigTrailList.Add(ParameterConfigAdd);
                        }
                    }
                    z++;
                }

                Msg.DestinationDone = true;
                // Recomputes the target's IdKey from the package's copy (Msg passed). NewIdKey
                // hashes only the type of Key and Followed parameters, not their uuids, so the
                // remapping done above does not enter the hash.
                UpdateIdKey(Msg.TargetAccountUuid, Msg);

                Msg.Feedback = Exchange.FeedbackStatus.PackageZipFailed;
                // ZipExportDirectory packs the working directory under PackageName; Path then
                // points at that zip in the temp directory.
                if (!Model.ZipExportDirectory(Msg.ExportUuid, Msg.PackageName))
                {
                    return Msg;
                }

                Msg.Feedback = Exchange.FeedbackStatus.Good;
                Msg.Path = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Temp), Msg.PackageName);
                return Msg;
            }

            /// <summary>
            /// Unpacks the package at PackagePath into temp/ImportUuid and re-creates its first
            /// account, with tasks, parameters and scripts, in the local store. It returns Feedback
            /// Good only if the recomputed IdKey matches the one the package carries.
            /// </summary>
            public static Exchange Import(string PackagePath)
            {
                Exchange Msg = new Exchange();
                Msg.ConfigTrailList = new List<Trail.Config>();
                Msg.ImportUuid = Guid.NewGuid().ToString();
                Msg.Path = PackagePath;
                Msg.Destination = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Temp), Msg.ImportUuid);
                Msg.DestinationDone = false;

                Msg.Feedback = Exchange.FeedbackStatus.PackageCopyFailed;
                // The package is copied into the temp area under ImportUuid and unpacked there.
                // Later calls given Msg read this unpacked data.
                if (!Model.CopyPackage(Msg.Path, Msg.ImportUuid))
                {
                    return Msg;
                }

                Msg.Feedback = Exchange.FeedbackStatus.PackageUnzipFailed;
                if (!Model.UnZipImportDirectory(Msg.ImportUuid))
                {
                    return Msg;
                }

                // Only the first account of the package, in default sorting, is imported. The
                // package must hold at least one account for [0] to succeed.
                Msg.SourceAccountUuid = Accounts.All(StatusSelection.Active, SortingType.Default, Msg)[0].Uuid;
                // The package's IdKey is kept in Msg as the seal compared at the end.
                Msg.IdKey = Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active, Msg).IdKey;
                // Here the target is created locally (no Msg), while the source account and its
                // tasks are read from the package through Msg.
                Msg.TargetAccountUuid = Accounts.Add(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active, Msg).Title, Msg.IdKey);
                Msg.FollowedByLinks = new List<KeyValuePair<string, string>>();
                foreach (Accounts.Tasks Task in Accounts.Children(Msg.SourceAccountUuid, StatusSelection.Active, GetChildSortingFromString(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active, Msg).ChildSorting), Msg))
                {
                    switch (Task.Type)
                    {
                        case "Powershell":
                            Msg.TaskUuid = Tasks.AddPowerShell(Task.Title, Msg.TargetAccountUuid, Task.Description);
                            Msg.FileExtension = ".ps1";
                            break;
                        case "C#":
                            Msg.TaskUuid = Tasks.AddCSharp(Task.Title, Msg.TargetAccountUuid, Task.Description);
                            Msg.FileExtension = ".cs";
                            break;
                    }
                    // Same old-to-new task map as in Export. Here the old uuids are the package's
                    // task uuids, which are what its Followed keys refer to.
                    Msg.FollowedByLinks.Add(new KeyValuePair<string, string>(Task.Uuid, Msg.TaskUuid));

                    Trail.Config TaskConfigAdd = new Trail.Config();
                    // Import trail entries use ActionType.Import and describe the newly created
                    // local task.
                    TaskConfigAdd.Action = Trail.Config.ActionType.Import;
                    TaskConfigAdd.Uuid = Msg.TaskUuid;
                    TaskConfigAdd.UuidType = Trail.UuidTypes.Task;
                    List<Trail.Config.Result> TaskConfigAddResult = new List<Trail.Config.Result>();
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskTitle, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Title));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskUuid, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Uuid));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskStatus, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Status));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskFile, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).File));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskType, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Type));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskPath, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Path));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskDescription, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Description));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskAccountUuid, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).AccountUuid));
                    TaskConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.TaskRank, Tasks.ByUuid(Msg.TaskUuid, StatusSelection.Active).Rank));
                    TaskConfigAdd.ResultCollection = TaskConfigAddResult;
                    Msg.ConfigTrailList.Add(TaskConfigAdd);

                    Msg.Feedback = Exchange.FeedbackStatus.ParameterCreationFailed;
                    foreach (Accounts.Tasks.Parameters Parameter in Accounts.Tasks.Children(Task.Uuid, StatusSelection.Active, SortingType.Default, Msg))
                    {
                        string Add = null;
                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Key))
                        {
                            // Key parameters arrive as "keyUuid/keyName". If there is a name part,
                            // the first local key in Keys.All with that Name wins; otherwise the
                            // uuid part is reused. For example, "K7/Token" stores K9 if a local
                            // key named Token has uuid K9, and stores K7 if none does.
                            var Key = Parameter.Key.Split("/");
                            if (Key.Length > 1)
                            {                              
                                bool KeyNameFound = false;
                                foreach (Keys Key2 in Keys.All(StatusSelection.Active))
                                {
                                    if (Key2.Name == Key[1])
                                    {
                                        Add = Accounts.Tasks.Parameters.Add(Key2.Uuid, Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type);
                                        KeyNameFound = true;
                                        break;
                                    }
                                }
                                if (!KeyNameFound)
                                {
                                    Add = Accounts.Tasks.Parameters.Add(Key[0], Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type);
                                }
                            }
                            // Split yields at least one element, so exactly one of this block or
                            // the one above runs; a key without "/" is copied as is.
                            if (Key.Length == 1)
                            {
                                Add = Accounts.Tasks.Parameters.Add(Parameter.Key, Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type);
                            }
                        }

                        // Variable parameters are copied verbatim. Followed parameters leave Add
                        // null in this pass and are created in the second pass.
                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Variable))
                        {
                            Add = Accounts.Tasks.Parameters.Add(Parameter.Key, Msg.TaskUuid, Msg.TargetAccountUuid, Parameter.Type);
                        }

                        // The trail entry records the new local parameter whose uuid
                        // Parameters.Add returned.
                        Trail.Config ParameterConfigAdd = new Trail.Config();
                        ParameterConfigAdd.Action = Trail.Config.ActionType.Import;
                        ParameterConfigAdd.Uuid = Add;
                        ParameterConfigAdd.UuidType = Trail.UuidTypes.Parameter;
                        List<Trail.Config.Result> ParameterConfigAddResult = new List<Trail.Config.Result>();
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterUuid, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Uuid));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterStatus, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Status));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterKey, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Key));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterType, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Type));
                        ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterRank, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Rank));
                        ParameterConfigAdd.ResultCollection = ParameterConfigAddResult;
                        Msg.ConfigTrailList.Add(ParameterConfigAdd);
                    }

                    Msg.Feedback = Exchange.FeedbackStatus.TaskScriptCopyFailed;
                    // Copies the script from the unpacked package into the local store under the
                    // new task uuid. On failure this method returns TaskScriptCopyFailed without
                    // removing the account and tasks it has already created.
                    if (!Model.CopyTaskScript(Msg.SourceAccountUuid, Msg.TargetAccountUuid, Task.Uuid, Msg.TaskUuid, Msg.FileExtension, null, Msg.ImportUuid, Model.CopyMode.Import))
                    {
                        return Msg;
                    }
                }

                // Same pairing as in Export: z is ParentTask's index in the package's child order,
                // which is the order in which tasks were added to FollowedByLinks.
                var z = 0;
                foreach (Accounts.Tasks ParentTask in Accounts.Children(Msg.SourceAccountUuid, StatusSelection.Active, GetChildSortingFromString(Accounts.ByUuid(Msg.SourceAccountUuid, StatusSelection.Active, Msg).ChildSorting), Msg))
                {
                    foreach (Accounts.Tasks.Parameters Parameter in Accounts.Tasks.Children(ParentTask.Uuid, StatusSelection.Active, SortingType.Default, Msg))
                    {
                        string Add = null;

                        if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Followed))
                        {
                            // Same rewriting as in Export: an account part equal to the package
                            // account's uuid becomes the new local account uuid, and a known task
                            // part is swapped for its new local task uuid.
                            var SourceAccountAndTaskKey = Parameter.Key.Split("/");

                            if(SourceAccountAndTaskKey.Length > 0 && SourceAccountAndTaskKey[0] == Msg.SourceAccountUuid)
                            {
                                Parameter.Key = Msg.TargetAccountUuid;
                            }

                            if (SourceAccountAndTaskKey.Length == 2)
                            {
                                foreach (var kvp in Msg.FollowedByLinks)
                                {
                                    if (kvp.Key == SourceAccountAndTaskKey[1])
                                    {
                                        Parameter.Key += "/" + kvp.Value;
                                        break;
                                    }
                                }
                            }

                            if (Parameter.Type == Accounts.Tasks.Parameters.GetType(Accounts.Tasks.Parameters.Types.Followed))
                            {
                                // Add keeps the new parameter's uuid for the trail entry below.
                                Add = Accounts.Tasks.Parameters.Add(Parameter.Key, Msg.FollowedByLinks[z].Value, Msg.TargetAccountUuid, Parameter.Type);
                            }

                            Trail.Config ParameterConfigAdd = new Trail.Config();
                            ParameterConfigAdd.Action = Trail.Config.ActionType.Import;
                            ParameterConfigAdd.Uuid = Add;
                            ParameterConfigAdd.UuidType = Trail.UuidTypes.Parameter;
                            List<Trail.Config.Result> ParameterConfigAddResult = new List<Trail.Config.Result>();
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterUuid, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Uuid));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterStatus, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Status));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterKey, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Key));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterType, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Type));
                            ParameterConfigAddResult.Add(Trail.AddChangedValueToResult(Trail.Changed.ParameterRank, Tasks.Parameters.ByUuid(Add, StatusSelection.Active).Rank));
                            ParameterConfigAdd.ResultCollection = ParameterConfigAddResult;
                            Msg.ConfigTrailList.Add(ParameterConfigAdd);
                        }
                    }
                    z++;
                }

                Msg.DestinationDone = true;
                // Recomputes the new local account's IdKey from what was actually imported,
                // including the copied scripts.
                UpdateIdKey(Msg.TargetAccountUuid);

                Msg.Feedback = Exchange.FeedbackStatus.BrokenSeal;
                // This is the seal check. If the imported titles, task types, scripts or variable
                // values do not hash to the IdKey the package carried, BrokenSeal is returned. The
                // imported account stays in place.
                if (Msg.IdKey != Accounts.ByUuid(Msg.TargetAccountUuid, StatusSelection.Active).IdKey)
                {
                    return Msg;
                }

                Msg.Feedback = Exchange.FeedbackStatus.Good;
                return Msg;
            }

            /// <summary>
            /// Returns true only when the memory/activeAccounts text equals propertiesValue_true.
            /// It returns false when the properties cannot be loaded or the text is anything else.
            /// </summary>
            public static bool ToggleActive()
            {
                if (LoadProperties() != null)
                {
                    if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_activeAccounts)).InnerText == propertiesValue_true)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Writes the true or false value into memory/activeAccounts, stamps the changed
            /// attribute with the current time and returns SaveProperties' result. It returns false
            /// if the properties cannot be loaded. The node must already exist, because nothing
            /// here creates it.
            /// </summary>
            public static bool SetToggleActive(bool Switch)
            {
                if (LoadProperties() != null)
                {
                    var XmlDocument = LoadProperties();

                    if (Switch == true)
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_activeAccounts)).InnerText = propertiesValue_true;
                    }
                    else
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_activeAccounts)).InnerText = propertiesValue_false;
                    }
                    ((XmlElement)XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_activeAccounts))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                    return SaveProperties();
                }

                return false;
            }

            /// <summary>
            /// Same as ToggleActive, but reads the memory/inactiveAccounts node.
            /// </summary>
            public static bool ToggleInactive()
            {
                if (LoadProperties() != null)
                {
                    if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_inactiveAccounts)).InnerText == propertiesValue_true)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Same as SetToggleActive, but writes to memory/inactiveAccounts; that node must
            /// already exist.
            /// </summary>
            public static bool SetToggleInactive(bool Switch)
            {
                if (LoadProperties() != null)
                {
                    var XmlDocument = LoadProperties();

                    if (Switch == true)
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_inactiveAccounts)).InnerText = propertiesValue_true;
                    }
                    else
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_inactiveAccounts)).InnerText = propertiesValue_false;
                    }
                    ((XmlElement)XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, propertiesNode_inactiveAccounts))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                    return SaveProperties();
                }

                return false;
            }

            /// <summary>
            /// The stored value is a comma-separated list of "position-count" pairs, and this
            /// method returns the positions; "3-5,1-0" gives [3, 1]. A missing node is seeded with
            /// the default and read again by recursion. A present but empty node returns null, as
            /// do unloadable properties. int.Parse throws on a non-numeric part.
            /// </summary>
            public static int[] SmartButtonsPositions()
            {
                var Node = propertiesNode_smartButtons;
                var DefaultValue = propertiesValue_defaultSmartButtons;

                if (LoadProperties() != null)
                {
                    if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)) != null)
                    {
                        if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText != "")
                        {
                            var SmartButtonsArray = LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText.Split(",");
                            int[] Positions = new int[SmartButtonsArray.Length];

                            for (int i = 0; i < SmartButtonsArray.Length; i++)
                            {
                                var SmartButtonsArray2 = SmartButtonsArray[i].Split("-");
                                // Split returns at least one element, so every entry's first part
                                // is parsed.
                                if (SmartButtonsArray2.Length > 0)
                                {
                                    Positions[i] = int.Parse(SmartButtonsArray2[0]);
                                }
                            }

                            return Positions;
                        }
                    }
                    else
                    {
                        SetSmartButtons(DefaultValue);
                        return SmartButtonsPositions();
                    }
                }
                return null;
            }

            /// <summary>
            /// Returns the count part of each pair; "3-5,1-0" gives [5, 0]. An entry without "-"
            /// leaves its slot at 0, the array's default.
            /// </summary>
            public static int[] SmartButtonsPressCount()
            {
                var Node = propertiesNode_smartButtons;
                var DefaultValue = propertiesValue_defaultSmartButtons;

                if (LoadProperties() != null)
                {
                    if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)) != null)
                    {
                        if (LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText != "")
                        {
                            var SmartButtonsArray = LoadProperties().SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText.Split(",");
                            int[] ButtenPerssCount = new int[SmartButtonsArray.Length];

                            for (int i = 0; i < SmartButtonsArray.Length; i++)
                            {
                                var SmartButtonsArray2 = SmartButtonsArray[i].Split("-");
                                if (SmartButtonsArray2.Length > 1)
                                {
                                    ButtenPerssCount[i] = int.Parse(SmartButtonsArray2[1]);
                                }
                            }

                            return ButtenPerssCount;
                        }
                    }
                    else
                    {
                        // A missing node is seeded with the default value, and the method recurses
                        // to read it back.
                        SetSmartButtons(DefaultValue);
                        return SmartButtonsPressCount();
                    }
                }

                return null;
            }

            /// <summary>
            /// Inverse of the two readers: joins Positions[i] and ButtenPerssCount[i] with "-" and
            /// separates pairs with ",". For example, [3,1] and [5,0] give "3-5,1-0", and an empty
            /// Positions gives "". ButtenPerssCount must be at least as long as Positions.
            /// </summary>
            public static bool UpdateSmartButtons(int[] Positions, int[] ButtenPerssCount)
            {
                var ValueString = "";
                var Node = propertiesNode_smartButtons;

                for (int i = 0; i < Positions.Length; i++)
                {
                    ValueString = ValueString + Positions[i].ToString() + "-" + ButtenPerssCount[i].ToString();
                    
                    if (i + 1 < Positions.Length)
                    {
                        ValueString = ValueString + ",";
                    }
                }

                if (LoadProperties() != null)
                {
                    var XmlDocument = LoadProperties();

                    // Creates the node under memory when it is absent, so the comparison and write
                    // below have a target.
                    if (XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)) == null)
                    {
                        var NewEntry = XmlDocument.CreateElement(Node);
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory)).AppendChild(NewEntry);
                    }
                    
                    // The value is written and saved only when it differs from what is stored. An
                    // unchanged value returns false, so false here can also mean there was nothing
                    // to save.
                    if (XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText != ValueString)
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText = ValueString;
                        ((XmlElement)XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        return SaveProperties();
                    }
                }
                return false;
            }

            /// <summary>
            /// Takes an already formatted "position-count,..." string; the readers use it to seed
            /// the default value.
            /// </summary>
            public static bool SetSmartButtons(string IntArray)
            {
                var Node = propertiesNode_smartButtons;
                if (LoadProperties() != null)
                {
                    var XmlDocument = LoadProperties();

                    if (XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)) == null)
                    {
                        var NewEntry = XmlDocument.CreateElement(Node);
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory)).AppendChild(NewEntry);
                    }

                    if (XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText != IntArray)
                    {
                        XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node)).InnerText = IntArray;
                        ((XmlElement)XmlDocument.SelectSingleNode(BuildXPath("Scripty", propertiesNode_memory, Node))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                        return SaveProperties();
                    }
                }
                return false;
            }


            /// <summary>
            /// Finds the account element whose uuid child equals AccountUuid, creates its
            /// lastTaskType child if missing, stamps it, sets it to Type and saves. Passing Msg
            /// directs this to the package's properties. It returns false when the properties
            /// cannot be loaded or no account matches.
            /// </summary>
            public static bool RememberLastTaskType(string Type, string AccountUuid, Exchange Msg = null)
            {
                if (LoadProperties(Msg) != null)
                {
                    var XmlDocument = LoadProperties(Msg);
                    foreach (XmlNode Node in XmlDocument.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (Node.InnerText == AccountUuid)
                        {
                            if (Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_lastTaskType)) == null)
                            {
                                var NewEntry = XmlDocument.CreateElement(propertiesNode_lastTaskType);
                                Node.ParentNode.AppendChild(NewEntry);
                            }
                            ((XmlElement)Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_lastTaskType))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_lastTaskType)).InnerText = Type;
                            return SaveProperties(Msg);
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Concatenates the account title with each task's title, type and script text, plus
            /// one string per parameter, and hashes the result with SHA-256 through Model.GetHash.
            /// No account or task uuid enters the string, so a faithful copy under new uuids yields
            /// the same key.
            /// </summary>
            public static string NewIdKey(string AccountUuid, Exchange Msg = null)
            {
                var ToHash = "";
                ToHash = ToHash + Accounts.ByUuid(AccountUuid, StatusSelection.Active, Msg).Title;

                // Tasks and parameters are read in default sorting, so the hash follows that
                // order, not the account's chosen child sorting.
                foreach (Tasks Task in Children(AccountUuid, StatusSelection.Active, SortingType.Default, Msg))
                {
                    ToHash = ToHash + Task.Title;
                    ToHash = ToHash + Task.Type;
                    ToHash = ToHash + ScriptToString(Task.Uuid, Msg);

                    foreach (Tasks.Parameters Parameter in Accounts.Tasks.Children(Task.Uuid, StatusSelection.Active, SortingType.Default, Msg))
                    {
                        // Key and Followed parameters contribute only their type string, because
                        // their Key holds uuids that Export and Import rewrite. Variable
                        // parameters contribute their value.
                        if (Tasks.Parameters.GetType(Tasks.Parameters.Types.Key) == Parameter.Type)
                        {
                            ToHash = ToHash + Parameter.Type;
                        }

                        if (Tasks.Parameters.GetType(Tasks.Parameters.Types.Followed) == Parameter.Type)
                        {
                            ToHash = ToHash + Parameter.Type;
                        }

                        if (Tasks.Parameters.GetType(Tasks.Parameters.Types.Variable) == Parameter.Type)
                        {
                            ToHash = ToHash + Parameter.Key;
                        }
                    }
                }

                // The SHA256 instance is disposed once Model.GetHash has produced the hash string.
                using (SHA256 sha256Hash = SHA256.Create())
                {
                    string hash = Model.GetHash(sha256Hash, ToHash);
                    return hash;
                }
            }

            /// <summary>
            /// Uses the same lookup as RememberLastTaskType and stores NewIdKey's result in the
            /// account's idKey child. Export calls it on the source and on the package's target,
            /// and Import calls it on the new local account before the seal check.
            /// </summary>
            public static bool UpdateIdKey(string AccountUuid, Exchange Msg = null)
            {
                if (LoadProperties(Msg) != null)
                {
                    var XmlDocument = LoadProperties(Msg);
                    foreach (XmlNode Node in XmlDocument.SelectNodes(BuildXPath("Scripty", propertiesNode_accounts, propertiesNode_account, propertiesNode_uuid)))
                    {
                        if (Node.InnerText == AccountUuid)
                        {
                            if (Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_idKey)) == null)
                            {
                                var NewEntry = XmlDocument.CreateElement(propertiesNode_idKey);
                                Node.ParentNode.AppendChild(NewEntry);
                            }
                            ((XmlElement)Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_idKey))).SetAttribute(propertiesAttribute_changed, SetXmlDateTime());
                            Node.ParentNode.SelectSingleNode(BuildXPath(propertiesNode_idKey)).InnerText = NewIdKey(AccountUuid, Msg);
                            return SaveProperties(Msg);
                        }
                    }
                }
                return false;
            }
        }
    }
}
