/*
 * Runs the task dashboard form's actions: attaching keys to a task, moving tasks from the library
 * list into an account, opening the selection panel to link, key or edit a task, creating Variable
 * parameters, placeholder text in input boxes, and sorting list view columns. The button handlers
 * find the task, check it, and open the selection panel for a chosen mode. The *_main methods read
 * the account and task uuids back from the panel named pnl_vTasks_selectionPanel and apply the
 * user's choice. The methods that change the model check designer mode first. They then change the
 * model, reload and reselect the task list, and pass the Trail.Config entries they collected to
 * Trail.PropertiesChangedTrail after the UI has been rebuilt.
 */
using Scripty.Service;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scripty.Dashboard
{
    public partial class vTasks : Form
    {
        #region "MAIN EVENTS SELECTION LIST"
        #region "KEYS"
        /// <summary>
        /// Attaches each key selected in listViewKeys to the selection panel's task as a Key-type
        /// parameter and records each addition in the trail. A key is skipped without a message if
        /// it is not active or is already on the task.
        /// </summary>
        private void event_selectionPanelKeys_main()
        {
            // Keys can be attached only in designer mode; otherwise the method returns before
            // reading the panel or the list.
            if (!Scripty.Service.Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_taskKeying[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Controls.Find searches child controls too. Indexing [0] throws if no control has
            // this name. The same panel is looked up twice, once for each uuid.
            string currentAccountUuid = ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_AccountUuid;
            string currentTaskUuid = ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_TaskUuid;
            // Each item's Text is later passed to Keys.Exists and Keys.ByUuid, so the key list is
            // expected to show key uuids as item text.
            List<string> selectedItems = new List<string>();
            foreach (ListViewItem item in listViewKeys.SelectedItems)
            {
                selectedItems.Add(item.Text);
            }
            // An empty selection shows a warning and returns before any model or UI change, so the
            // panel stays open for another try.
            if (selectedItems.Count == 0)
            {
                MessageBox.Show(MessageBox_taskKeying[12], MessageBox_taskKeying[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Entries from all keys are collected here so that a single PropertiesChangedTrail
            // call at the end records the whole batch.
            List<Scripty.Service.Trail.Config> trailConfig = new List<Service.Trail.Config>();
            foreach (string item in selectedItems)
            {
                // HasKey keeps a task from getting the same key twice. The parameter type comes
                // from Parameters.GetType(Types.Key), so these parameters are kept apart from the
                // Variable parameters made by event_taskParameterCreate_Click.
                if (Scripty.Service.Keys.Exists(item, Scripty.Service.Model.StatusSelection.Active) && !Scripty.Service.Model.Accounts.Tasks.HasKey(currentTaskUuid, item, Scripty.Service.Model.StatusSelection.Active))
                {
                    // Add Key to Variable relationship;
                    string currentParameterUuid = Scripty.Service.Model.Accounts.Tasks.Parameters.Add(Scripty.Service.Keys.ByUuid(item, Scripty.Service.Model.StatusSelection.Active).Uuid, currentTaskUuid, currentAccountUuid, Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Service.Model.Accounts.Tasks.Parameters.Types.Key));
                    // Trail;
                    Scripty.Service.Trail.Config trailParM = new Scripty.Service.Trail.Config();
                    {
                        trailParM.Action = 13;
                        trailParM.Uuid = currentParameterUuid;
                        trailParM.UuidType = 3; // Scripty Variables
                        List<Scripty.Service.Trail.Config.Result> trailParMResult = new List<Service.Trail.Config.Result>();
                        // Each result pairs a numeric code with a value read back by the new
                        // parameter's uuid, so the trail records the parameter as stored. Codes 17
                        // to 21 carry its Uuid, Status, Key, Type and Rank, in that order.
                        trailParMResult.Add(Scripty.Service.Trail.AddChangedValueToResult(17, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Uuid));
                        trailParMResult.Add(Scripty.Service.Trail.AddChangedValueToResult(18, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Status));
                        trailParMResult.Add(Scripty.Service.Trail.AddChangedValueToResult(19, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Key));
                        trailParMResult.Add(Scripty.Service.Trail.AddChangedValueToResult(20, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Type));
                        trailParMResult.Add(Scripty.Service.Trail.AddChangedValueToResult(21, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Rank));
                        trailParM.ResultCollection = trailParMResult;
                    }
                    trailConfig.Add(trailParM);
                    // A second entry ties the change to the account through its IdKey under code
                    // 2. It is built inside the loop, so attaching 3 keys adds 3 parameter entries
                    // and 3 account entries, 6 in all.
                    Scripty.Service.Trail.Config trailP = new Scripty.Service.Trail.Config();
                    {
                        trailP.Action = 13;
                        trailP.Uuid = currentAccountUuid;
                        trailP.UuidType = 1; // Account
                        List<Scripty.Service.Trail.Config.Result> trailPResult = new List<Service.Trail.Config.Result>();
                        trailPResult.Add(Scripty.Service.Trail.AddChangedValueToResult(2, Scripty.Service.Model.Accounts.ByUuid(currentAccountUuid, Scripty.Service.Model.StatusSelection.Active).IdKey));
                        trailP.ResultCollection = trailPResult;
                    }
                    trailConfig.Add(trailP);
                }
            }
            // Update & Configure;
            LoadTasksForAccount(false, false);
            // The refresh runs even when no key qualified; an empty trail list is then passed on.
            // The order is: reload the account's tasks, restore the scroll position, refresh the
            // items, reselect the task, then close the panel with the same TaskKeys action that
            // opened it.
            ScrollTaskCoontainerToLastScrollPosition(Scripty.Service.Model.AppAction.ParameterCreate);
            UpdateTaskItemsList();
            SelectTaskByUuid(currentTaskUuid);
            SelectionPanel(false, null, null, Scripty.Service.Model.AppAction.TaskKeys);
            // The trail is written last, after the task list has been rebuilt and the panel
            // closed.
            Scripty.Service.Trail.PropertiesChangedTrail(trailConfig);
        }
        #endregion
        #region "ADD"
        /// <summary>
        /// Moves each task selected in listViewLibrary into the selection panel's account with
        /// Tasks.Move. It collects the trail entries each move returns, adds one account entry for
        /// the whole operation, and shows one error message after the refresh if any move failed.
        /// </summary>
        private void event_selectionPanelAdd_main()
        {
            if (!Scripty.Service.Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_taskAdding[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string currentAccountUuid = ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_AccountUuid;
            string currentTaskUuid = ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vTasks_selectionPanel", true)[0]).EP_TaskUuid;
            List<string> selectedItems = new List<string>();
            // Any failed move sets errorOccured, but the loop does not stop, so the remaining rows
            // are still moved.
            bool errorOccured = false;
            foreach (ListViewItem item in listViewLibrary.SelectedItems)
            {
                // Builds "Text/SubItem1" strings: a row with text "A" and sub-item "B" gives
                // "A/B". An empty sub-item appends null, which adds nothing and leaves "A".
                // Reading SubItems[1] needs each library row to have at least two columns.
                string accountoSlash = (item.SubItems[1].Text != "") ? "/" + item.SubItems[1].Text : null;
                selectedItems.Add(item.Text + accountoSlash);
            }
            if (selectedItems.Count == 0)
            {
                MessageBox.Show(MessageBox_taskAdding[12], MessageBox_taskAdding[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            List<Scripty.Service.Trail.Config> trailConfig = new List<Service.Trail.Config>();
            foreach (string item in selectedItems)
            {
                // Splitting gets the two parts back: "A/B" gives accountkey "A" and taskkey "B". A
                // plain "A" leaves taskkey null. A value with more than one slash, such as
                // "A/B/C", also leaves taskkey null, because taskkey is set only when there are
                // exactly two parts.
                string[] splitted = item.Split("/");
                string accountkey = null;
                string taskkey = null;
                if (splitted.Length >= 1) { accountkey = splitted[0]; }
                if (splitted.Length == 2) { taskkey = splitted[1]; }
                // A move is tried only when both keys name active entries; other rows are skipped
                // without a message.
                if (Scripty.Service.Model.Accounts.Exists(accountkey, Scripty.Service.Model.StatusSelection.Active) && Scripty.Service.Model.Accounts.Tasks.Exists(taskkey, Scripty.Service.Model.StatusSelection.Active))
                {
                    // Move gets the row's task key, the row's account key and the current account
                    // uuid. It returns an Exchange that holds a feedback status and the trail
                    // entries for that move.
                    Exchange exchange = Scripty.Service.Model.Accounts.Tasks.Move(taskkey, accountkey, currentAccountUuid);
                    if (exchange.Feedback != Service.Exchange.FeedbackStatus.Good)
                    {
                        errorOccured = true;
                    }
                    // The returned entries are kept even when feedback is not Good, so a failed
                    // move still records whatever its Exchange lists.
                    trailConfig.AddRange(exchange.ConfigTrailList);
                }
            }
            // TRAIL-START;
            Scripty.Service.Trail.Config trailP = new Scripty.Service.Trail.Config();
            {
                trailP.Action = 11; // Add Task
                trailP.Uuid = currentAccountUuid;
                trailP.UuidType = 1; // Account
                List<Scripty.Service.Trail.Config.Result> trailPResult = new List<Service.Trail.Config.Result>();
                trailPResult.Add(Scripty.Service.Trail.AddChangedValueToResult(2, Scripty.Service.Model.Accounts.ByUuid(currentAccountUuid, Scripty.Service.Model.StatusSelection.Active).IdKey));
                trailP.ResultCollection = trailPResult;
            }
            // This account entry is added once, after the loop, even when no row qualified. So the
            // trail passed on at the end always holds at least this entry.
            trailConfig.Add(trailP);
            // TRAIL-END;
            // Update & Configure;
            LoadTasksForAccount(false, false);
            // The list is refreshed and the panel closed before the error box appears, so the
            // updated task list is already shown behind the message.
            ScrollTaskCoontainerToLastScrollPosition(Scripty.Service.Model.AppAction.TaskAdd);
            UpdateTaskItemsList();
            SelectTaskByUuid(currentTaskUuid);
            SelectionPanel(false, null, null, Scripty.Service.Model.AppAction.TaskAdd);
            // One error box covers any number of failed moves; it does not say which rows failed.
            if (errorOccured)
            {
                MessageBox.Show(MessageBox_taskAddingErrorText, MessageBox_taskAddingError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // As in the keys path, the trail is written only after the UI work and the error
            // message.
            Scripty.Service.Trail.PropertiesChangedTrail(trailConfig);
        }
        #endregion
        #endregion
        #region "MAIN EVENTS BUTTONS"
        /// <summary>
        /// Opens the selection panel in TaskLink mode for the task on the clicked button and fills
        /// listViewFollowedBys for it. This handler does not check designer mode.
        /// </summary>
        private void event_taskFollowedCreate_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            ScriptyButton eventSender = (ScriptyButton)sender;
            // A button with no task uuid falls back to SetFirstTaskIfExists. The Exists check
            // below then rejects any uuid that is not an active task, whatever that fallback
            // returned.
            string currentTaskUuid = eventSender.EP_TaskUuid; if (currentTaskUuid == null) { currentTaskUuid = SetFirstTaskIfExists(); }
            string currentAccountUuid = eventSender.EP_AccountUuid;
            if (!Scripty.Service.Model.Accounts.Tasks.Exists(currentTaskUuid, Scripty.Service.Model.StatusSelection.Active))
            {
                MessageBox.Show(MessageBox_taskFollowing[12], MessageBox_taskFollowing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A running task cannot be opened for linking; a warning is shown and the panel stays
            // closed.
            if (!Scripty.Service.Runner.IsTaskRunning(currentTaskUuid))
            {
                SelectionPanel(true, currentAccountUuid, currentTaskUuid, Scripty.Service.Model.AppAction.TaskLink);
                // The list is loaded after SelectionPanel opens the panel in TaskLink mode.
                LoadFollowedSelectionList(listViewFollowedBys, currentTaskUuid);
                ListViewFollowedHideHorizontalScrollBar();
                ResetSortTaskMode();
                listViewFollowedBys.Focus();
                // SmartButtonsAddCountForButtonId gets 8 here, 9 in the keys handler and 3 in the
                // edit handler.
                SmartButtonsAddCountForButtonId(8);
            }
            else
            {
                MessageBox.Show(MessageBox_taskFollowing[10], MessageBox_taskFollowing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Follows the same steps as the follow handler, but in TaskKeys mode with listViewKeys.
        /// The keys chosen there are applied by event_selectionPanelKeys_main, which reads
        /// listViewKeys and closes the panel with the same TaskKeys action.
        /// </summary>
        private void event_taskKeysCreate_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            ScriptyButton eventSender = (ScriptyButton)sender;
            string currentTaskUuid = eventSender.EP_TaskUuid; if (currentTaskUuid == null) { currentTaskUuid = SetFirstTaskIfExists(); }
            string currentAccountUuid = eventSender.EP_AccountUuid;
            if (!Scripty.Service.Model.Accounts.Tasks.Exists(currentTaskUuid, Scripty.Service.Model.StatusSelection.Active))
            {
                MessageBox.Show(MessageBox_taskKeying[12], MessageBox_taskKeying[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The running check happens here, when the panel opens. event_selectionPanelKeys_main
            // does not check it again when it applies the keys.
            if (!Scripty.Service.Runner.IsTaskRunning(currentTaskUuid))
            {
                SelectionPanel(true, currentAccountUuid, currentTaskUuid, Scripty.Service.Model.AppAction.TaskKeys);
                LoadKeysSelectionList(listViewKeys, currentTaskUuid);
                ListViewKeysHideHorizontalScrollBar();
                ResetSortTaskMode();
                // Focus goes to the key list so a selection can be made with the keyboard straight
                // away.
                listViewKeys.Focus();
                SmartButtonsAddCountForButtonId(9);
            }
            else
            {
                MessageBox.Show(MessageBox_taskKeying[10], MessageBox_taskKeying[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Opens the selection panel in TaskEditStuff mode. It fills the title, description and
        /// uuid fields for the task, then focuses the description box through PlaceholderFocuse
        /// with that box's placeholder text.
        /// </summary>
        private void event_taskEditTitleAndDescription_Click(object sender, EventArgs e)
        {
            ShowMenuExtra(false);
            ScriptyButton eventSender = (ScriptyButton)sender;
            string currentTaskUuid = eventSender.EP_TaskUuid; if (currentTaskUuid == null) { currentTaskUuid = SetFirstTaskIfExists(); }
            string currentAccountUuid = eventSender.EP_AccountUuid;
            // The task must be active before its fields are loaded; otherwise a warning is shown
            // and the panel is not opened.
            if (!Scripty.Service.Model.Accounts.Tasks.Exists(currentTaskUuid, Scripty.Service.Model.StatusSelection.Active))
            {
                MessageBox.Show(MessageBox_taskEditing[12], MessageBox_taskEditing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!Scripty.Service.Runner.IsTaskRunning(currentTaskUuid))
            {
                SelectionPanel(true, currentAccountUuid, currentTaskUuid, Scripty.Service.Model.AppAction.TaskEditStuff);
                LoadTaskTitle(currentTaskUuid);
                LoadTaskDescription(currentTaskUuid);
                LoadTaskUuid(currentTaskUuid);
                ResetSortTaskMode();
                PlaceholderFocuse("txt_vTasks_selectionPanel_description", Placeholder_taskDescription);
                SmartButtonsAddCountForButtonId(3);
            }
            else
            {
                MessageBox.Show(MessageBox_taskEditing[10], MessageBox_taskEditing[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
        #region "MAIN EVENTS HELPERS"
        /// <summary>
        /// Creates a Variable-type parameter on a task from the text in textBoxParameterCreate. It
        /// refreshes the task list and records two trail entries, one for the parameter and one for
        /// its account. event_taskParameterCreate_KeyDown repeats these steps for the Enter key.
        /// </summary>
        private void event_taskParameterCreate_Click(object sender, EventArgs e)
        {
            // Designer mode is checked before the sender is even cast, so outside designer mode
            // nothing else runs.
            if (!Scripty.Service.Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ScriptyButton eventSender = (ScriptyButton)sender;
            // The sender must be a ScriptyButton that carries the task and account uuids; the cast
            // throws for any other control.
            string currentTaskUuid = eventSender.EP_TaskUuid; if (currentTaskUuid == null) { currentTaskUuid = SetFirstTaskIfExists(); }
            if (!Scripty.Service.Model.Accounts.Tasks.Exists(currentTaskUuid, Scripty.Service.Model.StatusSelection.Active))
            {
                MessageBox.Show(MessageBox_parameterCreation[12], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string currentAccountUuid = eventSender.EP_AccountUuid;
            string putedVarKey = textBoxParameterCreate.Text;
            // Create new Variable to Task
            if (!Scripty.Service.Runner.IsTaskRunning(currentTaskUuid))
            {
                // Text equal to Placeholder_parameterKey counts as no input, so a box that still
                // shows only its placeholder is rejected like an empty one.
                if (putedVarKey.Length > 0 && putedVarKey != Placeholder_parameterKey)
                {
                    // Add returns the new parameter's uuid. The trail entries below use it to read
                    // the stored values back.
                    string currentParameterUuid = Scripty.Service.Model.Accounts.Tasks.Parameters.Add(putedVarKey, currentTaskUuid, currentAccountUuid, Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Scripty.Service.Model.Accounts.Tasks.Parameters.Types.Variable));
                    LoadTasksForAccount(false, false);
                    ScrollTaskCoontainerToLastScrollPosition(Scripty.Service.Model.AppAction.ParameterCreate);
                    UpdateTaskItemsList();
                    SelectTaskByUuid(currentTaskUuid);
                    ResetSortTaskMode();
                    // Resetting the box to the placeholder clears it for the next variable and
                    // matches the check above.
                    textBoxParameterCreate.Text = Placeholder_parameterKey;
                    List<Scripty.Service.Trail.Config> trailConfig = new List<Service.Trail.Config>();
                    // TRAIL: Add Variable ;
                    Scripty.Service.Trail.Config trailParV = new Scripty.Service.Trail.Config();
                    {
                        trailParV.Action = 17; // Add Scripty Variable
                        trailParV.Uuid = currentParameterUuid;
                        trailParV.UuidType = 3; // Scripty Variables
                        List<Scripty.Service.Trail.Config.Result> trailParVResult = new List<Service.Trail.Config.Result>();
                        // The values are read through ByUuid after the reload, with the same codes
                        // 17 to 21 as in the keys path, under action 17 instead of 13.
                        trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(17, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Uuid));
                        trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(18, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Status));
                        trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(19, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Key));
                        trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(20, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Type));
                        trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(21, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(currentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Rank));
                        trailParV.ResultCollection = trailParVResult;
                    }
                    trailConfig.Add(trailParV);
                    Scripty.Service.Trail.Config trailP = new Scripty.Service.Trail.Config();
                    {
                        trailP.Action = 17; // Add Scripty Variable
                        trailP.Uuid = currentAccountUuid;
                        trailP.UuidType = 1; // Account
                        List<Scripty.Service.Trail.Config.Result> trailPResult = new List<Service.Trail.Config.Result>();
                        // The account entry records the account's IdKey under code 2, so the trail
                        // shows which account gained the variable.
                        trailPResult.Add(Scripty.Service.Trail.AddChangedValueToResult(2, Scripty.Service.Model.Accounts.ByUuid(currentAccountUuid, Scripty.Service.Model.StatusSelection.Active).IdKey));
                        trailP.ResultCollection = trailPResult;
                    }
                    trailConfig.Add(trailP);
                    // This is the last thing to do;
                    Scripty.Service.Trail.PropertiesChangedTrail(trailConfig);
                }
                else
                {
                    MessageBox.Show(MessageBox_parameterCreation[8], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_parameterCreation[10], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// On Enter, runs the same creation path as event_taskParameterCreate_Click. Any other key
        /// goes to PlaceholderKeyDown for the parameter box.
        /// </summary>
        private void event_taskParameterCreate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                if (!Scripty.Service.Model.InstanceIsInDesignerMode)
                {
                    MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The sender must be a ScriptyTextBox that carries the task and account uuids; the
                // cast throws for any other control.
                ScriptyTextBox eventSender = (ScriptyTextBox)sender;
                string currentTaskUuid = eventSender.EP_TaskUuid; if (currentTaskUuid == null) { currentTaskUuid = SetFirstTaskIfExists(); }
                if (!Scripty.Service.Model.Accounts.Tasks.Exists(currentTaskUuid, Scripty.Service.Model.StatusSelection.Active))
                {
                    MessageBox.Show(MessageBox_parameterCreation[12], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                string currentAccountUuid = eventSender.EP_AccountUuid;
                string putedVarKey = textBoxParameterCreate.Text;

                // Create new Variable to Task
                if (!Scripty.Service.Runner.IsTaskRunning(currentTaskUuid))
                {
                    // The same rule as in the click handler: empty text or the placeholder text is
                    // rejected.
                    if (putedVarKey.Length > 0 && putedVarKey != Placeholder_parameterKey)
                    {
                        string cuttrentParameterUuid = Scripty.Service.Model.Accounts.Tasks.Parameters.Add(putedVarKey, currentTaskUuid, currentAccountUuid, Scripty.Service.Model.Accounts.Tasks.Parameters.GetType(Scripty.Service.Model.Accounts.Tasks.Parameters.Types.Variable));
                        LoadTasksForAccount(false, false);
                        ScrollTaskCoontainerToLastScrollPosition(Scripty.Service.Model.AppAction.ParameterCreate);
                        UpdateTaskItemsList();
                        SelectTaskByUuid(currentTaskUuid);
                        ResetSortTaskMode();
                        textBoxParameterCreate.Text = Placeholder_parameterKey;
                        List<Scripty.Service.Trail.Config> trailConfig = new List<Service.Trail.Config>();
                        // TRAIL: Add Variable ;
                        Scripty.Service.Trail.Config trailParV = new Scripty.Service.Trail.Config();
                        {
                            trailParV.Action = 17; // Add Scripty Variable
                            trailParV.Uuid = cuttrentParameterUuid;
                            trailParV.UuidType = 3; // Scripty Variables
                            List<Scripty.Service.Trail.Config.Result> trailParVResult = new List<Service.Trail.Config.Result>();
                            trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(17, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(cuttrentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Uuid));
                            trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(18, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(cuttrentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Status));
                            trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(19, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(cuttrentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Key));
                            trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(20, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(cuttrentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Type));
                            trailParVResult.Add(Scripty.Service.Trail.AddChangedValueToResult(21, Scripty.Service.Model.Accounts.Tasks.Parameters.ByUuid(cuttrentParameterUuid, Scripty.Service.Model.StatusSelection.Active).Rank));
                            trailParV.ResultCollection = trailParVResult;
                        }
                        trailConfig.Add(trailParV);
                        Scripty.Service.Trail.Config trailP = new Scripty.Service.Trail.Config();
                        {
                            trailP.Action = 17; // Add Scripty Variable
                            trailP.Uuid = currentAccountUuid;
                            trailP.UuidType = 1; // Account
                            List<Scripty.Service.Trail.Config.Result> trailPResult = new List<Service.Trail.Config.Result>();
                            trailPResult.Add(Scripty.Service.Trail.AddChangedValueToResult(2, Scripty.Service.Model.Accounts.ByUuid(currentAccountUuid, Scripty.Service.Model.StatusSelection.Active).IdKey));
                            trailP.ResultCollection = trailPResult;
                        }
                        trailConfig.Add(trailP);
                        // This is the last thing to do;
                        Scripty.Service.Trail.PropertiesChangedTrail(trailConfig);
                        // Enter is marked handled only after a successful creation. On the warning
                        // paths the key press is not suppressed and still reaches the text box.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else
                    {
                        MessageBox.Show(MessageBox_parameterCreation[8], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(MessageBox_parameterCreation[10], MessageBox_parameterCreation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // The control name must match the one used by the parameter placeholder handlers
                // below, or both would act on different boxes.
                PlaceholderKeyDown("txt_task_parameter_create_key-account", Placeholder_parameterKey);
            }
        }
        #region "Placeholder Task Title"
        /// <summary>
        /// Each text box gets three placeholder handlers, _add, _KeyUp and _ClickText. Each handler
        /// passes the box's control name and placeholder text to a shared helper, so the name
        /// string here must match the control's Name.
        /// </summary>
        private void event_taskTitlePlaecholder_add(object sender, EventArgs e)
        {
            // The create-task title box and the selection panel title box share
            // Placeholder_taskTitle.
            PlacholderAdd("txt_vTasks_createTask_titleInput", Placeholder_taskTitle);
        }
        private void event_taskTitlePlaecholder_KeyUp(object sender, KeyEventArgs e)
        {
            PlaceholderKeyUp("txt_vTasks_createTask_titleInput", Placeholder_taskTitle);
        }
        private void event_taskTitlePlaecholder_ClickText(object sender, EventArgs e)
        {
            PlacholderClickText("txt_vTasks_createTask_titleInput", Placeholder_taskTitle);
        }
        #endregion
        #region "Placeholder Task Parameter"
        private void event_taskParameterPlaceholder_add(object sender, EventArgs e)
        {
            // The parameter box uses Placeholder_parameterKey, the same text that both creation
            // handlers compare against and write back after success.
            PlacholderAdd("txt_task_parameter_create_key-account", Placeholder_parameterKey);
        }
        private void event_taskParameterPlaceholder_KeyUp(object sender, KeyEventArgs e)
        {
            PlaceholderKeyUp("txt_task_parameter_create_key-account", Placeholder_parameterKey);
        }
        private void event_taskParameterPlaceholder_ClickText(object sender, EventArgs e)
        {
            PlacholderClickText("txt_task_parameter_create_key-account", Placeholder_parameterKey);
        }
        #endregion
        #region "Placeholder Selections Panel: Task Title"
        private void event_selectionPanelTitlePlaceholder_add(object sender, EventArgs e)
        {
            // These handlers serve the title box on the selection panel that
            // event_taskEditTitleAndDescription_Click fills.
            PlacholderAdd("txt_vTasks_selectionPanel_title", Placeholder_taskTitle);
        }
        private void event_selectionPanelTitlePlaceholder_KeyUp(object sender, KeyEventArgs e)
        {
            PlaceholderKeyUp("txt_vTasks_selectionPanel_title", Placeholder_taskTitle);
        }
        private void event_selectionPanelTitlePlaceholder_ClickText(object sender, EventArgs e)
        {
            PlaceholderKeyUp("txt_vTasks_selectionPanel_title", Placeholder_taskTitle);
        }
        #endregion
        #region "Placeholder Selections Panel: Task Description"
        private void event_selectionPanelDescriptionPlaceholder_add(object sender, EventArgs e)
        {
            // The description box's placeholder is the same text that the edit handler passes to
            // PlaceholderFocuse.
            PlacholderAdd("txt_vTasks_selectionPanel_description", Placeholder_taskDescription);
        }
        private void event_selectionPanelDescriptionPlaceholder_KeyUp(object sender, KeyEventArgs e)
        {
            PlaceholderKeyUp("txt_vTasks_selectionPanel_description", Placeholder_taskDescription);
        }
        private void event_selectionPanelDescriptionPlaceholder_ClickText(object sender, EventArgs e)
        {
            PlaceholderKeyUp("txt_vTasks_selectionPanel_description", Placeholder_taskDescription);
        }
        #endregion
        #endregion
        #region "EVENTS LISTVIEW COLUMN SORTING"
        /// <summary>
        /// This event happens whenever a column header/name/title is clicked.
        /// </summary>
        private void event_listViewFollowed_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sets the shared lvwColumnSorter field to the sorter of the list view that raised the
            // event. The three list views keep separate sort state in their own sorters, and the
            // field only points at the current one. The cast needs each list view's
            // ListViewItemSorter to be a ListViewColumnSorter.
            lvwColumnSorter = (ListViewColumnSorter)((ListView)sender).ListViewItemSorter;
            // Determine whether the column is the same as the last column clicked.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Example: with column 2 sorted Ascending, a click on column 2 gives
                    // Descending, and a further click gives Ascending again.
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    // Any order other than Ascending, including None, becomes Ascending.
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                // A click on a different column always starts it at Ascending, whatever direction
                // the previous column had.
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }
            // Perform the sort with these new sort options.
            listViewFollowedBys.Sort();
        }
        private void event_listViewKeys_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Uses the same toggle as event_listViewFollowed_ColumnClick, applied to the key list
            // that event_selectionPanelKeys_main reads.
            lvwColumnSorter = (ListViewColumnSorter)((ListView)sender).ListViewItemSorter;
            // Determine whether the column is the same as the last column clicked.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }
            // Perform the sort with these new sort options.
            listViewKeys.Sort();
        }
        private void event_listViewAdd_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Uses the same toggle for listViewLibrary, the list that event_selectionPanelAdd_main
            // reads. Sorting changes only the display order, not which rows are selected.
            lvwColumnSorter = (ListViewColumnSorter)((ListView)sender).ListViewItemSorter;
            // Determine whether the column is the same as the last column clicked.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SortColumn = e.Column;
                this.lvwColumnSorter.Order = SortOrder.Ascending;
            }
            // Perform the sort with these new sort options.
            listViewLibrary.Sort();
        }
        #endregion
    }
}
