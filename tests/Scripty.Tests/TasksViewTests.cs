/*
 * Runs the Tasks view of the shared main window against a fresh account per test and checks cards,
 * stored tasks, parameters, runs and their output. The constructor makes a new default account and
 * opens the view, so every test starts with an account that has no tasks. Task writes a script
 * file and reloads the view so its card exists, Run starts a card through its start handler and
 * waits until the run's trail ends, and Smart calls a handler with a new ScriptyButton as sender.
 * Waiting goes through Gui.Until, which pumps the window for at most ten seconds, so background
 * runs and timers can finish.
 */
using System.Drawing;
using System.Windows.Forms;
using Scripty.Dashboard;
using Keys = Scripty.Service.Keys;
using Key = System.Windows.Forms.Keys;

namespace Scripty.Tests
{
    public class TasksView
    {
        static vTasks View => Views.viewTasks;
        static Microsoft.Web.WebView2.WinForms.WebView2 Console => Gui.Find<Microsoft.Web.WebView2.WinForms.WebView2>(View, "web_vTasks_output");
        readonly string Account;

        /// <summary>
        /// A new account, made the default one, open in the Tasks view
        /// </summary>
        public TasksView()
        {
            Given.App();
            // A Guid in the name keeps each test's account apart from those of earlier tests in
            // the same store.
            Account = Model.Accounts.Add("Tasks view " + Guid.NewGuid());
            Model.Accounts.SetDefaultUuid(Account);
            Gui.Open(Views.vType.Tasks);
            Gui.Messages.Clear();
            Gui.Answer = DialogResult.Yes;
        }

        /// <summary>
        /// Any language other than C# makes a PowerShell task; the script is written over the
        /// task's file and the view reloaded so the card and its controls exist before the test
        /// looks them up.
        /// </summary>
        string Task(string Script, string Language = "Powershell")
        {
            string TaskUuid = Language == "C#" ? Model.Accounts.Tasks.AddCSharp("C# task", Account) : Model.Accounts.Tasks.AddPowerShell("PowerShell task", Account);
            File.WriteAllText(Model.Accounts.Tasks.ByUuid(TaskUuid).Path, Script);
            Gui.Call(View, "ReloadTasks", TaskUuid, Model.AppAction.None);
            return TaskUuid;
        }

        /// <summary>
        /// The card's own start button is passed as sender; the wait needs both an ended trail and
        /// the runner no longer reporting the task, and fails the test after Gui.Until's ten
        /// seconds.
        /// </summary>
        static void Run(string TaskUuid)
        {
            Gui.Call(View, "event_taskRun_Click", View.Controls.Find("btn_task_start-" + TaskUuid, true)[0], EventArgs.Empty);
            Assert.True(Gui.Until(() => Given.LastTrail(TaskUuid)?.End != null && !Runner.IsTaskRunning(TaskUuid)), "the run did not end");
        }

        static void Smart(string Handler) => Gui.Call(View, Handler, new ScriptyButton(), EventArgs.Empty);

        [Fact]
        public void CreateAddsACardWithTheDefaultScriptAndRefusesAnEmptyTitle() => Gui.Run(() =>
        {
            Gui.Call(View, "event_newTask_Click", null, EventArgs.Empty);
            Gui.Find<ComboBox>(View, "cmb_vTasks_createTask_typeInput").SelectedItem = "C#";
            Gui.Find<TextBox>(View, "txt_vTasks_createTask_titleInput").Text = "";
            // Enter with an empty title must create nothing in the account and show one message.
            Gui.Call(View, "event_newTaskEnter_KeyDown", null, Gui.Key(Key.Enter));
            Assert.Empty(Model.Accounts.Children(Account));
            Assert.Single(Gui.Messages);

            Gui.Find<TextBox>(View, "txt_vTasks_createTask_titleInput").Text = "Created task";
            Gui.Call(View, "event_newTaskEnter_Click", null, EventArgs.Empty);
            Model.Accounts.Tasks Created = Model.Accounts.Children(Account).Single();
            Assert.Equal("C#", Created.Type);
            // A new C# task gets a default script containing Console.WriteLine, and exactly one
            // card body panel for it.
            Assert.Contains("Console.WriteLine", File.ReadAllText(Created.Path));
            Assert.Single(View.Controls.Find("pnl_vTask_body-" + Created.Uuid, true));
        });

