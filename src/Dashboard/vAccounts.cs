/*
 * Builds and runs an accounts page as a borderless WinForms form: an owner-drawn ListView of
 * active and/or inactive accounts, a toolbar to create, edit, deactivate, reactivate, delete,
 * import and export them, and an overlay panel for editing one account's title and task sorting.
 * All controls are built in code when the form loads, and the handlers find them again by name
 * through Controls.Find, so those name strings link the builders to the handlers. Bulk actions
 * collect the selected UUIDs on the UI thread and ask for confirmation. They then run on
 * BackgroundWorkers that call Model.Accounts, push progress through Invoke into percentage labels,
 * reload the list and write one Trail batch. Static state (filter toggles, saved selection
 * indices, a manipulation flag and the last running-task counts) ties SaveSelection,
 * LoadAccountList and two timers together.
 */
using NLog;
using Scripty.Service;
using Keys = System.Windows.Forms.Keys;
using static Scripty.Service.Model;
using System.ComponentModel;
using System.Data;

namespace Scripty.Dashboard
{
  /// <summary>
  /// Borderless form that takes a vHome parent and talks back to it only through flags on that
  /// parent (JumpToViewTasks, OpenSwitchLoadCurtain). OpenViewEvent and CloseViewEvent are its
  /// public hooks for reloading the list and for storing the chosen account as the default.
  /// </summary>
  public class vAccounts : Form
  {
    #region Properties

    /// <summary>
    /// One worker per bulk action, so each action checks only its own IsBusy flag before it starts.
    /// All DoWork handlers are attached in the constructor, and each receives the list of UUIDs or
    /// file paths built by the matching click handler.
    /// </summary>
    private BackgroundWorker backgroundWorkerImportAccounts;
    private BackgroundWorker backgroundWorkerExportAccounts;
    private BackgroundWorker backgroundWorkerDisableAccounts;
    private BackgroundWorker backgroundWorkerReactivateAccounts;
    private BackgroundWorker backgroundWorkerDeleteAccounts;
    /// <summary>
    /// Set in the constructor after the layout call. LoadAccountList and the list key handlers
    /// write flags on it, so it must be assigned before the Load event first fills the list.
    /// </summary>
    private vHome parentForm;
    private Controls controls;
    /// <summary>
    /// Sort state for the account list. event_listView_ColumnClick changes its column and order and
    /// then calls ListView.Sort.
    /// </summary>
    private ListViewColumnSorter lvwColumnSorter;
    /// <summary>
    /// Vertical offset in pixels of the frame, the background panel and the overlay panel below the
    /// header.
    /// </summary>
    private const int frameTop = 113;
    /// <summary>
    /// Width of the centered content frame. The list width, the column widths, the scroll bar cover
    /// and the overlay buttons are all derived from it.
    /// </summary>
    private const int frameWidth = 1080;
    /// <summary>
    /// Starting height of the frame and of the overlay panel. With barHeight it gives the list
    /// heights used by CreateNewAccountCG.
    /// </summary>
    private const int frameHeight = 737;
    /// <summary>
    /// Height of each rounded input bar and of the toolbar row. It is used for vertical centering:
    /// (60 - 32) / 2 = 14 places a 32-pixel button at top 14.
    /// </summary>
    private const int barHeight = 60;
    /// <summary>
    /// Height of the create-account container. CreateNewAccountCG takes it off the list height
    /// while the container is open.
    /// </summary>
    private const int createNewAccountContainerHeight = 200;
    /// <summary>
    /// How long a finished percentage label stays visible before event_CheckEvery2Seconds_check
    /// clears it.
    /// </summary>
    private const int waitBeforHideIndicatorAgainInMilliseconds = 5000;
    /// <summary>
    /// Two-second timer that clears stale progress percentages.
    /// </summary>
    private System.Windows.Forms.Timer Timer;
    /// <summary>
    /// Half-second timer that refreshes the Running tasks column.
    /// </summary>
    private System.Windows.Forms.Timer QuickTimer;
    private IContainer components;

    private static readonly string Form_title = "Accounts - The more the merrier...";
    private static readonly string Placeholder_accountTitle = "Enter new account title...";
    private static readonly string Placeholder_logDestination = "Log directory";
    private static readonly string AccountIsActive = "Active";
    private static readonly string AccountISInactive = "Inactive";
    /// <summary>
    /// Filter button captions. Their order is also the StatusSelection value stored on each button
    /// (0, 1, 2), and UpdateAvailableAccounts uses the same indices when it appends counts.
    /// </summary>
    private static readonly string[] AccountFilterTitle = new string[] { "Active accounts", "Inactive accounts", "All accounts" };
    /// <summary>
    /// Column headers in subitem order. Index 0 is the item text (the account UUID) and index 1 the
    /// IdKey; both get width 0, so they are hidden but can still be read. Index 4 is the column the
    /// quick timer rewrites.
    /// </summary>
    private static readonly string[] AccountListHeader = new string[] { "AccountUuid", "IdKey", "Accounts", "Total tasks", "Running tasks", "Status" };
    private static readonly string SelectionPanel_titleAccountEditStuff = "Edit account title and task sorting mode";
    private static readonly string SelectionPanel_subTitleAccountEditStuff = "Configuration for account with uuid <uuid>";
    private static readonly string ButtonText_cancel = "Cancel";
    private static readonly string ButtonText_save = "Save";
    private static readonly string ButtonText_createAccount = "Create account";
    private static readonly string ToolTipText_createAccount = "Create account";
    private static readonly string ToolTipText_editAccount = "Edit account";
    private static readonly string ToolTipText_deactivateAccount = "Deactivate account";
    private static readonly string ToolTipText_deactivateAccounts = "Deactivate accounts";
    private static readonly string ToolTipText_reactivateAccount = "Reactivate account";
    private static readonly string ToolTipText_reactivateAccounts = "Reactivate accounts";
    private static readonly string ToolTipText_deleteAccount = "Delete account";
    private static readonly string ToolTipText_deleteAccounts = "Delete accounts";
    private static readonly string ToolTipText_importAccount = "Import account";
    private static readonly string ToolTipText_importAccounts = "Import accounts";
    private static readonly string ToolTipText_exportAccount = "Export account";
    private static readonly string ToolTipText_exportAccounts = "Export accounts";
    /// <summary>
    /// Cap on how many accounts are listed by name in confirmation and result dialogs. With 30
    /// selected, 25 bullet lines appear and then one "..." line.
    /// </summary>
    private static int MaxAmountVisibleItems = 25;
    private static readonly string MessageBox_instanceIsNotInDesignerMode = "This app instnace is not in designer mode, only one of multiple open app instances is in desginer mode";
    private static readonly string MessageBox_accountTitle = "Account title can't be empty";
    private static readonly string MessageBox_selectionNotAllowed = "Selection not allowed, this account is deactivated. Please reactivate account first to edit its tasks";
    private static readonly string MessageBox_selectSingleAccountFirst = "Please select a single account first to edit it";
    private static readonly string MessageBox_accountExportingError = "Account exporting error";
    private static readonly string MessageBox_accountExportingErrorText = "Export path not found";
    private static readonly string MessageBox_accountImportingError = "Account importing error";
    private static readonly string MessageBox_accountSelectionWarning = "Account selection warning";
    private static readonly string MessageBox_accountEditingWarning = "Account editing warning";
    private static readonly string MessageBox_accountCreationWarning = "Account creation warning";
    private static readonly string MessageBox_accountImportingExplorerTitle = "Import <appName> accounts";
    private static readonly string MessageBox_accountAddingLicenseMaxReached = "Account repositories licensed limit already reached";
    private static readonly string MessageBox_accountAddingLicenseMaxReachedText = "You have finally reached the licensed limit of available account repositories (<used>/<licensed>)";
    /// <summary>
    /// Message table indexed by position in the handlers: 0/1 are the singular/plural confirmation
    /// questions, 3 is an extra note, 4/5 are the singular/plural titles, 6 is the warning title,
    /// 8/9 report skipped accounts, 11 is a follow-up hint and 12 is the nothing-selected text. The
    /// other three tables below use the same layout.
    /// </summary>
    private static readonly string[] MessageBox_accountDeactivation = new string[] { "Do you want to deactivate <number> selected account:", "Do you want to deactivate <number> selected accounts:", null, "Tasks of deactivated accounts are prevented from running in all <appName> instances of current user", "Deactivate account...", "Deactivate accounts...", "Account deactivation warning", null, "The following <number> account was not changed, either the account is already inactive or the account has still running tasks:", "The following <number> accounta were not changed, either the accounts are already inactive or the accounts has still running tasks:", null, null, "Please select at least one account first", null };
    private static readonly string[] MessageBox_accountReactivation = new string[] { "Do you want to reactivate <number> selected account:", "Do you want to reactivate <number> selected accounts:", null, null, "Reactivate account...", "Reactivate accounts...", "Account reactivation warning", null, "The following <number> already active account was not changed:", "The following <number> already active accounts were not changed:", null, null, "Please select at least one account first", null };
    private static readonly string[] MessageBox_accountDeletion = new string[] { "Do you really want to delete <number> selected account:", "Do you really want to delete <number> selected accounts:", null, "Only already inactive accounts can be deleted", "Delete account...", "Delete accounts...", "Account deletion warning", null, "The following <number> active account was not deleted:", "The following <number> active accounts were not deleted:", null, "Please deactivate accounts first to delete them afterwards", "Please select at least one account first", null };
    private static readonly string[] MessageBox_accountExporting = new string[] { "Do you want to export <number> selected account:", "Do you want to export <number> selected accounts:", null, "Only active accounts can be exported", "Exporting account...", "Exporting accounts...", "Account exporting warning", null, "The following <number> inactive account was not exported:", "The following <number> inactive accounts were not exported:", null, "Please reactivate accounts first to export them", "Please select at least one account first", null };
    /// <summary>
    /// Row indices selected before the last reload. SaveSelection fills it and LoadAccountList
    /// re-selects those rows; it holds positions, not UUIDs.
    /// </summary>
    private static List<int> SelectedAccountItems = new List<int>();
    /// <summary>
    /// Running-task count per account UUID from the previous quick-timer tick. A cell is rewritten
    /// only when its count changed or its UUID is new.
    /// </summary>
    private static List<KeyValuePair<string, int>> RunnerCollectionLastUpdateState = new List<KeyValuePair<string, int>>();
    /// <summary>
    /// Filter used for the last load. SaveSelection compares it with the current Model toggles to
    /// decide whether the saved row indices still refer to the same list.
    /// </summary>
    private static StatusSelection AccountFilter = StatusSelection.Active;
    /// <summary>
    /// When true, the next SaveSelection discards the selection. The bulk workers set it because
    /// accounts move between lists and old row indices would point at other accounts.
    /// </summary>
    private static bool AccountListManipulation = false;
    /// <summary>
    /// Toolbar buttons, indicators, tooltips and the list are static fields, so every instance of
    /// this form shares them. The layout code configures and adds them once per Load.
    /// </summary>
    private static ScriptyButton buttonCreate = new ScriptyButton();
    private static ScriptyButton buttonEdit = new ScriptyButton();
    private static ScriptyButton buttonDeactivate = new ScriptyButton();
    private static ScriptyButton buttonReactivate = new ScriptyButton();
    private static ScriptyButton buttonDelete = new ScriptyButton();
    private static ScriptyButton buttonImport = new ScriptyButton();
    private static ScriptyButton buttonExport = new ScriptyButton();
    /// <summary>
    /// Percentage labels under the bulk-action buttons. Each holds an EP_IndicatorDone timestamp
    /// that the two-second timer uses to blank it.
    /// </summary>
    private static ScriptyLabel indicatorDeactivate = new ScriptyLabel();
    private static ScriptyLabel indicatorReactivate = new ScriptyLabel();
    private static ScriptyLabel indicatorDelete = new ScriptyLabel();
    private static ScriptyLabel indicatorImport = new ScriptyLabel();
    private static ScriptyLabel indicatorExport = new ScriptyLabel();
    private static ScriptyToolTip toolTipCreate = new ScriptyToolTip();
    private static ScriptyToolTip toolTipEdit = new ScriptyToolTip();
    private static ScriptyToolTip toolTipDeactivate = new ScriptyToolTip();
    private static ScriptyToolTip toolTipReactivate = new ScriptyToolTip();
    private static ScriptyToolTip toolTipDelete = new ScriptyToolTip();
    private static ScriptyToolTip toolTipImport = new ScriptyToolTip();
    private static ScriptyToolTip toolTipExport = new ScriptyToolTip();
    /// <summary>
    /// Account list. Every handler reads an item's Text as the account UUID, and the rows come from
    /// LoadAccountList.
    /// </summary>
    private static ListView listViewAccounts = new ListView();
    /// <summary>
    /// Class logger tagged with a ScriptyLogFile property that holds the default log directory
    /// joined with the default log file name.
    /// </summary>
    private static NLog.Logger logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", System.IO.Path.Combine(Scripty.Service.Model.DefaultAppDirectories(AppDirectories.Log), Scripty.Service.Model.GetDefaultLogFileName()));

    #endregion

    public vAccounts(vHome Parent)
    {
      // Loads the NLog configuration from log.config in the app's config directory. The true
      // argument marks the file as optional.
      LogManager.Setup().LoadConfigurationFromFile(System.IO.Path.Combine(Scripty.Service.Model.DefaultAppDirectories(AppDirectories.Config), "log.config"), true);
      backgroundWorkerImportAccounts = new BackgroundWorker();
      backgroundWorkerExportAccounts = new BackgroundWorker();
      backgroundWorkerDisableAccounts = new BackgroundWorker();
      backgroundWorkerReactivateAccounts = new BackgroundWorker();
      backgroundWorkerDeleteAccounts = new BackgroundWorker();
      // Paired with ResumeLayout(false) at the end of Layout_vAccounts_Control_Form, so the form
      // properties set in between trigger no layout passes.
      SuspendLayout();
      // Called before any layout code reads Style's color strings through ColorTranslator.
      Style.Colors();
      // Helper that supplies the owner-draw handlers attached to the list in
      // Layout_vAccounts_selectAccount.
      controls = new Controls();
      // Sets only the form-level properties and hooks Load and Resize. The child controls are
      // built later in event_vAccounts_Load.
      Layout_vAccounts_Control_Form();
      backgroundWorkerImportAccounts.DoWork += backgroundWorkerImportAccounts_DoWork;
      backgroundWorkerExportAccounts.DoWork += backgroundWorkerExportAccounts_DoWork;
      backgroundWorkerDisableAccounts.DoWork += backgroundWorkerDisableAccounts_DoWork;
      backgroundWorkerReactivateAccounts.DoWork += backgroundWorkerReactivateAccounts_DoWork;
      backgroundWorkerDeleteAccounts.DoWork += backgroundWorkerDeleteAccounts_DoWork;
      parentForm = Parent;
      // Both timers start here, before Load. Until the list is filled, the quick timer's loop over
      // list items does nothing.
      StartIndicatorCheck();
      StartRunningTasksUpdater();
    }

    #region Methods

