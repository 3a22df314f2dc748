using System.Text.RegularExpressions;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// Checks text against patterns.
    /// </summary>
    public static class RegexHelper
    {
        /// <summary>
        /// The characters a file name may not hold.
        /// </summary>
        private static readonly Regex IllegalFileNameCharacters = new Regex("[\\\\/:*?\"<>|\\x00-\\x1f]");

        /// <summary>
        /// Checks that a software name can be used as a file name.
        /// </summary>
        /// <param name="name">The software name</param>
        /// <returns>false if the name holds a character a file name may not hold</returns>
        public static bool IsValidSoftwareName(string name)
        {
            return !IllegalFileNameCharacters.IsMatch(name);
        }
    }
}
