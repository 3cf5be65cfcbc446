/*
 * Drives the dashboard's WinForms views inside Gui.Run: it opens views with Gui.Open, finds
 * controls by name, clicks them, and checks the view, the web console's page and scripts, the
 * model and the database. Given creates PowerShell tasks with their account. Gui.Answer sets the
 * reply to dialogs, and Gui.Messages collects the ones shown. Checks on state that changes after a
 * run starts are asserted through Gui.Until.
 */
using System.Drawing;
using System.Windows.Forms;
using Scripty.Dashboard;

namespace Scripty.Tests
{
    public class TrailsView
    {
        /// <summary>
        /// Looked up again on each access, so the checks read whichever WebView2 the trails view
        /// holds at that moment.
        /// </summary>
        static Microsoft.Web.WebView2.WinForms.WebView2 Console => Gui.Find<Microsoft.Web.WebView2.WinForms.WebView2>(Views.viewTrails, "web_vTrails_output");

        [Fact]
        public void FiltersShowTheirRunsAndOpeningAgainShowsNewRuns() => Gui.Run(() =>
        {
            Gui.Open(Views.vType.Trails);
            Assert.Equal(Web.DOM(), Console.Page);
            // All filter buttons share one name, and the test depends on there being five in this
            // order; index 2 is the one whose script uses TodayWithErrors.
            Button[] Filters = Views.viewTrails.Controls.Find("btn_vTrails_filter", true).Cast<Button>().ToArray();
            Assert.Equal(5, Filters.Length);
            Filters[2].PerformClick();
            // With no matching runs, the last script is the AddTrails call for that filter with
            // the two empty-state texts.
            Assert.Equal(Web.AddTrails((int)DashboardTrailSelectionFilter.TodayWithErrors, new[] { "No runs found", "Runs of tasks show up here" }), Console.Scripts.Last());
            // The clicked filter takes the highlight colour while the others, such as index 0,
            // keep the main text colour.
            Assert.Equal(ColorTranslator.FromHtml(Style.mainHighlightColor), Filters[2].ForeColor);
            Assert.Equal(ColorTranslator.FromHtml(Style.mainTextColor), Filters[0].ForeColor);
            Assert.Contains("No runs found", Console.Scripts.Last());

            string Task = Given.Task("Powershell", "", out string Account);
            // The time as one number in yyyyMMddHHmmssfff form, so Now + 5 below adds 5 to the
            // millisecond digits.
            long Now = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string Instance = Guid.NewGuid().ToString();
            Trail.TaskStarted(Instance, Task, Account, Now, (int)Runner.TaskState.RunningInForeground, "idkey", new List<Service.Script.Parameters>());
            // The run finishes as ErrorInRuntime, so it should appear under the error filter as
            // well as the full list.
            Trail.TaskFinished(Instance, Now + 5, 5, (int)Runner.FinishState.ErrorInRuntime, 2, 1);
            // Switching away and back reloads the trails, which is how the new run reaches the
            // console.
            Gui.Open(Views.vType.Accounts);
            Gui.Open(Views.vType.Trails);
            Assert.Contains(Instance, Console.Scripts.Last());
            Filters[4].PerformClick();
            Assert.Contains(Instance, Console.Scripts.Last());
            Filters[3].PerformClick();
            Filters[0].PerformClick();
            Assert.Contains("ResultFound').style.display = 'block'", Console.Scripts.Last());
        });
    }

    public class TopicsView
    {
        static vTopics View => Views.viewTopics;

        /// <summary>
        /// Runs before each test, opening Topics, emptying the message log and making dialogs
        /// answer OK.
        /// </summary>
        public TopicsView()
        {
            Gui.Open(Views.vType.Topics);
            Gui.Messages.Clear();
            Gui.Answer = DialogResult.OK;
        }

        [Fact]
        public void LinksLeadToEachViewAndTodaysCountsShow() => Gui.Run(() =>
        {
            // Each jump button stores its target in EP_View, and Topics is reopened first because
            // the previous click navigated away.
            foreach (ScriptyButton Jump in View.Controls.Find("btn_vTopics_jump", true).Cast<ScriptyButton>())
            {
                Gui.Open(Views.vType.Topics);
                Jump.PerformClick();
                Gui.Pump(400);
                Assert.Equal(Jump.EP_View, Views.CurrentView);
            }
            Gui.Open(Views.vType.Topics);
            // The label text is built from the count of today's foreground runs.
            Assert.Contains(Trail.GetTrailsTodayInForegroundCount() + " successful runs in the app", Gui.Find<Label>(View, "lab_vTopics_today").Text);
        });

