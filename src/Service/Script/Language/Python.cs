/*
 * Constant title, file extension and language type for Python scripts.
 */
namespace Scripty.Service.Script.Language
{
    /// <summary>
    /// Properties container for Python
    /// </summary>
    internal class Python
    {
        /// <summary>
        /// Matches the "Python" case of Definition.GetTypeFromString.
        /// </summary>
        public const string Title = "Python";
        public const string FileExtension = ".py";
        public const Definition.LanguageType Type = Definition.LanguageType.Python;
    }
}
