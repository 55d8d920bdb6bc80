/*
 * Mirrors geometry in a freeform surface by applying SurfaceMirrorSpaceMorph to a copy of the
 * input. The morph keeps the Brep for closest-point queries and a copy of its first face's surface
 * for frames. With Frame off each point is reflected through its closest Brep point. With Frame on
 * it is reflected across the tangent plane of the surface at that point, which carries the mirror
 * past the surface edge. Any failed query leaves the point unmoved.
 */
namespace SquishyXMorphs
{
  public class Component_MirrorSurface : global::Grasshopper.Kernel.GH_Component
  {
    public Component_MirrorSurface()
      : base(
      "Mirror Surface", // name
      "Mirror",// NickName
      "Mirror geometry in a freeform surface.", // Description
      "Transform", "Morph")
    { }

    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to mirror", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Surface", "S", "Mirror surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddBooleanParameter("Frame", "F", "Mirror frame (if true, mirror behaviour extends beyond surface edge)", global::Grasshopper.Kernel.GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Mirrored geometry", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
    {
      global::Grasshopper.Kernel.Types.IGH_GeometricGoo geometry = null;
      global::Rhino.Geometry.Brep mirror = null;
      bool frame = true;

      if (!DA.GetData(0, ref geometry)) { return; }
      if (!DA.GetData(1, ref mirror)) { return; }
      if (!DA.GetData(2, ref frame)) { return; }

      global::Grasshopper.Kernel.Types.IGH_GeometricGoo dup = geometry.DuplicateGeometry();
      // Flags are cleared so the morph runs in full mode, not structure-preserving or
      // quick-preview.
      SurfaceMirrorSpaceMorph morph = new SurfaceMirrorSpaceMorph(mirror, frame);
      morph.PreserveStructure = false;
      morph.QuickPreview = false;

      dup = dup.Morph(morph);
      DA.SetData(0, dup);
    }

    public override global::Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return global::Grasshopper.Kernel.GH_Exposure.secondary | global::Grasshopper.Kernel.GH_Exposure.obscure; }
    }

    public override global::System.Guid ComponentGuid
    {
      get { return new global::System.Guid("{6CE1AA3C-626B-4db7-8B5B-BF74C78F8C5E}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.SurfaceMirror_24x24;
      }
    }

    /// <summary>
    /// A space morph for use later on.
    /// </summary>
    public class SurfaceMirrorSpaceMorph : global::Rhino.Geometry.SpaceMorph
    {
      protected global::Rhino.Geometry.Brep m_mirror;
      protected global::Rhino.Geometry.Surface m_surface;
      protected bool m_frame;

      public SurfaceMirrorSpaceMorph(global::Rhino.Geometry.Brep mirror, bool frame)
      {
        if (null == mirror)
        {
          throw new global::System.ArgumentNullException("Mirror cannot be a null reference");
        }
        m_mirror = mirror;
        // Frames are taken from a copy of the first face's underlying surface only.
        m_surface = m_mirror.Faces[0].DuplicateSurface();
        m_frame = frame;
      }

      public override global::Rhino.Geometry.Point3d MorphPoint(global::Rhino.Geometry.Point3d point)
      {
        global::Rhino.Geometry.ComponentIndex ci;
        global::Rhino.Geometry.Point3d cp;
        global::Rhino.Geometry.Vector3d n;
        double s, t;
        // double.MaxValue as the distance limit means a closest point is sought at any distance.
        if (!m_mirror.ClosestPoint(point, out cp, out ci, out s, out t, double.MaxValue, out n))
        {
          return point;
        }

        if (m_frame)
        {
          // When the closest component is a face, s and t from the Brep query are used directly;
          // otherwise, as for an edge or vertex, they are recomputed by projecting cp onto the
          // stored surface.
          if (ci.ComponentIndexType != global::Rhino.Geometry.ComponentIndexType.BrepFace && !m_surface.ClosestPoint(cp, out s, out t))
          {
            return point;
          }
          global::Rhino.Geometry.Plane frame;
          if (!m_surface.FrameAt(s, t, out frame))
          {
            return point;
          }
          global::Rhino.Geometry.Point3d ps;
          if (!frame.RemapToPlaneSpace(point, out ps))
          {
            return point;
          }
          // In frame coordinates negating Z reflects across the tangent plane: a point at (2,1,3)
          // in the frame becomes (2,1,-3) and is mapped back to world space.
          ps.Z *= -1.0;
          return frame.PointAt(ps.X, ps.Y, ps.Z);
        }

        // Without a frame the point is reflected through cp, so a point 3 units off the surface
        // ends 3 units beyond it on the far side.
        return cp + (cp - point);
      }
    }
  }
}
