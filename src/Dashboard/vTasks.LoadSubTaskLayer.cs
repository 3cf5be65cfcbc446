/*
 * Builds, or only measures, the expanded card for one task in the task list and returns the card's
 * height in pixels. With Visible set, it fills the task's existing body panel (found by the name
 * "pnl_vTask_body-" plus the task's Uuid) with a header, one row per active parameter, count
 * headings and a footer with run statistics. The parameter rows are drawn in three passes:
 * variables, then keys, then followed entries. With Visible cleared, it empties that panel and
 * only advances the same position counter, so the returned height can still be used to size the
 * collapsed card. Every lookup indexes the first match of that name, so the body panel must exist
 * before the call.
 */
using Scripty.Service;
using static Scripty.Service.Model;

namespace Scripty.Dashboard;

public partial class vTasks
{
    // ------------------------------------------------------------------------

    private int LoadSubTaskLayer(int Counter, bool Visible)
    {
        // Get task
        Scripty.Service.Model.Accounts.Tasks Task = loadTasksForAccountItemsList[Counter];

        // Variables
        List<Scripty.Service.Model.Accounts.Tasks> TaskLists = Scripty.Service.Model.Accounts.Children(Task.AccountUuid, Scripty.Service.Model.StatusSelection.Active);

        // A visible call for a card that already has its stopwatch label returns early, so
        // repeating the call does not add a second set of controls. The stopwatch name doubles as
        // the marker that the card has been built. A hidden call never takes this path, because it
        // has to clear the panel and remeasure.
        if (Visible && this.Controls.Find("lab_stopwatch-" + Task.Uuid, true).Any())
        {
            // Counter must be a valid index both here and in loadTasksForAccountItemsList above,
            // since the same index selects the task and its stored entry. The Key kept at that
            // index is returned as-is, without recalculation.
            return loadTasksForAccounItemsPosition[Counter].Key;
        }
        else
        {
            // Variables
            int RowHeight = 50;
            // Added once to ContainerHeight further down, and only when the task has at least one
            // active parameter, to make room for the line of count headings.
            int SeparatorHeight = 40;
            // Vertical gap below each parameter row, so every row advances the position by
            // RowHeight + ParameterHeight = 50 + 15 = 65 px.
            int ParameterHeight = 15;
            // Top of the first parameter row inside the body panel, below the header (title ends
            // at 128, count headings at 135). It is subtracted again when the height is computed,
            // so only the space the rows take counts toward the result.
            int TaskContainerTop = 175;
            // Base height of the card read from the taskContainerHeight field. With no active
            // parameters, the position stays at TaskContainerTop and the method returns exactly
            // this value.
            int ContainerHeight = taskContainerHeight;

            // Define start posistion
            int TaskContainerPosition = TaskContainerTop;

            // Reset flow layout panel
            if (!Visible)
            {
                ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Clear();
            }

            // Display data
            if (Visible)
            {
                #region --- stopwatch ---------------------------------------------------------------------------------
                // Stopwatch label in the header, starting at zero. Its Name is the marker the
                // early-return check searches for, so the name format must stay in step with that
                // check.
                ScriptyLabel stopwatch = new();
                {
                    // Header columns from left to right: index at 25, stopwatch at 95, type at
                    // 245, start button at 383; the coloured strip occupies the first 8 px.
                    stopwatch.Left = 95;
                    stopwatch.Top = 5;
                    stopwatch.Size = new(130, 56);
                    stopwatch.TextAlign = ContentAlignment.MiddleLeft;
                    stopwatch.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                    stopwatch.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);

                    // EP_TaskUuid travels with the control, so the shared click handler can tell
                    // which task's card was clicked; every clickable part of the card sets it for
                    // that reason.
                    stopwatch.EP_TaskUuid = Task.Uuid;
                    stopwatch.Click += new EventHandler(this.event_taskCurrent_Click);

                    stopwatch.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    stopwatch.Text = "00:00:00.000";
                    // All controls are named with "-" plus the task's Uuid so that Controls.Find
                    // with searchAllChildren can reach them later across the whole form.
                    stopwatch.Name = "lab_stopwatch-" + Task.Uuid;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(stopwatch);
                }
                #endregion

                // The state strip at the card's left edge, coloured by the task's state
                ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(new Panel() { Left = 0, Top = 0, Width = 8, Height = 56, BackColor = ColorTranslator.FromHtml(Style.mainSecondColor), Name = "btn_vTasks_progress-" + Task.Uuid });

                #region --- task.type --------------------------------------------------------------------------------
                // Label showing the task's Type string in the header, to the right of the
                // stopwatch.
                ScriptyLabel taskType = new();
                {
                    taskType.Left = 245;
                    taskType.Top = 10;
                    taskType.Size = new(120, 46);
                    taskType.TextAlign = ContentAlignment.MiddleLeft;
                    taskType.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                    taskType.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);

                    taskType.EP_TaskUuid = Task.Uuid;
                    taskType.Click += new EventHandler(this.event_taskCurrent_Click);

                    taskType.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    // Shown as stored; no translation or formatting is applied here.
                    taskType.Text = Task.Type;
                    taskType.Name = "lab_task_type-" + Task.Uuid;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskType);
                }
                #endregion

                #region --- task.index --------------------------------------------------------------------------------
                // Running number of the task within the list, placed at the far left after the
                // coloured strip.
                ScriptyLabel taskIndex = new();
                {
                    taskIndex.Left = 25;
                    taskIndex.Top = 10;
                    taskIndex.Size = new(50, 46);
                    taskIndex.TextAlign = ContentAlignment.MiddleLeft;
                    taskIndex.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                    taskIndex.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);

                    taskIndex.EP_TaskUuid = Task.Uuid;
                    taskIndex.Click += new EventHandler(this.event_taskCurrent_Click);

