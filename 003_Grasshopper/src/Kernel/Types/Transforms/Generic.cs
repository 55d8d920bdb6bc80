/*
 * Holds an arbitrary 4x4 Rhino Transform as one partial in a transform chain, used when a matrix
 * has no more specific form. It is the partial that GH_Transform creates when given a plain
 * matrix, and it serializes all sixteen entries so the matrix round-trips exactly.
 */
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types.Transforms
{
  /// <summary>
  /// Represents a generic transformation (i.e. the "misc" transform).
  /// </summary>
  public class Generic : ITransform, GH_IO.GH_ISerializable
  {
    #region members

    private Transform m_transform;

    #endregion

    #region constructors

    public Generic()
    {
    }

    public Generic(Transform transform)
    {
      m_transform = transform;
    }

    #endregion

    #region methods

    public ITransform Duplicate()
    {
      return new Generic(m_transform);
    }

    public ITransform Reverse()
    {
      // TryGetInverse fails for singular matrices such as a projection or a zero scale; in that
      // case the reverse falls back to Identity, so composing this partial with its reverse does
      // not restore the original geometry.
      Transform inv = new Transform();
      if (m_transform.TryGetInverse(out inv))
        return new Generic(inv);
      return new Generic(Transform.Identity);
    }

    #endregion

    #region properties

    public Transform Transform
    {
      get { return m_transform; }
      set { m_transform = value; }
    }

    public string Name
    {
      get { return "Generic"; }
    }
    #endregion

    #region overrides

    public Transform ToMatrix()
    {
      return m_transform;
    }

    public override string ToString()
    {
      return Name;
    }

    #endregion

    #region serialization

    #region IGH_ISerializable Members

    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Entries are stored row by row under keys "m" plus row and column digit; Read must use the
      // same sixteen keys.
      writer.SetDouble("m00", m_transform.M00);
      writer.SetDouble("m01", m_transform.M01);
      writer.SetDouble("m02", m_transform.M02);
      writer.SetDouble("m03", m_transform.M03);

      writer.SetDouble("m10", m_transform.M10);
      writer.SetDouble("m11", m_transform.M11);
      writer.SetDouble("m12", m_transform.M12);
      writer.SetDouble("m13", m_transform.M13);

      writer.SetDouble("m20", m_transform.M20);
      writer.SetDouble("m21", m_transform.M21);
      writer.SetDouble("m22", m_transform.M22);
      writer.SetDouble("m23", m_transform.M23);

      writer.SetDouble("m30", m_transform.M30);
      writer.SetDouble("m31", m_transform.M31);
      writer.SetDouble("m32", m_transform.M32);
      writer.SetDouble("m33", m_transform.M33);
      return true;
    }

    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Every entry is overwritten, so the matrix held before Read has no effect on the result.
      m_transform.M00 = reader.GetDouble("m00");
      m_transform.M01 = reader.GetDouble("m01");
      m_transform.M02 = reader.GetDouble("m02");
      m_transform.M03 = reader.GetDouble("m03");

      m_transform.M10 = reader.GetDouble("m10");
      m_transform.M11 = reader.GetDouble("m11");
      m_transform.M12 = reader.GetDouble("m12");
      m_transform.M13 = reader.GetDouble("m13");

      m_transform.M20 = reader.GetDouble("m20");
      m_transform.M21 = reader.GetDouble("m21");
      m_transform.M22 = reader.GetDouble("m22");
      m_transform.M23 = reader.GetDouble("m23");

      m_transform.M30 = reader.GetDouble("m30");
      m_transform.M31 = reader.GetDouble("m31");
      m_transform.M32 = reader.GetDouble("m32");
      m_transform.M33 = reader.GetDouble("m33");
      return true;
    }

    #endregion

    #endregion
  }
}
