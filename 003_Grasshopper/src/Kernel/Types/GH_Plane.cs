/*
 * Wraps a RhinoCommon Plane as Grasshopper geometric data that can be validated, transformed,
 * morphed, cast, stored in archives, baked into a Rhino document and previewed. The bounding box,
 * the bake and the preview are all sized from CentralSettings.PreviewPlaneRadius, so the box
 * returned by Boundingbox and ClippingBox is built to hold the square preview around the origin.
 * The static DrawPlane overloads reconfigure one shared ConstructionPlane on every call, and
 * DrawPlaneIcon caches display materials by fill colour. The nested proxy exposes the origin and
 * axes as editable wrappers whose change callbacks write back into the owner's plane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using GH_IO.Serialization;

using Grasshopper.Kernel.Utility;

namespace Grasshopper.Kernel.Types
{
  public class GH_Plane : GH_GeometricGoo<Plane>, IGH_BakeAwareData, IGH_PreviewData
  {
    #region constructors

    public GH_Plane()
    {
    }
    public GH_Plane(Plane plane)
      : base(plane)
    {
    }
    public GH_Plane(GH_Plane other)
    {
      // Plane is a struct, so the duplicate gets its own plane, and later in-place edits such as
      // Transform do not reach the source.
      m_value = other.Value;
    }

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_PlaneProxy(this);
    }
    public override IGH_Goo Duplicate()
    {
      return DuplicatePlane();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicatePlane();
    }
    public GH_Plane DuplicatePlane()
    {
      return new GH_Plane(this);
    }

    #endregion

    #region properties

    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatPlaneValidity(m_value, "Plane", false); }
    }
    public override BoundingBox Boundingbox
    {
      get
      {
        if (!IsValid) { return BoundingBox.Empty; }
        // Half-diagonal of a square of half-width r: sqrt(2r²) = r·√2, e.g. r = 5 gives about
        // 7.07. A cube of that half-size around the origin holds the square in any orientation,
        // since no corner lies farther than r·√2 from the origin.
        double radius = Math.Sqrt(2.0 * Math.Pow(CentralSettings.PreviewPlaneRadius, 2.0));
        Vector3d diagonal = new Vector3d(radius, radius, radius);
        return new BoundingBox(m_value.Origin - diagonal, m_value.Origin + diagonal);
      }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (!IsValid) { return BoundingBox.Empty; }
      // Only the origin goes through xform; the half-size stays r·√2 as in Boundingbox, whatever
      // scaling xform holds.
      Point3d origin = m_value.Origin;
      origin.Transform(xform);
      double radius = Math.Sqrt(2.0 * Math.Pow(CentralSettings.PreviewPlaneRadius, 2.0));
      Vector3d diagonal = new Vector3d(radius, radius, radius);
      return new BoundingBox(origin - diagonal, origin + diagonal);
    }

    public override string ToString()
    {
      return GH_Format.FormatPlane(m_value);
    }
    public override string TypeDescription
    {
      get { return "3D Plane (Axis system)"; }
    }
    public override string TypeName
    {
      get { return "Plane"; }
    }

    #endregion

    #region transformation

    public override IGH_GeometricGoo Transform(Transform xform)
    {
      // An invalid plane returns null; otherwise the stored plane is changed in place and this
      // same instance is returned, not a copy.
      if (!IsValid) { return null; }
      m_value.Transform(xform);
      return this;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!IsValid) { return null; }
      // The origin and the tips of the X and Y axes are morphed as three points and the plane is
      // rebuilt through them, so the new X axis runs from the morphed origin towards the morphed X
      // tip.
      Point3d origin = m_value.Origin;
      Point3d xPoint = origin + m_value.XAxis;
      Point3d yPoint = origin + m_value.YAxis;
      origin = xmorph.MorphPoint(origin);
      xPoint = xmorph.MorphPoint(xPoint);
      yPoint = xmorph.MorphPoint(yPoint);
      m_value = new Plane(origin, xPoint, yPoint);
      return this;
    }

    #endregion

    #region casting

    public override bool CastFrom(object source)
    {
      // The temporary starts with the current plane, and whatever it holds afterwards is copied
      // back, even when the conversion fails.
      GH_Plane target = new GH_Plane();
      target.m_value = Value;
      bool success = GH_Convert.ToGHPlane(source, GH_Conversion.Both, ref target);
      m_value = target.Value;
      return success;
    }
    public override bool CastTo<T>(out T target)
    {
      // True when T is Plane or a type Plane can be assigned to, such as object; boxing through
      // object lets the struct be cast to the generic T.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
      {
        object plane = m_value;
        target = (T)plane;
        return true;
      }
      target = default(T);
      return false;
    }

    #endregion

    #region serialization

    public override bool Write(GH_IWriter writer)
    {
      // Only the origin, X axis and Y axis are written, as nine doubles; Read rebuilds the Z axis
      // from the two stored axes.
      writer.SetPlane("plane", new GH_IO.Types.GH_Plane(
        m_value.Origin.X, m_value.Origin.Y, m_value.Origin.Z,
        m_value.XAxis.X, m_value.XAxis.Y, m_value.XAxis.Z,
        m_value.YAxis.X, m_value.YAxis.Y, m_value.YAxis.Z));
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      GH_IO.Types.GH_Plane plane = reader.GetPlane("plane");
      m_value = new Plane(
        new Point3d(plane.Origin.x, plane.Origin.y, plane.Origin.z),
        new Vector3d(plane.XAxis.x, plane.XAxis.y, plane.XAxis.z),
        new Vector3d(plane.YAxis.x, plane.YAxis.y, plane.YAxis.z));
      return true;
    }

    #endregion

    #region baking and preview

    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (!IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      // The baked surface spans -r to r along both plane axes, a square 2r wide centred on the
      // origin, e.g. 10 by 10 for r = 5.
      Interval extent = new Interval(-CentralSettings.PreviewPlaneRadius, CentralSettings.PreviewPlaneRadius);
      PlaneSurface surface = new PlaneSurface(Value, extent, extent);
      obj_guid = doc.Objects.AddSurface(surface, att);
      return true;
    }

    public BoundingBox ClippingBox
    {
      get { return Boundingbox; }
    }
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (!IsValid) { return; }
      // The grid takes the colour passed in args, with four divisions; the axes are drawn dark red
      // and dark green.
      DrawPlane(args.Pipeline, m_value, CentralSettings.PreviewPlaneRadius, 4, args.Color, Color.DarkRed, Color.DarkGreen);
    }

    public static void DrawPlane(DisplayPipeline display, Plane plane)
    {
      DrawPlane(display, plane, CentralSettings.PreviewPlaneRadius, 5, Color.Gray, Color.DarkRed, Color.DarkGreen);
    }
    public static void DrawPlane(DisplayPipeline display, Plane plane, double size, int frequency)
    {
      DrawPlane(display, plane, size, frequency, Color.Gray, Color.DarkRed, Color.DarkGreen);
    }
    public static void DrawPlane(DisplayPipeline display, Plane plane, double size, int frequency, Color grid_color, Color x_color, Color y_color)
    {
      // A non-positive frequency or size draws nothing, and the frequency check also keeps the
      // spacing division below from dividing by zero.
      if (frequency <= 0) { return; }
      if (size <= 0.0) { return; }
      if (!plane.IsValid) { return; }

      // m_constr_plane is one static instance shared by all callers, so every setting is
      // overwritten here before drawing.
      m_constr_plane.Plane = plane;
      m_constr_plane.ThickLineColor = grid_color;
      m_constr_plane.ThinLineColor = grid_color;
      m_constr_plane.GridXColor = x_color;
      m_constr_plane.GridYColor = y_color;
      // A fully transparent colour hides its part: the axes show if either axis colour has alpha
      // above zero, and the grid shows only if the grid colour does.
      m_constr_plane.ShowAxes = x_color.A > 0 || y_color.A > 0;
      m_constr_plane.ShowGrid = grid_color.A > 0;
      m_constr_plane.ThickLineFrequency = frequency;
      m_constr_plane.GridLineCount = frequency;
      // The spacing splits size into frequency steps, e.g. size 5 and frequency 4 give 1.25.
      m_constr_plane.GridSpacing = size / frequency;
      display.DrawConstructionPlane(m_constr_plane);
    }
    public static void DrawPlane(DisplayPipeline display, Plane plane, double size, int frequency, Color grid_color, Color x_color, Color y_color, Color back_color)
    {
      if (frequency <= 0) { return; }
      if (size <= 0.0) { return; }
      if (!plane.IsValid) { return; }

      // The backing square is drawn only for a back colour that is not fully transparent. Depth
      // writing is off while it draws, so the fill does not hide geometry drawn after it, and it
      // is turned back on straight after.
      if (back_color.A > 0)
      {
        display.EnableDepthWriting(false);
        Point3d[] corners = new Point3d[]
        {
          plane.PointAt(-size, -size),
          plane.PointAt(size, -size),
          plane.PointAt(size, size),
          plane.PointAt(-size, size)
        };
        display.DrawPolygon(corners, back_color, true);
        display.EnableDepthWriting(true);
      }

      m_constr_plane.Plane = plane;
      m_constr_plane.ThickLineColor = grid_color;
      m_constr_plane.ThinLineColor = grid_color;
      m_constr_plane.GridXColor = x_color;
      m_constr_plane.GridYColor = y_color;
      m_constr_plane.ShowAxes = x_color.A > 0 || y_color.A > 0;
      m_constr_plane.ShowGrid = grid_color.A > 0;
      m_constr_plane.ThickLineFrequency = frequency;
      m_constr_plane.GridLineCount = frequency;
      m_constr_plane.GridSpacing = size / frequency;
      display.DrawConstructionPlane(m_constr_plane);
    }
    public static void DrawPlaneIcon(DisplayPipeline display, Plane plane, double size, Color edgeColour, Color fillColour)
    {
      if (display.SupportsShading)
      {
        // Materials are cached by ARGB value, so each distinct fill colour creates one
        // DisplayMaterial that later calls reuse.
        int key = fillColour.ToArgb();
        DisplayMaterial material = null;
        if (!m_materials.TryGetValue(key, out material))
        {
          // Alpha maps inversely to transparency: A = 255 gives 0 (opaque), A = 0 gives 1, and A =
          // 128 gives about 0.5.
          material = new DisplayMaterial(fillColour, (255 - fillColour.A) / 255.0);
          m_materials.Add(key, material);
        }
        // A single-face mesh covering ±size is built on each call and disposed right after it is
        // drawn.
        Mesh mesh = Mesh.CreateFromPlane(plane, new Interval(-size, size), new Interval(-size, size), 1, 1);
        display.DrawMeshShaded(mesh, material);
        mesh.Dispose();
      }

      // The outline is drawn whether or not shading is supported, as four edges of thickness 2.
      Point3d p0 = plane.PointAt(-size, -size);
      Point3d p1 = plane.PointAt(size, -size);
      Point3d p2 = plane.PointAt(size, size);
      Point3d p3 = plane.PointAt(-size, size);
      display.DrawLine(new Line(p0, p1), edgeColour, 2);
      display.DrawLine(new Line(p1, p2), edgeColour, 2);
      display.DrawLine(new Line(p2, p3), edgeColour, 2);
      display.DrawLine(new Line(p3, p0), edgeColour, 2);
    }

    private static ConstructionPlane m_constr_plane = new ConstructionPlane();
    /// <summary>
    /// Keyed by Color.ToArgb, with one material for each distinct fill colour used by
    /// DrawPlaneIcon.
    /// </summary>
    private static SortedDictionary<int, DisplayMaterial> m_materials = new SortedDictionary<int, DisplayMaterial>();

    #endregion

    public class GH_PlaneProxy : GH_GooProxy<GH_Plane>
    {
      public GH_PlaneProxy(GH_Plane nOwner)
        : base(nOwner)
      {
      }

      public override void Construct()
      {
        try
        {
          // The editor fades out while a plane is picked, and the finally block fades it back in
          // even if the getter throws; a null result leaves the owner's plane unchanged.
          Instances.DocumentEditorFadeOut();
          GH_Plane plane = Grasshopper.Getters.GH_PlaneGetter.GetPlane();
          if (plane != null) { Owner.Value = plane.Value; }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      [Description("Plane origin")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper Origin
      {
        get
        {
          // The wrapper receives a copy of the origin, so edits reach the plane only through the
          // O_Changed callback.
          Point3d origin = Owner.m_value.Origin;
          return new GH_Point3d_Wrapper(ref origin, new GH_Point3dWrapperDelegate(O_Changed));
        }
      }
      [Description("Plane X-Axis")]
      [Category("Geometry")]
      [DisplayName("X Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper XAxis
      {
        get
        {
          // Each axis follows the same pattern: the wrapper edits a copy, and the matching
          // callback writes the result back.
          Vector3d axis = Owner.Value.XAxis;
          return new GH_Vector3d_Wrapper(ref axis, new GH_Vector3dWrapperDelegate(X_Changed));
        }
      }
      [Description("Plane Y-Axis")]
      [Category("Geometry")]
      [DisplayName("Y Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper YAxis
      {
        get
        {
          Vector3d axis = Owner.Value.YAxis;
          return new GH_Vector3d_Wrapper(ref axis, new GH_Vector3dWrapperDelegate(Y_Changed));
        }
      }
      [Description("Plane Z-Axis")]
      [Category("Geometry")]
      [DisplayName("Z Axis")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper ZAxis
      {
        get
        {
          Vector3d axis = Owner.Value.ZAxis;
          return new GH_Vector3d_Wrapper(ref axis, new GH_Vector3dWrapperDelegate(Z_Changed));
        }
      }

      private void O_Changed(GH_Point3d_Wrapper sender, Point3d point)
      {
        // Only the origin moves; the axes are kept as they are.
        Owner.m_value.Origin = point;
      }
      private void X_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        // The whole plane is replaced by what GH_PlaneModifier returns, rather than one axis being
        // set in place.
        Owner.m_value = GH_PlaneModifier.Set_X(Owner.m_value, vector);
      }
      private void Y_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Owner.m_value = GH_PlaneModifier.Set_Y(Owner.m_value, vector);
      }
      private void Z_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Owner.m_value = GH_PlaneModifier.Set_Z(Owner.m_value, vector);
      }
    }
  }
}
