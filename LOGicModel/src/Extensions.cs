/*
 * Adds a string extension that wraps text in a delimiter the text does not already contain.
 */
using System;
using System.Data.Common;
using System.Linq;

#nullable enable

namespace LOGicModel
{
    public static class Extensions
    {
        public static string VFPSQLQuote(this string s)
        {
            if (!s.Contains('"')) return '"' + s + '"';
            if (!s.Contains('\'')) return '\'' + s + '\'';
            if ((!s.Contains('[')) && (!s.Contains(']'))) return '[' + s + ']';
            // The text has both quote kinds and a bracket here, so brackets become parentheses and
            // the retry takes the bracket branch: a"b'[c] gives [a"b'(c)].
            return VFPSQLQuote(s.Replace('[', '(').Replace(']', ')'));
        }
    }
}
