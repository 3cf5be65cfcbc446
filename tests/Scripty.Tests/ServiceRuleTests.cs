/*
 * Tests of the app's rules for keys, settings, stream lines, task trails, accounts and tasks, run
 * against the shared store that Given starts in designer mode. Because that store is shared, tests
 * make their own accounts, tasks or keys under new names or uuids, compare trail counts before and
 * after, and put back any setting they change. Helpers in Given and the app's static models supply
 * all the state, so the tests pass nothing between each other.
 */
namespace Scripty.Tests
{
    public class KeyRules
    {
        [Fact]
        public void StatusMovesActiveInactiveDeletedOnly()
        {
            // A new key starts Active, and from Active both Delete and Enable fail, so deleting
            // needs a Disable first.
            Given.App();
            string Key = Keys.Add("Rule key");
            Assert.True(Keys.Exists(Key, Model.StatusSelection.Active));
            Assert.False(Keys.Delete(Key));
            Assert.False(Keys.Enable(Key));

            Assert.True(Keys.Disable(Key));
            // Once the key is disabled, ByUuid is expected to give no name, while a lookup with
            // the Inactive selection still finds it.
            Assert.Null(Keys.ByUuid(Key).Name);
            Assert.Equal("Rule key", Keys.GetKeyName(Key, Model.StatusSelection.Inactive));
            Assert.Contains(Keys.All(Model.StatusSelection.Inactive), k => k.Uuid == Key);
            Assert.DoesNotContain(Keys.All(Model.StatusSelection.Active), k => k.Uuid == Key);

            // Deleted is final: Enable fails afterwards, yet the All selection still counts the
            // deleted key.
            Assert.True(Keys.Delete(Key));
            Assert.False(Keys.Enable(Key));
            Assert.True(Keys.Exists(Key, Model.StatusSelection.Deleted));
            Assert.True(Keys.Exists(Key, Model.StatusSelection.All));
        }

        [Fact]
        public void PasswordAndUseAreFoundByUuid()
        {
            // "Powershell" is not "C#", so Given.Task adds a PowerShell task.
            string Task = Given.Task("Powershell", "", out string Account);
            Given.Key(Task, Account, "Used key", "pw");
            // Given.Key returns no uuid, so the key is read back from the task's single key-type
            // parameter.
            string Key = Model.Accounts.Tasks.Children(Task).Single(p => p.Type == Model.propertiesValue_key).Key;
            Assert.Equal(new[] { Task }, Keys.UsedBy(Key));
            Assert.Equal("pw", Keys.Password(Key));
            // Seventeen digits is the yyyyMMddHHmmssfff timestamp form also used for trail times.
            Assert.Equal(17, Keys.LastPasswordChange(Key).ToString().Length);
            Assert.True(Keys.RememberName(Key, "Renamed"));
            Assert.Equal("Renamed", Keys.ByUuid(Key).Name);
        }
    }

    public class SettingRules
    {
        /// <summary>
        /// Each row gives a setting, a value Edit must refuse and one it must store; "#12345" fails
        /// where "#abc" passes, and "Dark" fails where "dark" passes.
        /// </summary>
        [Theory]
        [InlineData("powershellDebug", "maybe", "true")]
        [InlineData("maxVisibleStreamLinks", "abc", "150")]
        [InlineData("colorHighlight", "#12345", "#abc")]
        [InlineData("colorComposition", "Dark", "dark")]
        public void EditStoresOnlyAcceptedValues(string Setting, string Rejected, string Accepted)
        {
            Given.App();
            // Edit with only a name reads the value; with a value it returns what is stored
            // afterwards, so a refused value returns Before.
            string Before = Settings.Edit(Setting);
            Assert.Equal(Before, Settings.Edit(Setting, Rejected));
            Assert.Equal(Accepted, Settings.Edit(Setting, Accepted));
            Assert.Equal(Accepted, Settings.Edit(Setting));
            // Restoring the old value keeps other tests from seeing this edit.
            Settings.Edit(Setting, Before);
        }