                    taskIndex.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    // Counter is zero-based, so the first task shows "#1" and Counter 4 shows
                    // "#5".
                    taskIndex.Text = "#" + (Counter + 1);
                    taskIndex.Name = "lab_task_index-" + Task.Uuid;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskIndex);
                }
                #endregion

                #region --- task.title --------------------------------------------------------------------------------
                // Title sits below the header line at Top 68 with a 60 px tall box, ending at 128
                // just above the count headings at 135.
                ScriptyLabel taskTitle = new();
                {
                    taskTitle.Left = 25;
                    taskTitle.Top = 68;
                    taskTitle.Size = new(360, 60);
                    taskTitle.TextAlign = ContentAlignment.TopLeft;
                    taskTitle.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                    taskTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);

                    taskTitle.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    // A title longer than 360 px is cut with an ellipsis instead of wrapping past
                    // the label's fixed height.
                    taskTitle.AutoEllipsis = true;

                    taskTitle.EP_TaskUuid = Task.Uuid;
                    // With mnemonics off, an ampersand in a task title is drawn literally rather
                    // than turned into an underlined access key.
                    taskTitle.UseMnemonic = false;
                    taskTitle.Name = "lab_task_title-" + Task.Uuid;
                    taskTitle.Click += new EventHandler(this.event_taskCurrent_Click);

                    taskTitle.Text = Task.Title;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskTitle);
                }
                #endregion

                #region --- button.task.start -------------------------------------------------------------------------
                // Start button for the task. Its EP_ properties hand the title, Uuid, Path and
                // account Uuid to event_taskRun_Click, so the handler can run the task without
                // looking the card up again.
                ScriptyButton btn_taskStart = new ScriptyButton();
                {
                    btn_taskStart.Top = 20;
                    btn_taskStart.Left = 383;
                    btn_taskStart.Size = new(32, 32);
                    btn_taskStart.FlatStyle = FlatStyle.Flat;
                    btn_taskStart.FlatAppearance.BorderSize = 0;
                    // Hover and press colours equal the background, so the flat button shows no
                    // highlight box; only the icon and the hand cursor mark it as clickable.
                    btn_taskStart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainColor);
                    btn_taskStart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainColor);

                    btn_taskStart.EP_TaskTitle = Task.Title;
                    btn_taskStart.EP_TaskUuid = Task.Uuid;
                    btn_taskStart.EP_TaskPath = Task.Path;
                    btn_taskStart.EP_AccountUuid = Task.AccountUuid;

                    btn_taskStart.ForeColor = System.Drawing.Color.White;
                    btn_taskStart.Cursor = Cursors.Hand;
                    btn_taskStart.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    btn_taskStart.Click += new EventHandler(this.event_taskRun_Click);

                    // The rocket image is taken from vHome and scaled with Zoom to fit the 32 px
                    // square, keeping its aspect ratio.
                    btn_taskStart.BackgroundImage = vHome.SvgRocket;
                    btn_taskStart.BackgroundImageLayout = ImageLayout.Zoom;

                    btn_taskStart.Name = "btn_task_start-" + Task.Uuid;
                    btn_taskStart.Visible = true;

                    // Tool tip style
                    ScriptyToolTip ToolTip_taskStart = new ScriptyToolTip();

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(btn_taskStart);
                    // The tooltip is attached after the button joins the panel; the text comes
                    // from ToolTipText_runTask.
                    ToolTip_taskStart.SetToolTip(btn_taskStart, this.ToolTipText_runTask);
                }
                #endregion

                #region --- rounded panel .btn.sortTaskUp -------------------------------------------------------------
                // Up-arrow pair: an active panel with a click handler and a disabled twin without
                // one, both at the same spot and both hidden. Showing either of them is left to
                // other code.
                ScriptyRoundCornerPanel pnl_sortTaskOneLevelUp = new();
                ScriptyRoundCornerPanel pnl_sortTaskOneLevelUpDisabled = new();
                {
                    pnl_sortTaskOneLevelUp.Top = 20;
                    pnl_sortTaskOneLevelUp.Left = 387;
                    pnl_sortTaskOneLevelUp.Size = new(28, 28);
                    pnl_sortTaskOneLevelUp.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    pnl_sortTaskOneLevelUp.Cursor = Cursors.Hand;
                    // Account and task Uuids let event_sortTaskOneLevelUp_Click know which task to
                    // move and within which account.
                    pnl_sortTaskOneLevelUp.EP_AccountUuid = Task.AccountUuid;
                    pnl_sortTaskOneLevelUp.EP_TaskUuid = Task.Uuid;

                    pnl_sortTaskOneLevelUp.Name = "pnl_task_sortUp-" + Task.Uuid;
                    pnl_sortTaskOneLevelUp.Click += new EventHandler(this.event_sortTaskOneLevelUp_Click);
                    pnl_sortTaskOneLevelUp.BackgroundImage = vHome.SvgArrowUp;
                    pnl_sortTaskOneLevelUp.BackgroundImageLayout = ImageLayout.Zoom;

                    // Starts hidden; in normal mode the start button occupies roughly the same
                    // area (383 to 415 against 387 to 415).
                    pnl_sortTaskOneLevelUp.Visible = false;

                    // Tool tip style
                    ScriptyToolTip ToolTip_pnl_sortTaskOneLevelUp = new ScriptyToolTip();


                    // Same bounds as the active panel but no handler and no hand cursor, so
                    // clicking the greyed arrow does nothing.
                    pnl_sortTaskOneLevelUpDisabled.Top = 20;
                    pnl_sortTaskOneLevelUpDisabled.Left = 387;
                    pnl_sortTaskOneLevelUpDisabled.Size = new(28, 28);
                    pnl_sortTaskOneLevelUpDisabled.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    pnl_sortTaskOneLevelUpDisabled.EP_AccountUuid = Task.AccountUuid;
                    pnl_sortTaskOneLevelUpDisabled.EP_TaskUuid = Task.Uuid;

                    pnl_sortTaskOneLevelUpDisabled.Name = "pnl_task_sortUpDisabled-" + Task.Uuid;
                    pnl_sortTaskOneLevelUpDisabled.BackgroundImage = vHome.SvgArrowUpDisabled;
                    pnl_sortTaskOneLevelUpDisabled.BackgroundImageLayout = ImageLayout.Zoom;

                    pnl_sortTaskOneLevelUpDisabled.Visible = false;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(pnl_sortTaskOneLevelUp);
                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(pnl_sortTaskOneLevelUpDisabled);
                    // Only the active arrow gets a tooltip; the disabled twin has none.
                    ToolTip_pnl_sortTaskOneLevelUp.SetToolTip(pnl_sortTaskOneLevelUp, this.ToolTipText_moveTaskUp);
                }
                #endregion

                #region --- rounded panel .btn.sortTaskDown -----------------------------------------------------------
                // Down-arrow pair placed 33 px below the up pair (Top 53 against 20), which leaves
                // a 5 px gap between the two 28 px squares.
                ScriptyRoundCornerPanel pnl_sortTaskOneLevelDown = new();
                ScriptyRoundCornerPanel pnl_sortTaskOneLevelDownDisabled = new();
                {
                    pnl_sortTaskOneLevelDown.Top = 53;
                    pnl_sortTaskOneLevelDown.Left = 387;
                    pnl_sortTaskOneLevelDown.Size = new(28, 28);
                    pnl_sortTaskOneLevelDown.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    pnl_sortTaskOneLevelDown.Cursor = Cursors.Hand;
                    pnl_sortTaskOneLevelDown.EP_AccountUuid = Task.AccountUuid;
                    pnl_sortTaskOneLevelDown.EP_TaskUuid = Task.Uuid;

                    pnl_sortTaskOneLevelDown.Name = "pnl_task_sortDown-" + Task.Uuid;
                    pnl_sortTaskOneLevelDown.Click += new EventHandler(this.event_sortTaskOneLevelDown_Click);
                    pnl_sortTaskOneLevelDown.BackgroundImage = vHome.SvgArrowDown;
                    pnl_sortTaskOneLevelDown.BackgroundImageLayout = ImageLayout.Zoom;

                    pnl_sortTaskOneLevelDown.Visible = false;

                    // Tool tip style
                    ScriptyToolTip ToolTip_pnl_sortTaskOneLevelDown = new ScriptyToolTip();


                    pnl_sortTaskOneLevelDownDisabled.Top = 53;
                    pnl_sortTaskOneLevelDownDisabled.Left = 387;
                    pnl_sortTaskOneLevelDownDisabled.Size = new(28, 28);
                    pnl_sortTaskOneLevelDownDisabled.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                    pnl_sortTaskOneLevelDownDisabled.EP_AccountUuid = Task.AccountUuid;
                    pnl_sortTaskOneLevelDownDisabled.EP_TaskUuid = Task.Uuid;

                    pnl_sortTaskOneLevelDownDisabled.Name = "pnl_task_sortDownDisabled-" + Task.Uuid;
                    pnl_sortTaskOneLevelDownDisabled.BackgroundImage = vHome.SvgArrowDownDisabled;
                    pnl_sortTaskOneLevelDownDisabled.BackgroundImageLayout = ImageLayout.Zoom;

                    pnl_sortTaskOneLevelDownDisabled.Visible = false;

                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(pnl_sortTaskOneLevelDown);
                    ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(pnl_sortTaskOneLevelDownDisabled);
                    ToolTip_pnl_sortTaskOneLevelDown.SetToolTip(pnl_sortTaskOneLevelDown, this.ToolTipText_moveTaskDown);
                }
                #endregion

                // Check if form has been opened in task-sort mode -> User clicked sort button and switched forms within application
                if (sortTaskMode)
                {
                    // The flag is set elsewhere; calling SortTaskMode(true) after all header
                    // controls exist lets it find the sort panels it works on.
                    SortTaskMode(true);
                }
            }

            #region Load parameters
            // First pass over the active parameters. In visible mode it draws only the variable
            // rows; in hidden mode it draws nothing and reserves one row per parameter of any
            // type.
            foreach (Scripty.Service.Model.Accounts.Tasks.Parameters param in Scripty.Service.Model.Accounts.Tasks.Children(Task.Uuid, Scripty.Service.Model.StatusSelection.Active))
            {
                // Load variables
                if (Visible && param.Type == Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Scripty.Service.Model.Accounts.Tasks.Parameters.Types.Variable))
                {
                    #region --- rounded panel .varibale -------------------------------------------------------------------
                    // Row background for one variable. The panel is rounded on the right, and its
                    // Top is the running position, so rows stack in list order.
                    ScriptyRoundCornerPanelRight taskParameterRow = new();
                    {
                        taskParameterRow.Left = 0;
                        taskParameterRow.Top = TaskContainerPosition;
                        taskParameterRow.CornerRadius = 25;
                        // 405 + 10 = 415 px wide, the same width as the header area up to the
                        // right edge of the start button.
                        taskParameterRow.Size = new(405 + 10, RowHeight);
                        taskParameterRow.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                        taskParameterRow.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                        taskParameterRow.EP_TaskUuid = Task.Uuid;
                        taskParameterRow.Click += new EventHandler(this.event_taskCurrent_Click);

                        // Add to container
                        ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskParameterRow);
                    }
                    #endregion

                    #region --- label .variable.key -----------------------------------------------------------------------
                    // Variable name on the left of the row, cut with an ellipsis beyond 165 px;
                    // the full name stays available through the tooltip built from
                    // ToolTipText_parameterKey.
                    ScriptyLabel variableText = new();
                    {
                        variableText.Left = 10;
                        variableText.Top = 0;
                        variableText.Size = new(165, RowHeight);
                        variableText.BorderStyle = 0;
                        variableText.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                        variableText.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                        variableText.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
                        variableText.EP_TaskUuid = Task.Uuid;
                        variableText.AutoEllipsis = true;
                        variableText.TextAlign = ContentAlignment.MiddleLeft;
                        variableText.Click += new EventHandler(this.event_taskCurrent_Click);
                        // The parameter's Key is its display name here; the value comes from a
                        // separate lookup by Uuid.
                        variableText.Text = param.Key;

                        // Add to container
                        taskParameterRow.Controls.Add(variableText);

                        // Tool tip style
                        ScriptyToolTip variableTooltip = new ScriptyToolTip();

                        // Tool tip
                        variableTooltip.SetToolTip(variableText, this.ToolTipText_parameterKey.Replace("<key>", param.Key));
                    }
                    #endregion

                    #region --- textBox .variable.value -------------------------------------------------------------------
                    // Editable value box, 180 px wide from 180 to 360, leaving room for the delete
                    // button at 368.
                    ScriptyTextBox variableValue = new();
                    {
                        variableValue.Width = 180;
                        variableValue.Left = 180;
                        // Centres the box's height, as read at this line, within a 28 px band
                        // starting at 11, whose middle is 25, half of the 50 px row. For a Height
                        // of 32: 11 + (28 - 32) / 2 = 11 - 2 = 9, so the box spans 9 to 41.
                        variableValue.Top = 11 + (28 - variableValue.Height) / 2;
                        variableValue.BorderStyle = 0;
                        variableValue.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                        variableValue.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                        variableValue.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
                        variableValue.Multiline = false;
                        variableValue.TextAlign = HorizontalAlignment.Right;

                        // Key, Uuid and Type of the parameter go with the box so the TextChanged
                        // and KeyDown handlers know which stored value is being edited.
                        variableValue.EP_ParameterKey = param.Key;
                        variableValue.EP_ParameterUuid = param.Uuid;
                        variableValue.EP_ParameterType = param.Type;

                        variableValue.EP_TaskUuid = Task.Uuid;
                        variableValue.Click += new EventHandler(this.event_taskCurrent_Click);
                        variableValue.KeyDown += new KeyEventHandler(this.event_taskRun_KeyDown);
                        // Each value box on this card shares this name (key and followed title
                        // boxes too), so a Find on it returns all of them as an array rather than
                        // a single box.
                        variableValue.Name = "txb_task_parameter_value-" + Task.Uuid;

                        // The current value is read by parameter Uuid from the service model, not
                        // taken from the parameter object.
                        variableValue.Text = Scripty.Service.Model.Accounts.Tasks.Parameters.Value(param.Uuid);
                        // Subscribing only after Text has been filled keeps the initial load from
                        // raising event_parameterValue_TextChanged as if the user had edited the
                        // value.
                        variableValue.TextChanged += new EventHandler(this.event_parameterValue_TextChanged);

                        // Add to container
                        taskParameterRow.Controls.Add(variableValue);
                    }
                    #endregion

                    #region --- label .parameter.variable.delete ----------------------------------------------------------
                    // Delete button at the right end of the row. EP_ParameterUuid tells
                    // event_parameterDelete_Click which parameter to remove; the task fields
                    // identify its owner.
                    ScriptyButton parameterDeleteVariable = new ScriptyButton();
                    {
                        parameterDeleteVariable.Top = 9;
                        parameterDeleteVariable.Left = 368;
                        parameterDeleteVariable.Size = new(32, 32);
                        parameterDeleteVariable.FlatStyle = FlatStyle.Flat;
                        parameterDeleteVariable.FlatAppearance.BorderSize = 0;
                        // As with the start button, hover and press colours match the row
                        // background, so the flat button shows no highlight.
                        parameterDeleteVariable.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                        parameterDeleteVariable.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                        parameterDeleteVariable.EP_TaskTitle = Task.Title;
                        parameterDeleteVariable.EP_TaskUuid = Task.Uuid;
                        parameterDeleteVariable.EP_TaskPath = Task.File;
                        parameterDeleteVariable.EP_AccountUuid = Task.AccountUuid;
                        parameterDeleteVariable.EP_ParameterUuid = param.Uuid;

                        parameterDeleteVariable.ForeColor = System.Drawing.Color.White;
                        parameterDeleteVariable.Cursor = Cursors.Hand;
                        parameterDeleteVariable.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                        parameterDeleteVariable.Click += new EventHandler(this.event_parameterDelete_Click);

                        parameterDeleteVariable.BackgroundImage = vHome.SvgDeleteParameter;
                        parameterDeleteVariable.BackgroundImageLayout = ImageLayout.Zoom;

                        // The same name is given to every delete button on the card across all
                        // three row kinds.
                        parameterDeleteVariable.Name = "btn_task_parameter_disable-" + Task.Uuid;

                        // Add to container
                        taskParameterRow.Controls.Add(parameterDeleteVariable);

                        // Tool tip style
                        ScriptyToolTip ToolTip_deleteParameterVariable = new();

                        // Tool tip
                        ToolTip_deleteParameterVariable.SetToolTip(parameterDeleteVariable, this.ToolTipText_deleteParameter);
                    }
                    #endregion

                    // Advance 65 px (50 row + 15 gap) so the next row, whether variable, key or
                    // followed, starts below this one.
                    TaskContainerPosition += RowHeight + ParameterHeight;
                }

                // Add dummy space for hidden sub tasks
                if (!Visible)
                {
                    // Hidden mode adds 65 px for every active parameter of any type. The height
                    // therefore matches the visible layout whenever each parameter is a variable,
                    // key or followed entry, since each of those visible passes adds the same 65
                    // px.
                    TaskContainerPosition += RowHeight + ParameterHeight;
                }
            }
            #endregion

            // Keys and followed entries are drawn only when the card is visible; hidden mode has
            // already counted them in the loop above.
            if (Visible)
            {
                #region Load keys
                // Second pass over the same active parameter list, drawing key rows after all
                // variable rows, so rows are grouped by type rather than by stored order.
                foreach (Scripty.Service.Model.Accounts.Tasks.Parameters param in Scripty.Service.Model.Accounts.Tasks.Children(Task.Uuid, Scripty.Service.Model.StatusSelection.Active))
                {
                    // Load variables
                    if (param.Type == Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Scripty.Service.Model.Accounts.Tasks.Parameters.Types.Key))
                    {
                        // Variables
                        Color ColorText = ColorTranslator.FromHtml(Style.mainTextColor);
                        // Defaults for a key that exists and is active: normal text colour and the
                        // plain key icon.
                        Image ColorIcon = Scripty.Dashboard.ResourceImages.ScriptyKeys_shape;

                        // A key marked inactive keeps its icon but shows its name in the disabled
                        // text colour.
                        if (Scripty.Service.Keys.Exists(param.Key, Scripty.Service.Model.StatusSelection.Inactive))
                        {
                            ColorText = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                        }

                        // Checked after the inactive test so it wins: a deleted key, or one not
                        // found under any status, shows the error colour and the error icon.
                        if (Scripty.Service.Keys.Exists(param.Key, Scripty.Service.Model.StatusSelection.Deleted) || Scripty.Service.Keys.Exists(param.Key, Scripty.Service.Model.StatusSelection.All) == false)
                        {
                            ColorText = ColorTranslator.FromHtml(Style.outputErrorColor);
                            ColorIcon = Scripty.Dashboard.ResourceImages.ScriptyKeys_error;
                        }

                        #region --- rounded panel .keys -----------------------------------------------------------------------
                        // Key row, built the same way as a variable row and placed at the current
                        // running position.
                        ScriptyRoundCornerPanelRight taskParameterRow = new();
                        {
                            taskParameterRow.Left = 0;
                            taskParameterRow.Top = TaskContainerPosition;
                            taskParameterRow.CornerRadius = 25;
                            taskParameterRow.Size = new(405 + 10, RowHeight);
                            taskParameterRow.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                            taskParameterRow.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            taskParameterRow.EP_TaskUuid = Task.Uuid;
                            taskParameterRow.Click += new EventHandler(this.event_taskCurrent_Click);

                            // Add to container
                            ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskParameterRow);
                        }
                        #endregion

                        #region --- pictureBox .key.icon ----------------------------------------------------------------------
                        ScriptyPictureBox parameterIcon = new();
                        {
                            parameterIcon.Left = 15;
                            parameterIcon.Top = 11;
                            parameterIcon.Size = new(28, 28);
                            parameterIcon.BorderStyle = 0;
                            parameterIcon.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                            parameterIcon.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            // Uses the icon picked above, so a missing or deleted key shows the
                            // error shape.
                            parameterIcon.Image = ColorIcon;

                            parameterIcon.EP_TaskUuid = Task.Uuid;
                            parameterIcon.SizeMode = PictureBoxSizeMode.Zoom;
                            parameterIcon.Click += new EventHandler(this.event_taskCurrent_Click);

                            // Stores the key on the picture box; the visible hint is the tooltip
                            // built from ToolTipText_parameterKeysUuid with "<key>" replaced.
                            parameterIcon.Text = param.Key;

                            // Add to container
                            taskParameterRow.Controls.Add(parameterIcon);

                            // Tool tip style
                            ScriptyToolTip tooltipKeyIcon = new();

                            // Tool tip
                            tooltipKeyIcon.SetToolTip(parameterIcon, this.ToolTipText_parameterKeysUuid.Replace("<key>", param.Key));
                        }
                        #endregion

                        #region --- textBox .key.title ------------------------------------------------------------------------
                        // Key name box from 58 to 360, after the 28 px icon at 15 and before the
                        // delete button at 368.
                        ScriptyTextBox parameterTitle = new();
                        {
                            parameterTitle.Width = 302;
                            parameterTitle.Left = 58;
                            parameterTitle.Top = 11 + (28 - parameterTitle.Height) / 2;
                            parameterTitle.BorderStyle = 0;
                            parameterTitle.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                            parameterTitle.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            parameterTitle.ForeColor = ColorText;
                            parameterTitle.Multiline = false;
                            // Read-only: the row shows which key is linked but the name cannot be
                            // edited here.
                            parameterTitle.ReadOnly = true;
                            parameterTitle.TextAlign = HorizontalAlignment.Right;

                            parameterTitle.EP_ParameterKey = param.Key;
                            parameterTitle.EP_ParameterUuid = param.Uuid;
                            parameterTitle.EP_ParameterType = param.Type;

                            parameterTitle.EP_TaskUuid = Task.Uuid;
                            parameterTitle.Click += new EventHandler(this.event_taskCurrent_Click);
                            parameterTitle.Name = "txb_task_parameter_value-" + Task.Uuid;

                            // The name is fetched with the Active selection, while the colour was
                            // chosen from the Inactive, Deleted and All lookups above.
                            parameterTitle.Text = Scripty.Service.Keys.GetKeyName(param.Key, StatusSelection.Active);

                            // Add to container
                            taskParameterRow.Controls.Add(parameterTitle);
                        }
                        #endregion

                        #region --- label .parameter.key.delete ---------------------------------------------------------------
                        // Delete button for the key row, configured like the variable one and
                        // handled by the same event_parameterDelete_Click.
                        ScriptyButton parameterDeleteKey = new ScriptyButton();
                        {
                            parameterDeleteKey.Top = 9;
                            parameterDeleteKey.Left = 368;
                            parameterDeleteKey.Size = new(32, 32);
                            parameterDeleteKey.FlatStyle = FlatStyle.Flat;
                            parameterDeleteKey.FlatAppearance.BorderSize = 0;
                            parameterDeleteKey.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            parameterDeleteKey.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            parameterDeleteKey.EP_TaskTitle = Task.Title;
                            parameterDeleteKey.EP_TaskUuid = Task.Uuid;
                            parameterDeleteKey.EP_TaskPath = Task.File;
                            parameterDeleteKey.EP_AccountUuid = Task.AccountUuid;
                            parameterDeleteKey.EP_ParameterUuid = param.Uuid;

                            parameterDeleteKey.ForeColor = System.Drawing.Color.White;
                            parameterDeleteKey.Cursor = Cursors.Hand;
                            parameterDeleteKey.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            parameterDeleteKey.Click += new EventHandler(this.event_parameterDelete_Click);

                            parameterDeleteKey.BackgroundImage = vHome.SvgDeleteParameter;
                            parameterDeleteKey.BackgroundImageLayout = ImageLayout.Zoom;

                            parameterDeleteKey.Name = "btn_task_parameter_disable-" + Task.Uuid;

                            // Add to container
                            taskParameterRow.Controls.Add(parameterDeleteKey);

                            // Tool tip style
                            ScriptyToolTip ToolTip_deleteParameterKey = new();

                            // Tool tip
                            ToolTip_deleteParameterKey.SetToolTip(parameterDeleteKey, this.ToolTipText_deleteParameter);
                        }
                        #endregion

                        // Same 65 px step as every other row type, which the hidden-mode count
                        // relies on.
                        TaskContainerPosition += RowHeight + ParameterHeight;
                    }
                }
                #endregion

                #region Load follows
                // Third pass, drawing followed entries below all variable and key rows.
                foreach (Scripty.Service.Model.Accounts.Tasks.Parameters param in Scripty.Service.Model.Accounts.Tasks.Children(Task.Uuid, Scripty.Service.Model.StatusSelection.Active))
                {
                    // Load variables
                    if (param.Type == Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Scripty.Service.Model.Accounts.Tasks.Parameters.Types.Followed))
                    {
                        // Check if account or task
                        string[] FollowedBy = param.Key.Split("/");

                        // Variables
                        string FollowedByPath = "";
                        // Defaults for a followed account or task that exists and is active:
                        // normal text colour and the plain followed icon.
                        Color ColorText = ColorTranslator.FromHtml(Style.mainTextColor);
                        Image ColorIcon = Scripty.Dashboard.ResourceImages.ScriptyFollowed_shape;

                        // Check for task
                        if (FollowedBy.Length == 2)
                        {
                            // A Key with one slash splits into account Uuid and task Uuid, so the
                            // task part is checked here. An inactive task greys the text.
                            if (Scripty.Service.Model.Accounts.Tasks.Exists(FollowedBy[1], Scripty.Service.Model.StatusSelection.Inactive))
                            {
                                ColorText = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                            }

                            // A deleted task, or one not found under any status, overrides the
                            // grey with the error colour and error icon.
                            if (Scripty.Service.Model.Accounts.Tasks.Exists(FollowedBy[1], Scripty.Service.Model.StatusSelection.Deleted) || Scripty.Service.Model.Accounts.Tasks.Exists(FollowedBy[1], Scripty.Service.Model.StatusSelection.All) == false)
                            {
                                ColorText = ColorTranslator.FromHtml(Style.outputErrorColor);
                                ColorIcon = Scripty.Dashboard.ResourceImages.ScriptyFollowed_error;
                            }
                        }

                        // Check for account
                        if (FollowedBy.Length == 1)
                        {
                            // A Key without a slash is a single account Uuid, checked the same way
                            // against the account list.
                            if (Scripty.Service.Model.Accounts.Exists(FollowedBy[0], Scripty.Service.Model.StatusSelection.Inactive))
                            {
                                ColorText = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                            }

                            // Error state for a deleted or unknown account, overriding the
                            // disabled colour set just above.
                            if (Scripty.Service.Model.Accounts.Exists(FollowedBy[0], Scripty.Service.Model.StatusSelection.Deleted) || Scripty.Service.Model.Accounts.Exists(FollowedBy[0], Scripty.Service.Model.StatusSelection.All) == false)
                            {
                                ColorText = ColorTranslator.FromHtml(Style.outputErrorColor);
                                ColorIcon = Scripty.Dashboard.ResourceImages.ScriptyFollowed_error;
                            }
                        }

                        #region --- rounded panel .followed -------------------------------------------------------------------
                        // Followed row, built like the others at the current running position.
                        ScriptyRoundCornerPanelRight taskParameterRow = new();
                        {
                            taskParameterRow.Left = 0;
                            taskParameterRow.Top = TaskContainerPosition;
                            taskParameterRow.CornerRadius = 25;
                            taskParameterRow.Size = new(405 + 10, RowHeight);
                            taskParameterRow.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                            taskParameterRow.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            taskParameterRow.EP_TaskUuid = Task.Uuid;
                            taskParameterRow.Click += new EventHandler(this.event_taskCurrent_Click);

                            // Add to container
                            ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskParameterRow);
                        }
                        #endregion

                        #region --- pictureBox .followed.icon -----------------------------------------------------------------
                        ScriptyPictureBox parameterIcon = new();
                        {
                            parameterIcon.Left = 15;
                            parameterIcon.Top = 11;
                            parameterIcon.Size = new(28, 28);
                            parameterIcon.BorderStyle = 0;
                            parameterIcon.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                            parameterIcon.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            // Plain or error icon as decided by the existence checks; a Key with
                            // two or more slashes keeps the plain icon.
                            parameterIcon.Image = ColorIcon;

                            parameterIcon.EP_TaskUuid = Task.Uuid;
                            parameterIcon.SizeMode = PictureBoxSizeMode.Zoom;
                            parameterIcon.Click += new EventHandler(this.event_taskCurrent_Click);

                            // Stores the raw account or account/task key; the tooltip shows it
                            // through ToolTipText_parameterFollowedBysUuid.
                            parameterIcon.Text = param.Key;

                            // Add to container
                            taskParameterRow.Controls.Add(parameterIcon);

                            // Tool tip style
                            ScriptyToolTip tooltipFollowedIcon = new();

                            // Tool tip
                            tooltipFollowedIcon.SetToolTip(parameterIcon, this.ToolTipText_parameterFollowedBysUuid.Replace("<key>", param.Key));
                        }
                        #endregion

                        #region --- textBox .followed.title -------------------------------------------------------------------
                        // Read-only path box with the same geometry and centring as the key name
                        // box.
                        ScriptyTextBox parameterTitle = new();
                        {
                            parameterTitle.Width = 302;
                            parameterTitle.Left = 58;
                            parameterTitle.Top = 11 + (28 - parameterTitle.Height) / 2;
                            parameterTitle.BorderStyle = 0;
                            parameterTitle.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
                            parameterTitle.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            parameterTitle.ForeColor = ColorText;
                            parameterTitle.Multiline = false;
                            parameterTitle.ReadOnly = true;
                            parameterTitle.TextAlign = HorizontalAlignment.Right;

                            parameterTitle.EP_ParameterKey = param.Key;
                            parameterTitle.EP_ParameterUuid = param.Uuid;
                            parameterTitle.EP_ParameterType = param.Type;

                            parameterTitle.EP_TaskUuid = Task.Uuid;
                            parameterTitle.Click += new EventHandler(this.event_taskCurrent_Click);
                            parameterTitle.Name = "txb_task_parameter_value-" + Task.Uuid;

                            // Insert path
                            if (FollowedBy.Length == 2)
                            {
                                // Calculate offset in account
                                int? offsetParameter = 0;
                                // Lists the active tasks of the followed task's account in that
                                // account's own ChildSorting order, so the position found below
                                // matches the order the account shows.
                                List<Scripty.Service.Model.Accounts.Tasks> siblingsTask = Scripty.Service.Model.Accounts.Children(FollowedBy[0], Scripty.Service.Model.StatusSelection.Active, Scripty.Service.Model.GetChildSortingFromString(Scripty.Service.Model.Accounts.ByUuid(FollowedBy[0], Scripty.Service.Model.StatusSelection.Active).ChildSorting));

                                // Counts how far into that list the followed task sits; the
                                // counter is incremented before the comparison, so it ends as a
                                // one-based position.
                                for (int i = 0; i < siblingsTask.Count; i++)
                                {
                                    // The counter starts at 0, so each pass adds one.
                                    offsetParameter = offsetParameter is null ? default(int?) : offsetParameter.Value + 1;

                                    // Example: with siblings X, Y, Z and Y followed, the counter
                                    // is 1 after X and 2 after Y, where the loop stops. If no
                                    // sibling matches, the counter ends at the list's Count.
                                    if (siblingsTask[i].Uuid == FollowedBy[1])
                                    {
                                        break;
                                    }
                                }

                                // A result of 0 happens only when the sibling list is empty; it is
                                // turned into null so CreatePath receives no offset in that case.
                                offsetParameter = offsetParameter is null ? default(int?) : offsetParameter == 0 ? default(int?) : offsetParameter;

                                // Builds the displayed path from account and task Uuids with the
                                // computed position; Placeholder_pathAccount is passed through for
                                // CreatePath to use.
                                FollowedByPath = Scripty.Service.Model.CreatePath(FollowedBy[0], FollowedBy[1], Scripty.Service.Model.StatusSelection.Active, offsetParameter, false, true, true, Placeholder_pathAccount);
                            }

                            // Insert path
                            if (FollowedBy.Length == 1)
                            {
                                // Account-only path: no task Uuid and no offset.
                                FollowedByPath = Scripty.Service.Model.CreatePath(FollowedBy[0], null, Scripty.Service.Model.StatusSelection.Active, null, false, true, true, Placeholder_pathAccount);
                            }

                            // For a Key with two or more slashes neither branch runs, so the box
                            // shows an empty string.
                            parameterTitle.Text = FollowedByPath;

                            // Add to container
                            taskParameterRow.Controls.Add(parameterTitle);

                            // move cursor to end of string
                            parameterTitle.Select(parameterTitle.TextLength, 0);
                        }
                        #endregion

                        #region --- label .parameter.followed.delete -----------------------------------------------------------
                        // Delete button for the followed row, wired to the same handler as the
                        // other row kinds.
                        ScriptyButton btnDisable = new ScriptyButton();
                        {
                            btnDisable.Top = 9;
                            btnDisable.Left = 368;
                            btnDisable.Size = new(32, 32);
                            btnDisable.FlatStyle = FlatStyle.Flat;
                            btnDisable.FlatAppearance.BorderSize = 0;
                            btnDisable.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            btnDisable.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);

                            btnDisable.EP_TaskTitle = Task.Title;
                            btnDisable.EP_TaskUuid = Task.Uuid;
                            btnDisable.EP_TaskPath = Task.File;
                            btnDisable.EP_AccountUuid = Task.AccountUuid;
                            btnDisable.EP_ParameterUuid = param.Uuid;

                            btnDisable.ForeColor = System.Drawing.Color.White;
                            btnDisable.Cursor = Cursors.Hand;
                            btnDisable.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                            btnDisable.Click += new EventHandler(this.event_parameterDelete_Click);

                            btnDisable.BackgroundImage = vHome.SvgDeleteParameter;
                            btnDisable.BackgroundImageLayout = ImageLayout.Zoom;

                            btnDisable.Name = "btn_task_parameter_disable-" + Task.Uuid;

                            // Add to container
                            taskParameterRow.Controls.Add(btnDisable);

                            // Tool tip style
                            ScriptyToolTip ToolTip_deleteParameterFollowed = new();

                            // Tool tip
                            ToolTip_deleteParameterFollowed.SetToolTip(btnDisable, this.ToolTipText_deleteParameter);
                        }
                        #endregion

                        // Same 65 px step as the variable and key rows.
                        TaskContainerPosition += RowHeight + ParameterHeight;
                    }
                }
                #endregion
            }

            #region --- label .parameter.count.title ----------------------------------------------------------------
            // Headings and separator appear only when the task has at least one active parameter;
            // without any, the card stays at its base height.
            if (Scripty.Service.Model.Accounts.Tasks.Children(Task.Uuid, Scripty.Service.Model.StatusSelection.Active).Count > 0)
            {
                // headlines
                if (Visible)
                {
                    // Parameter count heading, first of three labels in one line at Top 135, just
                    // above the first row at 175.
                    ScriptyLabel taskParameterCountTitle = new();
                    {
                        taskParameterCountTitle.Left = 25;
                        taskParameterCountTitle.Top = 135;
                        taskParameterCountTitle.Size = new(120, 28);
                        taskParameterCountTitle.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                        taskParameterCountTitle.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                        taskParameterCountTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
                        taskParameterCountTitle.TextAlign = ContentAlignment.BottomLeft;

                        taskParameterCountTitle.EP_TaskUuid = Task.Uuid;
                        taskParameterCountTitle.Click += new EventHandler(this.event_taskCurrent_Click);

                        // Text comes from ParameterAmountTitle for this task's Uuid.
                        taskParameterCountTitle.Text = ParameterAmountTitle(Task.Uuid);

                        taskParameterCountTitle.Name = "lab_task_parameter_title-" + Task.Uuid;
                        ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskParameterCountTitle);
                    }

                    // Key count heading, between the parameter and followed headings (150 to 240).
                    ScriptyLabel taskKeyCountTitle = new();
                    {
                        taskKeyCountTitle.Left = 150;
                        taskKeyCountTitle.Top = 135;
                        taskKeyCountTitle.Size = new(90, 28);
                        taskKeyCountTitle.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                        taskKeyCountTitle.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                        taskKeyCountTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
                        taskKeyCountTitle.TextAlign = ContentAlignment.BottomLeft;

                        taskKeyCountTitle.EP_TaskUuid = Task.Uuid;
                        taskKeyCountTitle.Click += new EventHandler(this.event_taskCurrent_Click);

                        taskKeyCountTitle.Text = KeyAmountTitle(Task.Uuid);

                        taskKeyCountTitle.Name = "lab_task_key_title-" + Task.Uuid;
                        ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskKeyCountTitle);
                    }

                    // Followed count heading at 245, lined up with the type label in the header.
                    ScriptyLabel taskFollowedCountTitle = new();
                    {
                        taskFollowedCountTitle.Left = 245;
                        taskFollowedCountTitle.Top = 135;
                        taskFollowedCountTitle.Size = new(120, 28);
                        taskFollowedCountTitle.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                        taskFollowedCountTitle.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                        taskFollowedCountTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
                        taskFollowedCountTitle.TextAlign = ContentAlignment.BottomLeft;

                        taskFollowedCountTitle.EP_TaskUuid = Task.Uuid;
                        taskFollowedCountTitle.Click += new EventHandler(this.event_taskCurrent_Click);

                        taskFollowedCountTitle.Text = FollowedAmountTitle(Task.Uuid);

                        taskFollowedCountTitle.Name = "lab_task_followed_title-" + Task.Uuid;
                        ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskFollowedCountTitle);
                    }
                }

                // Add separator
                ContainerHeight += SeparatorHeight;
            }
            #endregion

            #region --- task.lastrun -------------------------------------------------------------------------------
            // The footer labels are built in both modes but joined to the panel only when visible;
            // in hidden mode the code still sets their text, but only the returned height is used.
            ScriptyLabel taskLastRun = new();
            {
                taskLastRun.Left = 115;
                // Bottom-aligned: this equals the returned height minus 58 (15 gap + 28 + 10 + 5).
                // Example with one variable and one key: position 175 + 130 = 305 and
                // ContainerHeight = taskContainerHeight + 40, so Top = taskContainerHeight + 112
                // against a return of taskContainerHeight + 170.
                taskLastRun.Top = ContainerHeight - TaskContainerTop + TaskContainerPosition - ParameterHeight - 28 - 10 - 5;
                taskLastRun.Size = new(230, 46);
                taskLastRun.TextAlign = ContentAlignment.MiddleLeft;
                taskLastRun.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                taskLastRun.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);

                taskLastRun.EP_TaskUuid = Task.Uuid;
                taskLastRun.Click += new EventHandler(this.event_taskCurrent_Click);

                taskLastRun.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                taskLastRun.Name = "lab_last_run-" + Task.Uuid;
            }
            #endregion

            #region --- task.count -------------------------------------------------------------------------------
            // Run count label on the left of the footer line, next to the last-run label at 115.
            ScriptyLabel taskRunCount = new();
            {
                taskRunCount.Left = 25;
                // Same Top as the last-run label so the footer reads as one line.
                taskRunCount.Top = ContainerHeight - TaskContainerTop + TaskContainerPosition - ParameterHeight - 28 - 10 - 5;
                taskRunCount.Size = new(90, 46);
                taskRunCount.TextAlign = ContentAlignment.MiddleLeft;
                taskRunCount.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                taskRunCount.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);

                taskRunCount.EP_TaskUuid = Task.Uuid;
                taskRunCount.Click += new EventHandler(this.event_taskCurrent_Click);

                taskRunCount.BackColor = ColorTranslator.FromHtml(Style.mainColor);

                taskRunCount.Name = "lab_run_count-" + Task.Uuid;
            }
            #endregion

            #region --- label.autoSave -------------------------------------------------------------------------
            // Auto-save status on the right of the footer, showing the AutoSave_saved text from
            // the start.
            ScriptyLabel labConfigSaved = new ScriptyLabel();
            {
                labConfigSaved.Left = 345;
                // Same bottom-anchored Top as the other two footer labels.
                labConfigSaved.Top = ContainerHeight - TaskContainerTop + TaskContainerPosition - ParameterHeight - 28 - 10 - 5;
                labConfigSaved.Size = new(70, 46);
                labConfigSaved.TextAlign = ContentAlignment.MiddleRight;
                labConfigSaved.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
                labConfigSaved.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);

                labConfigSaved.EP_TaskUuid = Task.Uuid;
                labConfigSaved.Text = this.AutoSave_saved;
                labConfigSaved.Click += new EventHandler(this.event_taskCurrent_Click);

                labConfigSaved.BackColor = ColorTranslator.FromHtml(Style.mainColor);
                labConfigSaved.Name = "lab_config_saved-" + Task.Uuid;
            }
            #endregion

            // Output last run date
            if (DateTime.TryParseExact(Scripty.Service.Model.Accounts.Tasks.LastRun(Task.Uuid).ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime myDateTime))
            {
                // The count is read only when a valid last-run stamp exists.
                int runCount = Scripty.Service.Model.Accounts.Tasks.RunCount(Task.Uuid);

                // Exactly one run uses the "first" wording with the date as day.month.year and
                // time to milliseconds, plus the fixed single-run count text.
                if (runCount == 1)
                {
                    taskLastRun.Text = TaskRunningInfo_lastFirst.Replace("<date>", myDateTime.ToString("dd.MM.yyyy HH:mm:ss.fff"));
                    taskRunCount.Text = TaskRunningInfo_runCounts1;
                }

                // More than one run substitutes the date into TaskRunningInfo_lastRun and the
                // number into TaskRunningInfo_runCounts2. A parsed date with a count of 0 or less
                // matches neither branch, and neither label's text is set.
                if (runCount > 1)
                {
                    taskLastRun.Text = TaskRunningInfo_lastRun.Replace("<date>", myDateTime.ToString("dd.MM.yyyy HH:mm:ss.fff"));
                    taskRunCount.Text = TaskRunningInfo_runCounts2.Replace("<number>", runCount.ToString());
                }
            }
            else
            {
                // No parsable stamp is shown as never run with a zero count, whatever RunCount
                // would return.
                taskLastRun.Text = this.TaskRunningInfo_lastNever;
                taskRunCount.Text = this.TaskRunningInfo_runCounts0;
            }

            // Hidden mode cleared the panel earlier and adds nothing back, so a collapsed card
            // holds no child controls.
            if (Visible)
            {
                ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(labConfigSaved);
                ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskRunCount);
                ((Panel)this.Controls.Find("pnl_vTask_body-" + Task.Uuid, true)[0]).Controls.Add(taskLastRun);
            }

            // Height of the card: base height, plus 40 if parameters exist, plus 65 per row.
            // Example: with two variables and one key, the position is 175 + 195 = 370, so the
            // result is taskContainerHeight + 40 - 175 + 370 = taskContainerHeight + 235.
            return ContainerHeight - TaskContainerTop + TaskContainerPosition;
        }
    }

    // --- END ---------------------------------------------------------------
}
