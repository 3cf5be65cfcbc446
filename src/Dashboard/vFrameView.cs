/*
 * An abstract base form gives the Topics and Trails views a common shell. The constructor sets the
 * size, font, colours and borderless style. On Load, the header, a centred frame and a rounded
 * background are built, and the abstract Layout_content fills the frame. A subclass supplies only
 * its content, and optionally a Subtitle, and can call Layout_bar for a row of text buttons. The
 * view events forward to the owning vHome through parentForm, which the constructor sets.
 */
namespace Scripty.Dashboard
{
    /// <summary>
    /// What the Topics and Trails views share: the form, the header, the frame their content goes
    /// into, the background, the buttons of a bar and the view events the siblings have
    /// </summary>
    public abstract class vFrameView : Form
    {
        protected vHome parentForm;
        protected const int frameTop = 113;
        private readonly string Form_title;

        /// <summary>
        /// SuspendLayout and ResumeLayout(false) batch the property changes into one layout pass.
        /// Style.Colors() runs before any Style colour is read.
        /// </summary>
        protected vFrameView(vHome Parent, string Title)
        {
            SuspendLayout();
            Style.Colors();

            Form_title = Title;
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = ColorTranslator.FromHtml(Style.mainColor);
            ClientSize = new Size(1404, 850);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(0);
            Name = GetType().Name;
            Text = GetType().Name;
            // No controls are created in the constructor. They are all built in event_Load, where
            // Width and Height already reflect ClientSize.
            Load += new EventHandler(event_Load);
            DoubleBuffered = true;
            ResumeLayout(false);

            this.parentForm = Parent;
        }

        /// <summary>
        /// This does nothing here; subclasses override it to refresh their content when the view
        /// opens.
        /// </summary>
        public virtual void OpenViewEvent()
        {

        }

        public void VisibleViewEvent()
        {
            parentForm.OpenSwitchLoadCurtain = true;
        }

        public void CloseViewEvent()
        {
            // Runs before the first open too, when Topics is the current view at start
            parentForm.FocusCatcher();
        }

        /// <summary>
        /// The line under the title, none where null
        /// </summary>
        protected virtual string Subtitle => null;

        /// <summary>
        /// Fills the frame with the view's content
        /// </summary>
        protected abstract void Layout_content(Panel Frame);

        /// <summary>
        /// Layout order sets the stacking: the header first, then the filled frame, then the
        /// background. A control added later sits behind the ones added before it.
        /// </summary>
        private void event_Load(object sender, EventArgs e)
        {
            Layout_header();
            // Left = Width / 2 - 540 centres the 1080-wide frame; a 1404-wide form gives Left 162.
            // With Left and Right unanchored, the frame stays centred on resize while its bottom
            // follows the form 25 pixels above the edge.
            Panel frame = new Panel()
            {
                Left = Width / 2 - 540,
                Top = frameTop,
                Size = new Size(1080, Height - frameTop - 25),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "pnl_" + Name + "_frame"
            };
            // The content is laid out while the frame is still detached, and the frame is added to
            // the form afterwards.
            Layout_content(frame);
            Controls.Add(frame);
            // As the last control added, this panel lies behind the header and the frame. Its
            // height of Height + 15 pushes the bottom rounded corners below the form edge, so only
            // the top corners show round.
            Controls.Add(new ScriptyRoundCornerPanel()
            {
                Left                = 0,
                Top                 = frameTop,
                CornerRadius        = 15,
                Width               = Width,
                Height              = Height + 15,
                Anchor              = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name                = "pnl_" + Name + "_background"
            });
        }

        private void Layout_header()
        {
            Controls.Add(new Label()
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
            });
            // A null Subtitle leaves no second line; a non-null one is placed at top 82 in the
            // highlight colour.
            if (Subtitle != null)
            {
                Controls.Add(new Label()
                {
                    Top                 = 82,
                    Left                = 40,
                    AutoSize            = true,
                    Font                = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor           = ColorTranslator.FromHtml(Style.mainHighlightColor),
                    BackColor           = ColorTranslator.FromHtml(Style.mainColor),
                    Text                = Subtitle
                });
            }
        }

        /// <summary>
        /// Text buttons in a row at the top of the frame, as the filter bars of the siblings
        /// </summary>
        private protected List<ScriptyButton> Layout_bar(Panel Frame, string[] Titles, string ButtonName, string ForeColor, EventHandler Click)
        {
            // The accumulator holds the Left of the next button. It starts at 36 and grows by each
            // button's width plus a 10-pixel gap, so widths 80 and 100 give Lefts 36 and 126, with
            // the next at 236.
            var buttons = new List<ScriptyButton>();
            int accumulator = 36;
            foreach (string title in Titles)
            {
                ScriptyButton button = new ScriptyButton
                {
                    BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                    ForeColor = ColorTranslator.FromHtml(ForeColor),
                    FlatAppearance = { MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor), MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor), BorderSize = 0 },
                    FlatStyle = FlatStyle.Flat,
                    AutoSize = true,
                    Height = 42,
                    Top = 9,
                    Left = accumulator,
                    Text = title,
                    Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                    Padding = new Padding(8, 0, 8, 0),
                    Name = ButtonName
                };
                // Every button shares ButtonName and the one Click handler, so the handler has to
                // tell the buttons apart by the sender.
                button.Click += Click;
                Frame.Controls.Add(button);
                // The width is read after the button is added to the frame, so the AutoSize width
                // for its text is taken into account.
                accumulator += button.Width + 10;
                buttons.Add(button);
            }
            // The list is in the same order as Titles, one button per title.
            return buttons;
        }
    }
}