        [Fact]
        public void RunShowsOutputWithTheEditedVariableAndTheKey() => Gui.Run(() =>
        {
            // The script takes two parameters; name comes from a variable and secret from a key,
            // both attached before the reload.
            string TaskUuid = Task("param($name, $secret)\nWrite-Host \"Hello $name $secret\"");
            Given.Variable(TaskUuid, Account, "name", "World");
            Given.Key(TaskUuid, Account, "secret", "p4ss");
            Gui.Call(View, "ReloadTasks", TaskUuid, Model.AppAction.None);
            Gui.Find<TextBox>(View, "txb_task_parameter_value-" + TaskUuid).Text = "Ada";
            // Typing in the card's parameter box stores the new value at once, so the run uses
            // Ada, not World.
            Assert.Equal("Ada", Model.Accounts.Tasks.Parameters.Value(Model.Accounts.Tasks.Children(TaskUuid).First(p => p.Key == "name").Uuid));

            // Waiting for the indicator worker to be idle first makes the later IsBusy check show
            // that the run started it.
            Assert.True(Gui.Until(() => !vHome.backgroundWorkerUpdateGlobalIndicator.IsBusy));
            Run(TaskUuid);
            Assert.True(vHome.backgroundWorkerUpdateGlobalIndicator.IsBusy);
            // The output has to hold the edited variable and the key's password, so both reached
            // the script.
            Assert.True(Gui.Until(() => Console.Scripts.Any(s => s.Contains("Hello Ada p4ss"))));
            Assert.Equal(1, Model.Accounts.Tasks.RunCount(TaskUuid));
            Assert.Equal((int)Runner.FinishState.Successful, Given.LastTrail(TaskUuid).FinishState);
            Assert.True(Gui.Until(() => View.Controls.Find("lab_run_count-" + TaskUuid, true)[0].Text != "Runs: 0"));
        });

        [Fact]
        public void RunAllStartsEveryTaskAndFollowUpsAfterSuccess() => Gui.Run(() =>
        {
            // First succeeds and Failing writes an error; a follow-up of each sits in a second
            // account, linked by parameters whose key is the account uuid, a slash and the task
            // uuid.
            string First = Task("Write-Host 'first'"), Failing = Task("Write-Error 'no'");
            string FollowUp = Model.Accounts.Tasks.AddCSharp("Follow-up", Model.Accounts.Add("Follow-ups"));
            string NotRun = Model.Accounts.Tasks.AddCSharp("Not run", Model.Accounts.Tasks.ByUuid(FollowUp).AccountUuid);
            Model.Accounts.Tasks.Parameters.Add(Model.Accounts.Tasks.ByUuid(FollowUp).AccountUuid + "/" + FollowUp, First, Account, Model.propertiesValue_followed);
            Model.Accounts.Tasks.Parameters.Add(Model.Accounts.Tasks.ByUuid(NotRun).AccountUuid + "/" + NotRun, Failing, Account, Model.propertiesValue_followed);
            Runner.AddToUniqueCollection(Model.Accounts.Tasks.ByUuid(FollowUp).AccountUuid, Model.Accounts.Tasks.ByUuid(FollowUp), 0);
            Runner.AddToUniqueCollection(Model.Accounts.Tasks.ByUuid(NotRun).AccountUuid, Model.Accounts.Tasks.ByUuid(NotRun), 1);

            Smart("event_taskRunAll_Click");
            // Waits for the follow-up of the successful task and for the failing task; NotRun,
            // which follows the failing task, must end with no trail at all.
            Assert.True(Gui.Until(() => Given.LastTrail(FollowUp)?.End != null && Given.LastTrail(Failing)?.End != null));
            Assert.Equal((int)Runner.FinishState.Successful, Given.LastTrail(First).FinishState);
            Assert.Equal((int)Runner.FinishState.ErrorInRuntime, Given.LastTrail(Failing).FinishState);
            Assert.Null(Given.LastTrail(NotRun));
        });

