using System;

namespace Scripty.Service.Script
{
    /// <summary>
    /// A definition for supported script and programing language
    /// </summary>
    internal class Definition
    {
        /// <summary>
        /// Enumaration parameter for script and programing language
        /// </summary>
        public enum LanguageType
        {
            /// <summary>
            /// These numbers are assumed to match the Type constants in the language classes.
            /// </summary>
            Powershell = 0,
            CSharp = 1,
            Java = 2,
            Python = 3
        }

        /// <summary>
        /// The match is exact and case sensitive, and any unknown text, including "Powershell" or
        /// null, maps to Powershell.
        /// </summary>
        public static LanguageType GetTypeFromString(string Type)
        {
            switch (Type)
            {
                case "C#":
                    return LanguageType.CSharp;
                case "Java":
                    return LanguageType.Java;
                case "Python":
                    return LanguageType.Python;
                default:
                    return LanguageType.Powershell;
            }

        }

    }

    /// <summary>
    /// A container for static task parameters
    /// </summary>
    internal class Parameters
    {
        /// <summary>
        /// Properties
        /// </summary>
        public string Uuid { get; set; }
        /// <summary>
        /// See Model.Account.Tasks.Parameters.cs
        /// </summary>
        public string Type { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
