/*
 * Builds the dashboard's start view, which has jump buttons to the other views, a line of today's
 * run counts and a list of task shortcuts that can be added, run and deleted. Layout_content
 * creates every control once under a fixed name. OpenViewEvent later finds those controls by name,
 * fills in the counts, refills the task combo box together with shortcutTaskUuids, and redraws the
 * shortcut rows through LoadShortcuts. Adding or deleting a shortcut needs designer mode, writes a
 * config trail entry and redraws the list. Running a shortcut first checks that its task is still
 * active, then hands it to the Runner.
 */
using Scripty.Service;

namespace Scripty.Dashboard
{
    public class vTopics : vFrameView
    {
        /// <summary>
        /// The order must follow Views.vType from value 1 on, because Layout_content tags the i-th
        /// button with (Views.vType)(i + 1).
        /// </summary>
        private static readonly string[] JumpTitle = { "Accounts", "Tasks", "Trails", "Keys", "Settings" };
        /// <summary>
        /// OpenViewEvent replaces each placeholder with one of the four Trail counts for today.
        /// </summary>
        private static readonly string TodayInfo = "Today: <foreground> successful runs in the app, <background> in the background, <foregroundErrors> with errors in the app, <backgroundErrors> in the background";
        private static readonly string ShortcutsTitle = "Shortcuts";
        private static readonly string ToolTipText_addShortcut = "Add a shortcut for the chosen task";
        private static readonly string ToolTipText_runShortcut = "Run the task";
        private static readonly string ToolTipText_deleteShortcut = "Delete the shortcut";
        private static readonly string MessageBox_instanceIsNotInDesignerMode = "This app instnace is not in designer mode, only one of multiple open app instances is in desginer mode";
        private static readonly string MessageBox_shortcutWarning = "Shortcut warning";
        private static readonly string MessageBox_shortcutTaskNotActive = "The task of this shortcut is not active";
        /// <summary>
        /// Runs parallel to the combo box items, so item k belongs to the task uuid at index k.
        /// event_addShortcut_Click reads this list by SelectedIndex.
        /// </summary>
        private readonly List<string> shortcutTaskUuids = new List<string>();

        public vTopics(vHome Parent) : base(Parent, "Topics - Where to go from here...")
        {
        }

        public override void OpenViewEvent()
        {
            // Relies on Layout_content having already created the label under this name.
            Controls.Find("lab_vTopics_today", true)[0].Text = TodayInfo
                .Replace("<foreground>", Trail.GetTrailsTodayInForegroundCount().ToString())
                .Replace("<background>", Trail.GetTrailsTodayInBackgroundCount().ToString())
                .Replace("<foregroundErrors>", Trail.GetTrailsTodayWithErrorsInForegroundCount().ToString())
                .Replace("<backgroundErrors>", Trail.GetTrailsTodayWithErrorsInBackgroundCount().ToString());

            // Active tasks of active accounts can get a shortcut
            ComboBox tasks = (ComboBox)Controls.Find("cmb_vTopics_shortcutTask", true)[0];
            // Both lists are cleared together so their indices stay aligned after every reopening
            // of the view.
            tasks.Items.Clear();
            shortcutTaskUuids.Clear();
            // Only active tasks of active accounts are listed: accounts in rank order, and tasks
            // in each account's own child sorting.
            foreach (Model.Accounts account in Model.Accounts.All(Model.StatusSelection.Active, Model.SortingType.Ranking))
            {
                foreach (Model.Accounts.Tasks task in Model.Accounts.Children(account.Uuid, Model.StatusSelection.Active, Model.GetChildSortingFromString(account.ChildSorting)))
                {
                    tasks.Items.Add(Model.CreatePath(account.Uuid, task.Uuid, Model.StatusSelection.Active, null, true, true, true, ""));
                    shortcutTaskUuids.Add(task.Uuid);
                }
            }
            // With no tasks SelectedIndex stays -1, and the add handler then returns without doing
            // anything.
            if (tasks.Items.Count > 0) tasks.SelectedIndex = 0;
            LoadShortcuts();
        }