        /// <summary>
        /// Lists the ids of processes whose command line contains pwsh.dll; RemoveEmptyEntries
        /// drops the trailing newline, so no match gives an empty array.
        /// </summary>
        static string[] ScriptProcesses()
        {
            using (var Pgrep = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pgrep", "-f pwsh.dll") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                return Pgrep.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void KillStopsARunningTaskAndItsScript() => Gui.Run(() =>
        {
            // The script writes this marker file only after its four-second sleep, so the file's
            // absence shows the script was stopped before reaching that line.
            string Marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string TaskUuid = Task("Write-Host 'sleeping'\nStart-Sleep -Seconds 4\nSet-Content '" + Marker + "' 'late'");
            // Processes already running before the test are kept, so only new pwsh processes count
            // against the kill.
            string[] Before = ScriptProcesses();
            Gui.Call(View, "event_taskRun_Click", View.Controls.Find("btn_task_start-" + TaskUuid, true)[0], EventArgs.Empty);
            // Waiting for sleeping in the stream file makes sure the script is already in its
            // sleep when the kill is sent.
            Assert.True(Gui.Until(() => Given.StreamFile(TaskUuid).Contains("sleeping")));
            Gui.Call(View, "event_taskKill_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid }, EventArgs.Empty);
            Assert.True(Gui.Until(() => Given.LastTrail(TaskUuid)?.End != null));
            Assert.Equal((int)Runner.FinishState.ManuallyCanceled, Given.LastTrail(TaskUuid).FinishState);
            Assert.Empty(ScriptProcesses().Except(Before));
            // Six seconds outlast the four-second sleep, so a surviving script would have written
            // the marker by now.
            Gui.Pump(6000);
            Assert.False(File.Exists(Marker));
        });

        [Fact]
        public void InfoShowsTheTaskAndCleanClearsItsOutput() => Gui.Run(() =>
        {
            string TaskUuid = Task("Write-Host 'to be cleaned'");
            Run(TaskUuid);
            Smart("event_taskInfo_Click");
            // The info page is built from the view's header field, the same way the view builds
            // it, and must be among the console's scripts.
            Assert.Contains(Web.ShowInfo(TaskUuid, (string[])Gui.Field(View, "WebText_header")), Console.Scripts);
            Smart("event_taskClean_Click");
            Assert.DoesNotContain("to be cleaned", Given.StreamFile(TaskUuid));
            Assert.Contains(Console.Scripts, s => s.Contains("The output of this task has been cleaned"));
        });

        [Fact]
        public void EditSavesTitleAndDescriptionAndCancelKeepsThem() => Gui.Run(() =>
        {
            string TaskUuid = Task("");
            Smart("event_taskEditTitleAndDescription_Click");
            Gui.Find<TextBox>(View, "txt_vTasks_selectionPanel_title").Text = "Not saved";
            Gui.Call(View, "event_selectionPanelCancel_Click", null, EventArgs.Empty);
            // PowerShell task is the title the Task helper gives, so the cancelled edit left it as
            // it was.
            Assert.Equal("PowerShell task", Model.Accounts.Tasks.ByUuid(TaskUuid).Title);

            Smart("event_taskEditTitleAndDescription_Click");
            Gui.Find<TextBox>(View, "txt_vTasks_selectionPanel_title").Text = "Saved title";
            Gui.Find<TextBox>(View, "txt_vTasks_selectionPanel_description").Text = "Line one" + Environment.NewLine + "line two";
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            Assert.Equal("Saved title", Model.Accounts.Tasks.ByUuid(TaskUuid).Title);
            // Line breaks in the description are stored as <br>.
            Assert.Equal("Line one<br>line two", Model.Accounts.Tasks.ByUuid(TaskUuid).Description);
        });

        [Fact]
        public void OpenHandsTheScriptToTheDefaultEditor() => Gui.Run(() =>
        {
            string TaskUuid = Task("");
            // The editor is a shell script that writes its first argument into Opened, so the file
            // ends up holding the path the view handed over.
            string Opened = Path.GetTempFileName(), Editor = Path.GetTempFileName() + ".sh";
            File.WriteAllText(Editor, "#!/bin/sh\necho \"$1\" > " + Opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Editor).WaitForExit();
            string Before = Settings.Edit("defaultEditor");
            Settings.Edit("defaultEditor", Editor);
            // defaultEditor is put back in finally so later tests keep the stored editor.
            try { Smart("event_taskOpen_Click"); }
            finally { Settings.Edit("defaultEditor", Before); }
            Assert.True(Gui.Until(() => File.ReadAllText(Opened).Trim() == Model.Accounts.Tasks.ByUuid(TaskUuid).Path));
        });

        [Fact]
        public void ReorderMovesATaskOnePlace() => Gui.Run(() =>
        {
            string First = Task(""), Second = Task("");
            Smart("event_activateSortTaskMode_Click");
            Assert.True(View.Controls.Find("pnl_task_sortDown-" + First, true)[0].Visible);
            Gui.Call(View, "event_sortTaskOneLevelDown_Click", View.Controls.Find("pnl_task_sortDown-" + First, true)[0], EventArgs.Empty);
            // Moving First down once swaps the two, so in ranking order Second comes first.
            Assert.Equal(new[] { Second, First }, Model.Accounts.Children(Account, Model.StatusSelection.Active, Model.SortingType.Ranking).Select(t => t.Uuid));
            // First is now last; moving it down again leaves the ranks 1 and 2 unchanged.
            Gui.Call(View, "event_sortTaskOneLevelDown_Click", View.Controls.Find("pnl_task_sortDown-" + First, true)[0], EventArgs.Empty);
            Assert.Equal(new[] { "1", "2" }, Model.Accounts.Children(Account, Model.StatusSelection.Active, Model.SortingType.Ranking).Select(t => t.Rank));
        });

        [Fact]
        public void CloneCopiesScriptAndParametersAndDeleteRemovesTheTask() => Gui.Run(() =>
        {
            string TaskUuid = Task("Write-Host 'cloned'");
            Given.Variable(TaskUuid, Account, "name", "x");
            // The task is selected first so the clone acts on it; the clone is then the account's
            // only other task.
            Gui.Call(View, "SelectTaskByUuid", TaskUuid);
            Smart("event_taskClone_Click");
            Model.Accounts.Tasks Clone = Model.Accounts.Children(Account).Single(t => t.Uuid != TaskUuid);
            Assert.Equal("Write-Host 'cloned'", File.ReadAllText(Clone.Path));
            Assert.Contains(Model.Accounts.Tasks.Children(Clone.Uuid), p => p.Key == "name");

            Gui.Call(View, "event_taskDelete_Click", new ScriptyButton() { EP_TaskUuid = Clone.Uuid }, EventArgs.Empty);
            // Deletion only moves the task to the deleted state and removes its card from the
            // view.
            Assert.True(Model.Accounts.Tasks.Exists(Clone.Uuid, Model.StatusSelection.Deleted));
            Assert.Empty(View.Controls.Find("pnl_vTask_body-" + Clone.Uuid, true));
        });

        [Fact]
        public void LibraryCopiesTasksOfOtherAccounts() => Gui.Run(() =>
        {
            string Other = Model.Accounts.Add("Library");
            string Source = Model.Accounts.Tasks.AddPowerShell("From the library", Other);
            Smart("event_taskAddCreate_Click");
            ListView Library = Gui.Find<ListView>(View, "lst_vTasks_selectionPanel_library");
            // The second column of the library list holds the task uuid; the copy keeps the
            // source's title and is the account's only task.
            foreach (ListViewItem Item in Library.Items) Item.Selected = Item.SubItems[1].Text == Source;
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            Assert.Equal("From the library", Model.Accounts.Children(Account).Single().Title);
        });

        [Fact]
        public void ParametersAreAddedAndRemoved() => Gui.Run(() =>
        {
            string TaskUuid = Task(""), Linked = Task("");
            Gui.Call(View, "SelectTaskByUuid", TaskUuid);
            Gui.Find<TextBox>(View, "txt_task_parameter_create_key-account").Text = "added";
            // The sender carries the task and account, as the card's own text box would, and Enter
            // creates a variable named added.
            Gui.Call(View, "event_taskParameterCreate_KeyDown", new ScriptyTextBox() { EP_TaskUuid = TaskUuid, EP_AccountUuid = Account }, Gui.Key(Key.Enter));

            string KeyUuid = Keys.Add("Added key");
            Gui.Call(View, "event_taskKeysCreate_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid, EP_AccountUuid = Account }, EventArgs.Empty);
            foreach (ListViewItem Item in Gui.Find<ListView>(View, "lst_vTasks_selectionPanel_keysList").Items) Item.Selected = Item.Text == KeyUuid;
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);

            Gui.Call(View, "event_taskFollowedCreate_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid, EP_AccountUuid = Account }, EventArgs.Empty);
            foreach (ListViewItem Item in Gui.Find<ListView>(View, "lst_vTasks_selectionPanel_followedList").Items) Item.Selected = Item.SubItems[1].Text == Linked;
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);

            List<Model.Accounts.Tasks.Parameters> Parameters = Model.Accounts.Tasks.Children(TaskUuid);
            // Parameters come back in creation order, each keyed by its name, key uuid or account
            // and task uuids joined by a slash.
            Assert.Equal(new[] { "variable:added", "key:" + KeyUuid, "followed:" + Account + "/" + Linked }, Parameters.Select(p => p.Type + ":" + p.Key));

            foreach (Model.Accounts.Tasks.Parameters Parameter in Parameters)
            {
                Gui.Call(View, "event_parameterDelete_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid, EP_AccountUuid = Account, EP_ParameterUuid = Parameter.Uuid }, EventArgs.Empty);
            }
            Assert.Empty(Model.Accounts.Tasks.Children(TaskUuid));
        });

        [Fact]
        public void SmartButtonsCountPressesAndMoveUp() => Gui.Run(() =>
        {
            Task("");
            // Index 9 of the press counts and positions belongs to the add-keys smart button,
            // whose image is SvgAddKeys.
            int Before = Model.Accounts.SmartButtonsPressCount()[9];
            for (int i = 0; i < 3; i++)
            {
                Smart("event_taskKeysCreate_Click");
                Gui.Call(View, "event_selectionPanelCancel_Click", null, EventArgs.Empty);
            }
            Assert.Equal(Before + 3, Model.Accounts.SmartButtonsPressCount()[9]);
            Assert.True(Model.Accounts.SmartButtonsPositions()[9] < 5);
            // Buttons sit 52 pixels apart from a left edge of 20, so position 2 gives Left 20 + 2
            // * 52 = 124.
            Assert.NotNull(Gui.Find<Panel>(View, "pnl_vTasks_tasks_smartButtons").Controls.Cast<Control>().SingleOrDefault(c => c.Left == 20 + Model.Accounts.SmartButtonsPositions()[9] * 52 && ((Button)c).BackgroundImage == vHome.SvgAddKeys));
        });

        [Fact]
        public void ChangesAreRefusedOutsideDesignerModeOrWhileRunningAndTrailed() => Gui.Run(() =>
        {
            long Trails = Given.ConfigTrails();
            // The sixty-second sleep keeps the task running long enough for the delete to be
            // refused.
            string TaskUuid = Task("Start-Sleep -Seconds 60");
            Smart("event_taskClone_Click");
            Assert.True(Given.ConfigTrails() > Trails);

            Model.InstanceIsInDesignerMode = false;
            try { Gui.Call(View, "event_taskDelete_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid }, EventArgs.Empty); }
            finally { Model.InstanceIsInDesignerMode = true; }
            Assert.Contains("designer mode", Gui.Messages.Last());

            Gui.Call(View, "event_taskRun_Click", View.Controls.Find("btn_task_start-" + TaskUuid, true)[0], EventArgs.Empty);
            Assert.True(Gui.Until(() => Runner.IsTaskRunningInForeground(TaskUuid)));
            // Deletion is refused while the task runs, and the run is cancelled right after so the
            // test need not wait out the sleep.
            Gui.Call(View, "event_taskDelete_Click", new ScriptyButton() { EP_TaskUuid = TaskUuid }, EventArgs.Empty);
            Runner.GetTaskThreadCancellationToken(TaskUuid)?.Cancel();
            Assert.True(Model.Accounts.Tasks.Exists(TaskUuid));
            Assert.Contains("running", Gui.Messages.Last());
            Assert.True(Gui.Until(() => !Runner.IsTaskRunning(TaskUuid)));
        });

        [Fact]
        public void TheExtraMenuOpensTheLibraryAndRunsAllAndCountsBoth() => Gui.Run(() =>
        {
            string TaskUuid = Task("Write-Host 'all'");
            int[] Before = Model.Accounts.SmartButtonsPressCount();
            Gui.Find<Button>(View, "btn_vTasks_extraMenu").PerformClick();
            Gui.Find<Button>(View, "btn_vTasks_addTasks").PerformClick();
            Assert.True(Gui.Find<ListView>(View, "lst_vTasks_selectionPanel_library").Visible);
            Gui.Call(View, "event_selectionPanelCancel_Click", null, EventArgs.Empty);
            Gui.Find<Button>(View, "btn_vTasks_extraMenu").PerformClick();
            Gui.Find<Button>(View, "btn_vTasks_runAll").PerformClick();
            Assert.True(Gui.Until(() => Given.LastTrail(TaskUuid)?.End != null));
            // Indexes 7 and 10 of the press counts are the two counters the test expects the add
            // and run-all menu entries to raise by one each.
            Assert.Equal(Before[7] + 1, Model.Accounts.SmartButtonsPressCount()[7]);
            Assert.Equal(Before[10] + 1, Model.Accounts.SmartButtonsPressCount()[10]);
        });

        [Fact]
        public void TheStopwatchOfARunningCardAdvances() => Gui.Run(() =>
        {
            Task("");
            string TaskUuid = Task("Start-Sleep -Seconds 3");
            Gui.Call(View, "event_taskRun_Click", View.Controls.Find("btn_task_start-" + TaskUuid, true)[0], EventArgs.Empty);
            Control Stopwatch = View.Controls.Find("lab_stopwatch-" + TaskUuid, true)[0];
            // The stopwatch has to show a time other than zero in either of its two formats while
            // the run is in the foreground; its text is the failure message.
            Assert.True(Gui.Until(() => Runner.IsTaskRunningInForeground(TaskUuid) && Stopwatch.Text != "00:00:00:000" && Stopwatch.Text != "00:00:00.000"), Stopwatch.Text);
            // The run is cancelled so the test does not wait the full three seconds.
            Runner.GetTaskThreadCancellationToken(TaskUuid)?.Cancel();
            Assert.True(Gui.Until(() => !Runner.IsTaskRunning(TaskUuid)));
        });

        [Fact]
        public void TheStateStripShowsTheEndOfARun() => Gui.Run(() =>
        {
            string TaskUuid = Task("Write-Host 'done'");
            Run(TaskUuid);
            // FirstOrDefault allows the progress strip not to exist yet, so Gui.Until keeps
            // waiting until its colour is the done colour.
            Assert.True(Gui.Until(() => View.Controls.Find("btn_vTasks_progress-" + TaskUuid, true).FirstOrDefault()?.BackColor.ToArgb() == ColorTranslator.FromHtml(Style.taskDoneColor).ToArgb()));
        });

        [Fact]
        public void ACardThatIsNotSelectedShowsTheEndOfItsRun() => Gui.Run(() =>
        {
            string First = Task("Write-Host 'first'"), FollowUp = Task("Write-Host 'follow-up'");
            // The follow-up is linked to First in the same account, so it runs without its own
            // card being clicked.
            Model.Accounts.Tasks.Parameters.Add(Account + "/" + FollowUp, First, Account, Model.propertiesValue_followed);
            Run(First);
            Assert.True(Gui.Until(() => Given.LastTrail(FollowUp)?.End != null && !Runner.IsTaskRunning(FollowUp)));
            Assert.True(Gui.Until(() => View.Controls.Find("lab_stopwatch-" + FollowUp, true)[0].ForeColor.ToArgb() == ColorTranslator.FromHtml(Style.taskDoneColor).ToArgb()));
        });

        [Fact]
        public void AfterAnAccountSwitchTheButtonsActOnTheShownAccount() => Gui.Run(() =>
        {
            string TaskUuid = Task("");
            Gui.Call(View, "SelectTaskByUuid", TaskUuid);
            Model.Accounts.SetDefaultUuid(Model.Accounts.Add("Without tasks"));
            Gui.Open(Views.vType.Tasks);
            // The view's own delete button is passed as sender; after the switch to an account
            // without tasks the earlier task must stay active.
            Gui.Call(View, "event_taskDelete_Click", Gui.Field(View, "buttonTaskDelete"), EventArgs.Empty);
            Assert.True(Model.Accounts.Tasks.Exists(TaskUuid, Model.StatusSelection.Active));
        });
    }
}
