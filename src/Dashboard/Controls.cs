/*
 * Owner-draw handlers here paint list view headers and cells in the Style palette. A comparer
 * sorts list view rows by the text of one column. A helper asks the desktop window manager for a
 * shadow around a borderless form. The remaining classes subclass WinForms controls, either to
 * carry extra EP_ values that event handlers read from the sender, or to paint their own border,
 * circle or rounded shape. Every painter converts Style's HTML colour strings on each call, so a
 * palette change shows on the next repaint. The rounded panels draw their outline from a virtual
 * array of four corner flags, and subclasses override that array.
 */
using System.Collections;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using Scripty.Service;

namespace Scripty.Dashboard
{
    /// <summary>
    /// Owner-draw painters for the list views and the row height helper
    /// </summary>
    public class Controls
    {
        /// <summary>
        /// The header cell is filled with the second colour, then its text is drawn left aligned
        /// and vertically centred. Text too wide for the column ends in an ellipsis instead of
        /// wrapping.
        /// </summary>
        public void ListView_DrawHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (var Back = new SolidBrush(ColorTranslator.FromHtml(Style.mainSecondColor)))
            {
                e.Graphics.FillRectangle(Back, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, e.Bounds, ColorTranslator.FromHtml(Style.mainTextSecondColor), TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public void ListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Rows are painted by their sub items
        }

        public void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // A selected row gets the highlight colour behind every one of its cells, and other
            // rows get the second colour. The text uses the list view's font, not the sub item's
            // own font, so every cell looks the same.
            using (var Back = new SolidBrush(ColorTranslator.FromHtml(e.Item.Selected ? Style.mainHighlightColor : Style.mainSecondColor)))
            {
                e.Graphics.FillRectangle(Back, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.ListView.Font, e.Bounds, ColorTranslator.FromHtml(Style.mainTextColor), TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// Row height of a details list view, set through an empty image list of that height
        /// </summary>
        public static void SetHeight(ListView ListView, int Height)
        {
            // A details list view sizes its rows to fit the small image list. A fresh 1-pixel-wide
            // list of the given height therefore sets the row height without showing images; for
            // example, SetHeight(list, 30) gives rows 30 pixels tall.
            ListView.SmallImageList = new ImageList { ImageSize = new Size(1, Height) };
        }
    }

    /// <summary>
    /// Sorts list view rows by the text of one column
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// This is an index into SubItems, where 0 is the item's own text. An index past a row's
        /// sub item count makes the indexer throw.
        /// </summary>
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            // The comparison is culture-aware and ignores case, so "apple" sorts before "Banana",
            // and "abc" equals "ABC".
            int Result = string.Compare(((ListViewItem)x).SubItems[SortColumn].Text, ((ListViewItem)y).SubItems[SortColumn].Text, StringComparison.CurrentCultureIgnoreCase);
            // Ascending returns the result as it is, and Descending negates it, so a -1 becomes 1.
            // With None every pair compares as 0, which leaves the rows unsorted.
            return Order == SortOrder.Ascending ? Result : Order == SortOrder.Descending ? -Result : 0;
        }
    }

    /// <summary>
    /// Window shadow through the desktop window manager; nothing where dwmapi is missing
    /// </summary>
    public class DropShadow
    {
        /// <summary>
        /// The runtime resolves a DllImport only at the first call. A missing library or entry
        /// point therefore surfaces inside ApplyShadows, which catches exactly those two
        /// exceptions.
        /// </summary>
        [DllImport("dwmapi.dll")]
        private static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins pMarInset);