        /// <summary>
        /// One row a shortcut: its rocket (disabled or deleted where its task is), path and delete button
        /// </summary>
        private void LoadShortcuts()
        {
            Panel list = (Panel)Controls.Find("pnl_vTopics_shortcuts", true)[0];
            // Copied with ToList first, because disposing a control removes it from list.Controls
            // while the loop is still running.
            foreach (Control row in list.Controls.Cast<Control>().ToList()) row.Dispose();
            int top = 0;
            foreach (Shortcuts shortcut in Shortcuts.All(Model.StatusSelection.Active, Model.SortingType.Ranking))
            {
                // Three states come from these checks: active, inactive, or neither, which counts
                // as deleted and also covers a task that no longer exists.
                bool active = Model.Accounts.Tasks.Exists(shortcut.TriggerUuid, Model.StatusSelection.Active);
                bool inactive = Model.Accounts.Tasks.Exists(shortcut.TriggerUuid, Model.StatusSelection.Inactive);
                // Fetched in any status only for its path. When it has no AccountUuid, the label
                // falls back to the raw trigger uuid.
                Model.Accounts.Tasks task = Model.Accounts.Tasks.ByUuid(shortcut.TriggerUuid, Model.StatusSelection.All);
                ScriptyButton run = ShortcutButton(active ? vHome.SvgRocket : inactive ? vHome.SvgRocketDisabled : vHome.SvgRocketDeleted, ToolTipText_runShortcut, event_runShortcut_Click, 0, top, "btn_vTopics_shortcutRun-" + shortcut.Uuid);
                // The button keeps the task uuid and its status as they were at drawing time.
                // event_runShortcut_Click checks both again.
                run.EP_TaskUuid = shortcut.TriggerUuid;
                run.EP_Status = active ? Model.StatusSelection.Active : inactive ? Model.StatusSelection.Inactive : Model.StatusSelection.Deleted;
                list.Controls.Add(run);
                // The label starts at 50 and is list.Width - 100 wide, which leaves room for the
                // delete button at list.Width - 36.
                list.Controls.Add(new Label()
                {
                    Left = 50,
                    Top = top,
                    Size = new Size(list.Width - 100, 36),
                    TextAlign = ContentAlignment.MiddleLeft,
                    AutoEllipsis = true,
                    Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = ColorTranslator.FromHtml(active ? Style.mainTextColor : Style.mainTextDisabledColor),
                    Text = task.AccountUuid == null ? shortcut.TriggerUuid : Model.CreatePath(task.AccountUuid, task.Uuid, Model.StatusSelection.All, null, true, true, true, ""),
                    Name = "lab_vTopics_shortcut-" + shortcut.Uuid
                });
                ScriptyButton delete = ShortcutButton(vHome.SvgDeleteShortcutItem, ToolTipText_deleteShortcut, event_deleteShortcut_Click, list.Width - 36, top, "btn_vTopics_shortcutDelete-" + shortcut.Uuid);
                // Unlike the run button, this field holds the shortcut uuid rather than a task
                // uuid, and event_deleteShortcut_Click passes it to Shortcuts.Delete.
                delete.EP_TaskUuid = shortcut.Uuid;
                list.Controls.Add(delete);
                // Rows are 46 px apart, so the third row starts at top 92. Each row is a 36 px
                // label with 32 px buttons.
                top += 46;
            }
        }

