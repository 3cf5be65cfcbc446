/*
 * Drives the task dashboard's on-screen state by finding controls by name with Controls.Find,
 * which also searches nested children, and casting the first match. The placeholder helpers manage
 * hint text and colour in text boxes, CreateNewTaskCG opens or closes the create-task strip and
 * shifts the task list, and SortTaskMode swaps each task's start button for sort arrows and hands
 * repositioning to a background worker. SelectionPanel sets up one shared panel for linking, keys,
 * library or editing, and the Load helpers fill its fields. SelectTaskByUuid chains unmarking,
 * marking, WebView2 output scripts, runner state and stream printing. Lookups that index [0]
 * without checking Length expect the named control to exist and otherwise throw
 * IndexOutOfRangeException.
 */
namespace Scripty.Dashboard;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public partial class vTasks : Form
{
    // Place holders
    private void PlaceholderKeyDown(string Name, string Placeholder)
    {
        // Only non-empty text is touched. Every occurrence of the placeholder is removed and the
        // colour is switched to normal, so text typed in front of the hint keeps only the typed
        // part: with a placeholder "Title", the text "xTitle" becomes "x".
        if (((TextBox)Controls.Find(Name, true)[0]).Text.Length > 0)
        {
            ((TextBox)Controls.Find(Name, true)[0]).Text = ((TextBox)Controls.Find(Name, true)[0]).Text.Replace(Placeholder, "");
            ((TextBox)Controls.Find(Name, true)[0]).ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        }
    }

    /// <summary>
    /// Same logic as PlaceholderKeyDown, run from a click instead of a key press.
    /// </summary>
    private void PlacholderClickText(string Name, string Placeholder)
    {
        if (((TextBox)Controls.Find(Name, true)[0]).Text.Length > 0)
        {
            ((TextBox)Controls.Find(Name, true)[0]).Text = ((TextBox)Controls.Find(Name, true)[0]).Text.Replace(Placeholder, "");
            ((TextBox)Controls.Find(Name, true)[0]).ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        }
    }

    /// <summary>
    /// Focuses the box and puts the caret where typing should begin. When the box holds only the
    /// placeholder, the caret goes to position 0 and the hint is greyed with the disabled colour.
    /// Otherwise the caret goes to the end of the real text in normal colour. SelectionLength 0 at
    /// the end stops the text from showing as highlighted.
    /// </summary>
    private void PlaceholderFocuse(string Name, string Placeholder)
    {
        ((TextBox)Controls.Find(Name, true)[0]).Select();
        // Exact comparison, so a placeholder with any user text added counts as real text.
        if (((TextBox)Controls.Find(Name, true)[0]).Text == Placeholder)
        {
            ((TextBox)Controls.Find(Name, true)[0]).SelectionStart = 0;
            ((TextBox)Controls.Find(Name, true)[0]).ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
        }
        else
        {
            ((TextBox)Controls.Find(Name, true)[0]).SelectionStart = ((TextBox)Controls.Find(Name, true)[0]).Text.Length;
            ((TextBox)Controls.Find(Name, true)[0]).ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        }
        ((TextBox)Controls.Find(Name, true)[0]).SelectionLength = 0;
    }

