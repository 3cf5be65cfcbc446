/*
 * Keeps the app's persistent state in four SQLite files in the data directory. data.core.db holds
 * per-uuid parameter values, task last-run times, run counts, running state with owner pid, and
 * designer-mode pids; the other three hold task run trails, configuration trails and key
 * passwords. Every access opens its own connection through ConnectionString, which creates a
 * missing file and its tables on the spot, does its work inside one transaction and closes again.
 * Errors are caught, logged and turned into false, null, 0 or an empty or partial list. Update
 * methods first read the current value with the matching getter and pass it in, so the writer can
 * choose between INSERT and UPDATE. Timestamps are 17-digit yyyyMMddHHmmssfff numbers stored next
 * to a UTC offset in hours.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;

namespace Scripty.Service
{
    /// <summary>
    /// All members are static, so the static constructor runs once, before the first use of any of
    /// them.
    /// </summary>
    class Data
    {
        /// <summary>
        /// Table names, matching the CREATE statements in DefaultTables; methods concatenate them
        /// straight into SQL text.
        /// </summary>
        public const string TaskLastRun = "task_last_run";
        public const string TaskRunCount = "task_run_count";
        public const string TaskState = "task_running_state";
        public const string TaskTrail = "task_trail";
        public const string TaskTrailData = "task_trail_data";
        public const string ConfigTrail = "config_trail";
        public const string KeyPassword = "key_password";
        public const string InstanceDesignerMode = "instance_designer";

        /// <summary>
        /// Table in data.core.db that maps a parameter uuid to its text value.
        /// </summary>
        public const string ParameterValue = "parameter_value";

        /// <summary>
        /// Column names matching DefaultTables; update methods take one of these as the column to
        /// write.
        /// </summary>
        public const string cUuid = "uuid";
        public const string cUuidType = "uuid_type";
        public const string cUuidInstance = "uuid_instance";
        public const string cUuidTask = "uuid_task";
        public const string cUuidAccount = "uuid_account";
        public const string cValue = "value";
        public const string cLastRun = "last_run";
        public const string cRunCount = "run_count";
        public const string cState = "state";
        public const string cPid = "pid";
        public const string cZone = "utc_offset";
        public const string cDuration = "task_duration_in_milliseconds";
        public const string cStart = "start";
        public const string cEnd = "end";
        public const string cFinishState = "state_finish";
        public const string cIdKey = "idkey";
        public const string cSteps = "steps";
        public const string cErrors = "errors";
        public const string cParameters = "parameters";
        public const string cAction = "action";
        public const string cExecuted = "executed";
        public const string cResult = "result";
        public const string cPassword = "password";

        public static System.Text.Json.JsonSerializerOptions UnicodeOption;

        static NLog.Logger logger;

        /// <summary>
        /// Order matters: logging is set up first so the cleanup below can log, and cleanup runs
        /// before any caller can read the running-state or designer tables.
        /// </summary>
        static Data()
        {
           // Attaches the log file path (default log name inside the log directory) as the NLog
           // property ScriptyLogFile on every event from this logger, so the loaded configuration
           // can use it in its targets.
           logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));
        
            // Loads the NLog configuration from log.config in the app's config directory.
            SetupBuilderExtensions.LoadConfigurationFromFile(LogManager.Setup(), System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config),"log.config"));

            // Under Mono every other process of Scripty.exe is named after the runtime, mono-sgen
            int MonoInstances = Process.GetProcessesByName("mono-sgen").Count(p =>
            {
                // A process counts only if its /proc/<pid>/cmdline mentions Scripty.exe; an
                // IOException, for example when the process has already exited, just means it is
                // not counted. Where no mono-sgen processes exist the count is 0.
                try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("Scripty.exe"); }
                catch (IOException) { return false; }
            });
            // The total includes this process, so 1 means it is the only instance. Example: the
            // first start sees 1 native plus 0 Mono and runs the cleanup; a second instance sees 2
            // and leaves the flags owned by the first one alone.
            if (Process.GetProcessesByName("Scripty").Length + MonoInstances == 1)
            {
                //any time the app starts really this will reset the list so no stale data is left from one session to the next so no stale flags
                if (Program.IsAppInForeground)
                {
                    // Checked first because going through ConnectionString would create
                    // data.core.db and its tables just to empty them.
                    if (File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.core.db")))
                    {
                        CleanUpTaskStateIsRunningList();
                        CleanUpInstanceDesignerModeList();
                    }
                }
            }

            // Serializer options shared by InsertTaskTrail and InsertConfigTrail.
            UnicodeOption = new System.Text.Json.JsonSerializerOptions()
            {
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Create(System.Text.Unicode.UnicodeRanges.All),
                WriteIndented = true,
            };
        }

        /// <summary>
        /// Builds the connection string for a file in the data directory and, as a side effect,
        /// creates the file and its tables when it is missing. The file is created before
        /// CreateDBTables runs, so the nested calls to this method from CreateDBTable find it and
        /// do not create it again. For names other than the trail and key files, CreateDBTables
        /// builds the core tables in data.core.db.
        /// </summary>
        private static string ConnectionString(string DbFile = "data.db")
        {
            if (!File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), DbFile)))
            {
                //Create Db
                SQLiteConnection.CreateFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), DbFile));
                logger.Info("Db data.core.db file was created successfully");

                CreateDBTables(DbFile);
            }
            // Version=3 selects the SQLite 3 file format.
            return "Data Source=" + (System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), DbFile) + "; Version=3;");
        }

        /// <summary>
        /// Returns pairs of [existence query, CREATE statement]; callers address them by list
        /// position, so the order is part of the contract. Positions 0–3 and 8 belong to
        /// data.core.db, 4 and 5 to data.trail.tasks.db, 6 to data.keys.db and 7 to
        /// data.trail.configurations.db. Inserting an entry in the middle would shift every
        /// position after it.
        /// </summary>
        public static List<string[]> DefaultTables()
        {
            var dataTablesChecker = new List<string[]>();
            // Position 0: one text value per parameter uuid; StringByUuid reads column 1.
            dataTablesChecker.Add(new[]
            {//0
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'parameter_value';",
                "CREATE TABLE parameter_value (uuid TEXT NOT NULL UNIQUE, value TEXT, PRIMARY KEY(uuid))",
            });
            // Position 1: last_run holds a yyyyMMddHHmmssfff number; a long fits all 17 digits.
            dataTablesChecker.Add(new[]
            {//1
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'task_last_run';",
                "CREATE TABLE task_last_run (uuid TEXT NOT NULL UNIQUE, last_run INT, PRIMARY KEY(uuid))",
            });
            // Position 2: run_count is read at column 1 by IntByUuid and InsertTaskTrail.
            dataTablesChecker.Add(new[]
            {//2
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'task_run_count';",
                "CREATE TABLE task_run_count (uuid TEXT NOT NULL UNIQUE, run_count INT, PRIMARY KEY(uuid))",
            });
            // Position 3: state is column 1 and pid column 2, the positions used by GetTaskState,
            // GetTaskPid and GetTaskStateIsRunningGlobalList.
            dataTablesChecker.Add(new[]
            {//3
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'task_running_state';",
                "CREATE TABLE task_running_state (uuid TEXT NOT NULL UNIQUE, state INT, pid INT, PRIMARY KEY(uuid))",
            });
            // Position 4: GetTaskTrailList reads these columns by ordinal 0–12, so their order
            // must stay in step with it. InsertTaskTrail fills start, state, pid, utc_offset and
            // run_count, UpdateTaskTrail fills the end fields later, and state_finish defaults to
            // 0 until then.
            dataTablesChecker.Add(new[]
            {//4
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'task_trail';",
                "CREATE TABLE task_trail (uuid_instance TEXT NOT NULL UNIQUE, uuid_task TEXT NOT NULL, uuid_account TEXT NOT NULL, start INT, end INT, task_duration_in_milliseconds INT, steps INT, errors INT, state_finish INT DEFAULT 0, run_count INT, state INT, utc_offset REAL, pid INT, PRIMARY KEY(uuid_instance))"
            });
            // Position 5: one row of serialized parameters and idkey per run, keyed by the same
            // instance uuid as task_trail.
            dataTablesChecker.Add(new[]
            {//5
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'task_trail_data';",
                "CREATE TABLE task_trail_data (uuid_instance TEXT NOT NULL UNIQUE, parameters TEXT, idkey TEXT NOT NULL, PRIMARY KEY(uuid_instance))"
            });
            // Position 6: executed is column 2, read by GetPasswordLastUpdate. executed and
            // utc_offset are NOT NULL, so an insert must supply them, which StringUpdate does when
            // DateTimeNow is true.
            dataTablesChecker.Add(new[]
            {//6
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'key_password';",
                "CREATE TABLE key_password (uuid TEXT NOT NULL UNIQUE, password TEXT, executed INT NOT NULL, utc_offset REAL NOT NULL, PRIMARY KEY(uuid))"
            });
            // Position 7: no primary key, so every insert adds a new row and repeated uuids are
            // kept.
            dataTablesChecker.Add(new[]
            {//7
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'config_trail';",
                "CREATE TABLE config_trail ( action INT NOT NULL, executed INT NOT NULL, utc_offset REAL NOT NULL, uuid TEXT, uuid_type INT,pid INT NOT NULL, result TEXT)"
            });
            // Position 8: pid is the key, so one process can hold at most one row.
            dataTablesChecker.Add(new[]
            {//8
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'instance_designer';",
                "CREATE TABLE instance_designer (pid INT NOT NULL UNIQUE, start INT NOT NULL, utc_offset REAL NOT NULL, PRIMARY KEY(pid))"
            });

            return dataTablesChecker;
        }

        /// <summary>
        /// Maps a file name to its table positions in DefaultTables and creates each table that is
        /// missing. Any unlisted name, including data.core.db, falls to the default branch. The
        /// result is always true; failures are logged inside CreateDBTable and not passed up.
        /// </summary>
        static private bool CreateDBTables(string DBFile)
        {
            var dataTablesChecker = DefaultTables();
            switch (DBFile)
            {
                case "data.trail.tasks.db":
                    CreateDBTable(dataTablesChecker, 4, "data.trail.tasks.db"); // create the table de - data.trail.tasks.db
                    CreateDBTable(dataTablesChecker, 5, "data.trail.tasks.db"); // create the table de - data.trail.tasks.db
                    return true;
                case "data.trail.configurations.db":
                    CreateDBTable(dataTablesChecker, 7, "data.trail.configurations.db"); // create the table de - data.trail.configurations.db
                    return true;
                case "data.keys.db":
                    CreateDBTable(dataTablesChecker, 6, "data.keys.db"); // create the table de - data.keys.db
                    return true;
                default:
                    CreateDBTable(dataTablesChecker, 0, "data.core.db"); // create the table p - data.core.db
                    CreateDBTable(dataTablesChecker, 1, "data.core.db"); // create the table p - data.core.db
                    CreateDBTable(dataTablesChecker, 2, "data.core.db"); // create the table p - data.core.db
                    CreateDBTable(dataTablesChecker, 3, "data.core.db"); // create the table p - data.core.db
                    CreateDBTable(dataTablesChecker, 8, "data.core.db"); // create the table p - data.core.db
                    return true;
            }
        }

        /// <summary>
        /// Makes sure all four files exist and hold their tables, in the order core,
        /// configurations, tasks, keys. It returns true once every step has run. CreateDBTable
        /// catches its own errors, so a failed table is logged there and still yields true here;
        /// false comes only from errors such as file creation failing.
        /// </summary>
        static public bool CreateDB(List<String[]> CreateTableSql)
        {
            try
            {
                // db data.core.db
                if (!File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.core.db")))
                {// if not exist make the db file
                    // Creating the file here, before any connection, means ConnectionString finds
                    // it; the CreateDBTables call that follows then adds whatever tables are
                    // missing, which also repairs an existing file that lacks some.
                    System.Data.SQLite.SQLiteConnection.CreateFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.core.db"));
                    logger.Info("Db data.core.db file was created successfully");
                }

                //if does not exist make tables
                CreateDBTables("data.core.db");//p

                // Same pattern for the configuration trail file: create it if absent, then add any
                // missing table.
                if (!File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.trail.configurations.db")))
                {// if not exist make the db file
                    System.Data.SQLite.SQLiteConnection.CreateFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.trail.configurations.db"));
                    logger.Info("Db data.trail.configurations.db file was created successfully");
                }

                CreateDBTables("data.trail.configurations.db");

                //db data.trail.tasks.db
                if (!File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.trail.tasks.db")))
                {// if not exist make the db file
                    System.Data.SQLite.SQLiteConnection.CreateFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.trail.tasks.db"));
                    logger.Info("Db data.trail.tasks.db file was created successfully");
                }
                CreateDBTables("data.trail.tasks.db");// if does not exist make tables

                //db data.keys.db
                if (!File.Exists(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.keys.db")))
                {// if not exist make the db file
                    System.Data.SQLite.SQLiteConnection.CreateFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.keys.db"));
                    logger.Info("Db data.keys.db file was created successfully");
                }
                CreateDBTables("data.keys.db");// if does not exist make tables
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Create db fails failed");
            }

            return false;
        }

        /// <summary>
        /// Runs the existence query at TableIndex and, only when it returns no row, the matching
        /// CREATE statement. Example: for position 3 on data.core.db, the query returns the row
        /// named task_running_state if that table exists, so nothing happens; otherwise the table
        /// is created. Both statements share one transaction, so repeated calls are harmless. The
        /// result is true on success and false after logging an error.
        /// </summary>
        static public bool CreateDBTable(List<String[]> CreateTableSql, int TableIndex, string DbFile)
        {// this is extreme flexibility

            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(CreateTableSql[TableIndex][0], connection))
                        {
                            using (var rdr = cmd.ExecuteReader())
                            {
                                // The sqlite_master query returns a row only when the table
                                // already exists.
                                if (!rdr.Read())
                                {
                                    using (SQLiteCommand cmd2 = new SQLiteCommand(CreateTableSql[TableIndex][1], connection))
                                    {
                                        cmd2.ExecuteNonQuery();
                                    }
                                    logger.Info("Create db was successful - " + CreateTableSql[TableIndex][1]);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Create db table has failed");
            }

            return false;
        }

        /// <summary>
        /// Returns column 1 of the row whose uuid matches, as a string, or null when no row matches
        /// or the read fails. Callers pass this null on to StringUpdate as "no row yet", which
        /// makes it insert instead of update. uuid is UNIQUE, so the loop sees at most one row.
        /// </summary>
        private static string StringByUuid(string Uuid, string Table, string DbFile = "data.core.db")
        {
            string res = null;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        // Table comes from the class constants while the uuid is bound as a
                        // parameter; "@uuid = uuid" matches the same rows as "uuid = @uuid".
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " WHERE @uuid = uuid", connection))
                        {
                            // A null uuid becomes an empty string, so it matches only a row stored
                            // with an empty uuid.
                            cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    res = rdr.GetString(1);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get data from db failed");
            }
            return res;
        }

        /// <summary>
        /// Returns the integer at ResultFieldPosition in the matching row: 1 for state or
        /// run_count, 2 for pid. With no row, or on a read error, it returns 0, the same as a
        /// stored 0. IntAddUpdate uses this 0 to mean "no row yet".
        /// </summary>
        private static int IntByUuid(string Uuid, string Table, int ResultFieldPosition, string DbFile = "data.core.db")
        {
            int res = 0;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " WHERE @uuid = uuid", connection))
                        {
                            cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    res = rdr.GetInt32(ResultFieldPosition);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get data from db failed");
            }
            return res;
        }

        /// <summary>
        /// Returns the 64-bit value at ResultFieldPosition, or null when no row matches or the read
        /// fails. The nullable result lets LongUpdate tell a missing row apart from a stored value.
        /// </summary>
        private static long? LongByUuid(string Uuid, string Table, int ResultFieldPosition, string DbFile = "data.core.db")
        {
            long? res = null;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " WHERE @uuid = uuid", connection))
                        {
                            cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    res = rdr.GetInt64(ResultFieldPosition);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get data from db failed");
            }
            return res;
        }

        /// <summary>
        /// Writes Value into Column for Uuid. Data is the value the caller read beforehand: null
        /// leads to an INSERT, anything else, even an empty string, to an UPDATE. With DateTimeNow
        /// true, executed and utc_offset are written as well, which the NOT NULL columns of
        /// key_password need on insert. The result is true on commit and false after logging an
        /// error.
        /// </summary>
        private static bool StringUpdate(string Uuid, string Value, string Data, string Table, string Column, bool DateTimeNow = false, string DbFile = "data.core.db")
        {
            try
            {
                DateTime dt = DateTime.Now;
                // Seventeen digits, year through milliseconds, so the text sorts the same way as
                // the time and fits in a long.
                string Now = dt.ToString("yyyyMMddHHmmssfff");
                TimeZoneInfo tzi = TimeZoneInfo.Local;
                double utcOffset = tzi.BaseUtcOffset.TotalHours;
                bool isDaylightSavings = tzi.IsDaylightSavingTime(dt);
                // Takes the zone's base offset and adds one hour when dt falls in daylight saving
                // time. Example: a base of -5.0 during daylight saving gives -4.0; a base of +1.0
                // outside it stays 1.0.
                double utcZone = isDaylightSavings ? utcOffset + 1 : utcOffset;

                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        if (Data == null)
                        {
                            var cmdInsertString = "INSERT INTO " + Table + " (uuid , " + Column + ") VALUES(@uuid,@value)";
                            if (DateTimeNow)
                            {
                                // executed and utc_offset go into the SQL as quoted literals;
                                // SQLite's INT and REAL column affinity stores numeric-looking
                                // text as numbers, which is why GetPasswordLastUpdate can read
                                // executed with GetInt64.
                                cmdInsertString = "INSERT INTO " + Table + " (uuid , " + Column + ", executed, utc_offset) VALUES(@uuid,@value,'" + Now + "','" + utcZone.ToString() + "')";
                            }
                            using (SQLiteCommand cmd = new SQLiteCommand(cmdInsertString, connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                // A null Value is stored as an empty string, so a later read
                                // returns "" and the next update takes the UPDATE path.
                                cmd.Parameters.AddWithValue("@value", Value ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            var cmdUpdateString = "UPDATE " + Table + " SET " + Column + " = @value WHERE @uuid = uuid";
                            if (DateTimeNow)
                            {
                                cmdUpdateString = "UPDATE " + Table + " SET " + Column + " = @value, executed = '" + Now + "' , utc_offset = '" + utcZone.ToString() + "' WHERE @uuid = uuid";
                            }
                            using (SQLiteCommand cmd = new SQLiteCommand(cmdUpdateString, connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.Parameters.AddWithValue("@value", Value ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Update data in db failed");
            }
            return false;
        }

        /// <summary>
        /// Sets the state column and records the current process id as pid. It checks for an
        /// existing row itself, inside the same transaction, instead of relying on a value the
        /// caller read. The pid lets GetTaskPid and the running list report which process last set
        /// the state.
        /// </summary>
        private static bool RunningStateUpdate(string Uuid, int Value, string Table, string Column, string DbFile = "data.core.db")
        {
            bool exists = false;
            int Pid = Process.GetCurrentProcess().Id;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " WHERE @uuid = uuid", connection))
                        {
                            cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                            using (var rdr = cmd.ExecuteReader())
                            {
                                if (rdr.Read())
                                {
                                    exists = true;
                                }
                                rdr.Close();
                            }
                        }
                        if (!exists)
                        {
                            // No row yet: state and pid go in as literals, the uuid as a
                            // parameter.
                            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + Table + " (uuid , " + Column + " , pid) VALUES(@uuid,'" + Value.ToString() + "', '" + Pid.ToString() + "')", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        if (exists)
                        {
                            // A row exists: overwrite both state and pid, so the latest writer
                            // becomes the recorded owner.
                            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE " + Table + " SET " + Column + " = '" + Value.ToString() + "', pid = '" + Pid.ToString() + "' WHERE @uuid = uuid", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Update data in db failed");
            }
            return false;
        }

        /// <summary>
        /// Increments a counter. Value is the current count read by the caller through IntByUuid,
        /// where 0 means no row. Example: a count of 0 inserts a row holding 1; a count of 4
        /// updates the row to 5. Data is not read.
        /// </summary>
        private static bool IntAddUpdate(string Uuid, int Value, string Data, string Table, string Column, string DbFile = "data.core.db")
        {
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        if (Value == 0)
                        {
                            Value++;
                            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + Table + "(uuid, " + Column + ") VALUES(@uuid, '" + Value.ToString() + "')", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            Value++;
                            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE " + Table + " SET " + Column + " = " + Value.ToString() + " WHERE @uuid = uuid", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Update data in db failed");
            }
            return false;
        }

        /// <summary>
        /// Writes a 64-bit value: Data null, meaning the caller found no row, gives an INSERT;
        /// otherwise the existing row is overwritten with Value.
        /// </summary>
        private static bool LongUpdate(string Uuid, long Value, long? Data, string Table, string Column, string DbFile = "data.core.db")
        {
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        if (Data == null)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + Table + " (uuid , " + Column + ") VALUES(@uuid,'" + Value.ToString() + "')", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE " + Table + " SET " + Column + " = '" + Value.ToString() + "' WHERE @uuid = uuid", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", Uuid ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Update data in db failed");
            }
            return false;
        }

        /// <summary>
        /// 0 for a task that has never been counted.
        /// </summary>
        public static int GetTaskRunCount(string TaskUuid)
        {
            return IntByUuid(TaskUuid, TaskRunCount, 1);
        }

        /// <summary>
        /// Reads the current count and passes it to IntAddUpdate, which inserts 1 or stores count +
        /// 1. The read and the write use separate connections and transactions.
        /// </summary>
        public static bool UpdateTaskRunCount(string TaskUuid)
        {            
            return IntAddUpdate(TaskUuid, GetTaskRunCount(TaskUuid), null, TaskRunCount, cRunCount);            
        }

        /// <summary>
        /// null when no last run has been stored for the task.
        /// </summary>
        public static long? GetTaskLastRun(string TaskUuid)
        {
            return LongByUuid(TaskUuid, TaskLastRun, 1);
        }

        /// <summary>
        /// Arguments are evaluated left to right: the Model.LastRunDateTime text is parsed first,
        /// and long.Parse sits outside any try here, so text that is not a valid long throws out of
        /// this method. The current value is then read so LongUpdate can choose between insert and
        /// update.
        /// </summary>
        public static bool UpdateTaskLastRun(string TaskUuid, DateTime LastRun)
        {
            return LongUpdate(TaskUuid, long.Parse(Model.LastRunDateTime(LastRun)), GetTaskLastRun(TaskUuid), TaskLastRun, cLastRun);
        }

        /// <summary>
        /// null when the parameter has no stored value.
        /// </summary>
        public static string GetParameterValue(string ParameterUuid)
        {
            return StringByUuid(ParameterUuid, ParameterValue);
        }

        /// <summary>
        /// The current value decides whether StringUpdate inserts or updates; an update never
        /// stamps executed, because parameter_value has no such column.
        /// </summary>
        public static bool UpdateParameterValue(string ParameterUuid, string Value)
        {
            return StringUpdate(ParameterUuid, Value, GetParameterValue(ParameterUuid), ParameterValue, cValue);
        }

        /// <summary>
        /// 0 when no row exists, which covers every task right after the startup cleanup.
        /// </summary>
        public static int GetTaskState (string TaskUuid)
        {
            return IntByUuid(TaskUuid, TaskState, 1);
        }

        /// <summary>
        /// Also records this process's id as the owner of the state.
        /// </summary>
        public static bool UpdateTaskState (string TaskUuid, int Value)
        {
            return RunningStateUpdate(TaskUuid, Value, TaskState, cState);
        }

        /// <summary>
        /// Column 2 of task_running_state; 0 when the task has no row.
        /// </summary>
        public static int GetTaskPid (string TaskUuid)
        {
            return IntByUuid(TaskUuid, TaskState, 2);
        }

        /// <summary>
        /// Reads from data.keys.db and returns the stored text as it is, or null when the key has
        /// no row.
        /// </summary>
        public static string GetKeyPassword(string KeyUuid)
        {
            return StringByUuid(KeyUuid, KeyPassword, "data.keys.db");
        }

        /// <summary>
        /// Column 2 of key_password is executed, the yyyyMMddHHmmssfff time of the last write made
        /// by UpdateKeyPassword.
        /// </summary>
        public static long? GetPasswordLastUpdate(string KeyUuid)
        {
            return LongByUuid(KeyUuid, KeyPassword, 2, "data.keys.db");
        }

        /// <summary>
        /// DateTimeNow is true so each write also stamps executed and utc_offset, as the table
        /// requires on insert.
        /// </summary>
        public static bool UpdateKeyPassword(string KeyUuid, string Password)
        {
            return StringUpdate(KeyUuid, Password, GetKeyPassword(KeyUuid), KeyPassword, cPassword, true, "data.keys.db");
        }

        /// <summary>
        /// Reads the first pid in instance_designer and, only when the table is empty, inserts the
        /// current process. The result is true when this call registered the process and false when
        /// a row already existed, even one for this same process, or when the insert failed.
        /// </summary>
        public static bool CheckIfInstanceIsInDesignerMode()
        {
            return DesignerModePid(DesignerModePidIfExists(InstanceDesignerMode), InstanceDesignerMode);
        }

        /// <summary>
        /// Returns (task uuid, pid) for every row whose state is not 0. On error the error is
        /// logged and the rows read so far are returned, which may be an empty list.
        /// </summary>
        public static List<KeyValuePair<string, int>> GetTaskStateIsRunningGlobalList(string DbFile = "data.core.db")
        {
            var Table = TaskState;
            var queryResult = new List<KeyValuePair<string, int>>();
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table, connection))
                        {
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    // Any non-zero state counts as running; 0 rows remain after a
                                    // task state is set back to 0.
                                    if (rdr.GetInt16(1) != 0)
                                    {
                                        queryResult.Add(new KeyValuePair<string, int>(rdr.GetString(0), rdr.GetInt32(2)));
                                    }
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get " + Table + " list from db failed");
            }

            return queryResult;
        }

        /// <summary>
        /// Returns every stored parameter as uuid → value. uuid is UNIQUE, so Dictionary.Add meets
        /// no duplicate key. On error, whatever was read before the failure is returned.
        /// </summary>
        public static Dictionary<string,string> GetParameterValueList (string DbFile = "data.core.db")
        {
            var Table = ParameterValue;
            var queryResult = new Dictionary<string, string>();
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table, connection))
                        {
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    queryResult.Add(rdr.GetString(0), rdr.GetString(1));
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get " + Table + " list from db failed");
            }
            logger.Info("Get " + Table + " list from db was successful");
            return queryResult;
        }

        /// <summary>
        /// LIMIT 1 means at most one row is read; column 0 is pid. The result is null when the
        /// table is empty or the read fails.
        /// </summary>
        private static int? DesignerModePidIfExists(string Table, string DbFile = "data.core.db")
        {
            int? res = null;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " LIMIT 1", connection))
                        {
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    res = rdr.GetInt32(0);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get data from db failed");
            }
            return res;
        }

        /// <summary>
        /// Data is the pid found by DesignerModePidIfExists. When it is not null, the method
        /// returns false without touching the database.
        /// </summary>
        private static bool DesignerModePid (int? Data, string Table, string DbFile = "data.core.db")
        { //Insert the current pid only when no record exists
            try
            {
                if (Data == null)
                {
                    int Pid = Process.GetCurrentProcess().Id;

                    DateTime dt = DateTime.Now;
                    // start is stored as the same 17-digit yyyyMMddHHmmssfff number used for the
                    // other timestamps.
                    long Now = long.Parse(dt.ToString("yyyyMMddHHmmssfff"));
                    TimeZoneInfo tzi = TimeZoneInfo.Local;
                    double utcOffset = tzi.BaseUtcOffset.TotalHours;
                    bool isDaylightSavings = tzi.IsDaylightSavingTime(dt);
                    double utcZone = isDaylightSavings ? utcOffset + 1 : utcOffset;

                    using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                    {
                        connection.Open();
                        using (SQLiteTransaction transaction = connection.BeginTransaction())
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand ("INSERT INTO " + Table + " (pid , start , utc_offset) VALUES('" + Pid.ToString() +"','" + Now.ToString() + "', '" + utcZone.ToString() + "')", connection))
                            {
                                cmd.ExecuteNonQuery();
                            }
                            transaction.Commit();
                        }
                        connection.Close();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Insert data in db failed");
            }

            return false;
        }

        /// <summary>
        /// Deletes every row of task_running_state, after which GetTaskState returns 0 for all
        /// tasks and the running list is empty. A failure is logged at Info level without the
        /// exception and gives false.
        /// </summary>
        public static bool CleanUpTaskStateIsRunningList(string DbFile= "data.core.db")
        {
            var Table = TaskState;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + Table, connection))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    logger.Info("Clean " + Table + " in db was successful");
                    return true;
                }
            }
            catch (Exception)
            {
                logger.Info("Clean " + Table + " in db has failed");
            }
            return false;
        }

        /// <summary>
        /// Empties instance_designer, so the next call to CheckIfInstanceIsInDesignerMode registers
        /// its process and returns true.
        /// </summary>
        public static bool CleanUpInstanceDesignerModeList(string DbFile = "data.core.db")
        {
            var Table = InstanceDesignerMode;
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString(DbFile)))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + Table, connection))
                        {
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    logger.Info("Clean " + Table + " in db was successful");
                    return true;
                }
            }
            catch (Exception)
            {
                logger.Info("Clean " + Table + " in db has failed");
            }
            return false;
        }

        /// <summary>
        /// Records the start of a run across two files. It reads the task's current run count from
        /// data.core.db, then inserts the task_trail row and the task_trail_data row in
        /// data.trail.tasks.db within one transaction. The run count stored is whatever is in
        /// task_run_count at this moment, 0 when the task has no row. The result is true on commit
        /// and false after logging any error.
        /// </summary>
        public static bool InsertTaskTrail(string InstanceUuid, string TaskUuid, string AccountUuid, long Start, int RunningMode, string IdKey, List<Script.Parameters> Parameters)
        {
            try
            {
                // Parameters are stored as indented JSON with non-ASCII characters left unescaped,
                // via UnicodeOption.
                string parameters = System.Text.Json.JsonSerializer.Serialize(Parameters, UnicodeOption).ToString();
                int Pid = Process.GetCurrentProcess().Id;

                // Start must be a 17-digit yyyyMMddHHmmssfff number; anything else makes
                // ParseExact throw, which is caught and returns false before anything is written.
                DateTime time = DateTime.ParseExact(Start.ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture);
                TimeZoneInfo tzi = TimeZoneInfo.Local;
                double utcOffset = tzi.BaseUtcOffset.TotalHours;
                bool isDaylightSavings = tzi.IsDaylightSavingTime(time);
                // The offset is worked out for the run's start time, not the current time, so a
                // run that began before a daylight-saving change keeps the offset it started with.
                double utcZone = isDaylightSavings ? utcOffset + 1 : utcOffset;

                int runCount = 0;

                using (var connection = new SQLiteConnection(ConnectionString("data.core.db")))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        // Reads task_run_count directly on this connection; runCount stays 0 when
                        // no row exists.
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM task_run_count WHERE @uuid = uuid", connection))
                        {
                            cmd.Parameters.AddWithValue("@uuid", TaskUuid ?? "");
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    runCount = rdr.GetInt32(1);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }

                using (var connection = new SQLiteConnection(ConnectionString("data.trail.tasks.db")))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        // uuid_instance is UNIQUE, so reusing an instance uuid makes this INSERT
                        // throw. The transaction is then disposed without Commit, so neither row
                        // is kept and the method returns false.
                        using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO task_trail (uuid_instance , uuid_task , uuid_account, start, state, pid, utc_offset, run_count ) VALUES(@instance,@task, @account, '" + Start.ToString() + "', '" + RunningMode.ToString() + "', '" + Pid.ToString() + "', '" + utcZone.ToString() + "', '" + runCount.ToString() + "')", connection))
                        {
                            cmd.Parameters.AddWithValue("@instance", InstanceUuid ?? "");
                            cmd.Parameters.AddWithValue("@task", TaskUuid ?? "");
                            cmd.Parameters.AddWithValue("@account", AccountUuid ?? "");
                            cmd.ExecuteNonQuery();
                        }
                        using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO task_trail_data (uuid_instance , parameters , idkey) VALUES(@instance,@parameters, @idkey)", connection))
                        {
                            cmd.Parameters.AddWithValue("@instance", InstanceUuid ?? "");
                            cmd.Parameters.AddWithValue("@parameters", parameters ?? "");
                            cmd.Parameters.AddWithValue("@idkey", IdKey ?? "");
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Insert data in db failed");
            }

            return false;
        }

        /// <summary>
        /// Fills the end time, duration, finish state and step and error counts of an existing
        /// trail row. When no row matches the instance uuid, nothing changes and the method still
        /// returns true.
        /// </summary>
        public static bool UpdateTaskTrail(string InstanceUuid, long End, long Duration, int FinishState, int Steps, int Errors)
        {
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString("data.trail.tasks.db")))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("UPDATE task_trail SET end = '" + End.ToString() + "', task_duration_in_milliseconds = '" + Duration.ToString() + "', state_finish = '" + FinishState.ToString() + "', steps = '" + Steps.ToString() + "', errors = '" + Errors.ToString() + "' WHERE @instance = uuid_instance", connection))
                        {
                            cmd.Parameters.AddWithValue("@instance", InstanceUuid ?? "");
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Update data in db failed");
            }
            return false;
        }

        /// <summary>
        /// Query is pasted between the table name and LIMIT, for example a WHERE or ORDER BY
        /// clause; an empty Query leaves a plain SELECT with a LIMIT. In SQLite a negative Limit
        /// means no upper bound. On error, the rows read so far are returned.
        /// </summary>
        public static List<Trail> GetTaskTrailList(int Limit, string Query = "")
        {
            var Table = TaskTrail;
            var queryResult = new List<Trail>();
            try
            {
                using (var connection = new SQLiteConnection(ConnectionString("data.trail.tasks.db")))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM " + Table + " " + Query+ " LIMIT " + Limit.ToString(), connection))
                        {
                            using (var rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    var trail = new Trail();
                                    trail.InstanceUuid = rdr.GetString(0);
                                    trail.TaskUuid = rdr.GetString(1);
                                    trail.AccountUuid = rdr.GetString(2);
                                    // Columns 3–7 stay NULL until UpdateTaskTrail runs (start only
                                    // if it was never written), so each is checked before it is
                                    // read.
                                    if (!rdr.IsDBNull(3)) { trail.Start = rdr.GetInt64(3); }
                                    if (!rdr.IsDBNull(4)) { trail.End = rdr.GetInt64(4); }
                                    if (!rdr.IsDBNull(5)) { trail.Duration = rdr.GetInt64(5); }
                                    if (!rdr.IsDBNull(6)) { trail.Steps = rdr.GetInt32(6); }
                                    if (!rdr.IsDBNull(7)) { trail.Errors = rdr.GetInt32(7); }
                                    // Columns 8–12 are read without null checks: state_finish
                                    // defaults to 0, and InsertTaskTrail always writes run_count,
                                    // state, utc_offset and pid.
                                    trail.FinishState = rdr.GetInt32(8);
                                    trail.RunCount = rdr.GetInt32(9);
                                    trail.RunningMode = rdr.GetInt32(10);
                                    trail.UtcOffset = rdr.GetDouble(11);
                                    trail.Pid = rdr.GetInt32(12);
                                    queryResult.Add(trail);
                                }
                                rdr.Close();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                }
                logger.Info("Get " + Table + " list from db was successful");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get " + Table + " list from db failed");
            }

            return queryResult;
        }

        /// <summary>
        /// Writes one config_trail row per entry, all within one transaction, so either every row
        /// is kept or none is. Every row shares the same executed timestamp, UTC offset and pid. An
        /// empty list commits nothing and returns true.
        /// </summary>
        public static bool InsertConfigTrail(List<Trail.Config> ConfigTrails)
        {
            try
            {
                int Pid = Process.GetCurrentProcess().Id;

                DateTime dt = DateTime.Now;
                long Now = long.Parse(dt.ToString("yyyyMMddHHmmssfff"));
                TimeZoneInfo tzi = TimeZoneInfo.Local;
                double utcOffset = tzi.BaseUtcOffset.TotalHours;
                bool isDaylightSavings = tzi.IsDaylightSavingTime(dt);
                double utcZone = isDaylightSavings ? utcOffset + 1 : utcOffset;
                
                using (var connection = new SQLiteConnection(ConnectionString("data.trail.configurations.db")))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        foreach (var configTrail in ConfigTrails)
                        {
                            // Each entry's ResultCollection is stored as JSON in the result
                            // column, using the shared UnicodeOption.
                            string resultString = System.Text.Json.JsonSerializer.Serialize(configTrail.ResultCollection, UnicodeOption).ToString();
                            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO config_trail (action , executed , utc_offset, uuid, uuid_type, pid, result) VALUES('" + configTrail.Action.ToString() + "','" + Now.ToString() + "', '" + utcZone.ToString() + "', @uuid, '" + configTrail.UuidType.ToString() + "', '" + Pid.ToString() + "', @result)", connection))
                            {
                                cmd.Parameters.AddWithValue("@uuid", configTrail.Uuid ?? "");
                                cmd.Parameters.AddWithValue("@result", resultString ?? "");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Insert data in db failed");
            }

            return false;
        }
    }
}
