using Scripty.Service;

namespace Scripty.Dashboard
{
    public class vTrails : Form
    {
        private static readonly string Form_title = "Trails - What has run and how it ended...";
        private static readonly string TrailsListInfo = "The latest <number> runs of each filter";
        private static readonly string[] FilterTitle = { "Latest", "Today", "Today with errors", "Last 30 days", "Last 30 days with errors" };
        private static readonly string[] WebText_noResult = { "No runs found", "Runs of tasks show up here" };
        private DashboardTrailSelectionFilter Filter = DashboardTrailSelectionFilter.Last;

        private vHome parentForm;

        private const int frameTop = 113;

        public vTrails(vHome Parent)
        {
            SuspendLayout();
            Style.Colors();

            Layout_vTrails_Control_Form();

            this.parentForm = Parent;
        }

        public void OpenViewEvent()
        {
            ShowTrails();
        }

        /// <summary>
        /// Fills the console with the runs of the chosen filter and highlights its button
        /// </summary>
        private void ShowTrails()
        {
            foreach (Button filter in Controls.Find("btn_vTrails_filter", true))
            {
                filter.ForeColor = ColorTranslator.FromHtml((DashboardTrailSelectionFilter)filter.Tag == Filter ? Style.mainHighlightColor : Style.mainTextColor);
            }
            ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTrails_output", true)[0]).ExecuteScriptAsync(Web.AddTrails((int)Filter, WebText_noResult));
        }

        private void event_selectTrailFilter_Click(object sender, EventArgs e)
        {
            Filter = (DashboardTrailSelectionFilter)((Button)sender).Tag;
            ShowTrails();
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

        private void event_vTrails_Load(object sender, EventArgs e)
        {
            Layout_vTrails_header();
            Layout_vTrails_frame();
            Layout_vTrails_background();
        }

        private void Layout_vTrails_Control_Form()
        {
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = ColorTranslator.FromHtml(Style.mainColor);
            ClientSize = new Size(1404, 850);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(0);
            Name = "vTrails";
            Text = "vTrails";
            Load += new EventHandler(event_vTrails_Load);
            DoubleBuffered = true;
            ResumeLayout(false);
        }

        private void Layout_vTrails_background()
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
                Name                = "pnl_vTrails_background"
            });
        }

        /// <summary>
        /// The filter bar and the console that shows the runs
        /// </summary>
        private void Layout_vTrails_frame()
        {
            Panel frame = new Panel()
            {
                Left = Width / 2 - 540,
                Top = frameTop,
                Size = new Size(1080, Height - frameTop - 25),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                Name = "pnl_vTrails_frame"
            };
            int accumulator = 36;
            for (int i = 0; i < FilterTitle.Length; i++)
            {
                ScriptyButton filter = new ScriptyButton
                {
                    BackColor = ColorTranslator.FromHtml(Style.mainSecondColor),
                    ForeColor = ColorTranslator.FromHtml(Style.mainTextColor),
                    FlatAppearance = { MouseOverBackColor = ColorTranslator.FromHtml(Style.mainThirdColor), MouseDownBackColor = ColorTranslator.FromHtml(Style.mainSecondColor), BorderSize = 0 },
                    FlatStyle = FlatStyle.Flat,
                    AutoSize = true,
                    Height = 42,
                    Top = 9,
                    Left = accumulator,
                    Tag = (DashboardTrailSelectionFilter)i,
                    Text = FilterTitle[i],
                    Font = new Font("Segoe UI", 20, FontStyle.Regular, GraphicsUnit.Pixel),
                    Padding = new Padding(8, 0, 8, 0),
                    Name = "btn_vTrails_filter"
                };
                filter.Click += new EventHandler(event_selectTrailFilter_Click);
                frame.Controls.Add(filter);
                accumulator += filter.Width + 10;
            }
            var output = new Microsoft.Web.WebView2.WinForms.WebView2() { Left = 36, Top = 70, Size = new Size(1080 - 72, frame.Height - 70 - 25), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Name = "web_vTrails_output" };
            frame.Controls.Add(output);
            Controls.Add(frame);
            output.NavigateToString(Web.DOM());
        }

        private void Layout_vTrails_header()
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
            Controls.Add(new Label()
            {
                Top                 = 82,
                Left                = 40,
                AutoSize            = true,
                Font                = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor           = ColorTranslator.FromHtml(Style.mainHighlightColor),
                BackColor           = ColorTranslator.FromHtml(Style.mainColor),
                Text                = TrailsListInfo.Replace("<number>", Trail.DefaultLimit.ToString())
            });
        }
    }
}

namespace Scripty.Dashboard
{
    /// <summary>
    /// The trail queries Web.AddTrails offers; any other value shows the latest runs
    /// </summary>
    public enum DashboardTrailSelectionFilter
    {
        Last, Today, TodayWithErrors, Last30Days, Last30DaysWithErrors
    }
}
