/*
 * Grasshopper component that fills a box with a requested number of well-spaced random points, and
 * can continue from points that already exist. SolveInstance reads and checks the region, count,
 * seed and existing points. It then hands the box to the nested BoxSolver, which only supplies
 * candidate points and bounds. The shared PopulationSolver base decides which candidates to keep.
 */
using System;
using System.Collections.Generic;

using Rhino.Collections;
using Rhino.Geometry;

using Grasshopper.Kernel;

namespace VectorComponents.PointComponents
{
  public class Component_PopulateBox : GH_Component
  {
    /// <summary>
    /// Gives PopulationSolver its candidates by evaluating the box at three random parameters, each
    /// from RandomNumber in [0, 1).
    /// </summary>
    class BoxSolver : PopulationSolver
    {
      Box m_box;
      public BoxSolver(Box box, int seed)
        : base(seed)
      {
        m_box = box;
      }
      protected override BoundingBox BoundingBox()
      {
        return m_box.BoundingBox;
      }
      protected override Point3d NextPoint()
      {
        return m_box.PointAt(RandomNumber(), RandomNumber(), RandomNumber());
      }
    }
    public Component_PopulateBox()
      : base("Populate 3D", "Pop3D", "Populate a 3-Dimensional region with points", "Vector", "Grid") { }

    protected override System.Drawing.Bitmap Icon { get { return Resources.Populate3D_24x24; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    /// <summary>
    /// Grasshopper recognises this component in saved definitions by this value, so it has to stay
    /// the same.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{E202025B-DC8E-4c51-AE19-4415B172886F}"); } }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Default region is 10 by 10 by 2 on the world XY plane.
      Box Default = new Box(Plane.WorldXY, new Interval(0.0, 10.0), new Interval(0.0, 10.0), new Interval(0.0, 2.0));
      pManager.AddBoxParameter("Region", "R", "Box that defines the 3D region for point insertion", GH_ParamAccess.item, Default);
      pManager.AddIntegerParameter("Count", "N", "Number of points to add", GH_ParamAccess.item, 100);
      pManager.AddIntegerParameter("Seed", "S", "Random seed for insertion", GH_ParamAccess.item, 1);
      pManager.AddPointParameter("Points", "P", "Optional pre-existing population", GH_ParamAccess.list);
      // Input 3 holds the pre-existing points and may be left empty; it is read with GetDataList,
      // whose success is not checked.
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Population", "P", "Population of inserted points", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Box region = Box.Unset;
      int count = 0;
      int seed = 0;
      List<Point3d> existing = new List<Point3d>();

      if (!DA.GetData(0, ref region)) return;
      if (!DA.GetData(1, ref count)) return;
      if (!DA.GetData(2, ref seed)) return;
      DA.GetDataList(3, existing);

      // A count of zero ends quietly with no output and no message, while a negative count is
      // reported as an error.
      if (count == 0) return;
      if (count < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be a positive value");
        return;
      }

      if (!region.IsValid) return;
      // A box is rejected only when all three sizes are zero, so a flat box with one or two zero
      // sizes still passes and is filled.
      if (region.X.Length == 0.0 && region.Y.Length == 0.0 && region.Z.Length == 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Region cannot be a singularity");
        return;
      }

      BoxSolver solver = new BoxSolver(region, seed);
      // The output holds only the newly placed points; the existing ones only keep new points away
      // from them.
      Point3dList population = solver.Populate(count, existing);

      DA.SetDataList(0, population);
    }
  }
}
