using System;

namespace LANNONOR.StringParser
{
    /// <summary>
    /// Scans a string from a position. The skip and extract calls search from the position and,
    /// when they find what they look for, move the position past it; when they don't, the
    /// position stays where it was.
    /// </summary>
    public class StringParser
    {
        int _position;

        public StringParser(string content)
        {
            Content = content;
        }

        public string Content { get; }

        public void resetPosition()
        {
            _position = 0;
        }

        public bool skipToEndOf(string text)
        {
            return SkipTo(Content.IndexOf(text, _position, StringComparison.Ordinal), text);
        }

        public bool skipToEndOfNoCase(string text)
        {
            return SkipTo(Content.IndexOf(text, _position, StringComparison.OrdinalIgnoreCase), text);
        }

        /// <summary>
        /// Finds the last occurrence of text after the position.
        /// </summary>
        public bool skipToEndOfNoCaseFromEnd(string text)
        {
            int index = Content.LastIndexOf(text, StringComparison.OrdinalIgnoreCase);
            return SkipTo(index < _position ? -1 : index, text);
        }

        /// <summary>
        /// Sets result to the text from the position up to delimiter, and moves the position past
        /// the delimiter.
        /// </summary>
        public bool extractTo(string delimiter, ref string result)
        {
            return ExtractTo(Content.IndexOf(delimiter, _position, StringComparison.Ordinal), delimiter, ref result);
        }

        /// <summary>
        /// The text from the position up to delimiter, or "" when delimiter is not found.
        /// </summary>
        public string extractTo(string delimiter)
        {
            string result = "";
            extractTo(delimiter, ref result);
            return result;
        }

        public bool extractToNoCase(string delimiter, ref string result)
        {
            return ExtractTo(Content.IndexOf(delimiter, _position, StringComparison.OrdinalIgnoreCase), delimiter, ref result);
        }

        /// <summary>
        /// The text between start and end (searched without case from the position), or null when
        /// either is missing. With movePosition the position moves past end.
        /// </summary>
        public string ExtractBetweenNoCase(string start, string end, bool movePosition)
        {
            int saved = _position;
            string result = null;
            if (!skipToEndOfNoCase(start) || !extractToNoCase(end, ref result))
                result = null;
            if (!movePosition || result == null)
                _position = saved;
            return result;
        }

        /// <summary>
        /// The rest of the text from the position; the position moves to the end.
        /// </summary>
        public string extractToEnd()
        {
            string result = Content.Substring(_position);
            _position = Content.Length;
            return result;
        }

        bool SkipTo(int index, string text)
        {
            if (index < 0)
                return false;
            _position = index + text.Length;
            return true;
        }

        bool ExtractTo(int index, string delimiter, ref string result)
        {
            if (index < 0)
                return false;
            result = Content.Substring(_position, index - _position);
            _position = index + delimiter.Length;
            return true;
        }
    }
}
