/*
 * Grasshopper component that scatters a requested number of well-spaced random points over a
 * planar rectangle, optionally around points already present. SolveInstance checks its inputs and
 * passes the rectangle to the nested RectangleSolver, which draws candidates and reports bounds.
 * The PopulationSolver base chooses among those candidates and returns the new points.
 */
using System;
using System.Collections.Generic;

using Rhino.Collections;
using Rhino.Geometry;

using Grasshopper.Kernel;

namespace VectorComponents.PointComponents
{
  public class Component_PopulateRectangle : GH_Component
  {
    /// <summary>
    /// Draws each candidate by evaluating the rectangle at two random values from RandomNumber,
    /// each in [0, 1).
    /// </summary>
    class RectangleSolver : PopulationSolver
    {
      Rectangle3d m_rectangle;
      public RectangleSolver(Rectangle3d rectangle, int seed) : base(seed)
      {
        m_rectangle = rectangle;
      }
      protected override BoundingBox BoundingBox()
      {
        return m_rectangle.BoundingBox;
      }
      protected override Point3d NextPoint()
      {
        return m_rectangle.PointAt(RandomNumber(), RandomNumber());
      }
    }
    public Component_PopulateRectangle()
      : base("Populate 2D", "Pop2D", "Populate a 2-Dimensional region with points", "Vector", "Grid") { }

    protected override System.Drawing.Bitmap Icon { get { return Resources.Populate2D_24x24; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    /// <summary>
    /// Saved definitions refer to the component by this identifier, so changing it would stop them
    /// finding it.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{E2D958E8-9F08-44f7-BF47-A684882D0B2A}"); } }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Default region is a 20 by 10 rectangle on the world XY plane.
      Rectangle3d Default = new Rectangle3d(Plane.WorldXY, 20.0, 10.0);
      pManager.AddRectangleParameter("Region", "R", "Rectangle that defines the 2D region for point insertion", GH_ParamAccess.item, Default);
      pManager.AddIntegerParameter("Count", "N", "Number of points to add", GH_ParamAccess.item, 100);
      pManager.AddIntegerParameter("Seed", "S", "Random seed for insertion", GH_ParamAccess.item, 1);
      pManager.AddPointParameter("Points", "P", "Optional pre-existing population", GH_ParamAccess.list);
      // The fourth input, the earlier population, may stay empty, and its GetDataList result is
      // not checked.
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Population", "P", "Population of inserted points", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rectangle3d region = Rectangle3d.Unset;
      int count = 0;
      int seed = 0;
      List<Point3d> existing = new List<Point3d>();

      if (!DA.GetData(0, ref region)) return;
      if (!DA.GetData(1, ref count)) return;
      if (!DA.GetData(2, ref seed)) return;
      DA.GetDataList(3, existing);

      // Zero points gives an empty, silent result; only a negative count raises an error.
      if (count == 0) return;
      if (count < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be a positive value");
        return;
      }

      if (!region.IsValid) return;
      // A rectangle is refused only when both sides are zero; one zero side still passes.
      if (region.X.Length == 0.0 && region.Y.Length == 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Region cannot be a singularity");
        return;
      }

      RectangleSolver solver = new RectangleSolver(region, seed);
      // Only the newly added points come back, since existing ones serve solely as spacing
      // obstacles.
      Point3dList population = solver.Populate(count, existing);

      DA.SetDataList(0, population);
    }
  }
}
