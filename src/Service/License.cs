namespace Scripty.Service
{
    /// <summary>
    /// The licence the program runs under, set once by the Model static constructor.
    /// </summary>
    internal class License
    {
        public enum LicenseType
        {
            Free, Executive
        }

        public static LicenseType currentLicenseType;
        /// <summary>
        /// Maximum count of active and inactive accounts
        /// </summary>
        public static int licensedAccountsAmount;
        public static bool licensedRunningTasksInBackground;

        public static void SetLicense(LicenseType Type)
        {
            currentLicenseType = Type;
            licensedAccountsAmount = Type == LicenseType.Executive ? int.MaxValue : 1;
            licensedRunningTasksInBackground = Type == LicenseType.Executive;
        }
    }
}
