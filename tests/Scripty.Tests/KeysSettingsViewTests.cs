/*
 * Drives the Keys and Settings views through their handlers on the shared main window and checks
 * what lands in the key and settings stores. Each test class opens its view in its constructor,
 * which xunit runs before every test, and clears the recorded message-box texts so a test only
 * sees its own messages. Handlers are invoked by name through Gui.Call with the arguments their
 * controls would pass, and the tests read back through Keys, Settings and the trail count from
 * Given.
 */
using System.Windows.Forms;
using Scripty.Dashboard;
using Keys = Scripty.Service.Keys;
using Key = System.Windows.Forms.Keys;

namespace Scripty.Tests
{
    public class KeysView
    {
        static vKeys View => Views.viewKeys;
        static ListView List => Gui.Find<ListView>(View, "lst_vKeys_selectKeyList");

        /// <summary>
        /// Gui.Answer is static and shared, so it is set back to Yes here in case an earlier test
        /// changed it.
        /// </summary>
        public KeysView()
        {
            Gui.Open(Views.vType.Keys);
            Gui.Messages.Clear();
            Gui.Answer = DialogResult.Yes;
        }

        /// <summary>
        /// The third filter button lists a key whether it is active or inactive, which the
        /// inactive-key tests rely on; the loop then leaves exactly the matching row selected and
        /// clears all the others.
        /// </summary>
        static void Select(string KeyUuid)
        {
            ((Button)View.Controls.Find("btn_vKeys_filter", true)[2]).PerformClick();
            foreach (ListViewItem Item in List.Items) Item.Selected = Item.Text == KeyUuid;
        }

        /// <summary>
        /// Returns null when the current filter hides the key, which the filter assertions use to
        /// check that a row is absent.
        /// </summary>
        static ListViewItem Row(string KeyUuid) => List.Items.Cast<ListViewItem>().SingleOrDefault(i => i.Text == KeyUuid);

        [Fact]
        public void ListShowsNameLastChangeAndStatusAndFilters() => Gui.Run(() =>
        {
            string Active = Keys.Add("Listed active"), Inactive = Keys.Add("Listed inactive");
            Keys.RememberPassword(Active, "pw");
            Keys.Disable(Inactive);
            Button[] Filters = View.Controls.Find("btn_vKeys_filter", true).Cast<Button>().ToArray();
            Filters[0].PerformClick();
            Assert.Null(Row(Inactive));
            Assert.EndsWith("Listed active", Row(Active).SubItems[1].Text);
            // The last-change column of a key whose password was set starts with a dd.mm.yyyy date
            // followed by a space.
            Assert.Matches(@"^\d\d\.\d\d\.\d{4} ", Row(Active).SubItems[2].Text);
            Filters[1].PerformClick();
            Assert.Null(Row(Active));
            // The inactive filter's button text carries the number of inactive keys in
            // parentheses, taken here from the store rather than from the list.
            Assert.Contains("(" + Keys.All(Model.StatusSelection.Inactive).Count + ")", Filters[1].Text);
            // The inactive key never had a password remembered, so its last-change column reads
            // never, compared without regard to case.
            Assert.Equal("never", Row(Inactive).SubItems[2].Text.ToLower());
            Filters[2].PerformClick();
            // Ctrl+A is sent straight to the list's KeyDown handler with the list as sender, and
            // must select every row the third filter shows.
            Gui.Call(View, "event_selectKeyListItem_KeyDown", List, new KeyEventArgs(Key.A | Key.Control));
            Assert.Equal(List.Items.Count, List.SelectedItems.Count);
        });

        [Fact]
        public void CreateStoresNameAndPasswordAndRefusesAnEmptyName() => Gui.Run(() =>
        {
            int Before = Keys.All().Count;
            Gui.Find<TextBox>(View, "txt_vKeys_createKey_nameInput").Text = "";
            Gui.Find<TextBox>(View, "txt_vKeys_createKey_passwordInput").Text = "secret";
            // Enter in the name box with an empty name must only raise one message box, which the
            // hand answers and records.
            Gui.Call(View, "event_newKeyEnter_KeyDown", null, Gui.Key(Key.Enter));
            Assert.Single(Gui.Messages);
            Gui.Find<TextBox>(View, "txt_vKeys_createKey_nameInput").Text = "Created key";
            Gui.Find<TextBox>(View, "txt_vKeys_createKey_passwordInput").Text = "secret";
            // Enter in the password box is the second way to submit, and it stores the name and
            // the password together.
            Gui.Call(View, "event_newKeyPasswordEnter_KeyDown", null, Gui.Key(Key.Enter));
            Keys Created = Keys.All().Single(k => k.Name == "Created key");
            Assert.Equal(Before + 1, Keys.All().Count);
            Assert.Equal("secret", Keys.Password(Created.Uuid));
        });

