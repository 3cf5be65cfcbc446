/*
 * The Tasks view shows the default account's tasks as a scrolling column of cards, a task bar and
 * an extra menu of actions, and a WebView2 console with the output of the selected task. Most
 * action handlers follow one path: hide the extra menu, check designer mode, resolve the task with
 * SenderTaskUuid, check it with TaskIsReady and a message table, change the model, write a config
 * trail, then ReloadTasks and count the smart button use. Controls are looked up by name with
 * Controls.Find(...)[0], so event_vTasks_Load must create them before any lookup. Background
 * workers poll the Runner and reach controls only through Invoke. The sort mode flags and two
 * workers are static and shared by every instance.
 */
using System.ComponentModel;
using System.Diagnostics;
using NLog;
using Scripty.Service;

namespace Scripty.Dashboard
{
    /// <summary>
    /// The Tasks view: life cycle, texts, layout of the task list, tool bar and console, workers
    /// and the handlers that the other vTasks pieces wire
    /// </summary>
    public partial class vTasks : Form
    {
        #region Texts
        /// <summary>
        /// These texts are shown to the user as they stand; each message table below comes from
        /// TaskMessages.
        /// </summary>
        private static readonly string MessageBox_instanceIsNotInDesignerMode = "This app instnace is not in designer mode, only one of multiple open app instances is in desginer mode";
        /// <summary>
        /// An empty Input or Running entry belongs to a table whose handlers never show that slot.
        /// </summary>
        private static readonly string[] MessageBox_taskCreation = TaskMessages("Task creation warning", "Please enter a title for the new task", "");
        private static readonly string[] MessageBox_taskRunning = TaskMessages("Task run warning", "", "The task is already running");
        private static readonly string[] MessageBox_taskKilling = TaskMessages("Task kill warning", "", "The task is not running in this app");
        private static readonly string[] MessageBox_taskCleaning = TaskMessages("Task clean warning", "", "A running task can't be cleaned");
        private static readonly string[] MessageBox_taskCloning = TaskMessages("Task clone warning", "", "A running task can't be cloned");
        private static readonly string[] MessageBox_taskDeleting = TaskMessages("Task delete warning", "Do you want to delete the task <title>?", "A running task can't be deleted");
        private static readonly string[] MessageBox_taskSorting = TaskMessages("Task sort warning", "", "Tasks can't be reordered while a task is running");
        private static readonly string[] MessageBox_taskEditing = TaskMessages("Task editing warning", "Please enter a title for the task", "A running task can't be edited");
        private static readonly string[] MessageBox_taskAdding = TaskMessages("Task adding warning", "", "");
        private static readonly string[] MessageBox_taskFollowing = TaskMessages("Follow-up task warning", "", "A running task can't get follow-up tasks");
        private static readonly string[] MessageBox_taskKeying = TaskMessages("Task key warning", "", "A running task can't get keys");
        private static readonly string[] MessageBox_parameterCreation = TaskMessages("Variable creation warning", "Please enter a name for the new variable", "A running task can't get variables");
        private static readonly string[] MessageBox_parameterDeleting = TaskMessages("Parameter delete warning", "", "A running task's parameters can't be removed");
        private static readonly string MessageBox_taskAddingError = "Task adding error";
        private static readonly string MessageBox_taskAddingErrorText = "At least one task could not be added from the library";

        /// <summary>
        /// Message table as the siblings index it: 6 caption, 8 empty input, 10 task is running, 12 select a task first
        /// </summary>
        private static string[] TaskMessages(string Caption, string Input, string Running)
        {
            // The array has thirteen slots, and only slots 6, 8, 10 and 12 carry text. Handlers
            // read Messages[8] and similar slots directly, so the positions must not shift. Slot
            // 12 is the same for every table.
            return new string[] { null, null, null, null, null, null, Caption, null, Input, null, Running, null, "Please select a task first" };
        }

        private static readonly string Placeholder_parameterKey = "New variable name";
        private static readonly string Placeholder_taskDescription = "Task description";
        private static readonly string ButtonText_create = "Create task";
        private static readonly string ButtonText_select = "Select";
        private static readonly string ButtonText_save = "Save";
        private static readonly string ButtonText_cancel = "Cancel";
        private static readonly string SelectionPanel_titleTaskFollowedBy = "Follow-up tasks";
        private static readonly string SelectionPanel_subTitleTaskFollowedBy = "Tasks or accounts that start after <path> has run successfully";
        private static readonly string SelectionPanel_titleTaskKey = "Keys";
        private static readonly string SelectionPanel_subTitleTaskKey = "Keys that <path> gets as parameters";
        private static readonly string SelectionPanel_titleTaskLibrary = "Task library";
        private static readonly string SelectionPanel_subTitleTaskLibrary = "Tasks of all accounts to copy into <path>";
        private static readonly string SelectionPanel_subTitleTaskTitleDescription = "Title and description of task <uuid>";
        /// <summary>
        /// The column order matters: event_selectionPanelFollowed_main reads the account uuid from
        /// the item text and the task uuid from sub item 1.
        /// </summary>
        private static readonly string[] FollowedByListHeader = { "Account uuid", "Task uuid", "⦿", "Follow-up", "Uuid" };
        private static readonly string[] KeyListHeader = { "Key uuid", "⦿", "Key", "Uuid" };
        private static readonly string[] LibraryListHeader = { "Account uuid", "Task uuid", "⦿", "Task", "Uuid" };
        private static readonly string[] WebText_header =
        {
            "This task has never run", "Task", "Title", "Description", "Started", "Index", "Type", "Path", "Instance", "Task uuid", "Thread task id", "User", "Run count", "Last run",
            "Account", "Account title", "Account uuid", "IdKey", "Variables", "Keys", "Follow-ups",
            "Runtime", "Thread name", "Thread id", "Culture", "#", "Time", "Text"
        };
        private static readonly string[] WebText_clear = { "The output of this task has been cleaned" };
        private static readonly string[] WebText_autoClean = { "Auto clean", "<app> keeps only the latest <links> stream lines of a task" };
        private static readonly string[] WebText_task = { "This task has never run", "No output yet" };
        private static readonly string[] WebText_home = { "Scripty", "Select a task to see its output" };

        private readonly string ToolTipText_runTask = "Run Task";
        private readonly string ToolTipText_moveTaskUp = "Move Task Up";
        private readonly string ToolTipText_moveTaskDown = "Move Task Down";
        private readonly string ToolTipText_parameterKey = "Variable <key>";
        private readonly string ToolTipText_parameterKeysUuid = "Key <key>";
        private readonly string ToolTipText_parameterFollowedBysUuid = "Follow-up <key>";
        private readonly string ToolTipText_deleteParameter = "Remove";
        private readonly string AutoSave_saved = "saved";
        private readonly string TaskRunningInfo_lastNever = "Never run";
        private readonly string TaskRunningInfo_runCounts0 = "Runs: 0";
        private static readonly string ToolTipText_newTask = "New Task";
        private static readonly string ToolTipText_extraMenu = "More";
        private static readonly string ToolTipText_killTask = "Kill Task";
        private static readonly string ToolTipText_addParameter = "Add Variable";
        #endregion

        #region Properties
        /// <summary>
        /// The NLog logger is tagged with a log file path in the app's log directory, which is
        /// built once when the class is first used.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger()
            .WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

