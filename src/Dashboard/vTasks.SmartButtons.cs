
/*
 * Builds the task view's smart-button bar: a rounded 280x60 panel is created and attached to an
 * existing container, and eleven shared buttons each get the same flat 32-pixel look, a theme
 * colour, an icon, a click handler and a tooltip. Every tooltip is built by filling one format
 * string with a per-button phrase. The buttons live in static fields, so all vTasks instances work
 * with the same eleven objects. The layout method only styles and wires them: it gives each the
 * same vertical offset, but sets no Left and adds none of them to a parent.
 */
namespace Scripty.Dashboard;

public partial class vTasks : Form
{
    #region tooltips

    //smartbuttons
    private static readonly string ButtonText_smartButton = "Smart Button {0}";
    /// <summary>
    /// In the layout method each phrase below is passed as the {0} argument of
    /// ButtonText_smartButton, so this one becomes the tooltip "Smart Button Add Task From
    /// Library".
    /// </summary>
    private static readonly string ToolTipText_addTaskFromLibrary = "Add Task From Library";
    private static readonly string ToolTipText_reorderTasks = "Reorder Tasks";
    private static readonly string ToolTipText_runAllTasks = "Run All Tasks";
    /// <summary>
    /// Used by the info button, whose click goes to event_taskInfo_Click.
    /// </summary>
    private static readonly string ToolTipText_taskInfo = "Show/Hide Task Info";
    /// <summary>
    /// Used by the edit button, whose click goes to event_taskEditTitleAndDescription_Click, not to
    /// the info handler.
    /// </summary>
    private static readonly string ToolTipText_editTask = "Edit/Show Task Info";
    private static readonly string ToolTipText_openTaskScriptInEditor = "Open Task's Script in Text Editor";
    /// <summary>
    /// Shown on the clean button, which is wired to event_taskClean_Click.
    /// </summary>
    private static readonly string ToolTipText_cleanTaskHistory = "Clean Task/Follow-Up History (since last run/success)";
    private static readonly string ToolTipText_cloneTask = "Clone Task";
    private static readonly string ToolTipText_deleteTask = "Delete Task";
    private static readonly string ToolTipText_addFollowedBys = "Add Follow-Up Tasks";
    private static readonly string ToolTipText_addKeys = "Add Keys";

    #endregion

    #region SmartButtons
    /// <summary>
    /// Static fields, so each button is created once, when the type is first used, and is shared by
    /// every vTasks form. The layout method configures these objects in place. Because it attaches
    /// Click with +=, each further call adds another subscription, and a later click then runs the
    /// handler once per call.
    /// </summary>
    private static ScriptyButton buttonTaskOpenSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskInfoSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskCleanSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskRunAllSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskEditSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskSortSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskCloneSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskDeleteSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskAddTasksSmart = new ScriptyButton();
    private static ScriptyButton buttonTaskAddFollowedBysSmart = new ScriptyButton();
    /// <summary>
    /// Eleven buttons are declared here, while the panel width below is computed for five.
    /// </summary>
    private static ScriptyButton buttonTaskAddKeysSmart = new ScriptyButton();
    #endregion