        [DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        /// <summary>
        /// The field order must stay Left, Right, Top, Bottom, because the struct is passed by
        /// reference in that native layout.
        /// </summary>
        private struct Margins { public int Left, Right, Top, Bottom; }

        /// <summary>
        /// Reading Form.Handle creates the window handle if it does not yet exist. The return codes
        /// of both native calls are not checked.
        /// </summary>
        public void ApplyShadows(Form Form)
        {
            try
            {
                int Policy = 2; // DWMNCRP_ENABLED
                // This sets window attribute 2 to the value in Policy; the 4 passed last is the
                // size in bytes of that int.
                DwmSetWindowAttribute(Form.Handle, 2, ref Policy, 4);
                // A one-pixel frame extended into the client area on every side lets the window
                // manager draw its shadow around the form.
                var Margins = new Margins { Left = 1, Right = 1, Top = 1, Bottom = 1 };
                DwmExtendFrameIntoClientArea(Form.Handle, ref Margins);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
        }
    }

    public class ScriptyToolTip : ToolTip
    {
    }

    internal class ScriptyButton : Button
    {
        public string EP_TaskUuid { get; set; }
        public string EP_AccountUuid { get; set; }
        public string EP_TaskPath { get; set; }
        public string EP_TaskTitle { get; set; }
        public string EP_ParameterUuid { get; set; }
        public Views.vType EP_View { get; set; }
        public Model.StatusSelection EP_Status { get; set; }
    }

    internal class ScriptyLabel : Label
    {
        public string EP_TaskUuid { get; set; }
        public DateTime? EP_IndicatorDone { get; set; }
    }

    internal class ScriptyTextBox : TextBox
    {
        public string EP_TaskUuid { get; set; }
        public string EP_AccountUuid { get; set; }
        public string EP_ParameterKey { get; set; }
        public string EP_ParameterUuid { get; set; }
        public string EP_ParameterType { get; set; }
        public string EP_SettingsKey { get; set; }
        public int EP_SettingsIndex { get; set; }
        public string EP_SettingsTitle { get; set; }
    }

    internal class ScriptyPictureBox : PictureBox
    {
        public string EP_TaskUuid { get; set; }
    }

    /// <summary>
    /// Combo box with a flat border in BorderColor
    /// </summary>
    internal class ScriptyComboBox : ComboBox
    {
        public Color BorderColor { get; set; }

        /// <summary>
        /// The base handler runs first so that the combo box paints normally, and the border is
        /// then drawn over it when the message is a paint.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F) // WM_PAINT
            {
                using (Graphics Graphics = CreateGraphics())
                using (var Border = new Pen(BorderColor))
                {
                    // DrawRectangle includes its right and bottom edge pixels. Width - 1 and
                    // Height - 1 therefore keep the whole border inside the control.
                    Graphics.DrawRectangle(Border, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }

    /// <summary>
    /// Button drawn as a filled circle of CircleSize in CircleColor, CirclePadding from the top left
    /// </summary>
    internal class ScriptyRoundButton : Button
    {
        private Color circleColor;
        /// <summary>
        /// The setter invalidates the button, so a colour change repaints at once. CircleSize and
        /// CirclePadding repaint only on the next paint.
        /// </summary>
        public Color CircleColor { get => circleColor; set { circleColor = value; Invalidate(); } }
        public int CircleSize { get; set; }
        public int CirclePadding { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The background stays transparent when the button sits inside another round button or
            // has a transparent BackColor; otherwise it is filled with BackColor.
            using (var Back = new SolidBrush(Parent is ScriptyRoundButton || BackColor == Color.Transparent ? Color.Transparent : BackColor))
            {
                e.Graphics.FillRectangle(Back, ClientRectangle);
            }
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var Circle = new SolidBrush(CircleColor))
            {
                // The circle's bounding box starts CirclePadding from the top left. For example,
                // padding 4 and size 24 cover pixels 4 to 28 on both axes.
                e.Graphics.FillEllipse(Circle, CirclePadding, CirclePadding, CircleSize, CircleSize);
            }
        }
    }

    /// <summary>
    /// Panel that paints a rounded rectangle in RoundPanelBackColor over BackColor
    /// </summary>
    internal class ScriptyRoundCornerPanel : Panel
    {
        public int CornerRadius { get; set; }
        public Color RoundPanelBackColor { get; set; }
        public string EP_TaskUuid { get; set; }
        public string EP_AccountUuid { get; set; }

        /// <summary>
        /// Which corners are round: top left, top right, bottom right, bottom left
        /// </summary>
        protected virtual bool[] RoundCorners => new[] { true, true, true, true };

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint fills BackColor first, so the rounded shape in RoundPanelBackColor
            // lies on top and BackColor shows only in the cut corners.
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The diameter is clamped between 1 and the smaller side. Radius 15 on a 100 by 20
            // panel gives min(30, 20) = 20. Radius 0 gives 1, but then no arc is drawn, because
            // each corner also checks CornerRadius > 0.
            int Diameter = Math.Max(1, Math.Min(CornerRadius * 2, Math.Min(Width, Height)));
            Rectangle Bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            bool[] Round = RoundCorners;
            using (var Path = new GraphicsPath())
            using (var Fill = new SolidBrush(RoundPanelBackColor))
            {
                // The corners are visited clockwise from the top left, with arcs starting at 180,
                // 270, 0 and 90 degrees, each sweeping 90. A square corner adds a zero-length line
                // at the corner point so the outline still passes through it. CloseFigure then
                // joins the bottom left back to the top left.
                if (Round[0] && CornerRadius > 0) Path.AddArc(Bounds.Left, Bounds.Top, Diameter, Diameter, 180, 90); else Path.AddLine(Bounds.Left, Bounds.Top, Bounds.Left, Bounds.Top);
                if (Round[1] && CornerRadius > 0) Path.AddArc(Bounds.Right - Diameter, Bounds.Top, Diameter, Diameter, 270, 90); else Path.AddLine(Bounds.Right, Bounds.Top, Bounds.Right, Bounds.Top);
                if (Round[2] && CornerRadius > 0) Path.AddArc(Bounds.Right - Diameter, Bounds.Bottom - Diameter, Diameter, Diameter, 0, 90); else Path.AddLine(Bounds.Right, Bounds.Bottom, Bounds.Right, Bounds.Bottom);
                if (Round[3] && CornerRadius > 0) Path.AddArc(Bounds.Left, Bounds.Bottom - Diameter, Diameter, Diameter, 90, 90); else Path.AddLine(Bounds.Left, Bounds.Bottom, Bounds.Left, Bounds.Bottom);
                Path.CloseFigure();
                e.Graphics.FillPath(Fill, Path);
            }
        }
    }

    internal class ScriptyRoundCornerPanelTop : ScriptyRoundCornerPanel
    {
        public Model.AppAction EP_TaskSelectionType { get; set; }
        public string EP_KeyUuid { get; set; }
        /// <summary>
        /// Only the two top corners are round, so the panel can sit flush on content below it.
        /// </summary>
        protected override bool[] RoundCorners => new[] { true, true, false, false };
    }

    internal class ScriptyRoundCornerPanelRight : ScriptyRoundCornerPanel
    {
        /// <summary>
        /// Only the right-hand corners, top right and bottom right, are round.
        /// </summary>
        protected override bool[] RoundCorners => new[] { false, true, true, false };
    }

    /// <summary>
    /// Scroll panel that keeps its scroll position when a child gets the focus
    /// </summary>
    internal class ScriptyPanelNoScrollOnFocus : Panel
    {
        /// <summary>
        /// Returning the current display location as the scroll target leaves the scroll position
        /// unchanged when a child control receives focus.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl) => DisplayRectangle.Location;
    }
}