        private vHome parentForm;
        private Controls controls;
        private ListViewColumnSorter lvwColumnSorter;
        private const int frameHeight = 737;
        private const int taskContainerHeight = 200;
        private const int taskContainerGap = 20;
        /// <summary>
        /// Both flags are static, so sort mode and a pending redraw are shared by all vTasks
        /// instances. sortTaskModeAction is set elsewhere after a move and is consumed by
        /// backgroundWorkerSortTaskMode_DoWork.
        /// </summary>
        private static bool sortTaskMode = false;
        private static bool sortTaskModeAction = false;
        /// <summary>
        /// These workers are static, but the constructor adds its DoWork handlers on each
        /// construction.
        /// </summary>
        private static BackgroundWorker backgroundWorkerSortTaskMode = new BackgroundWorker();
        private static BackgroundWorker backgroundWorkerPrintStream = new BackgroundWorker();
        /// <summary>
        /// This records which account's cards are built. OpenViewEvent compares it with the current
        /// default account to decide between a full rebuild and a plain refresh.
        /// </summary>
        private string loadedAccountUuid;
        #endregion

        /// <summary>
        /// The constructor only prepares controllers, form settings and worker wiring. The task
        /// cards and panels are built later in event_vTasks_Load.
        /// </summary>
        public vTasks(vHome Parent)
        {
            SuspendLayout();
            Style.Colors();

            // Create controller
            controls = new Controls();
            lvwColumnSorter = new ListViewColumnSorter();

            Layout_vTasks_Control_Form();

            backgroundWorkerPrepareTaskStart.DoWork += backgroundWorkerPrepareTaskStart_DoWork;
            // When a batch of starts finishes, the card list is refreshed on the UI thread,
            // because RunWorkerCompleted is raised there.
            backgroundWorkerPrepareTaskStart.RunWorkerCompleted += (sender, e) => UpdateTaskItemsList();
            backgroundWorkerPrintStream.DoWork += backgroundWorkerPrintStream_DoWork;
            backgroundWorkerSortTaskMode.DoWork += backgroundWorkerSortTaskMode_DoWork;

            // parentForm is set last; the view events that use it run only after construction.
            this.parentForm = Parent;
        }

        public void OpenViewEvent()
        {
            // Another default account (chosen in the accounts view) gets its tasks loaded anew
            if (loadedAccountUuid != Model.Accounts.DefaultUuid())
            {
                // A changed default account means the cards belong to another account, so they are
                // rebuilt and the new-task form is opened for an empty account.
                UpdateLayoutForAccount();
            }
            else
            {
                // With the same account, only the visible cards are refreshed and nothing is
                // rebuilt.
                UpdateTaskItemsList();
            }
        }

        public void VisibleViewEvent()
        {
            parentForm.OpenSwitchLoadCurtain = true;
        }

        public void CloseViewEvent()
        {
            // The rest of the close runs only when the selection panel exists, which it does once
            // Load has run. It closes the panel, leaves sort mode and hides the extra menu, so the
            // view reopens in its plain state.
            if (Controls.Find("pnl_vTasks_selectionPanel", true).Length > 0)
            {
                SelectionPanel(false, null, null, Model.AppAction.None);
                ResetSortTaskMode();
                ShowMenuExtra(false);
            }
        }

        /// <summary>
        /// The order matters because later steps find earlier controls by name. The smart button
        /// bar and the panels exist before buttons are placed in them, and the output web view
        /// exists before UpdateLayoutForAccount builds cards that send scripts to it.
        /// </summary>
        private void event_vTasks_Load(object sender, EventArgs e)
        {
            Layout_vTasks_headerControl_selectAccount();
            Layout_vTasks_selectionPanel();
            Layout_vTasks_mainControl_taskBar();
            Layout_vTasks_mainControl_smartButtonsInitial_taskBar();
            Layout_vTasks_mainControl_smartButtons_taskBar(Model.Accounts.SmartButtonsPositions());
            Layout_vTasks_mainControl_taskContainerHeaderCreateNew();
            Layout_vTasks_button_newTask_create(ButtonText_create);
            Layout_vTasks_button_newTask_cancel(ButtonText_cancel);
            Layout_vTasks_mainControl_taskContainer();
            Layout_vTasks_mainControl_extraMenu();
            Layout_vTasks_output();
            Layout_vTasks_frame();
            Layout_vTasks_background();
            // The selection panel is built visible-capable and then closed at once, so the view
            // starts without it.
            SelectionPanel(false, null, null, Model.AppAction.None);
            UpdateLayoutForAccount(true);
        }

        /// <summary>
        /// Loads the default account's tasks; an account without tasks opens the new task form at once
        /// </summary>
        private void UpdateLayoutForAccount(bool Initial = false)
        {
            UpdateLayoutForNewAccount(Initial);
            // The new-task form opens only when a default account exists and has no active tasks.
            // The list count is the one just loaded by UpdateLayoutForNewAccount.
            CreateNewTaskCG(Model.Accounts.DefaultUuid() != null && loadTasksForAccountItemsList.Count == 0, false);
        }

        private void event_vTasks_Resize(object sender, EventArgs e)
        {
            // The rounded panels draw their shape from the current size, so they are invalidated
            // to repaint after each resize.
            foreach (string Name in new[] { "pnl_vTasks_background", "pnl_vTasks_selectionPanel" })
            {
                if (Controls.Find(Name, true).Length != 0) ((Panel)Controls.Find(Name, true)[0]).Invalidate();
            }
            // An open selection frame is centred again, and the three list views hide their
            // horizontal scroll bars for the new width.
            if (Controls.Find("pnl_vTasks_seletionPanel_frame", true).Length != 0)
            {
                ((Panel)Controls.Find("pnl_vTasks_seletionPanel_frame", true)[0]).Left = Width / 2 - frameWidth / 2;
                ListViewFollowedHideHorizontalScrollBar();
                ListViewKeysHideHorizontalScrollBar();
                ListViewAddHideHorizontalScrollBar();
            }
        }

        #region Layout
        /// <summary>
        /// This applies the shared look of the 32 by 32 flat icon buttons to a given button and
        /// wires its Click handler. Each call creates a new tooltip for that button.
        /// </summary>
        private ScriptyButton ToolButton(ScriptyButton Button, Image Image, string ToolTip, EventHandler Click, int Left, int Top)
        {
            Button.Left = Left;
            Button.Top = Top;
            Button.Size = new Size(32, 32);
            Button.FlatStyle = FlatStyle.Flat;
            Button.FlatAppearance.BorderSize = 0;
            Button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
            Button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
            Button.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
            Button.Cursor = Cursors.Hand;
            Button.BackgroundImage = Image;
            Button.BackgroundImageLayout = ImageLayout.Zoom;
            Button.Click += Click;
            new ScriptyToolTip().SetToolTip(Button, ToolTip);
            return Button;
        }

