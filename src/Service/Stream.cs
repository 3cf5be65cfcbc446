using System;
using System.Collections.Generic;
using System.IO;
using NLog;

namespace Scripty.Service
{
    /// <summary>
    /// All definitions for task stream
    /// </summary>
    internal class Stream
    {
        /// <summary>
        /// Type of a stream link
        /// </summary>
        public enum LinkType
        {
            /// <summary>
            /// Each value is used as an index into LinkTypeText, so the enum values and the array
            /// order must stay in step.
            /// </summary>
            Debug = 0,
            Verbose = 1,
            Information = 2,
            Error = 3,
            ErrorInScript = 4,
            ErrorNotFoundScript = 5,
            Warning = 6,
            Progress = 7,
            Done = 8,
            Canceled = 9
        }
        /// <summary>
        /// The position of each text is its LinkType value; reordering or inserting entries breaks
        /// GetLinkType and BuildContent.
        /// </summary>
        public static readonly string[] LinkTypeText = 
        { 
            "DEBUG"
            , "VERBOSE"
            , "INFO"
            , "ERROR"
            , "ERRORINSCRIPT"
            , "ERRORNOTFOUNDSCRIPT"
            , "WARNING"
            , "PROGRESS"
            , "DONE"
            , "CANCELED"
        };
        /// <summary>
        /// Column names of the stream content header
        /// </summary>
        private const string streamAttribute_type = "type";
        /// <summary>
        /// These names build the header in the order instance, type, created, message, which is the
        /// column order BuildContent writes.
        /// </summary>
        private const string streamAttribute_created = "created";
        private const string streamAttribute_instance = "instance";
        private const string streamAttribute_message = "message";
        /// <summary>
        /// BuildContent does not escape the delimiter, so a message may contain "|"; Print splits
        /// into at most four fields and keeps it in the message.
        /// </summary>
        private const string streamDelimiter = "|";

        /// <summary>
        /// Class object "Stream" use singelton pattern, prevent that the same task not overwrite the content
        /// </summary>
        private static List<Stream> Streams = new();
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

        /// <summary>
        /// Return the stream content header
        /// </summary>
        private static string StreamHeader = String.Concat(streamAttribute_instance, streamDelimiter, streamAttribute_type, streamDelimiter, streamAttribute_created, streamDelimiter, streamAttribute_message);

