using System;
using System.Collections.Generic;
using System.Text;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// The address of a branch in a data tree: a sequence of integer indices, written as {0;1;2}.
    /// Paths sort element by element; a path sorts before every longer path that starts with it.
    /// </summary>
    public class GH_Path : IComparable<GH_Path>, IComparable, GH_ISerializable
    {
        internal int[] m_idx;

        #region constructors
        /// <summary> Creates an empty path {}. </summary>
        public GH_Path()
        {
            m_idx = new int[0];
        }
        /// <summary> Creates a path with a single element. </summary>
        public GH_Path(int index)
        {
            m_idx = new int[] { index };
        }
        /// <summary> Creates a path from a copy of the given indices. </summary>
        public GH_Path(params int[] indices)
        {
            if (indices == null) { m_idx = new int[0]; }
            else { m_idx = (int[])indices.Clone(); }
        }
        /// <summary> Creates a copy of another path. </summary>
        public GH_Path(GH_Path other)
        {
            if (other == null) { m_idx = new int[0]; }
            else { m_idx = (int[])other.m_idx.Clone(); }
        }
        #endregion

        #region properties
        /// <summary> Gets the number of elements in this path. </summary>
        public int Length
        {
            get { return m_idx.Length; }
        }
        /// <summary> Gets true if the path has at least one element and no negative ones. </summary>
        public bool Valid
        {
            get
            {
                if (m_idx.Length == 0) return false;
                foreach (int i in m_idx)
                    if (i < 0) return false;
                return true;
            }
        }
        /// <summary> Same as <see cref="Valid"/>. </summary>
        public bool IsValid
        {
            get { return Valid; }
        }
        /// <summary> Gets or sets the element at the given position. </summary>
        public int this[int index]
        {
            get { return m_idx[index]; }
            set { m_idx[index] = value; }
        }
        /// <summary> Gets or sets the elements of this path (a copy going out and coming in). </summary>
        public int[] Indices
        {
            get { return (int[])m_idx.Clone(); }
            set { m_idx = (value == null) ? new int[0] : (int[])value.Clone(); }
        }
        #endregion

        #region path operations
        /// <summary> Returns a new path with the element added at the end. </summary>
        public GH_Path AppendElement(int element)
        {
            int[] idx = new int[m_idx.Length + 1];
            Array.Copy(m_idx, idx, m_idx.Length);
            idx[m_idx.Length] = element;
            return new GH_Path { m_idx = idx };
        }
        /// <summary> Returns a new path with the element added at the start. </summary>
        public GH_Path PrependElement(int element)
        {
            int[] idx = new int[m_idx.Length + 1];
            Array.Copy(m_idx, 0, idx, 1, m_idx.Length);
            idx[0] = element;
            return new GH_Path { m_idx = idx };
        }
        /// <summary> Returns a new path without the last element (the parent path). </summary>
        public GH_Path CullElement()
        {
            if (m_idx.Length == 0) return new GH_Path();
            int[] idx = new int[m_idx.Length - 1];
            Array.Copy(m_idx, idx, idx.Length);
            return new GH_Path { m_idx = idx };
        }
        /// <summary> Returns a new path without the first element. </summary>
        public GH_Path CullFirstElement()
        {
            if (m_idx.Length == 0) return new GH_Path();
            int[] idx = new int[m_idx.Length - 1];
            Array.Copy(m_idx, 1, idx, 0, idx.Length);
            return new GH_Path { m_idx = idx };
        }
        /// <summary>
        /// Returns a new path with the element at index raised by one.
        /// A negative index counts from the end (-1 is the last element).
        /// </summary>
        public GH_Path Increment(int index)
        {
            return Increment(index, 1);
        }
        /// <summary>
        /// Returns a new path with the element at index raised by offset.
        /// A negative index counts from the end (-1 is the last element).
        /// </summary>
        public GH_Path Increment(int index, int offset)
        {
            GH_Path path = new GH_Path(this);
            if (index < 0) index += m_idx.Length;
            if (index < 0 || index >= m_idx.Length) return path;
            path.m_idx[index] += offset;
            return path;
        }
        /// <summary>
        /// Gets true if the given path is an ancestor of this path (or this path itself), i.e. this
        /// path starts with all its elements. generation is set to the difference in length.
        /// </summary>
        public bool IsAncestor(GH_Path potential_ancestor, ref int generation)
        {
            if (potential_ancestor == null) return false;
            if (potential_ancestor.m_idx.Length > m_idx.Length) return false;
            for (int i = 0; i < potential_ancestor.m_idx.Length; i++)
                if (potential_ancestor.m_idx[i] != m_idx[i]) return false;
            generation = m_idx.Length - potential_ancestor.m_idx.Length;
            return true;
        }
        #endregion

        #region formatting
        /// <summary> Formats the path as {0;1;2}. </summary>
        public override string ToString()
        {
            return ToString(true);
        }
        /// <summary> Formats the path as {0;1;2}, or 0;1;2 without braces. </summary>
        public string ToString(bool includeBraces)
        {
            StringBuilder sb = new StringBuilder();
            if (includeBraces) sb.Append('{');
            for (int i = 0; i < m_idx.Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(m_idx[i]);
            }
            if (includeBraces) sb.Append('}');
            return sb.ToString();
        }
        /// <summary>
        /// Joins the elements with the separator and puts the result into the format, e.g.
        /// Format("{0}", ";") gives 0;1;2.
        /// </summary>
        public string Format(string format, string separator)
        {
            return string.Format(format, string.Join(separator, m_idx));
        }
        /// <summary>
        /// Parses a path such as {0;1;2} (the braces and white space are optional) into this
        /// instance. Returns false and leaves this instance unchanged if the text is no path.
        /// </summary>
        public bool FromString(string path)
        {
            if (path == null) return false;
            string text = path.Trim();
            if (text.StartsWith("{")) text = text.Substring(1);
            if (text.EndsWith("}")) text = text.Substring(0, text.Length - 1);
            text = text.Trim();
            if (text.Length == 0)
            {
                m_idx = new int[0];
                return true;
            }

            string[] parts = text.Split(';');
            int[] idx = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out idx[i]))
                    return false;
            }
            m_idx = idx;
            return true;
        }
        /// <summary>
        /// Splits a path-like string such as {a;b;c}[i] or {a;b;c}(i) into its path elements and its
        /// item part (null when absent). The elements are not parsed. Returns false when the text
        /// has no matching braces.
        /// </summary>
        public static bool SplitPathLikeString(string pathString, ref string[] pathComponents, ref string indexComponent)
        {
            if (pathString == null) return false;
            string text = pathString.Trim();
            int open = text.IndexOf('{');
            int close = text.IndexOf('}');
            if (open != 0 || close < open) return false;

            string inner = text.Substring(open + 1, close - open - 1);
            List<string> components = new List<string>();
            foreach (string part in inner.Split(';'))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0) components.Add(trimmed);
            }
            pathComponents = components.ToArray();

            indexComponent = null;
            string rest = text.Substring(close + 1).Trim();
            if (rest.Length == 0) return true;
            if ((rest.StartsWith("[") && rest.EndsWith("]")) || (rest.StartsWith("(") && rest.EndsWith(")")))
            {
                indexComponent = rest.Substring(1, rest.Length - 2).Trim();
                return true;
            }
            return false;
        }
        #endregion

        #region comparison
        /// <summary> Compares element by element; with equal leading elements the shorter path comes first. </summary>
        public int CompareTo(GH_Path other)
        {
            if (ReferenceEquals(other, null)) return 1;
            int n = Math.Min(m_idx.Length, other.m_idx.Length);
            for (int i = 0; i < n; i++)
            {
                if (m_idx[i] < other.m_idx[i]) return -1;
                if (m_idx[i] > other.m_idx[i]) return +1;
            }
            return m_idx.Length.CompareTo(other.m_idx.Length);
        }
        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as GH_Path);
        }
        public override bool Equals(object obj)
        {
            GH_Path other = obj as GH_Path;
            if (ReferenceEquals(other, null)) return false;
            return CompareTo(other) == 0;
        }
        public override int GetHashCode()
        {
            int hash = m_idx.Length;
            foreach (int i in m_idx)
                hash = unchecked(hash * 31 + i);
            return hash;
        }
        public static bool operator ==(GH_Path A, GH_Path B)
        {
            if (ReferenceEquals(A, B)) return true;
            if (ReferenceEquals(A, null) || ReferenceEquals(B, null)) return false;
            return A.CompareTo(B) == 0;
        }
        public static bool operator !=(GH_Path A, GH_Path B)
        {
            return !(A == B);
        }
        public static bool operator <(GH_Path A, GH_Path B)
        {
            return A.CompareTo(B) < 0;
        }
        public static bool operator >(GH_Path A, GH_Path B)
        {
            return A.CompareTo(B) > 0;
        }

        /// <summary> Sorts paths by length first, then by their elements. </summary>
        public class PathLengthComparer : IComparer<GH_Path>
        {
            public int Compare(GH_Path x, GH_Path y)
            {
                int rc = x.Length.CompareTo(y.Length);
                if (rc != 0) return rc;
                return x.CompareTo(y);
            }
        }
        #endregion

        #region serialization
        public bool Write(GH_IWriter writer)
        {
            writer.SetInt32("Count", m_idx.Length);
            for (int i = 0; i < m_idx.Length; i++)
                writer.SetInt32("Index", i, m_idx[i]);
            return true;
        }
        public bool Read(GH_IReader reader)
        {
            int count = reader.GetInt32("Count");
            int[] idx = new int[count];
            for (int i = 0; i < count; i++)
                idx[i] = reader.GetInt32("Index", i);
            m_idx = idx;
            return true;
        }
        #endregion
    }
}
