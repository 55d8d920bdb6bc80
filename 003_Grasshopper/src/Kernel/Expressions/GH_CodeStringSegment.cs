using System;

namespace Grasshopper.Kernel.Expressions
{
    /// <summary>
    /// GH_CodeStringSegment is a container class for parts of string extrapolation functions.
    /// </summary>
    public class GH_CodeStringSegment
    {
        protected string m_String;
        protected bool m_IsCode;

        /// <summary>
        /// Creates a new piece of text from a string containing either a) actual text, or b) an inline statement of code.
        /// </summary>
        /// <param name="nString">String content.</param>
        /// <param name="bIsCode">True if this string is an inline code segment, false if it's just plain text.</param>
        public GH_CodeStringSegment(string nString, bool bIsCode)
        {
            m_String = nString;
            m_IsCode = bIsCode;
        }

        /// <summary>
        /// Text content of this code segment.
        /// </summary>
        public string String
        {
            get { return m_String; }
            set { m_String = value; }
        }

        /// <summary>
        /// Is this segment an inline statement of code?
        /// </summary>
        public bool IsCode
        {
            get { return m_IsCode; }
            set { m_IsCode = value; }
        }

        /// <summary>
        /// If this is a text segment, return the appropriate string constant. If this is a code segment, throw an exception.
        /// </summary>
        public string StringValue
        {
            get {
                if (m_IsCode) { throw new Exception("Code segment cannot be cast to a String segment"); }
                string sContent = m_String;
                if (sContent == null) { return String.Empty; }
                // An empty pair "" is the empty literal. Other strings shorter than three characters
                // are returned untouched, so a lone quote survives as written.
                if (sContent == "\"\"") { return String.Empty; }
                if (sContent.Length < 3) { return sContent; }
                // Each end quote is removed on its own, so text with only a leading or only a
                // trailing quote still loses that one character.
                if (sContent.StartsWith("\"")) { sContent = sContent.Substring(1); }
                if (sContent.EndsWith("\"")) { sContent = sContent.Substring(0, sContent.Length - 1); }
                // Doubled quotes inside the literal collapse to one, e.g. "a""b" becomes a"b after
                // the outer quotes are removed.
                sContent = sContent.Replace("\"\"", "\"");
                return sContent;
            }
        }

        /// <summary>
        /// Replace all instances of search with the corresponding replace string.
        /// </summary>
        /// <param name="search">String to search for, this cannot be empty.</param>
        /// <param name="replace">String to replace with.</param>
        /// <param name="bIgnoreCase">True if upper/lower case should be ignored.</param>
        public void Replace(string search, string replace, bool bIgnoreCase = true)
        {
            int iStart = 0;
            while (true)
            {
                int iFind;
                if (bIgnoreCase)
                  iFind = m_String.IndexOf(search, iStart, StringComparison.OrdinalIgnoreCase);
                else
                  iFind = m_String.IndexOf(search, iStart, StringComparison.Ordinal);

                if (iFind < 0) { break; } // No matches remain
                // Searching resumes after the inserted text, so a replacement that contains the
                // search string is not matched again and the loop cannot run forever. An empty
                // search would match at the same place every time and never end.
                iStart = iFind + (replace == null ? 0 : replace.Length);
                m_String = (m_String.Substring(0, iFind) + replace + m_String.Substring(iFind + search.Length));
            }
        }
        public void ReplaceToken(string token, string replace, bool bIgnoreCase = true)
        {
            int iStart = 0;
            while (true)
            {
                int iFind;
                if (bIgnoreCase)
                  iFind = m_String.IndexOf(token, iStart, StringComparison.OrdinalIgnoreCase);
                else
                  iFind = m_String.IndexOf(token, iStart, StringComparison.Ordinal);

                if (iFind < 0) { break; } // No matches remain
                // Advancing by one before the boundary checks lets a rejected match be skipped
                // without finding the same position again.
                iStart = iFind + 1;
                // A match touching a letter or underscore on either side belongs to a longer
                // identifier and is left alone, e.g. token x is not replaced inside max.
                if ((iFind > 0) && (IsAlpha(m_String[iFind - 1]))) { continue; }
                if (iFind + token.Length < m_String.Length)
                {
                    if (IsAlpha(m_String[iFind + token.Length])) { continue; }
                }
                m_String = (m_String.Substring(0, iFind) + replace + m_String.Substring(iFind + token.Length));
                // After a replacement the search resumes past the inserted text, so a replacement
                // containing the token is never rewritten.
                iStart = iFind + (replace == null ? 0 : replace.Length);
            }
        }

        /// <summary>
        /// Is a specific character alphabetic? "abcdefghijklmnopqrstuvwxyz_ABCDEFGHIJKLMNOPQRSTUVWXYZ"
        /// </summary>
        protected bool IsAlpha(char C)
        {
            // Underscore counts as part of an identifier for token boundaries. Char.IsLetter also
            // accepts non-ASCII letters, not only the set listed above.
            if (C == '_') { return true; }
            return Char.IsLetter(C);
        }
        public override string ToString()
        {
            if (m_IsCode)
            {
                if (m_String == null) { return "Empty code segment"; }
                return String.Format("code: {0}", m_String);
            }
            else
            {
                if (m_String == null) { return "Empty string segment"; }
                return String.Format("string: {0}", m_String);
            }
        }
    }
}