        [Fact]
        public void UnknownSettingIsNull() => Assert.Null(Settings.Edit("noSuchSetting", "1"));
    }

    public class StreamRules
    {
        [Fact]
        public void LinesParseIntoFourFields()
        {
            Given.App();
            // The two-line text is built into one stream line and split back into instance, type,
            // timestamp and text, with the newline gone.
            string[] Link = Service.Stream.Print(Service.Stream.BuildContent("instance", Service.Stream.LinkType.Warning, "two\nlines"));
            Assert.Equal("instance", Link[0]);
            Assert.Equal(Service.Stream.LinkType.Warning, Service.Stream.GetLinkType(Link[1]));
            Assert.Matches(@"^\d{17}$", Link[2]);
            Assert.DoesNotContain("\n", Link[3]);
            // Only the first three separators split, so "a|b" stays whole in the text field; a
            // line with three fields gives null.
            Assert.Equal("a|b", Service.Stream.Print("instance|INFO|20260101000000000|a|b")[3]);
            Assert.Null(Service.Stream.Print("instance|INFO|20260101000000000"));
            Assert.Equal(Service.Stream.LinkType.Information, Service.Stream.GetLinkType("unknown"));
        }
    }

    public class TrailRules
    {
        /// <summary>
        /// Writes the start and finish rows for one run of the task under a fresh instance uuid,
        /// finishing one millisecond after it started.
        /// </summary>
        static void Run(string TaskUuid, Runner.TaskState Mode, Runner.FinishState Finish)
        {
            string Instance = Guid.NewGuid().ToString();
            long Now = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            Assert.True(Trail.TaskStarted(Instance, TaskUuid, "account", Now, (int)Mode, "idkey", new List<Service.Script.Parameters>()));
            Assert.True(Trail.TaskFinished(Instance, Now + 1, 1, (int)Finish, 1, 0));
        }

        [Fact]
        public void TodayQueriesSplitByModeAndFinishState()
        {
            Given.App();
            // Counts are taken first, since trails from other tests share the store, and then
            // compared by difference.
            int Foreground = Trail.GetTrailsTodayInForegroundCount(), Background = Trail.GetTrailsTodayInBackgroundCount();
            int ForegroundErrors = Trail.GetTrailsTodayWithErrorsInForegroundCount(), BackgroundErrors = Trail.GetTrailsTodayWithErrorsInBackgroundCount();
            string Good = Guid.NewGuid().ToString(), Bad = Guid.NewGuid().ToString();
            Run(Good, Runner.TaskState.RunningInForeground, Runner.FinishState.Successful);
            // The pause gives the second run a later start time, which the last assertion relies
            // on.
            Thread.Sleep(5);
            Run(Bad, Runner.TaskState.RunningInBackground, Runner.FinishState.ErrorInRuntime);

            Assert.Equal(Foreground + 1, Trail.GetTrailsTodayInForegroundCount());
            // The background count is expected to stay the same although a failed background run
            // was added, while the background error count rises by one.
            Assert.Equal(Background, Trail.GetTrailsTodayInBackgroundCount());
            Assert.Equal(ForegroundErrors, Trail.GetTrailsTodayWithErrorsInForegroundCount());
            Assert.Equal(BackgroundErrors + 1, Trail.GetTrailsTodayWithErrorsInBackgroundCount());
            Assert.Contains(Trail.GetTrailsToday(), t => t.TaskUuid == Good);
            Assert.Contains(Trail.GetTrailsTodayWithErrors(), t => t.TaskUuid == Bad);
            Assert.DoesNotContain(Trail.GetTrailsLast30DaysWithErrors(), t => t.TaskUuid == Good);
            Assert.Equal(Bad, Trail.GetLastTrails().Last().TaskUuid);
        }
    }
}

