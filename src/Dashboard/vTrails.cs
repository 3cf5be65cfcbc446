/*
 * Shows recent task runs in an embedded WebView2 console, narrowed by one of five filter buttons.
 * Layout_content tags each button with its DashboardTrailSelectionFilter and loads the page from
 * Web.DOM(). ShowTrails then recolours the buttons and runs the script that Web.AddTrails builds
 * for the current Filter. The filter lives in a field, so reopening the view shows the last
 * choice.
 */
using Scripty.Service;

namespace Scripty.Dashboard
{
    public class vTrails : vFrameView
    {
        private static readonly string TrailsListInfo = "The latest <number> runs of each filter";
        /// <summary>
        /// The order must match DashboardTrailSelectionFilter, because button i is tagged with
        /// value i.
        /// </summary>
        private static readonly string[] FilterTitle = { "Latest", "Today", "Today with errors", "Last 30 days", "Last 30 days with errors" };
        private static readonly string[] WebText_noResult = { "No runs found", "Runs of tasks show up here" };
        /// <summary>
        /// Kept between openings of the view.
        /// </summary>
        private DashboardTrailSelectionFilter Filter = DashboardTrailSelectionFilter.Last;

        public vTrails(vHome Parent) : base(Parent, "Trails - What has run and how it ended...")
        {
        }

        /// <summary>
        /// With a limit of 50, this reads "The latest 50 runs of each filter".
        /// </summary>
        protected override string Subtitle => TrailsListInfo.Replace("<number>", Trail.DefaultLimit.ToString());

        public override void OpenViewEvent()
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
                // All filter buttons share one name, so Find returns every one of them. Only the
                // button whose Tag equals Filter is highlighted.
                filter.ForeColor = ColorTranslator.FromHtml((DashboardTrailSelectionFilter)filter.Tag == Filter ? Style.mainHighlightColor : Style.mainTextColor);
            }
            ((Microsoft.Web.WebView2.WinForms.WebView2)Controls.Find("web_vTrails_output", true)[0]).ExecuteScriptAsync(Web.AddTrails((int)Filter, WebText_noResult));
        }

        private void event_selectTrailFilter_Click(object sender, EventArgs e)
        {
            Filter = (DashboardTrailSelectionFilter)((Button)sender).Tag;
            ShowTrails();
        }

        /// <summary>
        /// The filter bar and the console that shows the runs
        /// </summary>
        protected override void Layout_content(Panel frame)
        {
            List<ScriptyButton> filters = Layout_bar(frame, FilterTitle, "btn_vTrails_filter", Style.mainTextColor, event_selectTrailFilter_Click);
            for (int i = 0; i < filters.Count; i++)
            {
                filters[i].Tag = (DashboardTrailSelectionFilter)i;
            }
            // The width is 1080 - 72 = 1008, and anchoring on all four sides makes the console
            // follow frame resizing.
            var output = new Microsoft.Web.WebView2.WinForms.WebView2() { Left = 36, Top = 70, Size = new Size(1080 - 72, frame.Height - 70 - 25), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Name = "web_vTrails_output" };
            frame.Controls.Add(output);
            // Loads the page once here. Later filter changes only run scripts against it.
            output.NavigateToString(Web.DOM());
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
        /// <summary>
        /// The values 0 to 4 line up with the FilterTitle indices and reach Web.AddTrails as int.
        /// </summary>
        Last, Today, TodayWithErrors, Last30Days, Last30DaysWithErrors
    }
}