        /// <summary>
        /// The static constructor loads the NLog configuration from the config folder before Stream
        /// first logs anything.
        /// </summary>
        static Stream()
        {
            NLog.LogManager.Setup().LoadConfigurationFromFile(Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config), "log.config"));
        }

        /// <summary>
        /// Get the link type from a link type text
        /// </summary>
        /// <param name="StreamLinkType">A link type text</param>
        /// <returns>The matching link type or Information</returns>
        public static LinkType GetLinkType(string StreamLinkType)
        {
            // The match is case sensitive, and unknown or null text falls back to Information.
            for (int i = 0; i < LinkTypeText.Length; i++)
            {
                if (StreamLinkType == LinkTypeText[i])
                {
                    return (LinkType)i;
                }
            }
            return LinkType.Information;
        }

        /// <summary>
        /// Initialize the stream of a task
        /// </summary>
        /// <param name="TaskUuid">The uuid of a task</param>
        /// <param name="StorageLocation">The folder of the stream storage files</param>
        /// <returns>Return true</returns>
        private static bool Initialize(string TaskUuid, string StorageLocation)
        {
            /// Streams can have only one object per task, only one thread is writing to stream at the time
            foreach (var Existing in Streams)
            {
                // Only one object per task is kept, so a second call keeps the buffer in memory
                // and never reads the file again.
                if (Existing.TaskUuid == TaskUuid)
                {
                    return true;
                }
            }
            /// This is the initialization of the object
            var LocalStream = new Stream
            {
                TaskUuid = TaskUuid,
                StreamLinks = new List<string>()
            };

            // The storage file is named only by the task uuid inside StorageLocation.
            if (File.Exists(Path.Combine(StorageLocation, TaskUuid)))
            {
                /// Read storage file and put in a sequental array
                var SequentalArray = new List<string>();
                // The whole file is read, including its header line, before it is cut to the
                // visible limit.
                using (var StorageFile = new StreamReader(Path.Combine(StorageLocation, TaskUuid)))
                {
                    while (!StorageFile.EndOfStream)
                    {
                        SequentalArray.Add(StorageFile.ReadLine());
                    }
                }
                /// Copy rows from sequental array to stream
                int MaxVisibleStreamLinks = Int32.TryParse(Settings.MaxVisibleStreamLinks(), out int InputMaxVisibleStreamLinks) ? InputMaxVisibleStreamLinks : Settings.MaxVisibleStreamLinksDefault();

                for (int i = 0; i < SequentalArray.Count; i++)
                {
                    // Only the last MaxVisibleStreamLinks lines are kept. With 10 lines and a
                    // limit of 4, indexes 6 to 9 are kept.
                    if (SequentalArray.Count - i - MaxVisibleStreamLinks <= 0)
                    {
                        LocalStream.StreamLinks.Add(SequentalArray[i]);
                    }
                    // StratPosition is the file index of the first kept line; with 10 lines and a
                    // limit of 4 it is 6. If no line is kept it stays 0.
                    if (LocalStream.StreamLinks.Count == 1)
                    {
                        /// Set the pointer for first index
                        LocalStream.StratPosition = i;
                    }
                }
                /// All done
                logger.Info("Initialize stream " + TaskUuid + " was successful");
            }
            else
            {
                /// Add header
                LocalStream.StreamLinks.Add(StreamHeader);
            }
            
            /// Add stream to list; replaced, not changed, as other threads read it meanwhile
            Streams = new List<Stream>(Streams) { LocalStream };

            // This always returns true; file read errors are not caught here.
            return true;
        }

        /// <summary>
        /// This is a delimited structure that is divided by the following symbol |
        /// It makes it easy to export to a csv file
        /// </summary>
        /// <param name="Instance">The uuid for the instance of the task</param>
        /// <param name="Type">A type of a stream</param>
        /// <param name="Message">Message in the stream</param>
        /// <returns></returns>
        public static string BuildContent(string Instance, LinkType Type, string Message)
        {
            // The timestamp uses local time in the form yyyyMMddHHmmssfff, and line breaks are
            // replaced by spaces so one entry stays on one line in the file.
            return
                Instance + streamDelimiter
                + LinkTypeText[(int)Type] + streamDelimiter
                + DateTime.Now.ToString("yyyyMMddHHmmssfff") + streamDelimiter
                + System.Text.RegularExpressions.Regex.Replace(Message, @"\r\n?|\n", " ");
        }


        /// <summary>
        /// Add a text message in a stream
        /// This function is only responible for calculating a parameter
        /// </summary>
        /// <param name="Content">Message in the stream</param>
        /// <param name="TaskUuid">The uuid of a task</param>
        /// <param name="Type">Type of stream</param>
        /// <returns></returns>
        public static bool AddContent(string Content, string TaskUuid, LinkType Type, string StorageLocation)
        {
            // Initialize runs first, so a file that already exists is loaded into memory before
            // the new line is added.
            Initialize(TaskUuid, StorageLocation);
            // A null content writes nothing and returns false, and the task counters are not
            // changed.
            if (Content != null)
            {
                foreach (var AddStream in Streams)
                {
                    if (AddStream.TaskUuid == TaskUuid)
                    {
                        // The in-memory counters go up even if the file write below fails.
                        AddStream.StreamLinks.Add(Content);
                        Runner.SetTaskStreamLinkCount(TaskUuid, 1);
                        // Only Error adds to the error count; ErrorInScript and
                        // ErrorNotFoundScript do not.
                        if (Type == LinkType.Error)
                        {
                            Runner.SetTaskStreamLinkErrorCount(TaskUuid, 1);
                        }
                    }
                }
                /// Save all stream links before stream is clearer
                try
                {
                    // A new file gets the header line first, so every storage file starts with the
                    // column names.
                    if (!File.Exists(Path.Combine(StorageLocation, TaskUuid)))
                    {
                        using (StreamWriter StorageFile = File.CreateText(Path.Combine(StorageLocation, TaskUuid)))
                        {
                            StorageFile.WriteLine(StreamHeader);
                        }
                    }
                    if (File.Exists(Path.Combine(StorageLocation, TaskUuid)))
                    {
                        using (var StorageFile = File.AppendText(Path.Combine(StorageLocation, TaskUuid)))
                        {
                            StorageFile.WriteLine(Content);
                        }
                        return true;
                    }
                } catch(Exception e)
                {
                    // A write failure is logged and the method returns false.
                    logger.Error(e, "Write to stream " + TaskUuid + " failed");
                }
            }
            return false;
        }

        /// <summary>
        /// Get a all stream links from a position
        /// </summary>
        /// <param name="TaskUuid">The uuid for a task</param>
        /// <param name="StreamLinkPosition">A start position where to fetch stream links</param>
        /// <returns>Returns a fetchet String of stream links or null</returns>
        public static List<string> GetContent(string TaskUuid, int StreamLinkPosition)
        {
            // Returns null when the task has no stream in memory, which is different from an empty
            // list.
            foreach (Stream Existing in Streams)
            {
                /// Check existing task in stream
                if (Existing.TaskUuid == TaskUuid && Existing.StreamLinks != null)
                {
                    int LinkCount = Existing.StreamLinks.Count;
                    var GetStreamLinks = new List<string>();
                    for (int i = 0; i < LinkCount;i++)
                    {
                        /// Do not send StreamHeader even if position pointer is 0
                        if (Existing.StreamLinks[i] != StreamHeader)
                        {
                            // The position is exclusive, so only lines with an index above it are
                            // returned. It is an index into the in-memory list, not into the file.
                            if (i > StreamLinkPosition)
                            {
                                GetStreamLinks.Add(Existing.StreamLinks[i]);
                            }
                        }
                    }
                    return GetStreamLinks;
                }
            }
            return null;
        }

        /// <summary>
        /// Get earliest position in the stream
        /// </summary>
        /// <param name="TaskUuid">A task uuid in the stream</param>
        /// <returns>StartPosition or 0</returns>
        public static int GetStartPosition(string TaskUuid)
        {
            foreach (Stream Existing in Streams)
            {
                if (Existing.TaskUuid == TaskUuid)
                {
                    return Existing.StratPosition;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns true if the link type indicates that the link will end the task, otherwise false
        /// </summary>
        /// <param name="StreamLinkType">A type from type type enumaration</param>
        /// <returns>If the link is an end link, returns true otherwise false</returns>
        public static bool IsFinalStreamLink(LinkType StreamLinkType)
        {
            // Only Done, Canceled and ErrorInScript end a task; Error and ErrorNotFoundScript do
            // not.
            switch (StreamLinkType)
            {
                /// All link types not listed here silently return false
                case LinkType.Done:    /// Completed 100%
                    return true;
                case LinkType.Canceled:    /// Canceled that is set by the link type itself
                    return true;
                case LinkType.ErrorInScript:    /// An Error occurred during the program execution
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converting a StreamLink row from a string to a constructed string array
        /// </summary>
        /// <param name="Link">A string with stream structure</param>
        /// <returns>Returns an array or null</returns>
        public static string[] Print(string Link)
        {
            /// Split
            string[] PrintStreamLink = Link.Split(new[] { streamDelimiter }, 4, StringSplitOptions.None);
            // Any line with fewer than four fields returns null; a delimiter inside the message
            // stays part of the message field.
            if (PrintStreamLink.Length == 4)
            {
                return PrintStreamLink;
            }
            /// On indication that the structure is incomplete
            return null;
        }

        /// <summary>
        /// Verify that the stream object has not exceeded the string capacity
        /// </summary>
        /// <param name="TaskUuid">The uuid for a task</param>
        /// <returns>True if the stream object is full</returns>
        public static bool IsMaxActiveStreamLinksOverreached(string TaskUuid)
        {
            // A setting that can't be parsed falls back to the default limit.
            int MaxActiveStreamLinks = Int32.TryParse(Settings.MaxActiveStreamLinks(), out int InputMaxActiveStreamLinks) ? InputMaxActiveStreamLinks : Settings.MaxActiveStreamLinksDefault();
            int LocalStart = 0;
            int LocalCount = 0;
            foreach (var LocalStream in Streams)
            {
                if (LocalStream.TaskUuid == TaskUuid)
                {
                    LocalStart = LocalStream.StratPosition;
                    LocalCount = LocalStream.StreamLinks.Count;
                    // The header only appears as the first line of a new buffer; it is left out so
                    // that only content lines are counted.
                    if (LocalStream.StreamLinks[0] == StreamHeader)
                    {
                        LocalCount -= 1;
                    }
                    break;
                }
            }
            // The reach adds the offset of the first loaded line, so lines already dropped when
            // the file was loaded still count toward the limit. With a start of 6, 5 lines and a
            // limit of 10, the reach is 11 and the limit is passed.
            int LocalReach = LocalStart + LocalCount;
            if (MaxActiveStreamLinks < LocalReach)
            {
                // Passing the limit also marks the console stream as archived, so this check
                // changes state.
                Runner.SetConsoleTaskStreamLinkArchived(TaskUuid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clear a stream
        /// </summary>
        /// <param name="TaskUuid">A task uuid</param>
        public static bool ClearStream(string TaskUuid, string StorageLocation)
        {
            for (int i = 0; i < Streams.Count; i++)
            {
                if (Streams[i].TaskUuid == TaskUuid)
                {
                    // Only the in-memory object is removed; the storage file stays, so the next
                    // AddContent reloads its tail.
                    Streams = Streams.Where((Existing, Index) => Index != i).ToList();
                    logger.Info("Clear stream in object was successful");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Properties
        /// </summary>
        public string TaskUuid { get; set; }
        /// <summary>
        /// The misspelled name StratPosition is used by every caller.
        /// </summary>
        public int StratPosition { get; set; }
        public List<string> StreamLinks { get; set; }
    }
}