        [Fact]
        public void EditSavesNameAndPasswordAndCancelKeepsThem() => Gui.Run(() =>
        {
            string Key = Keys.Add("Before edit");
            Keys.RememberPassword(Key, "old");
            Select(Key);
            // The edit is first cancelled, so the stored name must stay unchanged; the second
            // round saves through the panel's create handler.
            Gui.Call(View, "event_KeyEditStuff_Click", null, EventArgs.Empty);
            Gui.Find<TextBox>(View, "txt_vKeys_selectionPanel_name").Text = "After edit";
            Gui.Call(View, "event_selectionPanelCancel_Click", null, EventArgs.Empty);
            Assert.Equal("Before edit", Keys.ByUuid(Key).Name);

            Gui.Call(View, "event_KeyEditStuff_Click", null, EventArgs.Empty);
            Gui.Find<TextBox>(View, "txt_vKeys_selectionPanel_name").Text = "After edit";
            Gui.Find<TextBox>(View, "txt_vKeys_selectionPanel_password").Text = "new";
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            Assert.Equal("After edit", Keys.ByUuid(Key).Name);
            Assert.Equal("new", Keys.Password(Key));
        });

        [Fact]
        public void EditingAnInactiveKeyWithoutRenameWritesNoRenameTrail() => Gui.Run(() =>
        {
            string Key = Keys.Add("Inactive edit");
            Keys.RememberPassword(Key, "pw");
            Keys.Disable(Key);
            Select(Key);
            Gui.Call(View, "event_KeyEditStuff_Click", null, EventArgs.Empty);
            // Trails are counted only after the edit panel is open, so the check covers the save
            // alone: saving an inactive key with its name unchanged must add no trail.
            long Trails = Given.ConfigTrails();
            Gui.Call(View, "event_selectionPanelCreate_Click", null, EventArgs.Empty);
            Assert.Equal(Trails, Given.ConfigTrails());
        });

        [Fact]
        public void DeactivateSkipsKeysOfRunningTasksByName() => Gui.Run(() =>
        {
            // Given.Task returns a task and its account; the key named Busy key is attached to
            // that task so the running-task check can find it.
            string Task = Given.Task("Powershell", "", out string Account);
            Given.Key(Task, Account, "Busy key", "pw");
            string Key = Keys.All().Single(k => k.Name == "Busy key").Uuid;
            Runner.AddToUniqueCollection(Account, Model.Accounts.Tasks.ByUuid(Task), 0);
            // The task is marked running in a try block and finished in finally, so later tests
            // never see it still running even if the handler throws.
            Runner.SetTaskRunning(Task);
            try
            {
                Select(Key);
                Gui.Call(View, "event_disableKey_Click", null, EventArgs.Empty);
            }
            finally { Runner.SetTaskFinishedBackground(Task); }
            // Deactivation is refused while the task runs, the key stays active and the message
            // names the key.
            Assert.True(Keys.Exists(Key));
            Assert.Contains("Busy key", Gui.Messages.Last());

            Select(Key);
            Gui.Call(View, "event_disableKey_Click", null, EventArgs.Empty);
            Assert.True(Keys.Exists(Key, Model.StatusSelection.Inactive));
            Select(Key);
            Gui.Call(View, "event_reactivateKey_Click", null, EventArgs.Empty);
            Assert.True(Keys.Exists(Key));
            Select(Key);
            // Deleting an active key is refused, so it still exists as active; only after
            // disabling it does the delete move it to the deleted state.
            Gui.Call(View, "event_deleteKey_Click", null, EventArgs.Empty);
            Assert.True(Keys.Exists(Key));
            Keys.Disable(Key);
            Select(Key);
            Gui.Call(View, "event_deleteKey_Click", null, EventArgs.Empty);
            Assert.True(Keys.Exists(Key, Model.StatusSelection.Deleted));
        });