        private ScriptyButton ShortcutButton(Image Image, string ToolTip, EventHandler Click, int Left, int Top, string Name)
        {
            // Top + 2 centres the 32 px button inside the 36 px row height.
            ScriptyButton button = new ScriptyButton()
            {
                Left = Left,
                Top = Top + 2,
                Size = new Size(32, 32),
                FlatStyle = FlatStyle.Flat,
                FlatAppearance = { BorderSize = 0, MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor), MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor) },
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                BackgroundImage = Image,
                BackgroundImageLayout = ImageLayout.Zoom,
                Cursor = Cursors.Hand,
                Name = Name
            };
            button.Click += Click;
            new ScriptyToolTip().SetToolTip(button, ToolTip);
            return button;
        }

        private void event_jumpToView_Click(object sender, EventArgs e)
        {
            // Each case only sets the matching jump flag on parentForm. No view is opened here.
            switch (((ScriptyButton)sender).EP_View)
            {
                case Views.vType.Accounts: parentForm.JumpToViewAccounts = true; break;
                case Views.vType.Tasks: parentForm.JumpToViewTasks = true; break;
                case Views.vType.Trails: parentForm.JumpToViewTraisl = true; break;
                case Views.vType.Keys: parentForm.JumpToViewCronjobs = true; break;
                case Views.vType.Settings: parentForm.JumpToViewSettings = true; break;
            }
        }

        private void event_runShortcut_Click(object sender, EventArgs e)
        {
            ScriptyButton run = (ScriptyButton)sender;
            // The status saved at drawing time and the current store are both checked, because the
            // task may have been disabled or deleted after the list was drawn.
            if (run.EP_Status != Model.StatusSelection.Active || !Model.Accounts.Tasks.Exists(run.EP_TaskUuid, Model.StatusSelection.Active))
            {
                MessageBox.Show(MessageBox_shortcutTaskNotActive, MessageBox_shortcutWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A task made since the start is not in the runner's collection yet
            Model.Accounts.Tasks task = Model.Accounts.Tasks.ByUuid(run.EP_TaskUuid);
            // Adds the task to the runner's collection, with its index from IndexByUuid, before it
            // is run.
            Runner.AddToUniqueCollection(task.AccountUuid, task, Model.Accounts.Tasks.IndexByUuid(task.Uuid));
            Runner.RunTaskFromShortcut(run.EP_TaskUuid);
            // Starts the indicator worker only when it is idle, because RunWorkerAsync on a busy
            // BackgroundWorker throws.
            if (!vHome.backgroundWorkerUpdateGlobalIndicator.IsBusy) vHome.backgroundWorkerUpdateGlobalIndicator.RunWorkerAsync();
        }

        /// <summary>
        /// Shows the warning when the instance is not the designer, and returns the flag so that
        /// callers can stop.
        /// </summary>
        private bool IsDesigner()
        {
            if (!Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_shortcutWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return Model.InstanceIsInDesignerMode;
        }

        /// <summary>
        /// A config trail entry of a shortcut change
        /// </summary>
        private static void ShortcutTrail(Model.AppAction Action, string ShortcutUuid, params Trail.Config.Result[] Result)
        {
            // Wraps a single change in a one-item list, with the action and uuid type cast to int.
            Trail.PropertiesChangedTrail(new List<Trail.Config>() { new Trail.Config() { Action = (int)Action, Uuid = ShortcutUuid, UuidType = (int)Model.UuidType.ShortcutUuid, ResultCollection = Result.ToList() } });
        }

        private void event_addShortcut_Click(object sender, EventArgs e)
        {
            int index = ((ComboBox)Controls.Find("cmb_vTopics_shortcutTask", true)[0]).SelectedIndex;
            // IsDesigner runs first, so the designer warning appears even when no task is
            // selected.
            if (!IsDesigner() || index < 0) return;
            // A null result means nothing was saved, so no trail is written and the list is not
            // redrawn.
            string shortcutUuid = Shortcuts.Add(shortcutTaskUuids[index]);
            if (shortcutUuid == null) return;
            Shortcuts shortcut = Shortcuts.ByUuid(shortcutUuid);
            // Records the new shortcut's TriggerUuid, Uuid, Status and Rank, as read back from the
            // store after saving.
            ShortcutTrail(Model.AppAction.ShortcutCreate, shortcutUuid, Trail.AddChangedValueToResult(41, shortcut.TriggerUuid), Trail.AddChangedValueToResult(42, shortcut.Uuid), Trail.AddChangedValueToResult(43, shortcut.Status), Trail.AddChangedValueToResult(44, shortcut.Rank));
            LoadShortcuts();
        }

        private void event_deleteShortcut_Click(object sender, EventArgs e)
        {
            if (!IsDesigner()) return;
            string shortcutUuid = ((ScriptyButton)sender).EP_TaskUuid;
            // A trail entry is written only on a successful delete, but the list is redrawn either
            // way.
            if (Shortcuts.Delete(shortcutUuid))
            {
                ShortcutTrail(Model.AppAction.ShortcutDelete, shortcutUuid, Trail.AddChangedValueToResult(43, Model.propertiesValue_deleted));
            }
            LoadShortcuts();
        }

        /// <summary>
        /// The ways to the other views, today's counts and the shortcuts
        /// </summary>
        protected override void Layout_content(Panel frame)
        {
            List<ScriptyButton> jumps = Layout_bar(frame, JumpTitle, "btn_vTopics_jump", Style.mainHighlightColor, event_jumpToView_Click);
            for (int i = 0; i < jumps.Count; i++)
            {
                // This tag is what event_jumpToView_Click switches on.
                jumps[i].EP_View = (Views.vType)(i + 1);
            }
            Font font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            // Left empty here. OpenViewEvent fills it with the counts each time the view opens.
            frame.Controls.Add(new Label() { Left = 44, Top = 70, Size = new Size(1000, 30), Font = font, ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor), Name = "lab_vTopics_today" });
            frame.Controls.Add(new Label() { Left = 44, Top = 120, AutoSize = true, Font = new Font("Segoe UI", 24F, FontStyle.Regular, GraphicsUnit.Pixel), ForeColor = ColorTranslator.FromHtml(Style.mainTextColor), Text = ShortcutsTitle });
            // DropDownList allows only the listed tasks to be picked, which keeps SelectedIndex
            // valid for shortcutTaskUuids.
            frame.Controls.Add(new ComboBox()
            {
                Left = 44,
                Top = 170,
                Width = 940,
                DropDownStyle = ComboBoxStyle.DropDownList,
                FlatStyle = FlatStyle.Flat,
                Font = font,
                BackColor = ColorTranslator.FromHtml(Style.mainThirdColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                Name = "cmb_vTopics_shortcutTask"
            });
            frame.Controls.Add(ShortcutButton(vHome.SvgAddNewShortcut, ToolTipText_addShortcut, event_addShortcut_Click, 1000, 168, "btn_vTopics_addShortcut"));
            // The height is frame.Height - 255, so a 700 px frame gives 445 px. The top and bottom
            // anchors let it grow with the frame, and AutoScroll handles long lists.
            frame.Controls.Add(new Panel() { Left = 44, Top = 230, Size = new Size(1000, frame.Height - 230 - 25), Anchor = AnchorStyles.Top | AnchorStyles.Bottom, AutoScroll = true, Name = "pnl_vTopics_shortcuts" });
        }
    }
}
