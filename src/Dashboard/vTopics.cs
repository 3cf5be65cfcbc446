using Scripty.Service;

namespace Scripty.Dashboard
{
    public class vTopics : Form
    {
        private static readonly string Form_title = "Topics - Where to go from here...";

        private vHome parentForm;

        private const int frameTop = 113;

        public vTopics(vHome Parent)
        {
            SuspendLayout();
            Style.Colors();

            Layout_vTopics_Control_Form();

            this.parentForm = Parent;
        }

        public void OpenViewEvent()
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

        private void event_vTopics_Load(object sender, EventArgs e)
        {
            Layout_vTopics_header();
            Layout_vTopics_background();
        }

        private void Layout_vTopics_Control_Form()
        {
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = ColorTranslator.FromHtml(Style.mainColor);
            ClientSize = new Size(1404, 850);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(0);
            Name = "vTopics";
            Text = "vTopics";
            Load += new EventHandler(event_vTopics_Load);
            DoubleBuffered = true;
            ResumeLayout(false);
        }

        private void Layout_vTopics_background()
        {
            Controls.Add(new ScriptyRoundCornerPanel()
            {
                Left                = 0,
                Top                 = frameTop,
                CornerRadius        = 15,
                Width               = Width,
                Height              = Height + 15,
                Anchor              = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                RoundPanelBackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name                = "pnl_vTopics_background"
            });
        }

        private void Layout_vTopics_header()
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
        }
    }
}
