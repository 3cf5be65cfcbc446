/*
 * Drives the accounts view through its controls and its private event handlers, then checks the
 * results in Model. The constructor opens the Accounts view, clears the recorded messages and
 * answers every question with Yes, so each test starts from that state. Select and Create
 * reproduce what a user does before a handler is called. The tests cover the filter buttons,
 * creating accounts under the licence limit, editing, changing status, export and import,
 * double-click and designer mode. Each test body runs inside Gui.Run.
 */
using System.Windows.Forms;
using Scripty.Dashboard;
using Keys = System.Windows.Forms.Keys;

namespace Scripty.Tests
{
    public class AccountsView
    {
        static vAccounts View => Views.viewAccounts;
        static ListView List => Gui.Find<ListView>(View, "lst_vAccounts_selectAccountList");

        public AccountsView()
        {
            Gui.Open(Views.vType.Accounts);
            Gui.Messages.Clear();
            Gui.Answer = DialogResult.Yes;
        }

        static void Select(params string[] AccountUuids)
        {
            ((Button)View.Controls.Find("btn_vAccounts_filter", true)[2]).PerformClick();
            // Every item is set, so any account not named is deselected; an item's Text is the
            // account uuid.
            foreach (ListViewItem Item in List.Items) Item.Selected = AccountUuids.Contains(Item.Text);
        }