    #region layout
    /// <summary>
    /// Creates a new ScriptyRoundCornerPanel on every call, so each call adds one more panel to the
    /// container. The container named pnl_vTasks_tasks_containerSmartButtons must already exist
    /// under the form before this runs.
    /// </summary>
    private void Layout_vTasks_mainControl_smartButtonsInitial_taskBar()
    {
        // The button and spacing sizes are in pixels. buttonSize feeds both the panel width and
        // every button's Size and Top, so changing it keeps the three consistent.
        int buttonSize = 32, intraButtonDistance = 20, verticalMargins = 60, horizontalOuterMargins = 20;
        //smartButtonsPanel
        ScriptyRoundCornerPanel pnl_smartButtons = new ScriptyRoundCornerPanel();
        // Placed at the container's top-left origin; nothing later in this method moves it.
        pnl_smartButtons.Left = 0;
        pnl_smartButtons.Top = 0;
        // A radius of 15 on a 60-pixel-high panel rounds each corner by a quarter of the height.
        pnl_smartButtons.CornerRadius = 15;
        // Width = 5*32 + 4*20 + 2*20 = 160 + 80 + 40 = 280 pixels, which fits five buttons, four
        // gaps and two outer margins. Height is verticalMargins, 60.
        pnl_smartButtons.Size = new Size(buttonSize * 5 + intraButtonDistance * 4 + horizontalOuterMargins * 2, verticalMargins);
        // Two theme colours are used: BackColor takes the second colour, and RoundPanelBackColor
        // takes the third, the same colour every button uses for its BackColor.
        pnl_smartButtons.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
        // This name lets Controls.Find match the panel, in the same way the container is looked up
        // just below.
        pnl_smartButtons.Name = "pnl_vTasks_tasks_smartButtons";
        // After this line the panel is added to the first control named
        // pnl_vTasks_tasks_containerSmartButtons found anywhere under the form, because Find
        // searches all children. If no match exists, the [0] index throws, and a match that is not
        // a Panel fails the cast.
        pnl_smartButtons.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        ((Panel)Controls.Find("pnl_vTasks_tasks_containerSmartButtons", true)[0]).Controls.Add(pnl_smartButtons);

        //openScriptySmart

        buttonTaskOpenSmart.Top = (verticalMargins - buttonSize) / 2;
        // A 32x32 square whose Top is (60 - 32) / 2 = 14, which centres it in the 60-pixel strip
        // with 14 pixels above and below. Every block below follows this same recipe.
        buttonTaskOpenSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskOpenSmart.FlatStyle = FlatStyle.Flat;
        // Flat style with a zero border removes the outline, so only the background colour and the
        // icon show.
        buttonTaskOpenSmart.FlatAppearance.BorderSize = 0;
        // Hover and pressed colours equal BackColor, so the button does not change colour on
        // mouse-over or click. The hand cursor is the only pointer feedback.
        buttonTaskOpenSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskOpenSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskOpenSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        // Anchored only to the left, so on resize the left distance stays fixed. With neither top
        // nor bottom anchored, WinForms keeps the button's relative vertical position in its
        // parent.
        buttonTaskOpenSmart.Anchor = AnchorStyles.Left;
        // The button's only action. Whatever event_taskOpen_Click does happens on click, with no
        // checks in this method.
        buttonTaskOpenSmart.Click += event_taskOpen_Click;
        buttonTaskOpenSmart.Cursor = Cursors.Hand;
        // The icon comes from a static image on vHome. Zoom scales it to fit inside the 32x32
        // square while keeping its aspect ratio.
        buttonTaskOpenSmart.BackgroundImage = vHome.SvgEditScriptyCode;
        buttonTaskOpenSmart.BackgroundImageLayout = ImageLayout.Zoom;
        // A separate tooltip object is made per button and kept only in this local. Its text here
        // is "Smart Button Open Task's Script in Text Editor".
        ScriptyToolTip toolTip_openScriptySmart = new ScriptyToolTip();
        toolTip_openScriptySmart.SetToolTip(buttonTaskOpenSmart, string.Format(ButtonText_smartButton, ToolTipText_openTaskScriptInEditor));

        //ButtonTaskInfoSmart

        buttonTaskInfoSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe as the open button: 32x32 at Top 14, with the third theme colour. Its
        // tooltip is "Smart Button Show/Hide Task Info" and its click goes to
        // event_taskInfo_Click.
        buttonTaskInfoSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskInfoSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskInfoSmart.FlatAppearance.BorderSize = 0;
        buttonTaskInfoSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskInfoSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskInfoSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskInfoSmart.Anchor = AnchorStyles.Left;
        buttonTaskInfoSmart.Click += event_taskInfo_Click;
        buttonTaskInfoSmart.Cursor = Cursors.Hand;
        buttonTaskInfoSmart.BackgroundImage = vHome.SvgTaskInfo;
        buttonTaskInfoSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskInfoSmart = new ScriptyToolTip();
        toolTip_taskInfoSmart.SetToolTip(buttonTaskInfoSmart, string.Format(ButtonText_smartButton, ToolTipText_taskInfo));

        //ButtonTaskCleanSmart

        buttonTaskCleanSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe. Its icon is vHome.SvgClearTaskHistory and its tooltip carries the
        // clean-history phrase, including "(since last run/success)".
        buttonTaskCleanSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskCleanSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskCleanSmart.FlatAppearance.BorderSize = 0;
        buttonTaskCleanSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCleanSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCleanSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCleanSmart.Anchor = AnchorStyles.Left;
        buttonTaskCleanSmart.Click += event_taskClean_Click;
        buttonTaskCleanSmart.Cursor = Cursors.Hand;
        buttonTaskCleanSmart.BackgroundImage = vHome.SvgClearTaskHistory;
        buttonTaskCleanSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskCleanSmart = new ScriptyToolTip();
        toolTip_taskCleanSmart.SetToolTip(buttonTaskCleanSmart, string.Format(ButtonText_smartButton, ToolTipText_cleanTaskHistory));

        //ButtonTaskEditSmart

        buttonTaskEditSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe. The tooltip says "Edit/Show Task Info", but the click is wired to
        // event_taskEditTitleAndDescription_Click. To change the action, go by that handler name,
        // not by the tooltip text.
        buttonTaskEditSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskEditSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskEditSmart.FlatAppearance.BorderSize = 0;
        buttonTaskEditSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskEditSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskEditSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskEditSmart.Anchor = AnchorStyles.Left;
        buttonTaskEditSmart.Click += event_taskEditTitleAndDescription_Click;
        buttonTaskEditSmart.Cursor = Cursors.Hand;
        buttonTaskEditSmart.BackgroundImage = vHome.SvgEditTask;
        buttonTaskEditSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskEditSmart = new ScriptyToolTip();
        toolTip_taskEditSmart.SetToolTip(buttonTaskEditSmart, string.Format(ButtonText_smartButton, ToolTipText_editTask));

        //ButtonTaskSortSmart

        buttonTaskSortSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe. Its click goes to event_activateSortTaskMode_Click, and the tooltip reads
        // "Smart Button Reorder Tasks".
        buttonTaskSortSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskSortSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskSortSmart.FlatAppearance.BorderSize = 0;
        buttonTaskSortSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskSortSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskSortSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskSortSmart.Anchor = AnchorStyles.Left;
        buttonTaskSortSmart.Click += event_activateSortTaskMode_Click;
        buttonTaskSortSmart.Cursor = Cursors.Hand;
        buttonTaskSortSmart.BackgroundImage = vHome.SvgSortTasks;
        buttonTaskSortSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskSortSmart = new ScriptyToolTip();
        toolTip_taskSortSmart.SetToolTip(buttonTaskSortSmart, string.Format(ButtonText_smartButton, ToolTipText_reorderTasks));

        //ButtonTaskCloneSmart

        buttonTaskCloneSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe, with vHome.SvgCloneTask as the icon and event_taskClone_Click as the
        // handler.
        buttonTaskCloneSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskCloneSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskCloneSmart.FlatAppearance.BorderSize = 0;
        buttonTaskCloneSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCloneSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCloneSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskCloneSmart.Anchor = AnchorStyles.Left;
        buttonTaskCloneSmart.Click += event_taskClone_Click;
        buttonTaskCloneSmart.Cursor = Cursors.Hand;
        buttonTaskCloneSmart.BackgroundImage = vHome.SvgCloneTask;
        buttonTaskCloneSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskCloneSmart = new ScriptyToolTip();
        toolTip_taskCloneSmart.SetToolTip(buttonTaskCloneSmart, string.Format(ButtonText_smartButton, ToolTipText_cloneTask));

        //ButtonTaskDeleteSmart

        buttonTaskDeleteSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe, with vHome.SvgDeleteTask as the icon. This method adds no confirmation step
        // in front of event_taskDelete_Click.
        buttonTaskDeleteSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskDeleteSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskDeleteSmart.FlatAppearance.BorderSize = 0;
        buttonTaskDeleteSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskDeleteSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskDeleteSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskDeleteSmart.Anchor = AnchorStyles.Left;
        buttonTaskDeleteSmart.Click += event_taskDelete_Click;
        buttonTaskDeleteSmart.Cursor = Cursors.Hand;
        buttonTaskDeleteSmart.BackgroundImage = vHome.SvgDeleteTask;
        buttonTaskDeleteSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskDeleteSmart = new ScriptyToolTip();
        toolTip_taskDeleteSmart.SetToolTip(buttonTaskDeleteSmart, string.Format(ButtonText_smartButton, ToolTipText_deleteTask));

        //ButtonTaskAddTasksSmart

        buttonTaskAddTasksSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe. The tooltip mentions the library, and the click goes to
        // event_taskAddCreate_Click.
        buttonTaskAddTasksSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskAddTasksSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskAddTasksSmart.FlatAppearance.BorderSize = 0;
        buttonTaskAddTasksSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddTasksSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddTasksSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddTasksSmart.Anchor = AnchorStyles.Left;
        buttonTaskAddTasksSmart.Click += event_taskAddCreate_Click;
        buttonTaskAddTasksSmart.Cursor = Cursors.Hand;
        buttonTaskAddTasksSmart.BackgroundImage = vHome.SvgAddTasks;
        buttonTaskAddTasksSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskAddTasksSmart = new ScriptyToolTip();
        toolTip_taskAddTasksSmart.SetToolTip(buttonTaskAddTasksSmart, string.Format(ButtonText_smartButton, ToolTipText_addTaskFromLibrary));

        //ButtonTaskAddFollowedBysSmart

        buttonTaskAddFollowedBysSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe. The tooltip reads "Smart Button Add Follow-Up Tasks" and the handler is
        // event_taskFollowedCreate_Click.
        buttonTaskAddFollowedBysSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskAddFollowedBysSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskAddFollowedBysSmart.FlatAppearance.BorderSize = 0;
        buttonTaskAddFollowedBysSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddFollowedBysSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddFollowedBysSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddFollowedBysSmart.Anchor = AnchorStyles.Left;
        buttonTaskAddFollowedBysSmart.Click += event_taskFollowedCreate_Click;
        buttonTaskAddFollowedBysSmart.Cursor = Cursors.Hand;
        buttonTaskAddFollowedBysSmart.BackgroundImage = vHome.SvgAddFollowedBys;
        buttonTaskAddFollowedBysSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskAddFollowedBysSmart = new ScriptyToolTip();
        toolTip_taskAddFollowedBysSmart.SetToolTip(buttonTaskAddFollowedBysSmart, string.Format(ButtonText_smartButton, ToolTipText_addFollowedBys));

        //ButtonTaskAddKeysSmart

        buttonTaskAddKeysSmart.Top = (verticalMargins - buttonSize) / 2;
        // Same recipe, with vHome.SvgAddKeys as the icon and event_taskKeysCreate_Click as the
        // handler.
        buttonTaskAddKeysSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskAddKeysSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskAddKeysSmart.FlatAppearance.BorderSize = 0;
        buttonTaskAddKeysSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddKeysSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddKeysSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskAddKeysSmart.Anchor = AnchorStyles.Left;
        buttonTaskAddKeysSmart.Click += event_taskKeysCreate_Click;
        buttonTaskAddKeysSmart.Cursor = Cursors.Hand;
        buttonTaskAddKeysSmart.BackgroundImage = vHome.SvgAddKeys;
        buttonTaskAddKeysSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskAddKeysSmart = new ScriptyToolTip();
        toolTip_taskAddKeysSmart.SetToolTip(buttonTaskAddKeysSmart, string.Format(ButtonText_smartButton, ToolTipText_addKeys));

        //ButtonTaskRunAllSmart

        buttonTaskRunAllSmart.Top = (verticalMargins - buttonSize) / 2;
        // Configured last, though declared fourth among the fields. Neither order sets where a
        // button appears, since no Left is assigned. Same recipe otherwise, with
        // vHome.SvgMultiRocket as the icon and "Smart Button Run All Tasks" as the tooltip.
        buttonTaskRunAllSmart.Size = new Size(buttonSize, buttonSize);
        buttonTaskRunAllSmart.FlatStyle = FlatStyle.Flat;
        buttonTaskRunAllSmart.FlatAppearance.BorderSize = 0;
        buttonTaskRunAllSmart.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskRunAllSmart.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskRunAllSmart.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        buttonTaskRunAllSmart.Anchor = AnchorStyles.Left;
        buttonTaskRunAllSmart.Click += event_taskRunAll_Click;
        buttonTaskRunAllSmart.Cursor = Cursors.Hand;
        buttonTaskRunAllSmart.BackgroundImage = vHome.SvgMultiRocket;
        buttonTaskRunAllSmart.BackgroundImageLayout = ImageLayout.Zoom;
        ScriptyToolTip toolTip_taskRunAllSmart = new ScriptyToolTip();
        toolTip_taskRunAllSmart.SetToolTip(buttonTaskRunAllSmart, string.Format(ButtonText_smartButton, ToolTipText_runAllTasks));
    }
    #endregion
}
