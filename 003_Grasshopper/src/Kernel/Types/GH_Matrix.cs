/*
 * Wraps a Rhino.Geometry.Matrix as Grasshopper goo. Construction, duplication, ScriptVariable,
 * CastTo and QC_Matrix all hand out copies made by CloneMatrix rather than the stored instance.
 * Serialisation stores the row and column counts plus one double per cell, keyed by its row and
 * column. As a quick-cast value it reports the matrix type, throws for every scalar, text,
 * geometry and colour conversion, and orders matrices by size and then by element values.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Encapsulates a Matrix type.
  /// </summary>
  public class GH_Matrix : GH_Goo<Rhino.Geometry.Matrix>, IGH_QuickCast
  {
    #region constructors
    /// <summary>
    /// Default GH_Matrix constructor
    /// </summary>
    public GH_Matrix() { }

    /// <summary>
    /// Constructor that assigns a Rhino.Geometry.Matrix to the value storage.
    /// </summary>
    public GH_Matrix(Rhino.Geometry.Matrix matrix)
    {
      // A null argument leaves the value null, so IsValid then reports false.
      if (matrix != null)
        m_value = CloneMatrix(matrix);
    }
    /// <summary>
    /// This is the copy constructor. It does not have to be public,
    /// but it certainly cannot be private. The idea is that the Construct
    /// method calls this one for any non null instance of this class.
    /// The non-duplicate gateway to the copy constructor is the public
    /// interface method Duplicate()
    /// </summary>
    /// <param name="other"></param>
    public GH_Matrix(GH_Matrix other)
    {
      // A null source, or a source holding no matrix, gives an instance with a null value.
      if (other != null && other.m_value != null)
        m_value = CloneMatrix(other.m_value);
    }
    #endregion

    #region interface

    public override IGH_Goo Duplicate()
    {
      return DuplicateMatrix();
    }

    public GH_Matrix DuplicateMatrix()
    {
      return new GH_Matrix(this);
    }
    
    /// <summary>
    /// Builds a new matrix with the same dimensions and copies each element one by one, so a 2x3
    /// input copies 6 values; a null input returns null.
    /// </summary>
    public static Rhino.Geometry.Matrix CloneMatrix(Rhino.Geometry.Matrix matrix)
    {
      if ( matrix == null ) return null;
      Rhino.Geometry.Matrix matrixClone = new Rhino.Geometry.Matrix(matrix.RowCount, matrix.ColumnCount);
      for (int i = 0; i < matrix.RowCount; i++)
      {
        for (int j = 0; j < matrix.ColumnCount; j++)
        {
          matrixClone[i, j] = matrix[i, j];
        }
      }
      return matrixClone;
    }

    #endregion

    #region properties

    /// <summary>
    /// Gets a value indicating whether the stored data is valid (not null, not invalid).
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (m_value == null) return false;
        // A non-null matrix still defers to the matrix's own IsValid check.
        return m_value.IsValid;
      }
    }
    #endregion
    /// <summary>
    /// A string that represents the stored matrix using the standard Grasshopper text formatter.
    /// </summary>
    /// <returns>The formatted matrix.</returns>
    public override string ToString()
    {
      return GH_Format.FormatMatrix(this);
    }

    #region casting methods
    public override string TypeDescription
    {
      get { return "An arbitrarily sized matrix"; }
    }

    public override string TypeName
    {
      get { return "Matrix"; }
    }

    public override object ScriptVariable()
    {
      return CloneMatrix(m_value);
    }

    public override bool CastFrom(object source)
    {
      // GH_Convert writes straight into m_value by reference, and its success flag is returned
      // unchanged.
      return Grasshopper.Kernel.GH_Convert.ToMatrix(source, ref m_value, GH_Conversion.Both);
    }

    public override bool CastTo<T>(out T target)
    {
      // A null matrix cannot be cast to anything, so default(T) and false are returned.
      if (m_value == null)
      {
        target = default(T);
        return false;
      }

      // Accepts any T that the GH_TypeLib.t_rc_matrix type can be assigned to, and hands out a
      // clone of the stored matrix.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_matrix))
      {
        object ptr = CloneMatrix(m_value);
        target = (T)ptr;
        return true;
      }

      target = default(T);
      return false;
    }
    #endregion

    #region serialisation
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // A null matrix writes no items, so a later Read finds no rows item and restores null.
      if (this.Value != null)
      {
        writer.SetInt32("rows", this.Value.RowCount);
        writer.SetInt32("columns", this.Value.ColumnCount);
        for (int i=0; i < this.Value.RowCount; i++)
        {
          for (int j=0; j < this.Value.ColumnCount; j++)
          {
            // Each cell is stored under a key made of its row and column, so row 1, column 2
            // becomes "1;2".
            writer.SetDouble(String.Format("{0};{1}", i, j), this.Value[i,j]);
          }
        }
      }
      return true;
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The value is cleared first, so a record missing either the rows or the columns item reads
      // back as null.
      this.Value = null;
      if (reader.ItemExists("rows") && reader.ItemExists("columns"))
      {
        int rows = reader.GetInt32("rows");
        int columns = reader.GetInt32("columns");
        this.Value = new Rhino.Geometry.Matrix(rows, columns);
        for (int i = 0; i < rows; i++)
        {
          for (int j = 0; j < columns; j++)
          {
            double m_i_j = 0;
            // A missing cell key leaves m_i_j at 0, so absent entries read back as zero.
            reader.TryGetDouble(String.Format("{0};{1}", i, j), ref m_i_j);
            this.Value[i,j] = m_i_j;
          }
        }
      }
      return true;
    }

    #endregion

    #region IGH_QuickCast Members

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type
    {
      get { return GH_QuickCastType.matrix; }
    }

    public int QC_Hash()
    {
      // A null matrix hashes to 0; otherwise the matrix's own hash code is used.
      if (m_value == null) return 0;
      return m_value.GetHashCode();
    }

    public double QC_Distance(IGH_QuickCast other)
    {
      // A distance exists only between matrices and is always 1.0; any other quick-cast type
      // throws.
      switch (other.QC_Type)
      {
        case GH_QuickCastType.matrix:
          return 1.0;
      }

      throw new InvalidOperationException("GH_Integer.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool()
    {
      // This and the other scalar, text, geometry and colour quick-casts throw
      // InvalidCastException, and only QC_Matrix returns a value.
      throw new InvalidCastException("GH_Matrix cannot be converted into a Boolean");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into a Complex number");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Rhino.Geometry.Matrix QC_Matrix()
    {
      return CloneMatrix(m_value);
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into an Integer");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into a Double");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public string QC_Text()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into text");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Rhino.Geometry.Point3d QC_Pt()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into a Point3d");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Rhino.Geometry.Vector3d QC_Vec()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into a Vector3d");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public System.Drawing.Color QC_Col()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into a Color");
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Rhino.Geometry.Interval QC_Interval()
    {
      throw new InvalidCastException("GH_Matrix cannot be converted into an Interval");
    }

    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Different quick-cast types are ordered by their enum values. When the types match, the
      // other object is cast to GH_Matrix.
      if (QC_Type != other.QC_Type) return QC_Type.CompareTo(other.QC_Type);
      Rhino.Geometry.Matrix m = ((GH_Matrix)other).Value;

      // A null matrix sorts before any non-null matrix, and two nulls compare equal.
      if (m_value == null)
      {
        if (m == null) return 0;
        return -1;
      }

      if (m == null) return 1;

      // Row count is compared first, then column count, then the elements, so a 2x3 matrix sorts
      // before a 3x1 matrix whatever their contents.
      int rc = m_value.RowCount.CompareTo(m.RowCount);
      if (rc != 0) return rc;

      rc = m_value.ColumnCount.CompareTo(m.ColumnCount);
      if (rc != 0) return rc;


      for (int i = 0; i < m_value.RowCount; i++)
      {
        for (int j = 0; j < m_value.ColumnCount; j++)
        {
          // Elements are compared in row-major order and the first difference decides; if no
          // element differs the result is 0.
          rc = m_value[i, j].CompareTo(m[i, j]);
          if (rc != 0) return rc;
        }
      }

      return 0;
    }
    #endregion
  }
}
