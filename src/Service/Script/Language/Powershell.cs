/*
 * Constant title, file extension and language type for Powershell scripts.
 */
namespace Scripty.Service.Script.Language
{
    /// <summary>
    /// Properties container for Powershell
    /// </summary>
    internal class Powershell
    {
        /// <summary>
        /// GetTypeFromString has no case for this text and reaches Powershell through its default
        /// branch.
        /// </summary>
        public const string Title = "Powershell";
        public const string FileExtension = ".ps1";
        public const Definition.LanguageType Type = Definition.LanguageType.Powershell;
    }
}
