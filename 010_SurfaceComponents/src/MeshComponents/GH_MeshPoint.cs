/*
 * Grasshopper data type for a point on a mesh, stored as a face index plus four barycentric
 * parameters. It can be built empty, from RhinoCommon's MeshPoint or from another instance. It
 * renders itself as text of the form index[t0;t1;t2;t3], and CastFrom parses that same form back.
 * It casts out only through its face index, and saves and loads its index and four parameters
 * under fixed keys.
 */
using System;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;
using Microsoft.VisualBasic.CompilerServices;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
    public class GH_MeshPoint : IGH_Goo, GH_ISerializable
    {
        private int m_faceIndex;
        /// <summary>
        /// The four parameter slots match the four corners of a mesh face.
        /// </summary>
        private double[] m_parameters = new double[4];

        public GH_MeshPoint()
        {
            // A face index of -1 and NaN parameters make a default instance fail IsValid until it
            // is filled in.
            Index = -1;
            T[0] = Double.NaN;
            T[1] = Double.NaN;
            T[2] = Double.NaN;
            T[3] = Double.NaN;
        }

        public GH_MeshPoint(MeshPoint mp)
        {
            if (mp == null) throw new ArgumentNullException("mp");
            Index = mp.FaceIndex;
            T[0] = mp.T[0];
            T[1] = mp.T[1];
            T[2] = mp.T[2];
            T[3] = mp.T[3];
        }

        public GH_MeshPoint(GH_MeshPoint other)
        {
            if (other == null) throw new ArgumentNullException("other");
            Index = other.Index;
            T[0] = other.T[0];
            T[1] = other.T[1];
            T[2] = other.T[2];
            T[3] = other.T[3];
        }

        public IGH_Goo Duplicate()
        {
            // Duplicate uses the copy constructor, which copies the index and the four parameter
            // values into a new array.
            return new GH_MeshPoint(this);
        }

        public IGH_GooProxy EmitProxy()
        {
            return null;
        }

        public int Index
        {
            get { return m_faceIndex; }
            set { m_faceIndex = value; }
        }

        /// <summary>
        /// T returns the internal array itself, so callers write into it directly, as the
        /// constructors and Read do.
        /// </summary>
        public double[] T
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// Valid means a non-negative face index and four finite parameters. The check does not
        /// compare the index against any mesh's face count.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Index < 0) return false;
                if (!RhinoMath.IsValidDouble(m_parameters[0])) return false;
                if (!RhinoMath.IsValidDouble(m_parameters[1])) return false;
                if (!RhinoMath.IsValidDouble(m_parameters[2])) return false;
                if (!RhinoMath.IsValidDouble(m_parameters[3])) return false;
                return true;
            }
        }

        public string IsValidWhyNot
        {
            get
            {
                if (Index < 0) return "Invalid FaceIndex";
                if (!RhinoMath.IsValidDouble(m_parameters[0])) return "Invalid Barycentric coordniate [0]";
                if (!RhinoMath.IsValidDouble(m_parameters[1])) return "Invalid Barycentric coordniate [1]";
                if (!RhinoMath.IsValidDouble(m_parameters[2])) return "Invalid Barycentric coordniate [2]";
                if (!RhinoMath.IsValidDouble(m_parameters[3])) return "Invalid Barycentric coordniate [3]";
                return null;
            }
        }

        public override string ToString()
        {
            return ToString1();
        }

        public string ToString1()
        {
            // The face index is written without decimals and each parameter with 3 to 6 decimals.
            // For example, face 3 with parameters 0.25, 0.25, 0.5, 0 prints as
            // 3[0.250;0.250;0.500;0.000].
            return String.Format("{0}[{1:0.000###};{2:0.000###};{3:0.000###};{4:0.000###}]", new object[] {Index, T[0], T[1], T[2], T[3]});
        }

        string IGH_Goo.ToString()
        {
            return ToString1();
        }

        public string TypeName
        {
            get { return "Mesh Parameter"; }
        }

        public string TypeDescription
        {
            get { return "A barycentric coordinate on a mesh face"; }
        }

        /// <summary>
        /// Accepts any object whose ToString matches the printed form index[a;b;c;d]. Anything
        /// else, and any exception during parsing, returns false.
        /// </summary>
        public bool CastFrom(object source)
        {
            if (source == null) return false;
            try
            {
                string text = source.ToString();
                // In the Like pattern, [[] matches a literal opening bracket; the rest requires
                // text before it and three semicolons before the closing bracket.
                if (!String.IsNullOrEmpty(text) && StringType.StrLikeBinary(text, "*?[[]*?;*?;*?;*?]")) 
                {
                    int openI = text.IndexOf('[');
                    int closeI = text.LastIndexOf(']');
                    // The face index is taken from the text before the first bracket and is
                    // written into the field before the parameter count is checked. A later
                    // failure can therefore leave a new index with the old parameters.
                    GH_Convert.ToInt32(text.Substring(0, openI), ref m_faceIndex, GH_Conversion.Secondary);
                    string numpart = text.Substring(openI + 1, closeI - openI - 1);
                    string[] words = numpart.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (words == null) throw new InvalidCastException("Barycentric coordinates do not match");
                    // Exactly four semicolon-separated values are required; empty entries are
                    // dropped before counting.
                    if (words.Length != 4) throw new InvalidCastException("Barycentric coordinates do not match");
                    double t = m_parameters[0];
                    GH_Convert.ToDouble(words[0], ref t, GH_Conversion.Secondary);
                    m_parameters[0] = t;
                    t = m_parameters[1];
                    GH_Convert.ToDouble(words[1], ref t, GH_Conversion.Secondary);
                    m_parameters[1] = t;
                    t = m_parameters[2];
                    GH_Convert.ToDouble(words[2], ref t, GH_Conversion.Secondary);
                    m_parameters[2] = t;
                    t = m_parameters[3];
                    GH_Convert.ToDouble(words[3], ref t, GH_Conversion.Secondary);
                    m_parameters[3] = t;
                    return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Every cast goes through a GH_Integer made from the face index, so the target receives
        /// the index and never the parameters.
        /// </summary>
        public bool CastTo<T>(out T target)
        {
            target = default(T);
            GH_Integer integer = new GH_Integer(Index);
            return integer.CastTo(out target);
        }

        public object ScriptVariable()
        {
            return ToString();
        }

        /// <summary>
        /// The keys FaceIndex and T with items 0 to 3 must match those in Read, or saved points
        /// cannot be loaded.
        /// </summary>
        public bool Write(GH_IWriter writer)
        {
            writer.SetInt32("FaceIndex", Index);
            writer.SetDouble("T", 0, T[0]);
            writer.SetDouble("T", 1, T[1]);
            writer.SetDouble("T", 2, T[2]);
            writer.SetDouble("T", 3, T[3]);
            return true;
        }

        public bool Read(GH_IReader reader)
        {
            // Read uses Get rather than TryGet, so every key written by Write must be present in
            // the file.
            Index = reader.GetInt32("FaceIndex");
            T[0] = reader.GetDouble("T", 0);
            T[1] = reader.GetDouble("T", 1);
            T[2] = reader.GetDouble("T", 2);
            T[3] = reader.GetDouble("T", 3);
            return true;
        }
    }
}
