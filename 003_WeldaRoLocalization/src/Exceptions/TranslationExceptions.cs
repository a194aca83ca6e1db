using System;

namespace Localization.Exceptions
{
    /// <summary>
    /// The translation folder is missing or holds no file.
    /// </summary>
    public class NoTranslationsFoundException : Exception
    {
        public NoTranslationsFoundException(string folder)
            : base("No translations found in " + folder)
        {
        }
    }

    /// <summary>
    /// A translation file that cannot be used, with the reason why.
    /// </summary>
    public class InvalidPatternOfTranslationFile : Exception
    {
        public InvalidPatternOfTranslationFile(string file, string reason)
            : base("Translation file " + file + " " + reason)
        {
        }
    }
}