        [Fact]
        public void ChangesAreRefusedOutsideDesignerModeAndTrailedInside() => Gui.Run(() =>
        {
            string Key = Keys.Add("Designer key");
            Select(Key);
            long Trails = Given.ConfigTrails();
            Gui.Call(View, "event_disableKey_Click", null, EventArgs.Empty);
            Assert.True(Given.ConfigTrails() > Trails);
            Select(Key);
            // The designer-mode flag is static and shared by every test, so finally puts it back
            // to true whatever the handler does.
            Model.InstanceIsInDesignerMode = false;
            try { Gui.Call(View, "event_reactivateKey_Click", null, EventArgs.Empty); }
            finally { Model.InstanceIsInDesignerMode = true; }
            // The reactivation was refused, so the key is still inactive and the last message
            // mentions designer mode.
            Assert.True(Keys.Exists(Key, Model.StatusSelection.Inactive));
            Assert.Contains("designer mode", Gui.Messages.Last());
        });
    }

    public class SettingsView
    {
        static vSettings View => Views.viewSettings;
        /// <summary>
        /// All setting boxes share one control name, so Find with searchAllChildren returns each of
        /// them, told apart by EP_SettingsKey.
        /// </summary>
        static ScriptyTextBox[] Boxes => View.Controls.Find("txt_vSettings_itemInput", true).Cast<ScriptyTextBox>().ToArray();

        public SettingsView()
        {
            Gui.Open(Views.vType.Settings);
            Gui.Messages.Clear();
            Gui.Answer = DialogResult.Yes;
        }

        /// <summary>
        /// Clicking a box puts it into edit mode, then Enter submits the text; Single fails if no
        /// box or more than one box has the setting key.
        /// </summary>
        static void Type(string Setting, string Value)
        {
            ScriptyTextBox Box = Boxes.Single(b => b.EP_SettingsKey == Setting);
            Gui.Call(View, "event_editSettings_Click", Box, EventArgs.Empty);
            Box.Text = Value;
            Gui.Call(View, "event_editSettings_KeyDown", Box, Gui.Key(Key.Enter));
        }

        [Fact]
        public void ListsAllSettingsWithTheirStoredValues() => Gui.Run(() =>
        {
            // The view is expected to show exactly fifteen settings, each box text ending with a
            // colon, a space and the stored value.
            Assert.Equal(15, Boxes.Length);
            Assert.All(Boxes, b => Assert.EndsWith(": " + Settings.Edit(b.EP_SettingsKey), b.Text));
        });

        [Fact]
        public void EditStoresAcceptedValuesOnly() => Gui.Run(() =>
        {
            // Settings.Edit with one argument reads a value and with two stores one; both rejected
            // inputs must leave the values and the trail count unchanged.
            long Trails = Given.ConfigTrails();
            Type("maxVisibleStreamLinks", "abc");
            Type("powershellVerbose", "maybe");
            Assert.Equal("200", Settings.Edit("maxVisibleStreamLinks"));
            Assert.Equal("false", Settings.Edit("powershellVerbose"));
            Assert.Equal(Trails, Given.ConfigTrails());
            View.CloseViewEvent();
            Type("maxVisibleStreamLinks", "150");
            Assert.Equal("150", Settings.Edit("maxVisibleStreamLinks"));
            // An accepted value writes exactly one trail and is shown in its box.
            Assert.Equal(Trails + 1, Given.ConfigTrails());
            Assert.EndsWith(": 150", Boxes.Single(b => b.EP_SettingsKey == "maxVisibleStreamLinks").Text);

            // Enter again on a saved box stores nothing
            string Editor = Settings.Edit("defaultEditor");
            Type("defaultEditor", Editor);
            Gui.Call(View, "event_editSettings_KeyDown", Boxes.Single(b => b.EP_SettingsKey == "defaultEditor"), Gui.Key(Key.Enter));
            Assert.Equal(Editor, Settings.Edit("defaultEditor"));
        });

        [Fact]
        public void ResetStoresEveryDefault() => Gui.Run(() =>
        {
            Settings.Edit("guiUpdateConsole", "77");
            Gui.Call(View, "event_resetSettings_Click", null, EventArgs.Empty);
            // Each row of Settings.Collection holds the setting key at index 0 and the value the
            // reset must store at index 3.
            Assert.All(Settings.Collection, s => Assert.Equal(s[3], Settings.Edit(s[0])));
        });
    }
}