        [Fact]
        public void ShortcutsRunTheirActiveTaskAndShowInactiveOnes() => Gui.Run(() =>
        {
            string Task = Given.Task("Powershell", "Write-Host 'from a shortcut'", out string Account);
            Gui.Open(Views.vType.Topics);
            ComboBox Tasks = Gui.Find<ComboBox>(View, "cmb_vTopics_shortcutTask");
            // Combo items follow the order of the view's private shortcutTaskUuids list, so the
            // task's index there selects it.
            Tasks.SelectedIndex = ((List<string>)Gui.Field(View, "shortcutTaskUuids")).IndexOf(Task);
            // Adding a shortcut is expected to raise the ConfigTrails count by exactly one.
            long Trails = Given.ConfigTrails();
            Gui.Find<Button>(View, "btn_vTopics_addShortcut").PerformClick();
            Shortcuts Shortcut = Shortcuts.All().Single(s => s.TriggerUuid == Task);
            Assert.Equal(Trails + 1, Given.ConfigTrails());

            Gui.Find<Button>(View, "btn_vTopics_shortcutRun-" + Shortcut.Uuid).PerformClick();
            Assert.True(Gui.Until(() => Given.LastTrail(Task)?.End != null));
            Assert.Contains("from a shortcut", Given.StreamFile(Task));

            // The task is disabled, and both views are reopened so the shortcut buttons are
            // rebuilt. The run button then shows the disabled rocket, and a click only shows one
            // message.
            Model.Accounts.Tasks.Disable(Task, Account);
            Gui.Open(Views.vType.Trails);
            Gui.Open(Views.vType.Topics);
            ScriptyButton Run = Gui.Find<ScriptyButton>(View, "btn_vTopics_shortcutRun-" + Shortcut.Uuid);
            Assert.Same(vHome.SvgRocketDisabled, Run.BackgroundImage);
            Run.PerformClick();
            Assert.Single(Gui.Messages);

            // Outside designer mode the delete click leaves the shortcut in place; the finally
            // restores designer mode even if the click throws.
            Model.InstanceIsInDesignerMode = false;
            try { Gui.Find<Button>(View, "btn_vTopics_shortcutDelete-" + Shortcut.Uuid).PerformClick(); }
            finally { Model.InstanceIsInDesignerMode = true; }
            Assert.True(Shortcuts.Exists(Shortcut.Uuid));
            Gui.Find<Button>(View, "btn_vTopics_shortcutDelete-" + Shortcut.Uuid).PerformClick();
            // In designer mode the shortcut is kept with Deleted status, and its run button
            // disappears.
            Assert.True(Shortcuts.Exists(Shortcut.Uuid, Model.StatusSelection.Deleted));
            Assert.Empty(View.Controls.Find("btn_vTopics_shortcutRun-" + Shortcut.Uuid, true));
        });
    }

    public class Header
    {
        /// <summary>
        /// Reads the main window's running-tasks button text on every access.
        /// </summary>
        static string Info => Gui.Find<Button>(Gui.Window, "btn_vHome_headerControl_runningTasksInfo").Text;

        [Fact]
        public void IndicatorFollowsForegroundAndOtherProcessesBackgroundRuns() => Gui.Run(() =>
        {
            string Foreground = Given.Task("Powershell", "Start-Sleep -Seconds 60", out string Account);
            string Background = Model.Accounts.Tasks.AddPowerShell("Background", Account);
            File.WriteAllText(Model.Accounts.Tasks.ByUuid(Background).Path, "Start-Sleep -Seconds 60");
            Runner.AddToUniqueCollection(Account, Model.Accounts.Tasks.ByUuid(Foreground), 0);
            Runner.AddToUniqueCollection(Account, Model.Accounts.Tasks.ByUuid(Background), 1);
            _ = Gui.Window;

            Runner.RunTaskFromShortcut(Foreground);
            // RunWorkerAsync throws on a busy BackgroundWorker, so it is started only when idle.
            if (!vHome.backgroundWorkerUpdateGlobalIndicator.IsBusy) vHome.backgroundWorkerUpdateGlobalIndicator.RunWorkerAsync();
            Assert.True(Gui.Until(() => Info.StartsWith("1 Task is still running")), Info);

            // Internal properties are written to disk before a separate Scripty process is started
            // under mono with the background task's uuid.
            Model.SaveInternalPropertiesToDisc();
            var Start = new System.Diagnostics.ProcessStartInfo("mono", "Scripty.exe " + Background) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (var Process = System.Diagnostics.Process.Start(Start))
            {
                try { Assert.True(Gui.Until(() => Info.Contains("in remote mode")), Info); }
                finally { Process.Kill(); }
            }
            // Stopping the foreground task and setting the background task's state to 0 should
            // bring the count back to zero.
            Runner.GetTaskThreadCancellationToken(Foreground)?.Cancel();
            Data.UpdateTaskState(Background, 0);
            Assert.True(Gui.Until(() => Info.StartsWith("0 Tasks are running")), Info);
        });

        /// <summary>
        /// Counts rows of instance_designer in data.core.db through a fresh SQLite connection.
        /// </summary>
        static long DesignerRows()
        {
            string File = Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Data), "data.core.db");
            using (var Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + File + "; Version=3;"))
            using (var Count = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM instance_designer", Connection))
            {
                Connection.Open();
                return (long)Count.ExecuteScalar();
            }
        }

        /// <summary>
        /// The Yes answer ends the process (Application.Exit), so it is tried by hand, not here
        /// </summary>
        [Fact]
        public void ClosingWhileATaskRunsAsksAndNoKeepsTheAppInDesignerMode() => Gui.Run(() =>
        {
            string Task = Given.Task("Powershell", "Start-Sleep -Seconds 60", out string Account);
            Runner.AddToUniqueCollection(Account, Model.Accounts.Tasks.ByUuid(Task), 0);
            vHome Window = Gui.Window;
            Runner.RunTaskFromShortcut(Task);
            Assert.True(Gui.Until(() => Runner.IsTaskRunningInForeground(Task)));
            Gui.Messages.Clear();
            // No is the reply to the close prompt; the finally restores Yes and cancels the task
            // so it does not outlive the test.
            Gui.Answer = DialogResult.No;
            var Closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // The private closing handler is called directly with event args whose Cancel starts
            // false.
            try { Gui.Call(Window, "event_vHome_FormClosing", Window, Closing); }
            finally
            {
                Gui.Answer = DialogResult.Yes;
                Runner.GetTaskThreadCancellationToken(Task)?.Cancel();
            }
            Assert.Single(Gui.Messages);
            Assert.True(Closing.Cancel);
            // Answering No must cancel the close, show exactly one message and keep one designer
            // row.
            Assert.Equal(1, DesignerRows());
            Assert.True(Gui.Until(() => !Runner.IsTaskRunning(Task)));
        });
    }
}
