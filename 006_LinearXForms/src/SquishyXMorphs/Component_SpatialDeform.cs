/*
 * Deforms geometry by moving each point by an inverse-distance weighted average of force vectors
 * attached to sample points. SolveInstance requires equal counts of points and forces. It passes
 * the input through when there are none, translates the whole geometry when there is one, and
 * otherwise applies SpatialMorph to a copy. The morph's constructor drops every pair whose point
 * or force is invalid, editing the caller's lists in place. MorphPoint then blends the remaining
 * forces with weights of 1/distance.
 */
namespace SquishyXMorphs
{
  public class Component_SpatialDeform : global::Grasshopper.Kernel.GH_Component
  {
    public Component_SpatialDeform()
      : base(
      "Spatial Deform", // name
      "Deform",// NickName
      "Perform spatial deformation based on custom space syntax.", // Description
      "Transform", "Morph")
    { }

    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to deform", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddPointParameter("Syntax", "S", "Points describing space syntax.", global::Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddVectorParameter("Forces", "F", "Forces (one for each point in space", global::Grasshopper.Kernel.GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Deformed geometry", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
    {
      global::Grasshopper.Kernel.Types.IGH_GeometricGoo geometry = null;
      global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d> initial = new global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d>();
      global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d> target = new global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d>();

      if (!DA.GetData(0, ref geometry)) { return; }
      if (!DA.GetDataList(1, initial)) { return; }
      if (!DA.GetDataList(2, target)) { return; }

      // Force i belongs to point i, so the two lists must be the same length.
      if (initial.Count != target.Count)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "You must supply equal numbers of initial and target points.");
        return;
      }
      else if (initial.Count == 0)
      {
        // With no pairs the original goo is passed on without duplication.
        DA.SetData(0, geometry);
        return;
      }
      else if (initial.Count == 1)
      {
        // With one pair the weighted average is that single force at every point, so a plain
        // translation by it gives the morph's result.
        global::Grasshopper.Kernel.Types.IGH_GeometricGoo trans = geometry.DuplicateGeometry();
        trans = trans.Transform(global::Rhino.Geometry.Transform.Translation(target[0]));
        DA.SetData(0, trans);
        return;
      }

      global::Grasshopper.Kernel.Types.IGH_GeometricGoo dup = geometry.DuplicateGeometry();
      // Counts were checked before invalid pairs are filtered out; if all pairs are dropped,
      // MorphPoint leaves every point unmoved.
      SpatialMorph morph = new SpatialMorph(initial, target);
      morph.PreserveStructure = false;
      morph.QuickPreview = false;

      dup = dup.Morph(morph);
      DA.SetData(0, dup);
    }

    protected override string HelpDescription
    {
      get
      {
        return base.HelpDescription +
          " In this component, space is defined by a number of freely spaced " +
          "points. Each point affects the space directly around it most strongly, " +
          "but the radius of influence is infinite. Geometry is deformed based on the " +
          "weighted and combined forces for all points in the spatial definition.";
      }
    }

    public override global::Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return global::Grasshopper.Kernel.GH_Exposure.tertiary | global::Grasshopper.Kernel.GH_Exposure.obscure; }
    }

    public override global::System.Guid ComponentGuid
    {
      get { return new global::System.Guid("{66E6596F-6C8F-4ac3-99E0-0C4B7A59A7F7}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.SpatialDeform_24x24;
      }
    }

    /// <summary>
    /// A space morph for use later on.
    /// </summary>
    public class SpatialMorph : global::Rhino.Geometry.SpaceMorph
    {
      /// <summary>
      /// The point space for spatial location.
      /// </summary>
      public global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d> s_space;

      /// <summary>
      /// The force space for spatial forces.
      /// </summary>
      public global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d> s_motion;

      public SpatialMorph(global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d> space,
        global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d> forces)
      {
        s_space = space;
        s_motion = forces;

        // The first pass drops pairs with invalid points and the second drops pairs with invalid
        // forces. Both walk backwards so RemoveAt does not shift indices still to be visited, and
        // each removal hits both lists to keep them aligned.
        for (int i = s_space.Count - 1; i >= 0; i--)
        {
          if (!s_space[i].IsValid)
          {
            s_space.RemoveAt(i);
            s_motion.RemoveAt(i);
          }
        }
        for (int i = s_space.Count - 1; i >= 0; i--)
        {
          if (!s_motion[i].IsValid)
          {
            s_space.RemoveAt(i);
            s_motion.RemoveAt(i);
          }
        }
      }

      /// <summary>
      /// Weighted average: distances 1 and 3 to samples with forces (2,0,0) and (0,6,0) give
      /// weights 1 and 1/3, a sum of 4/3, a weighted sum of (2,2,0), and a move of (1.5,1.5,0).
      /// </summary>
      public override global::Rhino.Geometry.Point3d MorphPoint(global::Rhino.Geometry.Point3d point)
      {
        double den = 0.0;
        global::Rhino.Geometry.Vector3d num = global::Rhino.Geometry.Vector3d.Zero;
        double d;
        double fo;

        for (int i = 0; i < s_space.Count; i++)
        {
          d = point.DistanceTo(s_space[i]);
          // Within 1e-12 of a sample the point moves by exactly that sample's force, which also
          // avoids dividing by a near-zero distance.
          if (d < 0.000000000001)
          {
            return point + s_motion[i];
          }
          fo = 1.0 / d;

          den += fo;
          num += s_motion[i] * fo;
        }

        // Each weight is positive, so den stays 0 only when no pairs remain; the point is then
        // returned unmoved.
        if (den == 0.0)
        {
          return point;
        }

        // Multiplying by the reciprocal turns the weighted sum into the weighted average.
        double od = 1.0 / den;
        num.X = num.X * od;
        num.Y = num.Y * od;
        num.Z = num.Z * od;

        return point + num;
      }
    }

  }
}
