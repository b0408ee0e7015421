/*
 * Guards setter input: null, empty or whitespace text throws ArgumentNullException; otherwise the
 * same string is returned.
 */
using System;

namespace Valnotec.HoReCa.Core.Utility
{
    internal static class ArgumentUtility
    {
        internal static string EnsureNotEmpty(string s, string paramName = null)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                throw new ArgumentNullException(paramName);
            }

            return s;
        }
    }
}
