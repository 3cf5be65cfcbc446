using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management.Automation;
using System.Threading;
using System.Threading.Tasks;

using System.Collections.ObjectModel;
using Scripty.Service.Script;
using Scripty.Service.Script.Utils;
using Scripty.Dashboard;
using System.Reflection;

namespace Scripty.Service
{
    class Runner
    {
        /// <summary>
        /// Is used for shutting down timer (true = timers stop updating)
        /// <para>After this, it will take a few seconds until the program will close</para>
        /// </summary>
        public static bool ServiceIsShuttingDown = false;

        /// <summary>
        /// If True => The Background Task is still Running
        /// </summary>
        public static bool TaskStarterIsRunning = false;

        /// <summary>
        /// Define how long Done and Error Statusbar messages are displayed in the Dashboard application
        /// </summary>
        public const int UpdateDoneCheck = 50; // in millseconds

        /// <summary>
        /// Define the minimum time in milliseconds the app will stay open even when no window is visible after all scripts are completed
        /// </summary>
        public const int MinWaitBeforFinallyShutDownAppAfterXMilliseconds = 750;

        /// <summary>
        /// Define the maximum time in milliseconds the app will stay open even when no window is visible after all scripts are completed
        /// </summary>
        public static int MaxWaitBeforFinallyShutDownAppAfterXMilliseconds;

        /// <summary>
        /// Internal State codes used for Internal and global state of a running task (Runner)
        /// </summary>
        public enum TaskState
        {
            IsSleeping,
            RunningInForeground, // Task is running visible in Dashboard GUI
            RunningInBackground // Task is running without GUI support in the background
        }

        /// <summary>
        /// Used to describe the final message after a task is done
        ///apart from Success, it is used to included a meaning message text when the plugin is not yet ready or canceled or did break
        /// </summary>
        public enum FinishState
        {
            AppShutDown,
            NotFoundScript,
            ErrorInScript,
            ErrorInRuntime,
            ManuallyCanceled,
            Successful
        }

        /// <summary>
        /// Text Value for the relating running in mode internal state global
        /// </summary>
        private const string taskRunningState_foreground = "foreground";

        /// <summary>
        /// Text Value for the relating running in mode internal state background
        /// </summary>
        private const string taskRunningState_background = "background";

        /// <summary>
        /// Text Value for the relating running in mode internal state none
        /// </summary>
        private const string taskRunningState_none = "sleeping";

        /// <summary>
        /// Final messages shown after a task has finished
        /// </summary>
        private const string message_AppShutDown = "Task was automatically canceled during application shutdown";
        private const string message_ManuallyCanceled = "Task was canceled manually";
        private const string message_NotFoundScript = "Script file was not found";
        private const string message_ErrorInScript = "Script could not be compiled and did not run";
        private const string message_ErrorInRuntime = "Error occurred in runtime";
        private const string message_Successful = "Script has been successfully completed";

        /// <summary>
        /// NLog logger instance for the service app
        /// </summary>
        private static Logger logger;

        /// <summary>
        /// Global list of all global running tasks provided by other apps and classes 
        /// grouped by [taskuuid, pid]
        /// </summary>
        public static ObservableCollection<String> GlobalRunningTasks = new ObservableCollection<String>();

        /// <summary>
        /// Timer instance for checking running background task every specific timespan
        /// </summary>
        static System.Threading.Timer Timer = new System.Threading.Timer(CheckEverySecondBackgroundRunningTasks, null, 0, 2000);

        /// <summary>
        /// Provide global accessible update interval to prevent gui freeze during task statusbar update
        /// <para>higher values may cause more exact task statusbar time stamp</para>
        /// <para>lower values may cause gui freezes</para>
        /// <para>200 = default</para>
        /// </summary>
        public static int GuiUpdateTaskIndicator =
            Int32.TryParse(Settings.GuiUpdateTaskIndicator(), out int GuiUpdateTaskIndicatorValue) ? GuiUpdateTaskIndicatorValue : Settings.GuiUpdateTaskIndicatorDefault();

        /// <summary>
        /// Provide global accessible update interval to prevent gui freeze during console update
        /// <para>higher values may cause more exact console time stamp</para>
        /// <para>lower values may cause gui freezes</para>
        /// <para>600 = default</para>
        /// </summary>
        public static int GuiUpdateConsole =
            Int32.TryParse(Settings.GuiUpdateConsole(), out int GuiUpdateConsoleValue) ? GuiUpdateConsoleValue : Settings.GuiUpdateConsoleDefault();

        /// <summary>
        /// Stopwatch instance for task starter
        /// </summary>
        static Stopwatch StarterStopwatch = new Stopwatch();

        /// <summary>
        /// Task stater stops working after last task was started + x seconds in milliseconds
        /// <para>60000 = 60seconds</para>
        /// </summary>
        private const int StarterIdlingAfterFinishedInMilliseconds = 60000;

        /// <summary>
        /// A generic list of Runner instaces
        /// </summary>
        private static List<Runner> Collection = new List<Runner>();

        /// <summary>
        /// Gets the PID of the current application itself 
        /// </summary>
        private static int CurrentAppPid = Process.GetCurrentProcess().Id;

        /// <summary>
        /// The background Task for starting tasks
        /// </summary>
        public static Task Starter;

        /// <summary>
        /// Task starter basic setup
        /// <para>NLog configuration is load from config dir</para>
        /// </summary>
        static Runner()
        {
            // Get MaxWaitBeforeShutDown from configuration service
            MaxWaitBeforFinallyShutDownAppAfterXMilliseconds = Int32.TryParse(Settings.MaxWaitBeforeShutDownApp(), out Int32 MaxWaitBeforeShutDownAppIntValue) ? MaxWaitBeforeShutDownAppIntValue : Settings.MaxWaitBeforeShutDownAppDefault();

            // Initiate Logging for Task Runner
            logger = LogManager.GetCurrentClassLogger()
                       .WithProperty("ScriptyLogFile",
                                     Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName())
                                    );

