namespace Scripty
{
    /// <summary>
    /// string.Split(string) of newer frameworks, for net48
    /// </summary>
    internal static class Extensions
    {
        public static string[] Split(this string Text, string Separator, StringSplitOptions Options = StringSplitOptions.None)
        {
            return Text.Split(new[] { Separator }, Options);
        }
    }
}
