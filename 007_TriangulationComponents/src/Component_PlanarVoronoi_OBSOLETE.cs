/*
 * Grasshopper component that builds a planar Voronoi diagram from points, clipped by the section
 * where a base plane cuts an optional box. Points are cleaned of nulls and mapped by
 * TwoDUtil.MapPointsToPlane into the plane's 2D frame, and duplicates are counted for a warning.
 * BoxPlaneBoundary intersects the box's twelve edges with the plane and orders the hits with a
 * convex hull. If no box is given or fewer than three nodes result, the sites' bounding rectangle
 * is used instead. Cells are solved by brute force or via Delaunay connectivity, converted to
 * curves and transformed back onto the plane; a saved menu toggle forces the brute-force path.
 */
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Geometry.Voronoi;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Display;

namespace TriangulationComponents
{
  public class Component_PlanarVoronoi_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Forces the brute-force solver for any site count; toggled from the context menu and
    /// persisted by Write and Read.
    /// </summary>
    protected Boolean m_brute_force = false;
    #region Constructor

    public Component_PlanarVoronoi_OBSOLETE()
      : base("Voronoi", "Voronoi", "Planar voronoi diagram for a collection of points", "Mesh", "Triangulation")
    {
      UpdateMessage();
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points for Voronoi diagram", GH_ParamAccess.list);

      pManager.AddNumberParameter("Radius", "R", "Optional cell radius", GH_ParamAccess.item);
      pManager.AddBoxParameter("Box", "B", "Optional containment box for diagram.", GH_ParamAccess.item);
      // Plane defaults to World XY, so an unconnected Plane input still yields a valid plane
      // rather than Plane.Unset.
      pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If no plane is provided, then the best-fit plane will be used.", GH_ParamAccess.item, Plane.WorldXY);

      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Cells", "C", "Cells of the voronoi diagram.", GH_ParamAccess.list);
    }




    protected override void SolveInstance(IGH_DataAccess DA)
    {
      #region input

      //Get points.
      List<GH_Point> gh_pts = new List<GH_Point>();
      if (!DA.GetDataList<GH_Point>(0, gh_pts)) { return; }
      // Nulls are stripped only when present; a list made entirely of nulls then fails the empty
      // check below.
      if (DA.Util_CountNullRefs(gh_pts) > 0)
      {
        gh_pts = DA.Util_RemoveNullRefs(gh_pts);
      }

      //Make sure we have at least one point.
      if (gh_pts.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for voronoi diagram. You need at least one.");
        return;
      }


      //Get base radius.
      double radius = Double.MaxValue;
      // An unconnected Radius stays Double.MaxValue and selects straight-edged cells. A supplied
      // value below document tolerance is clamped: -1 with tolerance 0.01 becomes 0.01 with a
      // warning.
      DA.GetData<double>(1, ref radius);
      if (radius < DocumentTolerance())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Radius too small.");
        radius = DocumentTolerance();
      }



