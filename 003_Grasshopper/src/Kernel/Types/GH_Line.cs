using System;
using System.ComponentModel;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.Kernel.Utility;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Represents a Line segment.
  /// </summary>
  public class GH_Line : GH_GeometricGoo<Line>, IGH_BakeAwareData, IGH_PreviewData
  {
    #region constructors
    /// <summary>
    /// Initializes a new empty instance of a Line wrapper class.
    /// </summary>
    public GH_Line() { }
    /// <summary>
    /// Initializes a new instance of a Line wrapper class.
    /// </summary>
    /// <param name="line">Line to wrap.</param>
    public GH_Line(Line line) : base(line) { }
    /// <summary>
    /// Initializes a new instance of a Line wrapper class.
    /// </summary>
    /// <param name="other">Line to wrap.</param>
    public GH_Line(GH_Line other)
    {
      if (other == null)
        throw new ArgumentNullException(nameof(other));
      // The reference id is copied along with the value so the duplicate stays linked to the same
      // document object.
      this.Value = other.Value;
      this.ReferenceID = other.ReferenceID;
    }
    #endregion

    #region methods
    public override IGH_Goo Duplicate()
    {
      return this.DuplicateLine();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return this.DuplicateLine();
    }
    public GH_Line DuplicateLine()
    {
      return new GH_Line(this);
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets a value indicating whether or not this Line is valid.
    /// </summary>
    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatLineValidity(m_value, "Line"); }
    }
    /// <summary>
    /// Gets the axis-aligned bounding box of this Line.
    /// </summary>
    public override BoundingBox Boundingbox
    {
      get { return m_value.BoundingBox; }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      // The transformed box of a line is the box of its transformed end points.
      Point3d a = m_value.From;
      Point3d b = m_value.To;
      a.Transform(xform);
      b.Transform(xform);
      return new BoundingBox(new Point3d[] { a, b });
    }
    public override string ToString()
    {
      return GH_Format.FormatLine(m_value);
    }
    /// <summary>
    /// Gets a user readable description of the goo type.
    /// </summary>
    public override string TypeDescription
    {
      get { return "3D line segment"; }
    }
    /// <summary>
    /// Gets a user readable name of the Goo type.
    /// </summary>
    public override string TypeName
    {
      get { return "Line"; }
    }
    #endregion

    #region Casting methods
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      if (!this.IsValid) { return null; }
      // Every affine transform maps a line segment onto a line segment, so the line is transformed
      // in place and this instance is returned.
      m_value.Transform(xform);
      return this;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      // A space morph can bend the segment, so the result is a general curve.
      NurbsCurve crv = new LineCurve(m_value).ToNurbsCurve();
      xmorph.Morph(crv);
      return new GH_Curve(crv);
    }
    #endregion

    #region casting operators
    public override bool CastFrom(object source)
    {
      GH_Line line = new GH_Line(this);
      if (GH_Convert.ToGHLine(source, GH_Conversion.Both, ref line))
      {
        this.Value = line.Value;
        this.ReferenceID = line.ReferenceID;
        return true;
      }
      return false;
    }
    public override bool CastTo<T>(out T target)
    {
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_line))
      {
        object ptr = this.m_value;
        target = (T)ptr;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
      {
        object ptr = new GH_Curve(new LineCurve(m_value));
        target = (T)ptr;
        return true;
      }

      target = default(T);
      return false;
    }
    #endregion

    #region serialization methods
    public override bool Write(GH_IWriter writer)
    {
      writer.SetPoint3D("A", new GH_IO.Types.GH_Point3D(m_value.FromX, m_value.FromY, m_value.FromZ));
      writer.SetPoint3D("B", new GH_IO.Types.GH_Point3D(m_value.ToX, m_value.ToY, m_value.ToZ));
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      GH_IO.Types.GH_Point3D a = reader.GetPoint3D("A");
      GH_IO.Types.GH_Point3D b = reader.GetPoint3D("B");
      m_value = new Line(a.x, a.y, a.z, b.x, b.y, b.z);
      return true;
    }
    #endregion

    #region Baking and previewing
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      // Invalid lines are not added to the document and report an empty id.
      if (!this.IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      obj_guid = doc.Objects.AddLine(m_value, att);
      return true;
    }
    public BoundingBox ClippingBox
    {
      get { return this.Boundingbox; }
    }
    /// <summary>
    /// A line has no surface, so there is nothing to draw in the mesh pass.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      args.Pipeline.DrawLine(m_value, args.Color, args.Thickness);
    }
    #endregion

    #region Class proxy
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }
    private class GH_Proxy : GH_GooProxy<GH_Line>
    {
      public GH_Proxy(GH_Line nOwner) : base(nOwner) { }

      // Present a constructor GUI in which users can place a new Line object.
      public override void Construct()
      {
        try
        {
          Instances.DocumentEditorFadeOut();
          GH_Line line = Grasshopper.Getters.GH_LineGetter.GetLine();
          // A null result means picking was cancelled; the current value is left unchanged.
          if (line != null)
            this.Owner.Value = line.Value;
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      #region Class properties
      [Category("Geometry"),
      Description("Start point of line"),
      RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper Start
      {
        get
        {
          Point3d pt = this.Owner.m_value.From;
          return new GH_Point3d_Wrapper(ref pt, StartChanged);
        }
      }
      private void StartChanged(GH_Point3d_Wrapper sender, Point3d point)
      {
        this.Owner.m_value.From = point;
      }

      [Category("Geometry"),
      Description("End point of line"),
      RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper End
      {
        get
        {
          Point3d pt = this.Owner.m_value.To;
          return new GH_Point3d_Wrapper(ref pt, EndChanged);
        }
      }
      private void EndChanged(GH_Point3d_Wrapper sender, Point3d point)
      {
        this.Owner.m_value.To = point;
      }

      [Category("Geometry"),
      Description("Length of line"),
      RefreshProperties(RefreshProperties.All)]
      public string Length
      {
        get { return NumberToString(this.Owner.m_value.Length); }
      }
      #endregion
    }
    #endregion Class proxy
  }
}
