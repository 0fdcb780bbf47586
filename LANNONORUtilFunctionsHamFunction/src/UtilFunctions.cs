using System;
using System.Text;

namespace LANNONOR.UtilFunctions
{
    public static class UtilFunctions
    {
        /// <summary>
        /// Like FoxPro CHRTRAN: each character of text found in from is replaced by the character
        /// at the same place in to, or removed when to is shorter than that place.
        /// </summary>
        public static string ChrTran(string text, string from, string to)
        {
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                int i = from.IndexOf(c);
                if (i == -1)
                    sb.Append(c);
                else if (i < to.Length)
                    sb.Append(to[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The exception's message followed by the messages of its inner exceptions, one a line.
        /// </summary>
        public static string ExpandExceptionToMessage(this Exception ex)
        {
            var sb = new StringBuilder(ex.Message);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                sb.Append(Environment.NewLine).Append(inner.Message);
            return sb.ToString();
        }
    }
}