    // Create new task container
    private void CreateNewTaskCG(bool Open = true, bool Cancel = true)
    {
        // Opening moves the scrollable task list down to Top 446 to make room for the strip, shows
        // the strip and applies a colour scheme. It then focuses the title box and preselects the
        // type that matches the default account's LastTaskType. If FindStringExact finds no match
        // it returns -1, which leaves the combo box with no selection. The cancel button is made
        // visible first and then set to the Cancel flag.
        if (Open)
        {
            // Position control 
            taskContainerScrollable.Top = 446;
            
            // Set indication
            ((Panel)Controls.Find("pnl_vTasks_tasks_containerCreateNew", true)[0]).Visible = true;
            ((Panel)Controls.Find("btn_vTasks_newTask_cancel", true)[0]).Visible = true;

            // Cancel picks the third colour for the strip and all its inputs and buttons, and
            // otherwise the second colour, so the strip always shows in one uniform colour.
            if (Cancel)
            {
                // Set colors
                ((Panel)Controls.Find("pnl_vTasks_tasks_containerCreateNew", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((TextBox)Controls.Find("txt_vTasks_createTask_titleInput", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((ScriptyComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((ScriptyComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).BorderColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((Panel)Controls.Find("btn_vTasks_newTasks_create", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((Panel)Controls.Find("btn_vTasks_newTask_cancel", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
                ((Panel)Controls.Find("pnl_vTasks_createTask_hide", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
            }
            else
            {
                // Set colors
                ((Panel)Controls.Find("pnl_vTasks_tasks_containerCreateNew", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((TextBox)Controls.Find("txt_vTasks_createTask_titleInput", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((ScriptyComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((ScriptyComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).BorderColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((Panel)Controls.Find("btn_vTasks_newTasks_create", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((Panel)Controls.Find("btn_vTasks_newTask_cancel", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
                ((Panel)Controls.Find("pnl_vTasks_createTask_hide", true)[0]).BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            }

            // Set focus
            PlaceholderFocuse("txt_vTasks_createTask_titleInput", Placeholder_taskTitle);
            ((ComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).SelectedIndex = ((ComboBox)Controls.Find("cmb_vTasks_createTask_typeInput", true)[0]).FindStringExact(Service.Model.Accounts.ByUuid(Service.Model.Accounts.DefaultUuid(), Service.Model.StatusSelection.Active).LastTaskType);
            ((Panel)Controls.Find("btn_vTasks_newTask_cancel", true)[0]).Visible = Cancel;
        }
        else
        {
            // Closing puts the list back at Top 196, a shift of 446 - 196 = 250 pixels, and hides
            // the strip. The colours and the cancel button are left as they were.
            taskContainerScrollable.Top = 196;
            ((Panel)Controls.Find("pnl_vTasks_tasks_containerCreateNew", true)[0]).Visible = false;
        }
    }

    // Set the first Task and return Tasks uuid
    private string SetFirstTaskIfExists()
    {
        // The default account's ChildSorting string is converted to a SortingType, so the first
        // task here matches the order the list is shown in.
        string accUuid = Service.Model.Accounts.DefaultUuid();
        Service.Model.SortingType sortingType = Service.Model.GetChildSortingFromString(Service.Model.Accounts.ByUuid(accUuid, Service.Model.StatusSelection.Active).ChildSorting);

        // Only active child tasks are fetched.
        List<Service.Model.Accounts.Tasks> Tasks = Service.Model.Accounts.Children(accUuid, Service.Model.StatusSelection.Active, sortingType);

        if (Tasks.Count > 0)
        {
            // Selecting runs the full SelectTaskByUuid chain (mark, output, runner, stream) before
            // the uuid is returned.
            SelectTaskByUuid(Tasks[0].Uuid);
            return Tasks[0].Uuid;
        }
        else
        {
            // With no active tasks nothing is selected and null is returned, so callers must
            // handle null.
            return null;
        }
    }

    // Sort task
    private void SortTaskMode(bool Switch = false)
    {
        // i is the 1-based position of the current task in display order and is compared with
        // ChildCount to decide which arrows are enabled.
        int i = 1;

        string AccountUuid = Service.Model.Accounts.DefaultUuid();
        // Uses the same account sorting as SetFirstTaskIfExists, so "first" and "last" match the
        // visible order.
        List<Service.Model.Accounts.Tasks> Tasks = Service.Model.Accounts.Children(AccountUuid, Service.Model.StatusSelection.Active, Service.Model.GetChildSortingFromString(Service.Model.Accounts.ByUuid(AccountUuid, Service.Model.StatusSelection.Active).ChildSorting));
        int ChildCount = Tasks.Count;

        foreach (Service.Model.Accounts.Tasks Task in Tasks)
        {
            // Switch Start- and Stop-button
            if (Controls.Find("btn_task_start-" + Task.Uuid, true).Length > 0)
            {
                // Switch true means entering sort mode, which hides the start button; false shows
                // it again. Tasks without a start button are skipped.
                if (Switch)
                {
                    ((Button)Controls.Find("btn_task_start-" + Task.Uuid, true)[0]).Visible = false;
                }
                else
                {
                    ((Button)Controls.Find("btn_task_start-" + Task.Uuid, true)[0]).Visible = true;
                }
            }

            // Switch the sorting buttons
            if (Controls.Find("pnl_task_sortUp-" + Task.Uuid, true).Length > 0 && Controls.Find("pnl_task_sortDown-" + Task.Uuid, true).Length > 0)
            {
                // Each arrow has an enabled and a disabled panel, and exactly one of each pair is
                // shown. With 3 tasks: i=1 gets up disabled and down enabled, i=2 gets both
                // enabled, i=3 gets up enabled and down disabled. ChildCount == 1 is tested before
                // i == 1 because a single task is both first and last, so both arrows are
                // disabled. The Disabled panels are indexed without a Length check, so they must
                // exist whenever the enabled ones do. Leaving sort mode hides all four panels.
                if (Switch)
                {
                    // Switch buttons depending on item position
                    if (ChildCount == 1)
                    {
                        ((Panel)Controls.Find("pnl_task_sortUp-" + Task.Uuid, true)[0]).Visible = false;
                        ((Panel)Controls.Find("pnl_task_sortUpDisabled-" + Task.Uuid, true)[0]).Visible = true;

                        ((Panel)Controls.Find("pnl_task_sortDown-" + Task.Uuid, true)[0]).Visible = false;
                        ((Panel)Controls.Find("pnl_task_sortDownDisabled-" + Task.Uuid, true)[0]).Visible = true;
                    }
                    else if (i == 1)
                    {
                        ((Panel)Controls.Find("pnl_task_sortUp-" + Task.Uuid, true)[0]).Visible = false;
                        ((Panel)Controls.Find("pnl_task_sortUpDisabled-" + Task.Uuid, true)[0]).Visible = true;

                        ((Panel)Controls.Find("pnl_task_sortDown-" + Task.Uuid, true)[0]).Visible = true;
                        ((Panel)Controls.Find("pnl_task_sortDownDisabled-" + Task.Uuid, true)[0]).Visible = false;
                    }
                    else if (i == ChildCount)
                    {
                        ((Panel)Controls.Find("pnl_task_sortUp-" + Task.Uuid, true)[0]).Visible = true;
                        ((Panel)Controls.Find("pnl_task_sortUpDisabled-" + Task.Uuid, true)[0]).Visible = false;

                        ((Panel)Controls.Find("pnl_task_sortDown-" + Task.Uuid, true)[0]).Visible = false;
                        ((Panel)Controls.Find("pnl_task_sortDownDisabled-" + Task.Uuid, true)[0]).Visible = true;
                    }
                    else
                    {
                        ((Panel)Controls.Find("pnl_task_sortUp-" + Task.Uuid, true)[0]).Visible = true;
                        ((Panel)Controls.Find("pnl_task_sortUpDisabled-" + Task.Uuid, true)[0]).Visible = false;

                        ((Panel)Controls.Find("pnl_task_sortDown-" + Task.Uuid, true)[0]).Visible = true;
                        ((Panel)Controls.Find("pnl_task_sortDownDisabled-" + Task.Uuid, true)[0]).Visible = false;
                    }
                }
                else
                {
                    // Hide buttons
                    ((Panel)Controls.Find("pnl_task_sortUp-" + Task.Uuid, true)[0]).Visible = false;
                    ((Panel)Controls.Find("pnl_task_sortUpDisabled-" + Task.Uuid, true)[0]).Visible = false;

                    ((Panel)Controls.Find("pnl_task_sortDown-" + Task.Uuid, true)[0]).Visible = false;
                    ((Panel)Controls.Find("pnl_task_sortDownDisabled-" + Task.Uuid, true)[0]).Visible = false;
                }
            }

            // Incremented outside the control checks, so positions count every task even when its
            // controls are missing.
            i++;
        }

        // Reset first so that a call with Switch false always leaves sort mode off.
        sortTaskMode = false;

        // Reposition the tasks
        if (Switch)
        {
            // Both flags are set before the worker is started.
            sortTaskMode = true;
            sortTaskModeAction = true; // Set if action have to run (only if sortTaskMode are called from extern)
            // RunWorkerAsync throws InvalidOperationException while the worker is busy. This guard
            // means a call during a run starts no second run.
            if (!backgroundWorkerSortTaskMode.IsBusy)
            {
                backgroundWorkerSortTaskMode.RunWorkerAsync();
            }
        }
    }

    // Selection panel service functions
    private void SelectionPanel(bool Visibility, string AccountUuid, string TaskUuid, Service.Model.AppAction AppAction)
    {
        ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).Visible = Visibility;
        ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).BringToFront();
        ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_TaskSelectionType = AppAction;
        ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_AccountUuid = AccountUuid;
        ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_TaskUuid = TaskUuid;

        // Visibility, z-order, the action and both uuids are stored on the panel for every action.
        // Only the four listed actions change the title, buttons and list views. Any other
        // AppAction leaves those as the previous call set them.
        switch (AppAction)
        {
            // Counter becomes the 1-based position of TaskUuid among active children in default
            // sorting: a task found third gives 3. If the uuid is not found, Counter ends at the
            // child count + 1. The number is passed to CreatePath for the subtitle.
            case Service.Model.AppAction.TaskLink: // Panel: Insert followed by
                // Find sorting id number
                int Counter = 1;
                foreach (Service.Model.Accounts.Tasks Child in Service.Model.Accounts.Children(AccountUuid, Service.Model.StatusSelection.Active, Service.Model.SortingType.Default))
                {
                    if (Child.Uuid == TaskUuid)
                        break;
                    Counter++;
                }


                // Sets the OK and cancel button labels.
                Layout_vTasks_button_selectionPanel_ok(ButtonText_select);
                Layout_vTasks_button_selectionPanel_cancel(ButtonText_cancel);
                ((Label)Controls.Find("lab_vTasks_seletionPanel_title", true)[0]).Text = SelectionPanel_titleTaskFollowedBy;
                ((Label)Controls.Find("lab_vTasks_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleTaskFollowedBy.Replace("<path>", Service.Model.CreatePath(AccountUuid, TaskUuid, Service.Model.StatusSelection.Active, Counter, true, true, true, Placeholder_pathAccount));

                // Exactly one list view is shown per list action, and the title, description and
                // uuid edit panels stay hidden.
                listViewFollowedBys.Visible = true;
                listViewKeys.Visible = false;
                listViewLibrary.Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_title", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_description", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_uuid", true)[0]).Visible = false;
                break;
            // Same position count as TaskLink, against the same default sorting, feeding the key
            // subtitle.
            case Service.Model.AppAction.TaskKeys: // Panel: Add key
                // Find sorting id number
                int CounterKeys = 1;
                foreach (Service.Model.Accounts.Tasks Task in Service.Model.Accounts.Children(AccountUuid, Service.Model.StatusSelection.Active, Service.Model.SortingType.Default))
                {
                    if (Task.Uuid == TaskUuid)
                        break;
                    CounterKeys++;
                }

                // Sets the OK and cancel button labels.
                Layout_vTasks_button_selectionPanel_ok(ButtonText_select);
                Layout_vTasks_button_selectionPanel_cancel(ButtonText_cancel);
                ((Label)Controls.Find("lab_vTasks_seletionPanel_title", true)[0]).Text = SelectionPanel_titleTaskKey;
                ((Label)Controls.Find("lab_vTasks_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleTaskKey.Replace("<path>", Service.Model.CreatePath(AccountUuid, TaskUuid, Service.Model.StatusSelection.Active, CounterKeys, true, true, true, Placeholder_pathAccount));

                // Only the key list is shown.
                listViewFollowedBys.Visible = false;
                listViewKeys.Visible = true;
                listViewLibrary.Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_title", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_description", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_uuid", true)[0]).Visible = false;
                break;
            // Adding from the library is account-level, so CreatePath gets null for both the task
            // and its position.
            case Service.Model.AppAction.TaskAdd: // Panel: Add from Library
                // Sets the OK and cancel button labels.
                Layout_vTasks_button_selectionPanel_ok(ButtonText_select);
                Layout_vTasks_button_selectionPanel_cancel(ButtonText_cancel);
                ((Label)Controls.Find("lab_vTasks_seletionPanel_title", true)[0]).Text = SelectionPanel_titleTaskLibrary;
                ((Label)Controls.Find("lab_vTasks_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleTaskLibrary.Replace("<path>", Service.Model.CreatePath(AccountUuid, null, Service.Model.StatusSelection.Active, null, true, true, true, Placeholder_pathAccount));

                // Only the library list is shown.
                listViewFollowedBys.Visible = false;
                listViewKeys.Visible = false;
                listViewLibrary.Visible = true;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_title", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_description", true)[0]).Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_uuid", true)[0]).Visible = false;
                break;
            // Editing uses the save label. The subtitle replaces the "<uuid>" token instead of
            // "<path>".
            case Service.Model.AppAction.TaskEditStuff: // Panel: Edit task
                // Sets the save and cancel button labels.
                Layout_vTasks_button_selectionPanel_ok(ButtonText_save);
                Layout_vTasks_button_selectionPanel_cancel(ButtonText_cancel);
                ((Label)Controls.Find("lab_vTasks_seletionPanel_title", true)[0]).Text = SelectionPanel_titleTaskLibrary;
                ((Label)Controls.Find("lab_vTasks_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleTaskTitleDescription.Replace("<uuid>", TaskUuid);

                // All list views are hidden and the title, description and uuid edit panels are
                // shown in their place.
                listViewFollowedBys.Visible = false;
                listViewKeys.Visible = false;
                listViewLibrary.Visible = false;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_title", true)[0]).Visible = true;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_description", true)[0]).Visible = true;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_description", true)[0]).Visible = true;
                ((Panel)Controls.Find("pnl_vTasks_selectionPanel_uuid", true)[0]).Visible = true;
                break;
        }
    }

    // Load the tasks data into the panel fields
    private void LoadTaskTitle(string TaskUid)
    {
        // Reads the active task's title. A null or empty title shows the placeholder and leaves
        // ForeColor as it was. A real title also resets the colour to normal text.
        string TaskTitle = Service.Model.Accounts.Tasks.ByUuid(TaskUid, Service.Model.StatusSelection.Active).Title;

        if (TaskTitle == null || TaskTitle.Length == 0)
        {
            ((TextBox)Controls.Find("txt_vTasks_selectionPanel_title", true)[0]).Text = Placeholder_taskTitle;
        }
        else
        {
            ((TextBox)Controls.Find("txt_vTasks_selectionPanel_title", true)[0]).Text = TaskTitle;
            ((TextBox)Controls.Find("txt_vTasks_selectionPanel_title", true)[0]).ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        }
    }
    /// <summary>
    /// Stored descriptions mark line breaks as "&lt;br&gt;". They are turned into
    /// Environment.NewLine so that a multiline text box shows real lines. An empty description
    /// shows the placeholder text.
    /// </summary>
    private void LoadTaskDescription(string TaskUid)
    {
        string TaskDescription = Service.Model.Accounts.Tasks.ByUuid(TaskUid, Service.Model.StatusSelection.Active).Description;

        if (TaskDescription == null || TaskDescription.Length == 0)
        {
            ((TextBox)Controls.Find("txt_vTasks_selectionPanel_description", true)[0]).Text = Placeholder_taskDescription;
        }
        else
        {
            ((TextBox)Controls.Find("txt_vTasks_selectionPanel_description", true)[0]).Text = TaskDescription.Replace("<br>", Environment.NewLine);
        }
    }
    /// <summary>
    /// Shows the raw uuid in the edit panel's uuid box.
    /// </summary>
    private void LoadTaskUuid(string TaskUuid)
    {
        ((TextBox)Controls.Find("txt_vTasks_selectionPanel_uuid", true)[0]).Text = TaskUuid;
    }

    // Select Task by clicking on task
    private void SelectTaskByUuid(string TaskUuid = "")
    {
        // Order matters: every mark is cleared before the one task is marked, so at most one tile
        // mark stays visible from this path.
        UnmarkAllTasks();
        MarkOneTask(TaskUuid);
        ShowTaskOutput(TaskUuid);
        // The runner is updated after the output view has been switched, and the stream worker
        // then starts printing for the new selection.
        Service.Runner.SetTaskCompleting(TaskUuid);
        PrintTaskStreamAsync();
        // The default empty string reaches the earlier calls as-is but is passed on as null to the
        // open button.
        SendTaskMetaToOpenButton(TaskUuid == "" ? null : TaskUuid);
    }

    // Mark the tasks
    private void UnmarkAllTasks()
    {
        // Iterates the runner collection rather than the task list, so only tiles of tasks that
        // have a runner entry get unmarked.
        foreach (Service.Runner RunningTask in Service.Runner.GetCollectionList())
        {

            // Tiles may not exist for every runner entry, so the lookup is checked before
            // indexing.
            if (Controls.Find("pnl_task_tile_visible_mark_right-" + RunningTask.TaskUuid, true).Length > 0)
            {
                ((Panel)Controls.Find("pnl_task_tile_visible_mark_right-" + RunningTask.TaskUuid, true)[0]).Visible = false;
            }
        }
    }
    private void MarkOneTask(string TaskUuid)
    {
        // The runner records the single visible task before its tile mark is shown.
        Service.Runner.SetSingleVisibleTask(TaskUuid);

        // Mark as active
        if (Controls.Find("pnl_task_tile_visible_mark_right-" + TaskUuid, true).Length > 0)
        {
            ((Panel)Controls.Find("pnl_task_tile_visible_mark_right-" + TaskUuid, true)[0]).Visible = true;
        }
    }

    // Start the background task to wait for the stream printout to start
    private void PrintTaskStreamAsync()
    {
        // Starts the worker only when it is idle, because RunWorkerAsync on a busy worker throws.
        // A running print is not restarted.
        if (!backgroundWorkerPrintStream.IsBusy)
        {
            backgroundWorkerPrintStream.RunWorkerAsync();
        }
    }

    // Task output
    private void ShowTaskOutput(string TaskUuid)
    {
        ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTasks_output", true)[0]).ExecuteScriptAsync(Web.ShowTask(TaskUuid));
    }
    /// <summary>
    /// Like the other output helpers, this runs a script built by Web in the WebView2 control. The
    /// Task returned by ExecuteScriptAsync is not awaited, so the method returns before the script
    /// runs and its result or errors are not seen here.
    /// </summary>
    private void ClearTaskOutput(string TaskUuid)
    {
        ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTasks_output", true)[0]).ExecuteScriptAsync(Web.Clear(TaskUuid, WebText_clear));
    }

    // Task information
    private void ShowTaskInformation(string TaskUuid)
    {
        ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTasks_output", true)[0]).ExecuteScriptAsync(Web.ShowInfo(TaskUuid, WebText_header));
    }
    /// <summary>
    /// Runs the auto-clean information script for the task, built with its text from
    /// WebText_autoClean.
    /// </summary>
    private void ShowCleanInformation(string TaskUuid)
    {
        ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTasks_output", true)[0]).ExecuteScriptAsync(Web.AutoCleanInfo(TaskUuid, WebText_autoClean));
    }
}
