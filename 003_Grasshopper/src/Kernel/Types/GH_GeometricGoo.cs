using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.UI.Gumball;
using System;
using System.Xml.Serialization;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Exposes base properties and methods for geometric Goo instances.
  /// Subclassed types should design themselves as Value Types. That means that
  /// their constructor(s) all perform a physical deep copy of any data they're
  /// given. Furthermore they should implement the equals operator and a large number
  /// of supporting methods.
  /// </summary>
  public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo, GH_ISerializable
  {
    #region abstract methods and properties

    /// <summary>
    /// Computes a deep but CLEAR DATA DUPLICATE of this geometry object. All possibly
    /// referenced data should be duplicated also. Make sure to retain the ReferenceID field
    /// when duplicating, this way referenced geometry can be traced back to its origins.
    /// </summary>
    /// <returns>A clear duplicate of self.</returns>
    public abstract IGH_GeometricGoo DuplicateGeometry();

    /// <summary>
    /// Gets a value representing the exact bounding box of the geometry.
    /// This method is assumed to execute very CHEAPLY.
    /// If the cost of computing the Bbox is high, you MUST cache the computed BBox
    /// and return the cached value before recalculating.
    /// </summary>
    public abstract BoundingBox Boundingbox
    {
      get;
    }

    /// <summary>
    /// Compute the combined bounding box of the local geometry transformed by the transform matrix.
    /// </summary>
    /// <param name="xform">Transform to apply to geometry.</param>
    /// <returns></returns>
    public abstract BoundingBox GetBoundingBox(Transform xform);

    /// <summary>
    /// Apply a 3D transform to this geometry.
    /// </summary>
    /// <param name="xform">Transform to apply.</param>
    /// <returns></returns>
    public abstract IGH_GeometricGoo Transform(Transform xform);

    /// <summary>
    /// Apply a spatial morph to this geometry
    /// </summary>
    /// <param name="xmorph">SpaceMorph to use</param>
    /// <returns>This object after morphing.</returns>
    public abstract IGH_GeometricGoo Morph(SpaceMorph xmorph);
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_GeometricGoo{T}"/> class.
    /// </summary>
    protected GH_GeometricGoo()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_GeometricGoo{T}"/> class.
    /// </summary>
    /// <param name="internal_data">Internal type.</param>
    protected GH_GeometricGoo(T internal_data)
      : base(internal_data)
    { }
    #endregion

    #region complex casting
    /// <summary>
    /// Creates a deep but CLEAR DATA duplicate of this <see cref="IGH_Goo"/> object.
    /// All referenced data must be duplicated as well.
    /// </summary>
    /// <returns>A clear duplicate of self.</returns>
    public override IGH_Goo Duplicate()
    {
      // Duplicate defers to DuplicateGeometry, so subclasses only have to implement the deep copy
      // once.
      return DuplicateGeometry();
    }
    public override IGH_GooProxy EmitProxy()
    {
      return base.EmitProxy();
    }
    #endregion

    #region IsValid property
    /// <summary>
    /// Gets a value indicating whether or not this type of Goo contains valid data.
    /// Ultimately this value indicates if this goo can be used by components etc.
    /// </summary>
    public override bool IsValid
    {
      // Always reports valid; subclasses that can hold bad geometry must override this.
      get { return true; }
    }
    #endregion

    #region oldvalue
    /// <summary>
    /// Gets or sets the simple value of this instance.
    /// Avoid using this property directly in code.
    /// </summary>
    public override T Value
    {
      get
      {
        return base.Value;
      }
      set
      {
        base.Value = value;
      }
    }
    #endregion

    #region referenced_data support
    /// <summary>
    /// If a derived class maintains any sort of non-embedded data, this property
    /// will contain a unique identifier when referring to the data.
    /// This value should be invalidated upon cloning the instance and should
    /// be maximally documented in versions to come.
    /// </summary>
    public virtual Guid ReferenceID
    {
      // The base class has no reference. The setter ignores its value, so IsReferencedGeometry
      // stays false unless a subclass overrides both.
      get { return Guid.Empty; }
      set
      {
        // Do nothing
      }
    }

    /// <summary>
    /// If a derived class maintains any sort of non-embedded data, this property
    /// will return true when the Reference ID has been set via the setter.
    /// </summary>
    public virtual bool IsReferencedGeometry
    {
      // An empty Guid means the geometry is embedded and not referenced.
      get { return !ReferenceID.Equals(Guid.Empty); }
    }
    #endregion

    #region loading/unloading of geometry
    /// <summary>
    /// If a derived class maintains any sort of non-embedded data, this property
    /// should return true only when the referenced geometry has been loaded into
    /// a cache of some sort used by computation.
    /// </summary>
    public virtual bool IsGeometryLoaded
    {
      get { return true; }
    }

    /// <summary>
    /// If a derived class maintains any sort of non-embedded data, this method should
    /// load this data into the instance, from wherever it is stored.
    /// </summary>
    /// <returns>True on success, False on failure.</returns>
    public virtual bool LoadGeometry()
    {
      // Uses the active document. A subclass that overrides only the parameterless overload
      // bypasses the doc-taking one.
      return LoadGeometry(Instances.ActiveRhinoDoc);
    }

    /// <summary>
    /// If a derived class maintains any sort of non-embedded data, this method should
    /// load this data into the instance, from wherever it is stored.
    /// </summary>
    /// <param name="doc">Document to load geometry from.</param>
    /// <returns>True on success, False on failure.</returns>
    public virtual bool LoadGeometry(RhinoDoc doc)
    {
      // With nothing to load, the base class reports success.
      return true;
    }
    #endregion
    /// <summary>
    /// If a derived class maintains any caches or temporary non-referenced content,
    /// this method should clear this cache.
    /// </summary>
    public virtual void ClearCaches()
    {
      // Only referenced geometry is dropped. It can be reloaded by ID through LoadGeometry,
      // whereas embedded values would be lost for good.
      if (IsReferencedGeometry) m_value = default(T);
    }

    public override bool CastFrom(object source)
    {

      return base.CastFrom(source);
    }
    public override bool CastTo<Q>(out Q target)
    {
      return base.CastTo<Q>(out target);
    }
  }
}
