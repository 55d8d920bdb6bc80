/*
 * Finds, for each input point, up to Group nearby points within optional minimum and maximum
 * radii, with the search done in two dimensions. TwoDUtil.MapPointsToPlane projects the points
 * into a Node2List on the given plane, and a spatial tree built from that list answers one
 * Node2Proximity query per point. Results go into two trees with one branch per input point. Links
 * are lines between the original 3D input points, and Topology holds the matching neighbour
 * indices.
 */
using System;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Mesh = Rhino.Geometry.Mesh;

namespace TriangulationComponents
{
  public class Component_Proximity2D : GH_Component
  {
    #region (de)construction

    public Component_Proximity2D()
      : base("Proximity 2D", "Prox", "Search for two-dimensional proximity within a point list", "Mesh", "Triangulation")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Input points", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If null, the best fit plane is used", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddIntegerParameter("Group", "G", "Maximum number of closest points to find", GH_ParamAccess.item, 5);
      pManager.AddNumberParameter("Min Radius", "R-", "Optional minimum search radius.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Max Radius", "R+", "Optional maximum search radius.", GH_ParamAccess.item);

      pManager[3].Optional = true;
      pManager[4].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Links", "L", "Proximity links", GH_ParamAccess.tree);
      pManager.AddIntegerParameter("Topology", "T", "Proximity topology", GH_ParamAccess.tree);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{458ED0E0-19A3-419b-8EAD-F524925B8A35}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.Proximity2D_24x24; } }

    #endregion

    #region solution
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // ----------------
      // Access input data
      // ----------------

      int count = 0;
      // The group count limits how many neighbours each point may receive.
      if (!DA.GetData(2, ref count)) return;

      // These extremes act as "no bound". The GetData results are not checked, so when the
      // optional inputs carry no data these defaults are used.
      double minradius = double.MinValue;
      double maxradius = double.MaxValue;
      DA.GetData(3, ref minradius);
      DA.GetData(4, ref maxradius);


      var inputpoints = new List<GH_Point>();
      if (!DA.GetDataList(0, inputpoints)) return;

      Plane plane = Plane.Unset;
      // The plane's return value is ignored; the mapping call below gets the plane by ref and may
      // replace it.
      DA.GetData(1, ref plane);

      // ----------------
      // Map points to 2D
      // ----------------

      var xform1 = Transform.Unset;
      var xform2 = Transform.Unset;
      Node2List pointlist = null;

      // On failure, the utility's LastError text becomes the component's error and nothing is
      // output.
      if (!TwoDUtil.MapPointsToPlane(inputpoints, ref plane, ref xform1, ref xform2, ref pointlist))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
        return;
      }

      // ----------------
      // Build Tree
      // ----------------

      var tree = pointlist.CreateTree(0.0, false, 10);
      // With no tree, the solve ends without setting any output.
      if (tree == null) return;

      // ----------------
      // Solve Tree
      // ----------------

      var pts = new DataTree<GH_Line>();
      var top = new DataTree<GH_Integer>();

      // Branches are nested under the points input's target path, so input path {0} and point 3
      // give the branch {0;3}.
      var basepath = DA.ParameterTargetPath(0);

      for (int tp = 0; tp < pointlist.Count; tp++)
      {
        var path = basepath.AppendElement(tp);

        // Both branches are created before the query, so a point with no neighbours still gets an
        // empty branch and the two trees stay aligned with the input list.
        pts.EnsurePath(path);
        top.EnsurePath(path);

        // The query node carries the point's own index tp, the maximum count and the radius range,
        // and SolveProximity fills its IndexList.
        var item = new Node2Proximity(pointlist[tp], tp, count, minradius, maxradius);
        tree.SolveProximity(item);

        // ----------------
        // Output results
        // ----------------

        if (item.CurrentCount == 0) continue;

        foreach (var nx in item.IndexList)
        {
          // nx indexes inputpoints directly, so the node list must keep the input order. Lines are
          // drawn between the unprojected 3D points, not the mapped 2D ones.
          var ln = new GH_Line(new Line(inputpoints[tp].Value, inputpoints[nx].Value));

          pts.Add(ln, path);
          top.Add(new GH_Integer(nx), path);
        }
      }

      DA.SetDataTree(0, pts);
      DA.SetDataTree(1, top);

    }

    #endregion
  }
}