            // Setup configuration Task Starter class right at start
            NLog.LogManager.Setup().LoadConfigurationFromFile(Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config), "log.config"), true);     
        }

        public int AppPid { get; set; }
        public string AccountUuid { get; set; }
        public string AccountTitle { get; set; }
        public string AccountIdKey { get; set; }
        public string TaskUuid { get; set; }
        public string TaskInstanceUuid { get; set; }
        public string TaskTitle { get; set; }
        public Script.Definition.LanguageType TaskType { get; set; }
        public string TaskStatus { get; set; }
        public string TaskFile { get; set; }
        public string TaskPath { get; set; }
        public int TaskIndex { get; set; }
        public bool TaskScriptError { get; set; }
        public bool TaskScriptNotFoundError { get; set; }
        public List<Script.Parameters> TaskParameters { get; set; }
        public Stopwatch TaskStopwatch { get; set; }
        public TaskState TaskRunningStateMode { get; set; }
        public bool TaskIsVisible { get; set; }
        public bool TaskIsWaitingInQueue { get; set; }
        public bool TaskIsPreparing { get; set; }
        public bool TaskIsInitial { get; set; }
        public bool TaskIsStarting { get; set; }
        public bool TaskIsRunning { get; set; }
        public bool TaskIsCompleting { get; set; }
        public bool TaskIsFinished { get; set; }
        public bool TaskIsDead { get; set; }
        public bool TaskIsDone { get; set; }
        public DateTime TaskStartedDateTime { get; set; }
        public DateTime TaskFinishedDateTime { get; set; }
        public int TaskStreamLinkPosition { get; set; }
        public int TaskStreamLinkCount { get; set; }
        public int TaskStreamLinkErrorCount { get; set; }
        public bool TaskStreamLinksArcived { get; set; }
        public int ThreadId { get; set; }
        public string ThreadName { get; set; }
        public string ThreadCulture { get; set; }
        public int ThreadTaskId { get; set; }
        public CancellationTokenSource? ThreadCancellationTokenSource { get; set; }

        /// <summary>
        /// Convert FinishState State Code into human redable text
        /// </summary>
        /// <param name="State">Finish state code</param>
        /// <returns>Text value</returns>
        public static string FinishStateText(FinishState State)
        {
            switch (State)
            {
                case FinishState.AppShutDown:
                    return message_AppShutDown;
                case FinishState.ManuallyCanceled:
                    return message_ManuallyCanceled;
                case FinishState.NotFoundScript:
                    return message_NotFoundScript;
                case FinishState.ErrorInScript:
                    return message_ErrorInScript;
                case FinishState.ErrorInRuntime:
                    return message_ErrorInRuntime;
                default:
                    return message_Successful;
            }
        }

        /// <summary>
        /// Convert FinishState State Code into human redable color value
        /// </summary>
        /// <param name="State">Finish state code</param>
        /// <returns>Color hex code</returns>
        public static string FinishStateColor(FinishState State)
        {
            switch (State)
            {
                case FinishState.AppShutDown:
                    return Style.outputCanceledColor;
                case FinishState.ManuallyCanceled:
                    return Style.outputCanceledColor;
                case FinishState.NotFoundScript:
                    return Style.outputErrorNotFoundScriptColor;
                case FinishState.ErrorInScript:
                    return Style.outputErrorInScriptColor;
                case FinishState.Successful:
                    return Style.outputDoneColor;
                default:
                    return Style.outputErrorColor;
            }
        }

        /// <summary>
        /// Add new task to global collection
        /// <para>Duplicates (same Uuid in list) wont be added</para>
        /// </summary>
        /// <param name="AccountUuid">UUID of the account, the task belongs to</param>
        /// <param name="Task">Collection of mandatory task variables</param>
        /// <param name="TaskIndex">Sort order of the task</param>
        public static void AddToUniqueCollection(string AccountUuid, Model.Accounts.Tasks Task, int TaskIndex)
        {
            // prevent adding duplicate Uuids
            bool TaskIsAlreadyInCollection = false;
            // A linear scan that matches on task uuid. The first match is enough, but the loop
            // goes through the whole list anyway.
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == Task.Uuid) TaskIsAlreadyInCollection = true;
            }

            // if task is not in collection yet [add it]
            if (!TaskIsAlreadyInCollection)
            {
                // Account title and key are read with separate lookups, and both assume the
                // account exists and is active. The list is replaced, not changed, so the task
                // starter can go on enumerating the one it holds.
                Collection = new List<Runner>(Collection) { new Runner
                {
                    AppPid = CurrentAppPid,
                    AccountUuid = AccountUuid,
                    AccountTitle = Model.Accounts.ByUuid(AccountUuid, Model.StatusSelection.Active).Title,
                    AccountIdKey = Model.Accounts.ByUuid(AccountUuid, Model.StatusSelection.Active).IdKey,
                    TaskUuid = Task.Uuid,
                    TaskTitle = Task.Title,
                    TaskType = Script.Definition.GetTypeFromString(Task.Type),
                    TaskFile = Task.File,
                    TaskPath = Task.Path,
                    TaskIndex = TaskIndex,
                    TaskStatus = Task.Status,
                    TaskStopwatch = new Stopwatch(),
                    TaskScriptError = false,
                    TaskScriptNotFoundError = false,
                    TaskIsVisible = false,
                    TaskIsWaitingInQueue = false,
                    TaskIsPreparing = false,
                    TaskIsInitial = false,
                    TaskIsStarting = false,
                    TaskIsRunning = false,
                    TaskIsCompleting = false,
                    TaskIsFinished = false,
                    TaskIsDone = false,
                    TaskIsDead = false,
                    TaskParameters = new List<Script.Parameters>()
                } };

                // Add default stream information entry
                Stream.AddContent(null, Task.Uuid, Stream.LinkType.Information, Model.DefaultAppDirectories(Model.AppDirectories.Work));
            }
        }

        /// <summary>
        /// Create New Collection of all tasks in all accounts
        /// <para>Contained tasks are not already started</para>
        /// </summary>
        public static void CreateCollection()
        {
            // Loop through all accounts
            foreach (Model.Accounts AccountsRow in Model.Accounts.All(Model.StatusSelection.Active))
            {
                // TaskIndex starts at 1 for each account and gives the order of tasks within that
                // account.
                int TaskIndex = 1;
                foreach (Model.Accounts.Tasks TasksRow in Model.Accounts.Children(AccountsRow.Uuid, Model.StatusSelection.Active))
                {
                    // No duplicate check is done here, so calling this twice adds every task
                    // again. The list is replaced, not changed, as the timer reads it meanwhile.
                    Collection = new List<Runner>(Collection) { new Runner
                    {
                        AppPid = CurrentAppPid,
                        AccountUuid = AccountsRow.Uuid,
                        AccountTitle = Model.Accounts.ByUuid(AccountsRow.Uuid, Model.StatusSelection.Active).Title,
                        AccountIdKey = Model.Accounts.ByUuid(AccountsRow.Uuid, Model.StatusSelection.Active).IdKey,
                        TaskUuid = TasksRow.Uuid,
                        TaskTitle = TasksRow.Title,
                        TaskType = Script.Definition.GetTypeFromString(TasksRow.Type),
                        TaskFile = TasksRow.File,
                        TaskPath = TasksRow.Path,
                        TaskIndex = TaskIndex,
                        TaskStatus = TasksRow.Status,
                        TaskStopwatch = new Stopwatch(),
                        TaskScriptError = false,
                        TaskScriptNotFoundError = false,
                        TaskIsVisible = false,
                        TaskIsWaitingInQueue = false,
                        TaskIsPreparing = false,
                        TaskIsInitial = false,
                        TaskIsStarting = false,
                        TaskIsRunning = false,
                        TaskIsCompleting = false,
                        TaskIsFinished = false,
                        TaskIsDone = false,
                        TaskIsDead = false,
                        TaskParameters = new List<Script.Parameters>()
                    } };
                    TaskIndex++;

                    // Add default stream information entry
                    Stream.AddContent(null, TasksRow.Uuid, Stream.LinkType.Information, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                }
            }

            // Write log entry
            logger.Info("Task collection has been created successfully");
        }

        /// <summary>
        /// Set the task status as starting (true) or finished (false)
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <param name="State">Flag to work with. Indicates if the task is running in the foreground or background</param>
        /// <returns>Return true if the task was started</returns>
        public static bool SetTaskStarting(string TaskUuid, TaskState State)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    // Reset before Start makes the elapsed time count from this start, not from
                    // earlier runs.
                    Collection.TaskStopwatch.Reset();
                    Collection.TaskStopwatch.Start();

                    Collection.TaskScriptError = false;
                    Collection.TaskScriptNotFoundError = false;
                    Collection.TaskIsDead = false;
                    Collection.TaskIsFinished = false;
                    Collection.TaskIsCompleting = false;

                    // These four flags together put the task in the queue, waiting to be picked up
                    // by the starter.
                    Collection.TaskIsWaitingInQueue = true;
                    Collection.TaskIsPreparing = true;
                    Collection.TaskIsInitial = true;
                    Collection.TaskIsStarting = true;
                    Collection.TaskStartedDateTime = DateTime.Now;

                    // Applies for Server and Client true state
                    Collection.TaskRunningStateMode = State;

                    // Reset stream link position counter
                    Collection.TaskStreamLinkCount = 0;
                    Collection.TaskStreamLinkErrorCount = 0;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as started = true
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task has been started</returns>
        public static bool SetTaskStarted(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsStarting = false;
                    Collection.TaskIsInitial = false;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as running = true
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the Task was started and and is now in running state</returns>
        public static bool SetTaskRunning(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsRunning = true;
                    Collection.TaskIsPreparing = false;

                    // Set database task state
                    return Data.UpdateTaskState(TaskUuid, (int)Collection.TaskRunningStateMode);
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as running = true
        /// <para>This is used when the task gets run by anther pid (remote) app</para>
        /// <para>For this, the pid of the current runner instance will be changed to the other pid</para>
        /// <para>For the reason of global operation some other variables will change</para>
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the Task was started and and is now in running state</returns>
        public static bool SetTaskRunningInBackground(string TaskUuid, int Pid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    // The runner takes over the pid of the process that actually runs the task.
                    Collection.AppPid = Pid;
                    Collection.TaskIsFinished = false;
                    Collection.TaskIsInitial = true;
                    Collection.TaskIsStarting = true;
                    Collection.TaskIsRunning = true;
                    Collection.TaskIsPreparing = false;
                    Collection.TaskRunningStateMode = TaskState.RunningInBackground;
                    // A new token source is created here, so cancelling it does not reach the
                    // script running in the other process.
                    Collection.ThreadCancellationTokenSource = new CancellationTokenSource();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as finished [false]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the Task was finished</returns>
        public static bool SetTaskFinished(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsStarting = false;
                    Collection.TaskIsRunning = false;
                    Collection.TaskIsCompleting = true;
                    Collection.TaskIsFinished = true;
                    Collection.TaskIsDone = true;
                    Collection.TaskFinishedDateTime = DateTime.Now;
                    Collection.TaskRunningStateMode = TaskState.IsSleeping;

                    Collection.TaskStopwatch.Stop();

                    // Update Task State in database
                    return Data.UpdateTaskState(TaskUuid, (int)TaskState.IsSleeping);
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as finished [false]
        /// <para>Usually called from within timer</para>
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the Task was finished</returns>
        public static bool SetTaskFinishedBackground(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsStarting = false;
                    Collection.TaskIsRunning = false;
                    Collection.TaskIsCompleting = true;
                    Collection.TaskIsFinished = true;
                    Collection.TaskIsDone = true;
                    Collection.TaskFinishedDateTime = DateTime.Now;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task status as dead [true]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task is completed dead again == until status is not dead anymore</returns>
        public static bool SetTaskDead(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsDead = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task finishing end out as done [false]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task is done until task starts next</returns>
        public static bool SetTaskDoneIsOver(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsDone = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task as picked from the selected queue and no longer in wait status [false]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task has been picked from the queue</returns>
        public static bool SetTaskWasPickedFromQueue(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsWaitingInQueue = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task finishing end out as done [false]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task is done until task starts next</returns>
        public static bool SetTaskCompleted(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsCompleting = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the task finishing end out as done [false]
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Return true if the task is done until task starts next</returns>
        public static bool SetTaskCompleting(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsCompleting = true;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Check if the task is currently running
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still running</returns>
        public static bool IsTaskPreparing(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsPreparing)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is currently running
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still running</returns>
        public static bool IsTaskStarting(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsStarting)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is wating to bei picked up for starting
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still waiting</returns>
        public static bool IsTaskInitial(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsInitial)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is currently running
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still running</returns>
        public static bool IsTaskRunning(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsRunning)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check data entry in task database if some give pid is the same as current application
        /// </summary>
        /// <param name="Pid">PId value</param>
        /// <returns>Return true if PId equals current application pid</returns>
        public static bool IsCurrentPid(int Pid)
        {
            if (CurrentAppPid == Pid) return true;

            return false;
        }

        /// <summary>
        /// Check if the task is currently running in the foreground
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still running in the foreground</returns>
        public static bool IsTaskRunningInForeground(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInForeground)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is currently running in the background
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if the task is still running in the background</returns>
        public static bool IsTaskRunningInBackground(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInBackground)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is finished but not dead?
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Returns true until the taks has actually been started</returns>
        public static bool IsTaskFinished(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                // This is true for any task that is neither starting nor running, including tasks
                // that have never run.
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsStarting == false && Collection.TaskIsRunning == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is finished but not dead?
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Returns true until the taks has actually been started</returns>
        public static bool IsTaskDead(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsDead)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is finished but not dead?
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Returns true until the task has actually been finished</returns>
        public static bool IsTaskCompleting(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsCompleting)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task is finished but not dead?
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Returns true of task is finished and not completing anymore</returns>
        public static bool IsTaskCompleted(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsFinished && !Collection.TaskIsCompleting)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the task still needs doings like gui actions
        /// </summary>
        /// <param name="TaskUuid">The task uuid</param>
        /// <returns>Returns true if there are still some actions pending</returns>
        public static bool IsTaskDone(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsDone)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if task is visible on the screen
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Return true if task is visible on screen</returns>
        public static bool IsTaskVisible(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskIsVisible) return true;
            }
            return false;
        }

        /// <summary>
        /// Check if all tasks are done with running
        /// </summary>
        /// <returns>Returns true if there are still some running tasks</returns>
        public static bool NoTaskIsPreparinImForeground()
        {
            foreach (Runner Collection in Collection)
            {
                // This checks the preparing flag in any mode, not only foreground, despite the
                // method name.
                if (Collection.TaskIsPreparing) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running
        /// </summary>
        /// <returns>Returns true if there are still some running tasks</returns>
        public static bool NoTaskIsRunningInForeground()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInForeground) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running
        /// </summary>
        /// <returns>Returns true if there are still some running tasks</returns>
        public static bool AllTasksAreFinished()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsStarting || Collection.TaskIsRunning) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running in foreground state
        /// </summary>
        /// <returns>Returns true if all are finished</returns>
        public static bool AllTasksAreFinishedInForeground()
        {
            foreach (Runner Collection in Collection)
            {
                if ((Collection.TaskIsStarting && Collection.TaskRunningStateMode == TaskState.RunningInForeground)
                    || (Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInForeground)
                    ) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running in background state
        /// </summary>
        /// <returns>Returns true if all are finished</returns>
        public static bool AllTasksAreFinishedInBackground()
        {
            foreach (Runner Collection in Collection)
            {
                if ((Collection.TaskIsStarting && Collection.TaskRunningStateMode == TaskState.RunningInBackground)
                    || (Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInBackground)
                    ) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running
        /// </summary>
        /// <returns>Returns true if there are still some running tasks</returns>
        public static bool AllTasksAreFinishedForThisAccount(string AccountUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.AccountUuid == AccountUuid)
                {
                    if (Collection.TaskIsStarting || Collection.TaskIsRunning) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are done with running
        /// </summary>
        /// <returns>Returns true if there are still some running tasks</returns>
        public static bool AllTasksAreFinishedUsingThisKey(string KeyUuid, List<string> KeyUsedByTaskUuids)
        {
            // A task counts as using the key when its uuid is in the given list. The KeyUuid
            // argument is not used.
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsStarting || Collection.TaskIsRunning)
                {
                    foreach (string KeyUsedByTaskUuid in KeyUsedByTaskUuids)
                    {
                        if (KeyUsedByTaskUuid == Collection.TaskUuid) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Check if all tasks are completed
        /// </summary>
        /// <returns>Return true when there are errors, false if its okay</returns>
        public static bool AllTasksAreCompleted()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsStarting || Collection.TaskIsRunning || Collection.TaskIsCompleting) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if all finished foreground tasks are completed dead
        /// </summary>
        /// <returns>Return true when there are errors, false if its okay</returns>
        public static bool AllFinishedTasksAreDeadInForeground()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsFinished && !Collection.TaskIsDead && Collection.TaskRunningStateMode == TaskState.RunningInForeground) return false;
            }
            return true;
        }

        /// <summary>
        /// Check if no tasks are requested to cancel
        /// </summary>
        /// <returns>Return true when there are no cancellation requested for all task threads, false if its not okay</returns>
        public static bool NoTaskIsCancellationRequested()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.ThreadCancellationTokenSource != null && Collection.ThreadCancellationTokenSource.IsCancellationRequested) return false;
            }
            return true;
        }

        /// <summary>
        /// Timer method for checking specific every second and move task to running tasks object when present
        /// <para>This method already runs when the app is started</para>
        /// </summary>
        /// <param name="CallBack">Indicates the type of the timer callback</param>
        private static void CheckEverySecondBackgroundRunningTasks(object? CallBack)
        {
            // Get running tasks from database
            List<KeyValuePair<string, int>> RunningTasks = Data.GetTaskStateIsRunningGlobalList("data.core.db");

            // Clear globl running task list objects in every instance
            GlobalRunningTasks.Clear();

            // Loop results
            foreach (var TaskRunningKvp in RunningTasks)
            {
                // Update global running tasks object
                GlobalRunningTasks.Add(TaskRunningKvp.Key);

                // If pid is not from within
                if (!Runner.IsCurrentPid(TaskRunningKvp.Value))
                {
                    // When a running task in the database belongs to another process, the local
                    // runner takes over that pid and is shown as running in the background.
                    Runner.SetTaskRunningInBackground(TaskRunningKvp.Key, TaskRunningKvp.Value);
                }
            }

            // Run through all collection items
            foreach (Runner Collection in Collection)
            {
                // Background runners that no longer appear in the database list are marked
                // finished. Foreground runners are never changed here.
                if (Collection.TaskIsRunning && Collection.TaskRunningStateMode == TaskState.RunningInBackground)
                {
                    bool GlobalTaskWasFound = false;
                    // Loop results
                    foreach (var TaskRunningKvp in RunningTasks)
                    {
                        if (TaskRunningKvp.Key == Collection.TaskUuid)
                        {
                            GlobalTaskWasFound = true;
                        }
                    }

                    // If no other server has provided the running task
                    if (!GlobalTaskWasFound)
                    {
                        // This does not touch the database, the stopwatch or the running state
                        // mode. Its return value is always false.
                        Runner.SetTaskFinishedBackground(Collection.TaskUuid);
                    }
                }
            }
        }

        /// <summary>
        /// Get the number of all running tasks within the collection
        /// </summary>
        /// <param name="AccountUuid">Account uuid to obtain number for</param>
        /// <returns>Number of running tasks</returns>
        public static int CountRunningTasks(string AccountUuid = "")
        {
            int NumberOfRutin = 0;
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsRunning)
                {
                    // An empty account uuid counts all running tasks; otherwise only those of that
                    // account are counted.
                    if (AccountUuid.Length > 0 && Collection.AccountUuid == AccountUuid) NumberOfRutin++;
                    if (AccountUuid.Length == 0) NumberOfRutin++;
                }
            }
            return NumberOfRutin;
        }

        /// <summary>
        /// Obtain the next preparing task uuid in globally inside the initial start queue
        /// </summary>
        public static string GetNextPreparingTask()
        {
            foreach (Runner Collection in Collection)
            {
                // The first task in list order is returned, so tasks are picked in the order they
                // were added to the collection.
                if (Collection.TaskIsPreparing && Collection.TaskIsWaitingInQueue)
                {
                    return Collection.TaskUuid;
                }
            }
            return null;
        }

        /// <summary>
        /// Collect pid by given taskuuid
        /// </summary>
        /// <param name="TaskUuid">Unique Task id</param>
        /// <returns>Pid integer value</returns>
        public static int GetTaskPid(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid) return Collection.AppPid;
            }
            return 0;
        }

        /// <summary>
        /// Get the current visible single Task
        /// </summary>
        public static string GetSingleVisibleTask()
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsVisible)
                {
                    return Collection.TaskUuid;
                }
            }
            return null;
        }

        /// <summary>
        /// Set a single task to visible = true and make all other to false
        /// </summary>
        /// <param name="TaskUuid">(optional) if no taskuuid is provided, then all tasks will bei set to invisible</param>
        public static bool SetSingleVisibleTask(string TaskUuid = "")
        {
            foreach (Runner Collection in Collection)
            {
                // Calling with the default empty uuid hides every task, as long as no task has an
                // empty uuid.
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskIsVisible = true;
                }
                else
                {
                    Collection.TaskIsVisible = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if the current task has reported dome script errors
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool HasTaskScriptError(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskScriptError) return true;
            }
            return false;
        }

        /// <summary>
        /// Task is running but some error occurred during the script compilation
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool SetTaskScriptError(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskScriptError = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the current task has script not found errors
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool HasTaskScriptNotFoundError(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskScriptNotFoundError) return true;
            }
            return false;
        }

        /// <summary>
        /// Task is not running and some error occurred during the script file cannot be located 
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool SetTaskScriptNotFoundError(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskScriptNotFoundError = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Task runtime console position id
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static int GetConsoleTaskStreamLinkPosition(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskStreamLinkPosition;
                }
            }
            return 0;
        }

        /// <summary>
        /// Task runtime console position id
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool SetConsoleTaskStreamLinkPosition(string TaskUuid, int AddedCount)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    // The position moves forward by the added count, and can go backward when that
                    // count is negative.
                    Collection.TaskStreamLinkPosition = Collection.TaskStreamLinkPosition + AddedCount;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Task runtime console position id
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool ClearConsoleTaskStreamLinkPosition(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskStreamLinkPosition = 0;

                    // Reset Archive checker
                    Collection.TaskStreamLinksArcived = false;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Task runtime console position id
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool SetConsoleTaskStreamLinkArchived(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskStreamLinksArcived = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Task runtime console position id
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool IsConsoleTaskStreamLinkArchived(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid && Collection.TaskStreamLinksArcived) return true;
            }
            return false;
        }

        /// <summary>
        /// Add one when stream link has been added. Used for stream link position. Do not use for anything else!
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Void</returns>
        public static bool SetTaskStreamLinkCount(string TaskUuid, int Add)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskStreamLinkCount = Collection.TaskStreamLinkCount + Add;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get number of all stream links added. Used for stream link position. Do not use for anything else!
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Number from varaibale</returns>
        public static int GetTaskStreamLinkCount(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskStreamLinkCount;
                }
            }
            return 0;
        }

        /// <summary>
        /// Add one when stream link with errors has been added.
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Void</returns>
        public static bool SetTaskStreamLinkErrorCount(string TaskUuid, int Add)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskStreamLinkErrorCount = Collection.TaskStreamLinkErrorCount + Add;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get number of all stream links with errors added
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Number from varaibale</returns>
        public static int GetTaskStreamLinkErrorCount(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskStreamLinkErrorCount;
                }
            }
            return 0;
        }

        /// <summary>
        /// Check if the current task has reported runtime errors
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        /// <returns>True if true, False if not true</returns>
        public static bool HasTaskRuntimeError(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                // Any error stream link written during a run counts as a runtime error for that
                // run.
                if (Collection.TaskUuid == TaskUuid && Collection.TaskStreamLinkErrorCount > 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Get script variables and keys for selected task
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        /// <returns>List of Key Value Pairs</returns>
        public static List<Script.Parameters> GetTaskParameters(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid) return Collection.TaskParameters;
            }
            return new List<Script.Parameters>();
        }

        /// <summary>
        /// Add a single task variable to list
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        /// <param name="ParameterType">Variable or Key</param>
        /// <param name="ParameterKey">Name of the variable or the key name</param>
        /// <param name="ParameterValue">Value of the variable or plain text password of key</param>
        public static bool SetTaskParameters(string TaskUuid, string ParamterUuid, string ParameterType, string ParameterKey, string ParameterValue)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    foreach (Script.Parameters TaskParameter in Collection.TaskParameters)
                    {
                        // A key already in the list makes the call return false without adding
                        // anything.
                        if (TaskParameter.Key == ParameterKey) return false;
                    }

                    Collection.TaskParameters.Add(new Script.Parameters
                    {
                        Uuid = ParamterUuid,
                        Type = ParameterType,
                        Key = ParameterKey,
                        Value = ParameterValue
                    });
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reset the list of global key value pairs for variables and keys of selected task
        /// </summary>
        /// <param name="TaskUuid">UUID for task</param>
        public static bool ResetTaskParameters(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.TaskParameters.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return the task index value
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>index number of task int the dashboard list in the same account</returns>
        public static int GetTaskIndex(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskIndex;
                }
            }
            return 0;
        }

        /// <summary>
        /// Return the task running mode as enumerator value
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>index number of task int the dashboard list in the same account</returns>
        public static TaskState GetTaskRunningStateMode(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskRunningStateMode;
                }
            }
            return TaskState.IsSleeping;
        }

        /// <summary>
        /// Return the task instance uuid value
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Instance uuid</returns>
        public static string GetTaskInstanceUuid(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.TaskInstanceUuid;
                }
            }
            return "";
        }

        /// <summary>
        /// Create unique instance uuid for task
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Does uuid exists</returns>
        public static bool SetTaskInstanceUuid(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Guid UniqueUuid = Guid.NewGuid();
                    Collection.TaskInstanceUuid = UniqueUuid.ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get token source for current running task
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Token instance</returns>
        public static CancellationTokenSource? GetTaskThreadCancellationToken(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection.ThreadCancellationTokenSource;
                }
            }
            return null;
        }

        /// <summary>
        /// Write thread informations
        /// <para>Thread instance can be used for pausing or cancel the runtime</para>
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <param name="ThreadId">Thread id of the script thread</param>
        /// <param name="ThreadName">Name of of the thred</param>
        /// <param name="ThreadCulture">Clutre code of the thread runtime</param>
        /// <param name="TokenSource">Token source instance of the thread</param>
        /// <returns>Does uuid exists</returns>
        public static bool SetTaskThread(string TaskUuid, int ThreadTaskId, int ThreadId, string ThreadName, string ThreadCulture, CancellationTokenSource TokenSource)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    Collection.ThreadId = ThreadId;
                    Collection.ThreadName = ThreadName;
                    Collection.ThreadTaskId = ThreadTaskId;
                    Collection.ThreadCulture = ThreadCulture;
                    Collection.ThreadCancellationTokenSource = TokenSource;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get item of class collection by given uuid
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task item</param>
        /// <returns>Task</returns>
        public static Runner? GetCollectionItem(string TaskUuid)
        {
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskUuid == TaskUuid)
                {
                    return Collection;
                }
            }
            return null;
        }

        /// <summary>
        /// Get List of class collection by given uuid
        /// </summary>
        /// <returns>List</returns>
        public static List<Runner> GetCollectionList()
        {
            return Collection;
        }

        /// <summary>
        /// Convert taltask state enum into readable string
        /// </summary>
        /// <param name="State">The state code</param>
        /// <returns>The state string</returns>
        public static string? TaskStateValue(TaskState State) => State switch
        {
            TaskState.RunningInForeground => taskRunningState_foreground,
            TaskState.RunningInBackground => taskRunningState_background,
            TaskState.IsSleeping => taskRunningState_none,
            _ => null
        };

        /// <summary>
        /// Check if a given task is running globally (other apps, instances)
        /// </summary>
        /// <param name="TaskUuid">Uuid of the task</param>
        /// <returns>Running = true</returns>
        public static bool IsTaskRunningGlobal(string TaskUuid)
        {
            // The stored state int is cast straight to TaskState, so its values must match the
            // enum order.
            TaskState State = (TaskState)Data.GetTaskState(TaskUuid);
            if (State == TaskState.RunningInForeground || State == TaskState.RunningInBackground) return true;
            return false;
        }

        /// <summary>
        /// Count the number of all running tasks within the collection
        /// </summary>
        /// <returns>Number of running tasks</returns>
        public static int[] CountRunningTasksGlobal()
        {
            int CountGuiRunningTasks = 0;
            int CountBackgroundRunningTasks = 0;
            foreach (Runner Collection in Collection)
            {
                if (Collection.TaskIsRunning)
                {
                    if (Collection.TaskRunningStateMode == TaskState.RunningInForeground) CountGuiRunningTasks++;
                    if (Collection.TaskRunningStateMode == TaskState.RunningInBackground) CountBackgroundRunningTasks++;
                }
            }
            return new int[] { CountGuiRunningTasks, CountBackgroundRunningTasks };
        }

        /// <summary>
        /// Collect some info text about number of how many tasks are running
        /// </summary>
        /// <returns>Collection of runtime information and status</returns>
        public static string? RunningTasksInfoGlobal()
        {
            int[] RunningTasks = CountRunningTasksGlobal();
            int SummarizedRunningTasks = RunningTasks[0] + RunningTasks[1];
            // For example, 3 tasks with 1 in the background gives "3 Tasks are still running (3/1)
            // in remote mode...".
            return SummarizedRunningTasks.ToString() + " Task" + ((SummarizedRunningTasks == 1) ? " is " : "s are ") + ((SummarizedRunningTasks > 0) ? "still " : "") + "running" + ((RunningTasks[1] > 0) ? " (" + SummarizedRunningTasks.ToString() + "/" + RunningTasks[1].ToString() + ") in remote mode" : "") + ((SummarizedRunningTasks > 0) ? "..." : "");
        }

        /// <summary>
        /// Prepare message to show in statusbar when account tasks are running
        /// </summary>
        /// <param name="AllTasks">Number of all tasks</param>
        /// <param name="RunningTasks">Number of all running tasks</param>
        public static string? GetTaskAccountInfo(int AllTasks, int RunningTasks)
        {
            // For example, 2 running of 5 gives "2 of 5 tasks are running...".
            return RunningTasks.ToString() + " of " + AllTasks.ToString() + " task" + ((RunningTasks == 1) ? "s is " : "s are ") + "running" + ((RunningTasks > 0) ? "..." : "");
        }

        /// <summary>
        /// Stopwatch.Elapsed Format Helper (Hours:Minutes:Seconds.Milliseconds)
        /// </summary>
        public static string? StopWatchFormat(Stopwatch stopwatch)
        {
            var ts = stopwatch.Elapsed;
            // TotalHours is floored so runs longer than a day keep counting hours. For example, 26
            // h 3 min 4.5 s becomes "26:03:04.500".
            return String.Format("{0:00}:{1:00}:{2:00}.{3:000}",
                Math.Floor(ts.TotalHours), ts.Minutes, ts.Seconds, ts.Milliseconds);
        }

        /// <summary>
        /// Task starter for plugin double click from plugin listing
        /// </summary>
        /// <param name="TaskUuid">Uuid of the Task to start</param>
        public static void RunTaskFromShortcut(string TaskUuid)
        {
            // The starter is only started when the task was queued and no starter loop is
            // currently running.
            if (Runner.RunTask(TaskUuid, null, Runner.TaskState.RunningInForeground) && !Runner.TaskStarterIsRunning)
            {
                Runner.TaskStarter();
            }
        }

        /// <summary>
        /// Task starter for plugin starting by local foreground or background operation
        /// </summary>
        /// <param name="TaskUuid">Uuid of the Task to start</param>
        public static void RunTaskInBackground(string TaskUuid)
        {
            if (Runner.RunTask(TaskUuid, null, Runner.TaskState.RunningInBackground) && !Runner.TaskStarterIsRunning)
            {
                Runner.TaskStarterInBackground();
            }
        }

        /// <summary>
        /// Add selected task to runtime queue
        /// <para>This method will read all variables record by record and temporarily stor then into a runner list item</para>
        /// </summary>
        /// <param name="TaskUuid">Uuid of the Task to add to queue</param>
        /// <param name="UpdatedParameters">If null then no variables or keys will updated by the call</param>
        /// <param name="State">Select between background or in-dashboard operation</param>
        public static bool RunTask(string TaskUuid, List<Script.Parameters>? UpdatedParameters, TaskState State)
        {
            Runner? CollectionItem = GetCollectionItem(TaskUuid);
            // A task is refused while the database reports it running in foreground or background
            // in any process. This stops the same task from being queued twice across instances.
            if (CollectionItem != null && !IsTaskRunningGlobal(TaskUuid))
            {
                // Reset parameters
                ResetTaskParameters(CollectionItem.TaskUuid);

                // Add all parameters
                foreach (Model.Accounts.Tasks.Parameters ParametersRow in Model.Accounts.Tasks.Children(TaskUuid))
                {
                    string Key = null;
                    // Key and Value start as null. A Followed parameter gets only a key, and a row
                    // of an unknown type is added with both left null.
                    string Value = null;

                    // Key
                    if (ParametersRow.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Key))
                    {
                        // For Key-type parameters, the stored key name is used as the parameter
                        // name and the password is passed to the script as the value.
                        Key = Keys.ByUuid(ParametersRow.Key).Name;
                        Value = Keys.Password(ParametersRow.Key);
                    }
                    // Follow Task
                    if (ParametersRow.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Followed))
                    {
                        Key = ParametersRow.Key;
                    }
                    // Variable
                    if (ParametersRow.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Variable))
                    {
                        Key = ParametersRow.Key;
                        Value = Model.Accounts.Tasks.Parameters.Value(ParametersRow.Uuid);

                        // Overwrite value if updated by ui **inclusive** error checkings
                        if (UpdatedParameters != null)
                        {
                            foreach (Script.Parameters UpdatedParameter in UpdatedParameters)
                            {
                                if (ParametersRow.Uuid == UpdatedParameter.Uuid)
                                {
                                    Value = UpdatedParameter.Value;

                                    bool RememberValue = Model.Accounts.Tasks.Parameters.RememberValue(Value, ParametersRow.Uuid);
                                    if (RememberValue)
                                    {
                                        break; // go on
                                    }
                                    // If a value edited in the UI cannot be stored, the whole run
                                    // is refused. Parameters already added stay in the list, but
                                    // the task is never marked as starting.
                                    return false; // raise error and cancel
                                }
                            }
                        }
                    }

                    // Adding step - if not added twice
                    SetTaskParameters(CollectionItem.TaskUuid, ParametersRow.Uuid, ParametersRow.Type, Key, Value);
                }

                // A new instance uuid is made before the state is set to starting. Trail and
                // stream entries of this run are grouped under this instance uuid.
                SetTaskInstanceUuid(CollectionItem.TaskUuid);
                // SetTaskStarting puts the task into the queue that GetNextPreparingTask reads, so
                // it has to come last, after all parameters are in place.
                SetTaskStarting(CollectionItem.TaskUuid, State);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Start the task starter
        /// <para>Go in the waiting queue and wait from statr of one task after another</para>
        /// </summary>
        public static void TaskStarter()
        {
            // Get initial start instance
            if (Starter == null)
            {
                // Starter is only created when it is null. It is replaced only after the previous
                // workflow has completed, so at most one workflow runs from this method at a time.
                Starter = Task.Factory.StartNew(() => TaskStarterWorkflow());
            }

            // Restart in case of dc instance
            if (Starter.IsCompleted)
            {
                // A completed Starter means the workflow left its loop after idling. Starting a
                // new one picks up any tasks queued since then.
                Starter = Task.Factory.StartNew(() => TaskStarterWorkflow());
            }
        }

        /// <summary>
        /// Starter basically used by the separate app in the background 
        /// <para>Neither LongRunning nor parallel, but parameters in the main service app would cause freeze in remote job</para>
        /// </summary>
        public static void TaskStarterInBackground()
        {
            // Get initial start instance
            if (Starter == null)
            {
                // This runs on the caller's thread and blocks it until the workflow returns or
                // exits the process. Starter itself is never assigned here.
                TaskStarterWorkflow();
            }

            // Restart in case of dc instance
            if (Starter != null && Starter.IsCompleted)
            {
                // Starter is only non-null if TaskStarter ran before in this process, so this
                // branch depends on that foreground path.
                TaskStarterWorkflow();
            }
        }

        /// <summary>
        /// Task starter inner flow work
        /// </summary>
        public static void TaskStarterWorkflow()
        {

            // Write log entry
            logger.Info("Task starter has started");

            // Run rask
            while (Runner.GetNextPreparingTask() != null || StarterStopwatch.Elapsed.TotalMilliseconds < StarterIdlingAfterFinishedInMilliseconds)
            {
                // Set as running in case of starting remote task will not call his methode
                TaskStarterIsRunning = true;

                // Get pending taskuuid
                Runner? CollectionItem = GetCollectionItem(Runner.GetNextPreparingTask());
                if (CollectionItem != null)
                {
                    // Reset timer stopwatch
                    StarterStopwatch.Reset();
                    StarterStopwatch.Start();

                    // Create new cancellation token source for current thread task
                    CancellationTokenSource tokenSource = new CancellationTokenSource();

                    // Mark it that it has been taken from queue
                    Runner.SetTaskWasPickedFromQueue(CollectionItem.TaskUuid);

                    // Start thread task
                    _ = Task.Factory.StartNew(() =>
                    {
                        // Set thread state
                        Runner.SetTaskThread(
                            CollectionItem.TaskUuid,
                            (int)Task.CurrentId,
                            Thread.CurrentThread.ManagedThreadId,
                            Thread.CurrentThread.Name,
                            Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName,
                            tokenSource
                        );

                        // Go on running
                        switch (CollectionItem.TaskType)
                        {
                            case Script.Definition.LanguageType.Powershell:
                                Runner.RunScript_PowerShell(CollectionItem, tokenSource); break;
                            case Script.Definition.LanguageType.CSharp: // Useless without async because runs into freeze
                                // RunScript_CSharpAsync blocks until the C# script has ended, so
                                // SetTaskFinished below runs after the script is done.
                                Runner.RunScript_CSharpAsync(CollectionItem, tokenSource); break;
                        }

                        // Go in finished mode
                        if (Runner.SetTaskFinished(CollectionItem.TaskUuid))
                        {
                            bool PerformFollowedTask = false;
                            // This starting value is only kept if none of the branches below
                            // match, and every branch assigns a value. The order of checks decides
                            // precedence: not found, then script error, then shutdown cancel, then
                            // manual cancel, then runtime error, then success.
                            Runner.FinishState HowTaskReachedOutHisEnd = Runner.FinishState.AppShutDown;

                            // Increment run counter
                            Model.Accounts.Tasks.RememberRunCount(CollectionItem.TaskUuid);

                            // Remember start date
                            Model.Accounts.Tasks.RememberLastRun(CollectionItem.TaskFinishedDateTime, CollectionItem.TaskUuid);

                            // Handle different scenario how the program has reached his end
                            // Error - Not found script
                            if (Runner.HasTaskScriptNotFoundError(CollectionItem.TaskUuid))
                            {
                                HowTaskReachedOutHisEnd = Runner.FinishState.NotFoundScript;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.ErrorNotFoundScript, "Skript not found..."), CollectionItem.TaskUuid, Stream.LinkType.ErrorNotFoundScript, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                            }
                            // Error - App dependent, not installed
                            else if (Runner.HasTaskScriptError(CollectionItem.TaskUuid))
                            {
                                HowTaskReachedOutHisEnd = Runner.FinishState.ErrorInScript;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.ErrorInScript, "Error in script..."), CollectionItem.TaskUuid, Stream.LinkType.ErrorInScript, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                            }
                            // Task was killed because of service shut down
                            else if (tokenSource.Token.IsCancellationRequested && ServiceIsShuttingDown)
                            {
                                // This cancellation counts as a shutdown only while
                                // ServiceIsShuttingDown is set. Otherwise the same token state is
                                // reported as a manual cancel.
                                HowTaskReachedOutHisEnd = Runner.FinishState.AppShutDown;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Canceled, Runner.StopWatchFormat(CollectionItem.TaskStopwatch)), CollectionItem.TaskUuid, Stream.LinkType.Canceled, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                            }
                            // Task was canceled manually
                            else if (tokenSource.Token.IsCancellationRequested)
                            {
                                HowTaskReachedOutHisEnd = Runner.FinishState.ManuallyCanceled;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Canceled, Runner.StopWatchFormat(CollectionItem.TaskStopwatch)), CollectionItem.TaskUuid, Stream.LinkType.Canceled, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                            }
                            // Runtime Error
                            else if (Runner.HasTaskRuntimeError(CollectionItem.TaskUuid))
                            {
                                HowTaskReachedOutHisEnd = Runner.FinishState.ErrorInRuntime;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Error, Runner.StopWatchFormat(CollectionItem.TaskStopwatch)), CollectionItem.TaskUuid, Stream.LinkType.Canceled, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                            }
                            // Everything is okay, no errors occurred
                            else
                            {
                                HowTaskReachedOutHisEnd = Runner.FinishState.Successful;
                                // Add to output
                                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Done, Runner.StopWatchFormat(CollectionItem.TaskStopwatch)), CollectionItem.TaskUuid, Stream.LinkType.Done, Model.DefaultAppDirectories(Model.AppDirectories.Work));

                                // Ready to go the next step => Start following tasks in a separate branch
                                PerformFollowedTask = true;
                            }




                            // Trail
                            Trail.TaskFinished(
                                Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskInstanceUuid,
                                long.Parse(Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskFinishedDateTime.ToString("yyyyMMddHHmmssfff")),
                                Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskStopwatch.ElapsedMilliseconds,
                                (int)HowTaskReachedOutHisEnd,
                                Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskStreamLinkCount,
                                Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskStreamLinkErrorCount
                            );



                            // Ready to go back to the normal state
                            if (Runner.SetTaskDead(CollectionItem.TaskUuid))
                            {
                                // Move old archive
                                if (Stream.IsMaxActiveStreamLinksOverreached(CollectionItem.TaskUuid))
                                {
                                    Model.Archive(Model.AppDirectories.Work, CollectionItem.TaskUuid);
                                }

                                // Start following task
                                if (PerformFollowedTask && !ServiceIsShuttingDown)
                                {
                                    // Linked tasks are started after the runner is marked dead.
                                    // Their RunTask calls therefore see this task as no longer
                                    // running globally.
                                    StartLinkedTasks(CollectionItem);
                                }

                                // The result of this call is not used.
                                Runner.NoTaskIsCancellationRequested();
                            }
                        }
                        return;
                    },

                    // pass the cancellation token to the task so it can be cancelled
                    tokenSource.Token);
                }
            }

            // Stop idling timer
            StarterStopwatch.Stop();

            // Write log entry
            logger.Info("Task starter is quiet again");

            // Set as not running in case of starting remote task will not call his methode
            TaskStarterIsRunning = false;



            // Respawn self if task count has changed to more count

            if (!Runner.AllTasksAreFinishedInForeground() || !Runner.AllTasksAreFinishedInBackground())
            {
                // Reset Stopper
                StarterStopwatch.Reset();
                StarterStopwatch.Start();

                // Write log entry
                logger.Info("Restart task started. Still " + CountRunningTasks() + " tasks are running");

                // This recursive call restarts the starter while any foreground or background task
                // is still starting or running. Each restart adds a stack frame, and the idle
                // window starts again at zero.
                TaskStarterWorkflow();
            }

            // Check auto-exit in case of back ground operation
            if (!Program.IsAppInForeground && Runner.AllTasksAreFinishedInBackground())
            {
                logger.Info("Service is shutting down");

                // This ends the whole process with exit code 0 once no background task is starting
                // or running and the app is not in the foreground. It does not wait for the worker
                // threads started above.
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Run tasks subsequently which are marked [reagindg from another task] inside are script variable
        /// <para>This feature allows to start main tasks with sequential tasks within</para>
        /// </summary>
        /// <param name="CollectionItem">Main running task</param>
        private static void StartLinkedTasks(Runner CollectionItem)
        {
            // Get all variables and keys from current task
            List<Scripty.Service.Script.Parameters> Parameters = new List<Scripty.Service.Script.Parameters>(Runner.GetTaskParameters(CollectionItem.TaskUuid));

            // Working with
            Runner.TaskState RunAppTasksLinkedInThisSubsequentialTaskRunningState = Runner.TaskState.RunningInBackground;
            // Linked tasks follow the mode of the app rather than the mode of the task that just
            // finished.
            if (Program.IsAppInForeground)
            {
                RunAppTasksLinkedInThisSubsequentialTaskRunningState = Runner.TaskState.RunningInForeground;
            }

            foreach (Script.Parameters Variable in Parameters)
            {
                if (Variable.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Followed) && Variable.Key != null)
                {
                    // A key of the form "x/y" starts the single task y. A key with no slash starts
                    // every task of account x. Any other number of parts is ignored.
                    string[] VariableType = Variable.Key.Split("/", StringSplitOptions.None);
                    // Single Task
                    if (VariableType.Length == 2)
                    {
                        // Taks starter
                        if (Model.Accounts.Tasks.Exists(VariableType[1]))
                        {
                            // RunTask refuses tasks that are already running, so a linked task
                            // that is still busy is skipped, not queued again.
                            _ = Runner.RunTask(VariableType[1], null, RunAppTasksLinkedInThisSubsequentialTaskRunningState); ;
                        }
                    }
                    // Account Tasks
                    if (VariableType.Length == 1)
                    {
                        // Taks starter
                        if (Model.Accounts.Exists(VariableType[0]))
                        {
                            // Get all account task uuids
                            foreach (Model.Accounts.Tasks Task in Model.Accounts.Children(VariableType[0]))
                            {
                                _ = Runner.RunTask(Task.Uuid, null, RunAppTasksLinkedInThisSubsequentialTaskRunningState);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Run/execute given task as PowerShell script
        /// </summary>
        /// <param name="CollectionItem">A unique task data structure</param>
        /// <param name="TokenSource">Token for stop the task from external</param>
        private static void RunScript_PowerShell(Runner CollectionItem, CancellationTokenSource TokenSource)
        {
            // Creating a runspace context which can be controlled remotly
            using (PowerShell PowerShellInstance = PowerShell.Create())
            {
                // Add script code
                string? PowerShellScript = Model.ScriptToString(CollectionItem.TaskUuid);
                if (PowerShellScript != null)
                {
                    PowerShellInstance.AddScript(PowerShellScript);

                    // Add parameter
                    foreach (Script.Parameters Variable in Runner.GetTaskParameters(CollectionItem.TaskUuid))
                    {
                        // Variables and keys are both passed as named script parameters, so their
                        // names share one namespace.
                        if (Variable.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Variable) && Variable.Key != null)
                        {
                            PowerShellInstance.AddParameter(Variable.Key, Variable.Value);
                        }

                        if (Variable.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Key) && Variable.Key != null)
                        {
                            PowerShellInstance.AddParameter(Variable.Key, Variable.Value);
                        }
                    }

                    // Add debug message
                    void ch(object? sender, DataAddedEventArgs evtArgs)
                    {
                        // The sender is the stream collection that raised the event, and the index
                        // points to the new record. Each record type is mapped to its own stream
                        // link type, and anything unknown is logged as information.
                        object instance = ((System.Collections.IList)sender)[evtArgs.Index];

                        if (instance is DebugRecord DebugInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Debug, DebugInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Debug, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else if (instance is VerboseRecord VerboseInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Verbose, VerboseInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Verbose, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else if (instance is InformationRecord InformationInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Information, InformationInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Information, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else if (instance is ErrorRecord ErrorInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Error, ErrorInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Error, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else if (instance is WarningRecord WarningInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Warning, WarningInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Warning, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else if (instance is ProgressRecord ProgressInstance)
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Progress, ProgressInstance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Progress, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                        else
                        {
                            // Add to output
                            Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Information, instance.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Information, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                        }
                    }

                    // Enable of not sub streams
                    if (Settings.PowershellDebug()) // Increased performance _
                    {
                        PowerShellInstance.Streams.Debug.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));
                    }
                    if (Settings.PowershellVerbose())
                    {
                        PowerShellInstance.Streams.Verbose.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));
                    }
                    if (Settings.PowershellWarning())
                    {
                        PowerShellInstance.Streams.Warning.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));
                    }
                    if (Settings.PowershellProgress())
                    {
                        PowerShellInstance.Streams.Progress.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));
                    }

                    // Always on, when not necessary to suppress by performance value
                    PowerShellInstance.Streams.Information.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));
                    PowerShellInstance.Streams.Error.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));

                    // Unknown List
                    PSDataCollection<PSObject> PowerShellOutputData = new PSDataCollection<PSObject>();
                    // This output collection is passed to BeginInvoke, so its handler receives the
                    // ordinary script output.
                    PowerShellOutputData.DataAdded += new EventHandler<DataAddedEventArgs>((object? sender, DataAddedEventArgs evtArgs) => ch(sender, evtArgs));

                    string? TaskInstanceUuid = Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskInstanceUuid;
                    string? TaskUuid = Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskUuid;
                    string? AccountUuid = Runner.GetCollectionItem(CollectionItem.TaskUuid).AccountUuid;
                    DateTime TaskStartedDateTime = Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskStartedDateTime;

                    Trail.TaskStarted(
                        TaskInstanceUuid,
                        TaskUuid,
                        AccountUuid,
                        Int64.Parse(TaskStartedDateTime.ToString("yyyyMMddHHmmssfff")),
                        (int)Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskRunningStateMode,
                        Runner.GetCollectionItem(CollectionItem.TaskUuid).AccountIdKey,
                        Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskParameters
                    );

                    // Step to the running status
                    Runner.SetTaskRunning(CollectionItem.TaskUuid);
                    // SetTaskRunning writes the running state to the database before the script
                    // starts, so other processes see it through the global running list.
                    IAsyncResult PowerShellBackgroundJob = PowerShellInstance.BeginInvoke<PSObject, PSObject>(null, PowerShellOutputData);

                    // wait for completion or cancellation
                    while (!PowerShellBackgroundJob.IsCompleted && !TokenSource.Token.IsCancellationRequested) { }

                    // Script reported errors without any error record
                    if (PowerShellInstance.HadErrors && PowerShellInstance.Streams.Error.Count == 0)
                    {
                        Runner.SetTaskScriptError(CollectionItem.TaskUuid);
                    }
                    else if (!TokenSource.Token.IsCancellationRequested)
                    {
                        // wait for completion gracefully
                        PowerShellInstance.EndInvoke(PowerShellBackgroundJob);
                    }

                    // Fixes the invoke results collecting handle leak
                    PowerShellBackgroundJob.AsyncWaitHandle.Close();
                }
                else
                {
                    Runner.SetTaskScriptNotFoundError(CollectionItem.TaskUuid);
                }
            }
        }

        /// <summary>
        /// Run/execute given task as C# Script
        /// </summary>
        /// <param name="CollectionItem">A unique task data structure</param>
        /// <param name="TokenSource">Token for stop the task from external</param>
        private static void RunScript_CSharpAsync(Runner CollectionItem, CancellationTokenSource TokenSource)
        {
            // Add script code
            string? CsharpScript = Model.ScriptToString(CollectionItem.TaskUuid);
            if (CsharpScript != null)
            {
                // Default Using & Initialize Globals Class
                ScriptOptions ScriptOptions = ScriptOptions.Default;


                // Referalize my c# lbrary fromm here
                ScriptOptions = ScriptOptions.AddReferences(Assembly.LoadFrom(Scripty.Service.Script.Language.CSharp.HelperFile));

                // Referenalize for SSH Client
                ScriptOptions = ScriptOptions.AddReferences(Assembly.LoadFrom(Scripty.Service.Script.Language.CSharp.SSH));


                // Default script context
                Microsoft.CodeAnalysis.Scripting.Script<object> Script = CSharpScript.Create(CsharpScript, ScriptOptions, typeof(Scripty.Service.Script.Utils.CSharp));

                // Create CSharp instance
                Scripty.Service.Script.Utils.CSharp Globals = new Scripty.Service.Script.Utils.CSharp(CollectionItem.TaskUuid, TokenSource.Token, (int)CollectionItem.TaskRunningStateMode);

                // Add parameter
                foreach (Scripty.Service.Script.Parameters Variable in Runner.GetTaskParameters(CollectionItem.TaskUuid))
                {
                    if (Variable.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Variable) && Variable.Key != null)
                    {
                        Globals.AddParam(Variable.Key, Variable.Value);
                    }

                    if (Variable.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Key) && Variable.Key != null)
                    {
                        Globals.AddKey(Variable.Key, Variable.Value);
                    }
                }

                // Trail
                Trail.TaskStarted(
                    Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskInstanceUuid,
                    Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskUuid,
                    Runner.GetCollectionItem(CollectionItem.TaskUuid).AccountUuid,
                    Int64.Parse(Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskStartedDateTime.ToString("yyyyMMddHHmmssfff")),
                    (int)Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskRunningStateMode,
                    Runner.GetCollectionItem(CollectionItem.TaskUuid).AccountIdKey,
                    Runner.GetCollectionItem(CollectionItem.TaskUuid).TaskParameters
                );

                // Step to the running status
                Runner.SetTaskRunning(CollectionItem.TaskUuid);

                // Run c# script code
                // With Shared UtilityObject Instance
                try
                {
                    // Go on with script code
                    Script.RunAsync(Globals, TokenSource.Token).GetAwaiter().GetResult();
                }
                catch (CompilationErrorException Compile)
                {
                    foreach (var CompileError in Compile.Diagnostics)
                    {
                        // Add to output
                        Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.ErrorInScript, CompileError.ToString()), CollectionItem.TaskUuid, Stream.LinkType.ErrorInScript, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                    }

                    // We can stop it in a nice way by setting the token
                    Runner.SetTaskScriptError(CollectionItem.TaskUuid);
                }
                catch (Exception CompileOtherError)
                {
                    // Only the message is written, so the stack trace of the failure is lost.
                    var ErrorMessage = CompileOtherError.Message;
                    // Add to output
                    Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CollectionItem.TaskUuid), Stream.LinkType.Error, ErrorMessage.ToString()), CollectionItem.TaskUuid, Stream.LinkType.Error, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                }
            }
            else
            {
                Runner.SetTaskScriptNotFoundError(CollectionItem.TaskUuid);
            }
        }

        /// <summary>
        /// Compile a e test app und run it once on app startup for decreasing initial start latency time
        /// </summary>
        public static async void RunScript_CSharpAsyncStartup()
        {
            // Default Using & Initialize Globals Class
            ScriptOptions ScriptOptions = ScriptOptions.Default;

            // Referalize my c# vibrary
            ScriptOptions = ScriptOptions.AddReferences(Assembly.LoadFrom(Scripty.Service.Script.Language.CSharp.HelperFile));
            ScriptOptions = ScriptOptions.AddReferences(Assembly.LoadFrom(Scripty.Service.Script.Language.CSharp.SSH));

            // Default script context
            Microsoft.CodeAnalysis.Scripting.Script<object> Script = CSharpScript.Create("int nada = 0;", ScriptOptions, typeof(Scripty.Service.Script.Utils.CSharp));

            // Create CSharp instance
            var TokenSource = new CancellationTokenSource();
            // An empty task uuid and state 0 (IsSleeping) are passed because this warm-up run
            // belongs to no task.
            var Globals = new Scripty.Service.Script.Utils.CSharp("", TokenSource.Token, 0);

            // Go on with script code
            try
            {
                await Script.RunAsync(Globals, TokenSource.Token);

                // Write log entry
                Runner.logger.Info("Initial startup c# library loading has finished");
            }
            catch (Exception Compile)
            {
                // Write log entry
                Runner.logger.Error(Compile, "Initial startup c# library loading has failed");
            }
        }

        /// <summary>
        /// Compile a e test app und run it once on app startup for decreasing initial start latency time
        /// </summary>
        public static async void RunScript_PowerShellStartup()
        {
            try
            {
                // Creating a runspace context which can be controlled remotly
                using (PowerShell PowerShellInstanceInit = PowerShell.Create())
                {
                    // Add simulation script code
                    PowerShellInstanceInit.AddScript("$nada = 0;");
                    // The parameter is added only to go through the same parameter path that real
                    // tasks use.
                    PowerShellInstanceInit.AddParameter("key", "value");

                    // Set the IAsyncResult instance as the result of the BeginInvoke call
                    IAsyncResult CurrentPowerShellJobInstance = PowerShellInstanceInit.BeginInvoke();

                    // Wait until the command is finished
                    while (!CurrentPowerShellJobInstance.IsCompleted) { }

                    // Perform a complete disposal
                    CurrentPowerShellJobInstance.AsyncWaitHandle.Close();

                    // Write log entry
                    Runner.logger.Info("Initial startup powershell library loading has finished");
                }
            }
            catch (Exception Compile)
            {
                // Write log entry
                Runner.logger.Error(Compile, "Initial startup powershell library loading has failed");
            }
        }

    }
}
