using System.Collections.Generic;
using System.Threading;

namespace Scripty.Service.Script.Utils
{
    public class CSharp
    {
        ///
        /// Property fields
        /// 
        public string currentTaskUuid;
        /// <summary>
        /// Keys in param and key must be unique; adding a key twice throws.
        /// </summary>
        public Dictionary<string, string> param = new();
        public Dictionary<string, string> key = new();
        /// <summary>
        /// This field is never set; the state passed to the constructor goes to Script.TaskState.
        /// </summary>
        private Runner.TaskState taskState;
        public CancellationToken cancellationToken;

        /// <summary>
        /// This class represent the void Main() { .. } container event object
        /// It is only responsible for the initialization and sends object config as an argument
        /// The container as an object is used for interacting with Scripty API
        /// </summary>
        /// <param name="CurrentTaskUuid"></param>
        /// <param name="CancellationToken"></param>
        public CSharp(string CurrentTaskUuid, CancellationToken CancellationToken, int State)
        {
            ///
            /// Pass constructor values to local strings
            /// 
            currentTaskUuid = CurrentTaskUuid;
            cancellationToken = CancellationToken;

            ///
            /// Generate the wrapper object
            /// 
            Console = new AppConsole
            {
                CurrentTaskUuid = currentTaskUuid
                , CancellationToken = cancellationToken
            };
            Script = new AppScript
            {
                CurrentTaskUuid = currentTaskUuid
                ,
                CancellationToken = cancellationToken
                ,
                TaskState = State
            };

        }

        /// <summary>
        /// Append parameter key value in param collection
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public void AddParam(string Key, string Value)
        {
            // Dictionary.Add throws ArgumentException for a duplicate key.
            param.Add(Key, Value);
        }

        /// <summary>
        /// Append parameter key value in key collection
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public void AddKey(string Key, string Value)
        {
            key.Add(Key, Value);
        }

        public class AppConsole
        {
            public string CurrentTaskUuid { get; set; }
            public CancellationToken CancellationToken { get; set; }

            /// <summary>
            /// Throw if a cancellation is requested
            /// </summary>
            /// <param name="CancellationToken">The cancellation token of the task</param>
            public static void CheckCancellationToken(CancellationToken CancellationToken)
            {
                // Only throws when cancellation was requested, so a running script stops at its
                // next console write or check.
                if (CancellationToken.IsCancellationRequested)
                {
                    CancellationToken.ThrowIfCancellationRequested();
                }
            }

            /// <summary>
            /// Write an information line to the task stream
            /// </summary>
            /// <param name="Message">Message in the stream</param>
            public void WriteLine(string Message)
            {
                // The line is stored before the cancellation check, so the last message before a
                // cancel is still written. A null message throws before anything is written.
                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CurrentTaskUuid), Stream.LinkType.Information, Message.ToString()), CurrentTaskUuid, Stream.LinkType.Information, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                /// Check cancellation before continue
                CheckCancellationToken(CancellationToken);
            }

            /// <summary>
            /// Write an error line to the task stream
            /// </summary>
            /// <param name="Message">Message in the stream</param>
            public void WriteLineError(string Message)
            {
                // Error lines also add to the task's error count in Stream.AddContent.
                Stream.AddContent(Stream.BuildContent(Runner.GetTaskInstanceUuid(CurrentTaskUuid), Stream.LinkType.Error, Message.ToString()), CurrentTaskUuid, Stream.LinkType.Error, Model.DefaultAppDirectories(Model.AppDirectories.Work));
                /// Check cancellation before continue
                CheckCancellationToken(CancellationToken);
            }
        }

        public class AppScript
        {
            /// <summary>
            /// Properties
            /// </summary>
            public string CurrentTaskUuid { get; set; }
            public CancellationToken CancellationToken { get; set; }
            public int TaskState;

            /// <summary>
            /// Throw if a cancellation is requested
            /// </summary>
            public void CancellationCheck()
            {
                AppConsole.CheckCancellationToken(CancellationToken);
            }

            /// <summary>
            /// Start another task and the task starter if it is not running
            /// </summary>
            public void StartTask(string TaskUuid)
            {
                // The task starter is started only when the task was queued and the starter is not
                // running yet. The new task runs with the state of the calling script.
                if (Runner.RunTask(TaskUuid, null, (Runner.TaskState)TaskState) && !Runner.TaskStarterIsRunning)
                {
                    Runner.TaskStarter();
                }
            }

        }

        /// <summary>
        /// Wrapper objects
        /// </summary>
        public CSharp.AppConsole Console;
        public CSharp.AppScript Script;
    }
}
