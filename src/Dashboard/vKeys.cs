/*
 * Builds a borderless WinForms view for managing stored login keys: a filterable, sortable list of
 * keys with create, edit, deactivate, reactivate and delete actions. Every control is created in
 * code during Load and later looked up by name through Controls.Find, so a name given in a Layout
 * method must match the name its handlers search for. Key data lives in the Keys service, and the
 * current filter lives in that service's two toggles. UpdateKeyList rereads both, saves and
 * restores the row selection by index, and refreshes the counts on the filter buttons. Every write
 * first checks designer mode, and creates, renames, deactivations, reactivations and deletes also
 * send trail entries through Service.Trail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using NLog;
using Scripty.Service;
using static Scripty.Service.Model;
using Button = System.Windows.Forms.Button;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using ToolTip = System.Windows.Forms.ToolTip;
using MessageBox = System.Windows.Forms.MessageBox;
using Control = System.Windows.Forms.Control;
using Keys = Scripty.Service.Keys;

namespace Scripty.Dashboard
{
    public class vKeys : Form
    {
        // Form
        #region Form
        private static readonly String Form_title = $"Keys - Your login keys are safe and secure here...";
        /// <summary>
        /// Used two ways: as the prefix of the storage label text ("&lt;this&gt;: &lt;path&gt;")
        /// and as the sentinel that event_selectDataDestination_Click compares against. Both read
        /// this one field, so changing the text keeps them in step.
        /// </summary>
        private static readonly String Placeholder_dataDestination = $"Key storage directory";
        /// <summary>
        /// Shown in the "Last password change" column when the stored timestamp doesn't parse as
        /// yyyyMMddHHmmssfff. LoadKeyLastUpdate uses its own literal with the same text for the
        /// edit panel.
        /// </summary>
        private static readonly String LastPasswordChange = $"never";
        /// <summary>
        /// Status column text. LoadKeyList picks this or KeyIsInactive from the status group it is
        /// loading, not from a field on the key itself.
        /// </summary>
        private static readonly String KeyIsActive = $"Active";
        private static readonly String KeyIsInactive = $"Inactive";
        /// <summary>
        /// The placeholder is real text inside the textbox, shown in the disabled colour. The
        /// create and save handlers therefore treat input equal to this string as empty and refuse
        /// it, so a key can't be named exactly this text.
        /// </summary>
        private static readonly String Placeholder_keyName = $"Enter new key name...";
        /// <summary>
        /// Besides the empty checks, both MouseLeave handlers compare against this string so the
        /// placeholder stays readable instead of being masked.
        /// </summary>
        private static readonly String Placeholder_keyPassword = $"Enter password...";
        /// <summary>
        /// Initial text of the read-only last-update box. LoadKeyLastUpdate overwrites it each time
        /// the edit panel is opened.
        /// </summary>
        private static readonly String Placeholder_keyUpdate = $"Last update...";

        /// <summary>
        /// Set at the end of the constructor. VisibleViewEvent writes OpenSwitchLoadCurtain on it,
        /// so that event must not run before construction finishes.
        /// </summary>
        private vHome parentForm;
        /// <summary>
        /// Instance of the Dashboard Controls helper type that supplies the owner-draw handlers
        /// wired onto listViewKeys. It is not the form's Controls property: every Controls.Find
        /// call in this class goes through the property instead.
        /// </summary>
        private Controls controls;

        // Controls
        #region Controls
        private IContainer components;

        /// <summary>
        /// Column titles in display order. Column 0 holds the key uuid and is added with width 0,
        /// so it stays hidden while item.Text still carries the uuid that every handler reads.
        /// </summary>
        private static readonly string[] KeyListHeader = { "KeyUuid", "Key name", "Last password change", "Status" };
        /// <summary>
        /// Button i gets EP_Status (StatusSelection)i, and UpdateAvailableKeys counts keys with the
        /// same cast. This order must therefore follow the StatusSelection values, and index 2
        /// displays the sum of indexes 0 and 1.
        /// </summary>
        private static readonly string[] KeyFilterTitle = { "Active keys", "Inactive keys", "All keys" };
        private static readonly String SelectionPanel_titleKeyEditStuff = $"Edit key name and password";
        /// <summary>
        /// "&lt;uuid&gt;" is replaced with the uuid of the opened key in SelectionPanel.
        /// </summary>
        private static readonly String SelectionPanel_subTitleKeyEditStuff = $"Configuration for Key with uuid <uuid>";
        #endregion

        // Buttons
        #region Buttons
        private static readonly String ButtonText_cancel = $"Cancel";
        /// <summary>
        /// Label text for the OK and create buttons, passed into the Layout_*_button methods, which
        /// size their round panels to the label width.
        /// </summary>
        private static readonly String ButtonText_save = $"Save";
        private static readonly String ButtonText_createAccount = $"Create key";
        private static readonly String ToolTipText_createKey = $"Create key";
        private static readonly String ToolTipText_editKey = $"Edit key";
        private static readonly String ToolTipText_deactivateKey = $"Deactivate key";
        /// <summary>
        /// event_listview_ItemSelectionChanged swaps between these singular and plural texts
        /// depending on whether more than one row is selected.
        /// </summary>
        private static readonly String ToolTipText_deactivateKeys = $"Deactivate keys";
        private static readonly String ToolTipText_reactivateKey = $"Reactivate key";
        private static readonly String ToolTipText_reactivateKeys = $"Reactivate keys";
        private static readonly String ToolTipText_deleteKey = $"Delete key";
        private static readonly String ToolTipText_deleteKeys = $"Delete keys";
        #endregion

        // MessageBox
        #region MessageBox
        private static int MaxAmountVisibleItems = 25;
        /// <summary>
        /// Shown instead of performing any write when Model.InstanceIsInDesignerMode is false. The
        /// check covers create, edit-save, deactivate, reactivate and delete.
        /// </summary>
        private static readonly String MessageBox_instanceIsNotInDesignerMode = $"This app instnace is not in designer mode, only one of multiple open app instances is in desginer mode";
        private static readonly String MessageBox_keyNameAndPassword = $"Key name or password can't be empty";
        private static readonly String MessageBox_selectionNotAllowed = $"Selection not allowed, this account is deactivated. Please reactivate account first to edit its tasks";
        private static readonly String MessageBox_selectSingleKeyFirst = $"Please select a single key first to edit it";
        private static readonly String MessageBox_keySelectionWarning = $"Key selection warning";
        private static readonly String MessageBox_keyEditingWarning = $"Key editing warning";
        private static readonly String MessageBox_keyCreationWarning = $"Key creation warning";
        /// <summary>
        /// Slot layout shared by the three bulk-action arrays: 0 and 1 are the singular and plural
        /// confirm lines with "&lt;number&gt;", 3 is a note appended under the names, 4 and 5 are
        /// the singular and plural titles, 6 is the warning title, 8 and 9 head the list of
        /// unchanged keys, 11 is an extra hint, and 12 is the nothing-selected text. The handlers
        /// index all three arrays alike, so inserting an entry shifts every index.
        /// </summary>
        private static readonly String[] MessageBox_keyDeactivation = {
            $"Do you want to deactivate <number> selected key:",
            $"Do you want to deactivate <number> selected keys:",
            null,
            $"Tasks are prevented from using dactivated keys",
            $"Deactivate key...",
            $"Deactivate keys...",
            $"Key deactivation warning",
            null,
            $"The following <number> key was not changed, either the key is already inactive or the key is still used by a running tasks:",
            $"The following <number> keys were not changed, either the keys are already inactive or the keys are still used by a running tasks:",
            null,
            null,
            $"Please select at least one key first",
            null,
        };
        /// <summary>
        /// Same slot layout as the deactivation array. The reactivate handler doesn't append slot 3
        /// or slot 11, so only the filled slots it reads appear.
        /// </summary>
        private static readonly String[] MessageBox_keyReactivation = {
            $"Do you want to reactivate <number> selected key:",
            $"Do you want to reactivate <number> selected keys:",
            null,
            null,
            $"Reactivate key...",
            $"Reactivate keys...",
            $"Key reactivation warning",
            null,
            $"The following <number> already active key was not changed:",
            $"The following <number> already active keys were not changed:",
            null,
            null,
            $"Please select at least one key first",
            null,
        };
        /// <summary>
        /// Same slot layout. Slot 11 is appended after the list of keys that were not deleted, and
        /// slot 3 goes under the names in the confirm box.
        /// </summary>
        private static readonly String[] MessageBox_keyDeletion = {
            $"Do you really want to delete <number> selected key:",
            $"Do you really want to delete <number> selected keys:",
            null,
            $"Only already inactive keys can be deleted",
            $"Delete key...",
            $"Delete keys...",
            $"Key deletion warning",
            null,
            $"The following <number> active key was not deleted:",
            $"The following <number> active keys were not deleted:",
            null,
            $"Please deactivate key first to delete them afterwards",
            $"Please select at least one key first",
            null,
        };
        #endregion

        /// <summary>
        /// Shared top offset for the frame, the background and the selection panel, so all three
        /// start directly below the header.
        /// </summary>
        private static readonly int frameTop = 113;
        /// <summary>
        /// Basis for almost all horizontal math. For example, the frame and the selection frame are
        /// centred at Width / 2 - 540.
        /// </summary>
        private static readonly int frameWidth = 1080;
        /// <summary>
        /// Initial height of the frame and of the selection panel. The frame is anchored Top and
        /// Bottom, so its real height can differ later, and CreateNewKeyCG reads the live height
        /// rather than this value.
        /// </summary>
        private static readonly int frameHeight = 737;
        /// <summary>
        /// Height of the filter bar, the edit rows and the create-panel rows. It is also subtracted
        /// when the list height is computed.
        /// </summary>
        private static readonly int barHeight = 60;
        /// <summary>
        /// When the create panel opens, the list is pushed down by this height plus an 18 px gap.
        /// </summary>
        private static readonly int createNewKeyContainerHeight = 270;

        /// <summary>
        /// Row indexes, not uuids, saved by SaveSelection before a reload and reselected by
        /// LoadKeyList afterwards. The restore is therefore by position in the new list.
        /// </summary>
        private static List<int> SelectedKeyItems = new List<int>();
        /// <summary>
        /// The filter the list was last loaded with. SaveSelection compares it with the current
        /// toggles to detect a filter switch.
        /// </summary>
        private static StatusSelection KeyFilter = StatusSelection.Active;
        /// <summary>
        /// Set to true by the bulk handlers before they reload, so the old row indexes are not
        /// reselected over a changed list. SaveSelection resets it to false on every reload.
        /// </summary>
        private static bool KeyListManipulation = false;

        /// <summary>
        /// These buttons, tooltips and the list are static, so every vKeys instance shares them.
        /// The Layout methods add their handlers to them on each Load.
        /// </summary>
        private static ScriptyButton buttonCreate = new ScriptyButton();
        private static ScriptyButton buttonEdit = new ScriptyButton();
        private static ScriptyButton buttonDeactivate = new ScriptyButton();
        private static ScriptyButton buttonReactivate = new ScriptyButton();
        private static ScriptyButton buttonDelete = new ScriptyButton();
        private static ScriptyToolTip toolTipCreate = new ScriptyToolTip();
        private static ScriptyToolTip toolTipEdit = new ScriptyToolTip();
        private static ScriptyToolTip toolTipDeactivate = new ScriptyToolTip();
        private static ScriptyToolTip toolTipReactivate = new ScriptyToolTip();
        private static ScriptyToolTip toolTipDelete = new ScriptyToolTip();

        /// <summary>
        /// Created in Layout_vKeys_selectKey and set as the list's ListViewItemSorter.
        /// event_listView_ColumnClick changes its column and order, then calls Sort.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// The key list. Column 0 carries the uuid, the sub-items carry the ranked name, the last
        /// change and the status, and rows are rebuilt from scratch by LoadKeyList.
        /// </summary>
        private static ListView listViewKeys = new ListView();
        #endregion

        /// <summary>
        /// Argument for PasswordChar
        /// </summary>
        private const Char VisiblePasswordChar = '●';

        /// <summary>
        /// Static NLog logger with a property pointing to the default log file in the app log
        /// directory. It is used here only when opening the file explorer fails.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger()
            .WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

        // Constructor
        #region Constructor
        public vKeys(vHome Parent)
        {
            // Loads the NLog configuration from log.config in the config directory. With optional
            // set to true, a missing file doesn't stop construction.
            LogManager.Setup().LoadConfigurationFromFile(Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config), "log.config"), optional: true);

            //Application settings start
            this.SuspendLayout();
            //Application settings end

            // Default setup for form, controls, style
            Style.Colors();
            // Style.Colors runs first because every Layout method reads Style colours. The drawing
            // helper must exist before Load wires its handlers onto the list.
            // Layout_vKeys_Control_Form ends with ResumeLayout(false), which closes the
            // SuspendLayout above.
            controls = new Controls();
            Layout_vKeys_Control_Form();

            // Need it to send message that button for reloading main form, jore many things...
            parentForm = Parent;
        }
        #endregion

        // Public events
        #region Public events-views
        // This function will update form if some changes happened on the database, settings, configs, tasks or commads
        public void OpenViewEvent() { UpdateKeyList(); }

        // This function make sure that the main form will load at the begininng if this form is getting called
        public void VisibleViewEvent() { parentForm.OpenSwitchLoadCurtain = true; }

        // This function hides open selection panels if this edit form is getting closed
        public void CloseViewEvent() { SelectionPanel(false, null, AppAction.None); }

        // This function resized dynamically created controls if the form size changes
        private void event_vKeys_Resize(object sender, EventArgs e)
        {
            // Each lookup is guarded by a length check, so on a resize before Load has created the
            // panels the handler just skips them.
            if (Controls.Find("pnl_vKeys_background", true).Length > 0)
            {
                ((Panel)Controls.Find("pnl_vKeys_background", true)[0]).Invalidate(); //invalidate root panel to repaint background
            }
            // Recentres the frame horizontally. For a 1404 px wide form: 702 - 540 = 162.
            if (Controls.Find("pnl_vKeys_frame", true).Length > 0)
            {
                ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Left = (Width / 2) - (frameWidth / 2);
            }
            // In case there is a open selection panel resize it to the actual parent window
            if (Controls.Find("pnl_vKeys_selectionPanel", true).Length > 0)
            {
                ((Panel)Controls.Find("pnl_vKeys_selectionPanel", true)[0]).Invalidate(); //invalidate root panel to repaint background
            }
            // The list height may have changed with the anchored frame, so the scroll-bar width is
            // recomputed.
            ListViewHideHorizontalScrollBar();
        }

        // Misc events
        #region Misc events
        // This function opens selected directory if the user is clicking on selected directory
        private void event_selectDataDestination_Click(object sender, EventArgs e)
        {
            // The label holds "Key storage directory: <path>", as built in Layout_vKeys_header.
            String selectedPath = ((Label)Controls.Find("lab_vKeys_selectDataDestination", true)[0]).Text;

            // If the label shows only the bare placeholder, the default data directory is used
            // instead.
            if (selectedPath == Placeholder_dataDestination)
            {
                selectedPath = Model.DefaultAppDirectories(Model.AppDirectories.Data);
            }

            // Strips the prefix so only the path is left. When the fallback above was taken, there
            // is no prefix and the call changes nothing.
            selectedPath = selectedPath.Replace(Placeholder_dataDestination + ": ", "");

            try
            {
                // Any failure to start the file explorer is logged and swallowed, so a bad path
                // never ends the click with an exception.
                Process.Start("explorer.exe", selectedPath);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Can't open file explorer");
            }
        }

        // This function opens an edit panel if the user clicks enter
        private void event_selectKeyListItem_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the edit panel for the first selected row, and Ctrl+A selects every row.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                if (listViewKeys.SelectedItems.Count > 0)
                {
                    // Only the first entry of SelectedItems is edited, even when several rows are
                    // selected.
                    String selectedKeyUuid = listViewKeys.SelectedItems[0].Text;
                    // The uuid must still exist as active or inactive. A row whose key is gone
                    // gets the same warning as an empty selection.
                    if (Keys.Exists(selectedKeyUuid, StatusSelection.Active) || Keys.Exists(selectedKeyUuid, StatusSelection.Inactive))
                    {
                        // SelectionPanel runs first: it shows the panel and rebuilds its buttons.
                        // The Load* calls then fill the fields, and PlaceholderFocuse comes last
                        // because it reads the filled name to choose the caret position and the
                        // colour.
                        SelectionPanel(true, selectedKeyUuid, AppAction.KeyEditStuff);
                        LoadKeyName(selectedKeyUuid);
                        LoadKeyPassword(selectedKeyUuid);
                        LoadKeyLastUpdate(selectedKeyUuid);
                        LoadKeyUuid(selectedKeyUuid);
                        PlaceholderFocuse("txt_vKeys_selectionPanel_name", Placeholder_keyName);
                    } else
                    {
                        MessageBox.Show(MessageBox_selectSingleKeyFirst, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                } else
                {
                    MessageBox.Show(MessageBox_selectSingleKeyFirst, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.A && e.Control)
            {
                // Each row that becomes selected raises ItemSelectionChanged, which switches the
                // tooltips to their plural texts.
                foreach (ListViewItem item in listViewKeys.Items)
                {
                    item.Selected = true;
                }
            }
        }

        // This function opens an edit panel if the user double clicks on a key
        private void event_selectKeyListItem_DoubleClick(object sender, EventArgs e)
        {
            // Same flow as the Enter path, but when the uuid no longer exists nothing happens and
            // no warning is shown.
            String selectedKeyUuid = listViewKeys.SelectedItems[0].Text;
            if (Keys.Exists(selectedKeyUuid, StatusSelection.Active) || Keys.Exists(selectedKeyUuid, StatusSelection.Inactive))
            {
                SelectionPanel(true, selectedKeyUuid, AppAction.KeyEditStuff);
                LoadKeyName(selectedKeyUuid);
                LoadKeyPassword(selectedKeyUuid);
                LoadKeyLastUpdate(selectedKeyUuid);
                LoadKeyUuid(selectedKeyUuid);
                PlaceholderFocuse("txt_vKeys_selectionPanel_name", Placeholder_keyName);
            }
        }

        // This function updates the tool tips if more than one key is selected making the user aware that this is a bulk edit
        private void event_listview_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // More than one selected row switches the action tooltips to the plural texts, so the
            // user sees that the action is a bulk edit.
            if (listViewKeys.SelectedItems.Count > 1)
            {
                toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateKeys);
                toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateKeys);
                toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteKeys);
            }
            else
            {
                toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateKey);
                toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateKey);
                toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteKey);
            }
        }

        // This function creates a new key if the user clicks on the create button
        private void event_newKeyEnter_Click(object sender, EventArgs e) { event_newKeyPasswordCreate_main(false); }

        // This function handels only Enter if the name of a new key is getting entered
        private void event_newKeyEnter_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled and SuppressKeyPress keep the Enter from reaching the single-line textbox.
            // Any other key clears the placeholder before the typed character is inserted.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                // ShowCG is true here, so after a successful create CreateNewKeyCG reopens the
                // panel for the next key. The button click passes false and closes it.
                event_newKeyPasswordCreate_main(true);
            }
            else
            {
                PlaceholderKeyDown("txt_vKeys_createKey_nameInput", Placeholder_keyName);
            }
        }

        // This function creates a new key if in designer mode
        private void event_newKeyPasswordCreate_main(bool ShowCG=false)
        {
            // All create work happens only in designer mode. Otherwise a warning is shown and
            // nothing is stored.
            if (Model.InstanceIsInDesignerMode)
            {
                // The boxes are found by name each time. A box still showing its placeholder
                // counts as empty in the check below.
                var newKeyNameInput = ((TextBox)Controls.Find("txt_vKeys_createKey_nameInput", true)[0]).Text;
                var newKeyPasswordInput = ((TextBox)Controls.Find("txt_vKeys_createKey_passwordInput", true)[0]).Text;

                if (newKeyNameInput.Length > 0 && newKeyNameInput != Placeholder_keyName &&
                    newKeyPasswordInput.Length > 0 && newKeyPasswordInput != Placeholder_keyPassword)
                {
                    // Keys.Add returns the new uuid. RememberPassword must come after it because
                    // the password is stored against that uuid.
                    String KeyUuid = Keys.Add(newKeyNameInput);
                    Keys.RememberPassword(KeyUuid, newKeyPasswordInput);
                    // UpdateKeyList first closes the create panel and reopens it if no keys exist.
                    // The next line then opens or closes it according to ShowCG.
                    UpdateKeyList();
                    CreateNewKeyCG(Open: ShowCG, Cancel: true);
                    // Brings the last row into view and refits the list width to the new row
                    // count.
                    ScrollKeyListToBottom();
                    ListViewHideHorizontalScrollBar();
                    // Puts both placeholders back, with the password box unmasked, so the next
                    // entry starts clean.
                    ResetInputCreateKey();

                    // Log state change
                    List<Service.Trail.Config> newTrail1 = new List<Service.Trail.Config>();
                    Service.Trail.Config newConfig1 = new Service.Trail.Config();
                    // Builds a single trail entry for the new key from an action code, the uuid, a
                    // uuid type and a list of changed values. Status and rank are read back
                    // through Keys.ByUuid with StatusSelection.Active. The codes are passed on as
                    // they stand.
                    newConfig1.Action = 23;
                    newConfig1.Uuid = KeyUuid;
                    newConfig1.UuidType = 4;
                    List<Service.Trail.Config.Result> newResults1 = new List<Service.Trail.Config.Result>();
                    newResults1.Add(Service.Trail.AddChangedValueToResult(36, newKeyNameInput));
                    newResults1.Add(Service.Trail.AddChangedValueToResult(37, KeyUuid));
                    newResults1.Add(Service.Trail.AddChangedValueToResult(38, Keys.ByUuid(KeyUuid, StatusSelection.Active).Status));
                    newResults1.Add(Service.Trail.AddChangedValueToResult(39, Keys.ByUuid(KeyUuid, StatusSelection.Active).Rank));
                    newConfig1.ResultCollection = newResults1;
                    newTrail1.Add(newConfig1);
                    // The one-entry trail is sent after the list and the inputs have been
                    // refreshed.
                    Service.Trail.PropertiesChangedTrail(newTrail1);
                }
                else
                {
                    // Reached when either box is empty or still shows its placeholder.
                    MessageBox.Show(MessageBox_keyNameAndPassword, MessageBox_keyCreationWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            } else
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_keyCreationWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function opens a panel to create a new key
        private void event_createKey_Click(object sender, EventArgs e)
        {
            // Opens the create panel with its cancel button enabled, refits the list width to the
            // shrunken list, and clears both inputs.
            CreateNewKeyCG();
            ListViewHideHorizontalScrollBar();
            ResetInputCreateKey();
        }

        // This function hides the create key panel if the user clicks on Cancel
        private void event_newKeyCancel_Click(object sender, EventArgs e)
        {
            // Closes the create panel, which moves the list back to Top 96 with its full height,
            // then refits its width.
            CreateNewKeyCG(false, true);
            ListViewHideHorizontalScrollBar();
        }

        // This function runs when the password is getting entered
        private void event_newKeyPasswordEnter_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box runs the same create path as Enter in the name box, with
            // ShowCG true.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                event_newKeyPasswordCreate_main(true);
            }
            else
            {
                // The password variant also switches on the mask character once real text is being
                // typed.
                PlaceholderPasswordKeyDown("txt_vKeys_createKey_passwordInput", Placeholder_keyPassword);
            }
        }

        // This function shows what is entered, if the user hovers over the password field
        private void event_newKeyPasswordEnter_MouseHover(object sender, EventArgs e)
        {
            // Clearing PasswordChar reveals the typed password while the pointer hovers over the
            // box.
            TextBox textBox = (TextBox)sender;
            textBox.PasswordChar = '\0';
        }

        // This function edts the visibility of the password if the user leaves the password edit field with the mouse
        private void event_newKeyPasswordEnter_MouseLeave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // Masks again on leave, except when the box holds the placeholder, which must stay
            // readable.
            if (textBox.Text != Placeholder_keyPassword)
            {
                textBox.PasswordChar = VisiblePasswordChar;
            }
        }

        // This function shows what is entered, if the user hovers over the password field
        private void event_selectionPanelPasswordPlaceholder_MouseHover(object sender, EventArgs e)
        {
            // Same reveal-on-hover behaviour for the password box of the edit panel.
            TextBox textBox = (TextBox)sender;
            textBox.PasswordChar = '\0';
        }

        // This function edts the visibility of the password if the user leaves the password edit field with the mouse
        private void event_selectionPanelPasswordPlaceholder_MouseLeave(object sender, EventArgs e)
        {
            // Re-masks on leave unless the placeholder is showing.
            TextBox textBox = (TextBox)sender;
            if (textBox.Text != Placeholder_keyPassword)
            {
                textBox.PasswordChar = VisiblePasswordChar;
            }
        }

        // This function disbles a selected key
        private void event_disableKey_Click(object sender, EventArgs e)
        {
            // Bulk deactivate. The steps are: collect the selected uuids and a capped name list,
            // confirm, then disable each eligible key. Keys that were already inactive or whose
            // tasks are still running are left alone and reported afterwards.
            if (Model.InstanceIsInDesignerMode)
            {
                // Generate messageBox
                List<String> keys = new List<String>();
                // Names for the confirm box are capped by MaxAmountVisibleItems (25). With 30 rows
                // selected, rows 0 to 24 add a name, row 25 adds one "• ..." line, and rows 26 to
                // 29 add nothing.
                String selectedKeyNames = "";
                int itemCounter = 0;
                foreach (ListViewItem item in listViewKeys.SelectedItems)
                {
                    keys.Add(item.Text);
                    if (MaxAmountVisibleItems > itemCounter)
                    {
                        // SubItems[0] of a ListViewItem is the item's own text, so this is the
                        // uuid again. The name is looked up with StatusSelection.All.
                        selectedKeyNames += $"   • " + Keys.GetKeyName(item.SubItems[0].Text, StatusSelection.All) + System.Environment.NewLine;
                    }
                    else if (MaxAmountVisibleItems == itemCounter)
                    {
                        selectedKeyNames += $"   • ..." + System.Environment.NewLine;
                    }
                    itemCounter += 1;
                }

                // With no selection, a warning is shown and the method returns before any
                // confirmation.
                if (keys.Count == 0)
                {
                    MessageBox.Show(MessageBox_keyDeactivation[12], MessageBox_keyDeactivation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // A count of one or less picks slot 0, otherwise slot 1, and "<number>" is
                // replaced with the count. For 3 keys this gives "Do you want to deactivate 3
                // selected keys:", then a blank line, the names, and the slot 3 note.
                String messageBoxText = (keys.Count <= 1 ? MessageBox_keyDeactivation[0].Replace("<number>", keys.Count.ToString()) : MessageBox_keyDeactivation[1].Replace("<number>", keys.Count.ToString())) +
                    System.Environment.NewLine + System.Environment.NewLine +
                    selectedKeyNames +
                    System.Environment.NewLine + MessageBox_keyDeactivation[3].Replace("<appName>", "Scripty");

                // Only Yes goes on to change keys. No leaves everything untouched.
                if (MessageBox.Show(messageBoxText, (keys.Count <= 1 ? MessageBox_keyDeactivation[4] : MessageBox_keyDeactivation[5]), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Deactivate keys
                    List<Service.Trail.Config> newTrail1 = new List<Service.Trail.Config>();
                    String notChangedItems = "";
                    String notChangedFinishedItems = "";
                    // The counter is reused here to count the entries of the report that follows,
                    // with the same 25-line cap.
                    itemCounter = 0;
                    foreach (String keyUuid in keys)
                    {
                        // Keys that are already inactive are not changed and go into the first
                        // report list.
                        if (Keys.Exists(keyUuid, StatusSelection.Inactive))
                        {
                            if (MaxAmountVisibleItems > itemCounter)
                            {
                                notChangedItems += $"   • " + Keys.GetKeyName(keyUuid, StatusSelection.Inactive) + System.Environment.NewLine;
                            }
                            else if (MaxAmountVisibleItems == itemCounter)
                            {
                                notChangedItems += $"   • ..." + System.Environment.NewLine;
                            }
                            itemCounter += 1;
                        }
                        // Keys still in use by unfinished tasks go into the second report list.
                        // The task check gets the key's users from Keys.UsedBy.
                        if (!Runner.AllTasksAreFinishedUsingThisKey(keyUuid, Keys.UsedBy(keyUuid, StatusSelection.Active)))
                        {
                            if (MaxAmountVisibleItems > itemCounter)
                            {
                                notChangedFinishedItems += $"   • " + Keys.GetKeyName(keyUuid, StatusSelection.Active) + System.Environment.NewLine;
                            }
                            else if (MaxAmountVisibleItems == itemCounter)
                            {
                                notChangedFinishedItems += $"   • ..." + System.Environment.NewLine;
                            }
                            itemCounter += 1;
                        }
                        // A key is disabled only if it is active and all of its tasks are
                        // finished. Each disabled key adds its own trail entry.
                        if (Keys.Exists(keyUuid, StatusSelection.Active) && Runner.AllTasksAreFinishedUsingThisKey(keyUuid, Keys.UsedBy(keyUuid, StatusSelection.Active)))
                        {
                            Keys.Disable(keyUuid);
                            // Log state change
                            Service.Trail.Config newConfig1 = new Service.Trail.Config();
                            newConfig1.Action = 20;
                            newConfig1.Uuid = keyUuid;
                            newConfig1.UuidType = 4;
                            List<Service.Trail.Config.Result> newResults1 = new List<Service.Trail.Config.Result>();
                            newResults1.Add(Service.Trail.AddChangedValueToResult(38, "inactive"));
                            newConfig1.ResultCollection = newResults1;
                            newTrail1.Add(newConfig1);
                        }
                    }

                    // Marks the list as changed so SaveSelection doesn't reselect the old row
                    // indexes over the new contents.
                    KeyListManipulationSwitch();
                    UpdateKeyList();
                    ListViewHideHorizontalScrollBar();

                    // Count() here is LINQ over the string's characters, so the test just means
                    // that either report list is non-empty.
                    if (notChangedItems.Count().CompareTo(0) > 0 || notChangedFinishedItems.Count().CompareTo(0) > 0)
                    {
                        // The headline number is the counter of report entries, not the number of
                        // selected keys.
                        MessageBox.Show(
                            (itemCounter <= 1 ? MessageBox_keyDeactivation[8].Replace("<number>", itemCounter.ToString()) : MessageBox_keyDeactivation[9].Replace("<number>", itemCounter.ToString())) +
                            System.Environment.NewLine + System.Environment.NewLine + notChangedItems + notChangedFinishedItems, MessageBox_keyDeactivation[4], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // The collected trail goes out once, after the refresh and after the modal
                    // report box has been closed.
                    Service.Trail.PropertiesChangedTrail(newTrail1);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_keyDeactivation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function re-enables a selected key
        private void event_reactivateKey_Click(object sender, EventArgs e)
        {
            // Bulk reactivate. It has the same collect, confirm and apply shape as deactivation.
            // Here already active keys are reported as unchanged, and every inactive key is
            // enabled.
            if (Model.InstanceIsInDesignerMode)
            {
                // Generate messageBox
                List<String> keys = new List<String>();
                String selectedKeyNames = "";
                int itemCounter = 0;
                foreach (ListViewItem item in listViewKeys.SelectedItems)
                {
                    keys.Add(item.Text);
                    if (MaxAmountVisibleItems > itemCounter)
                    {
                        selectedKeyNames += $"   • " + Keys.GetKeyName(item.SubItems[0].Text, StatusSelection.All) + System.Environment.NewLine;
                    }
                    else if (MaxAmountVisibleItems == itemCounter)
                    {
                        selectedKeyNames += $"   • ..." + System.Environment.NewLine;
                    }
                    itemCounter += 1;
                }

                // With no selection, a warning is shown and the method returns before asking.
                if (keys.Count == 0)
                {
                    MessageBox.Show(MessageBox_keyReactivation[12], MessageBox_keyReactivation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // The confirm text carries only the count line and the names; no note is appended.
                String messageBoxText = (keys.Count <= 1 ? MessageBox_keyReactivation[0].Replace("<number>", keys.Count.ToString()) : MessageBox_keyReactivation[1].Replace("<number>", keys.Count.ToString())) +
                    System.Environment.NewLine + System.Environment.NewLine + selectedKeyNames;

                if (MessageBox.Show(messageBoxText, (keys.Count <= 1 ? MessageBox_keyReactivation[4] : MessageBox_keyReactivation[5]), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Reactivate keys
                    List<Service.Trail.Config> newTrail1 = new List<Service.Trail.Config>();
                    String notChangedItems = "";
                    itemCounter = 0;
                    foreach (String keyUuid in keys)
                    {
                        // Keys that are already active are not touched; they are only listed in
                        // the report.
                        if (Keys.Exists(keyUuid, StatusSelection.Active))
                        {
                            if (MaxAmountVisibleItems > itemCounter)
                            {
                                notChangedItems += $"   • " + Keys.GetKeyName(keyUuid, StatusSelection.Active) + System.Environment.NewLine;
                            }
                            else if (MaxAmountVisibleItems == itemCounter)
                            {
                                notChangedItems += $"   • ..." + System.Environment.NewLine;
                            }
                            itemCounter += 1;
                        }
                        // Each inactive key is enabled and gets one trail entry.
                        if (Keys.Exists(keyUuid, StatusSelection.Inactive))
                        {
                            Keys.Enable(keyUuid);
                            // Log state change
                            Service.Trail.Config newConfig1 = new Service.Trail.Config();
                            newConfig1.Action = 21;
                            newConfig1.Uuid = keyUuid;
                            newConfig1.UuidType = 4;
                            List<Service.Trail.Config.Result> newResults1 = new List<Service.Trail.Config.Result>();
                            newResults1.Add(Service.Trail.AddChangedValueToResult(38, "active"));
                            newConfig1.ResultCollection = newResults1;
                            newTrail1.Add(newConfig1);
                        }
                    }

                    // Marks the list as changed before the reload, so the old row indexes are not
                    // reselected.
                    KeyListManipulationSwitch();
                    UpdateKeyList();
                    ListViewHideHorizontalScrollBar();

                    // The report appears only when at least one selected key was already active.
                    if (notChangedItems.Count().CompareTo(0) > 0)
                    {
                        MessageBox.Show(
                            (itemCounter <= 1 ? MessageBox_keyReactivation[8].Replace("<number>", itemCounter.ToString()) : MessageBox_keyReactivation[9].Replace("<number>", itemCounter.ToString())) +
                            System.Environment.NewLine + System.Environment.NewLine + notChangedItems, MessageBox_keyReactivation[4], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    Service.Trail.PropertiesChangedTrail(newTrail1);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_keyReactivation[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function deletes a selected key
        private void event_deleteKey_Click(object sender, EventArgs e)
        {
            // Bulk delete. Only keys that are already inactive are deleted. Selected active keys
            // are reported together with the slot 11 hint to deactivate them first.
            if (Model.InstanceIsInDesignerMode)
            {
                // Generate messageBox
                List<String> keys = new List<String>();
                String selectedKeyNames = "";
                int itemCounter = 0;
                foreach (ListViewItem item in listViewKeys.SelectedItems)
                {
                    // Uuids are taken from item.Text, and the name list uses the same 25-line cap.
                    keys.Add(item.Text);
                    if (MaxAmountVisibleItems > itemCounter)
                    {
                        selectedKeyNames += $"   • " + Keys.GetKeyName(item.SubItems[0].Text, StatusSelection.All) + System.Environment.NewLine;
                    }
                    else if (MaxAmountVisibleItems == itemCounter)
                    {
                        selectedKeyNames += $"   • ..." + System.Environment.NewLine;
                    }
                    itemCounter += 1;
                }

                // With no selection, a warning is shown and the method returns before asking.
                if (keys.Count == 0)
                {
                    MessageBox.Show(MessageBox_keyDeletion[12], MessageBox_keyDeletion[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // The confirm text adds the slot 3 note under the names.
                String messageBoxText = (keys.Count <= 1 ? MessageBox_keyDeletion[0].Replace("<number>", keys.Count.ToString()) : MessageBox_keyDeletion[1].Replace("<number>", keys.Count.ToString())) +
                    System.Environment.NewLine + System.Environment.NewLine +
                    selectedKeyNames +
                    System.Environment.NewLine + MessageBox_keyDeletion[3].Replace("<appName>", "Scripty");

                if (MessageBox.Show(messageBoxText, (keys.Count <= 1 ? MessageBox_keyDeletion[4] : MessageBox_keyDeletion[5]), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Delete keys
                    List<Service.Trail.Config> newTrail1 = new List<Service.Trail.Config>();
                    String notChangedItems = "";
                    itemCounter = 0;
                    foreach (String keyUuid in keys)
                    {
                        // Active keys are never deleted here; they are only listed in the report.
                        if (Keys.Exists(keyUuid, StatusSelection.Active))
                        {
                            if (MaxAmountVisibleItems > itemCounter)
                            {
                                notChangedItems += $"   • " + Keys.GetKeyName(keyUuid, StatusSelection.Active) + System.Environment.NewLine;
                            }
                            else if (MaxAmountVisibleItems == itemCounter)
                            {
                                notChangedItems += $"   • ..." + System.Environment.NewLine;
                            }
                            itemCounter += 1;
                        }
                        // Each inactive key is deleted and gets one trail entry.
                        if (Keys.Exists(keyUuid, StatusSelection.Inactive))
                        {
                            Keys.Delete(keyUuid);
                            // Log state change
                            Service.Trail.Config newConfig1 = new Service.Trail.Config();
                            newConfig1.Action = 22;
                            newConfig1.Uuid = keyUuid;
                            newConfig1.UuidType = 4;
                            List<Service.Trail.Config.Result> newResults1 = new List<Service.Trail.Config.Result>();
                            newResults1.Add(Service.Trail.AddChangedValueToResult(38, "deleted"));
                            newConfig1.ResultCollection = newResults1;
                            newTrail1.Add(newConfig1);
                        }
                    }

                    // Marks the list as changed so the old selection indexes are dropped on
                    // reload.
                    KeyListManipulationSwitch();
                    UpdateKeyList();
                    ListViewHideHorizontalScrollBar();

                    // The report ends with the slot 11 hint after the list of kept keys.
                    if (notChangedItems.Count().CompareTo(0) > 0)
                    {
                        MessageBox.Show(
                            (itemCounter <= 1 ? MessageBox_keyDeletion[8].Replace("<number>", itemCounter.ToString()) : MessageBox_keyDeletion[9].Replace("<number>", itemCounter.ToString())) +
                            System.Environment.NewLine + System.Environment.NewLine + notChangedItems + System.Environment.NewLine + MessageBox_keyDeletion[11], MessageBox_keyDeletion[4], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    Service.Trail.PropertiesChangedTrail(newTrail1);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_keyDeletion[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function opens an edit panel if the user clicks on the edit key button
        private void event_KeyEditStuff_Click(object sender, EventArgs e)
        {

            ScriptyButton selectedButton = (ScriptyButton)sender;

            // Without a selection, or when the selected key no longer exists as active or
            // inactive, the editing warning is shown instead of the panel.
            if (listViewKeys.SelectedItems.Count > 0)
            {
                // Only the first selected row is edited. The load order that follows matches the
                // Enter and double-click paths.
                String selectedKeyUuid = listViewKeys.SelectedItems[0].Text;
                if (Keys.Exists(selectedKeyUuid, StatusSelection.Active) || Keys.Exists(selectedKeyUuid, StatusSelection.Inactive))
                {
                    SelectionPanel(true, selectedKeyUuid, AppAction.KeyEditStuff);
                    LoadKeyName(selectedKeyUuid);
                    LoadKeyPassword(selectedKeyUuid);
                    LoadKeyLastUpdate(selectedKeyUuid);
                    LoadKeyUuid(selectedKeyUuid);
                    PlaceholderFocuse("txt_vKeys_selectionPanel_name", Placeholder_keyName);
                }
                else
                {
                    MessageBox.Show(MessageBox_selectSingleKeyFirst, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_selectSingleKeyFirst, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function changes the displayd keys based on the filter the user selected
        private void event_selectKeyListFilter_Click(object sender, EventArgs e)
        {
            // KeyListFilter must run before UpdateKeyList: it sets the toggles that UpdateKeyList
            // and SaveSelection read.
            KeyListFilter(((ScriptyButton)sender).EP_Status);
            UpdateKeyList();
            ListViewHideHorizontalScrollBar();
        }

        // This Function executes the selection panel events if the user clicks OK
        private void event_selectionPanelCreate_Click(object sender, EventArgs e)
        {
            // The OK button dispatches on the action stored on the panel by SelectionPanel. Only
            // KeyEditStuff is handled.
            if (((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vKeys_selectionPanel", true)[0]).EP_TaskSelectionType == AppAction.KeyEditStuff)
            {
                event_selectionPanelEditStuff_main();
            }
        }

        // This function hides the selection panel if the user clicks on cancel
        private void event_selectionPanelCancel_Click(object sender, EventArgs e) { SelectionPanel(false, null, AppAction.None); }

        // This one stores the changes of key name, password in the database if the designer is running
        private void event_selectionPanelEditStuff_main()
        {
            // Saves the edit panel. The uuid comes from the panel and the name and password from
            // its boxes. Placeholder or empty input is refused, and each field is written only
            // when it differs from the stored value.
            if (Model.InstanceIsInDesignerMode)
            {
                // The uuid stored on the panel when it was opened is used, so selection changes in
                // the list while the panel is open don't redirect the save.
                var selectedKeyUuid = ((ScriptyRoundCornerPanelTop)Controls.Find("pnl_vKeys_selectionPanel", true)[0]).EP_KeyUuid;
                var selectedKeyNameInput = ((TextBox)Controls.Find("txt_vKeys_selectionPanel_name", true)[0]).Text;
                var selectedKeyPasswordInput = ((TextBox)Controls.Find("txt_vKeys_selectionPanel_password", true)[0]).Text;
                List<Service.Trail.Config> newTrail1 = new List<Service.Trail.Config>();
                if (selectedKeyNameInput.Length > 0 && selectedKeyNameInput != Placeholder_keyName &&
                    selectedKeyPasswordInput.Length > 0 && selectedKeyPasswordInput != Placeholder_keyPassword)
                {
                    // The name is looked up with StatusSelection.All, so inactive keys can be
                    // renamed too. A trail entry is added only when RememberName reports success.
                    if (Keys.ByUuid(selectedKeyUuid, StatusSelection.All).Name != selectedKeyNameInput)
                    {
                        if (Keys.RememberName(selectedKeyUuid, selectedKeyNameInput))
                        {
                            // Log state change
                            Service.Trail.Config newConfig1 = new Service.Trail.Config();
                            newConfig1.Action = 19;
                            newConfig1.Uuid = selectedKeyUuid;
                            newConfig1.UuidType = 4;
                            List<Service.Trail.Config.Result> newResults1 = new List<Service.Trail.Config.Result>();
                            newResults1.Add(Service.Trail.AddChangedValueToResult(36, selectedKeyNameInput));
                            newConfig1.ResultCollection = newResults1;
                            newTrail1.Add(newConfig1);
                        }
                    }
                    // The password is written only when it differs from the stored one, and no
                    // trail entry is recorded for it.
                    if (Keys.Password(selectedKeyUuid) != selectedKeyPasswordInput)
                    {
                        Keys.RememberPassword(selectedKeyUuid, selectedKeyPasswordInput);
                    }
                    // The list reloads first, then the panel is hidden. Passing KeyEditStuff makes
                    // SelectionPanel rebuild its buttons again while hiding, and the stored uuid
                    // is cleared to null.
                    UpdateKeyList();
                    SelectionPanel(false, null, AppAction.KeyEditStuff);
                    // An empty trail is sent when nothing but the password changed.
                    Service.Trail.PropertiesChangedTrail(newTrail1);
                }
                else
                {
                    MessageBox.Show(MessageBox_keyNameAndPassword, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_keyEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // This function runs the selection panel events if the user presses enter key in the key name field
        private void event_selectionPanelEditTextName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves from the name box, and the Handled and SuppressKeyPress flags stop the
            // keystroke itself. Any other key clears the placeholder before the typed character
            // lands.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                event_selectionPanelEditStuff_main();
            }
            else
            {
                PlaceholderKeyDown("txt_vKeys_selectionPanel_name", Placeholder_keyName);
            }
        }

        // This function runs the selection panel events if the user presses enter key in the key password field
        private void event_selectionPanelEditTextPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves from the password box. Other keys clear the placeholder and turn the
            // mask on.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                event_selectionPanelEditStuff_main();
            }
            else
            {
                PlaceholderPasswordKeyDown("txt_vKeys_selectionPanel_password", Placeholder_keyPassword);
            }
        }

        // This function sorts the key list by the clicked column
        private void event_listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips between ascending and descending, and
            // clicking another column starts it ascending. The rank prefix in the name column
            // means that column sorts by the rank digits first.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            // Sort applies the sorter to the current rows. The next LoadKeyList rebuilds the rows
            // in ranking order from the service.
            listViewKeys.Sort();
        }

        // Placeholder events of the selection panel and the create key panel
        private void event_selectionPanelTitlePlaceholder_add(object sender, EventArgs e) { PlacholderAdd("txt_vKeys_selectionPanel_name", Placeholder_keyName); }

        /// <summary>
        /// KeyUp and Click both run the empty check, so clearing the name box puts the placeholder
        /// back immediately.
        /// </summary>
        private void event_selectionPanelTitlePlaceholder_KeyUp(object sender, KeyEventArgs e) { PlaceholderKeyUp("txt_vKeys_selectionPanel_name", Placeholder_keyName); }

        private void event_selectionPanelTitlePlaceholder_ClickText(object sender, EventArgs e) { PlaceholderKeyUp("txt_vKeys_selectionPanel_name", Placeholder_keyName); }

        /// <summary>
        /// On losing focus, the edit-panel password box is refilled through PlacholderAdd, which
        /// also treats whitespace-only text as empty.
        /// </summary>
        private void event_selectionPanelPasswordPlaceholder_add(object sender, EventArgs e) { PlacholderAdd("txt_vKeys_selectionPanel_password", Placeholder_keyPassword); }

        private void event_selectionPanelPasswordPlaceholder_KeyUp(object sender, KeyEventArgs e) { PlaceholderPasswordKeyUp("txt_vKeys_selectionPanel_password", Placeholder_keyPassword); }

        private void event_selectionPanelPasswordPlaceholder_ClickText(object sender, EventArgs e) { PlaceholderPasswordKeyUp("txt_vKeys_selectionPanel_password", Placeholder_keyPassword); }

        /// <summary>
        /// On losing focus, the create-panel name box uses PlaceholderKeyUp, which refills only a
        /// truly empty box, unlike the whitespace check used by the edit panel.
        /// </summary>
        private void event_KeyTitlePlaceholder_add(object sender, EventArgs e) { PlaceholderKeyUp("txt_vKeys_createKey_nameInput", Placeholder_keyName); }

        private void event_newKeyEnter_KeyUp(object sender, KeyEventArgs e) { PlaceholderKeyUp("txt_vKeys_createKey_nameInput", Placeholder_keyName); }

        private void event_newKeyEnter_ClickText(object sender, EventArgs e) { PlaceholderKeyUp("txt_vKeys_createKey_nameInput", Placeholder_keyName); }

        /// <summary>
        /// The create-panel password box uses the password variant on losing focus, which also
        /// unmasks the refilled placeholder.
        /// </summary>
        private void event_KeyPasswordPlaceholder_add(object sender, EventArgs e) { PlaceholderPasswordKeyUp("txt_vKeys_createKey_passwordInput", Placeholder_keyPassword); }

        private void event_newKeyPasswordEnter_KeyUp(object sender, KeyEventArgs e) { PlaceholderPasswordKeyUp("txt_vKeys_createKey_passwordInput", Placeholder_keyPassword); }

        private void event_newKeyPasswordEnter_ClickText(object sender, EventArgs e) { PlaceholderPasswordKeyUp("txt_vKeys_createKey_passwordInput", Placeholder_keyPassword); }
        #endregion
        #endregion

        // Event_vKeys_Load (Fill form with dynamic controls)
        #region Event_vKeys_Load
        private void event_vKeys_Load(object sender, EventArgs e)
        {
            // The order matters. The frame must exist before selectKey and newKey look it up by
            // name, and the create panel before its two buttons. The background is added last, and
            // because Controls.Add appends at the back of the z-order it lies behind everything
            // added before it.
            Layout_vKeys_header();
            Layout_vKeys_frame();
            Layout_vKeys_selectKey();
            Layout_vKeys_newKey();
            Layout_vKeys_button_newKey_create(ButtonText_createAccount);
            Layout_vKeys_button_newKey_cancel(ButtonText_cancel);
            Layout_vKeys_selectionPanel();
            Layout_vKeys_background();

            // UpdateKeyList loads according to the toggles stored in Keys and returns the
            // resulting filter. KeyListFilter then highlights the matching button and sets the
            // same toggles again.
            KeyListFilter(UpdateKeyList());
            ListViewHideHorizontalScrollBar();
        }
        #endregion

        // Functions
        #region Functions
        // This function puts the placeholder back into an empty text box
        private void PlacholderAdd(String Name, String Placeholder)
        {
            // Restores the placeholder when the box is empty or holds only whitespace; for
            // example, "   " becomes the placeholder in the disabled colour.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            if (String.IsNullOrWhiteSpace(textBox.Text))
            {
                textBox.Text = Placeholder;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
        }

        // This function shows the placeholder if the text box got empty
        private void PlaceholderKeyUp(String Name, String Placeholder)
        {
            // Refills only a completely empty box, so whitespace typed by the user is left alone.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            if (textBox.Text.Length == 0)
            {
                textBox.Text = Placeholder;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
        }

        // This function removes the placeholder as soon as the user is typing
        private void PlaceholderKeyDown(String Name, String Placeholder)
        {
            // KeyDown fires before the character is inserted. With the placeholder showing and the
            // caret at 0, typing "a" first strips the placeholder to "" and then "a" lands in the
            // empty box. Replace also removes the placeholder text wherever else it appears.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            if (textBox.Text.Length > 0)
            {
                textBox.Text = textBox.Text.Replace(Placeholder, "");
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            }
        }

        // This function shows the placeholder in plain text if the password box got empty
        private void PlaceholderPasswordKeyUp(String Name, String Placeholder)
        {
            // Like PlaceholderKeyUp, but it also clears PasswordChar so the refilled placeholder
            // is readable.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            if (textBox.Text.Length == 0)
            {
                textBox.Text = Placeholder;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                textBox.PasswordChar = '\0';
            }
        }

        // This function removes the placeholder and hides the password as soon as the user is typing
        private void PlaceholderPasswordKeyDown(String Name, String Placeholder)
        {
            // Strips the placeholder and turns the mask on before the typed character appears.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            if (textBox.Text.Length > 0)
            {
                textBox.Text = textBox.Text.Replace(Placeholder, "");
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
                textBox.PasswordChar = VisiblePasswordChar;
            }
        }

        // This function focuses a text box and sets the cursor in front of the placeholder or behind the text
        private void PlaceholderFocuse(String Name, String Placeholder)
        {
            // Select gives the box focus. With the placeholder showing, the caret goes to 0 so the
            // first keystroke replaces it through KeyDown; otherwise the caret goes to the end of
            // the existing text.
            TextBox textBox = (TextBox)Controls.Find(Name, true)[0];
            textBox.Select();
            if (textBox.Text == Placeholder)
            {
                textBox.SelectionStart = 0;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
            else
            {
                textBox.SelectionStart = textBox.Text.Length;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            }
            textBox.SelectionLength = 0;
        }

        // This function resizes the key list so that the horizontal scroll bar stays hidden
        private void ListViewHideHorizontalScrollBar()
        {
            // Rows are 36 px (set by SetHeight), and one extra row plus 15 px is added. With a 623
            // px list, 10 rows need 11 * 36 + 15 = 411 px, which fits, while 20 rows need 771 px,
            // which doesn't.
            if (listViewKeys.Height < (listViewKeys.Items.Count + 1) * 36 + 15)
            {
                // When the rows overflow, the list is widened by one scroll-bar width so the
                // vertical bar fits beside columns that add up to frameWidth minus two bar widths,
                // and no horizontal bar appears.
                listViewKeys.Width = frameWidth - SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                // When all rows fit, the list keeps the width its columns sum to: frameWidth minus
                // two scroll-bar widths.
                listViewKeys.Width = frameWidth - SystemInformation.VerticalScrollBarWidth * 2;
            }
        }

        // This function remembers the selected keys if the filter hasn't changed and the list wasn't manipulated
        private void SaveSelection()
        {
            // The previous selection is always cleared first. filterChanged starts true and is
            // reset only when the toggles still match KeyFilter. For example, if the user is on
            // Active and clicks Inactive, the toggles already read inactive-only, so the Active
            // case fails, nothing is saved, and LoadKeyList selects row 0.
            SelectedKeyItems.Clear();
            bool filterChanged = true;
            switch (KeyFilter)
            {
                case StatusSelection.Active:
                    if (Keys.ToggleActive() && !Keys.ToggleInactive())
                    {
                        filterChanged = false;
                    }
                    break;
                case StatusSelection.Inactive:
                    if (!Keys.ToggleActive() && Keys.ToggleInactive())
                    {
                        filterChanged = false;
                    }
                    break;
                case StatusSelection.All:
                    if (Keys.ToggleActive() && Keys.ToggleInactive())
                    {
                        filterChanged = false;
                    }
                    break;
                // Deleted is the filter UpdateKeyList records when both toggles are off, so both
                // toggles off counts as unchanged here.
                case StatusSelection.Deleted:
                    if (!Keys.ToggleActive() && !Keys.ToggleInactive())
                    {
                        filterChanged = false;
                    }
                    break;
            }
            // Row indexes are kept only when the same filter is reloaded and no bulk action has
            // just changed the list.
            if (!filterChanged && !KeyListManipulation)
            {
                foreach (ListViewItem item in listViewKeys.Items)
                {
                    if (item.Selected)
                    {
                        SelectedKeyItems.Add(item.Index);
                    }
                }
            }
            // The flag is reset on every reload, so it affects only the reload directly after a
            // bulk action.
            KeyListManipulationSwitch(false);
        }

        // This function shows or hides the selection panel
        private void SelectionPanel(bool Visibility, String KeyUuid, AppAction AppAction)
        {
            // Shows or hides the panel and brings it in front of the frame. The action and uuid
            // stored here are later read by the OK dispatch and the save.
            ScriptyRoundCornerPanelTop selectionPanel = (ScriptyRoundCornerPanelTop)Controls.Find("pnl_vKeys_selectionPanel", true)[0];
            selectionPanel.Visible = Visibility;
            selectionPanel.BringToFront();
            selectionPanel.EP_TaskSelectionType = AppAction;
            selectionPanel.EP_KeyUuid = KeyUuid;

            // For the edit action the OK and cancel buttons are rebuilt on each call, because
            // their Layout methods remove any existing button with the same name first. The title
            // and subtitle are refreshed with the uuid.
            if (AppAction == AppAction.KeyEditStuff)
            {
                Layout_vKeys_button_selectionPanel_ok(ButtonText_save);
                Layout_vKeys_button_selectionPanel_cancel(ButtonText_cancel);
                ((Label)Controls.Find("lab_vKeys_seletionPanel_title", true)[0]).Text = SelectionPanel_titleKeyEditStuff;
                ((Label)Controls.Find("lab_vKeys_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleKeyEditStuff.Replace("<uuid>", KeyUuid);
                ((TextBox)Controls.Find("txt_vKeys_selectionPanel_name", true)[0]).Visible = true;
            }
        }

        // This function loads the key name into the selection panel
        private void LoadKeyName(String KeyUuid)
        {
            // Looked up with StatusSelection.All so inactive keys can be edited too. A null or
            // empty name shows the placeholder in the disabled colour.
            String keyName = Keys.ByUuid(KeyUuid, StatusSelection.All).Name;
            TextBox textBox = (TextBox)Controls.Find("txt_vKeys_selectionPanel_name", true)[0];
            if (keyName == null || keyName.Length == 0)
            {
                textBox.Text = Placeholder_keyName;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
            else
            {
                textBox.Text = keyName;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            }
        }

        // This function loads the key password into the selection panel
        private void LoadKeyPassword(String KeyUuid)
        {
            // Puts the stored password into the box, which is masked from creation. A missing or
            // empty password shows the placeholder instead.
            String keyPassword = Keys.Password(KeyUuid);
            TextBox textBox = (TextBox)Controls.Find("txt_vKeys_selectionPanel_password", true)[0];
            if (keyPassword == null || keyPassword.Length == 0)
            {
                textBox.Text = Placeholder_keyPassword;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            }
            else
            {
                textBox.Text = keyPassword;
                textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            }
        }

        // This function loads the date of the last password change into the selection panel
        private void LoadKeyLastUpdate(String KeyUuid)
        {
            // The stored value is turned into text and parsed as a 17-digit year-to-millisecond
            // stamp. It is shown as dd.MM.yyyy HH:mm:ss.fff, or "never" when it doesn't parse.
            String lastUpdate = "never";
            if (DateTime.TryParseExact(Keys.LastPasswordChange(KeyUuid).ToString(), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime lastUpdateDate))
            {
                lastUpdate = lastUpdateDate.ToString("dd.MM.yyyy HH:mm:ss.fff");
            }
            ((TextBox)Controls.Find("txt_vKeys_selectionPanel_update", true)[0]).Text = lastUpdate;
        }

        // This function loads the key uuid into the selection panel
        private void LoadKeyUuid(String KeyUuid)
        {
            ((TextBox)Controls.Find("txt_vKeys_selectionPanel_uuid", true)[0]).Text = KeyUuid;
        }

        // This function marks that the key list was changed by the user
        private void KeyListManipulationSwitch(bool Bool = true)
        {
            // Called with no argument by the bulk handlers to mark a change, and with false by
            // SaveSelection to clear the mark.
            KeyListManipulation = Bool;
        }

        // This function fills the list view with the keys of the given status
        private bool LoadKeyList(ListView ListView, StatusSelection[] KeyStatus)
        {
            // The counter runs across all requested statuses and gives each row its rank. With 3
            // active and 2 inactive keys under the All filter, the active keys get 001 to 003 and
            // the inactive keys 004 and 005.
            int keyCounter = 0;
            ListView.Items.Clear();
            foreach (StatusSelection status in KeyStatus)
            {
                // Each status group comes from the service already in ranking order, and rows are
                // appended in that order.
                foreach (Keys key in Keys.All(status, SortingType.Ranking))
                {
                    String lastChange = LastPasswordChange;
                    // Keys whose stored change value doesn't parse keep the "never" text.
                    if (DateTime.TryParseExact(Keys.LastPasswordChange(key.Uuid).ToString(), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime lastChangeDate))
                    {
                        lastChange = lastChangeDate.ToString("dd.MM.yyyy HH:mm:ss.fff");
                    }
                    int rank = keyCounter + 1;
                    if (status == StatusSelection.Active)
                    {
                        ListViewItem item = new ListViewItem(key.Uuid);
                        // "D3" pads the rank to three digits: 7 becomes "007" and 12 becomes
                        // "012". Ranks above 999 get more digits.
                        item.SubItems.Add(rank.ToString("D3") + "   " + key.Name);
                        item.SubItems.Add(lastChange);
                        item.SubItems.Add(KeyIsActive);
                        ListView.Items.Add(item);
                    }
                    if (status == StatusSelection.Inactive)
                    {
                        ListViewItem item = new ListViewItem(key.Uuid);
                        item.SubItems.Add(rank.ToString("D3") + "   " + key.Name);
                        item.SubItems.Add(lastChange);
                        item.SubItems.Add(KeyIsInactive);
                        ListView.Items.Add(item);
                    }
                    keyCounter++;
                }
            }

            // Saved indexes are reselected only when they still fall inside the new list. With
            // saved rows [2, 7] and 5 rows loaded, only row 2 is selected again.
            for (int i = 0; i < SelectedKeyItems.Count; i++)
            {
                if (keyCounter > SelectedKeyItems[i])
                {
                    ListView.Items[SelectedKeyItems[i]].Selected = true;
                }
            }
            // With nothing saved and at least one row present, the first row is selected. If saved
            // indexes all fell out of range, no row is selected.
            if (SelectedKeyItems.Count == 0 && keyCounter > 0)
            {
                ListView.Items[0].Selected = true;
            }
            return true;
        }

        // This function highlights the selected filter button and sets the key filter toggles
        private void KeyListFilter(StatusSelection Status = StatusSelection.Active)
        {
            // All three filter buttons share the name btn_vKeys_filter, so Find returns them all.
            // Each is reset to the normal colour, and only the one whose EP_Status matches is
            // highlighted.
            foreach (Control control in Controls.Find("btn_vKeys_filter", true))
            {
                ScriptyButton filterButton = (ScriptyButton)control;
                filterButton.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
                if (filterButton.EP_Status == Status)
                {
                    filterButton.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
                }
            }

            // Only Active, Inactive and All set the toggles. Any other status leaves them as they
            // were.
            switch (Status)
            {
                case StatusSelection.Active:
                    Keys.SetToggleActive(true);
                    Keys.SetToggleInactive(false);
                    break;
                case StatusSelection.Inactive:
                    Keys.SetToggleActive(false);
                    Keys.SetToggleInactive(true);
                    break;
                case StatusSelection.All:
                    Keys.SetToggleActive(true);
                    Keys.SetToggleInactive(true);
                    break;
            }
        }

        // This function reloads the key list based on the selected filter
        private StatusSelection UpdateKeyList()
        {
            // The create panel is closed first. If the service holds no active and no inactive
            // keys, the list is hidden and the panel reopened with Cancel set to false. That
            // setting only takes effect when the list still holds rows from the previous load at
            // this point.
            CreateNewKeyCG(false, true);
            if (Keys.All(StatusSelection.Active, SortingType.Default).Count + Keys.All(StatusSelection.Inactive, SortingType.Default).Count == 0)
            {
                listViewKeys.Visible = false;
                CreateNewKeyCG(true, false);
            }
            else
            {
                listViewKeys.Visible = true;
            }

            // SaveSelection must run before LoadKeyList clears the rows, because it reads their
            // Selected state.
            SaveSelection();
            UpdateAvailableKeys();

            // The two toggles map to the filter: both on gives All, only active gives Active, only
            // inactive gives Inactive. When both are off, no reload happens, the old rows stay,
            // and the filter is recorded as Deleted.
            if (Keys.ToggleActive() && Keys.ToggleInactive())
            {
                LoadKeyList(listViewKeys, new StatusSelection[] { StatusSelection.Active, StatusSelection.Inactive });
                KeyFilter = StatusSelection.All;
                return KeyFilter;
            }
            if (Keys.ToggleActive() && !Keys.ToggleInactive())
            {
                LoadKeyList(listViewKeys, new StatusSelection[] { StatusSelection.Active });
                KeyFilter = StatusSelection.Active;
                return KeyFilter;
            }
            if (!Keys.ToggleActive() && Keys.ToggleInactive())
            {
                LoadKeyList(listViewKeys, new StatusSelection[] { StatusSelection.Inactive });
                KeyFilter = StatusSelection.Inactive;
                return KeyFilter;
            }
            KeyFilter = StatusSelection.Deleted;
            return KeyFilter;
        }

        // This function shows the number of keys on each filter button
        private void UpdateAvailableKeys()
        {
            // Button i shows the count for (StatusSelection)i. Index 2 shows the sum of the first
            // two instead of its own query. With 4 active and 2 inactive keys the buttons read
            // "Active keys (4)", "Inactive keys (2)" and "All keys (6)".
            if (Controls.Find("btn_vKeys_filter", true).Length > 0)
            {
                int keySum = 0;
                for (int i = 0; i < Controls.Find("btn_vKeys_filter", true).Length; i++)
                {
                    int keyCount = Keys.All((StatusSelection)i, SortingType.Default).Count;
                    if (i == 2)
                    {
                        keyCount = keySum;
                    }
                    else
                    {
                        keySum += keyCount;
                    }
                    ((ScriptyButton)Controls.Find("btn_vKeys_filter", true)[i]).Text = KeyFilterTitle[i] + " (" + keyCount.ToString() + ")";
                }
            }
        }

        // This function opens or closes the panel to create a new key
        private void CreateNewKeyCG(bool Open = true, bool Cancel = true)
        {
            // When opened, the list moves to 96 + 270 + 18 = 384. For a 737 px frame its height
            // becomes 737 - 270 - 60 - 72 = 335.
            if (Open)
            {
                listViewKeys.Top = 96 + createNewKeyContainerHeight + 18;
                listViewKeys.Height = ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Height - createNewKeyContainerHeight - barHeight - 72;
                ((Panel)Controls.Find("pnl_vKeys_containerCreateNew", true)[0]).Visible = true;

                // Focuses the name box and puts the caret at 0 on the placeholder, or at the end
                // of real text.
                TextBox nameInput = (TextBox)Controls.Find("txt_vKeys_createKey_nameInput", true)[0];
                nameInput.Select();
                if (nameInput.Text == Placeholder_keyName)
                {
                    nameInput.SelectionStart = 0;
                }
                else
                {
                    nameInput.SelectionStart = nameInput.Text.Length;
                }
                nameInput.SelectionLength = 0;

                // The cancel button's visibility is set only while the list holds rows, so with an
                // empty list it keeps its previous state.
                if (listViewKeys.Items.Count > 0)
                {
                    ((Panel)Controls.Find("btn_vKeys_newKey_cancel", true)[0]).Visible = Cancel;
                }
            }
            else
            {
                // When closed, the list returns to Top 96 with height 737 - 60 - 54 = 623 for a
                // 737 px frame, the same size it is created with, and takes focus.
                listViewKeys.Top = 96;
                listViewKeys.Height = ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Height - barHeight - 54;
                ((Panel)Controls.Find("pnl_vKeys_containerCreateNew", true)[0]).Visible = false;
                listViewKeys.Focus();
            }
        }

        // This function scrolls to the last key of the list
        private void ScrollKeyListToBottom()
        {
            // Scrolls the last row into view; an empty list is skipped.
            if (listViewKeys.Items.Count > 0)
            {
                listViewKeys.Items[listViewKeys.Items.Count - 1].EnsureVisible();
            }
        }

        // This function resets the inputs of the create key panel
        private void ResetInputCreateKey()
        {
            // Restores both placeholders in the disabled colour. The password box is unmasked so
            // its placeholder is readable.
            TextBox nameInput = (TextBox)Controls.Find("txt_vKeys_createKey_nameInput", true)[0];
            nameInput.Text = Placeholder_keyName;
            nameInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);

            TextBox passwordInput = (TextBox)Controls.Find("txt_vKeys_createKey_passwordInput", true)[0];
            passwordInput.Text = Placeholder_keyPassword;
            passwordInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            passwordInput.PasswordChar = '\0';
        }
        #endregion
        // Functions

        // Layout
        #region Layout
        public void Layout_vKeys_Control_Form()
        {
            // vKeys
            this.AutoScaleMode = AutoScaleMode.Dpi;
            // With AutoScaleMode.Dpi, WinForms scales the form by the current DPI relative to
            // these 100 x 100 dimensions.
            this.AutoScaleDimensions = new System.Drawing.SizeF(100F, 100F);
            this.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            this.ClientSize = new System.Drawing.Size(1404, 850); //402 px more (to support full hd views better)
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            // No title bar or border is drawn, so the form's size and position are left to
            // whatever hosts it.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "vKeys";
            this.Text = $"vKeys";
            // Load builds all the dynamic controls, and Resize keeps the frame centred afterwards.
            this.Load += new System.EventHandler(this.event_vKeys_Load);
            this.Resize += new System.EventHandler(this.event_vKeys_Resize);
            // Double buffering reduces flicker when the round panels and the owner-drawn list
            // repaint.
            this.DoubleBuffered = true;
            // Closes the SuspendLayout from the constructor without forcing an immediate layout
            // pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Full-width rounded background starting at frameTop, anchored on all sides so it
        /// stretches with the form.
        /// </summary>
        private void Layout_vKeys_background()
        {
            // Background of the view
            ScriptyRoundCornerPanel pnl_vKeys_background = new ScriptyRoundCornerPanel
            {
                Left = 0,
                Top = frameTop,
                CornerRadius = 15,
                Width = this.Width,
                Height = this.Height + 15, //(15px is the height of the round corners) 
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right,
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = $"pnl_vKeys_background"
            };
            // Added last during Load, so it sits at the back of the form's z-order behind the
            // header, the frame and the selection panel.
            this.Controls.Add(pnl_vKeys_background);
        }

        /// <summary>
        /// Builds the title label and, below it, the clickable storage-directory label.
        /// </summary>
        private void Layout_vKeys_header()
        {
            // Header for the view
            Label lab_vKeys_selectKeyPath = new Label
            {
                Top = 15,
                Left = 35,
                Height = 52,
                Width = 1334,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                Font = new Font("Segoe UI", 36, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                Name = $"lab_vKeys_selectKeyPath",
                Text = Form_title
            };
            // The title stretches with the form because it is anchored left and right.
            this.Controls.Add(lab_vKeys_selectKeyPath);

            Label lab_vKeys_selectDataDestination = new Label();
            // The top position uses the label's height before Height is set to 24 a few lines
            // further down, so the 24 doesn't enter this sum.
            lab_vKeys_selectDataDestination.Top = lab_vKeys_selectKeyPath.Top + 30 + lab_vKeys_selectDataDestination.Height;
            lab_vKeys_selectDataDestination.Left = lab_vKeys_selectKeyPath.Left + 5;
            lab_vKeys_selectDataDestination.AutoSize = true;
            lab_vKeys_selectDataDestination.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
            lab_vKeys_selectDataDestination.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
            lab_vKeys_selectDataDestination.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            lab_vKeys_selectDataDestination.Height = 24;
            lab_vKeys_selectDataDestination.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            lab_vKeys_selectDataDestination.AutoEllipsis = true;
            lab_vKeys_selectDataDestination.Name = $"lab_vKeys_selectDataDestination";
            // Built as "Key storage directory: <default data directory>". The click handler strips
            // this prefix to get back the path.
            lab_vKeys_selectDataDestination.Text = Placeholder_dataDestination + ": " + Scripty.Service.Model.DefaultAppDirectories(Model.AppDirectories.Data);
            lab_vKeys_selectDataDestination.Cursor = Cursors.Hand;
            // A click opens the shown directory in the file explorer.
            lab_vKeys_selectDataDestination.Click += new System.EventHandler(this.event_selectDataDestination_Click);
            this.Controls.Add(lab_vKeys_selectDataDestination);
        }

        private void Layout_vKeys_frame()
        {
            // Anchored Top and Bottom only, so the frame stretches vertically but keeps its Left.
            // event_vKeys_Resize recentres it.
            Panel pnl_vKeys_frame = new Panel
            {
                Left = (Width / 2) - (frameWidth / 2),
                Top = frameTop,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth, frameHeight),
                Name = "pnl_vKeys_frame"
            };
            this.Controls.Add(pnl_vKeys_frame);
        }

        /// <summary>
        /// Fills the frame with the filter bar, the five action icons, the key list and a cover
        /// panel on the right edge.
        /// </summary>
        private void Layout_vKeys_selectKey()
        {
            // Key filter buttons
            #region Key filter buttons
            int paddingRight = 32;
            int itemRight = 20;

            // The bar is 75 px high (barHeight + 15) and spans the frame minus 18 px on each side.
            Panel pnl_vKeys_SelectKeyBar = new Panel
            {
                Left = 18,
                Top = 18,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth - 36, barHeight + 15),
                
                Name = $"pnl_vKeys_selectKeyBar"
            };
            ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Controls.Add(pnl_vKeys_SelectKeyBar);

            Int32 accumulator = 0;
            int paddingButton = 50;
            // One button per title, in index order. Each button is auto-sized, added to the bar,
            // widened by 50 px, and the next one starts where the previous one ends.
            for (int i = 0; i < KeyFilterTitle.Length; i++)
            {
                ScriptyButton btn_vKeys_filter = new ScriptyButton
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                    ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                    FlatAppearance = { MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor), MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor), BorderSize = 0 },
                    FlatStyle = FlatStyle.Flat,
                    AutoSize = true,
                    Height = 42,
                    Top = 9,
                    EP_Status = (StatusSelection)i,
                    Left = accumulator,
                    Text = KeyFilterTitle[i],
                    Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                    Padding = new Padding(8, 0, 8, 0),
                    Name = $"btn_vKeys_filter"
                };
                btn_vKeys_filter.Click += new System.EventHandler(this.event_selectKeyListFilter_Click);
                pnl_vKeys_SelectKeyBar.Controls.Add(btn_vKeys_filter);
                btn_vKeys_filter.Width = btn_vKeys_filter.Width + paddingButton;
                accumulator += btn_vKeys_filter.Width;
            }

            // The icons are 32 px squares centred in the bar at Top (60 - 32) / 2 = 14. From the
            // right their Left values are 994, 942, 890, 838 and 786, stepping by 32 + 20 = 52 px.
            buttonDelete.Top = (barHeight - paddingRight) / 2;
            buttonDelete.Left = (frameWidth - 36) - paddingRight - 18; 
            buttonDelete.Size = new Size(paddingRight, paddingRight);
            buttonDelete.FlatStyle = FlatStyle.Flat;
            buttonDelete.FlatAppearance.BorderSize = 0;
            buttonDelete.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonDelete.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonDelete.Anchor = AnchorStyles.Right;
            buttonDelete.ForeColor = Color.White;
            buttonDelete.Cursor = Cursors.Hand;
            buttonDelete.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            // The click handler is added to this static button on every Load.
            buttonDelete.Click += new System.EventHandler(event_deleteKey_Click);
            buttonDelete.BackgroundImage = vHome.SvgDeleteItem;
            buttonDelete.BackgroundImageLayout = ImageLayout.Zoom;
            pnl_vKeys_SelectKeyBar.Controls.Add(buttonDelete);
            toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteKey);

            buttonReactivate.Top = (barHeight - paddingRight) / 2;
            buttonReactivate.Left = (frameWidth - 36) - itemRight - paddingRight * 2 - 18;
            buttonReactivate.Size = new Size(paddingRight, paddingRight);
            buttonReactivate.FlatStyle = FlatStyle.Flat;
            buttonReactivate.FlatAppearance.BorderSize = 0;
            buttonReactivate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonReactivate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonReactivate.Anchor = AnchorStyles.Right;
            buttonReactivate.ForeColor = Color.White;
            buttonReactivate.Cursor = Cursors.Hand;
            buttonReactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonReactivate.Click += new System.EventHandler(event_reactivateKey_Click);
            buttonReactivate.BackgroundImage = vHome.SvgReactivateItem;
            buttonReactivate.BackgroundImageLayout = ImageLayout.Zoom;
            pnl_vKeys_SelectKeyBar.Controls.Add(buttonReactivate);
            toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateKey);

            buttonDeactivate.Top = (barHeight - paddingRight) / 2;
            buttonDeactivate.Left = (frameWidth - 36) - itemRight * 2 - paddingRight * 3 - 18;
            buttonDeactivate.Size = new Size(paddingRight, paddingRight);
            buttonDeactivate.FlatStyle = FlatStyle.Flat;
            buttonDeactivate.FlatAppearance.BorderSize = 0;
            buttonDeactivate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonDeactivate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonDeactivate.Anchor = AnchorStyles.Right;
            buttonDeactivate.ForeColor = Color.White;
            buttonDeactivate.Cursor = Cursors.Hand;
            buttonDeactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonDeactivate.Click += new System.EventHandler(event_disableKey_Click);
            buttonDeactivate.BackgroundImage = vHome.SvgDeactivateItem;
            buttonDeactivate.BackgroundImageLayout = ImageLayout.Zoom;
            pnl_vKeys_SelectKeyBar.Controls.Add(buttonDeactivate);
            toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateKey);

            buttonEdit.Top = (barHeight - paddingRight) / 2;
            buttonEdit.Left = (frameWidth - 36) - itemRight * 3 - paddingRight * 4 - 18;
            buttonEdit.Size = new Size(paddingRight, paddingRight);
            buttonEdit.FlatStyle = FlatStyle.Flat;
            buttonEdit.FlatAppearance.BorderSize = 0;
            buttonEdit.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonEdit.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonEdit.Anchor = AnchorStyles.Right;
            buttonEdit.ForeColor = Color.White;
            buttonEdit.Cursor = Cursors.Hand;
            buttonEdit.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonEdit.Click += new System.EventHandler(event_KeyEditStuff_Click);
            buttonEdit.BackgroundImage = vHome.SvgEditItem;
            buttonEdit.BackgroundImageLayout = ImageLayout.Zoom;
            pnl_vKeys_SelectKeyBar.Controls.Add(buttonEdit);
            toolTipEdit.SetToolTip(buttonEdit, ToolTipText_editKey);

            buttonCreate.Top = (barHeight - paddingRight) / 2;
            buttonCreate.Left = (frameWidth - 36) - itemRight * 4 - paddingRight * 5 - 18;
            buttonCreate.Size = new Size(paddingRight, paddingRight);
            buttonCreate.FlatStyle = FlatStyle.Flat;
            buttonCreate.FlatAppearance.BorderSize = 0;
            buttonCreate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonCreate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonCreate.Anchor = AnchorStyles.Right;
            buttonCreate.ForeColor = Color.White;
            buttonCreate.Cursor = Cursors.Hand;
            buttonCreate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            buttonCreate.Click += new System.EventHandler(event_createKey_Click);
            buttonCreate.BackgroundImage = vHome.SvgAddNewItem;
            buttonCreate.BackgroundImageLayout = ImageLayout.Zoom;
            pnl_vKeys_SelectKeyBar.Controls.Add(buttonCreate);
            toolTipCreate.SetToolTip(buttonCreate, ToolTipText_createKey);
            #endregion
            // Key filter buttons

            // Key select frame
            #region Key select frame
            listViewKeys.Left = SystemInformation.VerticalScrollBarWidth;
            listViewKeys.Top = 96;
            // The starting height of 623 matches the closed-panel height computed by
            // CreateNewKeyCG for a 737 px frame.
            listViewKeys.Size = new Size(frameWidth - SystemInformation.VerticalScrollBarWidth * 2, 623);

            listViewKeys.BorderStyle = BorderStyle.None;
            listViewKeys.Cursor = Cursors.Hand;
            listViewKeys.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            listViewKeys.FullRowSelect = true;
            listViewKeys.View = View.Details;
            listViewKeys.MultiSelect = true;
            // Owner drawing is on, so headers, rows and sub-items are painted by the handlers of
            // the drawing helper wired below.
            listViewKeys.OwnerDraw = true;
            listViewKeys.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            listViewKeys.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            listViewKeys.Name = $"lst_vKeys_selectKeyList";
            listViewKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            listViewKeys.DoubleClick += new EventHandler(event_selectKeyListItem_DoubleClick);
            listViewKeys.KeyDown += new KeyEventHandler(event_selectKeyListItem_KeyDown);
            listViewKeys.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(controls.ListView_DrawHeader);
            listViewKeys.DrawSubItem += new DrawListViewSubItemEventHandler(controls.ListView_DrawSubItem);
            listViewKeys.DrawItem += new DrawListViewItemEventHandler(controls.ListView_DrawItem);
            listViewKeys.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(event_listView_ColumnClick);
            listViewKeys.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(event_listview_ItemSelectionChanged);
            ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Controls.Add(listViewKeys);

            // The uuid column is 0 px wide. The name column takes the rest, so all widths add up
            // to frameWidth minus two scroll-bar widths; with a 17 px bar that is 1080 - 34 - 400
            // = 646 px for names.
            listViewKeys.Columns.Add(KeyListHeader[0], 0); //KeyUuid
            listViewKeys.Columns.Add(KeyListHeader[1], frameWidth - SystemInformation.VerticalScrollBarWidth * 2 - 250 - 150); //Key name
            listViewKeys.Columns.Add(KeyListHeader[2], 250); //Last password change
            listViewKeys.Columns.Add(KeyListHeader[3], 150); //Status
            // The sorter is set once here. The column-click handler changes its fields and then
            // re-sorts.
            lvwColumnSorter = new ListViewColumnSorter();
            listViewKeys.ListViewItemSorter = lvwColumnSorter; // System.Collections.IComparer
            // Sets 36 px rows, the row height assumed by ListViewHideHorizontalScrollBar.
            Dashboard.Controls.SetHeight(listViewKeys, 36);
            #endregion
            // Key select frame

            Panel pnl_vKeys_scrollY = new Panel
            {
                Left = frameWidth - (SystemInformation.VerticalScrollBarWidth + 1),
                Top = 96,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Height = 641,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right,
                Width = SystemInformation.VerticalScrollBarWidth + 1
            };
            ((Panel)Controls.Find("pnl_vKeys_frame", true)[0]).Controls.Add(pnl_vKeys_scrollY);
            // The panel covers the frame's last scroll-bar width plus one pixel. When the list is
            // widened to frameWidth minus one bar width, its right edge reaches the frame edge,
            // and this panel, brought to front, lies over that strip.
            pnl_vKeys_scrollY.BringToFront();
        }

        /// <summary>
        /// Builds the edit overlay, hidden at first: a full-width rounded panel holding a centred
        /// frame with a title, a subtitle and four rounded rows for name, password, last update and
        /// uuid.
        /// </summary>
        private void Layout_vKeys_selectionPanel()
        {
            // Round panel
            #region Background, Frame, Title, SubTitle
            ScriptyRoundCornerPanelTop pnl_vKeys_selectionPanel = new ScriptyRoundCornerPanelTop
            {
                Left = 0,
                Top = frameTop,
                CornerRadius = 15,
                Width = this.Width,
                Height = frameHeight,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right,
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = $"pnl_vKeys_selectionPanel",
                Visible = false
            };
            // Added before the background, so it lies above it. SelectionPanel also calls
            // BringToFront when showing it.
            this.Controls.Add(pnl_vKeys_selectionPanel);

            // Selection panel
            Panel pnl_vKeys_seletionPanel_frame = new Panel
            {
                Left = (Width / 2) - (frameWidth / 2),
                Top = 0,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth, frameHeight),
                Name = "pnl_vKeys_seletionPanel_frame"
            };
            // The inner frame is centred like the main frame. The OK and cancel buttons are later
            // added to it by name.
            pnl_vKeys_selectionPanel.Controls.Add(pnl_vKeys_seletionPanel_frame);

            // Title in selection panel
            Label lab_vKeys_seletionPanel_title = new Label
            {
                Top = 18,
                Left = 18,
                AutoSize = true,
                Font = new Font("Segoe UI", 36, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = $"lab_vKeys_seletionPanel_title"
            };
            // Auto-sized with no text yet; SelectionPanel sets the text when the panel is opened
            // for editing.
            pnl_vKeys_seletionPanel_frame.Controls.Add(lab_vKeys_seletionPanel_title);

            // Sub title in selection panel
            Label lab_vKeys_seletionPanel_subTitle = new Label
            {
                Top = 18 + lab_vKeys_seletionPanel_title.Height + 5,
                Left = 24,
                AutoSize = true,
                Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = $"lab_vKeys_seletionPanel_subTitle"
            };
            // Also auto-sized without text. The rows below use its height at creation time.
            pnl_vKeys_seletionPanel_frame.Controls.Add(lab_vKeys_seletionPanel_subTitle);
            #endregion
            // Panel background, Background, Frame, Title, SubTitle

            // Key name
            #region Key name
            ScriptyRoundCornerPanel pnl_vKeys_selectionPanel_name = new ScriptyRoundCornerPanel
            {
                Left = 18,
                Top = 18 + lab_vKeys_seletionPanel_title.Height + 5 + lab_vKeys_seletionPanel_subTitle.Height + 36,
                CornerRadius = 25,
                Size = new Size(frameWidth - 36, barHeight),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            // Each following row starts 18 + barHeight = 78 px below the one before it.
            pnl_vKeys_seletionPanel_frame.Controls.Add(pnl_vKeys_selectionPanel_name);

            PictureBox img_vKeys_selectionPanel_name = new PictureBox
            {
                Left = (frameWidth - 36) - 25 - 28, // -emptySpaceRight -imageSize
                Top = (barHeight - 28) / 2,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ResourceImages.ScriptyKeys_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_selectionPanel_name.Controls.Add(img_vKeys_selectionPanel_name);

            // The textbox fills the row minus margins and the icon: 1044 - 25 - 28 - 50 = 941 px.
            ScriptyTextBox txt_vKeys_selectionPanel_name = new ScriptyTextBox
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = (frameWidth - 36) - 25 - 28 - 50,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor),
                Name = $"txt_vKeys_selectionPanel_name",
                Text = Placeholder_keyName,
            };
            // With AutoSize off, the textbox is made 5 px taller and then centred vertically in
            // the 60 px row.
            txt_vKeys_selectionPanel_name.Height = txt_vKeys_selectionPanel_name.Height + 5;
            txt_vKeys_selectionPanel_name.Top = (barHeight - txt_vKeys_selectionPanel_name.Height) / 2;
            // KeyDown handles Enter and clears the placeholder, LostFocus refills whitespace, and
            // KeyUp and Click refill an empty box.
            txt_vKeys_selectionPanel_name.KeyDown += new KeyEventHandler(event_selectionPanelEditTextName_KeyDown);
            txt_vKeys_selectionPanel_name.LostFocus += new EventHandler(event_selectionPanelTitlePlaceholder_add);
            txt_vKeys_selectionPanel_name.KeyUp += new KeyEventHandler(event_selectionPanelTitlePlaceholder_KeyUp);
            txt_vKeys_selectionPanel_name.Click += new EventHandler(event_selectionPanelTitlePlaceholder_ClickText);
            pnl_vKeys_selectionPanel_name.Controls.Add(txt_vKeys_selectionPanel_name);
            #endregion
            // Key name

            // Key password
            #region Key password
            ScriptyRoundCornerPanel pnl_vKeys_selectionPanel_passwordEdit = new ScriptyRoundCornerPanel
            {
                Left = 18,
                Top = 18 + lab_vKeys_seletionPanel_title.Height + 5 + lab_vKeys_seletionPanel_subTitle.Height + 36 + 18 + barHeight,
                CornerRadius = 25,
                Size = new Size(frameWidth - 36, barHeight),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_seletionPanel_frame.Controls.Add(pnl_vKeys_selectionPanel_passwordEdit);

            PictureBox img_vKeys_selectionPanel_password = new PictureBox
            {
                Left = (frameWidth - 36) - 25 - 28, // -emptySpaceRight -imageSize
                Top = (barHeight - 28) / 2,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ResourceImages.ScriptyPassword_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_selectionPanel_passwordEdit.Controls.Add(img_vKeys_selectionPanel_password);

            // The password box is masked from the start. The hover handlers below reveal it only
            // while the pointer is over it.
            ScriptyTextBox txt_vKeys_selectionPanel_password = new ScriptyTextBox
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = (frameWidth - 36) - 25 - 28 - 50,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor),
                Name = $"txt_vKeys_selectionPanel_password",
                Text = Placeholder_keyPassword,
                PasswordChar = VisiblePasswordChar,
            };
            txt_vKeys_selectionPanel_password.Height = txt_vKeys_selectionPanel_password.Height + 5;
            txt_vKeys_selectionPanel_password.Top = (barHeight - txt_vKeys_selectionPanel_password.Height) / 2;
            txt_vKeys_selectionPanel_password.KeyDown += new KeyEventHandler(event_selectionPanelEditTextPassword_KeyDown);
            txt_vKeys_selectionPanel_password.LostFocus += new EventHandler(event_selectionPanelPasswordPlaceholder_add);
            txt_vKeys_selectionPanel_password.KeyUp += new KeyEventHandler(event_selectionPanelPasswordPlaceholder_KeyUp);
            txt_vKeys_selectionPanel_password.Click += new EventHandler(event_selectionPanelPasswordPlaceholder_ClickText);
            txt_vKeys_selectionPanel_password.MouseHover += new EventHandler(event_selectionPanelPasswordPlaceholder_MouseHover);
            txt_vKeys_selectionPanel_password.MouseLeave += new EventHandler(event_selectionPanelPasswordPlaceholder_MouseLeave);
            pnl_vKeys_selectionPanel_passwordEdit.Controls.Add(txt_vKeys_selectionPanel_password);
            #endregion
            // Key password

            // Key last update
            #region Key last update
            ScriptyRoundCornerPanel pnl_vKeys_selectionPanel_lastupdate = new ScriptyRoundCornerPanel
            {
                Left = 18,
                Top = 18 + lab_vKeys_seletionPanel_title.Height + 5 + lab_vKeys_seletionPanel_subTitle.Height + 36 + 18 + barHeight + 18 + barHeight,
                CornerRadius = 25,
                Size = new Size(frameWidth - 36, barHeight),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_seletionPanel_frame.Controls.Add(pnl_vKeys_selectionPanel_lastupdate);

            PictureBox img_vKeys_selectionPanel_lastupdate = new PictureBox
            {
                Left = (frameWidth - 36) - 25 - 28, // -emptySpaceRight -imageSize
                Top = (barHeight - 28) / 2,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ResourceImages.ScriptyUpdated_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_selectionPanel_lastupdate.Controls.Add(img_vKeys_selectionPanel_lastupdate);

            // Read-only; only LoadKeyLastUpdate writes this box.
            ScriptyTextBox txt_vKeys_selectionPanel_update = new ScriptyTextBox
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = (frameWidth - 36) - 25 - 28 - 50,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor),
                ReadOnly = true,
                Name = $"txt_vKeys_selectionPanel_update",
                Text = Placeholder_keyUpdate,
            };
            txt_vKeys_selectionPanel_update.Height = txt_vKeys_selectionPanel_update.Height + 5;
            txt_vKeys_selectionPanel_update.Top = (barHeight - txt_vKeys_selectionPanel_update.Height) / 2;
            pnl_vKeys_selectionPanel_lastupdate.Controls.Add(txt_vKeys_selectionPanel_update);
            #endregion
            // Key last update

            // Uuid
            #region Uuid
            ScriptyRoundCornerPanel pnl_vKeys_selectionPanel_uuid = new ScriptyRoundCornerPanel
            {
                Left = 18,
                Top = 18 + lab_vKeys_seletionPanel_title.Height + 5 + lab_vKeys_seletionPanel_subTitle.Height + 36 + 18 + barHeight + 18 + barHeight + 18 + barHeight,
                CornerRadius = 25,
                Size = new Size(frameWidth - 36, barHeight),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_seletionPanel_frame.Controls.Add(pnl_vKeys_selectionPanel_uuid);

            PictureBox img_vKeys_selectionPanel_uuid = new PictureBox
            {
                Left = (frameWidth - 36) - 25 - 28, // -emptySpaceRight -imageSize
                Top = (barHeight - 28) / 2,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ResourceImages.ScriptyFingerprint_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vKeys_selectionPanel_uuid.Controls.Add(img_vKeys_selectionPanel_uuid);

            // Read-only; LoadKeyUuid fills it with the uuid of the opened key.
            ScriptyTextBox txt_vKeys_selectionPanel_uuid = new ScriptyTextBox
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = (frameWidth - 36) - 25 - 28 - 50,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor),
                ReadOnly = true,
                Name = $"txt_vKeys_selectionPanel_uuid"
            };
            txt_vKeys_selectionPanel_uuid.Height = txt_vKeys_selectionPanel_uuid.Height + 5;
            txt_vKeys_selectionPanel_uuid.Top = (barHeight - txt_vKeys_selectionPanel_uuid.Height) / 2;
            pnl_vKeys_selectionPanel_uuid.Controls.Add(txt_vKeys_selectionPanel_uuid);
            #endregion
            // Uuid
        }

        /// <summary>
        /// Adds the Save button to the selection frame. An existing button with the same name is
        /// removed first, because SelectionPanel calls this on every edit open or close.
        /// </summary>
        private void Layout_vKeys_button_selectionPanel_ok(String Text = "")
        {
            String panelName = "pnl_vKeys_seletionPanel_frame";
            String ButtonName = "btn_vKeys_selectionPanel_ok";
            Image ButtonPicture = vHome.SvgCreateEverthing;
            int cornerRadius = 25;
            int buttonHeight = 50;
            int buttonWidth = 20;
            int ButtonLeft = 45;
            int ButtonPictureSize = 24;
            int ButtonPictureRight = 5;

            // The search is by name across all children. The removal is made from the frame found
            // by panelName.
            if (Controls.Find((String)ButtonName, true).Count() > 0)
            {
                ((Control)Controls.Find((String)panelName, true)[0]).Controls.Remove(((Control)Controls.Find((String)ButtonName, true)[0]));
            }

            // Placed at 719 - 50 = 669 inside the 737 px frame and anchored to the bottom left.
            ScriptyRoundCornerPanel pnl_vKeys_button_selectionPanel_ok = new ScriptyRoundCornerPanel
            {
                Top = 719 - 50,
                CornerRadius = cornerRadius,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Height = buttonHeight,
                Name = ButtonName,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            ((Panel)Controls.Find(panelName, true)[0]).Controls.Add(pnl_vKeys_button_selectionPanel_ok);
            ((Control)pnl_vKeys_button_selectionPanel_ok).BringToFront();

            Label lab_vKeys_button_selectionPanel_ok = new Label
            {
                Left = buttonWidth + ButtonPictureSize + ButtonPictureRight,
                AutoSize = true,
                Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel),
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor),
                Cursor = Cursors.Hand,
                Text = Text
            };
            // Both the label and the icon trigger the OK dispatch, while the round panel around
            // them has no click handler.
            lab_vKeys_button_selectionPanel_ok.Click += new EventHandler(event_selectionPanelCreate_Click);
            pnl_vKeys_button_selectionPanel_ok.Controls.Add(lab_vKeys_button_selectionPanel_ok);

            PictureBox pnl_vKeys_button_image_selectionPanel_ok = new PictureBox
            {
                Left = buttonWidth,
                Top = (buttonHeight - ButtonPictureSize) / 2,
                Size = new Size(ButtonPictureSize, ButtonPictureSize),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ButtonPicture,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                Cursor = Cursors.Hand,
            };
            pnl_vKeys_button_image_selectionPanel_ok.Click += new EventHandler(event_selectionPanelCreate_Click);
            pnl_vKeys_button_selectionPanel_ok.Controls.Add(pnl_vKeys_button_image_selectionPanel_ok);

            // The label's top and the panel's width are computed after the label is added and
            // sized. A 50 px label gives 40 + 50 + 24 + 5 = 119 px.
            lab_vKeys_button_selectionPanel_ok.Top = (buttonHeight - lab_vKeys_button_selectionPanel_ok.Height) / 2;
            pnl_vKeys_button_selectionPanel_ok.Width = (buttonWidth * 2) + lab_vKeys_button_selectionPanel_ok.Width + ButtonPictureSize + ButtonPictureRight;
            pnl_vKeys_button_selectionPanel_ok.Left = ButtonLeft;
        }

        /// <summary>
        /// Rebuilds the Cancel button, removing any earlier one with the same name first.
        /// </summary>
        private void Layout_vKeys_button_selectionPanel_cancel(String Text = "")
        {
            String panelName = "pnl_vKeys_seletionPanel_frame";
            String ButtonName = "btn_vKeys_selectionPanel_cancel";
            int cornerRadius = 25;
            int buttonHeight = 50;
            int buttonWidth = 20;
            int ButtonRight = 45;

            if (Controls.Find((String)ButtonName, true).Count() > 0)
            {
                ((Control)Controls.Find((String)panelName, true)[0]).Controls.Remove(((Control)Controls.Find((String)ButtonName, true)[0]));
            }

            ScriptyRoundCornerPanel pnl_vKeys_button_selectionPanel_cancel = new ScriptyRoundCornerPanel
            {
                Top = 719 - 50,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                CornerRadius = cornerRadius,
                Height = buttonHeight,
                Name = ButtonName,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            ((Panel)Controls.Find(panelName, true)[0]).Controls.Add(pnl_vKeys_button_selectionPanel_cancel);
            ((Control)pnl_vKeys_button_selectionPanel_cancel).BringToFront();

            Label lab_vKeys_button_selectionPanel_cancel = new Label
            {
                Left = buttonWidth,
                AutoSize = true,
                Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel),
                Text = Text,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                Cursor = Cursors.Hand
            };
            lab_vKeys_button_selectionPanel_cancel.Click += new EventHandler(event_selectionPanelCancel_Click);
            pnl_vKeys_button_selectionPanel_cancel.Controls.Add(lab_vKeys_button_selectionPanel_cancel);

            lab_vKeys_button_selectionPanel_cancel.Top = (buttonHeight - lab_vKeys_button_selectionPanel_cancel.Height) / 2;
            pnl_vKeys_button_selectionPanel_cancel.Width = (buttonWidth * 2) + lab_vKeys_button_selectionPanel_cancel.Width;
            // Right-aligned with a 45 px margin. A 60 px label gives 1080 - 40 - 60 - 45 = 935.
            pnl_vKeys_button_selectionPanel_cancel.Left = (frameWidth - (buttonWidth * 2) - lab_vKeys_button_selectionPanel_cancel.Width - ButtonRight);
        }

        // Create new key pannel
        #region Create new key pannel
        public void Layout_vKeys_newKey()
        {
            // Builds the hidden create panel: two underlined entry rows. Its buttons are added by
            // the two Layout_vKeys_button_newKey methods that Load calls next.
            int leftGap = 35;
            int betweenGap = 10;
            int rowHeight = barHeight;

            // New key panel
            Panel pnl_vKeys_containerCreateNew = new Panel
            {
                Left = 18,
                Top = 96,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth - 36, createNewKeyContainerHeight), 
                Name = $"pnl_vKeys_containerCreateNew",
                Visible = false
            };
            ((Control)Controls.Find("pnl_vKeys_frame", true)[0]).Controls.Add(pnl_vKeys_containerCreateNew);

            // Line under entry
            Panel pnl_vKey_nameInputLine = new Panel
            {
                Left = leftGap,
                Top = 47,
                Width = pnl_vKeys_containerCreateNew.Width - leftGap * 2,
                Height = 2,
                BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor),
                Name=$"pnl_vKey_nameInputLine"
            };
            pnl_vKeys_containerCreateNew.Controls.Add(pnl_vKey_nameInputLine);

            // Entry for new key name
            TextBox txt_vKeys_createKey_nameInput = new TextBox();
            txt_vKeys_createKey_nameInput.Left = leftGap;
            // With that 23 px height, the name box sits at (60 - 23) / 2 = 18 in its row.
            txt_vKeys_createKey_nameInput.Top = (rowHeight - txt_vKeys_createKey_nameInput.Height) / 2; //Height of textbox will be 23
            txt_vKeys_createKey_nameInput.Width = pnl_vKeys_containerCreateNew.Width - leftGap * 2;
            txt_vKeys_createKey_nameInput.BorderStyle = BorderStyle.None;
            txt_vKeys_createKey_nameInput.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            txt_vKeys_createKey_nameInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            txt_vKeys_createKey_nameInput.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            txt_vKeys_createKey_nameInput.Multiline = false;
            txt_vKeys_createKey_nameInput.Text = Placeholder_keyName;
            txt_vKeys_createKey_nameInput.Name = $"txt_vKeys_createKey_nameInput";
            // LostFocus uses the plain empty check, KeyUp and Click refill an empty box, and
            // KeyDown handles Enter and clears the placeholder.
            txt_vKeys_createKey_nameInput.LostFocus += new EventHandler(event_KeyTitlePlaceholder_add);
            txt_vKeys_createKey_nameInput.KeyUp += new KeyEventHandler(event_newKeyEnter_KeyUp);
            txt_vKeys_createKey_nameInput.KeyDown += new KeyEventHandler(event_newKeyEnter_KeyDown);
            txt_vKeys_createKey_nameInput.Click += new EventHandler(event_newKeyEnter_ClickText);
            pnl_vKeys_containerCreateNew.Controls.Add(txt_vKeys_createKey_nameInput);

            // Line under entry
            Panel pnl_vKey_passwordInputLine = new Panel
            {
                Left = leftGap,
                Top = rowHeight + betweenGap + 47 + 1,
                Width = pnl_vKeys_containerCreateNew.Width - leftGap * 2,
                Height = 2,
                BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor),
                Name = $"pnl_vKey_passwordInputLine"
            };
            // The password underline above sits at 60 + 10 + 47 + 1 = 118: one row and the 10 px
            // gap below the name underline at 47, plus one pixel.
            pnl_vKeys_containerCreateNew.Controls.Add(pnl_vKey_passwordInputLine);

            // Entry for new key password
            TextBox txt_vKeys_createKey_passwordInput = new TextBox();
            txt_vKeys_createKey_passwordInput.Left = leftGap;
            // Positioned from the name box's height, so with 23 px it lands at 60 + 10 + 18 = 88.
            txt_vKeys_createKey_passwordInput.Top = rowHeight + betweenGap + (rowHeight - txt_vKeys_createKey_nameInput.Height) / 2; //Height of textbox will be 23
            txt_vKeys_createKey_passwordInput.Width = pnl_vKeys_containerCreateNew.Width - leftGap * 2;
            txt_vKeys_createKey_passwordInput.BorderStyle = BorderStyle.None;
            txt_vKeys_createKey_passwordInput.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            txt_vKeys_createKey_passwordInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
            txt_vKeys_createKey_passwordInput.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            txt_vKeys_createKey_passwordInput.Multiline = false;
            txt_vKeys_createKey_passwordInput.Text = Placeholder_keyPassword;
            txt_vKeys_createKey_passwordInput.Name = $"txt_vKeys_createKey_PasswordInput";
            txt_vKeys_createKey_passwordInput.LostFocus += new EventHandler(event_KeyPasswordPlaceholder_add);
            txt_vKeys_createKey_passwordInput.KeyUp += new KeyEventHandler(event_newKeyPasswordEnter_KeyUp);
            txt_vKeys_createKey_passwordInput.KeyDown += new KeyEventHandler(event_newKeyPasswordEnter_KeyDown);
            txt_vKeys_createKey_passwordInput.Click += new EventHandler(event_newKeyPasswordEnter_ClickText);
            // Hover reveals the typed password, and leaving masks it again unless the placeholder
            // is showing.
            txt_vKeys_createKey_passwordInput.MouseHover += new EventHandler(event_newKeyPasswordEnter_MouseHover);
            txt_vKeys_createKey_passwordInput.MouseLeave += new EventHandler(event_newKeyPasswordEnter_MouseLeave);
            pnl_vKeys_containerCreateNew.Controls.Add(txt_vKeys_createKey_passwordInput);
        }

        /// <summary>
        /// Adds the create button at Top 105 + 60 = 165 and Left 60 inside the 270 px panel. Any
        /// earlier button with the same name is replaced.
        /// </summary>
        private void Layout_vKeys_button_newKey_create(String Text = "")
        {
            String panelName = "pnl_vKeys_containerCreateNew";
            String ButtonName = "btn_vKeys_newKey_create";
            Image ButtonPicture = vHome.SvgCreateEverthing;
            int cornerRadius = 25;
            int buttonHeight = 50;
            int buttonWidth = 20;
            int createButtonRight = barHeight;
            int PictureSizeMain = 24;
            int PictureRight = 5;
            int Right = barHeight;
            int secondButtonY = 35 + Right + 10;

            if (Controls.Find((String)ButtonName, true).Count() > 0)
            {
                ((Control)Controls.Find((String)panelName, true)[0]).Controls.Remove(((Control)Controls.Find((String)ButtonName, true)[0]));
            }

            ScriptyRoundCornerPanel pnl_vKeys_button_createKey = new ScriptyRoundCornerPanel
            {
                Top = secondButtonY + Right,
                CornerRadius = cornerRadius,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Height = buttonHeight,
                Name = ButtonName,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            ((Panel)Controls.Find((String)panelName, true)[0]).Controls.Add(pnl_vKeys_button_createKey);

            Label lab_vKeys_button_createKey = new Label
            {
                Left = buttonWidth + PictureSizeMain + PictureRight,
                AutoSize = true,
                Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel),
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor),
                Cursor = Cursors.Hand,
                Text = Text
            };
            // Both the label and the icon create the key with ShowCG false, so the panel closes
            // after a successful create.
            lab_vKeys_button_createKey.Click += new EventHandler(event_newKeyEnter_Click);
            pnl_vKeys_button_createKey.Controls.Add(lab_vKeys_button_createKey);

            PictureBox pnl_vKeys_button_image_createKey = new PictureBox
            {
                Left = buttonWidth,
                Top = (buttonHeight - PictureSizeMain) / 2,
                Size = new Size(PictureSizeMain, PictureSizeMain),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = ButtonPicture,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                Cursor = Cursors.Hand,
            };
            pnl_vKeys_button_image_createKey.Click += new EventHandler(event_newKeyEnter_Click);
            pnl_vKeys_button_createKey.Controls.Add(pnl_vKeys_button_image_createKey);

            lab_vKeys_button_createKey.Top = (buttonHeight - lab_vKeys_button_createKey.Height) / 2;
            pnl_vKeys_button_createKey.Width = (buttonWidth * 2) + lab_vKeys_button_createKey.Width + PictureSizeMain + PictureRight;
            // The width is computed after the label has sized, as 40 + label width + 24 + 5.
            pnl_vKeys_button_createKey.Left = createButtonRight;
        }

        /// <summary>
        /// Adds the cancel button on the same row as the create button, right-aligned, replacing
        /// any earlier one of the same name.
        /// </summary>
        private void Layout_vKeys_button_newKey_cancel(String Text = "")
        {
            String panelName = "pnl_vKeys_containerCreateNew";
            String ButtonName = "btn_vKeys_newKey_cancel";
            int cornerRadius = 25;
            int buttonHeight = 50;
            int buttonWidth = 20;
            int ButtonRight = barHeight;
            int Right = barHeight;
            int secondButtonY = 35 + Right + 10;

            if (Controls.Find((String)ButtonName, true).Count() > 0)
            {
                ((Control)Controls.Find((String)panelName, true)[0]).Controls.Remove(((Control)Controls.Find((String)ButtonName, true)[0]));
            }

            ScriptyRoundCornerPanel pnl_vKeys_button_cancelKey = new ScriptyRoundCornerPanel
            {
                Top = Right + secondButtonY,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                CornerRadius = cornerRadius,
                Height = buttonHeight,
                Name = ButtonName,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            ((Panel)Controls.Find((String)panelName, true)[0]).Controls.Add(pnl_vKeys_button_cancelKey);

            Label lab_vKeys_button_cancelKey = new Label
            {
                Left = buttonWidth,
                AutoSize = true,
                Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel),
                Text = Text,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                Cursor = Cursors.Hand
            };
            lab_vKeys_button_cancelKey.Click += new EventHandler(event_newKeyCancel_Click);
            pnl_vKeys_button_cancelKey.Controls.Add(lab_vKeys_button_cancelKey);

            lab_vKeys_button_cancelKey.Top = (buttonHeight - lab_vKeys_button_cancelKey.Height) / 2;
            pnl_vKeys_button_cancelKey.Width = (buttonWidth * 2) + lab_vKeys_button_cancelKey.Width;
            // The Left keeps a 60 px right margin: for a 60 px label, 1044 - 40 - 60 - 60 = 884.
            pnl_vKeys_button_cancelKey.Left = ((frameWidth - 36) - (buttonWidth * 2) - lab_vKeys_button_cancelKey.Width - ButtonRight);
        }
        #endregion
        // Create new key pannel
        #endregion
        // Layout

        // Clean up
        #region Clean up
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when it exists, then lets the base form
            // dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        // Clean up

        // Windows Form Designer generated code
        #region Windows Form Designer generated code
        /// <summary>
        /// This function is used by the designer for Form design.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = $"Keys";
        }
        #endregion
    }
}
