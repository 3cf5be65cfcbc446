/*
 * Builds a borderless settings view that shows each entry of Settings.Collection as a numbered
 * read-only row, lets the user edit one row at a time, and writes values back through
 * Settings.Edit. The constructor only sets form properties and hooks Load and Resize; the Load
 * handler then builds the child controls, and later steps find earlier panels by name.
 * Settings.ItemIsEditing holds the key of the row in edit mode and is shared by the click, key,
 * reset and close handlers. Confirmed edits and resets are recorded through
 * Trail.PropertiesChangedTrail, keyed by the setting's position in Model.PropertiesNodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Scripty.Service;
using Keys = System.Windows.Forms.Keys;

using NLog;

namespace Scripty.Dashboard
{
    public class vSettings : Form
    {
        private static readonly string Form_title = "Settings - Let's configure it until it doesn't work any more...";
        /// <summary>
        /// The "&lt;number&gt;" token is replaced with the length of Settings.Collection once all
        /// rows are built in Layout_vSettings_items.
        /// </summary>
        private static readonly string SettingsListInfo = "Available active configurations (<number>)   Please restart application after changing settings...";
        /// <summary>
        /// Serves as the prefix of the config-directory label's text, and as the text that the
        /// label's click handler strips off to get back the bare path.
        /// </summary>
        private static readonly string Placeholder_configDestination = "Config directory";
        private static readonly string ButtonText_reset = "Reset settings";
        /// <summary>
        /// In each row's tooltip, "&lt;accepted&gt;" is replaced with column 2 of the setting entry
        /// and "&lt;default&gt;" with column 3.
        /// </summary>
        private static readonly string ToolTipText_default = "<accepted> - Default: <default>";
        private static readonly string MessageBox_instanceIsNotInDesignerMode = "This app instnace is not in designer mode, only one of multiple open app instances is in desginer mode";
        private static readonly string MessageBox_settingsEditingWarning = "Settings editing warning";
        /// <summary>
        /// Only indices 1, 3 and 6 are read: 1 is the reset confirmation question, 3 is its
        /// caption, and 6 is the caption of the designer-mode warning shown by the reset handler.
        /// </summary>
        private static readonly string[] MessageBox_resetSettings = new string[]
        {
            null,                                               // Message
            "Do you want to reset all active configurations",   // MessageBoxButtons
            null,                                               // MessageBoxIcon
            "Reset stettings...",                               // Caption
            null,
            null,
            "Settings reset warning"
        };

        /// <summary>
        /// Each entry is tagged with a ScriptyLogFile property whose path is built in the default
        /// log directory. It is used here only when Explorer cannot be started.
        /// </summary>
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger()
            .WithProperty("ScriptyLogFile", System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

        /// <summary>
        /// The host form. The view events use it to set its load-curtain flag and to return focus
        /// to its focus catcher.
        /// </summary>
        private vHome parentForm;
        /// <summary>
        /// This field is distinct from the inherited Controls property (capital C). Every
        /// Controls.Find call in this class searches that property, not this field.
        /// </summary>
        private Controls controls;

        /// <summary>
        /// Vertical offset where both the frame panel and the background panel start. The reset
        /// button's Top also subtracts it to convert form height into frame coordinates.
        /// </summary>
        private const int frameTop = 113;
        /// <summary>
        /// Frame size. It also drives the settings list size, the row widths and the horizontal
        /// position of the reset button.
        /// </summary>
        private const int frameWidth = 1080;
        private const int frameHeight = 737;

        /// <summary>
        /// The logging configuration is loaded from log.config in the default config directory
        /// before any layout work runs.
        /// </summary>
        public vSettings(vHome Parent)
        {
            // Load NLog configuration file (log.config)
            NLog.LogManager.Setup().LoadConfigurationFromFile(System.IO.Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Config), "log.config"));

            // Balanced by ResumeLayout(false) at the end of Layout_vSettings_Control_Form, so the
            // form-level properties set there apply without intermediate layout passes.
            SuspendLayout();
            // Called before any layout code reads Style colour strings through
            // ColorTranslator.FromHtml.
            Style.Colors();

            // Create controller
            controls = new Controls();

            // Only form properties and event hooks are set here. The header, frame, rows and
            // button are added later by event_vSettings_Load.
            Layout_vSettings_Control_Form();

            // The view events and the reset handler call into parentForm, so they require
            // construction to have finished.
            this.parentForm = Parent;
        }

        public void OpenViewEvent()
        {

        }

        public void VisibleViewEvent()
        {
            // Sets the host's OpenSwitchLoadCurtain flag to true once this view is shown.
            parentForm.OpenSwitchLoadCurtain = true;
        }

        /// <summary>
        /// Leaving the view discards any unconfirmed edit: every row goes back to read-only and
        /// shows the stored value. Clearing ItemIsEditing lets the next click on any row enter edit
        /// mode again.
        /// </summary>
        public void CloseViewEvent()
        {
            // Disable items
            DisableAllSettingItems();
            
            // Enable focus catcher to events for forms shortcuts
            parentForm.FocusCatcher();

            // Reset form state indicator
            Settings.ItemIsEditing = null;
        }


        // Events
        private void event_selectConfigDestination_Click(object sender, EventArgs e)
        {
            // The label is added by Layout_vSettings_header during Load, so index [0] exists
            // whenever the label can be clicked.
            string explorerPath = ((Label)Controls.Find("lab_vSettings_selectConfigDestination", true)[0]).Text;
            // If the label holds only the bare placeholder, the default config directory is used
            // instead.
            if (explorerPath == Placeholder_configDestination) explorerPath = Model.DefaultAppDirectories(Model.AppDirectories.Config);
            // Strips the "Config directory: " prefix, so "Config directory: <dir>" becomes "<dir>"
            // for Explorer.
            explorerPath = explorerPath.Replace(Placeholder_configDestination + ": ", "");
            // A failure to start Explorer is logged and not shown to the user.
            try { System.Diagnostics.Process.Start("explorer.exe", explorerPath); }
            catch (Exception ex) { logger.Error(ex, "Can't open file explorer"); }
        }

        /// <summary>
        /// Order matters here. The frame must exist before the rows and the reset button, because
        /// they look up pnl_vSettings_frame, pnl_vSettings_settingsList and pnl_vSettings_subTitle
        /// by name. The background is added last, which places it at the back of the z-order,
        /// beneath the frame it overlaps.
        /// </summary>
        private void event_vSettings_Load(object sender, EventArgs e)
        {
            Layout_vSettings_header();
            Layout_vSettings_frame();
            Layout_vSettings_items();
            Layout_vSettings_button_reset(ButtonText_reset);
            Layout_vSettings_background();
        }

        private void event_vSettings_Resize(object sender, EventArgs e)
        {
            // Resize can fire before Load has added the background panel, hence the length check.
            // Invalidating makes the rounded panel repaint at its new anchored size.
            if (Controls.Find("pnl_vSettings_background", true).Length != 0)
            {
                ((Panel)Controls.Find("pnl_vSettings_background", true)[0]).Invalidate();
            }
        }

        private void event_editSettings_Click(object sender, EventArgs e)
        {
            // Only row textboxes are wired to this handler, so the cast holds.
            ScriptyTextBox senderBox = (ScriptyTextBox)sender;

            // Clicking the row that is already being edited does nothing, so text typed so far is
            // kept.
            if (Settings.ItemIsEditing != senderBox.EP_SettingsKey)
            {
                // All rows are reset first, so at most one row is editable at any time.
                DisableAllSettingItems();
                senderBox.ReadOnly = false;
                senderBox.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
                // Removes the display prefix so only the raw value remains to edit. For example,
                // row 7 titled "Theme" goes from "007   Theme: dark" to "dark".
                senderBox.Text = senderBox.Text.Replace(senderBox.EP_SettingsIndex.ToString("D3") + "   " + senderBox.EP_SettingsTitle + ": ", "");

                Settings.ItemIsEditing = senderBox.EP_SettingsKey;
            }
        }

        private void event_editSettings_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter commits a change; other keys reach the textbox as usual.
            if (e.KeyCode == Keys.Enter)
            {
                // This check runs before the read-only check, so in a non-designer instance Enter
                // on any row shows the warning.
                if (!Model.InstanceIsInDesignerMode)
                {
                    MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_settingsEditingWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                ScriptyTextBox senderBox = (ScriptyTextBox)sender;
                // Enter on a row that is not in edit mode is ignored.
                if (senderBox.ReadOnly) return;
                string itemValue = senderBox.Text;

                // Settings.Edit with a value returns a result. The row commits only when that
                // result equals the typed text; otherwise it stays editable with the typed text,
                // no trail entry is written and the key press is not suppressed.
                if (Settings.Edit(senderBox.EP_SettingsKey, itemValue) == itemValue)
                {
                    senderBox.ReadOnly = true;
                    senderBox.ForeColor = ColorTranslator.FromHtml(Style.outputDoneColor);
                    // The one-argument Settings.Edit reads the stored value to rebuild the display
                    // text.
                    senderBox.Text = senderBox.EP_SettingsIndex.ToString("D3") + "   " + senderBox.EP_SettingsTitle + ": " + Settings.Edit(senderBox.EP_SettingsKey);

                    Settings.ItemIsEditing = null;

                    string appItem     = senderBox.EP_SettingsKey;
                    // Maps the settings key to its node name by upper-casing the first character,
                    // so "logLevel" becomes "Settings.LogLevel". The key must be non-empty.
                    // Array.IndexOf returns -1 when no node matches, and that value is passed on
                    // unchanged.
                    int appItemIndex   = Array.IndexOf(Model.PropertiesNodes, "Settings." + Char.ToUpper(appItem[0]) + appItem.Substring(1));
                    List<Trail.Config> configs = new List<Trail.Config>();

                    // One trail entry per change, with no uuid, carrying the node index and the
                    // new value.
                    configs.Add(
                        new Trail.Config()
                        {
                            Action                  = Trail.Action.APP_SETTING_CHANGE,
                            Uuid                    = null,
                            UuidType                = Model.UuidTypes.null_value,
                            ResultCollection        = new List<Trail.Config.Result>()
                            {
                                Trail.AddChangedValueToResult(
                                    appItemIndex,
                                    itemValue
                                )
                            }
                        }
                    );

                    Trail.PropertiesChangedTrail(configs);

                    // Marking the key as handled and suppressing it happens only after a
                    // successful commit, so Enter goes no further into the textbox.
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
        }

        private void event_resetSettings_Click(object sender, EventArgs e)
        {
            if (!Model.InstanceIsInDesignerMode)
            {
                MessageBox.Show(MessageBox_instanceIsNotInDesignerMode, MessageBox_resetSettings[6], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Settings are reset only if the user answers Yes.
            if (MessageBox.Show(MessageBox_resetSettings[1], MessageBox_resetSettings[3], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Every row textbox shares this name, so the search returns all of them. This
                // local variable hides the controls field.
                var controls = Controls.Find("txt_vSettings_itemInput", true);
                // Pairs each found row with Settings.Collection by position. This relies on Find
                // returning rows in the order Layout_vSettings_items created them, so row i
                // receives column 3 (the default) of entry i.
                int settingsIndex = 0;
                List<Trail.Config> configs = new List<Trail.Config>();

                foreach (ScriptyTextBox control in controls)
                {
                    control.ReadOnly = true;
                    control.ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                    // Writes the default through Settings.Edit and displays whatever value it
                    // returns, greyed out and read-only.
                    control.Text = control.EP_SettingsIndex.ToString("D3") + "   " + control.EP_SettingsTitle + ": " + Settings.Edit(control.EP_SettingsKey, Settings.Collection[settingsIndex][3]);

                    string appItem      = control.EP_SettingsKey;
                    int appItemIndex    = Array.IndexOf(Model.PropertiesNodes, "Settings." + Char.ToUpper(appItem[0]) + appItem.Substring(1));

                    configs.Add(
                        new Trail.Config()
                        {
                            Action = Trail.Action.APP_SETTING_RESET,
                            Uuid                    = null,
                            UuidType                = Model.UuidTypes.null_value,
                            ResultCollection        = new List<Trail.Config.Result>()
                            {
                                Trail.AddChangedValueToResult(appItemIndex, Settings.Collection[settingsIndex][3])
                            }
                        }
                    );

                    // Advances in step with the loop over rows, so it must not be skipped for any
                    // row.
                    settingsIndex++;
                }

                // Afterwards no row is in edit mode and focus returns to the host's focus catcher.
                parentForm.FocusCatcher();
                Settings.ItemIsEditing = null;
                
                // All resets are recorded in a single trail call, one entry per row.
                Trail.PropertiesChangedTrail(configs);
            }
        }


        /// <summary>
        /// Puts every row back to read-only display mode and drops any text typed but not
        /// committed.
        /// </summary>
        private void DisableAllSettingItems()
        {
            foreach (ScriptyTextBox control in Controls.Find("txt_vSettings_itemInput", true))
            {
                control.ReadOnly        = true;
                control.ForeColor       = ColorTranslator.FromHtml(Style.mainTextDisabledColor);
                // Each row is rebuilt as "NNN   Title: value" from the value currently stored, not
                // from the textbox contents.
                control.Text            = control.EP_SettingsIndex.ToString("D3") + "   " + control.EP_SettingsTitle + ": " + Settings.Edit(control.EP_SettingsKey);
            }
        }


        // Layouts
        private void Layout_vSettings_Control_Form()
        {
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = ColorTranslator.FromHtml(Style.mainColor);
            // The form is borderless, so this client size is its full size; the layout arithmetic
            // below reads Width and Height from it.
            ClientSize = new Size(1404, 850);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(0);
            Name = "vSettings";
            Text = "vSettings";
            Load += new EventHandler(event_vSettings_Load);
            Resize += new EventHandler(event_vSettings_Resize);
            DoubleBuffered = true;
            // Closes the SuspendLayout from the constructor without forcing an immediate layout
            // pass.
            ResumeLayout(false);
        }

        private void Layout_vSettings_background()
        {
            // Spans the full width from frameTop down. Its height extends 15 pixels, one corner
            // radius, beyond the form's height.
            ScriptyRoundCornerPanel rc = new ScriptyRoundCornerPanel()
            {
                Left                = 0,
                Top                 = frameTop,
                CornerRadius        = 15,
                Width               = Width,
                Height              = Height + 15,    
                Anchor              = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                RoundPanelBackColor  = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name                = "pnl_vSettings_background"
            };

            Controls.Add(rc);
        }

        private void Layout_vSettings_header()
        {
            // Title label, stretched across the top and ellipsised when it does not fit.
            Label h1 = new Label()
            {
                Top                 = 15,
                Left                = 35,
                Height              = 52,
                Width               = 1334,
                Anchor              = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                Font                = new Font("Segoe UI", 36F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor           = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor           = ColorTranslator.FromHtml(Style.mainColor),
                AutoEllipsis        = true,
                Text                = Form_title
            };

            Controls.Add(h1);

            Label h2 = new Label();

            // h2.Height still has the default Label height of 23 at this point, so Top is 15 + 30
            // + 23 = 68. Setting Height later does not move it.
            h2.Top                  = h1.Top + 30 + h2.Height;
            h2.Left                 = h1.Left + 5;
            h2.AutoSize             = true;
            h2.Font                 = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            h2.ForeColor            = ColorTranslator.FromHtml(Style.mainHighlightColor);
            h2.BackColor            = ColorTranslator.FromHtml(Style.mainColor);
            h2.Height               = 24;
            h2.Anchor               = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            h2.AutoEllipsis         = true;
            h2.Name                 = "lab_vSettings_selectConfigDestination";
            // Starts with the placeholder and ": ", which the click handler strips off before
            // opening Explorer.
            h2.Text                 = Placeholder_configDestination + ": " + Model.DefaultAppDirectories(Model.AppDirectories.Config);
            h2.Cursor               = Cursors.Hand;

            h2.Click += new EventHandler(event_selectConfigDestination_Click);

            Controls.Add(h2);
        }

        private void Layout_vSettings_frame()
        {
            // 540 is half of frameWidth, so the frame is centred. With a form width of 1404, Left
            // is 702 - 540 = 162.
            Panel pnl_frame = new Panel()
            {
                Left            = ((Width / 2) - 540),
                Top             = frameTop,
                Anchor          = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor       = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size            = new Size(frameWidth, frameHeight),
                Name            = "pnl_vSettings_frame",
            };

            Controls.Add(pnl_frame);

            // Created without text. Layout_vSettings_items fills it with the row count after
            // building the rows.
            Label pnl_subTitle = new Label()
            {
                Top             = 36,
                Left            = 18,
                AutoSize        = true,
                Anchor          = AnchorStyles.Top | AnchorStyles.Bottom,
                Font            = new Font("Segoe UI", 20F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor       = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor       = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name            = "pnl_vSettings_subTitle",
            };
           
            pnl_frame.Controls.Add(pnl_subTitle);

            Panel pnl_settings = new Panel()
            {
                Left            = 18,
                Top             = 36 + pnl_subTitle.Height + 36,
                Anchor          = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor       = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size            = new Size(frameWidth - 36, frameHeight - 36 - 50 - pnl_subTitle.Height - 36 - 90), // 36 | 50 | 36 + 90
                Name            = "pnl_vSettings_settingsList"
            };

            pnl_settings.HorizontalScroll.Maximum = 0; // Disable horizontal scroll
            pnl_settings.AutoScroll = true;

            pnl_frame.Controls.Add(pnl_settings);

            // A strip 30 pixels wide, in the frame's background colour, that covers the list's
            // last 12 pixels plus the 18-pixel margin. With a list width of 1044, Left is 18 +
            // 1044 - 12 = 1050. It is brought to the front so it sits over the list's vertical
            // scrollbar area.
            Panel pnl_hideScrollVer = new Panel()
            {
                Left            = 18 + pnl_settings.Width - 12,
                Top             = 36 + pnl_subTitle.Height + 36,
                Anchor          = AnchorStyles.Top | AnchorStyles.Bottom,
                Size            = new Size(12 + 18, frameHeight - pnl_settings.Top - 50 - 90),
                BackColor       = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name            = "pnl_vSettings_hideScrollBar",
            };

            pnl_frame.Controls.Add(pnl_hideScrollVer);
            pnl_hideScrollVer.BringToFront();
        }

        private void Layout_vSettings_button_reset(string Text = "")
        {
            string parent = "pnl_vSettings_frame";
            string name = "btn_vSettings_reset";

            int cornerRadius    = 25;
            int height          = 50;
            int left            = 20;
            int framePadding    = 45;

            // Remove existing items
            if (Controls.Find(name, true).Count() > 0)
            {
                ((Panel)Controls.Find(parent, true)[0]).Controls.Remove(((Panel)Controls.Find(name, true)[0]));
            }

            ScriptyRoundCornerPanel b1 = new ScriptyRoundCornerPanel()
            {
                Top                 = Height - frameTop - 18 - height,
                Anchor              = AnchorStyles.Bottom | AnchorStyles.Left,
                CornerRadius        = cornerRadius,
                Height              = height,
                Name                = name,
                BackColor           = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor)
            };

            ((Panel)Controls.Find(parent, true)[0]).Controls.Add(b1);

            // Keeps the button above the list panel it overlaps.
            b1.BringToFront();

            Label txt = new Label()
            {
                Left                = left,
                AutoSize            = true,
                Font                = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel),
                Text                = Text,
                BackColor           = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor           = ColorTranslator.FromHtml(Style.mainTextColor),
                Cursor              = Cursors.Hand
            };

            // Only the label is clickable; the rounded margin around it is not.
            txt.Click += new EventHandler(event_resetSettings_Click);

            b1.Controls.Add(txt);

            // These values depend on the label's auto-sized width, so they are set after the label
            // is added. For a label 120 wide: Width is 40 + 120 = 160 and Left is 1080 - 40 - 120
            // - 45 = 875, which puts the right edge 45 pixels from the frame's edge.
            txt.Top = ((height - txt.Height) / 2);
            b1.Width = left * 2 + txt.Width;
            b1.Left = frameWidth - left * 2 - txt.Width - framePadding;
        }

        private void Layout_vSettings_items()
        {
            // Rows are 60 high with a 25-pixel gap, so each row starts 85 below the previous one:
            // 18, 103, 188, and so on.
            int rc_Height = 50 + 10;
            int rc_verGap = 25;
            int rc_Left = 30;
            int rc_Top = 18;
            int rc_padding = 35;

            // Each entry holds key, title, accepted values and default in columns 0 to 3.
            for (int i = 0; i < Settings.Collection.Length; i++)
            {
                ScriptyRoundCornerPanel rc = new ScriptyRoundCornerPanel()
                {
                    RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                    ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                    CornerRadius = 15,
                    Width = (frameWidth - 36) - (rc_Left * 2),
                    Height = rc_Height,
                    Top = rc_Top,
                    Left = rc_Left
                };

                ((Panel)Controls.Find("pnl_vSettings_settingsList", true)[0]).Controls.Add(rc);

                rc_Top = rc_Top + rc.Height + rc_verGap;

                // Bottom line in rounded panel
                Panel rc_bl = new Panel();

                rc_bl.Left              = rc_padding;
                // Places a 2-pixel underline near the bottom of the 60-pixel row.
                rc_bl.Top               = 47;
                rc_bl.Width             = rc.Width - (rc_padding * 2);
                rc_bl.Height            = 2;
                rc_bl.BackColor         = ColorTranslator.FromHtml(Style.mainHighlightColor);
                // This name differs from the textbox name, so searches for txt_vSettings_itemInput
                // return only textboxes and the casts to ScriptyTextBox hold.
                rc_bl.Name              = "pnl_vSettings_itemInput";

                rc.Controls.Add(rc_bl);

                // textbox
                ScriptyTextBox rc_tb = new ScriptyTextBox();

                rc_tb.Left              = rc_padding;
                rc_tb.Top               = (rc_Height - rc_tb.Height) / 2;
                rc_tb.Width             = rc.Width - (rc_padding * 2);
                rc_tb.BorderStyle       = BorderStyle.None;
                rc_tb.ReadOnly          = true;

                rc_tb.BackColor         = ColorTranslator.FromHtml(Style.mainSecondColor);
                rc_tb.ForeColor         = ColorTranslator.FromHtml(Style.mainTextDisabledColor);

                rc_tb.Font              = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Pixel);

                rc_tb.Multiline         = false;

                rc_tb.EP_SettingsKey    = Settings.Collection[i][0];
                rc_tb.EP_SettingsTitle  = Settings.Collection[i][1];
                // Display index is 1-based and shown with the D3 format, so the first row reads
                // "001".
                rc_tb.EP_SettingsIndex  = i + 1;

                // All row textboxes share this name; the reset and disable routines find them all
                // with a recursive Controls.Find.
                rc_tb.Name              = "txt_vSettings_itemInput";

                rc_tb.Click += new EventHandler(event_editSettings_Click);
                rc_tb.KeyDown += new KeyEventHandler(event_editSettings_KeyDown);

                // Set item name and item value
                rc_tb.Text              = rc_tb.EP_SettingsIndex.ToString("D3") + "   " + Settings.Collection[i][1] + ": " + Settings.Edit(Settings.Collection[i][0]);

                rc.Controls.Add(rc_tb);

                // Each row gets its own tooltip showing the accepted values and the default.
                ScriptyToolTip rc_tt = new ScriptyToolTip();
                rc_tt.SetToolTip(rc_tb, ToolTipText_default
                    .Replace("<accepted>", Settings.Collection[i][2])
                    .Replace("<default>", Settings.Collection[i][3])
                );
            }

            ((Label)Controls.Find("pnl_vSettings_subTitle", true)[0]).Text = SettingsListInfo.Replace("<number>", Settings.Collection.Length.ToString());
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true and it has been
            // created; base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Text = "Settings";
        }

        #endregion
    }
}
