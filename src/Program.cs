using NLog;
using Scripty.Service;

namespace Scripty
{
    /// <summary>
    /// Start of the app: with no argument the dashboard in the foreground, with a task uuid that
    /// task headless in the background
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Read by the static constructors of Model and Data, so it is set before either is touched
        /// </summary>
        public static bool IsAppInForeground;

        [STAThread]
        static void Main(string[] args)
        {
            IsAppInForeground = args.Length == 0;

            // Model first: it creates the directories and the log configuration that Data uses
            Model.LoadProperties();
            Logger logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

            Runner.CreateCollection();

            if (!IsAppInForeground)
            {
                // Returns only when the task could not be queued, otherwise the starter exits the process
                Runner.RunTaskInBackground(args[0]);
                logger.Info("Task " + args[0] + " is unknown, inactive or already running");
                logger.Info("Service is shutting down");
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Warm-ups: compile a test script once so the first task starts sooner
            new Thread(Runner.RunScript_PowerShellStartup) { IsBackground = true }.Start();
            new Thread(Runner.RunScript_CSharpAsyncStartup) { IsBackground = true }.Start();
            Application.Run(new Dashboard.vHome());
        }
    }
}
