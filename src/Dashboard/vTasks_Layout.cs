/*
 * Builds the controls of the task view: a header with the account path and a clickable destination
 * label, a hidden centred frame panel, and a hidden selection panel. The selection panel holds
 * three owner-drawn list views (followed-by, keys, library) and three rounded edit boxes (title,
 * description, UUID). All of them are stacked at the same vertical offset, so which one the user
 * sees depends on visibility set by other code. Every position is computed from frameWidth,
 * frameHeight, frameTop, the form's Width and the heights of the two header labels. The list views
 * are existing fields that are only configured here, while every other control is a local that
 * stays reachable only through its parent's Controls collection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scripty.Dashboard
{
    public partial class vTasks : Form
    {
        #region LAYOUT OF VIEW

        /// <summary>
        /// Renders the hidden selection panel with the followed-by, key and library lists
        /// and the title, description and UUID boxes of the task.
        /// </summary>
        private void Layout_vTasks_selectionPanel()
        {
            //----------------------------------------//
            // Selection panel
            //----------------------------------------//
            var pnl_vTasks_selectionPanel = new ScriptyRoundCornerPanelTop()
            {
                Left = 0,
                Top = frameTop,
                CornerRadius = 15,
                Width = Width, // Occupy whole space available
                Height = frameHeight,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom,
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "pnl_vTasks_selectionPanel",
                Visible = false // Hidden at start
            };
            // The panel is anchored on all four sides and starts as wide as the form, so it
            // follows the form when it resizes. It starts hidden, so nothing inside it shows until
            // other code sets Visible.
            this.Controls.Add(pnl_vTasks_selectionPanel);


            // Add panel
            var pnl_vTasks_seletionPanel_frame = new Panel()
            {
                Left = Width / 2 - frameWidth / 2,
                Top = 0,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth, frameHeight),
                Name = "pnl_vTasks_seletionPanel_frame"
            };
            // The frame's Left is computed from the form's Width, but the frame sits inside the
            // selection panel, which has that same width here, so the frame is centred in the
            // panel. For instance, Width 1400 and frameWidth 1080 give 700 - 540 = 160. With only
            // Top and Bottom anchors, WinForms shifts the frame by half of any width change, which
            // keeps it centred.
            pnl_vTasks_selectionPanel.Controls.Add(pnl_vTasks_seletionPanel_frame);


            // header 1
            var lab_vTasks_seletionPanel_title = new Label()
            {
                Top = 18,
                Left = 18,
                AutoSize = true,
                Font = new Font("Segoe UI", 36, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "lab_vTasks_seletionPanel_title"
            };
            // The title and subtitle labels get no Text here. Their Height is read right below,
            // while they are still empty, to place everything beneath them.
            pnl_vTasks_seletionPanel_frame.Controls.Add(lab_vTasks_seletionPanel_title);


            // header 2
            var lab_vTasks_seletionPanel_subTitle = new Label()
            {
                Top = 18 + lab_vTasks_seletionPanel_title.Height + 5,
                Left = 24,
                AutoSize = true,
                Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextThirdColor),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "lab_vTasks_seletionPanel_subTitle"
            };
            // The offset 18 + title height + 5 + subtitle height + 36 recurs for every list and
            // box below. It is evaluated once, so later text changes in these labels do not move
            // the controls under them.
            pnl_vTasks_seletionPanel_frame.Controls.Add(lab_vTasks_seletionPanel_subTitle);

            //-------------------------------------------//
            // Followed list
            //-------------------------------------------//

            listViewFollowedBys.Left = SystemInformation.VerticalScrollBarWidth;
            // All three lists get the same Left, Top and Size, so they lie exactly on top of each
            // other, and the title box below starts at the same Top.
            listViewFollowedBys.Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36;
            // The list is inset by one scrollbar width on each side and stops 50 + 90 = 140 pixels
            // above the bottom of the frame. A frameHeight too small for that would give a
            // negative height.
            listViewFollowedBys.Size = new Size(frameWidth - SystemInformation.VerticalScrollBarWidth * 2, frameHeight - listViewFollowedBys.Top - 50 - 90);
            listViewFollowedBys.BorderStyle = BorderStyle.None;
            listViewFollowedBys.Cursor = Cursors.Hand;
            listViewFollowedBys.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            listViewFollowedBys.FullRowSelect = true;
            listViewFollowedBys.View = View.Details;
            listViewFollowedBys.MultiSelect = true;
            // With OwnerDraw on, the list paints its header, rows and cells only through the three
            // controls.ListView_Draw* handlers attached below. The same three handlers are shared
            // by all three lists.
            listViewFollowedBys.OwnerDraw = true;
            listViewFollowedBys.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            listViewFollowedBys.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            listViewFollowedBys.Name = "lst_vTasks_selectionPanel_followedList";
            listViewFollowedBys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            listViewFollowedBys.DoubleClick += new EventHandler(event_selectionPanelCreateFollowed_DoubleClick);
            listViewFollowedBys.KeyDown += new KeyEventHandler(event_selectionPanelCreateFollowed_KeyDown);
            listViewFollowedBys.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(controls.ListView_DrawHeader);
            listViewFollowedBys.DrawSubItem += new DrawListViewSubItemEventHandler(controls.ListView_DrawSubItem);
            listViewFollowedBys.DrawItem += new DrawListViewItemEventHandler(controls.ListView_DrawItem);
            // Running this method a second time would subscribe every handler again and append
            // another five columns to this list.
            listViewFollowedBys.ColumnClick += new ColumnClickEventHandler(event_listViewFollowed_ColumnClick);
            pnl_vTasks_seletionPanel_frame.Controls.Add(listViewFollowedBys);

            // The first two columns get width 0, so they are present in each item but never
            // visible.
            listViewFollowedBys.Columns.Add(FollowedByListHeader[0], 0);
            listViewFollowedBys.Columns.Add(FollowedByListHeader[1], 0);
            listViewFollowedBys.Columns.Add(FollowedByListHeader[2], 25);
            // The middle column takes whatever width is left, so the visible columns add up
            // exactly to the list width. For instance, with frameWidth 1080 and scrollbar width
            // 17: 25 + (1080 - 34 - 425) + 400 = 25 + 621 + 400 = 1046 = 1080 - 34. A frame
            // narrower than 425 plus two scrollbar widths would make this width negative.
            listViewFollowedBys.Columns.Add(FollowedByListHeader[3], frameWidth - SystemInformation.VerticalScrollBarWidth * 2 - 400 - 25);
            listViewFollowedBys.Columns.Add(FollowedByListHeader[4], 400);

            // Each list builds its own sorter; the column-click handlers take the sorter of the
            // list that was clicked.
            lvwColumnSorter = new ListViewColumnSorter();
            // SetHeight is applied after the columns and sorter are in place, and the same order
            // repeats for the keys and library lists.
            listViewFollowedBys.ListViewItemSorter = lvwColumnSorter;

            Dashboard.Controls.SetHeight(listViewFollowedBys, 36);


            //-------------------------------------------//
            // Key list
            //-------------------------------------------//

            listViewKeys.Left = SystemInformation.VerticalScrollBarWidth;
            listViewKeys.Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36;
            listViewKeys.Size = new Size(frameWidth - SystemInformation.VerticalScrollBarWidth * 2, frameHeight - listViewKeys.Top - 50 - 90);
            listViewKeys.BorderStyle = BorderStyle.None;
            listViewKeys.Cursor = Cursors.Hand;
            listViewKeys.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            listViewKeys.FullRowSelect = true;
            listViewKeys.View = View.Details;
            listViewKeys.MultiSelect = true;
            listViewKeys.OwnerDraw = true;
            listViewKeys.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            listViewKeys.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            listViewKeys.Name = "lst_vTasks_selectionPanel_keysList";
            listViewKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            listViewKeys.DoubleClick += new EventHandler(event_selectionPanelCreateKeys_DoubleClick);
            listViewKeys.KeyDown += new KeyEventHandler(event_selectionPanelCreateKeys_KeyDown);
            listViewKeys.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(controls.ListView_DrawHeader);
            listViewKeys.DrawSubItem += new DrawListViewSubItemEventHandler(controls.ListView_DrawSubItem);
            listViewKeys.DrawItem += new DrawListViewItemEventHandler(controls.ListView_DrawItem);
            listViewKeys.ColumnClick += new ColumnClickEventHandler(event_listViewKeys_ColumnClick);
            pnl_vTasks_seletionPanel_frame.Controls.Add(listViewKeys);

            // The keys list has one column fewer than the other two lists, with only its first
            // column hidden. The same arithmetic makes its visible columns fill the list width.
            listViewKeys.Columns.Add(KeyListHeader[0], 0);
            listViewKeys.Columns.Add(KeyListHeader[1], 25);
            listViewKeys.Columns.Add(KeyListHeader[2], frameWidth - SystemInformation.VerticalScrollBarWidth * 2 - 400 - 25);
            listViewKeys.Columns.Add(KeyListHeader[3], 400);

            // Assigning the field again replaces its reference. From here on, the followed-by
            // list's sorter stays reachable only through that list's ListViewItemSorter.
            lvwColumnSorter = new ListViewColumnSorter();
            listViewKeys.ListViewItemSorter = lvwColumnSorter;

            Dashboard.Controls.SetHeight(listViewKeys, 36);

            //-------------------------------------------//
            // Library list
            //-------------------------------------------//

            listViewLibrary.Left = SystemInformation.VerticalScrollBarWidth;
            listViewLibrary.Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36;
            listViewLibrary.Size = new Size(frameWidth - SystemInformation.VerticalScrollBarWidth * 2, frameHeight - listViewLibrary.Top - 50 - 90);
            listViewLibrary.BorderStyle = BorderStyle.None;
            listViewLibrary.Cursor = Cursors.Hand;
            listViewLibrary.Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel);
            listViewLibrary.FullRowSelect = true;
            listViewLibrary.View = View.Details;
            listViewLibrary.MultiSelect = true;
            listViewLibrary.OwnerDraw = true;
            listViewLibrary.BackColor = ColorTranslator.FromHtml(Style.mainSecondColor);
            listViewLibrary.ForeColor = ColorTranslator.FromHtml(Style.mainTextColor);
            listViewLibrary.Name = "lst_vTasks_selectionPanel_library";
            listViewLibrary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            listViewLibrary.DoubleClick += new EventHandler(event_selectionPanelCreateAdd_DoubleClick);
            listViewLibrary.KeyDown += new KeyEventHandler(event_selectionPanelCreateAdd_KeyDown);
            listViewLibrary.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(controls.ListView_DrawHeader);
            listViewLibrary.DrawSubItem += new DrawListViewSubItemEventHandler(controls.ListView_DrawSubItem);
            listViewLibrary.DrawItem += new DrawListViewItemEventHandler(controls.ListView_DrawItem);
            listViewLibrary.ColumnClick += new ColumnClickEventHandler(event_listViewAdd_ColumnClick);
            pnl_vTasks_seletionPanel_frame.Controls.Add(listViewLibrary);

            listViewLibrary.Columns.Add(LibraryListHeader[0], 0);
            listViewLibrary.Columns.Add(LibraryListHeader[1], 0);
            listViewLibrary.Columns.Add(LibraryListHeader[2], 25);
            listViewLibrary.Columns.Add(LibraryListHeader[3], frameWidth - SystemInformation.VerticalScrollBarWidth * 2 - 400 - 25);
            listViewLibrary.Columns.Add(LibraryListHeader[4], 400);

            // After this line lvwColumnSorter refers to the library list's sorter, because this is
            // the last of the three assignments.
            lvwColumnSorter = new ListViewColumnSorter();
            listViewLibrary.ListViewItemSorter = lvwColumnSorter;

            Dashboard.Controls.SetHeight(listViewLibrary, 36);

            //-------------------------------------------//
            // Scrollbar cover
            //-------------------------------------------//

            var pnl_vTasks_selectionPanel_workingSpace_scroll = new Panel()
            {
                Left = frameWidth - (SystemInformation.VerticalScrollBarWidth + 1),
                Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Height = frameHeight - listViewLibrary.Top - 50 - 90,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right,
                Width = SystemInformation.VerticalScrollBarWidth + 1
            };
            // The cover is one pixel wider than a scrollbar and sits flush with the frame's right
            // edge, overlapping the last pixel column of the lists. Its Top and Height repeat the
            // lists' own values, taken here from the library list, which shares them.
            pnl_vTasks_seletionPanel_frame.Controls.Add(pnl_vTasks_selectionPanel_workingSpace_scroll);
            // BringToFront is needed because the cover was added after the lists but would
            // otherwise sit behind them in z-order. Controls added after this call, such as the
            // edit boxes, are not covered.
            pnl_vTasks_selectionPanel_workingSpace_scroll.BringToFront();

            //----------------------------------------//
            // Title editing box
            //----------------------------------------//
            var pnl_vTasks_selectionPanel_title = new ScriptyRoundCornerPanel()
            {
                Left = 18,
                Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36,
                CornerRadius = 25,
                Name = "pnl_vTasks_selectionPanel_title",
                Size = new Size(1044, 60),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor),
            };
            // The title box starts at the same Top as the lists, so it overlaps them. Its fixed
            // 1044-pixel width does not follow frameWidth.
            pnl_vTasks_seletionPanel_frame.Controls.Add(pnl_vTasks_selectionPanel_title);

            //Add image
            var pictureBox = new PictureBox
            {
                Left = 991,
                Top = 16,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = Scripty.Dashboard.ResourceImages.ScriptyTitle_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            // The icon is vertically centred in the 60-pixel box (16 + 28 + 16 = 60). Its right
            // edge at 991 + 28 = 1019 leaves 25 pixels to the box edge, matching the text's
            // 25-pixel left inset.
            pnl_vTasks_selectionPanel_title.Controls.Add(pictureBox);

            //Add text
            var txt_vTasks_selectionPanel_titleText = new ScriptyTextBox()
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = 941,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                Name = "txt_vTasks_selectionPanel_title",
                Text = Placeholder_taskTitle
            };
            // With AutoSize off, Height holds the value computed for the font, and 5 extra pixels
            // are added to it. The control is centred inside the 60-pixel box with integer
            // division, so a height of 33 gives Top (60 - 33) / 2 = 13.
            txt_vTasks_selectionPanel_titleText.Height = txt_vTasks_selectionPanel_titleText.Height + 5;
            txt_vTasks_selectionPanel_titleText.Top = (60 - txt_vTasks_selectionPanel_titleText.Height) / 2;
            // The box starts out showing Placeholder_taskTitle. The LostFocus, KeyUp and Click
            // handlers manage that placeholder, while KeyDown handles editing keys.
            txt_vTasks_selectionPanel_titleText.KeyDown += new KeyEventHandler(event_selectionPanelEditTextTitle_KeyDown);
            txt_vTasks_selectionPanel_titleText.LostFocus += new EventHandler(event_selectionPanelTitlePlaceholder_add);
            txt_vTasks_selectionPanel_titleText.KeyUp += new KeyEventHandler(event_selectionPanelTitlePlaceholder_KeyUp);
            txt_vTasks_selectionPanel_titleText.Click += new EventHandler(event_selectionPanelTitlePlaceholder_ClickText);
            pnl_vTasks_selectionPanel_title.Controls.Add(txt_vTasks_selectionPanel_titleText);

            //----------------------------------------//
            // Description editing box
            //----------------------------------------//

            var pnl_vTasks_selectionPanel_descriptionBox = new ScriptyRoundCornerPanel()
            {
                Left = 18,
                Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36 + 60 + 18,
                CornerRadius = 25,
                Size = new Size(1044, 180),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor),
                Name = "pnl_vTasks_selectionPanel_description"
            };
            // The description box sits below the title box: the lists' Top plus 60 for the title
            // box plus an 18-pixel gap. The UUID box below repeats this stacking with a further
            // 180 + 18.
            pnl_vTasks_seletionPanel_frame.Controls.Add(pnl_vTasks_selectionPanel_descriptionBox);

            //Add image
            var pictureBoxD = new PictureBox
            {
                Left = 991,
                Top = 16,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = Scripty.Dashboard.ResourceImages.ScriptyDescription_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vTasks_selectionPanel_descriptionBox.Controls.Add(pictureBoxD);

            //Add text
            var txt_vTasks_selectionPanel_description = new ScriptyTextBox()
            {
                AutoSize = false,
                Left = 25,
                Height = pnl_vTasks_selectionPanel_descriptionBox.Height - 25 - 25,
                Top = 25,
                Width = 941 + SystemInformation.VerticalScrollBarWidth,
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                Font = new Font("Segoe UI", 18, FontStyle.Regular, GraphicsUnit.Pixel),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                Name = "txt_vTasks_selectionPanel_description",
                Text = Placeholder_taskDescription
            };
            // Like the title box, this box starts with a placeholder, Placeholder_taskDescription.
            // It uses its own set of placeholder and editing handlers.
            txt_vTasks_selectionPanel_description.KeyDown += new KeyEventHandler(event_selectionPanelEditTextDescription_KeyDown);
            txt_vTasks_selectionPanel_description.LostFocus += new EventHandler(event_selectionPanelDescriptionPlaceholder_add);
            txt_vTasks_selectionPanel_description.KeyUp += new KeyEventHandler(event_selectionPanelDescriptionPlaceholder_KeyUp);
            txt_vTasks_selectionPanel_description.Click += new EventHandler(event_selectionPanelDescriptionPlaceholder_ClickText);
            pnl_vTasks_selectionPanel_descriptionBox.Controls.Add(txt_vTasks_selectionPanel_description);

            // The strip starts at 25 + 941 + scrollbar width - scrollbar width = 966 and is
            // exactly as tall and as wide as the text box's scrollbar area. Because it is filled
            // with mainColor, the scrollbar blends into the box background.
            var pnl_vTasks_selectionPanel_descriptionBox_scroll = new Panel()
            {
                Left = txt_vTasks_selectionPanel_description.Left + txt_vTasks_selectionPanel_description.Width - SystemInformation.VerticalScrollBarWidth,
                Top = txt_vTasks_selectionPanel_description.Top,
                Size = new Size(SystemInformation.VerticalScrollBarWidth, txt_vTasks_selectionPanel_description.Height),
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
            };
            pnl_vTasks_selectionPanel_descriptionBox.Controls.Add(pnl_vTasks_selectionPanel_descriptionBox_scroll);
            // BringToFront puts the strip above the text box, which was added earlier and would
            // otherwise be drawn over it.
            pnl_vTasks_selectionPanel_descriptionBox_scroll.BringToFront();

            //----------------------------------------//
            // UUID box
            //----------------------------------------//
            var pnl_vTasks_selectionPanel_uuidBox = new ScriptyRoundCornerPanel()
            {
                Left = 18,
                Top = 18 + lab_vTasks_seletionPanel_title.Height + 5 + lab_vTasks_seletionPanel_subTitle.Height + 36 + 60 + 18 + 180 + 18,
                CornerRadius = 25,
                Size = new Size(1044, 60),
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainColor),
                Name = "pnl_vTasks_selectionPanel_uuid"
            };
            // The UUID box follows the description box with the same 18-pixel gap, at 60 + 18 +
            // 180 + 18 below the lists' Top.
            pnl_vTasks_seletionPanel_frame.Controls.Add(pnl_vTasks_selectionPanel_uuidBox);

            //Add image
            var pictureBoxU = new PictureBox
            {
                Left = 991,
                Top = 16,
                Size = new Size(28, 28),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = Scripty.Dashboard.ResourceImages.ScriptyFingerprint_shape,
                BackColor = ColorTranslator.FromHtml(Style.mainColor)
            };
            pnl_vTasks_selectionPanel_uuidBox.Controls.Add(pictureBoxU);

            //Add Text
            var txt_vTasks_selectionPanel_uuid = new ScriptyTextBox()
            {
                AutoSize = false,
                Left = 25,
                Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                Width = 941,
                BorderStyle = BorderStyle.None,
                BackColor = ColorTranslator.FromHtml(Style.mainColor),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextDisabledColor),
                ReadOnly = true,
                Name = "txt_vTasks_selectionPanel_uuid"
            };
            // The same +5 height and integer centring as the title text keep both single-line
            // boxes vertically aligned.
            txt_vTasks_selectionPanel_uuid.Height = txt_vTasks_selectionPanel_uuid.Height + 5;
            txt_vTasks_selectionPanel_uuid.Top = (60 - txt_vTasks_selectionPanel_uuid.Height) / 2;
            pnl_vTasks_selectionPanel_uuidBox.Controls.Add(txt_vTasks_selectionPanel_uuid);
        }

        /// <summary>
        /// Renders the header labels showing the account path and the clickable destination.
        /// </summary>
        private void Layout_vTasks_headerControl_selectAccount()
        {
            // The path label has a fixed height and is anchored left and right. AutoEllipsis
            // therefore truncates a long path with an ellipsis instead of letting the label grow.
            var lab_vTasks_selectAccountPath = new Label()
            {
                Top = 15,
                Left = 35,
                Height = 52,
                Width = 1334,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,

                Font = new Font("Segoe UI", 36, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                BackColor = ColorTranslator.FromHtml(Style.mainColor),

                AutoEllipsis = true,
                Name = "lab_vTasks_selectAccountPath"
            };
            this.Controls.Add(lab_vTasks_selectAccountPath);


            var lab_vTasks_selectAccountDestination = new Label();
            // Height is read right after construction, before the font, AutoSize and Height = 24
            // are applied, so the offset uses the Label default height rather than the final one.
            lab_vTasks_selectAccountDestination.Top = lab_vTasks_selectAccountPath.Top + 30 + lab_vTasks_selectAccountDestination.Height;
            // The 5-pixel shift lines the smaller 16-pixel text up under the 36-pixel path text.
            lab_vTasks_selectAccountDestination.Left = lab_vTasks_selectAccountPath.Left + 5;
            lab_vTasks_selectAccountDestination.AutoSize = true;
            lab_vTasks_selectAccountDestination.Font = new Font("Segoe UI", 16, FontStyle.Regular, GraphicsUnit.Pixel);
            lab_vTasks_selectAccountDestination.ForeColor = ColorTranslator.FromHtml(Style.mainHighlightColor);
            lab_vTasks_selectAccountDestination.BackColor = ColorTranslator.FromHtml(Style.mainColor);
            lab_vTasks_selectAccountDestination.Height = 24;
            lab_vTasks_selectAccountDestination.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lab_vTasks_selectAccountDestination.AutoEllipsis = true;
            lab_vTasks_selectAccountDestination.Name = "lab_vTasks_selectAccountDestination";
            lab_vTasks_selectAccountDestination.Cursor = Cursors.Hand;
            // This label is the only control in the header that reacts to clicks, and its hand
            // cursor signals that.
            lab_vTasks_selectAccountDestination.Click += new EventHandler(event_selectAccountDestination_Click);
            this.Controls.Add(lab_vTasks_selectAccountDestination);
        }


        /// <summary>
        /// Renders the hidden frame panel of the task view.
        /// </summary>
        private void Layout_vTasks_frame()
        {
            // Add panel
            var pnl_vTasks_frame = new Panel
            {
                Left = Width / 2 - frameWidth / 2,
                Top = frameTop,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Size = new Size(frameWidth, frameHeight),
                Name = "pnl_vTasks_frame",
                Visible = false
            };
            // This panel has the same centring, size and colour as the frame inside the selection
            // panel, but it is added directly to the form and starts hidden.
            this.Controls.Add(pnl_vTasks_frame);
        }
        #endregion
    }
}
