/*
 * Wraps a Rhino Transform as a Grasshopper value that keeps the chain of partial transforms
 * (rotation, scale, generic matrix and so on) it was built from, rather than only their product.
 * The combined matrix is computed lazily in Value and cached; any change to the chain must clear
 * that cache so the next read rebuilds the product. Inversion reverses the chain and inverts each
 * partial. Serialization writes each partial under its Name and rebuilds the matching class on
 * read, so unrecognized names are reported and dropped.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// A transform primitive with caching abilities.
  /// 
  /// This primitive does not support null.
  /// </summary>
  public class GH_Transform : GH_Goo<Transform>
  {
    #region members

    /// <summary>
    /// Ordered partial transforms; item 0 is applied to geometry first, because Value multiplies
    /// from the end of the list toward the start.
    /// </summary>
    private List<ITransform> m_transforms = new List<ITransform>();
    private Transform m_transform = Transform.Identity;
    /// <summary>
    /// True while m_transform matches the product of m_transforms; the empty list starts out
    /// matching Identity.
    /// </summary>
    private bool m_validcache = true;

    #endregion

    #region constructors

    /// <summary>
    /// Create a new empty Grasshopper Transform.
    /// </summary>
    public GH_Transform()
    {
    }

    /// <summary>
    /// Create a new Grasshopper Transform containing the specified ITransform.
    /// </summary>
    public GH_Transform(ITransform transform)
    {
      // A null argument leaves the chain empty, which still yields Identity; a non-null one is
      // added as given, not duplicated.
      if (transform != null)
      {
        m_transforms.Add(transform);
        ClearCaches();
      }
    }

    /// <summary>
    /// Create a new Grasshopper Transform containing the specified Transform.
    /// </summary>
    public GH_Transform(Transform transform)
    {
      m_transforms.Add(new Generic(transform));
      ClearCaches();
    }

    public GH_Transform(GH_Transform other)
    {
      // Duplicating each partial keeps the copy from sharing mutable ITransform objects with the
      // source, so editing one chain's partials leaves the other untouched.
      foreach (ITransform transform in other.m_transforms)
        m_transforms.Add(transform.Duplicate());
      m_transform = other.m_transform;
      m_validcache = other.m_validcache;
    }

    #endregion

    #region methods

    public override IGH_Goo Duplicate()
    {
      return new GH_Transform(this);
    }

    #endregion

    #region properties

    public override bool IsValid
    {
      get
      {

        // Every partial must produce a valid matrix; the cached product is checked only when it is
        // current, so reading IsValid never forces a recomputation.
        foreach (ITransform transform in m_transforms)
        {
          Transform matrix = transform.ToMatrix();
          if (!matrix.IsValid) return false;
        }

        if (m_validcache)
        {
          if (!m_transform.IsValid) return false;
        }

        return true;
      }
    }

    public override string IsValidWhyNot
    {
      get
      {
        if (IsValid) return string.Empty;

        string rc = null;

        // Returns the first partial whose matrix yields a non-empty validity message; if no
        // partial reports a problem, the generic message below is used.
        foreach (ITransform transform in m_transforms)
        {
          rc = GH_Format.FormatTransformValidity(transform.ToMatrix(),transform.Name);
          if (!string.IsNullOrEmpty(rc))
            return rc;
        }

        return "This transform is not valid but I don't know why.";
      }
    }

    public override string TypeName
    {
      get { return "Transform"; }
    }

    public override string TypeDescription
    {
      get { return "3D Transformation"; }
    }

    public override Transform Value
    {
      get
      {
        if (!m_validcache)
        {
          m_validcache = true;
          m_transform = Transform.Identity;
          // Multiplying from the last partial back gives T[n-1]·…·T[0], so with a chain
          // [translate, rotate] the result is rotate·translate and a point is translated first,
          // then rotated.
          for (int i = m_transforms.Count - 1; i >= 0; i--)
            m_transform = Transform.Multiply(m_transform, m_transforms[i].ToMatrix());
        }

        return m_transform;
      }
      set
      {
        // Setting a plain matrix collapses the chain into a single Generic partial, and the cache
        // is current because the stored matrix is exactly that partial.
        m_validcache = true;
        m_transform = value;
        m_transforms.Clear();
        m_transforms.Add(new Generic(value));
      }
    }

    /// <summary>
    /// Returns the live list, so callers that add, remove or edit partials must call ClearCaches
    /// afterwards or Value keeps returning the old product.
    /// </summary>
    public List<ITransform> CompoundTransforms
    {
      get { return m_transforms; }
    }
    #endregion

    #region public methods

    public void ClearCaches()
    {
      m_validcache = false;
    }

    public GH_Transform GetInverse()
    {
      GH_Transform inv = new GH_Transform();
      // The inverse of T[n-1]·…·T[0] is T[0]⁻¹·…·T[n-1]⁻¹, so partials are reversed in order as
      // well as individually; a partial that cannot reverse itself contributes Identity.
      for (int i = m_transforms.Count - 1; i >= 0; i--)
      {
        ITransform itrans = m_transforms[i].Reverse();
        if (itrans == null) itrans = new Identity();
        inv.m_transforms.Add(itrans);
      }

      inv.m_validcache = false;

      return inv;
    }

    #endregion

    #region IScriptVariableHolder Members

    public override string ToString()
    {
      switch (m_transforms.Count)
      {
        case 0:
          return "Empty Transformation";

        case 1:
          return m_transforms[0].ToString();
      }
      return string.Format("Compound Transformation ({0})", m_transforms.Count);
    }

    public override object ScriptVariable()
    {
      return Value;
    }

    #endregion overrides

    #region casting

    public override bool CastFrom(object source)
    {
      if (source == null) { return false; }

      // Goes through the Value setter, which replaces the whole chain with one Generic partial.
      if (source is Transform)
      {
        Value = (Transform)source;
        ClearCaches();
        return true;
      }

      if (source is ITransform)
      {
        m_transforms.Clear();
        // The incoming partial is duplicated so this value does not share it with the caller.
        m_transforms.Add(((ITransform)source).Duplicate());
        ClearCaches();
        return true;
      }

      if (source is Matrix)
      {
        Transform mul = Transform.Identity;
        Matrix mSource = (Matrix)source;

        // A 3x3 matrix fills only the upper-left block; the fourth row and column keep their
        // Identity values, so no translation or projection is introduced.
        if (mSource.RowCount == 3 && mSource.ColumnCount == 3)
        {
          for (int r = 0; r <= 2; r++)
          {
            for (int c = 0; c <= 2; c++)
            {
              mul[r, c] = mSource[r, c];
            }
          }
          Value = mul;
          return true;
        }
        if (mSource.RowCount == 4 && mSource.ColumnCount == 4)
        {
          for (int r = 0; r <= 3; r++)
          {
            for (int c = 0; c <= 3; c++)
            {
              mul[r, c] = mSource[r, c];
            }
          }
          Value = mul;
          return true;
        }
      }

      // Unwraps the Grasshopper matrix and retries with its value, which reaches the Matrix branch
      // above; matrices that are neither 3x3 nor 4x4 fall through and the cast fails.
      if (source is GH_Matrix)
      {
        GH_Matrix mSource = (GH_Matrix)source;
        return CastFrom(mSource.Value);
      }

      return false;
    }

    public override bool CastTo<Q>(out Q target)
    {
      // Succeeds when Q can hold the type stored in GH_TypeLib.t_rc_transform; the combined matrix
      // is boxed first so the generic cast compiles for any Q.
      if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_transform))
      {
        object t = Value;
        target = (Q)(t);
        return true;
      }

      target = default(Q);
      return false;
    }

    #endregion

    #region serialization

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The count is written first so Read knows how many indexed "Transform" chunks to look for.
      writer.SetInt32("TransformCount", m_transforms.Count);
      for (int i = 0; i <= m_transforms.Count - 1; i++)
      {
        GH_IO.Serialization.GH_IWriter tchunk = writer.CreateChunk("Transform", i);
        // The name is what Read switches on to choose the class to rebuild, so it must match one
        // of the names handled there.
        tchunk.SetString("Name", m_transforms[i].Name);
        m_transforms[i].Write(tchunk);
      }

      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_transforms.Clear();
      // Clearing the cache is needed because the chain is rebuilt from scratch and Value must
      // recompute the product on next access.
      ClearCaches();

      var tcnt = reader.GetInt32("TransformCount");
      for (int i = 0; i <= tcnt - 1; i++)
      {
        GH_IO.Serialization.GH_IReader tchunk = reader.FindChunk("Transform", i);
        if (tchunk != null)
        {
          ITransform trn = null;
          switch (tchunk.GetString("Name"))
          {
            case "Orientation":
              trn = new Orientation();
              trn.Read(tchunk);
              break;

            case "Translation":
              trn = new Translation();
              trn.Read(tchunk);
              break;

            case "Projection":
              trn = new Projection();
              trn.Read(tchunk);
              break;

            case "Rotation":
              trn = new Rotation();
              trn.Read(tchunk);
              break;

            case "Generic":
              trn = new Generic();
              trn.Read(tchunk);
              break;

            case "Scale":
              trn = new Scale();
              trn.Read(tchunk);
              break;

            // An unknown name is logged as an error and that partial is skipped, so the loaded
            // chain can hold fewer partials than TransformCount; a missing chunk is skipped
            // silently.
            default:
              reader.AddMessage("Unrecognized transformation type", GH_IO.Serialization.GH_Message_Type.error);
              break;
          }
          if (trn != null)
          {
            m_transforms.Add(trn);
          }
        }
      }
      return base.Read(reader);
    }

    #endregion

    #region proxy

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    #endregion
    
    private class GH_Proxy : GH_GooProxy<GH_Transform>
    {
      public GH_Proxy(GH_Transform nValue)
        : base(nValue)
      {
      }
      [System.ComponentModel.Description("Number of unique partial transforms")]
      [System.ComponentModel.Category("Properties")]
      public int Count
      {
        // Reports the number of partials in the chain, not the number of distinct matrices.
        get { return Owner.CompoundTransforms.Count; }
      }
    }
  }
}
