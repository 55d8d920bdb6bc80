using System;
using System.Globalization;

namespace IOComponents.PDBFile
{
  /// <summary>
  /// Reads the fixed-width columns of PDB records.
  /// </summary>
  public static class PDBParser
  {
    /// <summary>
    /// Element symbols in atomic-number order, upper case. The index is the atomic number, so
    /// index 0 holds no element.
    /// </summary>
    public static readonly string[] Elements = new string[]
    {
      "",
      "H", "HE",
      "LI", "BE", "B", "C", "N", "O", "F", "NE",
      "NA", "MG", "AL", "SI", "P", "S", "CL", "AR",
      "K", "CA", "SC", "TI", "V", "CR", "MN", "FE", "CO", "NI", "CU", "ZN", "GA", "GE", "AS", "SE", "BR", "KR",
      "RB", "SR", "Y", "ZR", "NB", "MO", "TC", "RU", "RH", "PD", "AG", "CD", "IN", "SN", "SB", "TE", "I", "XE",
      "CS", "BA", "LA", "CE", "PR", "ND", "PM", "SM", "EU", "GD", "TB", "DY", "HO", "ER", "TM", "YB", "LU",
      "HF", "TA", "W", "RE", "OS", "IR", "PT", "AU", "HG", "TL", "PB", "BI", "PO", "AT", "RN",
      "FR", "RA", "AC", "TH", "PA", "U", "NP", "PU", "AM", "CM", "BK", "CF", "ES", "FM", "MD", "NO", "LR",
      "RF", "DB", "SG", "BH", "HS", "MT", "DS", "RG", "CN", "NH", "FL", "MC", "LV", "TS", "OG"
    };

    /// <summary>
    /// Gets the text between two columns (1-based, inclusive). Columns past the end of the line
    /// are left out, so a short line gives a short or empty string, never null.
    /// </summary>
    public static string GetString(string line, int c0, int c1, bool trim)
    {
      if (line == null)
        return string.Empty;

      int start = c0 - 1;
      int end = Math.Min(c1, line.Length);
      if (start < 0 || start >= end)
        return string.Empty;

      string s = line.Substring(start, end - start);
      return trim ? s.Trim() : s;
    }

    /// <summary>
    /// Reads an integer between two columns (1-based, inclusive). A sign may lead or trail
    /// (charges are written as "2-"). Returns int.MinValue when the columns hold no integer.
    /// </summary>
    public static int GetInteger(string line, int c0, int c1)
    {
      string s = GetString(line, c0, c1, true);
      int value;
      if (int.TryParse(s, NumberStyles.Integer | NumberStyles.AllowTrailingSign, CultureInfo.InvariantCulture, out value))
        return value;
      return int.MinValue;
    }

    /// <summary>
    /// Reads a number between two columns (1-based, inclusive). Returns NaN when the columns hold
    /// no number.
    /// </summary>
    public static double GetDouble(string line, int c0, int c1)
    {
      string s = GetString(line, c0, c1, true);
      double value;
      if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        return value;
      return double.NaN;
    }
  }
}
