using System.Diagnostics;

namespace Scripty.Tests
{
    /// <summary>
    /// The app's store in the test process: started as the program starts it, in the foreground
    /// and in designer mode (XDG_CONFIG_HOME points at a fresh folder, see tests/run)
    /// </summary>
    static class Given
    {
        static Given()
        {
            Program.IsAppInForeground = true;
            Model.LoadProperties();
            Runner.CreateCollection();
        }

        public static void App() => Assert.True(Model.InstanceIsInDesignerMode);

        /// <summary>
        /// A new account with one task of the language, its script written; returns the task uuid
        /// </summary>
        public static string Task(string Language, string Script, out string AccountUuid)
        {
            App();
            AccountUuid = Model.Accounts.Add("Account " + Guid.NewGuid());
            string TaskUuid = Language == "C#" ? Model.Accounts.Tasks.AddCSharp("C# task", AccountUuid) : Model.Accounts.Tasks.AddPowerShell("PowerShell task", AccountUuid);
            File.WriteAllText(Model.Accounts.Tasks.ByUuid(TaskUuid).Path, Script);
            return TaskUuid;
        }

        public static void Variable(string TaskUuid, string AccountUuid, string Name, string Value)
        {
            Model.Accounts.Tasks.Parameters.RememberValue(Value, Model.Accounts.Tasks.Parameters.Add(Name, TaskUuid, AccountUuid, Model.propertiesValue_variable));
        }

        public static void Key(string TaskUuid, string AccountUuid, string Name, string Password)
        {
            string KeyUuid = Keys.Add(Name);
            Keys.RememberPassword(KeyUuid, Password);
            Model.Accounts.Tasks.Parameters.Add(KeyUuid, TaskUuid, AccountUuid, Model.propertiesValue_key);
        }

        /// <summary>
        /// Writes the properties as the save timer does, then runs the program's background start
        /// </summary>
        public static int RunInBackground(string TaskUuid, bool Save = true)
        {
            if (Save) Model.SaveInternalPropertiesToDisc();
            var Start = new ProcessStartInfo("mono", "Scripty.exe " + TaskUuid) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (Process Background = Process.Start(Start))
            {
                Assert.True(Background.WaitForExit(240000), "background run did not end");
                return Background.ExitCode;
            }
        }

        public static string StreamFile(string TaskUuid)
        {
            string File = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Work), TaskUuid);
            return System.IO.File.Exists(File) ? System.IO.File.ReadAllText(File) : "";
        }

        /// <summary>
        /// Rows of config_trail, the trail of property changes
        /// </summary>
        public static long ConfigTrails()
        {
            string File = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.trail.configurations.db");
            using (var Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + File + "; Version=3;"))
            using (var Count = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM config_trail", Connection))
            {
                Connection.Open();
                return (long)Count.ExecuteScalar();
            }
        }

        public static Trail LastTrail(string TaskUuid) => Data.GetTaskTrailList(100, "WHERE uuid_task == '" + TaskUuid + "'").LastOrDefault();
    }
}