      Plane plane = Plane.Unset;
      DA.GetData<Plane>(3, ref plane);
      Transform plane_to_xy = Transform.Unset;
      Transform xy_to_plane = Transform.Unset;
      Node2List site_2list = null;
      // The helper fills site_2list and both transforms and may adjust plane through the ref
      // argument; on failure its LastError text is reported.
      if (!TwoDUtil.MapPointsToPlane(gh_pts, ref plane, ref plane_to_xy, ref xy_to_plane, ref site_2list))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
        return;
      }


      //Nullify any duplicate points.
      int num_duplicates = site_2list.NullifyDuplicates();
      // Only the count is reported here; the list as handed back by NullifyDuplicates is what the
      // solver receives.
      if (num_duplicates > 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, num_duplicates + " duplicate points were found. They will be ignored during the solution.");
      }


      GH_Box gh_box = null;
      // The box is read after the points are mapped, so BoxPlaneBoundary receives the plane as the
      // mapping helper left it.
      DA.GetData<GH_Box>(2, ref gh_box);
      //Get boundary.
      Node2List boundaries_para = null;
      if (gh_box != null)
      {
        // Can return fewer than three nodes when the plane misses or only grazes the box; the
        // fallback below handles that case as well.
        boundaries_para = BoxPlaneBoundary(gh_box.Value, plane);
      }
      //If not valid boundaries, use bounding box
      if (boundaries_para == null || boundaries_para.Count < 3)
      {
        double xmin = 0, ymin = 0, xmax = 0, ymax = 0;
        // Fallback boundary: the sites' bounding rectangle as corners (xmin,ymin), (xmax,ymin),
        // (xmax,ymax), (xmin,ymax).
        site_2list.BoundingBox(2, false, ref xmin, ref xmax, ref ymin, ref ymax);
        boundaries_para = new Node2List();
        boundaries_para.Append(new Node2(xmin, ymin));
        boundaries_para.Append(new Node2(xmax, ymin));
        boundaries_para.Append(new Node2(xmax, ymax));
        boundaries_para.Append(new Node2(xmin, ymax));
      }
      #endregion

      #region actual work

      //Solve the cells in the XY plane (because that's where the node2's live.)
      List<Cell2> cells = null;
      //Note that we need more than some small number of points for the connectivity solver to be useful.
      //Brute force under, say, 20 points should be fine.
      if (m_brute_force || site_2list.Count < 20)
      {
        // Below 20 sites, or with the override on, cells come straight from the brute-force
        // solver; from 20 sites up the Delaunay route below is used.
        cells = Solver.Solve_BruteForce(site_2list, boundaries_para.InternalList);
      }
      else
      {
        // Tolerance 0.001 is passed to the triangulation; the resulting connectivity and the same
        // boundary nodes feed the Voronoi solver.
        Grasshopper.Kernel.Geometry.Delaunay.Connectivity conn = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(site_2list, 0.001);
        cells = Solver.Solve_Connectivity(site_2list, conn, boundaries_para.InternalList);
      }
      if (cells == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Voronoi diagram could not be solved");
        return;
      }



      // the list of GH "curves" that correspond to the voronoi cells. This list must exist regardless of making actual curves
      List<GH_Curve> curves = new List<GH_Curve>();
      //Make curves out of the solved cells.
      for (int c = 0; c < cells.Count; c++)
      {
        // Cells that are null or have fewer than two corners become null entries; the later
        // transform loop skips them and they are output as nulls.
        if (cells[c] == null || cells[c].C.Count() < 2)
        {
          curves.Add(null);
        }
        else if (radius == Double.MaxValue)
        {
          // No Radius: a straight polyline per cell; with a Radius, ToPolyCurve builds the cell
          // using that radius instead.
          Polyline poly = cells[c].ToPolyline();
          if (poly == null)
          {
            curves.Add(null);
          }
          else
          {
            PolylineCurve polycrv = new PolylineCurve(poly);
            curves.Add(new GH_Curve(polycrv));
          }
        }
        else
        {
          PolyCurve polycrv = cells[c].ToPolyCurve(radius);
          if (polycrv == null)
          {
            curves.Add(null);
          }
          else
          {
            curves.Add(new GH_Curve(polycrv));
          }
        }
      }
      //If successful, transform the gh_curve list to the Rhino_XY plane (because we projected them.)
      for (int c = 0; c < curves.Count; c++)
      {
        // Skips null placeholders; the rest are mapped from the 2D frame back onto the base plane.
        if (curves[c] == null) { continue; }
        //Transform each curve by the xy_to_plane matrix - reversing what we did to bring it to the XY plane.
        curves[c].Value.Transform(xy_to_plane);
      }

      #endregion

      DA.SetDataList(0, curves);
    }

    /// <summary>
    /// Returns the polygon where the plane cuts the box, as (u,v) parameters on that plane. Each of
    /// the twelve edges is intersected with the plane. For example, a plane at half height in the
    /// box's own frame is parallel to the eight top and bottom edges, so those return no hit. It
    /// cuts the four verticals at t = 0.5, giving four nodes.
    /// </summary>
    public static Node2List BoxPlaneBoundary(Box box, Plane plane)
    {
      //Boxes have possibly six corners.
      List<Line> intersecters = new List<Line>(12);
      //Bottom
      intersecters.Add(new Line(box.PointAt(0, 0, 0), box.PointAt(1, 0, 0)));
      intersecters.Add(new Line(box.PointAt(1, 0, 0), box.PointAt(1, 1, 0)));
      intersecters.Add(new Line(box.PointAt(1, 1, 0), box.PointAt(0, 1, 0)));
      intersecters.Add(new Line(box.PointAt(0, 1, 0), box.PointAt(0, 0, 0)));
      //Verticals
      intersecters.Add(new Line(box.PointAt(0, 0, 0), box.PointAt(0, 0, 1)));
      intersecters.Add(new Line(box.PointAt(1, 0, 0), box.PointAt(1, 0, 1)));
      intersecters.Add(new Line(box.PointAt(1, 1, 0), box.PointAt(1, 1, 1)));
      intersecters.Add(new Line(box.PointAt(0, 1, 0), box.PointAt(0, 1, 1)));
      //Top
      intersecters.Add(new Line(box.PointAt(0, 0, 1), box.PointAt(1, 0, 1)));
      intersecters.Add(new Line(box.PointAt(1, 0, 1), box.PointAt(1, 1, 1)));
      intersecters.Add(new Line(box.PointAt(1, 1, 1), box.PointAt(0, 1, 1)));
      intersecters.Add(new Line(box.PointAt(0, 1, 1), box.PointAt(0, 0, 1)));
      Node2List uv = new Node2List();
      // Capacity only presizes the list; a plane through a box corner meets several edges at that
      // one point, so more than six nodes can be appended.
      uv.Capacity = 6; //at most.
      for(int i=0; i<intersecters.Count; i++)
      {
        double curve_t;
        if (Intersection.LinePlane(intersecters[i], plane, out curve_t))
        {
          // curve_t is a parameter on the infinite line, so this range check is what limits hits
          // to the edge segment itself.
          if (curve_t < 0 || curve_t > 1)
          {
            continue;
          }
          Point3d isect = intersecters[i].PointAt(curve_t);

          double u, v;
          // Converting each hit to the plane's (u,v) parameters puts the boundary in the plane's
          // coordinates rather than world coordinates.
          plane.ClosestParameter(isect, out u, out v);
          uv.Append(new Node2(u, v));
        }
      }

      //Now that we have the isecitons, remove duplicates and such by making a convex hull.
      List<int> ch_indices = new List<int>();
      // The hull solver fills ch_indices with indices into uv; copying nodes in that order gives
      // an ordered outline, and fewer than three hits give a list the caller replaces.
      Grasshopper.Kernel.Geometry.ConvexHull.Solver.Compute(uv, ch_indices);
      Node2List out_list = new Node2List();
      for(int i=0; i<ch_indices.Count; i++)
      {
        out_list.Append(uv[ch_indices[i]]);
      }
      return out_list;
    }

    #endregion

    #region GUI stuff.
    /// <summary>
    /// Shows "Brute Force" under the component while the override is on and clears the message
    /// otherwise.
    /// </summary>
    private void UpdateMessage()
    {
      if (m_brute_force)
      {
        this.Message = "Brute Force";
      }
      else
      {
        this.Message = null;
      }
    }
    /// <summary>
    /// Hidden exposure keeps the component off the toolbar, while files that contain it still load
    /// by its ComponentGuid.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;
      

    public override Guid ComponentGuid
    {
      // This GUID identifies the component in saved files, so it must stay unchanged for existing
      // definitions to load.
      get { return new Guid("{EE9261AB-75A4-478f-B483-A50B755B07FD}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Voronoi_24x24;
      }
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Brute Force", BruteForce_Clicked, true, m_brute_force);
    }



    private void BruteForce_Clicked(object sender, EventArgs e)
    {
      // Toggles the override, refreshes the label and expires the solution so the diagram is
      // recomputed.
      m_brute_force = !m_brute_force;
      UpdateMessage();
      ExpireSolution(true);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Stores the override under BruteForceOverride before the base class writes its own data.
      writer.SetBoolean("BruteForceOverride", m_brute_force);
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reset first so files without the BruteForceOverride entry load with the override off.
      m_brute_force = false;
      if (reader.ItemExists("BruteForceOverride")) { m_brute_force = reader.GetBoolean("BruteForceOverride"); }
      UpdateMessage();
      return base.Read(reader);
    }
    #endregion
  }
}
