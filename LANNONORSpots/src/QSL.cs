using System;
using System.Text.RegularExpressions;
using LANNONOR.UtilFunctions.HamFunctions;

namespace HamBands
{
  /// <summary>
  /// Reads QSL information out of a spot comment, such as "tnx QSO, QSL via K1ABC OR LOTW".
  /// </summary>
  public static class QSL
  {
    static readonly Regex QSLWord = new Regex(@"\b(QSL|VIA)\b", RegexOptions.IgnoreCase);

    /// <summary>
    /// The comment from its first QSL or VIA word on, upper-cased, or null when it has neither.
    /// </summary>
    public static string Process(string comment)
    {
      if (comment == null)
        return null;

      Match match = QSLWord.Match(comment);
      if (!match.Success)
        return null;

      return comment.Substring(match.Index).Trim().ToUpper();
    }

    /// <summary>
    /// The part of QSL information after its VIA word, or without one after its QSL word, and any
    /// ":" or "-"; without either, the text itself.
    /// </summary>
    public static string FindVia(string text)
    {
      Match via = Regex.Match(text, @"\bVIA\b\s*[:-]?", RegexOptions.IgnoreCase);
      if (!via.Success)
        via = Regex.Match(text, @"\bQSL\b\s*[:-]?", RegexOptions.IgnoreCase);

      return via.Success ? text.Substring(via.Index + via.Length).Trim() : text.Trim();
    }

    /// <summary>
    /// The call sign the QSL goes via: the first word of text, when it is a call sign (so not
    /// LOTW, BURO or DIRECT), else null; null too when text holds only separators.
    /// </summary>
    public static string GetViaFromQSLInfo(string text)
    {
      string[] words = text?.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
      if (words == null || words.Length == 0)
        return null;

      string word = words[0].TrimEnd('.', ':', ')').ToUpper();
      return word.IsCallsign() ? word : null;
    }
  }
}
