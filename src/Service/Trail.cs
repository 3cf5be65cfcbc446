using System;
using System.Collections.Generic;
using System.Linq;

namespace Scripty.Service
{
    /// <summary>
    /// Event logging action, producing a historical view with historical data
    /// </summary>
    class Trail
    {
        /// <summary>
        /// This fixed limit is used by the count methods so they are not capped by the display
        /// limit.
        /// </summary>
        private const int DefaultLimitCounter = 9999;
        public static int DefaultLimit;
        /// <summary>
        /// Result object for event configuration change
        /// </summary>
        public class Config
        {
            public int Action { get; set; }
            public string Uuid { get; set; }
            public int UuidType { get; set; }
            public List<Result> ResultCollection { get; set; }

            /// <summary>
            /// Actions of a package copy, as Model.AppAction
            /// </summary>
            public static class ActionType
            {
                public const int Add = (int)Model.AppAction.TaskAdd;
                public const int Import = (int)Model.AppAction.AccountImport;
            }

            /// <summary>
            /// Inner class object
            /// </summary>
            public class Result
            {
                /// Node in Scripty.conf as reference
                public string Node { get; set; }
                /// Node value after changed action
                public string Value { get; set; }
            }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public string InstanceUuid { get; set; }
        public string TaskUuid { get; set; }
        public string AccountUuid { get; set; }
        public long? Start { get; set; }
        public long? End { get; set; }
        public long? Duration { get; set; }
        public int Type { get; set; }
        public int FinishState { get; set; }
        public int? Steps { get; set; }
        public int? Errors { get; set; }
        public int RunningMode { get; set; }
        public int RunCount { get; set; }
        public double UtcOffset { get; set; }
        public int Pid { get; set; }

        /// <summary>
        /// Set the row limit from settings
        /// </summary>
        static Trail()
        {
            // A setting that can't be parsed falls back to the default row count.
            DefaultLimit = Int32.TryParse(Settings.MaxVisibleTrailRows(), out int InputMaxVisibleTrailRows) ? InputMaxVisibleTrailRows : Settings.MaxVisibleTrailRowsDefault();
        }

        /// <summary>
        /// Event register in table task_trail
        /// </summary>
        /// <param name="InstanceUuid">The uuid of the instance of the task</param>
        /// <param name="TaskUuid">The uuid of the task</param>
        /// <param name="AccountUuid">The uuid for the account the task are using</param>
        /// <param name="Start">At the start of the program with a timestamp</param>
        /// <param name="RunningMode">Running mode of the task</param>
        /// <param name="IdKey">A key from the key repository</param>
        /// <param name="Parameters">A collection of task param objects</param>
        /// <returns></returns>
        public static bool TaskStarted(string InstanceUuid, string TaskUuid, string AccountUuid, long Start, int RunningMode, string IdKey, List<Script.Parameters> Parameters)
        {
            /// Sanitize the parameter collection
            foreach (var Parameter in Parameters)
            {
                // Values of key-type parameters are set to null before they are written to the
                // trail. The caller's objects are changed too.
                if (Parameter.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Key))
                {
                    Parameter.Value = null;
                }
            }
            return Data.InsertTaskTrail(InstanceUuid, TaskUuid, AccountUuid, Start, RunningMode, IdKey, Parameters);
        }

        /// <summary>
        /// Event register in table task_trail
        /// </summary>
        /// <param name="InstanceUuid">The uuid of the instance of the task</param>
        /// <param name="End">At the end of the program with a timestamp</param>
        /// <param name="Duration">The subtraction of start timestamp and end timestamp as an duration</param>
        /// <param name="FinishState">The reason why programm terminator</param>
        /// <param name="Steps">Increase or decrease the steps of the instanve of the task</param>
        /// <param name="Errors">Increase or decrease the errors of the instanve of the task</param>
        /// <returns></returns>
        public static bool TaskFinished(string InstanceUuid, long End, long Duration, int FinishState, int Steps, int Errors)
        {
            return Data.UpdateTaskTrail(InstanceUuid, End, Duration, FinishState, Steps, Errors);
        }

        /// <summary>
        /// Event register in table config_trail
        /// </summary>
        /// <param name="ConfigTrails">Collection of class objecct Trail.Config</param>
        /// <returns></returns>
        public static bool PropertiesChangedTrail(List<Config> ConfigTrails)
        {
            return Data.InsertConfigTrail(ConfigTrails);
        }

        /// <summary>
        /// Get a list of the last trail rows
        /// </summary>
        /// <returns></returns>
        public            
            static List<Trail> GetLastTrails()
        {
            // The query takes the newest rows first so the limit keeps the latest ones; Reverse
            // then puts them in order from oldest to newest.
            List<Trail> TaskTrail = Data.GetTaskTrailList(DefaultLimit, " ORDER BY start DESC");
            TaskTrail.Reverse();
            return TaskTrail;
        }

        /// <summary>
        /// Get a list of trail rows from current day
        /// </summary>
        /// <returns></returns>
        public static List<Trail> GetTrailsToday()
        {
            // Start is compared as a number in yyyyMMddHHmmssfff form, so midnight today gives a
            // value like the timestamps stored by the stream.
            List<Trail> TaskTrail = Data.GetTaskTrailList(DefaultLimit, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " ORDER BY start DESC");
            TaskTrail.Reverse();
            return TaskTrail;
        }

        /// <summary>
        /// Get a count of trail rows from current day with manuel run and state success
        /// </summary>
        /// <returns></returns>
        public static int GetTrailsTodayInForegroundCount()
        {
            // These counts depend on column names that must match the task_trail table.
            return Data.GetTaskTrailList(DefaultLimitCounter, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " AND state_finish == " + ((int)Model.RunningState.Success).ToString() + " AND state == " + ((int)Model.RunningMode.Foreground).ToString()).Count();
        }

