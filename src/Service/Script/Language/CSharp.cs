/*
 * Constant names and values for the C# language entry, plus two file names kept alongside them.
 */
namespace Scripty.Service.Script.Language
{
    /// <summary>
    /// Properties container for C#
    /// </summary>
    internal class CSharp
    {
        /// <summary>
        /// Must stay "C#", the text Definition.GetTypeFromString maps to LanguageType.CSharp.
        /// </summary>
        public const string Title = "C#";
        public const string FileExtension = ".cs";
        public const Definition.LanguageType Type = Definition.LanguageType.CSharp;
        public static string HelperFile = "Scripty.exe";
        public static string SSH = "Renci.SshNet.dll";
    }
}
