/*
 * Background tasks are started with mono Scripty.exe and a task uuid, and the app itself without
 * arguments; the results are then read from stream files, trails and logs. BackgroundRuns builds
 * tasks with variables, keys and follow-ups, then starts three of them in parallel processes.
 * Instances starts two apps on one fresh data folder and checks which one holds designer mode.
 * Every test class shares the static store set up by Given and changes global state such as the
 * licence and designer mode, so parallel test runs are turned off.
 */
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scripty.Tests
{
    /// <summary>
    /// Three tasks started at once as the program starts them: mono Scripty.exe taskUuid
    /// </summary>
    public class BackgroundRuns
    {
        /// <summary>
        /// The script writes to host, warning and output, and it writes an error only when name is
        /// 'fail'.
        /// </summary>
        const string PowerShellScript = "param($name, $secret)\nWrite-Host \"Hello $name\"\nWrite-Host \"Secret $secret\"\nWrite-Warning \"Careful $name\"\n\"Output $name\"\nif ($name -eq 'fail') { Write-Error \"Failed $name\" }\n";
        public string Succeeding, FollowUp, Failing, FailingFollowUp, Broken;

        public BackgroundRuns()
        {
            Given.App();
            Assert.Equal("true", Settings.Edit("powershellWarning", "true"));

            Succeeding = Given.Task("Powershell", PowerShellScript, out string Account);
            Given.Variable(Succeeding, Account, "name", "World");
            Given.Key(Succeeding, Account, "secret", "p4ss");
            FollowUp = Model.Accounts.Tasks.AddCSharp("Follow-up", Account);
            File.WriteAllText(Model.Accounts.Tasks.ByUuid(FollowUp).Path, "Console.WriteLine(\"param \" + param[\"who\"]);\nConsole.WriteLine(\"key \" + key[\"token\"]);\nConsole.WriteLine(\"keys \" + string.Join(\",\", key.Keys));\nawait System.Threading.Tasks.Task.Delay(1000);\nConsole.WriteLine(\"after await\");\n");
            Given.Variable(FollowUp, Account, "who", "Ada");
            Given.Key(FollowUp, Account, "token", "k3y");
            Given.Key(FollowUp, Account, "stale", "old");
            // The disabled "stale" key must not reach the follow-up: the script prints key.Keys,
            // and the test expects just "token".
            Keys.Disable(Keys.All().Single(k => k.Name == "stale").Uuid);
            // The follow-up relation is a parameter named "account/followUp" of type followed on
            // the preceding task.
            Model.Accounts.Tasks.Parameters.Add(Account + "/" + FollowUp, Succeeding, Account, Model.propertiesValue_followed);

            Failing = Given.Task("Powershell", PowerShellScript, out string FailingAccount);
            Given.Variable(Failing, FailingAccount, "name", "fail");
            FailingFollowUp = Model.Accounts.Tasks.AddCSharp("Not run", FailingAccount);
            Model.Accounts.Tasks.Parameters.Add(FailingAccount + "/" + FailingFollowUp, Failing, FailingAccount, Model.propertiesValue_followed);

            // undefinedName does not compile, so this task yields the CS0103 compiler error.
            Broken = Given.Task("C#", "Console.WriteLine(undefinedName);", out _);
        }

        [Fact]
        public void TasksRunHeadlessWithVariablesKeysAndFollowUps()
        {
            // The properties are saved once here, so the three parallel runs pass Save=false and
            // none of them writes them again.
            Model.SaveInternalPropertiesToDisc();
            var Runs = new[] { Succeeding, Failing, Broken }.Select(Uuid => Task.Run(() => Given.RunInBackground(Uuid, false))).ToArray();
            // Each process exits with 0, including the failing and broken runs; failure shows only
            // in streams and trails.
            Assert.All(Runs, Run => Assert.Equal(0, Run.Result));

            // PowerShell: Write-Host lines as INFO, the warning, the variable and the key's password through param()
            string Stream = Given.StreamFile(Succeeding);
            Assert.Matches(@"\|INFO\|\d{17}\|Hello World", Stream);
            Assert.Matches(@"\|INFO\|\d{17}\|Secret p4ss", Stream);
            Assert.Matches(@"\|WARNING\|\d{17}\|Careful World", Stream);
            // Pipeline output is logged as INFO as well, not under a separate level.
            Assert.Matches(@"\|INFO\|\d{17}\|Output World", Stream);
            Assert.Equal((int)Runner.FinishState.Successful, Given.LastTrail(Succeeding).FinishState);
            Assert.True(Given.LastTrail(Succeeding).Duration > 0);

            // Its follow-up, a C# task, ran after it with its own variable and key
            Assert.Matches(@"\|INFO\|\d{17}\|param Ada", Given.StreamFile(FollowUp));
            Assert.Matches(@"\|INFO\|\d{17}\|key k3y", Given.StreamFile(FollowUp));
            // The newline right after "token" rules out a second key in the list.
            Assert.Matches(@"\|INFO\|\d{17}\|keys token\r?\n", Given.StreamFile(FollowUp));
            // DONE has to follow the line after the one-second await, so the run waits for the
            // awaited code to finish.
            Assert.Matches(@"\|INFO\|\d{17}\|after await\r?\n.*\|DONE\|", Given.StreamFile(FollowUp));
            Assert.Equal((int)Runner.FinishState.Successful, Given.LastTrail(FollowUp).FinishState);

            // Write-Error: an ERROR line, a runtime error, and no follow-up
            Assert.Matches(@"\|ERROR\|\d{17}\|.*Failed fail", Given.StreamFile(Failing));
            Assert.Equal((int)Runner.FinishState.ErrorInRuntime, Given.LastTrail(Failing).FinishState);
            // A runtime error stops the chain: the follow-up has no trail at all.
            Assert.Null(Given.LastTrail(FailingFollowUp));

            // C# that does not compile: its compiler errors and the script-error state
            Assert.Matches(@"\|ERRORINSCRIPT\|\d{17}\|.*CS0103", Given.StreamFile(Broken));
            Assert.Equal((int)Runner.FinishState.ErrorInScript, Given.LastTrail(Broken).FinishState);
        }

        [Fact]
        public void UnknownTaskEndsTheProcessWithoutARun()
        {
            string Unknown = Guid.NewGuid().ToString();
            // An unknown uuid still ends with exit code 0 and leaves no trail.
            Assert.Equal(0, Given.RunInBackground(Unknown));
            Assert.Null(Given.LastTrail(Unknown));
        }
    }

    /// <summary>
    /// The app started twice on one fresh data folder, as ./start twice
    /// </summary>
    public class Instances
    {
        static System.Diagnostics.Process Start(string Config)
        {
            // With no arguments the app starts in the foreground; XDG_CONFIG_HOME puts its data
            // and logs under Config/Scripty.
            var Start = new System.Diagnostics.ProcessStartInfo("mono", "Scripty.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            Start.EnvironmentVariables["XDG_CONFIG_HOME"] = Config;
            return System.Diagnostics.Process.Start(Start);
        }

        /// <summary>
        /// The log line in which the instance tells its designer mode, once it has written it
        /// </summary>
        static string DesignerMode(string Config, int Pid)
        {
            string Log = Path.Combine(Config, "Scripty", "log");
            string File = Directory.Exists(Log) ? Directory.GetFiles(Log, "*_" + Pid + "_Scripty_App.log").FirstOrDefault() : null;
            // Only the text after the last '|' of each line is checked, and null is returned until
            // the log file or the line exists.
            return File == null ? null : System.IO.File.ReadAllLines(File).Select(l => l.Split('|').Last()).FirstOrDefault(l => l.StartsWith("Designer mode is"));
        }

        [Fact]
        public void ASecondStartLeavesDesignerModeToTheFirst()
        {
            string Config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            System.Diagnostics.Process First = Start(Config), Second = null;
            try
            {
                // The second start waits until the first has logged its mode, so the first one
                // claims designer mode.
                Assert.True(SpinWait.SpinUntil(() => DesignerMode(Config, First.Id) != null, 60000));
                Second = Start(Config);
                Assert.True(SpinWait.SpinUntil(() => DesignerMode(Config, Second.Id) != null, 60000));
                Assert.Equal("Designer mode is False", DesignerMode(Config, Second.Id));
                using (var Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(Config, "Scripty", "data", "data.core.db") + "; Version=3;"))
                using (var Pids = new System.Data.SQLite.SQLiteCommand("SELECT pid FROM instance_designer", Connection))
                {
                    Connection.Open();
                    // The first pid read from instance_designer must be the first instance's pid.
                    Assert.Equal((long)First.Id, Convert.ToInt64(Pids.ExecuteScalar()));
                }
            }
            finally
            {
                First.Kill();
                // Second is null if the test failed before starting it.
                Second?.Kill();
            }
        }
    }
}