        static void Create(string Title, bool Enter)
        {
            Gui.Find<TextBox>(View, "txt_vAccounts_createAccount_titleInput").Text = Title;
            // Enter goes through the key-down handler and otherwise the click handler, so tests
            // can cover both ways of creating an account.
            if (Enter) Gui.Call(View, "event_newAccountEnter_KeyDown", null, Gui.Key(Keys.Enter));
            else Gui.Call(View, "event_newAccountEnter_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void FilterButtonsShowCountsAndFilterTheList() => Gui.Run(() =>
        {
            string Active = Model.Accounts.Add("Filtered active"), Inactive = Model.Accounts.Add("Filtered inactive");
            Model.Accounts.Disable(Inactive);
            // Reopening the view refreshes the list and the counts on the filter buttons, so both
            // include the two accounts just added.
            View.OpenViewEvent();
            Button[] Filters = View.Controls.Find("btn_vAccounts_filter", true).Cast<Button>().ToArray();

            // The second button shows only inactive accounts, and its text carries their count in
            // parentheses.
            Filters[1].PerformClick();
            Assert.Contains(List.Items.Cast<ListViewItem>(), i => i.Text == Inactive);
            Assert.DoesNotContain(List.Items.Cast<ListViewItem>(), i => i.Text == Active);
            Assert.Contains("(" + Model.Accounts.All(Model.StatusSelection.Inactive).Count + ")", Filters[1].Text);
            Filters[2].PerformClick();
            Assert.Equal(Model.Accounts.All(Model.StatusSelection.Active).Count + Model.Accounts.All(Model.StatusSelection.Inactive).Count, List.Items.Count);
            Filters[0].PerformClick();
            Assert.DoesNotContain(List.Items.Cast<ListViewItem>(), i => i.Text == Inactive);
        });

        [Fact]
        public void CreateRefusesAnEmptyTitleAndKeepsTheLicenceLimit() => Gui.Run(() =>
        {
            int Before = Model.Accounts.All().Count;
            // An empty title creates nothing and gives exactly one message, because the
            // constructor cleared the messages.
            Create("", true);
            Assert.Single(Gui.Messages);
            Create("Created by Enter", true);
            Assert.True(Gui.Find<Panel>(View, "pnl_vAccounts_containerCreateNew").Visible);
            Assert.Equal(Before + 1, Model.Accounts.All().Count);

            // The limit counts active and inactive accounts together; for example, 3 active and 1
            // inactive give Used 4, and the refusal must contain "(4/4)".
            int Used = Model.Accounts.All().Count + Model.Accounts.All(Model.StatusSelection.Inactive).Count;
            License.licensedAccountsAmount = Used;
            try { Create("Over the limit", false); }
            finally { License.SetLicense(License.LicenseType.Executive); }
            Assert.Equal(Before + 1, Model.Accounts.All().Count);
            Assert.Contains("(" + Used + "/" + Used + ")", Gui.Messages.Last());
        });

        [Fact]
        public void EditStoresTitleAndSortingOnSaveOnly() => Gui.Run(() =>
        {
            string Account = Model.Accounts.Add("Before edit");
            Select(Account);
            Gui.Call(View, "event_accountEditStuff_Click", null, EventArgs.Empty);
            Gui.Find<TextBox>(View, "txt_vAccounts_selectionPanel_title").Text = "After edit";
            Gui.Find<ComboBox>(View, "cmb_vAccounts_sortingType").SelectedIndex = (int)Model.SortingType.Ranking;
            // Cancel must discard the edited title; only the create/save handler at the second
            // attempt stores it.
            Gui.Call(View, "event_selectionPanelCancel_Click", null, EventArgs.Empty);
            Assert.Equal("Before edit", Model.Accounts.ByUuid(Account).Title);

            Gui.Call(View, "event_accountEditStuff_Click", null, EventArgs.Empty);
            Gui.Find<TextBox>(View, "txt_vAccounts_selectionPanel_title").Text = "After edit";
            Gui.Find<ComboBox>(View, "cmb_vAccounts_sortingType").SelectedIndex = (int)Model.SortingType.Ranking;
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            Assert.Equal("After edit", Model.Accounts.ByUuid(Account).Title);
            // The Ranking index chosen in the combo box is stored as the propertiesValue_ranking
            // value.
            Assert.Equal(Model.propertiesValue_ranking, Model.Accounts.ByUuid(Account).ChildSorting);

            // An inactive account opens with its own sorting and keeps it on save
            Model.Accounts.Disable(Account);
            Select(Account);
            Gui.Call(View, "event_accountEditStuff_Click", null, EventArgs.Empty);
            Assert.Equal((int)Model.SortingType.Ranking, Gui.Find<ComboBox>(View, "cmb_vAccounts_sortingType").SelectedIndex);
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            // StatusSelection.All is passed because the account is inactive by now.
            Assert.Equal(Model.propertiesValue_ranking, Model.Accounts.ByUuid(Account, Model.StatusSelection.All).ChildSorting);
        });

        [Fact]
        public void DeactivateReactivateAndDeleteOnlyInactive() => Gui.Run(() =>
        {
            string Account = Model.Accounts.Add("Status changes");
            Select(Account);
            // Deleting an active account is refused: the test waits for two messages and the
            // account still exists.
            Gui.Call(View, "event_deleteAccount_Click", null, EventArgs.Empty);
            Assert.True(Gui.Until(() => Gui.Messages.Count == 2));
            Assert.True(Model.Accounts.Exists(Account));

            Gui.Pump(300);
            Select(Account);
            Gui.Call(View, "event_disableAccount_Click", null, EventArgs.Empty);
            Assert.True(Gui.Until(() => Model.Accounts.Exists(Account, Model.StatusSelection.Inactive)));
            Gui.Pump(300);
            Select(Account);
            Gui.Call(View, "event_reactivateAccount_Click", null, EventArgs.Empty);
            Assert.True(Gui.Until(() => Model.Accounts.Exists(Account)));
            Gui.Pump(300);
            // The account is disabled through Model, because only an inactive account can be
            // deleted.
            Model.Accounts.Disable(Account);
            Select(Account);
            Gui.Call(View, "event_deleteAccount_Click", null, EventArgs.Empty);
            Assert.True(Gui.Until(() => Model.Accounts.Exists(Account, Model.StatusSelection.Deleted)));
        });

        [Fact]
        public void ExportThenImportBringsTheAccountBack() => Gui.Run(() =>
        {
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            // A fresh, empty export folder makes "exactly one file" proof that the export wrote
            // it.
            Settings.Edit("defaultExport", Folder);
            string Task = Given.Task("Powershell", "Write-Host 'exported'", out string Account);
            Model.Accounts.RememberTitle(Account, "Exported account");
            Select(Account);
            Gui.Call(View, "event_exportAccount_Click", null, EventArgs.Empty);
            Assert.True(Gui.Until(() => Directory.GetFiles(Folder).Length == 1));

            int Before = Model.Accounts.All().Count;
            ((System.ComponentModel.BackgroundWorker)Gui.Field(View, "backgroundWorkerImportAccounts")).RunWorkerAsync(Directory.GetFiles(Folder));
            Assert.True(Gui.Until(() => Model.Accounts.All().Count == Before + 1));
            // The newest account is taken as the imported one; its task file must hold the
            // original script text.
            Model.Accounts Imported = Model.Accounts.All().Last();
            Assert.Equal("Exported account", Imported.Title);
            Assert.Equal("Write-Host 'exported'", File.ReadAllText(Model.Accounts.Children(Imported.Uuid).Single().Path));
        });

        [Fact]
        public void DoubleClickOpensTheAccountsTasks() => Gui.Run(() =>
        {
            string Account = Model.Accounts.Add("Opened account");
            Select(Account);
            Gui.Call(View, "event_selectAccountListItem_DoubleClick", null, EventArgs.Empty);
            Gui.Pump(400);
            // Double-click makes the account the default and switches to the Tasks view.
            Assert.Equal(Account, Model.Accounts.DefaultUuid());
            Assert.Equal(Views.vType.Tasks, Views.CurrentView);
        });

        [Fact]
        public void ChangesAreRefusedOutsideDesignerModeAndTrailedInside() => Gui.Run(() =>
        {
            // The row count of config_trail is read before and after, so a create in designer mode
            // must add exactly one row.
            long Trails = Given.ConfigTrails();
            Create("Trailed account", false);
            Assert.Equal(Trails + 1, Given.ConfigTrails());

            int Before = Model.Accounts.All().Count;
            Model.InstanceIsInDesignerMode = false;
            // Designer mode is restored in finally because Given.App asserts it for every later
            // test.
            try { Create("Refused account", false); }
            finally { Model.InstanceIsInDesignerMode = true; }
            Assert.Equal(Before, Model.Accounts.All().Count);
            Assert.Contains("designer mode", Gui.Messages.Last());
        });
    }
}
