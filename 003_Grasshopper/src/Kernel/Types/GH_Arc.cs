/*
 * Wraps a Rhino Arc value as Grasshopper goo and adds duplication, validity reporting, bounding
 * boxes, transforms, casting, serialization, baking and viewport drawing. Transform keeps the
 * result an arc only when the transform is a similarity; otherwise it, like Morph, converts to a
 * NURBS curve and returns a GH_Curve instead. Write stores a plane, a radius and two indexed
 * angles under keys that Read consumes to rebuild the arc. The nested proxy exposes editable
 * properties whose setters and callbacks write straight into the owner's m_value, so edits change
 * the wrapped arc itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using Rhino;

using Grasshopper.Kernel.Utility;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Represents an Arc.
  /// </summary>
  public class GH_Arc : GH_GeometricGoo<Arc>, IGH_BakeAwareData, IGH_PreviewData
  {
    #region constructors
    /// <summary>
    /// Initializes a new empty instance of an Arc wrapper class.
    /// </summary>
    public GH_Arc() { }
    /// <summary>
    /// Initializes a new instance of an Arc wrapper class.
    /// </summary>
    /// <param name="arc">Arc to wrap.</param>
    public GH_Arc(Arc arc) : base(arc) { }
    /// <summary>
    /// Initializes a new instance of an Arc wrapper class.
    /// </summary>
    /// <param name="other">Arc to wrap.</param>
    public GH_Arc(GH_Arc other)
    {
      // A null source throws; otherwise both the arc value and ReferenceID are carried over from
      // the other instance.
      if (other == null)
        throw new ArgumentNullException(nameof(other));
      this.Value = other.Value;
      this.ReferenceID = other.ReferenceID;
    }
    #endregion

    #region methods
    public override IGH_Goo Duplicate()
    {
      // Duplicate and DuplicateGeometry both go through DuplicateArc and thus the copy
      // constructor, so copy behaviour is defined in one place.
      return this.DuplicateArc();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return this.DuplicateArc();
    }
    public GH_Arc DuplicateArc()
    {
      return new GH_Arc(this);
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets a value indicating whether or not this Arc is valid.
    /// </summary>
    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatArcValidity(m_value, "Arc"); }
    }
    /// <summary>
    /// Gets the axis-aligned bounding box of this Arc.
    /// </summary>
    public override BoundingBox Boundingbox
    {
      get { return m_value.BoundingBox(); }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      // Unlike the Boundingbox property, which measures the untransformed arc, this converts to
      // NURBS first so the box is computed for the curve under xform.
      NurbsCurve crv = m_value.ToNurbsCurve();
      return crv.GetBoundingBox(xform);
    }
    public override string ToString()
    {
      return GH_Format.FormatArc(m_value);
    }
    /// <summary>
    /// Gets a user readable description of the goo type.
    /// </summary>
    public override string TypeDescription
    {
      get { return "3D circular arc"; }
    }
    /// <summary>
    /// Gets a user readable name of the Goo type.
    /// </summary>
    public override string TypeName
    {
      get { return "Arc"; }
    }
    #endregion

    #region Casting methods
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      // Invalid arcs yield null rather than a transformed result.
      if (!this.IsValid) { return null; }

      // A non-similarity transform (for example a non-uniform scale or shear) can turn the circle
      // into an ellipse, which Arc cannot hold, so a new GH_Curve is returned and this instance
      // keeps its arc.
      if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
      {
        NurbsCurve crv = m_value.ToNurbsCurve();
        crv.Transform(xform);
        return new GH_Curve(crv);
      }
      else
      {
        // Similarity transforms (move, rotate, uniform scale) keep an arc, so the stored value is
        // transformed and this same instance is returned, not a copy.
        m_value.Transform(xform);
        return this;
      }
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      // No validity check here; every morph result is returned as a NURBS-based GH_Curve.
      NurbsCurve crv = m_value.ToNurbsCurve();
      xmorph.Morph(crv);
      return new GH_Curve(crv);
    }
    #endregion

    #region casting operators
    /// <summary>
    /// This is the simplest way to implement the casting/parsing logic in a typical Goo class.
    /// </summary>
    /// <param name="source">Source object to cast to the goo class.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool CastFrom(object source)
    {
      // Casting works on a copy so that a failed conversion leaves this instance untouched; value
      // and ReferenceID are copied back only on success.
      GH_Arc arc = new GH_Arc(this);
      if (GH_Convert.ToGHArc(source, GH_Conversion.Both, ref arc))
      {
        this.Value = arc.Value;
        this.ReferenceID = arc.ReferenceID;
        return true;
      }
      return false;
    }
    public override bool CastTo<T>(out T target)
    {
      // Succeeds only when T is assignable from t_rc_arc; the value is boxed into object first
      // because a generic T cannot be cast from the arc directly. Any other T gets default(T) and
      // false.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_arc))
      {
        object ptr = this.m_value;
        target = (T)ptr;
        return true;
      }

      target = default(T);
      return false;
    }

    #endregion

    #region serialization methods
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The plane is stored as origin, X axis and Y axis; the Z axis is not written. The angle
      // domain goes into two indexed "Angle" entries, 0 for the start and 1 for the end.
      writer.SetPlane("Plane", new GH_IO.Types.GH_Plane(m_value.Plane.Origin.X, m_value.Plane.Origin.Y, m_value.Plane.Origin.Z, m_value.Plane.XAxis.X, m_value.Plane.XAxis.Y, m_value.Plane.XAxis.Z, m_value.Plane.YAxis.X, m_value.Plane.YAxis.Y, m_value.Plane.YAxis.Z));
      writer.SetDouble("Radius", m_value.Radius);
      writer.SetDouble("Angle", 0, m_value.AngleDomain.Min);
      writer.SetDouble("Angle", 1, m_value.AngleDomain.Max);
      return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      GH_IO.Types.GH_Plane ghpl = reader.GetPlane("Plane");
      Point3d o = new Point3d(ghpl.Origin.x, ghpl.Origin.y, ghpl.Origin.z);
      Vector3d x = new Vector3d(ghpl.XAxis.x, ghpl.XAxis.y, ghpl.XAxis.z);
      Vector3d y = new Vector3d(ghpl.YAxis.x, ghpl.YAxis.y, ghpl.YAxis.z);
      // Math.PI is only a temporary sweep for the constructor; the next line replaces the angle
      // domain with the stored start and end angles.
      m_value = new Arc(new Plane(o, x, y), reader.GetDouble("Radius"), Math.PI);
      m_value.AngleDomain = new Interval(reader.GetDouble("Angle",0), reader.GetDouble("Angle", 1));
      return true;
    }
    #endregion

    #region Baking and previewing
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      // Invalid arcs are not added to the document; the caller gets Guid.Empty and false.
      if (!this.IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      obj_guid = doc.Objects.AddArc(m_value, att);
      return true;
    }
    public BoundingBox ClippingBox
    {
      // The clipping box reuses the arc's axis-aligned bounding box.
      get { return this.Boundingbox; }
    }
    /// <summary>
    /// An arc has no surface, so nothing is drawn in the mesh pass.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      // Draws with the preview colour and thickness supplied in args.
      args.Pipeline.DrawArc(m_value, args.Color, args.Thickness);
    }
    #endregion

    #region Class proxy
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }
    private class GH_Proxy : GH_GooProxy<GH_Arc>
    {
      public GH_Proxy(GH_Arc nOwner) : base(nOwner) { }

      // Present a constructor GUI in which users can place a
      // new Arc object.
      public override void Construct()
      {
        try
        {
          // The document editor is faded out while the user picks an arc and faded back in by
          // finally, even if the getter throws. A null result leaves the owner's arc unchanged.
          Instances.DocumentEditorFadeOut();
          GH_Arc arc = Grasshopper.Getters.GH_ArcGetter.GetArc();
          if (arc != null)
            this.Owner.Value = arc.Value;
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }


      #region Class properties
      [Category("Geometry"),
      Description("Arc base plane origin"),
      RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper Center
      {
        get
        {
          // The wrapper gets a copy of the center; edits reach the arc only through the
          // CenterChanged callback, which writes the new point into the owner's arc.
          Point3d center = this.Owner.m_value.Center;
          return new GH_Point3d_Wrapper(ref center, CenterChanged);
        }
      }
      private void CenterChanged(GH_Point3d_Wrapper sender, Point3d point)
      {
        this.Owner.m_value.Center = point;
      }

      [Category("Geometry"),
      Description("Arc base plane normal"),
      RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper Normal
      {
        get
        {
          Vector3d normal = this.Owner.m_value.Plane.ZAxis;
          return new GH_Vector3d_Wrapper(ref normal, NormalChanged);
        }
      }
      private void NormalChanged(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        // The normal is applied by rebuilding the plane with GH_PlaneModifier.Set_Z and assigning
        // it back to the arc.
        this.Owner.m_value.Plane = Utility.GH_PlaneModifier.Set_Z(this.Owner.m_value.Plane, vector);
      }

      [Category("Geometry"),
      Description("Radius of arc"),
      RefreshProperties(RefreshProperties.All)]
      public string Radius
      {
        get { return NumberToString(this.Owner.m_value.Radius); }
        set
        {
          // When the parsed value is not a valid double the radius is set to 0.0, whereas the
          // angle setters below keep their old value.
          double rad = StringToNumber(value);
          if (Rhino.RhinoMath.IsValidDouble(rad))
            this.Owner.m_value.Radius = rad;
          else
            this.Owner.m_value.Radius = 0.0;
        }
      }

      [Category("Geometry"),
      Description("length of arc"),
      RefreshProperties(RefreshProperties.All)]
      public string Length
      {
        // Length has no setter, so it is shown read-only in the property grid.
        get { return NumberToString(this.Owner.m_value.Length); }
      }

      [Category("Geometry"),
      DisplayName("Start degrees"),
      Description("Start angle of arc in degrees"),
      RefreshProperties(RefreshProperties.All)]
      public string StartDegrees
      {
        get { double rad = this.Owner.m_value.StartAngleDegrees; return NumberToString(rad); }
        set
        {
          // Invalid input is ignored and the start angle stays as it was; EndDegrees and the
          // radian properties follow the same pattern.
          double rad = StringToNumber(value);
          if (Rhino.RhinoMath.IsValidDouble(rad))
            this.Owner.m_value.StartAngleDegrees = rad;
        }
      }

      [Category("Geometry"),
      DisplayName("End degrees"),
      Description("end angle of arc in degrees"),
      RefreshProperties(RefreshProperties.All)]
      public string EndDegrees
      {
        get { double rad = this.Owner.m_value.EndAngleDegrees; return NumberToString(rad); }
        set
        {
          double rad = StringToNumber(value);
          if (Rhino.RhinoMath.IsValidDouble(rad))
            this.Owner.m_value.EndAngleDegrees = rad;
        }
      }

      [Category("Geometry"),
      DisplayName("Start radians"),
      Description("Start angle of arc in radians"),
      RefreshProperties(RefreshProperties.All)]
      public string StartRadians
      {
        // Same as the degree properties but reads and writes the arc's angles in radians.
        get { double rad = this.Owner.m_value.StartAngle; return NumberToString(rad); }
        set
        {
          double rad = StringToNumber(value);
          if (Rhino.RhinoMath.IsValidDouble(rad))
            this.Owner.m_value.StartAngle = rad;
        }
      }

      [Category("Geometry"),
      DisplayName("End radians"),
      Description("End angle of arc in radians"),
      RefreshProperties(RefreshProperties.All)]
      public string EndRadians
      {
        get { double rad = this.Owner.m_value.EndAngle; return NumberToString(rad); }
        set
        {
          double rad = StringToNumber(value);
          if (Rhino.RhinoMath.IsValidDouble(rad))
            this.Owner.m_value.EndAngle = rad;
        }
      }
      #endregion
    }
    #endregion Class proxy
  }
}