namespace Scripty.Tests
{
    public class AccountRules
    {
        [Fact]
        public void ExportImportRoundTripKeepsTasksParametersAndLinks()
        {
            // A followed parameter keys its target as "account/task"; with ranking sort, ranking
            // Second up puts it first.
            string First = Given.Task("Powershell", "param($who) Write-Host $who", out string Account);
            string Second = Model.Accounts.Tasks.AddCSharp("Second", Account);
            Given.Variable(First, Account, "who", "ignored");
            Model.Accounts.Tasks.Parameters.Add(Account + "/" + Second, First, Account, Model.propertiesValue_followed);
            Model.Accounts.SetChildSortingType(Account, Model.SortingType.Ranking);
            Assert.True(Model.Accounts.Tasks.RankUp(Second, Account));

            Exchange Exported = Model.Accounts.Export(Account, Model.ExportFileName("Round trip", 1));
            Assert.Equal(Exchange.FeedbackStatus.Good, Exported.Feedback);
            Exchange Imported = Model.Accounts.Import(Exported.Path);
            Assert.Equal(Exchange.FeedbackStatus.Good, Imported.Feedback);

            List<Model.Accounts.Tasks> Tasks = Model.Accounts.Children(Imported.TargetAccountUuid);
            // Import makes a new account, and the rank order comes through, so Second is listed
            // before the PowerShell task.
            Assert.Equal(new[] { "Second", "PowerShell task" }, Tasks.Select(t => t.Title));
            List<Model.Accounts.Tasks.Parameters> Parameters = Model.Accounts.Tasks.Children(Tasks[1].Uuid);
            Assert.Contains(Parameters, p => p.Type == Model.propertiesValue_variable && p.Key == "who");
            // The link is expected to be rewritten to the imported account and the imported task's
            // uuid.
            Assert.Contains(Parameters, p => p.Type == Model.propertiesValue_followed && p.Key == Imported.TargetAccountUuid + "/" + Tasks[0].Uuid);
            Assert.Equal("param($who) Write-Host $who", File.ReadAllText(Tasks[1].Path));
        }

        [Fact]
        public void OnlyInactiveAccountsAreDeleted()
        {
            Given.App();
            string Account = Model.Accounts.Add("Delete rule");
            // Like keys, an active account can't be deleted until it is disabled.
            Assert.False(Model.Accounts.Delete(Account));
            Assert.True(Model.Accounts.Disable(Account));
            Assert.True(Model.Accounts.Delete(Account));
            Assert.True(Model.Accounts.Exists(Account, Model.StatusSelection.Deleted));
        }
    }
}

namespace Scripty.Tests
{
    public class TaskRules
    {
        [Fact]
        public void RankUpAndDownStopAtTheEnds()
        {
            Given.Task("Powershell", "", out string Account);
            Model.Accounts.Tasks.AddPowerShell("Second", Account);
            List<Model.Accounts.Tasks> Tasks = Model.Accounts.Children(Account);
            // Ranking the first task up and the second down are both expected to return true.
            Assert.True(Model.Accounts.Tasks.RankUp(Tasks[0].Uuid, Account));
            Assert.True(Model.Accounts.Tasks.RankDown(Tasks[1].Uuid, Account));
            Model.Accounts.Tasks.Disable(Tasks[1].Uuid, Account);
            Assert.True(Model.Accounts.Tasks.RankDown(Tasks[0].Uuid, Account));
            // Across all tasks, the disabled one included, ranks are expected to stay "1" and "2".
            Assert.Equal(new[] { "1", "2" }, Model.Accounts.Children(Account, Model.StatusSelection.All).Select(t => t.Rank));
        }

        [Fact]
        public void CloneAndMoveStopWhenNoTaskIsCreated()
        {
            string Task = Given.Task("Powershell", "Write-Host 'x'", out string Account);
            Given.Variable(Task, Account, "name", "x");
            // "no account" names no account, so clone and move must both report Bad and leave no
            // configuration trail.
            foreach (Exchange Result in new[] { Model.Accounts.Tasks.Clone(Task, "no account"), Model.Accounts.Tasks.Move(Task, Account, "no account") })
            {
                Assert.Equal(Exchange.FeedbackStatus.Bad, Result.Feedback);
                Assert.Empty(Result.ConfigTrailList);
            }
        }
    }
}
