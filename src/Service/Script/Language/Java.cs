/*
 * Constant title, file extension and language type for the Java language entry.
 */
namespace Scripty.Service.Script.Language
{
    /// <summary>
    /// Properties container for Java
    /// </summary>
    internal class Java
    {   
        /// <summary>
        /// Matches the "Java" case of Definition.GetTypeFromString.
        /// </summary>
        public const string Title = "Java";
        public const string FileExtension = ".jar";
        public const Definition.LanguageType Type = Definition.LanguageType.Java;
    }
}