        /// <summary>
        /// Task bar: the smart buttons on the left, the new task and extra menu buttons beside them
        /// </summary>
        private void Layout_vTasks_mainControl_taskBar()
        {
            // The bar is 280 wide starting at 25. Its fill child is the host the smart buttons are
            // placed into.
            Controls.Add(new Panel()
            {
                Left = 25,
                Top = frameTop + 15,
                Size = new Size(280, 60),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "pnl_vTasks_tasks_bar",
                Controls = { new Panel() { Dock = DockStyle.Fill, Name = "pnl_vTasks_tasks_containerSmartButtons" } }
            });

            // The header starts at 325, which is 25 plus the 280-wide bar plus a 20 gap. Its three
            // buttons sit 34 apart at 20, 54 and 88.
            ScriptyRoundCornerPanel header = new ScriptyRoundCornerPanel()
            {
                Left = 25 + 280 + 20,
                Top = frameTop + 15,
                Size = new Size(140, 60),
                CornerRadius = 15,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainThirdColor),
                Name = "pnl_vTasks_tasks_containerHeader"
            };
            header.Controls.Add(ToolButton(new ScriptyButton() { Name = "btn_vTasks_newTask" }, vHome.SvgAddNewTask, ToolTipText_newTask, event_newTask_Click, 20, 14));
            header.Controls.Add(ToolButton(buttonTaskKill, vHome.SvgKillRunningTask, ToolTipText_killTask, event_taskKill_Click, 54, 14));
            header.Controls.Add(ToolButton(new ScriptyButton() { Name = "btn_vTasks_extraMenu" }, vHome.SvgExtraOptions, ToolTipText_extraMenu, event_extraMenu_Click, 88, 14));
            Controls.Add(header);
        }

        /// <summary>
        /// Places the smart buttons by their stored positions; only the first smartButtonCount show
        /// </summary>
        private void Layout_vTasks_mainControl_smartButtons_taskBar(int[] Positions)
        {
            // Only five slots show. The eleven smart buttons line up in array order with Positions
            // and with the ids that SmartButtonsAddCountForButtonId counts, so run all is id 10.
            smartButtonCount = 5;
            ScriptyButton[] smartButtons = { buttonTaskOpenSmart, buttonTaskInfoSmart, buttonTaskCleanSmart, buttonTaskEditSmart, buttonTaskSortSmart, buttonTaskCloneSmart, buttonTaskDeleteSmart, buttonTaskAddTasksSmart, buttonTaskAddFollowedBysSmart, buttonTaskAddKeysSmart, buttonTaskRunAllSmart };
            Panel bar = (Panel)Controls.Find("pnl_vTasks_tasks_smartButtons", true)[0];
            // The loop stops at the shorter of the two arrays, and a null Positions places
            // nothing.
            for (int i = 0; i < smartButtons.Length && Positions != null && i < Positions.Length; i++)
            {
                // Each button is removed first, so repeated calls never add it twice and a button
                // whose slot is 5 or higher stays hidden.
                bar.Controls.Remove(smartButtons[i]);
                if (Positions[i] < smartButtonCount)
                {
                    // Slots are 52 pixels apart, a 32-pixel button plus a 20 gap; slot 2 gives
                    // Left 20 + 2 * 52 = 124.
                    smartButtons[i].Left = 20 + Positions[i] * (32 + 20);
                    bar.Controls.Add(smartButtons[i]);
                }
            }
        }

