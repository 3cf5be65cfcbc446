namespace Scripty.Dashboard;

public class Views
{
    /// <summary>
    /// What types of Views are in Scripty
    /// </summary>
    public enum vType
    {
        Topics,
        Accounts,
        Tasks,
        Trails,
        Keys,
        Settings
    }
    public static vType CurrentView;

    /// <summary>
    /// Array reference for each Name in vType
    /// </summary>
    public static string[] Names = new[] { "Topics", "Accounts", "Tasks", "Trails", "Keys", "Settings" };

    /// <summary>
    /// One stored instance for each view type.
    /// </summary>
    public static vTopics viewTopics;
    public static vAccounts viewAccounts;
    public static vTasks viewTasks;
    public static vTrails viewTrails;
    public static vKeys viewKeys;
    public static vSettings viewSettings;
}
