/*
 * Keeps the task list of the vTasks form in step with the Runner. It also builds the panel for
 * creating a new task, with its create and cancel buttons, and restores the task container's
 * scroll position. UpdateTaskItemsList walks the two static lists by the same index and loads
 * sub-task layers only for items near the viewport. It finds each item's labels and panels by
 * name, with the task's TaskUuid appended after a dash, and rewrites their text and colours from
 * the Runner's state. RunTaskInForeground collects parameter values from per-task text boxes
 * through GetParameterFromGui and hands them to one shared BackgroundWorker. ChecekIfAccountIsSet
 * shows or hides the main panels depending on whether a default account exists. All fields here
 * are static, so every instance of the form shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing;
using Svg;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text.Json;
using static Scripty.Service.Model.Accounts;
using static Scripty.Service.Model;
using Scripty.Service;
using Scripty.Service.Script;
using NLog;
using static System.Collections.Specialized.BitVector32;
using static Scripty.Service.Script.Parameters;
using System.Xml.Linq;

namespace Scripty.Dashboard {
  public partial class vTasks : Form {
    /// <summary>
    /// One worker is shared by the whole form type. RunTaskInForeground starts it only when it is
    /// idle, so a start request made while it is busy is dropped, not queued.
    /// </summary>
    private static BackgroundWorker backgroundWorkerPrepareTaskStart = new BackgroundWorker();
    // private scope
    private static readonly string Placeholder_taskTitle = $"{CoreInfo.Keyword.SpaceTitle} {CoreInfo.Keyword.TaskTitle}";
    /// <summary>
    /// Built once from keyword constants. ChecekIfAccountIsSet shows it as is when no default
    /// account exists, and as a prefix before the repository when one does.
    /// </summary>
    private static readonly string Placeholder_pathDestination = $"{CoreInfo.Keyword.DestinationTitle} {CoreInfo.Keyword.TaskRepository}";
    // Parameter
    private static readonly string ParameterCategory_variables = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 1, "Variables_with_number");
    private static readonly string ParameterCategory_followedBys = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 2, "Var & Keys_with_number");
    private static readonly string ParameterCategory_keys = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 3, "Keys_with_number");
    // Tasks
    private static readonly string TaskInfo_title = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 4, "Path");
    /// <summary>
    /// UpdateTaskItemsList substitutes a formatted timestamp for the &lt;date&gt; token here and in
    /// the first-run text below.
    /// </summary>
    private static readonly string TaskRunningInfo_lastRun = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 5, "Last_run: <date>");
    private static readonly string TaskRunningInfo_lastFirst = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 6, "First_run: <date>");
    /// <summary>
    /// Used when a task has run more than once; &lt;number&gt; is replaced with the run count. The
    /// single-run text below is used verbatim.
    /// </summary>
    private static readonly string TaskRunningInfo_runCounts2 = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 7, "Run_counts: <number>");
    private static readonly string TaskRunningInfo_runCounts1 = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 8, "Run_count: 0");
    /// <summary>
    /// Prefix for the stopwatch label of a task running in the background; the Runner's process id
    /// is appended directly after it.
    /// </summary>
    private static readonly string TaskRunningInfo_remoteRun = Language.Text("src.Keystone.Forms.Model.Options.BaseForm.vTasks.cs", 9, "Remote_Task_with_Pid_");
    /** Track the dynamic Tasks Container size change */
    private static int taskPanelScrollPosition = 0;
    /// <summary>
    /// The scrollable host of the task items. Its Height defines the viewport that
    /// UpdateTaskItemsList tests against, and ScrollTaskCoontainerToLastScrollPosition writes its
    /// VerticalScroll.Value.
    /// </summary>
    private static ScriptyPanelNoScrollOnFocus taskContainerScrollable = new ScriptyPanelNoScrollOnFocus();
    /// <summary>
    /// Parallel to the position list below: entry i of both lists must describe the same task,
    /// because UpdateTaskItemsList reads them with one index.
    /// </summary>
    private static List<Tasks> loadTasksForAccountItemsList = [];
    private static List<KeyValuePair<int, int>> loadTasksForAccounItemsPosition = []; // int Key = height position of Contrainer & int Value = height of Container

    #region UpdateTaskItemsList

    /// <summary>
    /// For each task item, either loads its sub-task layer and refreshes its run display, or
    /// unloads the layer, depending on whether the item lies within the viewport widened by a
    /// margin. Controls are looked up by name on every use, so an item whose labels are not created
    /// is skipped rather than failing.
    /// </summary>
    private void UpdateTaskItemsList() {
      // Margin in pixels added on both sides of the viewport test. Items slightly outside the
      // visible area are therefore loaded before they scroll into view.
      int additionalScrollHeight = 150; // use the height and increase the startpoint for scripty to show the sub tasks

      if(loadTasksForAccounItemsPosition.Count > 0) {
        for(int i = 0; i < loadTasksForAccounItemsPosition.Count; i++) {
          int viewPortStart = taskPanelScrollPosition;
          int viewPortEnd = taskPanelScrollPosition + taskContainerScrollable.Height;

          // The item counts as visible when Key + 150 > scroll position and Key - Value - 150 <=
          // scroll position + container height. Example with scroll 0 and height 600: Key 700,
          // Value 200 gives 850 > 0 and 350 <= 600, so it is loaded. Key 1000, Value 100 gives 750
          // > 600, so it is unloaded.
          if(loadTasksForAccounItemsPosition[i].Key + additionalScrollHeight > viewPortStart && loadTasksForAccounItemsPosition[i].Key - loadTasksForAccounItemsPosition[i].Value - additionalScrollHeight <= viewPortEnd) {
            LoadSubTaskLayer(i, true);

            // While a task runs, its stopwatch label shows a background or a foreground
            // presentation. A background run shows the remote-pid text; a foreground run shows a
            // zeroed time in the running colour.
            if(Runner.IsTaskRunning(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid)) {
              string str_taskTimeElapsed = $"{TaskRunningInfo_remoteRun}{Runner.GetTaskPid(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid)}";
              // A fixed zero reading written while the task runs in the foreground. The finished
              // branch below replaces it with the real stopwatch value.
              string str_taskRunCount = "00:00:00:000";
              Color color_taskTimeElapsed = ColorTranslator.FromHtml(Style.mainTextThirdColor);
              Color color_taskStopwatchBackgroundInBackground = ColorTranslator.FromHtml(Style.taskRunningColor);
              Font font_taskTimeElapsed = new Font("Segoe UI", 14f, GraphicsUnit.Pixel);
              Font fond_taskRunCount = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
              Color color_taskStopwatchBackgroundInForeground = ColorTranslator.FromHtml(Style.taskRunningColor);

              // Both checks are needed: the Runner must report a background run, and the stopwatch
              // label for this TaskUuid must exist. Otherwise First() would throw on an empty
              // result.
              if(Runner.IsTaskRunningInBackground(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid) && this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_taskTimeElapsed;
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).ForeColor = color_taskTimeElapsed;
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Font = font_taskTimeElapsed;

                // The progress panel is optional, so its colour changes only when a panel with
                // that name is found.
                if(this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                  ((Panel)this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).BackColor = color_taskStopwatchBackgroundInBackground;
                }
              }

              // Foreground runs use the larger 18px font and the running colour for the label text
              // as well as for the progress panel.
              if(Runner.IsTaskRunningInForeground(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid) && this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_taskRunCount;
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).ForeColor = color_taskStopwatchBackgroundInForeground;
                ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Font = fond_taskRunCount;

                if(this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                  ((Panel)this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).BackColor = color_taskStopwatchBackgroundInForeground;
                }
              }
            }

            // Runs only once a task is finished and has a cancellation token source. That source
            // decides between the cancelled and done colours, so a task without one keeps its
            // current display.
            if(Runner.IsTaskFinished(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid) && Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).ThreadCancellationTokenSource != null) {
              string str_lastRun = "";
              string str_runCount = "";
              // Elapsed time comes from the task's stopwatch and is formatted by the Runner.
              string str_taskStopWatch = Runner.StopWatchFormat(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskStopwatch);
              Color color_taskStopwatch = Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).ThreadCancellationTokenSource.Token.IsCancellationRequested ? ColorTranslator.FromHtml(Style.taskCancelledColor) : ColorTranslator.FromHtml(Style.taskDoneColor);;
              Color color_taskStopwatchBackgroundNoRun = ColorTranslator.FromHtml(Style.mainSecondColor);
              Color color_taskStopwatchBackground = Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).ThreadCancellationTokenSource.Token.IsCancellationRequested ? ColorTranslator.FromHtml(Style.taskCancelledColor) : ColorTranslator.FromHtml(Style.taskDoneColor);
              // The state mode is read separately here; the label update below treats a finished
              // task whose mode is still RunningInBackground differently.
              Runner.TaskState te = Runner.GetTaskRunningStateMode(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid);

              // Last Run
              if(DateTime.TryParseExact(Tasks.LastRun(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid).ToString(), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time_lastRun)) {
                // Reached only when the stored last-run value, as a string, matches
                // yyyyMMddHHmmssfff exactly. If parsing fails, both strings stay empty and the
                // labels below are cleared.
                int num_runCount = Tasks.RunCount(Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid); // check if there are runs available

                // A count of 1 uses the first-run wording with the single-run text. A count of 0
                // matches neither branch, so both strings stay empty.
                if (num_runCount == 1) {
                  str_lastRun = TaskRunningInfo_lastFirst.Replace("<date>", $"{time_lastRun.ToString("dd.MM.yyyy HH:mm:ss.fff")}");
                  str_runCount = TaskRunningInfo_runCounts1;
                }
                // With two or more runs, <date> gets the dd.MM.yyyy HH:mm:ss.fff form of the
                // parsed time and <number> gets the count.
                if (num_runCount > 1) { 
                  str_lastRun = TaskRunningInfo_lastRun.Replace("<date>", $"{time_lastRun.ToString("dd.MM.yyyy HH:mm:ss.fff")}");
                  str_runCount = TaskRunningInfo_runCounts2.Replace("<number>", $"{num_runCount}");
                }
              }

              // Everything below depends on the stopwatch label existing. A missing label means
              // the last-run and run-count labels are not touched either.
              if(this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                // In background mode only the label colour changes, so the pid text stays visible,
                // and the progress panel returns to the no-run colour. Otherwise the label shows
                // the elapsed time, and both the label and the panel take the done or cancelled
                // colour.
                if(te == Runner.TaskState.RunningInBackground) {
                  ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).ForeColor = color_taskStopwatchBackground;

                  if(this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                    ((Panel)this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).BackColor = color_taskStopwatchBackgroundNoRun;
                  }
                } else {
                  ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_taskStopWatch;
                  ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).ForeColor = color_taskStopwatch;
                  ((Label)this.Controls.Find($"lab_stopwatch-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_taskStopWatch;

                  if(this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                    ((Panel)this.Controls.Find($"btn_vTasks_progress-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).BackColor = color_taskStopwatchBackground;
                  }
                }

                // Last-run and run-count labels are written even when the strings are empty, which
                // clears them.
                if(this.Controls.Find($"lab_last_run-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                  ((Label)this.Controls.Find($"lab_last_run-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_lastRun;
                }
                if(this.Controls.Find($"lab_run_count-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).Length > 0) {
                  ((Label)this.Controls.Find($"lab_run_count-{Runner.GetCollectionItem(loadTasksForAccountItemsList[i].Uuid).TaskUuid}", true).First()).Text = str_runCount;
                }
              }
            }

          } else {
            // unload tasks which are not in view
            LoadSubTaskLayer(i, false);
          }
        }
      }
    }

    #endregion
    #region Layout_vTasks_mainControl_taskContainerHeaderCreateNew

    /** FN for Layout_vTasks_mainControl_taskContainerHeader(); */
    private void Layout_vTasks_mainControl_taskContainerHeaderCreateNew() {
      // FH for conainer within, standard 0px
      Panel pnl_vTasks_tasks_containerCreateNew = new Panel();
      // The panel sits 25px from the left and 196px from the top (50 + 51 + 20 + 75).
      pnl_vTasks_tasks_containerCreateNew.Left = 25;
      pnl_vTasks_tasks_containerCreateNew.Top = 50 + 51 + 20 + 75; // top task bar + container header
      pnl_vTasks_tasks_containerCreateNew.Size = new Size(440, 245);
      pnl_vTasks_tasks_containerCreateNew.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      pnl_vTasks_tasks_containerCreateNew.Name = "pnl_vTasks_tasks_containerCreateNew";
      // Created hidden; ChecekIfAccountIsSet makes it visible only when a default account exists.
      pnl_vTasks_tasks_containerCreateNew.Visible = false;
      // Must be added to the form before the button methods run, because they locate this panel by
      // name and call First(), which throws when nothing matches.
      this.Controls.Add(pnl_vTasks_tasks_containerCreateNew);

      // order 
      TextBox txt_vTasks_createTask_titleInput = new TextBox();
      txt_vTasks_createTask_titleInput.Left = 25;
      // Centres the box in a 60px band using its height at this point, before the 18px font is
      // assigned below.
      txt_vTasks_createTask_titleInput.Top = (60 - txt_vTasks_createTask_titleInput.Height) / 2;
      // 440 - 25 - 25 = 390px, leaving a 25px margin on each side of the 440px panel.
      txt_vTasks_createTask_titleInput.Width = 440 - 25 - 25; // after this container height + border size
      txt_vTasks_createTask_titleInput.BorderStyle = BorderStyle.None;
      txt_vTasks_createTask_titleInput.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      txt_vTasks_createTask_titleInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      txt_vTasks_createTask_titleInput.Font = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
      txt_vTasks_createTask_titleInput.Multiline = false;
      txt_vTasks_createTask_titleInput.Name = "txt_vTasks_createTask_titleInput";
      // Starts with the placeholder text in the disabled colour. The placeholder handlers attached
      // below respond to focus loss, typing and clicks on the box.
      txt_vTasks_createTask_titleInput.Text = Placeholder_taskTitle;
      // The Enter handler is also attached to the language combo box, so either input can raise
      // it.
      txt_vTasks_createTask_titleInput.KeyDown += new KeyEventHandler(event_newTaskEnter_KeyDown);
      txt_vTasks_createTask_titleInput.LostFocus += new EventHandler(event_taskTitlePlaecholder_add);
      txt_vTasks_createTask_titleInput.KeyUp += new KeyEventHandler(event_taskTitlePlaecholder_KeyUp);
      txt_vTasks_createTask_titleInput.Click += new EventHandler(event_taskTitlePlaecholder_ClickText);
      pnl_vTasks_tasks_containerCreateNew.Controls.Add(txt_vTasks_createTask_titleInput);

      // A 2px underline at y = 47 under the title input, 390px wide like the box above it.
      Panel pnl_vTasks_createTask_inputLine1 = new Panel();
      pnl_vTasks_createTask_inputLine1.Left = 25;
      pnl_vTasks_createTask_inputLine1.Top = 47;
      pnl_vTasks_createTask_inputLine1.Size = new Size(440 - 25 - 25, 2); // after this container height + border size
      pnl_vTasks_createTask_inputLine1.BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      pnl_vTasks_tasks_containerCreateNew.Controls.Add(pnl_vTasks_createTask_inputLine1);

      // Language picker e.g "C#", "Powershell"
      ScriptyComboBox cmb_vTasks_createTask_typeInput = new ScriptyComboBox();
      // Shifted 5px left of the 25px margin.
      cmb_vTasks_createTask_typeInput.Left = 25 - 5;
      cmb_vTasks_createTask_typeInput.Top = 74;
      cmb_vTasks_createTask_typeInput.Size = new Size(395, 28); // after this container height + border size
      cmb_vTasks_createTask_typeInput.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      cmb_vTasks_createTask_typeInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      cmb_vTasks_createTask_typeInput.FlatStyle = FlatStyle.Flat;
      cmb_vTasks_createTask_typeInput.BorderColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      // DropDownList restricts the choice to the items added below.
      cmb_vTasks_createTask_typeInput.DropDownStyle = ComboBoxStyle.DropDownList;
      cmb_vTasks_createTask_typeInput.KeyDown += new KeyEventHandler(event_newTaskEnter_KeyDown);
      cmb_vTasks_createTask_typeInput.Font = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
      cmb_vTasks_createTask_typeInput.Name = "cmb_vTasks_createTask_typeInput";
      pnl_vTasks_tasks_containerCreateNew.Controls.Add(cmb_vTasks_createTask_typeInput);
      // These two entries are the only selectable languages.
      cmb_vTasks_createTask_typeInput.Items.Add("C#");
      cmb_vTasks_createTask_typeInput.Items.Add("Powershell");

      // Panels to hide Blue line at combo box
      Panel pnl_createTask_hide = new Panel();
      // The cover starts at 440 - 25 - 2 - 20 = 393 and is 24px wide and 32px tall from y = 74,
      // overlapping the right end of the combo box.
      pnl_createTask_hide.Left = 440 - 25 - 2 - 20;
      pnl_createTask_hide.Top = 74;
      pnl_createTask_hide.Size = new Size(20 + 4, 32);
      pnl_createTask_hide.Name = "pnl_vTasks_createTask_hide";
      pnl_createTask_hide.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      pnl_vTasks_tasks_containerCreateNew.Controls.Add(pnl_createTask_hide);
      // BringToFront places the cover above the combo box, which was added earlier.
      pnl_createTask_hide.BringToFront();

      // Second underline at y = 107, below the combo box and matching the first one.
      Panel pnl_vTasks_createTask_inputLine2 = new Panel();
      pnl_vTasks_createTask_inputLine2.Left = 25;
      pnl_vTasks_createTask_inputLine2.Top = 107;
      pnl_vTasks_createTask_inputLine2.Size = new Size(440 - 25 - 25, 2); // after this container height + border size
      pnl_vTasks_createTask_inputLine2.BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      pnl_vTasks_tasks_containerCreateNew.Controls.Add(pnl_vTasks_createTask_inputLine2);
    }
    #endregion
    #region Layout_vTasks_button_newTask_create

    /** FN for Layout_vTasks_mainControl_taskContainerHeader(); */
    private void Layout_vTasks_button_newTask_create(string Text = "") {
      // The host panel is found by name. This method therefore requires
      // Layout_vTasks_mainControl_taskContainerHeaderCreateNew to have run first.
      string element_primarySource = "pnl_vTasks_tasks_containerCreateNew";
      string element_primaryName = "btn_vTasks_newTasks_create";
      Image element_secondaryBild = (Image)vHome.SvgCreateEverthing;
      int value_cornerRadius = 25;
      int value_buttonHeight = 50;
      int value_paddingLeft = 20;
      int value_paddingRight = 40;
      int value_secondaryBildSize = 24;
      int value_imageTextPadding = 5;
      int value_textWidth = 35;
      int value_topOffset = 118;

      // Removes any earlier button with this name from the host panel, so repeated calls with new
      // text replace the button instead of stacking copies.
      if(this.Controls.Find(element_primaryName, true).Count() > 0) {
        ((Panel)this.Controls.Find(element_primarySource, true).First()).Controls.Remove(((Panel)this.Controls.Find(element_primaryName, true).First()));
      }

      // Click surface
      ScriptyRoundCornerPanel btn_vTasks_newTasks_create = new ScriptyRoundCornerPanel();
      // Top = 118 + 35 = 153. With a height of 50 the button ends at 203, inside the 245px panel.
      btn_vTasks_newTasks_create.Top = value_topOffset + value_textWidth;
      btn_vTasks_newTasks_create.CornerRadius = value_cornerRadius;
      btn_vTasks_newTasks_create.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btn_vTasks_newTasks_create.Height = value_buttonHeight;
      btn_vTasks_newTasks_create.Name = element_primaryName;
      btn_vTasks_newTasks_create.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
      btn_vTasks_newTasks_create.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      ((Panel)this.Controls.Find(element_primarySource, true).First()).Controls.Add(btn_vTasks_newTasks_create);

      // preview bild
      Label lab_vTasks_newTasks_create = new Label();
      // The label starts at 20 + 24 + 5 = 49, right of the icon and its 5px gap.
      lab_vTasks_newTasks_create.Left = value_paddingLeft + value_secondaryBildSize + value_imageTextPadding;
      lab_vTasks_newTasks_create.AutoSize = true;
      lab_vTasks_newTasks_create.Font = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
      lab_vTasks_newTasks_create.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      lab_vTasks_newTasks_create.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      lab_vTasks_newTasks_create.Cursor = Cursors.Hand;
      lab_vTasks_newTasks_create.Text = Text;
      // The label and the icon both raise the create handler, so clicking either part of the
      // button starts task creation.
      lab_vTasks_newTasks_create.Click += new EventHandler(event_newTaskEnter_Click);
      btn_vTasks_newTasks_create.Controls.Add(lab_vTasks_newTasks_create);

      PictureBox pic_vTasks_newTasks_create = new PictureBox();
      pic_vTasks_newTasks_create.Left = value_paddingLeft;
      // Centres the 24px icon in the 50px button: (50 - 24) / 2 = 13.
      pic_vTasks_newTasks_create.Top = (value_buttonHeight - value_secondaryBildSize) / 2;
      pic_vTasks_newTasks_create.Size = new Size(value_secondaryBildSize, value_secondaryBildSize);
      pic_vTasks_newTasks_create.SizeMode = PictureBoxSizeMode.Zoom;
      pic_vTasks_newTasks_create.Image = element_secondaryBild;
      pic_vTasks_newTasks_create.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      pic_vTasks_newTasks_create.Cursor = Cursors.Hand;
      pic_vTasks_newTasks_create.Click += new EventHandler(event_newTaskEnter_Click);
      btn_vTasks_newTasks_create.Controls.Add(pic_vTasks_newTasks_create);

      // Runs after Text and Font are set, because AutoSize computes the label's Height and Width
      // from them. The label is then centred vertically.
      lab_vTasks_newTasks_create.Top = (value_buttonHeight - lab_vTasks_newTasks_create.Height) / 2;
      // Width is padding + icon + gap + text + padding. For example, a 60px label gives 20 + 24 +
      // 5 + 60 + 20 = 129.
      btn_vTasks_newTasks_create.Width = value_paddingLeft + value_secondaryBildSize + 5 + lab_vTasks_newTasks_create.Width + value_paddingLeft;
      // Anchored bottom-left at a fixed 40px from the panel's left edge.
      btn_vTasks_newTasks_create.Left = value_paddingRight;
    }
    #endregion
    #region Layout_vTasks_button_newTask_cancel

    /** FN for Layout_vTasks_mainControl_taskContainerHeader(); */
    private void Layout_vTasks_button_newTask_cancel(string Text = "") {
      string element_primarySource = "pnl_vTasks_tasks_containerCreateNew";
      string element_primaryName = "btn_vTasks_newTask_cancel";

      int value_cornerRadius = 25;
      int value_buttonHeight = 50;
      int value_paddingLeft = 20;
      int value_paddingRight = 40;
      int value_textWidth = 35;
      int value_topOffset = 118;

      // As with the create button, an earlier cancel button is removed from the host panel before
      // a new one is added.
      if (this.Controls.Find(element_primaryName, true).Count() > 0) {
        ((Panel)this.Controls.Find(element_primarySource, true).First()).Controls.Remove(((Panel)this.Controls.Find(element_primaryName, true).First()));
      }

      ScriptyRoundCornerPanel btn_vTasks_newTask_cancel = new ScriptyRoundCornerPanel();
      btn_vTasks_newTask_cancel.Top = value_topOffset + value_textWidth;
      // Anchored bottom-right so it stays at the right side when the host panel resizes.
      btn_vTasks_newTask_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btn_vTasks_newTask_cancel.CornerRadius = value_cornerRadius;
      btn_vTasks_newTask_cancel.Height = value_buttonHeight;
      btn_vTasks_newTask_cancel.Name = element_primaryName;
      btn_vTasks_newTask_cancel.BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
      btn_vTasks_newTask_cancel.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      ((Panel)this.Controls.Find(element_primarySource, true).First()).Controls.Add(btn_vTasks_newTask_cancel);

      Label lab_vTasks_newTask_cancel = new Label();
      lab_vTasks_newTask_cancel.Left = value_paddingLeft;
      lab_vTasks_newTask_cancel.AutoSize = true;
      lab_vTasks_newTask_cancel.Font = new Font("Segoe UI", 18f, GraphicsUnit.Pixel);
      lab_vTasks_newTask_cancel.Text = Text;
      lab_vTasks_newTask_cancel.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      lab_vTasks_newTask_cancel.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      lab_vTasks_newTask_cancel.Cursor = Cursors.Hand;
      // Only the label carries the cancel handler, since this button has no icon.
      lab_vTasks_newTask_cancel.Click += new EventHandler(event_createNewTaskCancel_Click);
      btn_vTasks_newTask_cancel.Controls.Add(lab_vTasks_newTask_cancel);

      lab_vTasks_newTask_cancel.Top = (value_buttonHeight - lab_vTasks_newTask_cancel.Height) / 2;
      // Width is the text width plus 20px of padding on each side.
      btn_vTasks_newTask_cancel.Width = value_paddingLeft + lab_vTasks_newTask_cancel.Width + value_paddingLeft;
      // Aligns the right edge 40px inside the 440px panel. A 60px label gives a width of 100 and
      // Left = 440 - 20 - 20 - 60 - 40 = 300, so the right edge is at 400.
      btn_vTasks_newTask_cancel.Left = 440 - value_paddingLeft - value_paddingLeft - lab_vTasks_newTask_cancel.Width - value_paddingRight;
    }
    #endregion
    #region GetParameterFromGui

    /**
     * 
     * FN for vTask_Btn_SingleStart_Click(); and vTask_Btn_MultiStart_Click();
     * 
    ***/
    private List<Parameters> GetParameterFromGui(string TaskUuid) {
      // Collects one entry per parameter text box of the task, found recursively by the name
      // txb_task_parameter_value-{TaskUuid}. Returns an empty list when none exist.
      List<Parameters> result = [];

      // Every match must be a ScriptyTextBox, or the cast throws. Uuid, type and key come from its
      // EP_ properties; the value is whatever text is currently in the box.
      foreach(Control txb in this.Controls.Find($"txb_task_parameter_value-{TaskUuid}", true)) {
        result.Add(new Parameters {
          Uuid = ((ScriptyTextBox)txb).EP_ParameterUuid,
          Type = ((ScriptyTextBox)txb).EP_ParameterType,
          Key = ((ScriptyTextBox)txb).EP_ParameterKey,
          Value = ((ScriptyTextBox)txb).Text
        });
      }

      return result;
    }
    #endregion
    #region RunTaskInForeground

    /// <summary>
    /// Reads every task's parameters on the UI thread before starting the worker, because WinForms
    /// controls must be accessed from the thread that created them.
    /// </summary>
    private void RunTaskInForeground(List<string> TaskUuidsToPrepare) {
      List<KeyValuePair<string, List<Parameters>>> prepareTasks = [];

      foreach(string TaskUuid in TaskUuidsToPrepare) {
        // Each pair holds a TaskUuid and that task's parameter list, in the same order as the
        // input.
        prepareTasks.Add(new KeyValuePair<string, List<Parameters>>(TaskUuid, GetParameterFromGui(TaskUuid)));
      }

      // When the shared worker is already busy, the prepared list is discarded and this call has
      // no effect.
      if(!backgroundWorkerPrepareTaskStart.IsBusy) {
        backgroundWorkerPrepareTaskStart.RunWorkerAsync(prepareTasks);
      }
    }
    #endregion
    #region ChecekIfAccountIsSet

    /// <summary>
    /// Toggles the task area on whether a default account exists and fills the path and destination
    /// labels. Each named control must already exist, because First() throws on an empty result.
    /// </summary>
    public void ChecekIfAccountIsSet() {
      string path = Placeholder_pathAccount;
      string destination = Placeholder_pathDestination;
      bool checkVisualElements = false;

      if(Accounts.DefaultUuid() != null) {
        // With a default account, the path label shows the Path title followed by a path built for
        // the active account.
        path = $"{TaskInfo_title} - {Model.CreatePath(Accounts.DefaultUuid(), null, StatusSelection.Active, null, false, true, false, Placeholder_pathAccount)}";
        // The destination shows the active account's Repository after the placeholder text and a
        // colon.
        destination = $"{Placeholder_pathDestination}: {Accounts.ByUuid(Accounts.DefaultUuid(), StatusSelection.Active).Repository}";
        checkVisualElements = true;
      }

      ((Panel)this.Controls.Find("pnl_vTasks_output_container", true).First()).Visible = checkVisualElements;
      ((Panel)this.Controls.Find("pnl_vTasks_tasks_containerHeader", true).First()).Visible = checkVisualElements;
      ((Panel)this.Controls.Find("pnl_vTasks_tasks_bar", true).First()).Visible = checkVisualElements;
      // The static scroll container is toggled directly instead of being looked up by name.
      taskContainerScrollable.Visible = checkVisualElements;
      ((Panel)this.Controls.Find("pnl_vTasks_tasks_containerCreateNew", true).First()).Visible = checkVisualElements;
      ((Label)this.Controls.Find("lab_vTasks_selectAccountPath", true).First()).Text = path;
      ((Label)this.Controls.Find("lab_vTasks_selectAccountDestination", true).First()).Text = destination;
    }
    #endregion
    #region ScrollTaskCoontainerToLastScrollPosition

    /// <summary>
    /// Sets the task container's vertical scroll after its contents change, clamped to the largest
    /// scroll offset allowed by the inlay height.
    /// </summary>
    private void ScrollTaskCoontainerToLastScrollPosition(AppAction AppAction) {
      ScriptyPanelNoScrollOnFocus t = taskContainerScrollable;
      int scrollFix = 0;
      // The inlay panel holds all task items, so its height is the total scrollable height.
      int taskHeight = ((Panel)this.Controls.Find("pnl_task-containerInlay", true).First()).Height;

      // scrollFix is how far the content overflows the viewport. An inlay of 1200px in a 600px
      // container gives 600; content that fits gives 0.
      if(taskContainerScrollable.Height < taskHeight) {
        scrollFix = taskHeight - taskContainerScrollable.Height;
      }

      // Creating, adding or cloning a task jumps to the bottom, where the new item is, and stores
      // that offset as the remembered position.
      switch(AppAction) {
        case AppAction.TaskCreate:
          t.VerticalScroll.Value = scrollFix;
          taskPanelScrollPosition = scrollFix;
          break;
        case AppAction.TaskAdd:
          t.VerticalScroll.Value = scrollFix;
          taskPanelScrollPosition = scrollFix;
          break;
        case AppAction.TaskClone:
          t.VerticalScroll.Value = scrollFix;
          taskPanelScrollPosition = scrollFix;
          break;
        default:
          // Other actions keep the remembered position if it lies within 0..scrollFix. A position
          // of 800 with scrollFix 600 is clamped to 600 and saved.
          if(taskPanelScrollPosition <= scrollFix && taskPanelScrollPosition >= 0)
          {
            t.VerticalScroll.Value = taskPanelScrollPosition;
          } else {
            t.VerticalScroll.Value = scrollFix;
            taskPanelScrollPosition = scrollFix;
          }
          break;
      }
    }
    #endregion
    #region ParameterAmountTitle, FollowedAmountTitle, KeyAmountTitle

    /// <summary>
    /// Counts the task's active children whose Type equals the type string for Variable and puts
    /// the count into the category title. The two methods below do the same for Followed and Key,
    /// each enumerating the children again.
    /// </summary>
    private string ParameterAmountTitle(string TaskUuid) {
      int counter_parameter = 0;

      foreach(Tasks.Parameters param in Tasks.Children(TaskUuid, StatusSelection.Active)) {
        if(param.Type == Tasks.Parameters.GetType(Tasks.Parameters.Types.Variable)) {
          counter_parameter++;
        }
      }

      return ParameterCategory_variables.Replace("<number>", $"{counter_parameter}");
    }
    private string FollowedAmountTitle(string TaskUuid) {
      int counter_followed = 0;
      foreach(Tasks.Parameters param in Tasks.Children(TaskUuid, StatusSelection.Active)) {
        if(param.Type == Tasks.Parameters.GetType(Tasks.Parameters.Types.Followed)) {
          counter_followed++;
        }
      }

      return ParameterCategory_followedBys.Replace("<number>", $"{counter_followed}");
    }
    private string KeyAmountTitle(string TaskUuid) {
      int counter_key = 0;
      foreach(Tasks.Parameters param in Tasks.Children(TaskUuid, StatusSelection.Active)) {
        if(param.Type == Tasks.Parameters.GetType(Tasks.Parameters.Types.Key)) {
          counter_key++;
        }
      }
      return ParameterCategory_keys.Replace("<number>", $"{counter_key}");
    }
    #endregion
  }
}
