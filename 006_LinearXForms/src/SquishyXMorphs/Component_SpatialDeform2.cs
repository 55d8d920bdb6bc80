/*
 * Deforms geometry like Spatial Deform, but the weight of each sample point comes from a user
 * expression in x, the distance from the point being morphed to that sample. The expression is
 * rewritten and cached once when SpatialMorph is built, then evaluated for every sample of every
 * morphed point. SolveInstance applies the same count checks and zero- and one-pair shortcuts as
 * the fixed version, so the expression is only used when at least two pairs arrive.
 */
namespace SquishyXMorphs
{
  public class Component_SpatialDeform2 : global::Grasshopper.Kernel.GH_Component
  {
    public Component_SpatialDeform2()
      : base(
      "Spatial Deform (custom)", // name
      "Deform",// NickName
      "Perform spatial deformation based on custom space syntax.", // Description
      "Transform", "Morph")
    { }

    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to deform", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddPointParameter("Syntax", "S", "Points describing space syntax.", global::Grasshopper.Kernel.GH_ParamAccess.list);
      pManager.AddVectorParameter("Forces", "F", "Forces (one for each point in space", global::Grasshopper.Kernel.GH_ParamAccess.list);
      // The default 1.0/x reproduces the inverse-distance weighting of Spatial Deform.
      pManager.AddTextParameter("Falloff", "f", "Falloff function (for variable 'x')", global::Grasshopper.Kernel.GH_ParamAccess.item, "1.0/x");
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
      string falloff = null;

      if (!DA.GetData(0, ref geometry)) { return; }
      if (!DA.GetDataList(1, initial)) { return; }
      if (!DA.GetDataList(2, target)) { return; }
      if (!DA.GetData(3, ref falloff)) { return; }

      if (initial.Count != target.Count)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "You must supply equal numbers of initial and target points.");
        return;
      }
      else if (initial.Count == 0)
      {
        DA.SetData(0, geometry);
        return;
      }
      else if (initial.Count == 1)
      {
        global::Grasshopper.Kernel.Types.IGH_GeometricGoo trans = geometry.DuplicateGeometry();
        trans = trans.Transform(global::Rhino.Geometry.Transform.Translation(target[0]));
        DA.SetData(0, trans);
        return;
      }

      global::Grasshopper.Kernel.Types.IGH_GeometricGoo dup = geometry.DuplicateGeometry();
      // The falloff text is handed to the morph, whose constructor parses it before any point is
      // moved.
      SpatialMorph morph = new SpatialMorph(initial, target, falloff);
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
      get { return new global::System.Guid("{331B74F1-1F1F-4f37-B253-24FCDADA29E3}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.SpatialDeformCustom_24x24;
      }
    }

    public class SpatialMorph : global::Rhino.Geometry.SpaceMorph
    {
      /// <summary>
      /// The expression parser that is used to interpret strings into equations.
      /// </summary>
      private global::Grasshopper.Kernel.Expressions.GH_ExpressionParser m_parser;

      /// <summary>
      /// The point space for spatial location.
      /// </summary>
      private global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d> m_space;

      /// <summary>
      /// The force space for spatial forces.
      /// </summary>
      private global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d> m_motion;

      public SpatialMorph(global::System.Collections.Generic.List<global::Rhino.Geometry.Point3d> space,
        global::System.Collections.Generic.List<global::Rhino.Geometry.Vector3d> forces, string falloff)
      {
        m_parser = new global::Grasshopper.Kernel.Expressions.GH_ExpressionParser(true); // allow constants
        // Symbols are cached here once so MorphPoint only has to set x and evaluate.
        m_parser.CacheSymbols(global::Grasshopper.Kernel.Expressions.GH_ExpressionSyntaxWriter.RewriteAll(falloff));
        
        m_space = space;
        m_motion = forces;

        // An invalid point, then an invalid force, removes its pair from both lists. Both passes
        // walk backwards so removals do not shift unvisited indices, and the caller's lists are
        // edited in place.
        for (int i = m_space.Count - 1; i >= 0; i--)
        {
          if (!m_space[i].IsValid)
          {
            m_space.RemoveAt(i);
            m_motion.RemoveAt(i);
          }
        }
        for (int i = m_space.Count - 1; i >= 0; i--)
        {
          if (!m_motion[i].IsValid)
          {
            m_space.RemoveAt(i);
            m_motion.RemoveAt(i);
          }
        }
      }

      /// <summary>
      /// Example with falloff 1.0/(x*x): distances 1 and 2 to forces (4,0,0) and (0,4,0) give
      /// weights 1 and 0.25, a sum of 1.25, a weighted sum of (4,1,0), and a move of (3.2,0.8,0).
      /// </summary>
      public override global::Rhino.Geometry.Point3d MorphPoint(global::Rhino.Geometry.Point3d point)
      {
        double den = 0.0;
        global::Rhino.Geometry.Vector3d num = global::Rhino.Geometry.Vector3d.Zero;
        double d;
        double fo;
        global::Grasshopper.Kernel.Expressions.GH_Variant res;

        for (int i = 0; i < m_space.Count; i++)
        {
          d = point.DistanceTo(m_space[i]);

          fo = 0.0;
          try
          {
            // x is set to the current distance before each evaluation, so the one cached
            // expression serves every sample.
            m_parser.AddVariable("x", d);
            res = m_parser.Evaluate();
            fo = res._Double;
          }
          catch (global::System.Exception)
          {
            // A failed evaluation gives a weight of 1000000, so that sample dominates instead of
            // stopping the morph.
            fo = 1000000.0;
          }

          // A weight of positive infinity or double.MaxValue makes the point move by exactly that
          // force and ignores the other samples. There is no fixed distance threshold as in
          // Spatial Deform, so a falloff that stays finite at x = 0 is blended normally.
          if (double.IsPositiveInfinity(fo) || fo == double.MaxValue)
          {
            return point + m_motion[i];
          }

          // Weights from the expression can be zero or negative and are summed as they are.
          den += fo;
          num += m_motion[i] * fo;
        }

        // den is 0 when no pairs remain or the weights cancel, for example 2 and -2, and the point
        // is then left in place.
        if (den == 0.0)
        {
          return point;
        }

        // Dividing by den turns the weighted sum into the weighted average.
        double od = 1.0 / den;
        num.X = num.X * od;
        num.Y = num.Y * od;
        num.Z = num.Z * od;

        return point + num;
      }
    }


  }
}
