using System;

namespace QualaZo.Plugins.AlprAnalysisReports.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Tells whether both strings are equal, ignoring case, in the invariant culture.
        /// </summary>
        public static bool CompareInvariant(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