        /// <summary>
        /// Extra menu: every task action as a button, and the box that adds a variable
        /// </summary>
        private void Layout_vTasks_mainControl_extraMenu()
        {
            // The menu sits 85 below frameTop, under the 60-high task bar plus a 10 gap. It starts
            // hidden.
            ScriptyRoundCornerPanel menu = new ScriptyRoundCornerPanel()
            {
                Left = 25,
                Top = frameTop + 15 + 60 + 10,
                Size = new Size(440, 190),
                CornerRadius = 15,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainThirdColor),
                Name = "pnl_vTasks_extraMenu",
                Visible = false
            };
            // The buttons, images, tips and clicks arrays are parallel and must keep the same
            // order. The loop walks buttons.Length, so the other three need at least as many
            // entries.
            ScriptyButton[] buttons = { buttonTaskRun, buttonTaskOpen, buttonTaskInfo, buttonTaskClean, buttonTaskEdit, buttonTaskSort, buttonTaskClone, buttonTaskDelete, buttonTaskAddFollowedBys, buttonTaskAddKeys, new ScriptyButton() { Name = "btn_vTasks_addTasks" }, new ScriptyButton() { Name = "btn_vTasks_runAll" } };
            Image[] images = { vHome.SvgRocket, vHome.SvgEditScriptyCode, vHome.SvgTaskInfo, vHome.SvgClearTaskHistory, vHome.SvgEditTask, vHome.SvgSortTasks, vHome.SvgCloneTask, vHome.SvgDeleteTask, vHome.SvgAddFollowedBys, vHome.SvgAddKeys, vHome.SvgAddTasks, vHome.SvgMultiRocket };
            string[] tips = { ToolTipText_runTask, ToolTipText_openTaskScriptInEditor, ToolTipText_taskInfo, ToolTipText_cleanTaskHistory, ToolTipText_editTask, ToolTipText_reorderTasks, ToolTipText_cloneTask, ToolTipText_deleteTask, ToolTipText_addFollowedBys, ToolTipText_addKeys, ToolTipText_addTaskFromLibrary, ToolTipText_runAllTasks };
            EventHandler[] clicks = { event_taskRun_Click, event_taskOpen_Click, event_taskInfo_Click, event_taskClean_Click, event_taskEditTitleAndDescription_Click, event_activateSortTaskMode_Click, event_taskClone_Click, event_taskDelete_Click, event_taskFollowedCreate_Click, event_taskKeysCreate_Click, event_taskAddCreate_Click, event_taskRunAll_Click };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Six buttons fill each row at a 40-pixel pitch. Button 7 (i = 7) lands in column
                // 7 % 6 = 1 and row 7 / 6 = 1, so at Left 60 and Top 60.
                menu.Controls.Add(ToolButton(buttons[i], images[i], tips[i], clicks[i], 20 + i % 6 * 40, 20 + i / 6 * 40));
            }

            textBoxParameterCreate.Left = 20;
            textBoxParameterCreate.Top = 130;
            textBoxParameterCreate.Width = 350;
            textBoxParameterCreate.BorderStyle = BorderStyle.None;
            textBoxParameterCreate.Font = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
            textBoxParameterCreate.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
            textBoxParameterCreate.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            textBoxParameterCreate.Name = "txt_task_parameter_create_key-account";
            // The box starts with the placeholder text in the disabled colour. The placeholder
            // handlers swap the text in and out on click, key up and focus loss.
            textBoxParameterCreate.Text = Placeholder_parameterKey;
            textBoxParameterCreate.KeyDown += event_taskParameterCreate_KeyDown;
            textBoxParameterCreate.LostFocus += event_taskParameterPlaceholder_add;
            textBoxParameterCreate.KeyUp += event_taskParameterPlaceholder_KeyUp;
            textBoxParameterCreate.Click += event_taskParameterPlaceholder_ClickText;
            menu.Controls.Add(textBoxParameterCreate);
            menu.Controls.Add(ToolButton(buttonParameterCreate, vHome.SvgCreateEverthing, ToolTipText_addParameter, event_taskParameterCreate_Click, 388, 124));
            Controls.Add(menu);
        }

        /// <summary>
        /// The scrolled list of task cards
        /// </summary>
        private void Layout_vTasks_mainControl_taskContainer()
        {
            // Top 196 lines the list up under the extra menu's top edge. The width adds the scroll
            // bar width so that a 440-wide card fits beside a vertical scroll bar.
            taskContainerScrollable.Left = 25;
            taskContainerScrollable.Top = 196;
            taskContainerScrollable.Size = new Size(440 + SystemInformation.VerticalScrollBarWidth, Height - 196 - 25);
            taskContainerScrollable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            taskContainerScrollable.AutoScroll = true;
            taskContainerScrollable.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            // Scroll bar drags and wheel turns both record the scroll position and refresh the
            // visible cards.
            taskContainerScrollable.Scroll += event_taskContainer_Scroll;
            taskContainerScrollable.MouseWheel += event_taskContainer_Scroll;
            // The cards go into this inlay, and the scroll panel scrolls the inlay.
            // LoadTasksForAccount sets the inlay's height to the total card height.
            taskContainerScrollable.Controls.Add(new Panel() { Left = 0, Top = 0, Width = 440, Name = "pnl_task-containerInlay" });
            Controls.Add(taskContainerScrollable);
        }

        /// <summary>
        /// The console: the web view that shows the output of the selected task
        /// </summary>
        private void Layout_vTasks_output()
        {
            // The console starts 25 pixels right of the card list including its scroll bar. It
            // fills the rest of the form with 25-pixel margins on the right and bottom.
            Panel container = new Panel()
            {
                Left = 25 + 440 + SystemInformation.VerticalScrollBarWidth + 25,
                Top = frameTop + 15,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                BackColor = ColorTranslator.FromHtml(Style.mainConsoleColor),
                Name = "pnl_vTasks_output_container"
            };
            container.Size = new Size(Width - container.Left - 25, Height - container.Top - 25);
            container.Controls.Add(new Microsoft.Web.WebView2.WinForms.WebView2() { Dock = DockStyle.Fill, Name = "web_vTasks_output" });
            // The label, added after the web view, takes the top 30 pixels, and the web view fills
            // what remains.
            container.Controls.Add(new Label()
            {
                Dock = DockStyle.Top,
                Height = 30,
                Font = new Font("Segoe UI", 14f, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                AutoEllipsis = true,
                Name = "lab_vTasks_description"
            });
            Controls.Add(container);
            // The page skeleton is loaded first, then the home section is added and shown; the
            // task sections are added later by LoadTasksForAccount.
            WebOutput().NavigateToString(Web.DOM());
            WebOutput().ExecuteScriptAsync(Web.AddHome(WebText_home));
            WebOutput().ExecuteScriptAsync(Web.ShowHome(true));
        }

        /// <summary>
        /// This throws if the console has not yet been built, so every caller relies on
        /// Layout_vTasks_output having run.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 WebOutput()
        {
            return (Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTasks_output", true)[0];
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Builds a card for every active task of the default account and the console pane of each
        /// </summary>
        private void LoadTasksForAccount(bool Initial = false, bool KeepSelection = false)
        {
            string AccountUuid = Model.Accounts.DefaultUuid();
            // The account is recorded before the cards are built, so OpenViewEvent sees this
            // account as loaded.
            loadedAccountUuid = AccountUuid;
            Panel inlay = (Panel)Controls.Find("pnl_task-containerInlay", true)[0];
            // The cards are copied to a list before disposal, because disposing a control removes
            // it from the collection being walked.
            foreach (Control card in inlay.Controls.Cast<Control>().ToList())
            {
                card.Dispose();
            }
            // Without a default account the list is empty; otherwise it holds the account's active
            // tasks in the account's stored child sorting.
            loadTasksForAccountItemsList = AccountUuid == null ? new List<Model.Accounts.Tasks>() : Model.Accounts.Children(AccountUuid, Model.StatusSelection.Active, Model.GetChildSortingFromString(Model.Accounts.ByUuid(AccountUuid, Model.StatusSelection.Active).ChildSorting));
            // Each entry pairs a card's bottom edge with its height, in card order.
            loadTasksForAccounItemsPosition = new List<KeyValuePair<int, int>>();

            int top = 0;
            for (int i = 0; i < loadTasksForAccountItemsList.Count; i++)
            {
                Model.Accounts.Tasks task = loadTasksForAccountItemsList[i];
                // Each task is registered with the Runner under its list index before its card is
                // built.
                Runner.AddToUniqueCollection(AccountUuid, task, i);
                Panel body = new Panel() { Left = 0, Top = top, Width = 440, BackColor = ColorTranslator.FromHtml(Style.mainColor), Name = "pnl_vTask_body-" + task.Uuid };
                inlay.Controls.Add(body);
                // The body is added to the inlay first, and LoadSubTaskLayer then returns the
                // height the body takes.
                body.Height = LoadSubTaskLayer(i, false);
                // The right-edge mark is 6 pixels wide, spans the full card height and starts
                // hidden. BringToFront keeps it above the card's other children.
                Panel mark = new Panel() { Left = 440 - 6, Top = 0, Width = 6, Height = body.Height, BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor), Name = "pnl_task_tile_visible_mark_right-" + task.Uuid, Visible = false };
                body.Controls.Add(mark);
                mark.BringToFront();
                loadTasksForAccounItemsPosition.Add(new KeyValuePair<int, int>(top + body.Height, body.Height));
                // Cards of height 200 and 220 get tops 0 and 220, bottoms 200 and 440, and leave
                // top at 460.
                top += body.Height + taskContainerGap;
                // Each task gets its own output section in the console page, filled later by the
                // stream pump.
                WebOutput().ExecuteScriptAsync(Web.AddTask(task.Uuid, WebText_task));
            }
            // With no tasks the inlay keeps a height of 1 rather than 0.
            inlay.Height = Math.Max(top, 1);
            UpdateTaskItemsList();
            // KeepSelection skips switching the console to home, so ReloadTasks can reselect a
            // task without a flash of the home page.
            if (!KeepSelection)
            {
                WebOutput().ExecuteScriptAsync(Web.ShowHome(true));
            }
        }

        private void ResetSortTaskMode()
        {
            if (sortTaskMode)
            {
                SortTaskMode(false);
            }
        }

        private void ShowMenuExtra(bool Visible)
        {
            Panel menu = (Panel)Controls.Find("pnl_vTasks_extraMenu", true)[0];
            menu.Visible = Visible;
            // The menu is brought to the front so it covers the task cards beneath it.
            if (Visible) menu.BringToFront();
        }

        private void PlacholderAdd(string Name, string Placeholder)
        {
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            // This runs when focus leaves the box, so text of spaces only also turns back into the
            // placeholder.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                textBox.Text = Placeholder;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
        }

        private void PlaceholderKeyUp(string Name, string Placeholder)
        {
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            // On key up only a truly empty box gets the placeholder; spaces are kept.
            if (textBox.Text.Length == 0)
            {
                textBox.Text = Placeholder;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
        }

        /// <summary>
        /// The task the sender stands for, else the selected one, else the first
        /// </summary>
        private string SenderTaskUuid(object Sender)
        {
            // A ScriptyButton names its own task. Any other sender falls back to the selected
            // task, as long as that is not the empty string.
            string taskUuid = Sender is ScriptyButton button ? button.EP_TaskUuid : null;
            if (taskUuid == null && Runner.GetSingleVisibleTask() != "") taskUuid = Runner.GetSingleVisibleTask();
            // With neither a sender task nor a selection, the first task is used if one exists.
            return taskUuid ?? SetFirstTaskIfExists();
        }

        /// <summary>
        /// The caption is the message table's slot 6, so the warning appears under the caption of
        /// the action that was refused.
        /// </summary>
        private bool IsDesigner(string Caption)
        {
            if (!Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return Model.InstanceIsInDesignerMode;
        }

        /// <summary>
        /// Checks that the task exists and, where asked, does not run; shows the message of the table otherwise
        /// </summary>
        private bool TaskIsReady(string TaskUuid, string[] Messages, bool MustNotRun = true)
        {
            // A missing or inactive task shows slot 12 and stops. A running task shows slot 10 and
            // stops only when MustNotRun is true, so kill, open and info pass false.
            if (!Model.Accounts.Tasks.Exists(TaskUuid, Model.StatusSelection.Active))
            {
                MessageBox.Show(Messages[12], Messages[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (MustNotRun && Runner.IsTaskRunning(TaskUuid))
            {
                MessageBox.Show(Messages[10], Messages[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A config trail entry of a task change, with the account's new IdKey
        /// </summary>
        private static void TaskTrail(Model.AppAction Action, string TaskUuid, string AccountUuid, params KeyValuePair<int, string>[] Changed)
        {
            // Each pair gives a result node number and its new value, and the numbers are passed
            // through unchanged.
            List<Trail.Config.Result> result = Changed.Select(c => Trail.AddChangedValueToResult(c.Key, c.Value)).ToList();
            // Every task change is trailed twice, once for the task with its changed values and
            // once for its account with the account's IdKey under node 2.
            Trail.PropertiesChangedTrail(new List<Trail.Config>()
            {
                new Trail.Config() { Action = (int)Action, Uuid = TaskUuid, UuidType = (int)Model.UuidType.TaskUuid, ResultCollection = result },
                new Trail.Config() { Action = (int)Action, Uuid = AccountUuid, UuidType = (int)Model.UuidType.AccountUuid, ResultCollection = new List<Trail.Config.Result>() { Trail.AddChangedValueToResult(2, Model.Accounts.ByUuid(AccountUuid, Model.StatusSelection.Active).IdKey) } }
            });
        }

        private static KeyValuePair<int, string> Changed(int Node, string Value) => new KeyValuePair<int, string>(Node, Value);

        /// <summary>
        /// Reloads the cards and selects the task again
        /// </summary>
        private void ReloadTasks(string TaskUuid, Model.AppAction Action)
        {
            // The cards are rebuilt with the selection kept, then scrolled back to where the list
            // was, then refreshed.
            LoadTasksForAccount(false, true);
            ScrollTaskCoontainerToLastScrollPosition(Action);
            UpdateTaskItemsList();
            // The task is reselected only while it still exists and is active; after a delete, or
            // when given null, the console goes home.
            if (TaskUuid != null && Model.Accounts.Tasks.Exists(TaskUuid, Model.StatusSelection.Active))
            {
                SelectTaskByUuid(TaskUuid);
            }
            else
            {
                WebOutput().ExecuteScriptAsync(Web.ShowHome(true));
            }
        }
        #endregion

        #region Workers
        private void backgroundWorkerPrepareTaskStart_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is a list pairing each task uuid with its script parameters.
            // TaskStarter runs only for tasks that RunTask accepts as running in the foreground.
            foreach (KeyValuePair<string, List<Service.Script.Parameters>> task in (List<KeyValuePair<string, List<Service.Script.Parameters>>>)e.Argument)
            {
                if (Runner.RunTask(task.Key, task.Value, Runner.TaskState.RunningInForeground))
                {
                    Runner.TaskStarter();
                }
            }
            // The global indicator worker is started only when it is idle, because RunWorkerAsync
            // on a busy worker throws.
            if (!vHome.backgroundWorkerUpdateGlobalIndicator.IsBusy)
            {
                vHome.backgroundWorkerUpdateGlobalIndicator.RunWorkerAsync();
            }
            PrintTaskStreamAsync();
        }

        /// <summary>
        /// The console pump: prints new stream lines of the selected task and refreshes the cards
        /// </summary>
        private void backgroundWorkerPrintStream_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop ends only once the form is disposed; each pass sleeps
            // Runner.GuiUpdateConsole.
            while (!IsDisposed)
            {
                string taskUuid = Runner.GetSingleVisibleTask();
                if (!string.IsNullOrEmpty(taskUuid))
                {
                    // Stream lines are read from the stored position of the selected task, and a
                    // null read counts as no lines.
                    int position = Runner.GetConsoleTaskStreamLinkPosition(taskUuid);
                    List<string> links = Service.Stream.GetContent(taskUuid, position) ?? new List<string>();
                    string content = "";
                    for (int i = 0; i < links.Count; i++)
                    {
                        string[] link = Service.Stream.Print(links[i]);
                        // Each line that Stream.Print accepts becomes HTML coloured by its link
                        // type; rejected lines add nothing.
                        if (link != null) content += Web.AddContentChild(links, taskUuid, i, LinkColor(Service.Stream.GetLinkType(link[1])));
                    }
                    if (links.Count > 0)
                    {
                        // The script is sent through Invoke because the web view belongs to the UI
                        // thread. The last argument is true when the stored position was 0, which
                        // is the first fill for the task.
                        Invoke(new Action(() => WebOutput().ExecuteScriptAsync(Web.AddContent(content, taskUuid, position == 0))));
                        // The stored position becomes the number of lines just returned.
                        Runner.SetConsoleTaskStreamLinkPosition(taskUuid, links.Count);
                        // Passing the stream line limit shows the auto clean notice for that task.
                        if (Service.Stream.IsMaxActiveStreamLinksOverreached(taskUuid)) Invoke(new Action(() => ShowCleanInformation(taskUuid)));
                    }
                    // A task is marked completed once it is completing and neither running nor
                    // preparing, and its cards are refreshed once.
                    if (Runner.IsTaskCompleting(taskUuid) && !Runner.IsTaskRunning(taskUuid) && !Runner.IsTaskPreparing(taskUuid))
                    {
                        Runner.SetTaskCompleted(taskUuid);
                        Invoke(new Action(UpdateTaskItemsList));
                    }
                }
                // runningCards is checked as well, so one more update runs after the last task
                // stops and refreshes the cards.
                if (Runner.CountRunningTasks("") > 0 || runningCards.Count > 0)
                {
                    Invoke(new Action(UpdateStopwatches));
                }
                Thread.Sleep(Runner.GuiUpdateConsole);
            }
        }

        private static string LinkColor(Service.Stream.LinkType Type)
        {
            switch (Type)
            {
                case Service.Stream.LinkType.Error: return Style.outputErrorColor;
                case Service.Stream.LinkType.ErrorInScript: return Style.outputErrorInScriptColor;
                case Service.Stream.LinkType.ErrorNotFoundScript: return Style.outputErrorNotFoundScriptColor;
                case Service.Stream.LinkType.Done: return Style.outputDoneColor;
                case Service.Stream.LinkType.Canceled: return Style.outputCanceledColor;
                // A warning line is drawn in the system notification colour. Any link type not
                // listed gets the plain text colour.
                case Service.Stream.LinkType.Warning: return Style.outputSystemNotificationColor;
                default: return Style.outputTextColor;
            }
        }

        /// <summary>
        /// This holds the running task uuids from the previous stopwatch update, in card order.
        /// </summary>
        private List<string> runningCards = new List<string>();

        /// <summary>
        /// Live stopwatch of the cards of tasks running in the foreground; the cards are refreshed
        /// when a task of the account has just started or ended
        /// </summary>
        private void UpdateStopwatches()
        {
            // The running tasks are taken in card order, so the comparison below detects starts
            // and stops but not mere reordering.
            List<string> running = loadTasksForAccountItemsList.Select(t => t.Uuid).Where(Runner.IsTaskRunning).ToList();
            // Any change in the running set, a start or an end, refreshes the cards once. For
            // example, [] becoming [A] triggers a refresh, and [A] becoming [A] does not.
            if (!running.SequenceEqual(runningCards)) UpdateTaskItemsList();
            runningCards = running;
            foreach (string taskUuid in running)
            {
                Runner item = Runner.GetCollectionItem(taskUuid);
                // Only tasks running in the foreground whose card shows a stopwatch label are
                // updated.
                if (item != null && Runner.IsTaskRunningInForeground(taskUuid) && Controls.Find("lab_stopwatch-" + taskUuid, true).Length > 0)
                {
                    Controls.Find("lab_stopwatch-" + taskUuid, true)[0].Text = Runner.StopWatchFormat(item.TaskStopwatch);
                }
            }
        }

        /// <summary>
        /// While sort mode is on, applies the arrows again after a move
        /// </summary>
        private void backgroundWorkerSortTaskMode_DoWork(object sender, DoWorkEventArgs e)
        {
            while (sortTaskMode && !IsDisposed)
            {
                if (sortTaskModeAction)
                {
                    // The flag is cleared before the redraw, so a move made during the redraw sets
                    // it again and is picked up on the next pass.
                    sortTaskModeAction = false;
                    // Sort mode is checked again on the UI thread, because it may have been turned
                    // off while the Invoke waited.
                    Invoke(new Action(() => { if (sortTaskMode) SortTaskMode(true); }));
                }
                Thread.Sleep(Runner.GuiUpdateConsole);
            }
        }
        #endregion

        #region Events
        private void event_taskContainer_Scroll(object sender, EventArgs e)
        {
            // The scroll value is stored for later scroll restores.
            taskPanelScrollPosition = taskContainerScrollable.VerticalScroll.Value;
            UpdateTaskItemsList();
        }

        private void event_taskCurrent_Click(object sender, EventArgs e)
        {
            // Labels, text boxes, picture boxes and panels of a card carry the task uuid. Any
            // other sender gives null and does nothing.
            string taskUuid = sender switch
            {
                ScriptyLabel label => label.EP_TaskUuid,
                ScriptyTextBox textBox => textBox.EP_TaskUuid,
                ScriptyPictureBox pictureBox => pictureBox.EP_TaskUuid,
                ScriptyRoundCornerPanel panel => panel.EP_TaskUuid,
                _ => null
            };
            // A click on the task already shown does not select it again.
            if (taskUuid != null && taskUuid != Runner.GetSingleVisibleTask())
            {
                SelectTaskByUuid(taskUuid);
            }
        }

        private void event_taskRun_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string taskUuid = SenderTaskUuid(sender);
            // The task must exist and must not already be running. It is selected before the run
            // so the console shows its output.
            if (!TaskIsReady(taskUuid, MessageBox_taskRunning)) return;
            SelectTaskByUuid(taskUuid);
            RunTaskInForeground(new List<string>() { taskUuid });
        }

        private void event_taskRun_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // The Enter key is marked handled and its key press suppressed, so the text box
                // gets no newline.
                e.Handled = true;
                e.SuppressKeyPress = true;
                string taskUuid = ((ScriptyTextBox)sender).EP_TaskUuid;
                if (!TaskIsReady(taskUuid, MessageBox_taskRunning)) return;
                SelectTaskByUuid(taskUuid);
                RunTaskInForeground(new List<string>() { taskUuid });
            }
        }

        private void event_taskRunAll_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            // Only tasks of the loaded account that are not already running are collected, in card
            // order.
            List<string> taskUuids = loadTasksForAccountItemsList.Select(t => t.Uuid).Where(t => !Runner.IsTaskRunning(t)).ToList();
            // When every task is running, or there are none, the table's slot 12 text is shown and
            // nothing starts.
            if (taskUuids.Count == 0)
            {
                MessageBox.Show(MessageBox_taskRunning[12], MessageBox_taskRunning[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            RunTaskInForeground(taskUuids);
            // The id matches the smart button's index in the smart button array, as do the other
            // counts: open 0, info 1, clean 2, sort 4, clone 5, delete 6, add 7.
            SmartButtonsAddCountForButtonId(10);
        }

        private void event_taskKill_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string taskUuid = SenderTaskUuid(sender);
            // Only existence is checked here. A task that runs outside this app, or not in the
            // foreground, gets the slot 10 message instead.
            if (!TaskIsReady(taskUuid, MessageBox_taskKilling, false)) return;
            if (!Runner.IsTaskRunningInForeground(taskUuid))
            {
                MessageBox.Show(MessageBox_taskKilling[10], MessageBox_taskKilling[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Killing only signals the task's cancellation token; nothing happens when the Runner
            // has no token for the task.
            Runner.GetTaskThreadCancellationToken(taskUuid)?.Cancel();
        }

        private void event_taskOpen_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string taskUuid = SenderTaskUuid(sender);
            if (!TaskIsReady(taskUuid, MessageBox_taskEditing, false)) return;
            // The path is wrapped in quotes so that a path with spaces reaches the editor as one
            // argument. A failure to start the editor is logged, and the use is still counted.
            try { Process.Start(Settings.DefaultEditor(), "\"" + Model.Accounts.Tasks.ByUuid(taskUuid).Path + "\""); }
            catch (Exception ex) { logger.Error(ex, "Can't open the script in the editor"); }
            SmartButtonsAddCountForButtonId(0);
        }

        private void event_taskInfo_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string taskUuid = SenderTaskUuid(sender);
            if (!TaskIsReady(taskUuid, MessageBox_taskEditing, false)) return;
            SelectTaskByUuid(taskUuid);
            ShowTaskInformation(taskUuid);
            SmartButtonsAddCountForButtonId(1);
        }

        private void event_taskClean_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string taskUuid = SenderTaskUuid(sender);
            // A running task is refused, because its stream file is in use.
            if (!TaskIsReady(taskUuid, MessageBox_taskCleaning)) return;
            // The stream file goes to the archive, the console starts anew
            Model.Archive(Model.AppDirectories.Work, taskUuid);
            // The work directory is archived before the stream is cleared, then the console
            // position is reset to 0 so the next pump starts from the first line.
            Service.Stream.ClearStream(taskUuid, Model.DefaultAppDirectories(Model.AppDirectories.Work));
            Runner.ClearConsoleTaskStreamLinkPosition(taskUuid);
            SelectTaskByUuid(taskUuid);
            ClearTaskOutput(taskUuid);
            SmartButtonsAddCountForButtonId(2);
        }

        private void event_activateSortTaskMode_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            if (!IsDesigner(MessageBox_taskSorting[6])) return;
            // Turning sort mode on needs no running tasks, while turning it off is always allowed.
            if (!sortTaskMode && Runner.CountRunningTasks("") > 0)
            {
                MessageBox.Show(MessageBox_taskSorting[10], MessageBox_taskSorting[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SortTaskMode(!sortTaskMode);
            SmartButtonsAddCountForButtonId(4);
        }

        private void event_sortTaskOneLevelUp_Click(object sender, EventArgs e) => SortTaskOneLevel((ScriptyRoundCornerPanel)sender, true);

        private void event_sortTaskOneLevelDown_Click(object sender, EventArgs e) => SortTaskOneLevel((ScriptyRoundCornerPanel)sender, false);

        private void SortTaskOneLevel(ScriptyRoundCornerPanel Sender, bool Up)
        {
            if (!IsDesigner(MessageBox_taskSorting[6])) return;
            // Nothing happens when RankUp or RankDown returns false. Otherwise the new rank is
            // trailed, the cards are rebuilt, and the sort arrows are applied to the new cards.
            if (Up ? Model.Accounts.Tasks.RankUp(Sender.EP_TaskUuid, Sender.EP_AccountUuid) : Model.Accounts.Tasks.RankDown(Sender.EP_TaskUuid, Sender.EP_AccountUuid))
            {
                TaskTrail(Up ? Model.AppAction.TaskReorderUp : Model.AppAction.TaskReorderDown, Sender.EP_TaskUuid, Sender.EP_AccountUuid, Changed(16, Model.Accounts.Tasks.ByUuid(Sender.EP_TaskUuid).Rank));
                ReloadTasks(Sender.EP_TaskUuid, Model.AppAction.None);
                SortTaskMode(true);
            }
        }

        private void event_taskClone_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            if (!IsDesigner(MessageBox_taskCloning[6])) return;
            string taskUuid = SenderTaskUuid(sender);
            if (!TaskIsReady(taskUuid, MessageBox_taskCloning)) return;
            // The clone goes into the same account as its source.
            string accountUuid = Model.Accounts.Tasks.ByUuid(taskUuid).AccountUuid;
            Exchange exchange = Model.Accounts.Tasks.Clone(taskUuid, accountUuid);
            Trail.PropertiesChangedTrail(exchange.ConfigTrailList);
            // The clone is selected when the model reports Good; otherwise the source task stays
            // selected.
            ReloadTasks(exchange.Feedback == Exchange.FeedbackStatus.Good ? exchange.TaskUuid : taskUuid, Model.AppAction.TaskClone);
            SmartButtonsAddCountForButtonId(5);
        }

        private void event_taskDelete_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            if (!IsDesigner(MessageBox_taskDeleting[6])) return;
            string taskUuid = SenderTaskUuid(sender);
            if (!TaskIsReady(taskUuid, MessageBox_taskDeleting)) return;
            Model.Accounts.Tasks task = Model.Accounts.Tasks.ByUuid(taskUuid);
            // The task's title replaces <title> in the question, and any answer other than Yes
            // stops without counting.
            if (MessageBox.Show(MessageBox_taskDeleting[8].Replace("<title>", task.Title), MessageBox_taskDeleting[6], MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            if (Model.Accounts.Tasks.Delete(taskUuid, task.AccountUuid))
            {
                TaskTrail(Model.AppAction.TaskDelete, taskUuid, task.AccountUuid, Changed(10, Model.propertiesValue_deleted));
                // The selection is cleared before reloading, so the reload with null shows the
                // console home.
                Runner.SetSingleVisibleTask("");
                ReloadTasks(null, Model.AppAction.None);
            }
            // This counts once the question is answered Yes, whether or not Delete succeeded.
            SmartButtonsAddCountForButtonId(6);
        }

        private void event_taskAddCreate_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            string accountUuid = Model.Accounts.DefaultUuid();
            // The library panel opens for the default account with the selected task as its
            // target.
            SelectionPanel(true, accountUuid, Runner.GetSingleVisibleTask(), Model.AppAction.TaskAdd);
            LoadAddSelectionList(listViewLibrary, accountUuid);
            ListViewAddHideHorizontalScrollBar();
            ResetSortTaskMode();
            listViewLibrary.Focus();
            SmartButtonsAddCountForButtonId(7);
        }

        private void event_newTask_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            ResetSortTaskMode();
            CreateNewTaskCG(true);
        }

        private void event_extraMenu_Click(object sender, EventArgs e)
        {
            // Each click toggles the menu between shown and hidden.
            ShowMenuExtra(!Controls.Find("pnl_vTasks_extraMenu", true)[0].Visible);
        }

        private void event_createNewTaskCancel_Click(object sender, EventArgs e)
        {
            CreateNewTaskCG(false);
        }

        /// <summary>
        /// The button path closes the form after creating a task. Pressing Enter in the title box
        /// keeps it open for the next one.
        /// </summary>
        private void event_newTaskEnter_Click(object sender, EventArgs e)
        {
            CreateNewTask(false);
        }

        private void event_newTaskEnter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                CreateNewTask(true);
            }
            else if (sender is TextBox)
            {
                // Keys other than Enter go to the placeholder handling of the title box.
                PlaceholderKeyDown("txt_vTasks_createTask_titleInput", Placeholder_taskTitle);
            }
        }

        /// <summary>
        /// Creates a task from the form; Enter keeps the form open, the button closes it
        /// </summary>
        private void CreateNewTask(bool KeepOpen)
        {
            if (!IsDesigner(MessageBox_taskCreation[6])) return;
            string accountUuid = Model.Accounts.DefaultUuid();
            string title = ((TextBox)Controls.Find("txt_vTasks_createTask_titleInput", true)[0]).Text;
            // When no type is selected the task is made as a PowerShell task.
            string type = (string)((ComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).SelectedItem ?? Service.Script.Language.Powershell.Title;
            // A blank title or one still showing the placeholder shows the slot 8 text and stops.
            if (title.Trim().Length == 0 || title == Placeholder_taskTitle)
            {
                MessageBox.Show(MessageBox_taskCreation[8], MessageBox_taskCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only the C# type creates a C# task; any other selected title creates a PowerShell
            // task.
            string taskUuid = type == Service.Script.Language.CSharp.Title ? Model.Accounts.Tasks.AddCSharp(title, accountUuid) : Model.Accounts.Tasks.AddPowerShell(title, accountUuid);
            // A null uuid means the model did not add the task; nothing is remembered, trailed or
            // reloaded.
            if (taskUuid == null) return;
            Model.Accounts.RememberLastTaskType(type, accountUuid);
            Model.Accounts.Tasks task = Model.Accounts.Tasks.ByUuid(taskUuid);
            // The create trail records every stored field of the new task under nodes 8 to 16.
            TaskTrail(Model.AppAction.TaskCreate, taskUuid, accountUuid, Changed(8, task.Title), Changed(9, task.Uuid), Changed(10, task.Status), Changed(11, task.File), Changed(12, task.Type), Changed(13, task.Path), Changed(14, task.Description), Changed(15, task.AccountUuid), Changed(16, task.Rank));
            ((TextBox)Controls.Find("txt_vTasks_createTask_titleInput", true)[0]).Text = Placeholder_taskTitle;
            // The title is reset to the placeholder before the reload, and the new task is
            // selected afterwards.
            ReloadTasks(taskUuid, Model.AppAction.TaskCreate);
            CreateNewTaskCG(KeepOpen);
        }

        private void event_parameterDelete_Click(object sender, EventArgs e)
        {
            if (!IsDesigner(MessageBox_parameterDeleting[6])) return;
            ScriptyButton button = (ScriptyButton)sender;
            if (!TaskIsReady(button.EP_TaskUuid, MessageBox_parameterDeleting)) return;
            // The trail and the reload run only when the model reports the parameter deleted.
            if (Model.Accounts.Tasks.Parameters.Delete(button.EP_ParameterUuid, button.EP_AccountUuid))
            {
                Trail.PropertiesChangedTrail(new List<Trail.Config>()
                {
                    new Trail.Config() { Action = (int)Model.AppAction.ParameterDelete, Uuid = button.EP_ParameterUuid, UuidType = (int)Model.UuidType.ParameterUuid, ResultCollection = new List<Trail.Config.Result>() { Trail.AddChangedValueToResult(18, Model.propertiesValue_deleted) } }
                });
                ReloadTasks(button.EP_TaskUuid, Model.AppAction.ParameterDelete);
            }
        }

        /// <summary>
        /// Stores a variable value edited on its card
        /// </summary>
        private void event_parameterValue_TextChanged(object sender, EventArgs e)
        {
            ScriptyTextBox box = (ScriptyTextBox)sender;
            // A value is stored only in designer mode while the task is not running, and only when
            // the model reports it remembered. Otherwise the edit stays in the box unsaved.
            if (Model.InstanceIsInDesignerMode && !Runner.IsTaskRunning(box.EP_TaskUuid) && Model.Accounts.Tasks.Parameters.RememberValue(box.Text, box.EP_ParameterUuid))
            {
                // Every saved label of the task shows the saved text.
                foreach (Control label in Controls.Find("lab_config_saved-" + box.EP_TaskUuid, true)) label.Text = AutoSave_saved;
            }
        }

        private void event_selectAccountDestination_Click(object sender, EventArgs e)
        {
            string accountUuid = Model.Accounts.DefaultUuid();
            if (accountUuid == null) return;
            // The account's repository opens in the file explorer, and a failure is logged.
            try { Process.Start("explorer.exe", Model.Accounts.ByUuid(accountUuid, Model.StatusSelection.Active).Repository); }
            catch (Exception ex) { logger.Error(ex, "Can't open file explorer"); }
        }

        #region Selection panel
        private void event_selectionPanelCreate_Click(object sender, EventArgs e)
        {
            // The panel's selection type picks the action, and a type not listed does nothing.
            switch (((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_TaskSelectionType)
            {
                case Model.AppAction.TaskLink: event_selectionPanelFollowed_main(); break;
                case Model.AppAction.TaskKeys: event_selectionPanelKeys_main(); break;
                case Model.AppAction.TaskAdd: event_selectionPanelAdd_main(); break;
                case Model.AppAction.TaskEditStuff: event_selectionPanelEditStuff_main(); break;
            }
        }

        private void event_selectionPanelCancel_Click(object sender, EventArgs e)
        {
            SelectionPanel(false, null, null, Model.AppAction.None);
        }

        /// <summary>
        /// Enter or double click runs the panel's action, Ctrl+A selects every row
        /// </summary>
        private void SelectionListKeyDown(ListView ListView, KeyEventArgs e, Action Main)
        {
            // Enter and Ctrl+A are checked separately, so Enter still runs the action when Ctrl is
            // held.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                Main();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.A && e.Control)
            {
                foreach (ListViewItem item in ListView.Items) item.Selected = true;
            }
        }

        private void event_selectionPanelCreateFollowed_DoubleClick(object sender, EventArgs e) => event_selectionPanelFollowed_main();
        private void event_selectionPanelCreateFollowed_KeyDown(object sender, KeyEventArgs e) => SelectionListKeyDown(listViewFollowedBys, e, event_selectionPanelFollowed_main);
        private void event_selectionPanelCreateKeys_DoubleClick(object sender, EventArgs e) => event_selectionPanelKeys_main();
        private void event_selectionPanelCreateKeys_KeyDown(object sender, KeyEventArgs e) => SelectionListKeyDown(listViewKeys, e, event_selectionPanelKeys_main);
        private void event_selectionPanelCreateAdd_DoubleClick(object sender, EventArgs e) => event_selectionPanelAdd_main();
        private void event_selectionPanelCreateAdd_KeyDown(object sender, KeyEventArgs e) => SelectionListKeyDown(listViewLibrary, e, event_selectionPanelAdd_main);

        /// <summary>
        /// Enter saves the edit, and other keys go to the title placeholder handling.
        /// </summary>
        private void event_selectionPanelEditTextTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                event_selectionPanelEditStuff_main();
            }
            else
            {
                PlaceholderKeyDown("txt_vTasks_selectionPanel_title", Placeholder_taskTitle);
            }
        }

        private void event_selectionPanelEditTextDescription_KeyDown(object sender, KeyEventArgs e)
        {
            // Plain Enter is left to the description box; only Ctrl+Enter saves.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter && e.Control)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                event_selectionPanelEditStuff_main();
            }
            else
            {
                PlaceholderKeyDown("txt_vTasks_selectionPanel_description", Placeholder_taskDescription);
            }
        }

        /// <summary>
        /// Links the selected accounts or tasks as follow-ups of the task
        /// </summary>
        private void event_selectionPanelFollowed_main()
        {
            if (!IsDesigner(MessageBox_taskFollowing[6])) return;
            ScriptyRoundCornerPanelTop panel = (ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0];
            // With nothing selected, the slot 12 text is shown and nothing is linked.
            if (listViewFollowedBys.SelectedItems.Count == 0)
            {
                MessageBox.Show(MessageBox_taskFollowing[12], MessageBox_taskFollowing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (ListViewItem item in listViewFollowedBys.SelectedItems)
            {
                // Account "A" with task "T" gives the link "A/T", while a row with an empty task
                // column links the whole account as "A".
                string link = item.Text + (item.SubItems[1].Text != "" ? "/" + item.SubItems[1].Text : "");
                // The task itself and links it already has are skipped, so a duplicate selection
                // adds no second parameter.
                if (item.SubItems[1].Text != panel.EP_TaskUuid && !Model.Accounts.Tasks.IsLinked(panel.EP_TaskUuid, link))
                {
                    string parameterUuid = Model.Accounts.Tasks.Parameters.Add(link, panel.EP_TaskUuid, panel.EP_AccountUuid, Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Followed));
                    // Each new follow-up is trailed with its parameter uuid, its link and the
                    // followed marker.
                    TaskTrail(Model.AppAction.TaskLink, panel.EP_TaskUuid, panel.EP_AccountUuid, Changed(17, parameterUuid), Changed(19, link), Changed(20, Model.propertiesValue_followed));
                }
            }
            // The uuid is taken from the panel before the panel is closed, and the reload uses it
            // afterwards.
            string taskUuid = panel.EP_TaskUuid;
            SelectionPanel(false, null, null, Model.AppAction.TaskLink);
            ReloadTasks(taskUuid, Model.AppAction.None);
        }

        /// <summary>
        /// Stores the edited title and description of the task
        /// </summary>
        private void event_selectionPanelEditStuff_main()
        {
            if (!IsDesigner(MessageBox_taskEditing[6])) return;
            ScriptyRoundCornerPanelTop panel = (ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0];
            string title = ((TextBox)Controls.Find("txt_vTasks_selectionPanel_title", true)[0]).Text;
            string description = ((TextBox)Controls.Find("txt_vTasks_selectionPanel_description", true)[0]).Text;
            // The title is checked before the task, so an empty title is reported even for a
            // running task.
            if (title.Trim().Length == 0 || title == Placeholder_taskTitle)
            {
                MessageBox.Show(MessageBox_taskEditing[8], MessageBox_taskEditing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The placeholder description is stored as empty, and line breaks become "<br>", so
            // "a" then "b" on two lines is stored as "a<br>b".
            description = description == Placeholder_taskDescription ? "" : description.Replace(Environment.NewLine, "<br>");
            if (!TaskIsReady(panel.EP_TaskUuid, MessageBox_taskEditing)) return;
            // The title and the description are stored separately, and both are trailed together
            // as nodes 8 and 14.
            Model.Accounts.Tasks.RememberTitle(panel.EP_TaskUuid, panel.EP_AccountUuid, title);
            Model.Accounts.Tasks.RememberDescription(panel.EP_TaskUuid, panel.EP_AccountUuid, description);
            TaskTrail(Model.AppAction.TaskEditStuff, panel.EP_TaskUuid, panel.EP_AccountUuid, Changed(8, title), Changed(14, description));
            string taskUuid = panel.EP_TaskUuid;
            SelectionPanel(false, null, null, Model.AppAction.TaskEditStuff);
            ReloadTasks(taskUuid, Model.AppAction.None);
        }
        #endregion
        #endregion
    }
}