    /// <summary>
    /// Reloads the list from the model each time the view is opened, so changes made elsewhere
    /// appear.
    /// </summary>
    public void OpenViewEvent()
    {
      UpdateAccountList();
    }
    public void VisibleViewEvent()
    {
    }
    /// <summary>
    /// Leaving the view hides the edit overlay and stores the first selected active account as the
    /// default for other views.
    /// </summary>
    public void CloseViewEvent()
    {
      SelectionPanel(false, null, AppAction.None);
      SetDefaultAccountToSelectedOne();
    }
    /// <summary>
    /// Fits the list width to whether a vertical scroll bar is needed. Rows are treated as 36
    /// pixels plus one header row and 15 pixels of slack. With a height of 623, 16 items need 17 *
    /// 36 + 15 = 627, which is more than 623, so the list is one scroll-bar width wider. 15 items
    /// need 591, so it keeps two scroll-bar widths of margin.
    /// </summary>
    private void ListViewHideHorizontalScrollBar()
    {
      ListView listView = listViewAccounts;
      if (listView.Height < (listView.Items.Count + 1) * 36 + 15)
      {
        listView.Width = frameWidth - SystemInformation.VerticalScrollBarWidth;
      }
      else
      {
        listView.Width = frameWidth - SystemInformation.VerticalScrollBarWidth * 2;
      }
    }
    /// <summary>
    /// Only the first selected item counts, and only if it is an active account, so inactive
    /// selections never become the default.
    /// </summary>
    private void SetDefaultAccountToSelectedOne()
    {
      if (listViewAccounts.SelectedItems.Count > 0 && Scripty.Service.Model.Accounts.Exists(listViewAccounts.SelectedItems[0].Text, StatusSelection.Active))
      {
        Scripty.Service.Model.Accounts.SetDefaultUuid(listViewAccounts.SelectedItems[0].Text);
      }
    }
    /// <summary>
    /// Must run before LoadAccountList clears the items. It saves the selected row indices only
    /// when the current Model toggles still match AccountFilter and no bulk action has flagged the
    /// list as changed. Otherwise the saved list stays empty and LoadAccountList selects the
    /// default account.
    /// </summary>
    private void SaveSelection()
    {
      ListView.ListViewItemCollection AccountItems = listViewAccounts.Items;
      SelectedAccountItems.Clear();
      bool filterChanged = true;
      // Each case checks whether the toggle pair still encodes the last filter: Active is (true,
      // false), Inactive (false, true), All (true, true) and Deleted (false, false).
      switch (AccountFilter)
      {
        case StatusSelection.Active:
          if (Scripty.Service.Model.Accounts.ToggleActive() && !Scripty.Service.Model.Accounts.ToggleInactive())
          {
            filterChanged = false;
          }
          break;
        case StatusSelection.Inactive:
          if (!Scripty.Service.Model.Accounts.ToggleActive() && Scripty.Service.Model.Accounts.ToggleInactive())
          {
            filterChanged = false;
          }
          break;
        case StatusSelection.All:
          if (Scripty.Service.Model.Accounts.ToggleActive() && Scripty.Service.Model.Accounts.ToggleInactive())
          {
            filterChanged = false;
          }
          break;
        case StatusSelection.Deleted:
          if (!Scripty.Service.Model.Accounts.ToggleActive() && !Scripty.Service.Model.Accounts.ToggleInactive())
          {
            filterChanged = false;
          }
          break;
      }
      if (filterChanged == false && AccountListManipulation == false)
      {
        foreach (ListViewItem AccountItem in AccountItems)
        {
          if (AccountItem.Selected)
          {
            SelectedAccountItems.Add(AccountItem.Index);
          }
        }
      }
      // The manipulation flag is reset here whatever the outcome, so each worker's request to drop
      // the selection affects only one reload.
      AccountListManipulationSwitch(false);
    }
    /// <summary>
    /// Shows or hides the overlay and stores the action and UUID on the panel's EP properties.
    /// event_selectionPanelCreate_Click and event_selectionPanelEditStuff_main read them back. Only
    /// AccountEditStuff rebuilds the Save/Cancel buttons and fills the title texts, so hiding with
    /// AppAction.None leaves the old texts in place.
    /// </summary>
    private void SelectionPanel(bool Visibility, string? AccountUuid, AppAction AppAction)
    {
      var selectionPanel = (ScriptyRoundCornerPanelTop)Controls.Find("pnl_vAccounts_selectionPanel", true)[0];
      selectionPanel.Visible = Visibility;
      // BringToFront is needed because the overlay is added after the frame and would otherwise
      // sit behind it.
      selectionPanel.BringToFront();
      selectionPanel.EP_TaskSelectionType = AppAction;
      selectionPanel.EP_AccountUuid = AccountUuid;
      if (AppAction == AppAction.AccountEditStuff)
      {
        Layout_vAccounts_button_selectionPanel_ok(ButtonText_save);
        Layout_vAccounts_button_selectionPanel_cancel(ButtonText_cancel);
        ((Label)Controls.Find("lab_vAccounts_seletionPanel_title", true)[0]).Text = SelectionPanel_titleAccountEditStuff;
        ((Label)Controls.Find("lab_vAccounts_seletionPanel_subTitle", true)[0]).Text = SelectionPanel_subTitleAccountEditStuff.Replace("<uuid>", AccountUuid);
        ((TextBox)Controls.Find("txt_vAccounts_selectionPanel_title", true)[0]).Visible = true;
      }
    }
    /// <summary>
    /// Looks the account up with StatusSelection.All so inactive accounts can be edited too. A null
    /// or empty title shows the placeholder text instead.
    /// </summary>
    private void LoadAccountTitle(string AccountUuid)
    {
      string AccountTitle = Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).Title;
      var titleTextBox = (TextBox)Controls.Find("txt_vAccounts_selectionPanel_title", true)[0];
      if (AccountTitle == null || AccountTitle.Length == 0)
      {
        titleTextBox.Text = Placeholder_accountTitle;
      }
      else
      {
        titleTextBox.Text = AccountTitle;
        titleTextBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      }
    }
    /// <summary>
    /// Turns the stored sorting string back into a combo index. An empty value selects the first
    /// item; otherwise the enum value from GetChildSortingFromString is used as the position. This
    /// relies on the combo items having been added in enum order in
    /// Layout_vAccounts_selectionPanel.
    /// </summary>
    private void SetSortingType(string AccountUuid)
    {
      string AccountChildSorting = Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).ChildSorting;
      var sortingTypeComboBox = (ComboBox)Controls.Find("cmb_vAccounts_sortingType", true)[0];
      if (AccountChildSorting == null || AccountChildSorting.Length == 0)
      {
        sortingTypeComboBox.SelectedIndex = 0;
      }
      else
      {
        sortingTypeComboBox.SelectedIndex = (int)Scripty.Service.Model.GetChildSortingFromString(AccountChildSorting);
      }
    }
    /// <summary>
    /// Shows the account's IdKey in the read-only hash field; the lookup with All also covers
    /// inactive accounts.
    /// </summary>
    private void LoadAccountIdKey(string AccountUuid)
    {
      ((TextBox)Controls.Find("txt_vAccounts_selectionPanel_hash", true)[0]).Text = Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).IdKey;
    }
    private void LoadAccountUuid(string AccountUuid)
    {
      ((TextBox)Controls.Find("txt_vAccounts_selectionPanel_uuid", true)[0]).Text = AccountUuid;
    }
    /// <summary>
    /// Callers pass true, and SaveSelection passes false once it has used the flag. The default
    /// argument means a bare call sets it.
    /// </summary>
    private void AccountListManipulationSwitch(bool Bool = true)
    {
      AccountListManipulation = Bool;
    }
    /// <summary>
    /// Clears the list and adds one row per account for each requested status in turn, in ranking
    /// order, so in the All view active rows come before inactive ones. Because the row counter
    /// runs across both passes, it equals the row index; the default account's index and the saved
    /// selection indices refer to the same numbering.
    /// </summary>
    private bool LoadAccountList(ListView ListView, StatusSelection[] AccountStatus)
    {
      int accountNumber = 0;
      int defaultAccountIndex = 0;
      ListView.Items.Clear();
      foreach (StatusSelection Status in AccountStatus)
      {
        foreach (Scripty.Service.Model.Accounts Account in Scripty.Service.Model.Accounts.All(Status, SortingType.Ranking))
        {
          // Display rank, one-based and zero-padded to three digits: the fifth account is shown as
          // "005" in front of its path.
          int position = accountNumber + 1;
          if (Status == StatusSelection.Active)
          {
            ListViewItem AccountItem = new ListViewItem(Account.Uuid);
            AccountItem.SubItems.Add(Account.IdKey);
            AccountItem.SubItems.Add(position.ToString("D3") + "   " + Scripty.Service.Model.CreatePath(Account.Uuid, null, StatusSelection.Active, null, false, true, true, ""));
            // The Total tasks column counts child tasks of the same status as the account itself.
            AccountItem.SubItems.Add(Scripty.Service.Model.Accounts.Children(Account.Uuid, StatusSelection.Active).Count.ToString());
            AccountItem.SubItems.Add(Scripty.Service.Runner.CountRunningTasks(Account.Uuid).ToString());
            AccountItem.SubItems.Add(AccountIsActive);
            ListView.Items.Add(AccountItem);
          }
          if (Status == StatusSelection.Inactive)
          {
            ListViewItem AccountItem = new ListViewItem(Account.Uuid);
            AccountItem.SubItems.Add(Account.IdKey);
            AccountItem.SubItems.Add(position.ToString("D3") + "   " + Scripty.Service.Model.CreatePath(Account.Uuid, null, StatusSelection.Inactive, null, false, true, true, ""));
            AccountItem.SubItems.Add(Scripty.Service.Model.Accounts.Children(Account.Uuid, StatusSelection.Inactive).Count.ToString());
            AccountItem.SubItems.Add(Scripty.Service.Runner.CountRunningTasks(Account.Uuid).ToString());
            AccountItem.SubItems.Add(AccountISInactive);
            ListView.Items.Add(AccountItem);
          }
          // Remembers the default account's row. If the default UUID matches no row, the index
          // stays 0 and the first row is selected.
          if (Account.Uuid == Scripty.Service.Model.Accounts.DefaultUuid())
          {
            defaultAccountIndex = accountNumber;
          }
          accountNumber++;
        }
      }
      // Re-selects saved rows that still exist. An index equal to or above the new row count is
      // skipped, for example saved row 7 when only 5 accounts remain.
      for (int selectedIndex = 0; selectedIndex < SelectedAccountItems.Count; selectedIndex++)
      {
        if (accountNumber > SelectedAccountItems[selectedIndex])
        {
          ListView.Items[SelectedAccountItems[selectedIndex]].Selected = true;
        }
      }
      // With no saved selection and at least one row, the default account's row is selected.
      if (SelectedAccountItems.Count == 0 && accountNumber > 0)
      {
        ListView.Items[defaultAccountIndex].Selected = true;
      }
      // Signals the parent form after every fill; the method returns true in all cases.
      parentForm.OpenSwitchLoadCurtain = true;
      return true;
    }
    /// <summary>
    /// Every 2000 ms the check clears indicators older than 5000 ms, so a percentage disappears
    /// between 5 and 7 seconds after its action finishes.
    /// </summary>
    private void StartIndicatorCheck()
    {
      Timer = new System.Windows.Forms.Timer();
      Timer.Interval = 2000;
      Timer.Tick += event_CheckEvery2Seconds_check;
      Timer.Start();
    }
    /// <summary>
    /// Despite the handler's name, the interval is 500 ms, so the running-task column is refreshed
    /// twice a second.
    /// </summary>
    private void StartRunningTasksUpdater()
    {
      QuickTimer = new System.Windows.Forms.Timer();
      QuickTimer.Interval = 500;
      QuickTimer.Tick += event_CheckEverySecond_check;
      QuickTimer.Start();
    }
    /// <summary>
    /// While Working is true the button shows its waiting image and is disabled, which blocks a
    /// second start from the UI. On completion the normal image comes back, and for the five
    /// bulk-action buttons the matching indicator gets a done timestamp so the two-second timer can
    /// clear it later.
    /// </summary>
    private void ButtonBackgroundWorkingIndicator(bool Working, string ButtonName, Image? ButtonImage = null, Image? ButtonImageWaiting = null)
    {
      // Does nothing when no control has this name, so it is a no-op before the toolbar exists.
      if (Controls.Find(ButtonName, true).Length > 0)
      {
        var button = (ScriptyButton)Controls.Find(ButtonName, true)[0];
        if (Working)
        {
          button.BackgroundImage = ButtonImageWaiting;
          button.Enabled = false;
        }
        else
        {
          button.BackgroundImage = ButtonImage;
          button.Enabled = true;
          switch (ButtonName)
          {
            case "btn_vAccount_disable":
              indicatorDeactivate.EP_IndicatorDone = DateTime.Now;
              break;
            case "btn_vAccount_reactivate":
              indicatorReactivate.EP_IndicatorDone = DateTime.Now;
              break;
            case "btn_vAccount_delete":
              indicatorDelete.EP_IndicatorDone = DateTime.Now;
              break;
            case "btn_vAccount_import":
              indicatorImport.EP_IndicatorDone = DateTime.Now;
              break;
            case "btn_vAccount_export":
              indicatorExport.EP_IndicatorDone = DateTime.Now;
              break;
          }
        }
      }
    }
    private void PercentageIndicator(int ToDo, int Done, string LabelName)
    {
      string color = Style.mainTextDisabledColor;
      int percentage = (int)Math.Round(100d / ToDo * Done, MidpointRounding.AwayFromZero);
      if (ToDo == Done)
      {
        percentage = 100;
        color = Style.mainTextColor;
      }
      if (Controls.Find(LabelName, true).Length > 0)
      {
        var label = (Label)Controls.Find(LabelName, true)[0];
        label.Text = " " + percentage.ToString() + "%";
        label.ForeColor = ColorTranslator.FromHtml(color);
      }
    }
    /// <summary>
    /// Highlights the filter button whose EP_Status matches and writes the matching pair of toggles
    /// into Model.Accounts. Those toggles decide what UpdateAccountList loads next. A status other
    /// than the three listed changes only the button colors.
    /// </summary>
    private void AccountListFilter(StatusSelection Status = StatusSelection.Active)
    {
      foreach (Control filterControl in Controls.Find("btn_vAccounts_filter", true))
      {
        var filterButton = (ScriptyButton)filterControl;
        filterButton.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        if (filterButton.EP_Status == Status)
        {
          filterButton.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
        }
      }
      switch (Status)
      {
        case StatusSelection.Active:
          Scripty.Service.Model.Accounts.SetToggleActive(true);
          Scripty.Service.Model.Accounts.SetToggleInactive(false);
          break;
        case StatusSelection.Inactive:
          Scripty.Service.Model.Accounts.SetToggleActive(false);
          Scripty.Service.Model.Accounts.SetToggleInactive(true);
          break;
        case StatusSelection.All:
          Scripty.Service.Model.Accounts.SetToggleActive(true);
          Scripty.Service.Model.Accounts.SetToggleInactive(true);
          break;
      }
    }
    /// <summary>
    /// Collapses the create container, then reopens it without a Cancel button when there are no
    /// accounts at all, so an empty store opens straight into account creation. It then saves the
    /// selection, refreshes the filter counts, and loads the list that the Model toggles call for.
    /// The return value becomes AccountFilter; when neither toggle is set it is Deleted and no list
    /// is loaded.
    /// </summary>
    private StatusSelection UpdateAccountList()
    {
      CreateNewAccountCG(false, true);
      if (Scripty.Service.Model.Accounts.All(StatusSelection.Active, SortingType.Default).Count + Scripty.Service.Model.Accounts.All(StatusSelection.Inactive, SortingType.Default).Count == 0)
      {
        listViewAccounts.Visible = false;
        CreateNewAccountCG(true, false);
      }
      else
      {
        listViewAccounts.Visible = true;
      }
      SaveSelection();
      UpdateAvailableAccounts();
      if (Scripty.Service.Model.Accounts.ToggleActive() && Scripty.Service.Model.Accounts.ToggleInactive())
      {
        LoadAccountList(listViewAccounts, new StatusSelection[] { StatusSelection.Active, StatusSelection.Inactive });
        AccountFilter = StatusSelection.All;
        return AccountFilter;
      }
      if (Scripty.Service.Model.Accounts.ToggleActive() && !Scripty.Service.Model.Accounts.ToggleInactive())
      {
        LoadAccountList(listViewAccounts, new StatusSelection[] { StatusSelection.Active });
        AccountFilter = StatusSelection.Active;
        return AccountFilter;
      }
      if (!Scripty.Service.Model.Accounts.ToggleActive() && Scripty.Service.Model.Accounts.ToggleInactive())
      {
        LoadAccountList(listViewAccounts, new StatusSelection[] { StatusSelection.Inactive });
        AccountFilter = StatusSelection.Inactive;
        return AccountFilter;
      }
      AccountFilter = StatusSelection.Deleted;
      return AccountFilter;
    }
    /// <summary>
    /// Appends counts to the filter captions, for example "Active accounts (4)". Index 2 shows the
    /// sum of the first two, so with 4 active and 2 inactive it reads "All accounts (6)". It relies
    /// on Find returning the buttons in the order they were added, which matches
    /// AccountFilterTitle.
    /// </summary>
    private void UpdateAvailableAccounts()
    {
      Control[] filterButtons = Controls.Find("btn_vAccounts_filter", true);
      if (filterButtons.Length > 0)
      {
        int totalAccounts = 0;
        for (int filterIndex = 0; filterIndex < filterButtons.Length; filterIndex++)
        {
          int amountAccounts = Scripty.Service.Model.Accounts.All((StatusSelection)filterIndex, SortingType.Default).Count;
          if (filterIndex == 2)
          {
            amountAccounts = totalAccounts;
          }
          else
          {
            totalAccounts += amountAccounts;
          }
          filterButtons[filterIndex].Text = AccountFilterTitle[filterIndex] + " (" + amountAccounts.ToString() + ")";
        }
      }
    }
    /// <summary>
    /// Switches between list-only mode and create mode. Opening moves the list to top 314, which is
    /// 96 + 200 + 18, just below the 200-pixel container at 96. With a 737-pixel frame, its height
    /// becomes 737 - 200 - 60 - 72 = 405. Closing puts it back at 96 with 737 - 60 - 54 = 623, the
    /// same size the layout code gives it.
    /// </summary>
    private void CreateNewAccountCG(bool Open = true, bool Cancel = true)
    {
      var frame = (Panel)Controls.Find("pnl_vAccounts_frame", true)[0];
      var containerCreateNew = (Panel)Controls.Find("pnl_vAccounts_containerCreateNew", true)[0];
      if (Open)
      {
        listViewAccounts.Top = 314;
        listViewAccounts.Height = frame.Height - createNewAccountContainerHeight - barHeight - 72;
        containerCreateNew.Visible = true;
        var titleInput = (TextBox)Controls.Find("txt_vAccounts_createAccount_titleInput", true)[0];
        titleInput.Select();
        // Places the caret at the start while the placeholder is shown, or after the existing text
        // otherwise, and selects nothing.
        if (titleInput.Text == Placeholder_accountTitle)
        {
          titleInput.SelectionStart = 0;
        }
        else
        {
          titleInput.SelectionStart = titleInput.Text.Length;
        }
        titleInput.SelectionLength = 0;
        // The Cancel button's visibility is only changed when the list has rows. With an empty
        // list its earlier state is left as it was.
        if (listViewAccounts.Items.Count > 0)
        {
          Controls.Find("btn_vAccounts_newAccount_cancel", true)[0].Visible = Cancel;
        }
      }
      else
      {
        listViewAccounts.Top = 96;
        listViewAccounts.Height = frame.Height - barHeight - 54;
        containerCreateNew.Visible = false;
        listViewAccounts.Focus();
      }
    }
    /// <summary>
    /// Brings the last row into view. Used after creating an account, which is added last in
    /// ranking order according to the flow in event_newAccountEnter_main.
    /// </summary>
    private void ScrollAccountListToBottom()
    {
      if (listViewAccounts.Items.Count > 0)
      {
        listViewAccounts.Items[listViewAccounts.Items.Count - 1].EnsureVisible();
      }
    }
    /// <summary>
    /// Puts back the dimmed placeholder text so the next account starts from an empty-looking
    /// input.
    /// </summary>
    private void ResetInputCreateAccount()
    {
      var titleInput = (TextBox)Controls.Find("txt_vAccounts_createAccount_titleInput", true)[0];
      titleInput.Text = Placeholder_accountTitle;
      titleInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
    }

    #region Layout
    /// <summary>
    /// Form setup only: DPI scaling at a base of 100, a 1404 x 850 client area, no border and
    /// double buffering. The rest of the layout is built in event_vAccounts_Load.
    /// </summary>
    private void Layout_vAccounts_Control_Form()
    {
      AutoScaleMode = AutoScaleMode.Dpi;
      AutoScaleDimensions = new SizeF(100F, 100F);
      BackColor = ColorTranslator.FromHtml(Style.mainColor);
      ClientSize = new Size(1404, 850);
      Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
      FormBorderStyle = FormBorderStyle.None;
      Margin = new Padding(0);
      Name = "vAccounts";
      Text = "vAccounts";
      Load += event_vAccounts_Load;
      Resize += event_vAccounts_Resize;
      DoubleBuffered = true;
      ResumeLayout(false);
    }
    /// <summary>
    /// Rounded panel behind the frame, as wide as the form, starting at frameTop and 15 pixels
    /// taller than the form, so it runs past the bottom edge. It is added last in
    /// event_vAccounts_Load, which places it behind the controls added before it.
    /// </summary>
    private void Layout_vAccounts_background()
    {
      ScriptyRoundCornerPanel background = new ScriptyRoundCornerPanel();
      background.Left = 0;
      background.Top = frameTop;
      background.CornerRadius = 15;
      background.Width = Width;
      background.Height = Height + 15;
      background.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      background.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      background.Name = "pnl_vAccounts_background";
      Controls.Add(background);
    }
    /// <summary>
    /// Header with the page title and a clickable label showing the log directory. Clicking the
    /// label opens that directory through event_selectLogDestination_Click.
    /// </summary>
    private void Layout_vAccounts_header()
    {
      Label headerTitle = new Label();
      headerTitle.Top = 15;
      headerTitle.Left = 35;
      headerTitle.Height = 52;
      headerTitle.Width = 1334;
      headerTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      headerTitle.Font = new Font("Segoe UI", 36F, FontStyle.Regular, GraphicsUnit.Pixel);
      headerTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      headerTitle.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      headerTitle.AutoEllipsis = true;
      headerTitle.Text = Form_title;
      Controls.Add(headerTitle);

      Label logDestination = new Label();
      // Top is computed while the label still has its default height, because Height is only set
      // to 24 a few lines later.
      logDestination.Top = headerTitle.Top + 30 + logDestination.Height;
      logDestination.Left = headerTitle.Left + 5;
      logDestination.AutoSize = true;
      logDestination.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
      logDestination.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      logDestination.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      logDestination.Height = 24;
      logDestination.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      logDestination.AutoEllipsis = true;
      logDestination.Name = "lab_vAccounts_selectLogDestination";
      // The "Log directory: " prefix written here is the same one event_selectLogDestination_Click
      // strips off to get the path back.
      logDestination.Text = Placeholder_logDestination + ": " + Scripty.Service.Model.DefaultAppDirectories(AppDirectories.Log);
      logDestination.Cursor = Cursors.Hand;
      logDestination.Click += event_selectLogDestination_Click;
      Controls.Add(logDestination);
    }
    /// <summary>
    /// Centers the 1080-pixel frame horizontally: on a 1404-pixel form it starts at 702 - 540 =
    /// 162. event_vAccounts_Resize recomputes Left, and the top and bottom anchors let its height
    /// follow the form.
    /// </summary>
    private void Layout_vAccounts_frame()
    {
      Panel frame = new Panel();
      frame.Left = Width / 2 - frameWidth / 2;
      frame.Top = frameTop;
      frame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      frame.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      frame.Size = new Size(frameWidth, frameHeight);
      frame.Name = "pnl_vAccounts_frame";
      Controls.Add(frame);
    }
    /// <summary>
    /// Builds the toolbar row and the account list inside the frame. Button positions are measured
    /// from the right edge of the 1044-pixel bar: each button sits 52 pixels (32 size + 20 spacing)
    /// left of the previous one, starting at 1044 - 32 - 18 = 994 for Export. Each indicator is 42
    /// pixels wide and is moved 5 pixels left of its button so it is centered below it.
    /// </summary>
    private void Layout_vAccounts_selectAccount()
    {
      int buttonSize = 32;
      int buttonSpacing = 20;
      int indicatorSpacing = 2;
      int indicatorWidth = 42;
      int indicatorHeight = 26;
      var frame = (Panel)Controls.Find("pnl_vAccounts_frame", true)[0];

      Panel selectAccountBar = new Panel();
      selectAccountBar.Left = 18;
      selectAccountBar.Top = 18;
      selectAccountBar.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      selectAccountBar.Size = new Size(1044, 75);
      selectAccountBar.Name = "pnl_vAccounts_selectAccountBar";
      frame.Controls.Add(selectAccountBar);

      // Filter buttons
      int filterButtonLeft = 0;
      int filterButtonExtraWidth = 50;
      // Filter buttons are laid out left to right. Each one sizes itself to its text, is then
      // widened by 50 pixels, and the next one starts where it ends.
      for (int filterIndex = 0; filterIndex < AccountFilterTitle.Length; filterIndex++)
      {
        ScriptyButton filterButton = new ScriptyButton();
        filterButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        filterButton.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
        filterButton.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
        filterButton.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor);
        filterButton.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
        filterButton.FlatStyle = FlatStyle.Flat;
        filterButton.FlatAppearance.BorderSize = 0;
        filterButton.AutoSize = true;
        filterButton.Height = 42;
        filterButton.Top = 9;
        // The loop index doubles as the filter status, so the button order must match the
        // StatusSelection values used by AccountListFilter.
        filterButton.EP_Status = (StatusSelection)filterIndex;
        filterButton.Left = filterButtonLeft;
        filterButton.Text = AccountFilterTitle[filterIndex];
        filterButton.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
        filterButton.Padding = new Padding(8, 0, 8, 0);
        // All three filter buttons share this name on purpose: AccountListFilter and
        // UpdateAvailableAccounts find them as a group by it.
        filterButton.Name = "btn_vAccounts_filter";
        filterButton.Click += event_selectAccountListFilter_Click;
        selectAccountBar.Controls.Add(filterButton);
        filterButton.Width = filterButton.Width + filterButtonExtraWidth;
        filterButtonLeft += filterButton.Width;
      }

      // Export
      buttonExport.Top = (barHeight - buttonSize) / 2;
      buttonExport.Left = 1044 - buttonSize - 18;
      buttonExport.Size = new Size(buttonSize, buttonSize);
      buttonExport.FlatStyle = FlatStyle.Flat;
      buttonExport.FlatAppearance.BorderSize = 0;
      buttonExport.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonExport.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonExport.Anchor = AnchorStyles.Right;
      buttonExport.ForeColor = Color.White;
      buttonExport.Cursor = Cursors.Hand;
      buttonExport.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonExport.Click += event_exportAccount_Click;
      buttonExport.BackgroundImage = vHome.SvgExportItem;
      buttonExport.BackgroundImageLayout = ImageLayout.Zoom;
      // Button and indicator names are the keys used by ButtonBackgroundWorkingIndicator,
      // PercentageIndicator and the workers, so renaming one breaks the progress display.
      buttonExport.Name = "btn_vAccount_export";
      selectAccountBar.Controls.Add(buttonExport);
      // Indicator top is 14 + 32 + 2 = 48, directly under the button.
      indicatorExport.Top = (barHeight - buttonSize) / 2 + buttonSize + indicatorSpacing;
      indicatorExport.Left = 1044 - (indicatorWidth - buttonSize) / 2 - buttonSize - 18;
      indicatorExport.Size = new Size(indicatorWidth, indicatorHeight);
      indicatorExport.Anchor = AnchorStyles.Right;
      indicatorExport.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
      indicatorExport.TextAlign = ContentAlignment.MiddleCenter;
      indicatorExport.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      indicatorExport.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      indicatorExport.Name = "lab_vAccount_exportIndicator";
      indicatorExport.Text = "";
      selectAccountBar.Controls.Add(indicatorExport);
      toolTipExport.SetToolTip(buttonExport, ToolTipText_exportAccount);

      // Import
      buttonImport.Top = (barHeight - buttonSize) / 2;
      buttonImport.Left = 1044 - buttonSize * 2 - buttonSpacing - 18;
      buttonImport.Size = new Size(buttonSize, buttonSize);
      buttonImport.FlatStyle = FlatStyle.Flat;
      buttonImport.FlatAppearance.BorderSize = 0;
      buttonImport.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonImport.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonImport.Anchor = AnchorStyles.Right;
      buttonImport.ForeColor = Color.White;
      buttonImport.Cursor = Cursors.Hand;
      buttonImport.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonImport.Click += event_importAccount_Click;
      buttonImport.BackgroundImage = vHome.SvgImportItem;
      buttonImport.BackgroundImageLayout = ImageLayout.Zoom;
      buttonImport.Name = "btn_vAccount_import";
      selectAccountBar.Controls.Add(buttonImport);
      indicatorImport.Top = (barHeight - buttonSize) / 2 + buttonSize + indicatorSpacing;
      indicatorImport.Left = 1044 - (indicatorWidth - buttonSize) / 2 - buttonSize * 2 - buttonSpacing - 18;
      indicatorImport.Size = new Size(indicatorWidth, indicatorHeight);
      indicatorImport.Anchor = AnchorStyles.Right;
      indicatorImport.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
      indicatorImport.TextAlign = ContentAlignment.MiddleCenter;
      indicatorImport.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      indicatorImport.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      indicatorImport.Name = "lab_vAccount_importIndicator";
      indicatorImport.Text = "";
      selectAccountBar.Controls.Add(indicatorImport);
      toolTipImport.SetToolTip(buttonImport, ToolTipText_importAccounts);

      // Delete
      buttonDelete.Top = (barHeight - buttonSize) / 2;
      buttonDelete.Left = 1044 - buttonSize * 3 - buttonSpacing * 2 - 18;
      buttonDelete.Size = new Size(buttonSize, buttonSize);
      buttonDelete.FlatStyle = FlatStyle.Flat;
      buttonDelete.FlatAppearance.BorderSize = 0;
      buttonDelete.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDelete.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDelete.Anchor = AnchorStyles.Right;
      buttonDelete.ForeColor = Color.White;
      buttonDelete.Cursor = Cursors.Hand;
      buttonDelete.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDelete.Click += event_deleteAccount_Click;
      buttonDelete.BackgroundImage = vHome.SvgDeleteItem;
      buttonDelete.BackgroundImageLayout = ImageLayout.Zoom;
      buttonDelete.Name = "btn_vAccount_delete";
      selectAccountBar.Controls.Add(buttonDelete);
      indicatorDelete.Top = (barHeight - buttonSize) / 2 + buttonSize + indicatorSpacing;
      indicatorDelete.Left = 1044 - (indicatorWidth - buttonSize) / 2 - buttonSize * 3 - buttonSpacing * 2 - 18;
      indicatorDelete.Size = new Size(indicatorWidth, indicatorHeight);
      indicatorDelete.Anchor = AnchorStyles.Right;
      indicatorDelete.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
      indicatorDelete.TextAlign = ContentAlignment.MiddleCenter;
      indicatorDelete.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      indicatorDelete.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      indicatorDelete.Name = "lab_vAccount_deleteIndicator";
      indicatorDelete.Text = "";
      selectAccountBar.Controls.Add(indicatorDelete);
      toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteAccount);

      // Reactivate
      buttonReactivate.Top = (barHeight - buttonSize) / 2;
      buttonReactivate.Left = 1044 - buttonSize * 4 - buttonSpacing * 3 - 18;
      buttonReactivate.Size = new Size(buttonSize, buttonSize);
      buttonReactivate.FlatStyle = FlatStyle.Flat;
      buttonReactivate.FlatAppearance.BorderSize = 0;
      buttonReactivate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonReactivate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonReactivate.Anchor = AnchorStyles.Right;
      buttonReactivate.ForeColor = Color.White;
      buttonReactivate.Cursor = Cursors.Hand;
      buttonReactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonReactivate.Click += event_reactivateAccount_Click;
      buttonReactivate.BackgroundImage = vHome.SvgReactivateItem;
      buttonReactivate.BackgroundImageLayout = ImageLayout.Zoom;
      buttonReactivate.Name = "btn_vAccount_reactivate";
      selectAccountBar.Controls.Add(buttonReactivate);
      indicatorReactivate.Top = (barHeight - buttonSize) / 2 + buttonSize + indicatorSpacing;
      indicatorReactivate.Left = 1044 - (indicatorWidth - buttonSize) / 2 - buttonSize * 4 - buttonSpacing * 3 - 18;
      indicatorReactivate.Size = new Size(indicatorWidth, indicatorHeight);
      indicatorReactivate.Anchor = AnchorStyles.Right;
      indicatorReactivate.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
      indicatorReactivate.TextAlign = ContentAlignment.MiddleCenter;
      indicatorReactivate.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      indicatorReactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      indicatorReactivate.Name = "lab_vAccount_reactivateIndicator";
      indicatorReactivate.Text = "";
      selectAccountBar.Controls.Add(indicatorReactivate);
      toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateAccount);

      // Deactivate
      buttonDeactivate.Top = (barHeight - buttonSize) / 2;
      buttonDeactivate.Left = 1044 - buttonSize * 5 - buttonSpacing * 4 - 18;
      buttonDeactivate.Size = new Size(buttonSize, buttonSize);
      buttonDeactivate.FlatStyle = FlatStyle.Flat;
      buttonDeactivate.FlatAppearance.BorderSize = 0;
      buttonDeactivate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDeactivate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDeactivate.Anchor = AnchorStyles.Right;
      buttonDeactivate.ForeColor = Color.White;
      buttonDeactivate.Cursor = Cursors.Hand;
      buttonDeactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonDeactivate.Click += event_disableAccount_Click;
      buttonDeactivate.BackgroundImage = vHome.SvgDeactivateItem;
      buttonDeactivate.BackgroundImageLayout = ImageLayout.Zoom;
      buttonDeactivate.Name = "btn_vAccount_disable";
      selectAccountBar.Controls.Add(buttonDeactivate);
      indicatorDeactivate.Top = (barHeight - buttonSize) / 2 + buttonSize + indicatorSpacing;
      indicatorDeactivate.Left = 1044 - (indicatorWidth - buttonSize) / 2 - buttonSize * 5 - buttonSpacing * 4 - 18;
      indicatorDeactivate.Size = new Size(indicatorWidth, indicatorHeight);
      indicatorDeactivate.Anchor = AnchorStyles.Right;
      indicatorDeactivate.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
      indicatorDeactivate.TextAlign = ContentAlignment.MiddleCenter;
      indicatorDeactivate.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      indicatorDeactivate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      indicatorDeactivate.Name = "lab_vAccount_disableIndicator";
      indicatorDeactivate.Text = "";
      selectAccountBar.Controls.Add(indicatorDeactivate);
      toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateAccount);

      // Edit
      buttonEdit.Top = (barHeight - buttonSize) / 2;
      buttonEdit.Left = 1044 - buttonSize * 6 - buttonSpacing * 5 - 18;
      buttonEdit.Size = new Size(buttonSize, buttonSize);
      buttonEdit.FlatStyle = FlatStyle.Flat;
      buttonEdit.FlatAppearance.BorderSize = 0;
      buttonEdit.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonEdit.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonEdit.Anchor = AnchorStyles.Right;
      buttonEdit.ForeColor = Color.White;
      buttonEdit.Cursor = Cursors.Hand;
      buttonEdit.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonEdit.Click += event_accountEditStuff_Click;
      buttonEdit.BackgroundImage = vHome.SvgEditItem;
      buttonEdit.BackgroundImageLayout = ImageLayout.Zoom;
      // Edit and Create get no Name, so ButtonBackgroundWorkingIndicator never touches them.
      selectAccountBar.Controls.Add(buttonEdit);
      toolTipEdit.SetToolTip(buttonEdit, ToolTipText_editAccount);

      // Create
      buttonCreate.Top = (barHeight - buttonSize) / 2;
      buttonCreate.Left = 1044 - buttonSize * 7 - buttonSpacing * 6 - 18;
      buttonCreate.Size = new Size(buttonSize, buttonSize);
      buttonCreate.FlatStyle = FlatStyle.Flat;
      buttonCreate.FlatAppearance.BorderSize = 0;
      buttonCreate.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonCreate.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonCreate.Anchor = AnchorStyles.Right;
      buttonCreate.ForeColor = Color.White;
      buttonCreate.Cursor = Cursors.Hand;
      buttonCreate.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      buttonCreate.Click += event_createAccount_Click;
      buttonCreate.BackgroundImage = vHome.SvgAddNewItem;
      buttonCreate.BackgroundImageLayout = ImageLayout.Zoom;
      selectAccountBar.Controls.Add(buttonCreate);
      toolTipCreate.SetToolTip(buttonCreate, ToolTipText_createAccount);

      // Account list
      listViewAccounts.Left = SystemInformation.VerticalScrollBarWidth;
      listViewAccounts.Top = 96;
      // Starts with two scroll-bar widths taken off the frame width.
      // ListViewHideHorizontalScrollBar later switches between this and one scroll-bar width.
      listViewAccounts.Size = new Size(frameWidth - SystemInformation.VerticalScrollBarWidth * 2, 623);
      listViewAccounts.BorderStyle = BorderStyle.None;
      listViewAccounts.Cursor = Cursors.Hand;
      listViewAccounts.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      listViewAccounts.FullRowSelect = true;
      listViewAccounts.View = View.Details;
      listViewAccounts.MultiSelect = true;
      // Owner drawing hands the header, item and subitem painting to the Controls helper attached
      // below.
      listViewAccounts.OwnerDraw = true;
      listViewAccounts.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      listViewAccounts.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      listViewAccounts.Name = "lst_vAccounts_selectAccountList";
      listViewAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      listViewAccounts.DoubleClick += event_selectAccountListItem_DoubleClick;
      listViewAccounts.KeyDown += event_selectAccountListItem_KeyDown;
      listViewAccounts.DrawColumnHeader += controls.ListView_DrawHeader;
      listViewAccounts.DrawSubItem += controls.ListView_DrawSubItem;
      listViewAccounts.DrawItem += controls.ListView_DrawItem;
      listViewAccounts.ColumnClick += event_listView_ColumnClick;
      listViewAccounts.ItemSelectionChanged += event_listview_ItemSelectionChanged;
      frame.Controls.Add(listViewAccounts);
      // The UUID and IdKey columns get zero width. They keep those values in each row without
      // showing them, and the name column takes the rest of the width after three 150-pixel
      // columns.
      listViewAccounts.Columns.Add(AccountListHeader[0], 0);
      listViewAccounts.Columns.Add(AccountListHeader[1], 0);
      listViewAccounts.Columns.Add(AccountListHeader[2], frameWidth - SystemInformation.VerticalScrollBarWidth * 2 - 150 - 150 - 150);
      listViewAccounts.Columns.Add(AccountListHeader[3], 150);
      listViewAccounts.Columns.Add(AccountListHeader[4], 150);
      listViewAccounts.Columns.Add(AccountListHeader[5], 150);
      lvwColumnSorter = new ListViewColumnSorter();
      listViewAccounts.ListViewItemSorter = lvwColumnSorter;
      // 36 is the same per-row figure ListViewHideHorizontalScrollBar uses in its height check.
      Scripty.Dashboard.Controls.SetHeight(listViewAccounts, 36);

      // Cover of the horizontal scroll bar area
      Panel scrollBarCover = new Panel();
      // Narrow strip one pixel wider than a scroll bar, placed against the frame's right edge
      // above the list and brought to front, so whatever the list draws in that strip is covered.
      scrollBarCover.Left = frameWidth - (SystemInformation.VerticalScrollBarWidth + 1);
      scrollBarCover.Top = 96;
      scrollBarCover.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      scrollBarCover.Height = 641;
      scrollBarCover.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
      scrollBarCover.Width = SystemInformation.VerticalScrollBarWidth + 1;
      frame.Controls.Add(scrollBarCover);
      scrollBarCover.BringToFront();
    }
    /// <summary>
    /// Builds the overlay's Save button as a rounded panel with an icon and a label. Any earlier
    /// button with the same name is removed first, so SelectionPanel can call this each time it
    /// opens. Both the label and the icon handle clicks, because the panel itself has no click
    /// handler here.
    /// </summary>
    private void Layout_vAccounts_button_selectionPanel_ok(string Text = "")
    {
      string parentName = "pnl_vAccounts_seletionPanel_frame";
      string buttonName = "btn_vAccounts_selectionPanel_ok";
      Image buttonImage = vHome.SvgCreateEverthing;
      int cornerRadius = 25;
      int buttonHeight = 50;
      int padding = 20;
      int buttonLeft = 45;
      int iconSize = 24;
      int iconSpacing = 5;
      var parent = (Panel)Controls.Find(parentName, true)[0];
      if (Controls.Find(buttonName, true).Count() > 0)
      {
        parent.Controls.Remove(Controls.Find(buttonName, true)[0]);
      }
      ScriptyRoundCornerPanel button = new ScriptyRoundCornerPanel();
      // Bottom-anchored position computed from the form height at build time; on an 850-pixel-high
      // form it is 850 - 113 - 18 - 50 = 669.
      button.Top = Height - frameTop - 18 - buttonHeight;
      button.CornerRadius = cornerRadius;
      button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      button.Height = buttonHeight;
      button.Name = buttonName;
      button.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      button.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      parent.Controls.Add(button);

      Label buttonText = new Label();
      buttonText.Left = padding + iconSize + iconSpacing;
      buttonText.AutoSize = true;
      buttonText.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      buttonText.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonText.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      buttonText.Cursor = Cursors.Hand;
      buttonText.Text = Text;
      buttonText.Click += event_selectionPanelCreate_Click;
      button.Controls.Add(buttonText);

      PictureBox buttonIcon = new PictureBox();
      buttonIcon.Left = padding;
      buttonIcon.Top = (buttonHeight - iconSize) / 2;
      buttonIcon.Size = new Size(iconSize, iconSize);
      buttonIcon.SizeMode = PictureBoxSizeMode.Zoom;
      buttonIcon.Image = buttonImage;
      buttonIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonIcon.Cursor = Cursors.Hand;
      buttonIcon.Click += event_selectionPanelCreate_Click;
      button.Controls.Add(buttonIcon);

      // Text top and panel width can only be set once the AutoSize label has measured its text:
      // width = 20 * 2 + text width + 24 + 5.
      buttonText.Top = (buttonHeight - buttonText.Height) / 2;
      button.Width = padding * 2 + buttonText.Width + iconSize + iconSpacing;
      button.Left = buttonLeft;
    }
    /// <summary>
    /// Builds the overlay's Cancel button in the same way, but right-aligned: Left = 1080 - 40 -
    /// text width - 45, so its right edge lands 45 pixels from the frame's right side whatever the
    /// text length.
    /// </summary>
    private void Layout_vAccounts_button_selectionPanel_cancel(string Text = "")
    {
      string parentName = "pnl_vAccounts_seletionPanel_frame";
      string buttonName = "btn_vAccounts_selectionPanel_cancel";
      int cornerRadius = 25;
      int buttonHeight = 50;
      int padding = 20;
      int buttonRight = 45;
      var parent = (Panel)Controls.Find(parentName, true)[0];
      if (Controls.Find(buttonName, true).Count() > 0)
      {
        parent.Controls.Remove(Controls.Find(buttonName, true)[0]);
      }
      ScriptyRoundCornerPanel button = new ScriptyRoundCornerPanel();
      button.Top = Height - frameTop - 18 - buttonHeight;
      button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      button.CornerRadius = cornerRadius;
      button.Height = buttonHeight;
      button.Name = buttonName;
      button.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      button.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      parent.Controls.Add(button);

      Label buttonText = new Label();
      buttonText.Left = padding;
      buttonText.AutoSize = true;
      buttonText.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      buttonText.Text = Text;
      buttonText.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonText.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      buttonText.Cursor = Cursors.Hand;
      buttonText.Click += event_selectionPanelCancel_Click;
      button.Controls.Add(buttonText);

      buttonText.Top = (buttonHeight - buttonText.Height) / 2;
      button.Width = padding * 2 + buttonText.Width;
      button.Left = frameWidth - padding * 2 - buttonText.Width - buttonRight;
    }
    /// <summary>
    /// Builds the hidden edit overlay: a full-width rounded panel holding a centered frame, a title
    /// and subtitle, and four stacked 60-pixel bars (title, sorting type, IdKey, UUID) 18 pixels
    /// apart. Its controls are named so the Load methods and the save handler can find them.
    /// </summary>
    private void Layout_vAccounts_selectionPanel()
    {
      ScriptyRoundCornerPanelTop selectionPanel = new ScriptyRoundCornerPanelTop();
      selectionPanel.Left = 0;
      selectionPanel.Top = frameTop;
      selectionPanel.CornerRadius = 15;
      selectionPanel.Width = Width;
      selectionPanel.Height = frameHeight;
      selectionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      selectionPanel.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      selectionPanel.Name = "pnl_vAccounts_selectionPanel";
      selectionPanel.Visible = false;
      Controls.Add(selectionPanel);

      Panel selectionPanelFrame = new Panel();
      selectionPanelFrame.Left = Width / 2 - frameWidth / 2;
      selectionPanelFrame.Top = 0;
      selectionPanelFrame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      selectionPanelFrame.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      selectionPanelFrame.Size = new Size(frameWidth, frameHeight);
      selectionPanelFrame.Name = "pnl_vAccounts_seletionPanel_frame";
      selectionPanel.Controls.Add(selectionPanelFrame);

      Label selectionPanelTitle = new Label();
      selectionPanelTitle.Top = 18;
      selectionPanelTitle.Left = 18;
      selectionPanelTitle.AutoSize = true;
      selectionPanelTitle.Font = new Font("Segoe UI", 36F, FontStyle.Regular, GraphicsUnit.Pixel);
      selectionPanelTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      selectionPanelTitle.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      selectionPanelTitle.Name = "lab_vAccounts_seletionPanel_title";
      selectionPanelFrame.Controls.Add(selectionPanelTitle);

      Label selectionPanelSubTitle = new Label();
      selectionPanelSubTitle.Top = 18 + selectionPanelTitle.Height + 5;
      selectionPanelSubTitle.Left = 24;
      selectionPanelSubTitle.AutoSize = true;
      selectionPanelSubTitle.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
      selectionPanelSubTitle.ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor);
      selectionPanelSubTitle.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      selectionPanelSubTitle.Name = "lab_vAccounts_seletionPanel_subTitle";
      selectionPanelFrame.Controls.Add(selectionPanelSubTitle);

      // First bar top is the title and subtitle heights plus 18 + 5 + 36 pixels of spacing; each
      // later bar adds 60 + 18.
      int firstBarTop = 18 + selectionPanelTitle.Height + 5 + selectionPanelSubTitle.Height + 36;

      // Title
      ScriptyRoundCornerPanel titleBar = new ScriptyRoundCornerPanel();
      titleBar.Left = 18;
      titleBar.Top = firstBarTop;
      titleBar.CornerRadius = 25;
      titleBar.Size = new Size(1044, barHeight);
      titleBar.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      titleBar.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      selectionPanelFrame.Controls.Add(titleBar);

      PictureBox titleIcon = new PictureBox();
      titleIcon.Left = 991;
      titleIcon.Top = 16;
      titleIcon.Size = new Size(28, 28);
      titleIcon.SizeMode = PictureBoxSizeMode.Zoom;
      titleIcon.Image = ResourceImages.ScriptyTitle_shape;
      titleIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      titleBar.Controls.Add(titleIcon);

      ScriptyTextBox titleTextBox = new ScriptyTextBox();
      titleTextBox.AutoSize = false;
      titleTextBox.Left = 25;
      titleTextBox.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
      // The text box is made 5 pixels taller than its font-based height, then centered in the
      // 60-pixel bar.
      titleTextBox.Height = titleTextBox.Height + 5;
      titleTextBox.Top = (barHeight - titleTextBox.Height) / 2;
      titleTextBox.Width = 941;
      titleTextBox.BorderStyle = BorderStyle.None;
      titleTextBox.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      titleTextBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      titleTextBox.Name = "txt_vAccounts_selectionPanel_title";
      titleTextBox.Text = Placeholder_accountTitle;
      titleTextBox.KeyDown += event_selectionPanelEditTextTitle_KeyDown;
      titleTextBox.LostFocus += event_selectionPanelTitlePlaceholder_add;
      titleTextBox.KeyUp += event_selectionPanelTitlePlaceholder_KeyUp;
      titleTextBox.Click += event_selectionPanelTitlePlaceholder_ClickText;
      titleBar.Controls.Add(titleTextBox);

      // Sorting type
      ScriptyRoundCornerPanel sortingBar = new ScriptyRoundCornerPanel();
      sortingBar.Left = 18;
      sortingBar.Top = firstBarTop + barHeight + 18;
      sortingBar.CornerRadius = 25;
      sortingBar.Size = new Size(1044, barHeight);
      sortingBar.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      sortingBar.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      selectionPanelFrame.Controls.Add(sortingBar);

      ScriptyComboBox sortingTypeComboBox = new ScriptyComboBox();
      sortingTypeComboBox.AutoSize = true;
      sortingTypeComboBox.Left = 25;
      sortingTypeComboBox.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
      sortingTypeComboBox.Top = (50 - sortingTypeComboBox.Height) / 2;
      sortingTypeComboBox.Width = 994;
      sortingTypeComboBox.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      sortingTypeComboBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      sortingTypeComboBox.FlatStyle = FlatStyle.Flat;
      sortingTypeComboBox.BorderColor = ColorTranslator.FromHtml(Style.mainColor);
      sortingTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      sortingTypeComboBox.KeyDown += event_selectionPanelEditSortingType_KeyDown;
      sortingTypeComboBox.Name = "cmb_vAccounts_sortingType";
      sortingBar.Controls.Add(sortingTypeComboBox);
      // One item per SortingType value in enum order. SetSortingType and
      // event_selectionPanelEditStuff_main depend on this order and on the "Task sorting type "
      // prefix.
      foreach (SortingType sortingType in Enum.GetValues(typeof(SortingType)).Cast<SortingType>())
      {
        sortingTypeComboBox.Items.Add("Task sorting type " + Scripty.Service.Model.GetChildSortingString(sortingType));
      }

      // Panel placed over the right end of the combo, from 25 + 994 - 53 = 966 to 1019, which
      // hides the drop-down arrow; the sorting icon at 991 is then drawn on top of it.
      Panel sortingArrowCover = new Panel();
      sortingArrowCover.Left = sortingTypeComboBox.Left + sortingTypeComboBox.Width - 25 - 28;
      sortingArrowCover.Top = 0;
      sortingArrowCover.Height = barHeight;
      sortingArrowCover.Width = 53;
      sortingArrowCover.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      sortingBar.Controls.Add(sortingArrowCover);
      sortingArrowCover.BringToFront();

      PictureBox sortingIcon = new PictureBox();
      sortingIcon.Left = 991;
      sortingIcon.Top = 16;
      sortingIcon.Size = new Size(28, 28);
      sortingIcon.SizeMode = PictureBoxSizeMode.Zoom;
      sortingIcon.Image = ResourceImages.ScriptySort_shape;
      sortingIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      sortingBar.Controls.Add(sortingIcon);
      sortingIcon.BringToFront();

      // IdKey
      ScriptyRoundCornerPanel hashBar = new ScriptyRoundCornerPanel();
      hashBar.Left = 18;
      hashBar.Top = firstBarTop + barHeight + 18 + barHeight + 18;
      hashBar.CornerRadius = 25;
      hashBar.Size = new Size(1044, barHeight);
      hashBar.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      hashBar.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      selectionPanelFrame.Controls.Add(hashBar);

      PictureBox hashIcon = new PictureBox();
      hashIcon.Left = 991;
      hashIcon.Top = 16;
      hashIcon.Size = new Size(28, 28);
      hashIcon.SizeMode = PictureBoxSizeMode.Zoom;
      hashIcon.Image = ResourceImages.ScriptyHash_shape;
      hashIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      hashBar.Controls.Add(hashIcon);

      ScriptyTextBox hashTextBox = new ScriptyTextBox();
      hashTextBox.AutoSize = false;
      hashTextBox.Left = 25;
      hashTextBox.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
      hashTextBox.Height = hashTextBox.Height + 5;
      hashTextBox.Top = (barHeight - hashTextBox.Height) / 2;
      hashTextBox.Width = 941;
      hashTextBox.BorderStyle = BorderStyle.None;
      hashTextBox.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      hashTextBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      // IdKey and UUID are shown read-only and are only filled by LoadAccountIdKey and
      // LoadAccountUuid.
      hashTextBox.ReadOnly = true;
      hashTextBox.Name = "txt_vAccounts_selectionPanel_hash";
      hashBar.Controls.Add(hashTextBox);

      // Uuid
      ScriptyRoundCornerPanel uuidBar = new ScriptyRoundCornerPanel();
      uuidBar.Left = 18;
      uuidBar.Top = firstBarTop + barHeight + 18 + barHeight + 18 + barHeight + 18;
      uuidBar.CornerRadius = 25;
      uuidBar.Size = new Size(1044, barHeight);
      uuidBar.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      uuidBar.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      selectionPanelFrame.Controls.Add(uuidBar);

      PictureBox uuidIcon = new PictureBox();
      uuidIcon.Left = 991;
      uuidIcon.Top = 16;
      uuidIcon.Size = new Size(28, 28);
      uuidIcon.SizeMode = PictureBoxSizeMode.Zoom;
      uuidIcon.Image = ResourceImages.ScriptyFingerprint_shape;
      uuidIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      uuidBar.Controls.Add(uuidIcon);

      ScriptyTextBox uuidTextBox = new ScriptyTextBox();
      uuidTextBox.AutoSize = false;
      uuidTextBox.Left = 25;
      uuidTextBox.Font = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
      uuidTextBox.Height = uuidTextBox.Height + 5;
      uuidTextBox.Top = (barHeight - uuidTextBox.Height) / 2;
      uuidTextBox.Width = 941;
      uuidTextBox.BorderStyle = BorderStyle.None;
      uuidTextBox.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      uuidTextBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      uuidTextBox.ReadOnly = true;
      uuidTextBox.Name = "txt_vAccounts_selectionPanel_uuid";
      uuidBar.Controls.Add(uuidTextBox);
    }
    /// <summary>
    /// Builds the create-account button under the title input, 60 + 35 = 95 pixels from the
    /// container top and 60 pixels from its left. It removes any button of the same name first, and
    /// both label and icon call event_newAccountEnter_Click.
    /// </summary>
    private void Layout_vAccounts_button_newAccount_create(string Text = "")
    {
      string parentName = "pnl_vAccounts_containerCreateNew";
      string buttonName = "btn_vAccounts_newAccount_create";
      Image buttonImage = vHome.SvgCreateEverthing;
      int cornerRadius = 25;
      int buttonHeight = 50;
      int padding = 20;
      int buttonLeft = barHeight;
      int iconSize = 24;
      int iconSpacing = 5;
      int buttonSpacing = 35;
      int inputHeight = barHeight;
      var parent = (Panel)Controls.Find(parentName, true)[0];
      if (Controls.Find(buttonName, true).Count() > 0)
      {
        parent.Controls.Remove(Controls.Find(buttonName, true)[0]);
      }
      ScriptyRoundCornerPanel button = new ScriptyRoundCornerPanel();
      button.Top = inputHeight + buttonSpacing;
      button.CornerRadius = cornerRadius;
      button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      button.Height = buttonHeight;
      button.Name = buttonName;
      button.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      button.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      parent.Controls.Add(button);

      Label buttonText = new Label();
      buttonText.Left = padding + iconSize + iconSpacing;
      buttonText.AutoSize = true;
      buttonText.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      buttonText.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonText.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      buttonText.Cursor = Cursors.Hand;
      buttonText.Text = Text;
      buttonText.Click += event_newAccountEnter_Click;
      button.Controls.Add(buttonText);

      PictureBox buttonIcon = new PictureBox();
      buttonIcon.Left = padding;
      buttonIcon.Top = (buttonHeight - iconSize) / 2;
      buttonIcon.Size = new Size(iconSize, iconSize);
      buttonIcon.SizeMode = PictureBoxSizeMode.Zoom;
      buttonIcon.Image = buttonImage;
      buttonIcon.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonIcon.Cursor = Cursors.Hand;
      buttonIcon.Click += event_newAccountEnter_Click;
      button.Controls.Add(buttonIcon);

      buttonText.Top = (buttonHeight - buttonText.Height) / 2;
      button.Width = padding * 2 + buttonText.Width + iconSize + iconSpacing;
      button.Left = buttonLeft;
    }
    /// <summary>
    /// Builds the create container's Cancel button. Left = 1044 - 40 - text width - 60 puts its
    /// right edge 60 pixels from the container's right side. CreateNewAccountCG hides it when the
    /// store is empty.
    /// </summary>
    private void Layout_vAccounts_button_newAccount_cancel(string Text = "")
    {
      string parentName = "pnl_vAccounts_containerCreateNew";
      string buttonName = "btn_vAccounts_newAccount_cancel";
      int cornerRadius = 25;
      int buttonHeight = 50;
      int padding = 20;
      int buttonRight = barHeight;
      int buttonSpacing = 35;
      int inputHeight = barHeight;
      var parent = (Panel)Controls.Find(parentName, true)[0];
      if (Controls.Find(buttonName, true).Count() > 0)
      {
        parent.Controls.Remove(Controls.Find(buttonName, true)[0]);
      }
      ScriptyRoundCornerPanel button = new ScriptyRoundCornerPanel();
      button.Top = inputHeight + buttonSpacing;
      button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      button.CornerRadius = cornerRadius;
      button.Height = buttonHeight;
      button.Name = buttonName;
      button.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      button.RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor);
      parent.Controls.Add(button);

      Label buttonText = new Label();
      buttonText.Left = padding;
      buttonText.AutoSize = true;
      buttonText.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      buttonText.Text = Text;
      buttonText.BackColor = ColorTranslator.FromHtml(Style.mainColor);
      buttonText.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      buttonText.Cursor = Cursors.Hand;
      buttonText.Click += event_newAccountCancel_Click;
      button.Controls.Add(buttonText);

      buttonText.Top = (buttonHeight - buttonText.Height) / 2;
      button.Width = padding * 2 + buttonText.Width;
      button.Left = 1044 - padding * 2 - buttonText.Width - buttonRight;
    }
    /// <summary>
    /// Builds the hidden create container at the same top (96) the list normally uses.
    /// CreateNewAccountCG shows it and pushes the list down. It holds a borderless title input with
    /// a 2-pixel highlight line below it.
    /// </summary>
    private void Layout_vAccounts_newAccount()
    {
      int inputMargin = 35;
      int inputHeight = barHeight;
      Panel containerCreateNew = new Panel();
      containerCreateNew.Left = 18;
      containerCreateNew.Top = 96;
      containerCreateNew.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      containerCreateNew.Size = new Size(1044, createNewAccountContainerHeight);
      containerCreateNew.Name = "pnl_vAccounts_containerCreateNew";
      containerCreateNew.Visible = false;
      ((Panel)Controls.Find("pnl_vAccounts_frame", true)[0]).Controls.Add(containerCreateNew);

      Panel titleInputLine = new Panel();
      titleInputLine.Left = inputMargin;
      titleInputLine.Top = 47;
      titleInputLine.Width = containerCreateNew.Width - inputMargin * 2;
      titleInputLine.Height = 2;
      titleInputLine.BackColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
      titleInputLine.Name = "pnl_vAccount_titleInputLine";
      containerCreateNew.Controls.Add(titleInputLine);

      TextBox titleInput = new TextBox();
      titleInput.Left = inputMargin;
      titleInput.Top = (inputHeight - titleInput.Height) / 2;
      titleInput.Width = containerCreateNew.Width - inputMargin * 2;
      titleInput.BorderStyle = BorderStyle.None;
      titleInput.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
      titleInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      titleInput.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
      titleInput.Multiline = false;
      titleInput.Text = Placeholder_accountTitle;
      titleInput.Name = "txt_vAccounts_createAccount_titleInput";
      // Placeholder handling for this input: losing focus with blank text restores the
      // placeholder, keys and clicks remove it, and KeyUp puts it back when the input is emptied.
      titleInput.LostFocus += event_accountTitlePlaceholder_add;
      titleInput.KeyUp += event_newAccountEnter_KeyUp;
      titleInput.KeyDown += event_newAccountEnter_KeyDown;
      titleInput.Click += event_newAccountEnter_ClickText;
      containerCreateNew.Controls.Add(titleInput);
    }
    #endregion

    #region Operations

    /// <summary>
    /// Invalidates the rounded panels so they repaint at the new size and keeps the frame centered.
    /// Each control is checked first because Resize can fire before Load has built them.
    /// </summary>
    private void event_vAccounts_Resize(object? sender, EventArgs e)
    {
      if (Controls.Find("pnl_vAccounts_background", true).Length > 0)
      {
        Controls.Find("pnl_vAccounts_background", true)[0].Invalidate();
      }
      if (Controls.Find("pnl_vAccounts_frame", true).Length > 0)
      {
        Controls.Find("pnl_vAccounts_frame", true)[0].Left = Width / 2 - frameWidth / 2;
      }
      if (Controls.Find("pnl_vAccounts_selectionPanel", true).Length > 0)
      {
        Controls.Find("pnl_vAccounts_selectionPanel", true)[0].Invalidate();
      }
      ListViewHideHorizontalScrollBar();
    }
    /// <summary>
    /// Enter opens the first selected account in the tasks view if it is active: it becomes the
    /// default and the parent is asked to switch views. With an inactive or empty selection a
    /// warning is shown instead. Ctrl+A selects every row.
    /// </summary>
    private void event_selectAccountListItem_KeyDown(object? sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        if (listViewAccounts.SelectedItems.Count > 0 && Scripty.Service.Model.Accounts.Exists(listViewAccounts.SelectedItems[0].Text, StatusSelection.Active))
        {
          Scripty.Service.Model.Accounts.SetDefaultUuid(listViewAccounts.SelectedItems[0].Text);
          e.Handled = true;
          // Suppressing the key press keeps Enter from reaching the list after the view switch has
          // been requested.
          e.SuppressKeyPress = true;
          parentForm.JumpToViewTasks = true;
          return;
        }
        MessageBox.Show(MessageBox_selectionNotAllowed, MessageBox_accountSelectionWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
      if (e.KeyCode == Keys.A && e.Control)
      {
        foreach (ListViewItem AccountItem in listViewAccounts.Items)
        {
          AccountItem.Selected = true;
        }
      }
    }
    /// <summary>
    /// Same effect as Enter, for a double-clicked active account; an inactive one only produces the
    /// warning.
    /// </summary>
    private void event_selectAccountListItem_DoubleClick(object? sender, EventArgs e)
    {
      if (Scripty.Service.Model.Accounts.Exists(listViewAccounts.SelectedItems[0].Text, StatusSelection.Active))
      {
        Scripty.Service.Model.Accounts.SetDefaultUuid(listViewAccounts.SelectedItems[0].Text);
        parentForm.JumpToViewTasks = true;
      }
      else
      {
        MessageBox.Show(MessageBox_selectionNotAllowed, MessageBox_accountSelectionWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Switches the bulk-action tooltips to their plural texts once more than one row is selected,
    /// and back to singular for one or none.
    /// </summary>
    private void event_listview_ItemSelectionChanged(object? sender, ListViewItemSelectionChangedEventArgs e)
    {
      if (listViewAccounts.SelectedItems.Count > 1)
      {
        toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateAccounts);
        toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateAccounts);
        toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteAccounts);
        toolTipExport.SetToolTip(buttonExport, ToolTipText_exportAccounts);
      }
      else
      {
        toolTipDeactivate.SetToolTip(buttonDeactivate, ToolTipText_deactivateAccount);
        toolTipReactivate.SetToolTip(buttonReactivate, ToolTipText_reactivateAccount);
        toolTipDelete.SetToolTip(buttonDelete, ToolTipText_deleteAccount);
        toolTipExport.SetToolTip(buttonExport, ToolTipText_exportAccount);
      }
    }
    /// <summary>
    /// A click creates the account and closes the container; the Enter path passes true and keeps
    /// it open for the next title.
    /// </summary>
    private void event_newAccountEnter_Click(object? sender, EventArgs e)
    {
      event_newAccountEnter_main(false);
    }
    private void event_newAccountEnter_KeyDown(object? sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        e.Handled = true;
        // Suppressing the key press stops the Enter from reaching the single-line input after it
        // has been handled here.
        e.SuppressKeyPress = true;
        event_newAccountEnter_main(true);
      }
      else
      {
        // Any other key first removes the placeholder text, so the typed character does not land
        // after it.
        PlaceholderKeyDown("txt_vAccounts_createAccount_titleInput", Placeholder_accountTitle);
      }
    }
    /// <summary>
    /// Creates an account only in designer mode, only with a real title, and only while the number
    /// of active plus inactive accounts is below the licensed amount. With 5 accounts and a licence
    /// for 5 it stops with the limit message. On success it reloads the list, shows the new row and
    /// writes a created entry to the Trail.
    /// </summary>
    private void event_newAccountEnter_main(bool ShowCG = false)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        string AccountTitle = ((TextBox)Controls.Find("txt_vAccounts_createAccount_titleInput", true)[0]).Text;
        // A title equal to the placeholder counts as empty, since the input shows that text when
        // nothing was typed.
        if (AccountTitle.Length > 0 && AccountTitle != Placeholder_accountTitle)
        {
          if (Scripty.Service.Model.Accounts.All(StatusSelection.Active, SortingType.Default).Count + Scripty.Service.Model.Accounts.All(StatusSelection.Inactive, SortingType.Default).Count >= Scripty.Service.License.licensedAccountsAmount)
          {
            logger.Info("License limit amount of account repositories reached");
            // The <used> and <licensed> tokens become the current account count and the licensed
            // amount, for example "(5/5)".
            MessageBox.Show(MessageBox_accountAddingLicenseMaxReachedText.Replace("<used>", (Scripty.Service.Model.Accounts.All(StatusSelection.Active, SortingType.Default).Count + Scripty.Service.Model.Accounts.All(StatusSelection.Inactive, SortingType.Default).Count).ToString()).Replace("<licensed>", Scripty.Service.License.licensedAccountsAmount.ToString()), MessageBox_accountAddingLicenseMaxReached, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
            return;
          }
          // Add returns the new account's UUID. The later Trail values are read back from the
          // model with the Active status.
          string AccountUuid = Scripty.Service.Model.Accounts.Add(AccountTitle, null, null);
          UpdateAccountList();
          // ShowCG is true on the Enter path, which keeps the container open for the next title; a
          // click passes false and closes it.
          CreateNewAccountCG(ShowCG, true);
          ScrollAccountListToBottom();
          ListViewHideHorizontalScrollBar();
          ResetInputCreateAccount();
          List<Scripty.Service.Trail.Config> ConfigTrailList = new();
          Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
          ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.created);
          ConfigTrail.Uuid = AccountUuid;
          ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
          // Records every stored property of the new account, so the Trail entry holds the full
          // starting state.
          ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
          {
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountTitle), AccountTitle),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountUuid), AccountUuid),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).IdKey),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).Status),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRepository), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).Repository),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountLastTaskType), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).LastTaskType),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRank), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).Rank),
            Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountChildSorting), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.Active).ChildSorting)
          };
          ConfigTrailList.Add(ConfigTrail);
          Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
        }
        else
        {
          MessageBox.Show(MessageBox_accountTitle, MessageBox_accountCreationWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountCreationWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// When the input has been emptied, the dimmed placeholder is restored.
    /// </summary>
    private void event_newAccountEnter_KeyUp(object? sender, KeyEventArgs e)
    {
      var titleInput = (TextBox)Controls.Find("txt_vAccounts_createAccount_titleInput", true)[0];
      if (titleInput.Text.Length == 0)
      {
        titleInput.Text = Placeholder_accountTitle;
        titleInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      }
    }
    /// <summary>
    /// Clicking removes the placeholder text and switches to the normal color. Typed text that
    /// contains no placeholder is left as it is.
    /// </summary>
    private void event_newAccountEnter_ClickText(object? sender, EventArgs e)
    {
      var titleInput = (TextBox)Controls.Find("txt_vAccounts_createAccount_titleInput", true)[0];
      if (titleInput.Text.Length > 0)
      {
        titleInput.Text = titleInput.Text.Replace(Placeholder_accountTitle, "");
        titleInput.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      }
    }
    /// <summary>
    /// Opens the create container, fits the list width and resets the input to the placeholder.
    /// </summary>
    private void event_createAccount_Click(object? sender, EventArgs e)
    {
      CreateNewAccountCG(true, true);
      ListViewHideHorizontalScrollBar();
      ResetInputCreateAccount();
    }
    private void event_newAccountCancel_Click(object? sender, EventArgs e)
    {
      CreateNewAccountCG(false, true);
    }
    /// <summary>
    /// LostFocus handler for the create input: blank or whitespace-only text is replaced by the
    /// dimmed placeholder.
    /// </summary>
    private void event_accountTitlePlaceholder_add(object? sender, EventArgs e)
    {
      var textBox = (TextBox)sender;
      if (string.IsNullOrWhiteSpace(textBox.Text))
      {
        textBox.Text = Placeholder_accountTitle;
        textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      }
    }
    /// <summary>
    /// Collects the selected UUIDs and a capped bullet list of their paths, then asks for
    /// confirmation in singular or plural form. On Yes it puts the button into its waiting state
    /// and starts the worker with the UUID list. Nothing selected shows message 12, and a busy
    /// worker makes the click do nothing.
    /// </summary>
    private void event_disableAccount_Click(object sender, EventArgs e)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        // List selected items
        List<string> AccountUuidCollection = new();
        string MessageBox_AccountTitleCollectionString = "";
        int callNumber = 0;
        foreach (ListViewItem selectedAccountItem in listViewAccounts.SelectedItems)
        {
          AccountUuidCollection.Add(selectedAccountItem.Text);
          if (MaxAmountVisibleItems > callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(selectedAccountItem.SubItems[0].Text, null, StatusSelection.All, null, false, true, true, "") + Environment.NewLine;
          }
          if (MaxAmountVisibleItems == callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
          }
          callNumber++;
        }
        if (AccountUuidCollection.Count == 0)
        {
          MessageBox.Show(MessageBox_accountDeactivation[12], MessageBox_accountDeactivation[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
        else if (backgroundWorkerDisableAccounts.IsBusy != true)
        {
          // The <appName> token in note 3 is replaced with the app name before it is shown.
          if (MessageBox.Show((AccountUuidCollection.Count <= 1 ? MessageBox_accountDeactivation[0].Replace("<number>", AccountUuidCollection.Count.ToString()) : MessageBox_accountDeactivation[1].Replace("<number>", AccountUuidCollection.Count.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString + Environment.NewLine + MessageBox_accountDeactivation[3].Replace("<appName>", "Scripty"), AccountUuidCollection.Count <= 1 ? MessageBox_accountDeactivation[4] : MessageBox_accountDeactivation[5], buttons: MessageBoxButtons.YesNo, icon: MessageBoxIcon.Question) == DialogResult.Yes)
          {
            ButtonBackgroundWorkingIndicator(true, "btn_vAccount_disable", vHome.SvgDeactivateItem, vHome.SvgDeactivateDisabledItem);
            backgroundWorkerDisableAccounts.RunWorkerAsync(AccountUuidCollection);
          }
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountDeactivation[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Runs on a worker thread, so every control update goes through Invoke. For each UUID it
    /// reports accounts that are already inactive or still running tasks. Only an active account
    /// with all tasks finished is disabled: first every parameter set of each task, then the task,
    /// then the account, with one Trail entry at each level.
    /// </summary>
    private void backgroundWorkerDisableAccounts_DoWork(object? sender, DoWorkEventArgs? e)
    {
      int toDo = ((List<string>)e.Argument).Count;
      int done = 0;
      string labelName = "lab_vAccount_disableIndicator";


      List<string> AccountUuidCollection = (List<string>)e.Argument;
      if (AccountUuidCollection == null)
      {
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_disable", vHome.SvgDeactivateItem, vHome.SvgDeactivateDisabledItem)));
      }
      else
      {
        // Invoke waits until the delegate has run on the UI thread. The ++done inside the later
        // calls therefore updates the captured counter before the loop moves on.
        Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();
        string MessageBox_AccountTitleCollectionStringAlreadyInactive = "";
        string MessageBox_AccountTitleCollectionStringRunningTask = "";
        int callNumber = 0;
        // Progress rises only for accounts that were changed. With 4 selected and 1 already
        // inactive it stops at 75% until the report below sets it to 100%.
        foreach (string Uuid in AccountUuidCollection)
        {
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Inactive))
          {
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionStringAlreadyInactive = MessageBox_AccountTitleCollectionStringAlreadyInactive + "   • " + Scripty.Service.Model.CreatePath(Uuid, null, StatusSelection.Inactive, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionStringAlreadyInactive = MessageBox_AccountTitleCollectionStringAlreadyInactive + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (Scripty.Service.Runner.AllTasksAreFinishedForThisAccount(Uuid) != true)
          {
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionStringRunningTask = MessageBox_AccountTitleCollectionStringRunningTask + "   • " + Scripty.Service.Model.CreatePath(Uuid, null, StatusSelection.Active, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionStringRunningTask = MessageBox_AccountTitleCollectionStringRunningTask + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Active) && Scripty.Service.Runner.AllTasksAreFinishedForThisAccount(Uuid))
          {
            foreach (Scripty.Service.Model.Accounts.Tasks ChildTask in Scripty.Service.Model.Accounts.Children(Uuid))
            {
              foreach (Accounts.Tasks.Parameters ChildParameters in Accounts.Tasks.Children(ChildTask.Uuid))
              {
                Accounts.Tasks.Parameters.Disable(ChildParameters.Uuid, Uuid);
                Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
                ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.disabeld);
                ConfigTrail.Uuid = ChildParameters.Uuid;
                ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasksParameters);
                ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
                {
                  Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.status), "inactive")
                };
                ConfigTrailList.Add(ConfigTrail);
              }
              Scripty.Service.Model.Accounts.Tasks.Disable(ChildTask.Uuid, Uuid);
              Scripty.Service.Trail.Config ConfigTrail2 = new Scripty.Service.Trail.Config();
              ConfigTrail2.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.disabeld);
              ConfigTrail2.Uuid = ChildTask.Uuid;
              ConfigTrail2.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasks);
              ConfigTrail2.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
              {
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.taskStatus), "inactive")
              };
              ConfigTrailList.Add(ConfigTrail2);
            }
            // The account itself is disabled last, after all its tasks and parameters.
            Scripty.Service.Model.Accounts.Disable(Uuid);
            Invoke((System.Action)(() => PercentageIndicator(toDo, ++done, labelName)));
            Scripty.Service.Trail.Config ConfigTrail3 = new Scripty.Service.Trail.Config();
            ConfigTrail3.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.disabeld);
            ConfigTrail3.Uuid = Uuid;
            ConfigTrail3.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail3.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Inactive).IdKey),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), "inactive")
            };
            ConfigTrailList.Add(ConfigTrail3);
          }
        }
        // Clears the default account, since it may have been one of the accounts just disabled.
        Scripty.Service.Model.Accounts.SetDefaultUuid("");
        // Marks the list as changed before reloading, so SaveSelection drops the old row indices
        // and LoadAccountList selects the default row.
        Invoke((System.Action)(() => AccountListManipulationSwitch(true)));
        Invoke((System.Action)(() => UpdateAccountList()));
        Invoke((System.Action)(() => ListViewHideHorizontalScrollBar()));
        if (MessageBox_AccountTitleCollectionStringAlreadyInactive.Count() > 0 || MessageBox_AccountTitleCollectionStringRunningTask.Count() > 0)
        {
          // Both skip lists share callNumber, so the count in the header is the total of
          // already-inactive and still-running entries.
          MessageBox.Show((callNumber <= 1 ? MessageBox_accountDeactivation[8].Replace("<number>", callNumber.ToString()) : MessageBox_accountDeactivation[9].Replace("<number>", callNumber.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionStringAlreadyInactive + MessageBox_AccountTitleCollectionStringRunningTask, MessageBox_accountDeactivation[4], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
          done = toDo;
          Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        }
        // Restoring the button also timestamps the indicator, and the two-second timer clears it
        // later.
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_disable", vHome.SvgDeactivateItem, vHome.SvgDeactivateDisabledItem)));
        // All Trail entries for the batch are written in one call at the end.
        Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
      }
    }
    /// <summary>
    /// Same flow as deactivation for reactivating the selected accounts: capped list, confirmation,
    /// waiting icon, then the reactivation worker with the UUID list.
    /// </summary>
    private void event_reactivateAccount_Click(object sender, EventArgs e)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        // List selected items
        List<string> AccountUuidCollection = new();
        string MessageBox_AccountTitleCollectionString = "";
        int callNumber = 0;
        foreach (ListViewItem selectedAccountItem in listViewAccounts.SelectedItems)
        {
          AccountUuidCollection.Add(selectedAccountItem.Text);
          if (MaxAmountVisibleItems > callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(selectedAccountItem.SubItems[0].Text, null, StatusSelection.All, null, false, true, true, "") + Environment.NewLine;
          }
          if (MaxAmountVisibleItems == callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
          }
          callNumber++;
        }
        if (AccountUuidCollection.Count == 0)
        {
          MessageBox.Show(MessageBox_accountReactivation[12], MessageBox_accountReactivation[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
        else if (backgroundWorkerDisableAccounts.IsBusy != true)
        {
          if (MessageBox.Show((AccountUuidCollection.Count <= 1 ? MessageBox_accountReactivation[0].Replace("<number>", AccountUuidCollection.Count.ToString()) : MessageBox_accountReactivation[1].Replace("<number>", AccountUuidCollection.Count.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString, AccountUuidCollection.Count <= 1 ? MessageBox_accountReactivation[4] : MessageBox_accountReactivation[5], buttons: MessageBoxButtons.YesNo, icon: MessageBoxIcon.Question) == DialogResult.Yes)
          {
            ButtonBackgroundWorkingIndicator(true, "btn_vAccount_reactivate", vHome.SvgReactivateItem, vHome.SvgReactivateDisabledItem);
            backgroundWorkerReactivateAccounts.RunWorkerAsync(AccountUuidCollection);
          }
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountReactivation[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Enables inactive accounts from the bottom up: each task's inactive parameter sets, then the
    /// task, then the account, with Trail entries at each level. Accounts that are already active
    /// are only reported. There is no running-task check here.
    /// </summary>
    private void backgroundWorkerReactivateAccounts_DoWork(object? sender, DoWorkEventArgs? e)
    {
      int toDo = ((List<string>)e.Argument).Count;
      int done = 0;
      string labelName = "lab_vAccount_reactivateIndicator";

      List<string> AccountUuidCollection = (List<string>)e.Argument;
      if (AccountUuidCollection == null)
      {
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_reactivate", vHome.SvgReactivateItem, vHome.SvgReactivateDisabledItem)));
      }
      else
      {
        Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();
        string MessageBox_AccountTitleCollectionStringAlreadyActive = "";
        int callNumber = 0;
        foreach (string Uuid in AccountUuidCollection)
        {
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Active))
          {
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionStringAlreadyActive = MessageBox_AccountTitleCollectionStringAlreadyActive + "   • " + Scripty.Service.Model.CreatePath(Uuid, null, StatusSelection.Active, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionStringAlreadyActive = MessageBox_AccountTitleCollectionStringAlreadyActive + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Inactive))
          {
            // Only inactive children are visited, since those are the ones the deactivation turned
            // off.
            foreach (Scripty.Service.Model.Accounts.Tasks ChildTask in Scripty.Service.Model.Accounts.Children(Uuid, StatusSelection.Inactive))
            {
              foreach (Accounts.Tasks.Parameters ChildParameters in Accounts.Tasks.Children(ChildTask.Uuid, StatusSelection.Inactive))
              {
                Accounts.Tasks.Parameters.Enable(ChildParameters.Uuid, Uuid);
                Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
                ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.enabeld);
                ConfigTrail.Uuid = ChildParameters.Uuid;
                ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasksParameters);
                ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
                {
                  Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.status), "active")
                };
                ConfigTrailList.Add(ConfigTrail);
              }
              Scripty.Service.Model.Accounts.Tasks.Enable(ChildTask.Uuid, Uuid);
              Scripty.Service.Trail.Config ConfigTrail2 = new Scripty.Service.Trail.Config();
              ConfigTrail2.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.enabeld);
              ConfigTrail2.Uuid = ChildTask.Uuid;
              ConfigTrail2.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasks);
              ConfigTrail2.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
              {
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.taskStatus), "active")
              };
              ConfigTrailList.Add(ConfigTrail2);
            }
            Scripty.Service.Model.Accounts.Enable(Uuid);
            Invoke((System.Action)(() => PercentageIndicator(toDo, ++done, labelName)));
            Scripty.Service.Trail.Config ConfigTrail3 = new Scripty.Service.Trail.Config();
            ConfigTrail3.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.enabeld);
            ConfigTrail3.Uuid = Uuid;
            ConfigTrail3.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail3.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).IdKey),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), "active")
            };
            ConfigTrailList.Add(ConfigTrail3);
          }
        }
        Scripty.Service.Model.Accounts.SetDefaultUuid("");
        Invoke((System.Action)(() => AccountListManipulationSwitch(true)));
        Invoke((System.Action)(() => UpdateAccountList()));
        Invoke((System.Action)(() => ListViewHideHorizontalScrollBar()));
        // The report lists accounts that were already active and therefore left unchanged.
        if (MessageBox_AccountTitleCollectionStringAlreadyActive.Count() > 0)
        {
          MessageBox.Show((callNumber <= 1 ? MessageBox_accountReactivation[8].Replace("<number>", callNumber.ToString()) : MessageBox_accountReactivation[9].Replace("<number>", callNumber.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionStringAlreadyActive, MessageBox_accountReactivation[4], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
          done = toDo;
          Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        }
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_reactivate", vHome.SvgReactivateItem, vHome.SvgReactivateDisabledItem)));
        Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
      }
    }
    /// <summary>
    /// Same flow for deletion. The note at index 3 says only inactive accounts can be deleted, and
    /// the worker enforces that rule.
    /// </summary>
    private void event_deleteAccount_Click(object sender, EventArgs e)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        // List selected items
        List<string> AccountUuidCollection = new();
        string MessageBox_AccountTitleCollectionString = "";
        int callNumber = 0;
        foreach (ListViewItem selectedAccountItem in listViewAccounts.SelectedItems)
        {
          AccountUuidCollection.Add(selectedAccountItem.Text);
          if (MaxAmountVisibleItems > callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(selectedAccountItem.SubItems[0].Text, null, StatusSelection.All, null, false, true, true, "") + Environment.NewLine;
          }
          if (MaxAmountVisibleItems == callNumber)
          {
            MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
          }
          callNumber++;
        }
        if (AccountUuidCollection.Count == 0)
        {
          MessageBox.Show(MessageBox_accountDeletion[12], MessageBox_accountDeletion[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
        else if (backgroundWorkerDeleteAccounts.IsBusy != true)
        {
          if (MessageBox.Show((AccountUuidCollection.Count <= 1 ? MessageBox_accountDeletion[0].Replace("<number>", AccountUuidCollection.Count.ToString()) : MessageBox_accountDeletion[1].Replace("<number>", AccountUuidCollection.Count.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString + Environment.NewLine + MessageBox_accountDeletion[3].Replace("<appName>", "Scripty"), AccountUuidCollection.Count <= 1 ? MessageBox_accountDeletion[4] : MessageBox_accountDeletion[5], buttons: MessageBoxButtons.YesNo, icon: MessageBoxIcon.Question) == DialogResult.Yes)
          {
            ButtonBackgroundWorkingIndicator(true, "btn_vAccount_delete", vHome.SvgDeleteItem, vHome.SvgDeleteDisabledItem);
            backgroundWorkerDeleteAccounts.RunWorkerAsync(AccountUuidCollection);
          }
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountDeletion[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Deletes only inactive accounts: each task's inactive parameter sets, then the task, then the
    /// account, with Trail entries at each level. Active accounts are listed and reported with the
    /// hint to deactivate them first.
    /// </summary>
    private void backgroundWorkerDeleteAccounts_DoWork(object? sender, DoWorkEventArgs? e)
    {
      int toDo = ((List<string>)e.Argument).Count;
      int done = 0;
      string labelName = "lab_vAccount_deleteIndicator";

      List<string> AccountUuidCollection = (List<string>)e.Argument;
      if (AccountUuidCollection == null)
      {
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_delete", vHome.SvgDeleteItem, vHome.SvgDeleteDisabledItem)));
      }
      else
      {
        Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();
        string MessageBox_AccountTitleCollectionString = "";
        int callNumber = 0;
        foreach (string Uuid in AccountUuidCollection)
        {
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Active))
          {
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(Uuid, null, StatusSelection.Active, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Inactive))
          {
            foreach (Scripty.Service.Model.Accounts.Tasks ChildTask in Scripty.Service.Model.Accounts.Children(Uuid, StatusSelection.Inactive))
            {
              foreach (Accounts.Tasks.Parameters ChildParameters in Accounts.Tasks.Children(ChildTask.Uuid, StatusSelection.Inactive))
              {
                Accounts.Tasks.Parameters.Delete(ChildParameters.Uuid, Uuid);
                Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
                ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.deleted);
                ConfigTrail.Uuid = ChildParameters.Uuid;
                ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasksParameters);
                ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
                {
                  Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.status), "deleted")
                };
                ConfigTrailList.Add(ConfigTrail);
              }
              Scripty.Service.Model.Accounts.Tasks.Delete(ChildTask.Uuid, Uuid);
              Scripty.Service.Trail.Config ConfigTrail2 = new Scripty.Service.Trail.Config();
              ConfigTrail2.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.deleted);
              ConfigTrail2.Uuid = ChildTask.Uuid;
              ConfigTrail2.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.accountTasks);
              ConfigTrail2.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
              {
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.taskStatus), "deleted")
              };
              ConfigTrailList.Add(ConfigTrail2);
            }
            Scripty.Service.Model.Accounts.Delete(Uuid);
            Invoke((System.Action)(() => PercentageIndicator(toDo, ++done, labelName)));
            Scripty.Service.Trail.Config ConfigTrail3 = new Scripty.Service.Trail.Config();
            ConfigTrail3.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.deleted);
            ConfigTrail3.Uuid = Uuid;
            ConfigTrail3.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail3.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Deleted).IdKey),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), "deleted")
            };
            ConfigTrailList.Add(ConfigTrail3);
          }
        }
        Scripty.Service.Model.Accounts.SetDefaultUuid("");
        Invoke((System.Action)(() => AccountListManipulationSwitch(true)));
        Invoke((System.Action)(() => UpdateAccountList()));
        Invoke((System.Action)(() => ListViewHideHorizontalScrollBar()));
        if (MessageBox_AccountTitleCollectionString.Count() > 0)
        {
          MessageBox.Show((callNumber <= 1 ? MessageBox_accountDeletion[8].Replace("<number>", callNumber.ToString()) : MessageBox_accountDeletion[9].Replace("<number>", callNumber.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString + Environment.NewLine + MessageBox_accountDeletion[11], MessageBox_accountDeletion[4], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
          done = toDo;
          Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        }
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_delete", vHome.SvgDeleteItem, vHome.SvgDeleteDisabledItem)));
        Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
      }
    }
    /// <summary>
    /// Opens the edit overlay for the first selected row only, whether the account is active or
    /// inactive. It fills title, sorting, IdKey and UUID and puts the caret in the title field. An
    /// empty selection or an unknown UUID shows the select-first warning.
    /// </summary>
    private void event_accountEditStuff_Click(object sender, EventArgs e)
    {
      ScriptyButton button = (ScriptyButton)sender;
      if (listViewAccounts.SelectedItems.Count > 0)
      {
        string Uuid = listViewAccounts.SelectedItems[0].Text;
        if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Active) || Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Inactive))
        {
          SelectionPanel(true, Uuid, AppAction.AccountEditStuff);
          LoadAccountTitle(Uuid);
          SetSortingType(Uuid);
          LoadAccountIdKey(Uuid);
          LoadAccountUuid(Uuid);
          PlaceholderFocuse("txt_vAccounts_selectionPanel_title", Placeholder_accountTitle);
        }
        else
        {
          MessageBox.Show(MessageBox_selectSingleAccountFirst, MessageBox_accountEditingWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageBox.Show(MessageBox_selectSingleAccountFirst, MessageBox_accountEditingWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Exports active accounts into the folder returned by Settings.DefaultExport and stops at once
    /// if that folder is missing. Inactive accounts are listed and skipped. Unlike the other
    /// workers, progress rises for every UUID, including skipped ones.
    /// </summary>
    private void backgroundWorkerExportAccounts_DoWork(object? sender, DoWorkEventArgs? e)
    {
      int toDo = ((List<string>)e.Argument).Count;
      int done = 0;
      string labelName = "lab_vAccount_exportIndicator";

      List<string> AccountUuidCollection = (List<string>)e.Argument;
      if (AccountUuidCollection == null)
      {
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_export", vHome.SvgExportItem, vHome.SvgExportDisabledItem)));
      }
      else
      {
        if (Directory.Exists(Scripty.Service.Settings.DefaultExport()) != true)
        {
          MessageBox.Show(MessageBox_accountExportingErrorText, MessageBox_accountExportingError, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
          Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_export", vHome.SvgExportItem, vHome.SvgExportDisabledItem)));
          return;
        }
        // Running number passed to ExportFileName together with the title. It increases for each
        // active account whether or not its export succeeds, so 3 selected with one inactive use
        // numbers 1 and 2.
        int exportFileNameNumber = 1;
        Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();
        string MessageBox_AccountTitleCollectionString = "";
        int callNumber = 0;
        foreach (string Uuid in AccountUuidCollection)
        {
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Inactive))
          {
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(Uuid, null, StatusSelection.Inactive, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (Scripty.Service.Model.Accounts.Exists(Uuid, StatusSelection.Active))
          {
            // Export returns an Exchange with a feedback status, the package's path and name, and
            // its own Trail entries. Only Good results are copied and recorded.
            Scripty.Service.Exchange result = Accounts.Export(Uuid, Scripty.Service.Model.ExportFileName(Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Title, exportFileNameNumber));
            if (result.Feedback == Exchange.FeedbackStatus.Good)
            {
              // File.Copy with overwrite replaces a package of the same name already present in the
              // export folder.
              System.IO.File.Copy(result.Path, System.IO.Path.Combine(Scripty.Service.Settings.DefaultExport(), result.PackageName), true);
              Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
              ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.exported);
              ConfigTrail.Uuid = Uuid;
              ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
              ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
              {
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountTitle), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Title),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountUuid), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Uuid),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).IdKey),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Status),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRepository), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Repository),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountLastTaskType), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).LastTaskType),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRank), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).Rank),
                Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountChildSorting), Scripty.Service.Model.Accounts.ByUuid(Uuid, StatusSelection.Active).ChildSorting)
              };
              ConfigTrailList.Add(ConfigTrail);
              // The export's own Trail entries follow the account-level entry in the batch.
              ConfigTrailList.AddRange(result.ConfigTrailList);
            }
            exportFileNameNumber++;
          }
          Invoke((System.Action)(() => PercentageIndicator(toDo, ++done, labelName)));
        }
        if (MessageBox_AccountTitleCollectionString.Count() > 0)
        {
          MessageBox.Show((callNumber <= 1 ? MessageBox_accountExporting[8].Replace("<number>", callNumber.ToString()) : MessageBox_accountExporting[9].Replace("<number>", callNumber.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString + Environment.NewLine + MessageBox_accountExporting[11], MessageBox_accountExporting[4], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
          done = toDo;
          Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        }
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_export", vHome.SvgExportItem, vHome.SvgExportDisabledItem)));
        Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
      }
    }
    /// <summary>
    /// Collects selected UUIDs and confirms the export, then starts the export worker. Any
    /// exception while preparing is logged rather than shown.
    /// </summary>
    private void event_exportAccount_Click(object sender, EventArgs e)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        try
        {
          List<string> AccountUuidCollection = new();
          string MessageBox_AccountTitleCollectionString = "";
          int callNumber = 0;
          foreach (ListViewItem selectedAccountItem in listViewAccounts.SelectedItems)
          {
            AccountUuidCollection.Add(selectedAccountItem.Text);
            if (MaxAmountVisibleItems > callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • " + Scripty.Service.Model.CreatePath(selectedAccountItem.SubItems[0].Text, null, StatusSelection.All, null, false, true, true, "") + Environment.NewLine;
            }
            if (MaxAmountVisibleItems == callNumber)
            {
              MessageBox_AccountTitleCollectionString = MessageBox_AccountTitleCollectionString + "   • ..." + Environment.NewLine;
            }
            callNumber++;
          }
          if (AccountUuidCollection.Count == 0)
          {
            MessageBox.Show(MessageBox_accountExporting[12], MessageBox_accountExporting[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
          }
          else if (backgroundWorkerExportAccounts.IsBusy != true)
          {
            if (MessageBox.Show((AccountUuidCollection.Count <= 1 ? MessageBox_accountExporting[0].Replace("<number>", AccountUuidCollection.Count.ToString()) : MessageBox_accountExporting[1].Replace("<number>", AccountUuidCollection.Count.ToString())) + Environment.NewLine + Environment.NewLine + MessageBox_AccountTitleCollectionString + Environment.NewLine + MessageBox_accountExporting[3].Replace("<appName>", "Scripty"), AccountUuidCollection.Count <= 1 ? MessageBox_accountExporting[4] : MessageBox_accountExporting[5], buttons: MessageBoxButtons.YesNo, icon: MessageBoxIcon.Question) == DialogResult.Yes)
            {
              ButtonBackgroundWorkingIndicator(true, "btn_vAccount_export", vHome.SvgExportItem, vHome.SvgExportDisabledItem);
              backgroundWorkerExportAccounts.RunWorkerAsync(AccountUuidCollection);
            }
          }
        }
        catch (Exception exc)
        {
          logger.Error(exc, "Export account failed");
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountExporting[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Imports each chosen file with Accounts.Import. A Good result records the imported account
    /// under Active together with the import's own Trail entries; any other result shows the file
    /// name and its feedback in an error box. Progress rises per file and the list is reloaded
    /// afterwards.
    /// </summary>
    private void backgroundWorkerImportAccounts_DoWork(object? sender, DoWorkEventArgs? e)
    {
      int toDo = ((string[])e.Argument).Count();
      int done = 0;
      string labelName = "lab_vAccount_importIndicator";

      string[] AccountFilePathCollection = (string[])e.Argument;
      if (AccountFilePathCollection == null)
      {
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_import", vHome.SvgImportItem, vHome.SvgImportDisabledItem)));
      }
      else
      {
        Invoke((System.Action)(() => PercentageIndicator(toDo, done, labelName)));
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();

        foreach (string ImportFilePath in AccountFilePathCollection)
        {
          Scripty.Service.Exchange result = Accounts.Import(ImportFilePath);
          if (result.Feedback == Exchange.FeedbackStatus.Good)
          {
            Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
            ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.imported);
            ConfigTrail.Uuid = result.TargetAccountUuid;
            ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountTitle), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).Title),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountUuid), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).Uuid),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).IdKey),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountStatus), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).Status),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRepository), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).Repository),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountLastTaskType), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).LastTaskType),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountRank), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).Rank),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountChildSorting), Scripty.Service.Model.Accounts.ByUuid(result.TargetAccountUuid, StatusSelection.Active).ChildSorting)
            };
            ConfigTrailList.Add(ConfigTrail);
            ConfigTrailList.AddRange(result.ConfigTrailList);
          }
          else
          {
            MessageBox.Show(System.IO.Path.GetFileName(ImportFilePath) + " import was not successful - " + result.Feedback, MessageBox_accountImportingError, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
          }
          Invoke((System.Action)(() => PercentageIndicator(toDo, ++done, labelName)));
        }
        // The folder of the first chosen file becomes the default import folder for the next
        // dialog.
        if (AccountFilePathCollection.Count() > 0)
        {
          Scripty.Service.Settings.SetDefaultImport(System.IO.Path.GetDirectoryName(AccountFilePathCollection[0]));
        }
        // The manipulation flag is not set here, so SaveSelection keeps the earlier row indices if
        // the filter did not change.
        Invoke((System.Action)(() => UpdateAccountList()));
        Invoke((System.Action)(() => ListViewHideHorizontalScrollBar()));
        Invoke((System.Action)(() => ButtonBackgroundWorkingIndicator(false, "btn_vAccount_import", vHome.SvgImportItem, vHome.SvgImportDisabledItem)));
        Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
      }
    }
    /// <summary>
    /// Opens a multi-select file dialog at the saved import folder and hands the chosen paths to
    /// the import worker. Cancelling the dialog, or a busy worker, does nothing.
    /// </summary>
    private void event_importAccount_Click(object sender, EventArgs e)
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        try
        {
          if (backgroundWorkerImportAccounts.IsBusy != true)
          {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
              openFileDialog.Title = MessageBox_accountImportingExplorerTitle.Replace("<appName>", "Scripty");
              openFileDialog.InitialDirectory = Scripty.Service.Settings.DefaultImport();
              openFileDialog.Filter = "All files (*.*)|*.* | Scripty|*.Scripty";
              // FilterIndex is one-based, so 2 selects the second filter entry of the filter
              // string.
              openFileDialog.FilterIndex = 2;
              // RestoreDirectory resets the process's current directory after the dialog closes.
              openFileDialog.RestoreDirectory = true;
              openFileDialog.Multiselect = true;
              if (openFileDialog.ShowDialog() == DialogResult.OK)
              {
                ButtonBackgroundWorkingIndicator(true, "btn_vAccount_import", vHome.SvgImportItem, vHome.SvgImportDisabledItem);
                backgroundWorkerImportAccounts.RunWorkerAsync(openFileDialog.FileNames);
              }
            }
          }
        }
        catch (Exception exc)
        {
          logger.Error(exc, "Import account failed");
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountExporting[6], buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// The clicked button's status is written into the Model toggles before the reload.
    /// SaveSelection then sees that AccountFilter no longer matches, drops the old selection, and
    /// the default account is selected.
    /// </summary>
    private void event_selectAccountListFilter_Click(object sender, EventArgs e)
    {
      ScriptyButton senderInformation = (ScriptyButton)sender;
      AccountListFilter(senderInformation.EP_Status);
      UpdateAccountList();
      ListViewHideHorizontalScrollBar();
    }
    #endregion
    #region Selection panel
    /// <summary>
    /// Save click from the overlay's icon or label; it only saves while the overlay is in
    /// AccountEditStuff mode.
    /// </summary>
    private void event_selectionPanelCreate_Click(object sender, EventArgs e)
    {
      var selectionPanel = (ScriptyRoundCornerPanelTop)this.Controls.Find("pnl_vAccounts_selectionPanel", true)[0];
      if (selectionPanel.EP_TaskSelectionType == AppAction.AccountEditStuff)
      {
        event_selectionPanelEditStuff_main();
      }
    }
    /// <summary>
    /// Hides the overlay without saving anything.
    /// </summary>
    private void event_selectionPanelCancel_Click(object sender, EventArgs e)
    {
      SelectionPanel(false, null, AppAction.None);
      ListViewHideHorizontalScrollBar();
    }
    /// <summary>
    /// Saves the overlay only in designer mode and only with a real title. The sorting value is the
    /// last space-separated word of the combo text, so "Task sorting type X" gives "X". Each of
    /// title and sorting is written, and recorded as an edited Trail entry, only if it differs from
    /// the stored value and its setter returns true. Then the list reloads, the overlay hides and
    /// the batch, possibly empty, is written.
    /// </summary>
    private void event_selectionPanelEditStuff_main()
    {
      if (Model.InstanceIsInDesignerMode == true)
      {
        List<Scripty.Service.Trail.Config> ConfigTrailList = new();
        var selectionPanel = (ScriptyRoundCornerPanelTop)Controls.Find("pnl_vAccounts_selectionPanel", true)[0];
        var selectionPanelTitle = (ScriptyTextBox)Controls.Find("txt_vAccounts_selectionPanel_title", true)[0];
        var selectionPanelChildSorting = (ScriptyComboBox)Controls.Find("cmb_vAccounts_sortingType", true)[0];
        string AccountUuid = selectionPanel.EP_AccountUuid;
        string AccountTitle = selectionPanelTitle.Text;
        string AccountChildSorting = selectionPanelChildSorting.Text.Split(' ').Last();
        if (AccountTitle.Length > 0 && AccountTitle != Placeholder_accountTitle)
        {
          // The stored values are looked up with StatusSelection.All.
          if (Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).Title != AccountTitle && Scripty.Service.Model.Accounts.RememberTitle(AccountUuid, AccountTitle))
          {
            Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
            ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.edited);
            ConfigTrail.Uuid = AccountUuid;
            ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountTitle), AccountTitle),
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountIdKey), Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).IdKey)
            };
            ConfigTrailList.Add(ConfigTrail);

          }
          // The && means SetChildSortingType runs only when the stored value differs.
          if (Scripty.Service.Model.Accounts.ByUuid(AccountUuid, StatusSelection.All).ChildSorting != AccountChildSorting && Scripty.Service.Model.Accounts.SetChildSortingType(AccountUuid, Scripty.Service.Model.GetChildSortingFromString(AccountChildSorting)))
          {
            Scripty.Service.Trail.Config ConfigTrail = new Scripty.Service.Trail.Config();
            ConfigTrail.Action = Convert.ToInt32(Scripty.Service.Trail.ConfigAction.edited);
            ConfigTrail.Uuid = AccountUuid;
            ConfigTrail.UuidType = Convert.ToInt32(Scripty.Service.Trail.ConfigUuidtype.account);
            ConfigTrail.ResultCollection = new List<Scripty.Service.Trail.Config.Result>()
            {
              Scripty.Service.Trail.AddChangedValueToResult(Convert.ToInt32(Scripty.Service.Trail.ConfigProperty.accountChildSorting), AccountChildSorting)
            };
            ConfigTrailList.Add(ConfigTrail);
          }
          UpdateAccountList();
          SelectionPanel(false, null, AppAction.AccountEditStuff);
          Scripty.Service.Trail.PropertiesChangedTrail(ConfigTrailList);
        }
        else
        {
          MessageBox.Show(MessageBox_accountTitle, MessageBox_accountEditingWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_accountEditingWarning, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);
      }
    }
    /// <summary>
    /// Opens the log directory in Explorer. The path is taken from the header label by removing the
    /// "Log directory: " prefix, and a label holding only the placeholder word falls back to the
    /// default log directory. Failures to start Explorer are logged.
    /// </summary>
    private void event_selectLogDestination_Click(object sender, EventArgs e)
    {
      var label = (Label)Controls.Find("lab_vAccounts_selectLogDestination", true)[0];
      string LogPath = label.Text;
      if (LogPath == Placeholder_logDestination)
      {
        LogPath = Scripty.Service.Model.DefaultAppDirectories(AppDirectories.Log);
      }
      LogPath = LogPath.Replace(Placeholder_logDestination + ": ", "");
      try
      {
        System.Diagnostics.Process.Start("explorer.exe", LogPath);
      }
      catch (Exception exc)
      {
        logger.Error(exc, "Can't open file explorer");
      }
    }
    /// <summary>
    /// Enter in the overlay's title field saves; any other key first removes the placeholder.
    /// </summary>
    private void event_selectionPanelEditTextTitle_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        event_selectionPanelEditStuff_main();
      }
      else
      {
        PlaceholderKeyDown("txt_vAccounts_selectionPanel_title", Placeholder_accountTitle);
      }
    }
    /// <summary>
    /// Enter in the sorting combo saves the overlay as well.
    /// </summary>
    private void event_selectionPanelEditSortingType_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        event_selectionPanelEditStuff_main();
      }
    }
    #endregion
    #endregion
    #region Eventhandler
    /// <summary>
    /// Builds the layout in dependency order: the frame must exist before the toolbar, list and
    /// create container look it up, and the container before its buttons. The background is added
    /// last so it sits behind the rest. Finally the list is loaded from the stored toggles and the
    /// returned filter highlights the matching button.
    /// </summary>
    private void event_vAccounts_Load(object sender, EventArgs e)
    {
      Layout_vAccounts_header();
      Layout_vAccounts_frame();
      Layout_vAccounts_selectAccount();
      Layout_vAccounts_newAccount();
      Layout_vAccounts_button_newAccount_create(ButtonText_createAccount);
      Layout_vAccounts_button_newAccount_cancel(ButtonText_cancel);
      Layout_vAccounts_selectionPanel();
      Layout_vAccounts_background();
      AccountListFilter(UpdateAccountList());
      ListViewHideHorizontalScrollBar();
    }
    /// <summary>
    /// Clicking the current sort column reverses the order; clicking a new column sorts it
    /// ascending. Sort then reorders the rows with lvwColumnSorter.
    /// </summary>
    private void event_listView_ColumnClick(object? sender, ColumnClickEventArgs e)
    {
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
      listViewAccounts.Sort();
    }
    /// <summary>
    /// Clears each indicator whose done time is more than 5000 ms old and resets the time to null,
    /// so each indicator is cleared once per finished action.
    /// </summary>
    private void event_CheckEvery2Seconds_check(object? sender, EventArgs e)
    {
      foreach (ScriptyLabel indicator in new ScriptyLabel[] { indicatorDeactivate, indicatorReactivate, indicatorDelete, indicatorImport, indicatorExport })
      {
        if (indicator.EP_IndicatorDone.HasValue && indicator.EP_IndicatorDone < DateTime.Now.AddMilliseconds(-waitBeforHideIndicatorAgainInMilliseconds))
        {
          indicator.EP_IndicatorDone = null;
          indicator.Text = "";
        }
      }
    }
    /// <summary>
    /// Counts running runners per listed account, using one GetCollectionList snapshot per tick,
    /// and writes the count into the Running tasks column. A cell is rewritten only when its count
    /// differs from the last tick or its UUID was not seen before, which avoids repainting
    /// unchanged rows.
    /// </summary>
    private void event_CheckEverySecond_check(object? sender, EventArgs e)
    {
      ListView listView = listViewAccounts;
      List<Scripty.Service.Runner> RunnerCollection = Scripty.Service.Runner.GetCollectionList();
      List<KeyValuePair<string, int>> CurrentUpdateState = new List<KeyValuePair<string, int>>();
      for (int itemIndex = 0; itemIndex < listView.Items.Count; itemIndex++)
      {
        string AccountUuid = listView.Items[itemIndex].Text;
        int runningTasks = 0;
        for (int runnerIndex = 0; runnerIndex < RunnerCollection.Count; runnerIndex++)
        {
          if (RunnerCollection[runnerIndex].TaskIsRunning && RunnerCollection[runnerIndex].AccountUuid == AccountUuid)
          {
            runningTasks++;
          }
        }
        bool foundLastState = false;
        int lastRunningTasks = 0;
        for (int stateIndex = 0; stateIndex < RunnerCollectionLastUpdateState.Count; stateIndex++)
        {
          if (RunnerCollectionLastUpdateState[stateIndex].Key == AccountUuid)
          {
            lastRunningTasks = RunnerCollectionLastUpdateState[stateIndex].Value;
            foundLastState = true;
            break;
          }
        }
        if (foundLastState)
        {
          if (lastRunningTasks != runningTasks)
          {
            listView.Items[itemIndex].SubItems[4].Text = runningTasks.ToString();
          }
          CurrentUpdateState.Add(new KeyValuePair<string, int>(AccountUuid, runningTasks));
        }
        else
        {
          CurrentUpdateState.Add(new KeyValuePair<string, int>(AccountUuid, runningTasks));
          listView.Items[itemIndex].SubItems[4].Text = runningTasks.ToString();
        }
      }
      // The snapshot is replaced with only the currently listed accounts, so accounts that left
      // the list drop out of the comparison.
      RunnerCollectionLastUpdateState = new List<KeyValuePair<string, int>>(CurrentUpdateState);
    }
    #endregion
    #region Placeholder
    /// <summary>
    /// LostFocus on the overlay title field restores the placeholder when the field is blank.
    /// </summary>
    private void event_selectionPanelTitlePlaceholder_add(object? sender, EventArgs e)
    {
      PlacholderAdd("txt_vAccounts_selectionPanel_title", Placeholder_accountTitle);
    }
    private void event_selectionPanelTitlePlaceholder_KeyUp(object? sender, KeyEventArgs e)
    {
      PlaceholderKeyUp("txt_vAccounts_selectionPanel_title", Placeholder_accountTitle);
    }
    /// <summary>
    /// A click runs the same empty-check as KeyUp, restoring the placeholder if the field is empty.
    /// </summary>
    private void event_selectionPanelTitlePlaceholder_ClickText(object? sender, EventArgs e)
    {
      PlaceholderKeyUp("txt_vAccounts_selectionPanel_title", Placeholder_accountTitle);
    }
    /// <summary>
    /// Puts the dimmed placeholder into the named text box when its text is empty or only
    /// whitespace.
    /// </summary>
    private void PlacholderAdd(string Name, string Placeholder)
    {
      var textBox = (TextBox)Controls.Find(Name, true)[0];
      if (string.IsNullOrWhiteSpace(textBox.Text))
      {
        textBox.Text = Placeholder;
        textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      }
    }
    /// <summary>
    /// Puts the dimmed placeholder back only when the text is completely empty; whitespace is left
    /// alone.
    /// </summary>
    private void PlaceholderKeyUp(string Name, string Placeholder)
    {
      var textBox = (TextBox)Controls.Find(Name, true)[0];
      if (textBox.Text.Length == 0)
      {
        textBox.Text = Placeholder;
        textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
      }
    }
    /// <summary>
    /// Removes every occurrence of the placeholder from the text and switches to the normal color,
    /// so typing starts in a clean field.
    /// </summary>
    private void PlaceholderKeyDown(string Name, string Placeholder)
    {
      var textBox = (TextBox)Controls.Find(Name, true)[0];
      if (textBox.Text.Length > 0)
      {
        textBox.Text = textBox.Text.Replace(Placeholder, "");
        textBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
      }
    }
    /// <summary>
    /// Focuses the named text box with nothing selected. The caret goes to the start when the
    /// placeholder is showing and to the end of real text, and the color is set to match each case.
    /// </summary>
    private void PlaceholderFocuse(string Name, string Placeholder)
    {
      var textBox = (TextBox)Controls.Find(Name, true)[0];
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
    #endregion

    /// <summary>
    /// Disposes the components container when one exists, then lets the base form dispose its
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      components = new Container();
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(800, 450);
      Text = "Form1";
    }
  }
}
