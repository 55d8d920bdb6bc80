/*
 * Mirrors geometry in a freeform curve by applying CurveMirrorSpaceMorph to a copy of the input.
 * For each point the morph finds the nearest point on the curve. With Tangent off the point is
 * reflected through that nearest point. With Tangent on it is reflected through its foot on the
 * unbounded tangent line there, so points past the curve ends reflect across the extended tangent
 * instead of the end point.
 */
namespace SquishyXMorphs
{
  public class Component_MirrorCurve : global::Grasshopper.Kernel.GH_Component
  {
    public Component_MirrorCurve()
      : base(
      "Mirror Curve", // name
      "Mirror",// NickName
      "Mirror a shape in a freeform curve.", // Description
      "Transform", "Morph")
    { }

    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to mirror", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve", "C", "Mirror curve", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddBooleanParameter("Tangent", "T", "Mirror tangent (if true, mirror behaviour extends beyond curve ends)", global::Grasshopper.Kernel.GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Mirrored geometry", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
    {
      global::Grasshopper.Kernel.Types.IGH_GeometricGoo geometry = null;
      global::Rhino.Geometry.Curve mirror = null;
      bool tangent = true;

      if (!DA.GetData(0, ref geometry)) { return; }
      if (!DA.GetData(1, ref mirror)) { return; }
      if (!DA.GetData(2, ref tangent)) { return; }

      CurveMirrorSpaceMorph morph = new CurveMirrorSpaceMorph(mirror, tangent);
      // Both flags are cleared so the morph runs in its full mode rather than its
      // structure-preserving or quick-preview mode.
      morph.PreserveStructure = false;
      morph.QuickPreview = false;
      // The copy is morphed, leaving the input goo unchanged.
      global::Grasshopper.Kernel.Types.IGH_GeometricGoo dup = geometry.DuplicateGeometry();
      dup = dup.Morph(morph);

      DA.SetData(0, dup);
    }

    public override global::Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return global::Grasshopper.Kernel.GH_Exposure.secondary | global::Grasshopper.Kernel.GH_Exposure.obscure; }
    }

    public override global::System.Guid ComponentGuid
    {
      get { return new global::System.Guid("{9C9F8219-AE88-4d29-BA1B-3433ED713639}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.CurveMirror_24x24;
      }
    }

    /// <summary>
    /// A space morph for use later on.
    /// </summary>
    public class CurveMirrorSpaceMorph : global::Rhino.Geometry.SpaceMorph
    {
      protected global::Rhino.Geometry.Curve m_mirror;
      protected bool m_tangent;

      public CurveMirrorSpaceMorph(global::Rhino.Geometry.Curve mirror, bool tangent)
      {
        if (null == mirror)
        {
          throw new global::System.ArgumentNullException("Mirror cannot be a null reference");
        }
        m_mirror = mirror;
        m_tangent = tangent;
      }

      /// <summary>
      /// Example: curve from (0,0,0) to (10,0,0), point (15,3,0). The nearest point is the end
      /// (10,0,0), giving (5,-3,0) without tangent and (15,-3,0) with it, since the foot on the
      /// tangent line is (15,0,0).
      /// </summary>
      public override global::Rhino.Geometry.Point3d MorphPoint(global::Rhino.Geometry.Point3d point)
      {
        double t = 0.0;
        // If no closest point is found the point is left where it is.
        if (!m_mirror.ClosestPoint(point, out t))
        {
          return point;
        }
        global::Rhino.Geometry.Point3d cp = m_mirror.PointAt(t);

        if (m_tangent)
        {
          global::Rhino.Geometry.Vector3d n = m_mirror.TangentAt(t);
          global::Rhino.Geometry.Line line = new global::Rhino.Geometry.Line(cp, cp + n);
          // false lets the foot fall beyond the two points that define the line, so the tangent
          // acts as an infinite line.
          cp = line.ClosestPoint(point, false);
          return cp + (cp - point);
        }

        return cp + (cp - point);
      }
    }
  }
}