        /// <summary>
        /// Get a count of trail rows from current day with background run and state success
        /// </summary>
        /// <returns></returns>
        public static int GetTrailsTodayInBackgroundCount()
        {
            return Data.GetTaskTrailList(DefaultLimitCounter, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " AND state_finish == " + ((int)Model.RunningState.Success).ToString() + " AND state == " + ((int)Model.RunningMode.Background).ToString()).Count();
        }

        /// <summary>
        /// Get a collection of errors trail rows from current day
        /// </summary>
        /// <returns></returns>
        public static List<Trail> GetTrailsTodayWithErrors()
        {
            List<Trail> TaskTrail = Data.GetTaskTrailList(DefaultLimit, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " AND state_finish <> " + ((int)Model.RunningState.Success).ToString() + " ORDER BY start DESC");
            TaskTrail.Reverse();
            return TaskTrail;
        }

        /// <summary>
        /// Get a count of finished trail rows from current day with manuel run and errors
        /// </summary>
        /// <returns></returns>
        public static int GetTrailsTodayWithErrorsInForegroundCount()
        {
            // Only finished runs are counted here, because a row with no end value is left out.
            return Data.GetTaskTrailList(DefaultLimitCounter, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " AND end NOT NULL AND state_finish <> " + ((int)Model.RunningState.Success).ToString() + " AND state == " + ((int)Model.RunningMode.Foreground).ToString()).Count();
        }

        /// <summary>
        /// Get a count of finished trail rows from current day with background run and errors
        /// </summary>
        /// <returns></returns>
        public static int GetTrailsTodayWithErrorsInBackgroundCount()
        {
            return Data.GetTaskTrailList(DefaultLimitCounter, "WHERE start > " + DateTime.Today.ToString("yyyyMMddHHmmssfff") + " AND end NOT NULL AND state_finish <> " + ((int)Model.RunningState.Success).ToString() + " AND state == " + ((int)Model.RunningMode.Background).ToString()).Count();
        }

        /// <summary>
        /// Get a list of trail rows from the last 30 days
        /// </summary>
        /// <returns></returns>
        public static List<Trail> GetTrailsLast30Days()
        {
            // This clause has no comparison after state_finish, so it relies on how the database
            // treats the bare column.
            List<Trail> TaskTrail = Data.GetTaskTrailList(DefaultLimit, "WHERE start > " + DateTime.Today.AddDays(-30).ToString("yyyyMMddHHmmssfff") + " AND state_finish" + " ORDER BY start DESC");
            TaskTrail.Reverse();
            return TaskTrail;
        }

        /// <summary>
        /// Get a list of trail rows from the last 30 days with a error indicator
        /// </summary>
        /// <returns></returns>
        public static List<Trail> GetTrailsLast30DaysWithErrors()
        {
            List<Trail> TaskTrail = Data.GetTaskTrailList(DefaultLimit, "WHERE start > " + DateTime.Today.AddDays(-30).ToString("yyyyMMddHHmmssfff") + " AND state_finish <> " + ((int)Model.RunningState.Success).ToString() + " ORDER BY start DESC");
            TaskTrail.Reverse();
            return TaskTrail;
        }

        /// <summary>
        /// Return an result object
        /// </summary>
        /// <param name="PopertiesNodeIndex"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static Trail.Config.Result AddChangedValueToResult(int PopertiesNodeIndex, string Value)
        {
            // The index must be valid for Model.PropertiesNodes, otherwise an index exception is
            // thrown.
            return new Trail.Config.Result()
            {
                Node = Model.PropertiesNodes[PopertiesNodeIndex]
                ,
                Value = Value
            };
        }

        /// Config trail numbers: actions as Model.AppAction, uuid types as Model.UuidType and
        /// changed nodes as indexes of Model.PropertiesNodes
        public static class Actions
        {
            public const int Clone = (int)Model.AppAction.TaskClone;
            public const int Move = (int)Model.AppAction.TaskAdd;
        }

        public static class Action
        {
            public const int APP_SETTING_CHANGE = (int)Model.AppAction.SettingsChanged;
            public const int APP_SETTING_RESET = (int)Model.AppAction.SettingsChangedToDefault;
        }

        public static class UuidTypes
        {
            public const int Task = (int)Model.UuidType.TaskUuid;
            public const int Parameter = (int)Model.UuidType.ParameterUuid;
        }

        public static class TaskModifications
        {
            public const int Title = 8, Uuid = 9, Status = 10, File = 11, Type = 12, Path = 13, Description = 14, AccountUuid = 15, Rank = 16;
        }

        public static class ParameterModifications
        {
            public const int Uuid = 17, Status = 18, Key = 19, Type = 20, Rank = 21;
        }

        public static class Changed
        {
            public const int TaskTitle = 8, TaskUuid = 9, TaskStatus = 10, TaskFile = 11, TaskType = 12, TaskPath = 13, TaskDescription = 14, TaskAccountUuid = 15, TaskRank = 16;
            public const int ParameterUuid = 17, ParameterStatus = 18, ParameterKey = 19, ParameterType = 20, ParameterRank = 21;
        }

        public enum ConfigAction
        {
            created = 1, disabeld, enabeld, deleted, imported, exported, edited
        }

        public enum ConfigUuidtype
        {
            account = 1, accountTasks, accountTasksParameters
        }

        public enum ConfigProperty
        {
            accountTitle, accountUuid, accountIdKey, accountStatus, accountRepository, accountLastTaskType, accountRank, accountChildSorting,
            taskStatus = 10, status = 18
        }
    }
}
