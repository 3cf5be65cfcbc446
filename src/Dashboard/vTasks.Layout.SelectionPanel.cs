/*
 * Builds and refreshes the task selection panel of the vTasks form. One method copies the chosen
 * task's account uuid, task uuid, path and title from Service.Runner onto the action buttons and
 * rewrites the description label; passing no uuid clears them. Three loaders fill a list view with
 * active accounts and their children, with keys, or with children only, using a fixed column
 * layout that marks existing links. The remaining methods reorder smart buttons by press count and
 * persist the result, widen or narrow the static list views by row count, and build the form, its
 * background panel and the selection panel's ok and cancel buttons. UpdateLayoutForNewAccount
 * fixes the order for an account switch: reset the visible task, clear the button meta, reload
 * tasks, then check the account.
 */
using Scripty.Service;
using WebView2 = Microsoft.Web.WebView2.WinForms.WebView2;
using System.Text.Json.Nodes;
using Microsoft.Web.WebView2.WinForms;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scripty.Dashboard
{
    public partial class vTasks
    {
        #region Constants

        /// <summary>
        /// Top edge of the background panel; the ok and cancel buttons also subtract it from the
        /// form height, so with Height 850 their Top is 850 - 113 - 18 - 50 = 669.
        /// </summary>
        const int frameTop = 113;

        /// <summary>
        /// frameWidth
        /// </summary>
        private const int frameWidth = 1080;

        /// <summary>
        /// pathAccount
        /// </summary>
        private static readonly string Placeholder_pathAccount = "<pathAccount>";

        /// <summary>
        /// OuputConsoleInfoSelected
        /// </summary>
        private static readonly string OuputConsoleInfoSelected =
            "<title> (#<index>) has <lines> possible stream lines and up to <links> can be active simultaneously." +
            "\r\n<title> wird <lines> mögliche Streamzeilen haben, von denen bis zu <links> gleichzeitig aktiv sein dürfen."
        ;

        /// <summary>
        /// Used when no task is selected; only &lt;lines&gt; and &lt;links&gt; are replaced.
        /// </summary>
        private static readonly string OuputConsoleInfoUnselected =
            "Tasks have <lines> possible stream lines and up to <links> can be active simultaneously." +
            "\r\nTasks mit bis zu <lines> möglichen Streamzeilen und <links> gleichzeitig aktiven Zeilen."
        ;

        /// <summary>
        /// Slot limit for SmartButtonsAddCountForButtonId: only positions below smartButtonCount -
        /// 1 are candidate targets, and smartButtonCount - 1 itself is the fallback position.
        /// </summary>
        private static int smartButtonCount = 0;

        /// <summary>
        /// Static, so every vTasks instance shares this control; ListViewAddHideHorizontalScrollBar
        /// sets its width.
        /// </summary>
        private static ListView listViewLibrary = new ListView();

        /// <summary>
        /// Shared static list; ListViewFollowedHideHorizontalScrollBar sets its width.
        /// </summary>
        private static ListView listViewFollowedBys = new ListView();

        /// <summary>
        /// Shared static list; ListViewKeysHideHorizontalScrollBar sets its width.
        /// </summary>
        private static ListView listViewKeys = new ListView();

        /// <summary>
        /// Each of these static buttons gets its EP_AccountUuid and EP_TaskUuid from
        /// SendTaskMetaToOpenButton; open and run also get a path, and run gets a title.
        /// </summary>
        private static ScriptyButton buttonTaskOpen = new ScriptyButton();
        private static ScriptyButton buttonTaskInfo = new ScriptyButton();
        private static ScriptyButton buttonTaskClean = new ScriptyButton();
        private static ScriptyButton buttonTaskKill = new ScriptyButton();
        private static ScriptyButton buttonTaskRun = new ScriptyButton();
        private static ScriptyButton buttonParameterCreate = new ScriptyButton();
        private static ScriptyButton buttonTaskEdit = new ScriptyButton();
        private static ScriptyButton buttonTaskSort = new ScriptyButton();
        private static ScriptyButton buttonTaskClone = new ScriptyButton();
        private static ScriptyButton buttonTaskDelete = new ScriptyButton();
        private static ScriptyButton buttonTaskAddFollowedBys = new ScriptyButton();
        private static ScriptyButton buttonTaskAddKeys = new ScriptyButton();

        /// <summary>
        /// Receives the same account and task uuids as buttonParameterCreate.
        /// </summary>
        private static ScriptyTextBox textBoxParameterCreate = new ScriptyTextBox();
        #endregion

        /// <summary>
        /// Sets or clears the task metadata on every action button, its Smart counterpart and the
        /// parameter text box, then rewrites the description label. With a uuid, each property is
        /// read from a separate Service.Runner.GetCollectionItem call on that same uuid; with null,
        /// every property is set to null so no button keeps the previous task. The label
        /// "lab_vTasks_description" is found recursively and indexed with [0], so the call throws
        /// IndexOutOfRangeException if no such control exists yet.
        /// </summary>
        private void SendTaskMetaToOpenButton(string TaskUuid = null)
        {
            // Every assignment below uses the same pattern: a null TaskUuid yields null, otherwise
            // the matching field of the collection item for TaskUuid.
            buttonTaskInfo.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskInfo.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskInfoSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskInfoSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskEdit.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskEdit.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskEditSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskEditSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskOpen.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskOpen.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;
            // Only the open buttons and buttonTaskRun receive TaskPath as well.
            buttonTaskOpen.EP_TaskPath =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskPath)
                : null;


            buttonTaskOpenSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskOpenSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;
            buttonTaskOpenSmart.EP_TaskPath =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskPath)
                : null;

            buttonTaskClean.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskClean.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskCleanSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskCleanSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskSort.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskSort.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskSortSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskSortSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskClone.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskClone.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskCloneSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskCloneSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskDelete.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskDelete.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskDeleteSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskDeleteSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskKill.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskKill.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskRun.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskRun.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;
            buttonTaskRun.EP_TaskPath =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskPath)
                : null;
            // buttonTaskRun is the only control given the task title.
            buttonTaskRun.EP_TaskTitle =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskTitle)
                : null;

            buttonTaskAddFollowedBys.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskAddFollowedBys.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskAddFollowedBysSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskAddFollowedBysSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskAddKeys.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskAddKeys.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            buttonTaskAddKeysSmart.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonTaskAddKeysSmart.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            // The parameter-create button and text box carry account and task uuids only.
            buttonParameterCreate.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            buttonParameterCreate.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            textBoxParameterCreate.EP_AccountUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).AccountUuid)
                : null;
            textBoxParameterCreate.EP_TaskUuid =
                (TaskUuid != null) ?
                (Service.Runner.GetCollectionItem(TaskUuid).TaskUuid)
                : null;

            // Fills the selected template, replacing <lines> and <links> first and then <title>
            // and <index>. For example, title "Backup", index 3, settings "10" and "4" give
            // "Backup (#3) has 10 possible stream lines and up to 4 can be active simultaneously."
            // The title comes from Tasks.ByUuid with Active status, and the index from
            // Tasks.IndexByUuid.
            if (TaskUuid != null)
            {
                (Controls.Find("lab_vTasks_description", true)[0]).Text =
                OuputConsoleInfoSelected.Replace(
                    "<lines>",
                    Service.Settings.MaxVisibleStreamLinks()
                ).Replace(
                    "<links>",
                    Service.Settings.MaxActiveStreamLinks()
                ).Replace(
                    "<title>",
                    Service.Model.Accounts.Tasks.ByUuid(
                        TaskUuid,
                        Service.Model.StatusSelection.Active
                    ).Title
                ).Replace(
                    "<index>",
                    Service.Model.Accounts.Tasks.IndexByUuid(
                        TaskUuid
                    ).ToString()
                );
            }

            // Runs only for null, so exactly one of the two label branches applies on each call.
            if (TaskUuid == null)
            {
                (Controls.Find("lab_vTasks_description", true)[0]).Text =
                OuputConsoleInfoUnselected.Replace(
                    "<lines>",
                    Service.Settings.MaxVisibleStreamLinks()
                ).Replace(
                    "<links>",
                    Service.Settings.MaxActiveStreamLinks()
                );
            }
        }

        /// <summary>
        /// Resets the task view after an account change. The order is needed: the button metadata
        /// and label are cleared before LoadTasksForAccount runs, so no button still holds a task
        /// uuid from the previous account while the new tasks load. Initial is passed straight
        /// through to the loader.
        /// </summary>
        private void UpdateLayoutForNewAccount(
            bool Initial = false
        )
        {
            // Passes an empty string to Service.Runner.SetSingleVisibleTask before anything else
            // runs.
            Service.Runner.SetSingleVisibleTask("");
            // Called without arguments, so TaskUuid is null and every button field is cleared and
            // the unselected text is shown.
            SendTaskMetaToOpenButton();
            LoadTasksForAccount(Initial);
            ChecekIfAccountIsSet();
        }
        /// <summary>
        /// Counts a press of smart button ButtonId and moves it forward among the stored positions,
        /// then persists both arrays. Both arrays are indexed by button id. The new position is the
        /// lowest position below smartButtonCount - 1 held by any button whose count is at most the
        /// pressed button's new count; if there is none, it falls back to smartButtonCount - 1.
        /// Buttons between the new and old positions shift back by one. Example: smartButtonCount
        /// 5, positions [0,1,2,3,4], counts [5,3,2,2,0], ButtonId 3: its count becomes 3, the new
        /// position is 1, and the positions become [0,2,3,1,4].
        /// </summary>
        private void SmartButtonsAddCountForButtonId(
            int ButtonId
        )
        {
            // Read from the model on each call; the arrays are changed in place and written back
            // through UpdateSmartButtons.
            int[] ButtonPressCount = Service.Model.Accounts.SmartButtonsPressCount();

            int[] ButtonPositions = Service.Model.Accounts.SmartButtonsPositions();

            // Stays 0 when ButtonId is outside the count array, so only buttons with a count of 0
            // then qualify in the search.
            int Amount = 0;
            if (ButtonPressCount.Length > ButtonId)
            {
                Amount = ButtonPressCount[ButtonId] + 1;
                ButtonPressCount[ButtonId] = Amount;
            }

            int PossibleNewPosition = 999;
            // Indexed without a bounds check, so ButtonId must be a valid index into the positions
            // array.
            int OldPosition = ButtonPositions[ButtonId];

            bool NewPositionFound = false;

            // The pressed button takes part in its own search: if its old position is below the
            // last slot, its count equals Amount and it qualifies, so the result is never later
            // than its old position.
            for (int i = 0; i < ButtonPositions.Length; i++)
            {
                if (ButtonPositions[i] < smartButtonCount - 1)
                {
                    if (ButtonPressCount[i] <= Amount)
                    {
                        // The comparison is >=, so when two candidates share a position the later
                        // index wins; the resulting position is the same either way.
                        if (PossibleNewPosition >= ButtonPositions[i])
                        {
                            PossibleNewPosition = ButtonPositions[i];
                            NewPositionFound = true;
                        }
                    }
                }
            }
            // No candidate found: the button goes to the last slot, smartButtonCount - 1.
            if (!NewPositionFound)
            {
                PossibleNewPosition = smartButtonCount - 1;
            }
            if (PossibleNewPosition != OldPosition)
            {
                // Other buttons whose positions fall between the new and the old position (both
                // inclusive) move back by one, which frees the new slot. The pressed button is
                // then set directly, so each position stays unique if it was unique before.
                for (int i = 0; i < ButtonPositions.Length; i++)
                {
                    if (ButtonPositions[i] >= PossibleNewPosition)
                    {
                        if (i != ButtonId)
                        {
                            if (ButtonPositions[i] <= OldPosition)
                            {
                                ButtonPositions[i]++;
                            }
                        }
                    }
                    if (i == ButtonId)
                    {
                        ButtonPositions[i] = PossibleNewPosition;
                    }
                }
            }
            Service.Model.Accounts.UpdateSmartButtons(
                ButtonPositions,
                ButtonPressCount
            );
            // Only a button coming from beyond the last slot triggers a rebuild of the task bar;
            // the positions are re-read from the model after UpdateSmartButtons.
            if (OldPosition > (smartButtonCount - 1))
            {
                Layout_vTasks_mainControl_smartButtons_taskBar(
                    Service.Model.Accounts.SmartButtonsPositions()
                );
            }
        }

        /// <summary>
        /// Sets the followed list's width from its row count. The threshold is (items + 1) * 36 +
        /// 15 pixels: with 10 items that is 411. If the list is shorter than that, the width is
        /// frameWidth minus one vertical scroll bar width; otherwise it is frameWidth minus two.
        /// </summary>
        private void ListViewFollowedHideHorizontalScrollBar()
        {
            ListView SenderListView = listViewFollowedBys;

            // Example with a height of 400 and 10 items: 400 < 411, so the width becomes 1080 - w,
            // where w is SystemInformation.VerticalScrollBarWidth.
            if (
                SenderListView.Height <
                ((SenderListView.Items.Count + 1) * 36) + 15
            )
            {
                SenderListView.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
            else
            {
                SenderListView.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
        }

        /// <summary>
        /// Same rule as ListViewFollowedHideHorizontalScrollBar, applied to listViewKeys.
        /// </summary>
        private void ListViewKeysHideHorizontalScrollBar()
        {
            ListView SenderListView = listViewKeys;
            if (
                SenderListView.Height <
                ((SenderListView.Items.Count + 1) * 36) + 15
            )
            {
                SenderListView.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
            else
            {
                // Writes listViewKeys directly; it is the same object as SenderListView here.
                listViewKeys.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
        }

        /// <summary>
        /// Same rule as the other two width methods, applied to listViewLibrary.
        /// </summary>
        private void ListViewAddHideHorizontalScrollBar()
        {
            ListView SenderListView = listViewLibrary;

            if (
                SenderListView.Height <
                ((SenderListView.Items.Count + 1) * 36) + 15
            )
            {
                SenderListView.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
            else
            {
                SenderListView.Width =
                    frameWidth -
                    SystemInformation.VerticalScrollBarWidth -
                    SystemInformation.VerticalScrollBarWidth
                ;
            }
        }

        /// <summary>
        /// Fills ListView with every active account, each followed by its active children in the
        /// account's own child sorting, and marks rows linked to TaskUuid. Each row's columns are:
        /// Text = account uuid, [1] = child uuid or "" for the account row, [2] = the marker or "",
        /// [3] = a three-digit running number plus a path label, [4] = the uuid of the row's own
        /// account or child. The method always returns true.
        /// </summary>
        private bool LoadFollowedSelectionList(
            ListView ListView,
            string TaskUuid
        )
        {
            ListView.Items.Clear();
            string Icon = "⦿";
            // Counts all rows, account and child alike, so numbering runs through the whole list:
            // an account with two children gives 001, 002, 003, and the next account gets 004.
            int VisibleLine = 0;
            int Itterator;
            

            foreach (var item in
                Service.Model.Accounts.All(
                    Service.Model.StatusSelection.Active,
                    Service.Model.SortingType.Default
                )
            )
            {
                int DisplayCount = VisibleLine + 1;
                ListViewItem listViewItem = new ListViewItem(item.Uuid);
                listViewItem.SubItems.Add("");
                // An account row is checked for a link by the account uuid itself.
                if (
                    Service.Model.Accounts.Tasks.IsLinked(TaskUuid, item.Uuid)
                )
                {
                    listViewItem.SubItems.Add(Icon);
                }
                else
                {
                    listViewItem.SubItems.Add("");
                }
                // "D3" pads the number to three digits, e.g. 7 becomes "007"; a fourth argument of
                // null is used for the account row.
                listViewItem.SubItems.Add
                (
                    DisplayCount.ToString("D3") + 
                    "   " + 
                    Service.Model.CreatePath
                    (
                        item.Uuid,
                        null,
                        Service.Model.StatusSelection.Active,
                        null,
                        true,
                        true, 
                        true,
                        Placeholder_pathAccount
                    )
                );
                listViewItem.SubItems.Add(item.Uuid);
                
                ListView.Items.Add(listViewItem);
                // Restarts the child counter for each account, so the child index passed to
                // CreatePath begins at 1 for every account.
                Itterator = 0;
                VisibleLine++;
                
                foreach (var item1 in
                Service.Model.Accounts.Children(
                item.Uuid,
                Service.Model.StatusSelection.Active,
                Service.Model.GetChildSortingFromString(
                item.ChildSorting)))
                {
                    DisplayCount = VisibleLine + 1;
                    ListViewItem listViewItem1 = new ListViewItem(item.Uuid);
                    listViewItem1.SubItems.Add(item1.Uuid);
                    // A child row is checked by a CreatePath string (sixth argument false, no
                    // index) rather than by the child uuid, unlike the account row above.
                    if (
                        Service.Model.Accounts.Tasks.IsLinked(
                            TaskUuid, 
                            Service.Model.CreatePath
                            (
                                item.Uuid,
                                item1.Uuid,
                                Service.Model.StatusSelection.Active,
                                null,
                                true,
                                false, 
                                true,
                                Placeholder_pathAccount
                            )
                        )
                    )
                    {
                        listViewItem1.SubItems.Add(Icon);
                    }
                    else
                    {
                        listViewItem1.SubItems.Add("");
                    }
                    // The display path uses the sixth argument true and passes the child's 1-based
                    // index Itterator + 1.
                    listViewItem1.SubItems.Add
                    (
                        DisplayCount.ToString("D3") + 
                        "   " + 
                        Service.Model.CreatePath
                        (
                            item.Uuid,
                            item1.Uuid,
                            Service.Model.StatusSelection.Active,
                            Itterator + 1,
                            true,
                            true, 
                            true,
                            Placeholder_pathAccount
                        )
                    );
                    listViewItem1.SubItems.Add(item1.Uuid);
                    
                    ListView.Items.Add(listViewItem1);
                    Itterator++;
                    VisibleLine++;
                }
            }
            // Selects the first row only when at least one row was added; an empty account list
            // leaves nothing selected.
            if (VisibleLine > 0)
            {
                ListView.Items[0].Selected = true;
            }            
            return true;
        }
        /// <summary>
        /// Fills ListView with every active key in default order and marks keys the task has. The
        /// column layout differs from the account lists: Text = key uuid, [1] = the marker or "",
        /// [2] = the running number and key name, [3] = key uuid. The method always returns true.
        /// </summary>
        private bool LoadKeysSelectionList(
            ListView ListView,
            string TaskUuid
        )
        {       
            ListView.Items.Clear();
            string Icon = "⦿";
            int VisibleLine = 0;

            foreach (var item in
                Scripty.Service.Keys.All(
                    Service.Model.StatusSelection.Active, 
                    Scripty.Service.Model.SortingType.Default
                )
            )
            {
                int DisplayCount = VisibleLine + 1;
                ListViewItem listViewItem = new ListViewItem(item.Uuid);
                // Service.Model.Accounts.Tasks.HasKey decides whether the marker is shown for this
                // key.
                if (
                    Service.Model.Accounts.Tasks.HasKey(
                        TaskUuid, 
                        item.Uuid
                    )
                )
                {
                    listViewItem.SubItems.Add
                        (Icon);
                }
                else
                {
                    listViewItem.SubItems.Add("");
                }
                // Example: the fifth key named "Api" is shown as "005   Api".
                listViewItem.SubItems.Add
                    (DisplayCount.ToString("D3") + 
                    "   " + 
                    item.Name);
                listViewItem.SubItems.Add(item.Uuid);
                
                ListView.Items.Add(listViewItem);                
                VisibleLine++;
            }
            if (VisibleLine > 0)
            {
                ListView.Items[0].Selected = true;
            }            
            return true;
        }
        /// <summary>
        /// Fills ListView with child rows only: accounts without active children add nothing, and
        /// no row gets a marker. The columns match LoadFollowedSelectionList (Text = account uuid,
        /// [1] = child uuid, [2] = "", [3] = label, [4] = child uuid), so the same column indexes
        /// read both lists. The method always returns true.
        /// </summary>
        private bool LoadAddSelectionList(
            ListView ListView,
            string TaskUuid
        )
        {       
            ListView.Items.Clear();
            int VisibleLine = 0;

            foreach (var item in
                Service.Model.Accounts.All(
                    Service.Model.StatusSelection.Active,
                    Service.Model.SortingType.Default
                ))
            {
                // Reset for each account, so the index inside the label restarts at 1 while the
                // three-digit number keeps counting across accounts.
                int Itterator = 0;
                foreach (var item1 in
                Service.Model.Accounts.Children(
                item.Uuid,
                Service.Model.StatusSelection.Active,
                Service.Model.GetChildSortingFromString(
                item.ChildSorting)))
                {
                    int DisplayCount = VisibleLine + 1;
                    ListViewItem listViewItem = new ListViewItem(item.Uuid);
                    listViewItem.SubItems.Add(item1.Uuid);
                    listViewItem.SubItems.Add("");
                    listViewItem.SubItems.Add
                    (
                        DisplayCount.ToString("D3") + 
                        "   " + 
                        Service.Model.CreatePath
                        (
                            item.Uuid,
                            item1.Uuid,
                            Service.Model.StatusSelection.Active,
                            Itterator + 1,
                            true, 
                            true, 
                            true,
                            Placeholder_pathAccount
                        )
                    );
                    listViewItem.SubItems.Add(item1.Uuid);
                    
                    ListView.Items.Add(listViewItem);
                    Itterator++;
                    VisibleLine++;
                }
            }
            // With no child rows at all, nothing is selected.
            if (VisibleLine > 0)
            {
                ListView.Items[0].Selected = true;
            }            
            return true;
        }

        /// <summary>
        /// Sets up the borderless form: DPI scaling, main color, a client size of 1404 by 850
        /// (frameWidth + 324), the Load and Resize handlers, and double buffering.
        /// </summary>
        private void Layout_vTasks_Control_Form()
        {
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            ClientSize = new Size(frameWidth + 324, 850);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(0, 0, 0, 0);
            Name = "vTasks";
            Text = "vTasks";
            // Each call adds another subscription, so repeated calls would run the handlers once
            // per call.
            Load += event_vTasks_Load;
            Resize += event_vTasks_Resize;
            this.DoubleBuffered = true;
            // ResumeLayout(false) resumes layout logic without forcing an immediate layout pass.
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds a rounded background panel below frameTop that spans the full form width and is
        /// anchored on all four sides, so it resizes with the form.
        /// </summary>
        private void Layout_vTasks_background()
        {
            ScriptyRoundCornerPanel pnl_background = new ScriptyRoundCornerPanel();
            pnl_background.Left = 0;
            pnl_background.Top = frameTop;
            pnl_background.CornerRadius = 15;
            pnl_background.Width = Width;
            // Adding CornerRadius makes the panel reach past the form's bottom edge: with Height
            // 850 it spans 113 to 978, so its lower rounded corners lie outside the form.
            pnl_background.Height = (Height + pnl_background.CornerRadius);
            pnl_background.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            pnl_background.RoundPanelBackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainSecondColor
                );
            pnl_background.Name = "pnl_vTasks_background";
            this.Controls.Add(pnl_background);
        }

        /// <summary>
        /// Builds the ok button of the selection panel frame: a rounded panel holding an icon and a
        /// label, both wired to event_selectionPanelCreate_Click. The frame
        /// "pnl_vTasks_seletionPanel_frame" must already exist, because it is looked up with [0].
        /// </summary>
        private void Layout_vTasks_button_selectionPanel_ok(string Text = "")
        {
            string ReferenceParentName = "pnl_vTasks_seletionPanel_frame";
            string ChildName = "btn_vTasks_selectionPanel_ok";
            Image LoadedIcon = vHome.SvgCreateEverthing;
            int CornerRadius = 25;
            int ButtonHeight = 50;
            int ButtonHorizontalMargin = 20;
            int FrameVerticalMargin = 45;
            int IconDimentions = 24;
            int IconHorizontalMargin = 5;
            // Removes a button left by an earlier call before adding a new one, so repeated calls
            // with new text do not stack duplicates with the same name.
            if (
                Controls.Find(
                    ChildName, 
                    true
                ).Count() > 0
            )
            {
                ((Panel)(Controls.Find(ReferenceParentName, true)[0])).Controls.Remove(
                    ((Panel)(Controls.Find(ChildName, true)[0]))
                );
            }

            Scripty.Dashboard.ScriptyRoundCornerPanel pnl_button_ok = new Scripty.Dashboard.ScriptyRoundCornerPanel();
            // Anchored to bottom and left, so it keeps its distance to the frame's bottom edge
            // when the form resizes.
            pnl_button_ok.Top = Height - frameTop - 18 - ButtonHeight;
            pnl_button_ok.CornerRadius = CornerRadius;
            pnl_button_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pnl_button_ok.Height = ButtonHeight;
            pnl_button_ok.Name = ChildName;
            pnl_button_ok.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainSecondColor
                );
            pnl_button_ok.RoundPanelBackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            ((Panel)(Controls.Find(ReferenceParentName, true)[0])).Controls.Add(pnl_button_ok);
            pnl_button_ok.BringToFront();


            System.Windows.Forms.Label lab_button_ok_text = new System.Windows.Forms.Label();
            // 20 + 24 + 5 = 49: the text starts after the left margin, the icon and the icon gap.
            lab_button_ok_text.Left = ButtonHorizontalMargin + IconDimentions + IconHorizontalMargin;
            lab_button_ok_text.AutoSize = true;
            lab_button_ok_text.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            lab_button_ok_text.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            lab_button_ok_text.ForeColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainHighlightColor
                );
            lab_button_ok_text.Cursor = Cursors.Hand;
            lab_button_ok_text.Text = Text;
            lab_button_ok_text.Click += event_selectionPanelCreate_Click;
            pnl_button_ok.Controls.Add(lab_button_ok_text);

            System.Windows.Forms.PictureBox bitmap = new System.Windows.Forms.PictureBox();
            bitmap.Left = ButtonHorizontalMargin;
            // Centers the 24-pixel icon vertically: (50 - 24) / 2 = 13.
            bitmap.Top = (ButtonHeight-IconDimentions)/2;
            bitmap.Size = new Size(IconDimentions, IconDimentions);
            bitmap.SizeMode = PictureBoxSizeMode.Zoom;
            bitmap.Image = LoadedIcon;
            bitmap.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            bitmap.Cursor = Cursors.Hand;
            bitmap.Click += event_selectionPanelCreate_Click;
            pnl_button_ok.Controls.Add(bitmap);


            // Height and Width are read only after Text and Font are set, because AutoSize sizes
            // the label from them. The panel width is 20 + label width + 24 + 5 + 20, so a
            // 60-pixel label gives 129.
            lab_button_ok_text.Top = (ButtonHeight-lab_button_ok_text.Height)/2;
            pnl_button_ok.Width =
            ButtonHorizontalMargin +
            lab_button_ok_text.Width +
            IconDimentions +
            IconHorizontalMargin +
            ButtonHorizontalMargin
            ;
            pnl_button_ok.Left =
            FrameVerticalMargin
            ;
        }

        /// <summary>
        /// Builds the cancel button like the ok button but without an icon, using the text color
        /// instead of the highlight color, and wires the label to event_selectionPanelCancel_Click.
        /// It is anchored bottom-right and placed from frameWidth, so it sits at the right end of
        /// the frame.
        /// </summary>
        private void Layout_vTasks_button_selectionPanel_cancel(string Text = "")
        {
            string ReferenceParentName = "pnl_vTasks_seletionPanel_frame";
            string ChildName = "btn_vTasks_selectionPanel_cancel";
            int CornerRadius = 25;
            int ButtonHeight = 50;
            int ButtonHorizontalMargin = 20;
            int FrameVerticalMargin = 45;
            // As with the ok button, an earlier cancel button is removed before a new one is
            // added.
            if (
                Controls.Find(
                    ChildName, 
                    true
                ).Count() > 0
            )
            {
                ((Panel)(Controls.Find(ReferenceParentName, true)[0])).Controls.Remove(
                    ((Panel)(Controls.Find(ChildName, true)[0]))
                );
            }

            Scripty.Dashboard.ScriptyRoundCornerPanel pnl_button_cancel = new Scripty.Dashboard.ScriptyRoundCornerPanel();
            pnl_button_cancel.Top = Height - frameTop - 18 - ButtonHeight;
            pnl_button_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pnl_button_cancel.CornerRadius = CornerRadius;
            pnl_button_cancel.Height = ButtonHeight;
            pnl_button_cancel.Name = ChildName;
            pnl_button_cancel.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainSecondColor
                );
            pnl_button_cancel.RoundPanelBackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            ((Panel)(Controls.Find(ReferenceParentName, true)[0])).Controls.Add(pnl_button_cancel);
            pnl_button_cancel.BringToFront();

            System.Windows.Forms.Label lab_button_cancel_text = new System.Windows.Forms.Label();
            lab_button_cancel_text.Left = ButtonHorizontalMargin;
            lab_button_cancel_text.AutoSize = true;
            lab_button_cancel_text.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            lab_button_cancel_text.Text = Text;
            lab_button_cancel_text.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainColor
                );
            lab_button_cancel_text.ForeColor = System.Drawing.ColorTranslator.FromHtml(
                    Style.mainTextColor
                );
            lab_button_cancel_text.Cursor = Cursors.Hand;
            lab_button_cancel_text.Click += event_selectionPanelCancel_Click;
            pnl_button_cancel.Controls.Add(lab_button_cancel_text);


            // The label is measured after its text is set; the panel width is then 20 + label
            // width + 20.
            lab_button_cancel_text.Top = (ButtonHeight-lab_button_cancel_text.Height)/2;
            pnl_button_cancel.Width =
            ButtonHorizontalMargin +
            lab_button_cancel_text.Width +
            ButtonHorizontalMargin;

            // Left = 1080 - 20 - 20 - label width - 45; adding the panel width of 40 + label width
            // puts the right edge at 1035, 45 pixels before frameWidth, whatever the text length.
            pnl_button_cancel.Left =
            frameWidth-
            ButtonHorizontalMargin-
            ButtonHorizontalMargin-
            lab_button_cancel_text.Width-
            FrameVerticalMargin
            ;
        }
    }
}
