// Stand-in for Microsoft.Web.WebView2.WinForms.WebView2, the browser control whose native loader is
// Windows-only. It renders nothing: it keeps the page and the scripts it is given and, where the
// environment variable SCRIPTY_WEBVIEW_LOG names a file, appends each of them to that file.
namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : System.Windows.Forms.Control
    {
        private static readonly object LogLock = new object();

        public string Page { get; private set; }
        public List<string> Scripts { get; } = new List<string>();

        private void Log(string Kind, string Text)
        {
            string File = Environment.GetEnvironmentVariable("SCRIPTY_WEBVIEW_LOG");
            if (!string.IsNullOrEmpty(File))
            {
                lock (LogLock) System.IO.File.AppendAllText(File, Name + " " + Kind + ": " + Text + Environment.NewLine);
            }
        }

        public void NavigateToString(string HtmlContent)
        {
            Page = HtmlContent;
            Scripts.Clear();
            Log("page", HtmlContent);
        }

        public Task<string> ExecuteScriptAsync(string JavaScript)
        {
            lock (Scripts) Scripts.Add(JavaScript);
            Log("script", JavaScript);
            return Task.FromResult("null");
        }
    }
}
