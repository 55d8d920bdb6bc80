/*
 * Grasshopper component that builds a planar Voronoi diagram. It reads points, drops null and
 * duplicate sites, and maps them into the 2D frame of a base plane. It clips the cells to a
 * rectangle or to the sites' own bounding rectangle, solves them, turns them into polylines or
 * radius-based polycurves, and transforms them back onto the plane. The plane comes from the Plane
 * input, else from the Boundary rectangle, else is left for TwoDUtil.MapPointsToPlane to settle.
 * The m_brute_force flag is toggled from the context menu, saved with the document and shown in
 * the component's message; it forces the brute-force solver.
 */
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Geometry.Voronoi;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;

namespace TriangulationComponents
{
  public class Component_PlanarVoronoi : GH_Component
  {
    /// <summary>
    /// When true, every solve uses the brute-force solver whatever the site count; UpdateMessage
    /// must run after any change so the label matches.
    /// </summary>
    protected Boolean m_brute_force = false;
    #region Constructor

    public Component_PlanarVoronoi()
      : base("Voronoi", "Voronoi", "Planar voronoi diagram for a collection of points", "Mesh", "Triangulation")
    {
      // Sets the label from the field's initial false value, so a new component shows no message.
      UpdateMessage();
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points for Voronoi diagram", GH_ParamAccess.list);

      pManager.AddNumberParameter("Radius", "R", "Optional cell radius", GH_ParamAccess.item);
      pManager.AddRectangleParameter("Boundary", "B", "Optional containment boundary for diagram.", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If no plane is provided, then the best-fit plane will be used.", GH_ParamAccess.item);

      // Only Points is required; a missing Radius, Boundary or Plane leaves the sentinel values
      // set in SolveInstance untouched.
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
      // Null items are stripped before the count check, so a list made only of nulls fails that
      // check.
      gh_pts = DA.Util_RemoveNullRefs(gh_pts);

      //Make sure we have at least one point.
      if (gh_pts.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for voronoi diagram. You need at least one.");
        return;
      }


      //Get base radius.
      double radius = Double.MaxValue;
      // An unconnected Radius stays Double.MaxValue, which later selects straight polylines. Any
      // supplied value below the document tolerance, zero and negatives included, is clamped up to
      // it: 0.001 with tolerance 0.01 becomes 0.01 with a warning.
      DA.GetData<double>(1, ref radius);
      if (radius < DocumentTolerance())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Radius too small.");
        radius = DocumentTolerance();
      }

      Rectangle3d bounds = Rectangle3d.Unset;
      DA.GetData<Rectangle3d>(2, ref bounds);

      // An unconnected Boundary stays Rectangle3d.Unset and is invalid, so only a supplied
      // rectangle is checked for degenerate size.
      if(bounds.IsValid)
      {
        if(bounds.Width<=0 || bounds.Height<=0)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Bounds rectangle must have non-zero width and height");
          return;
        }
      }

      Plane plane = Plane.Unset;
      DA.GetData<Plane>(3, ref plane);


      //Make sure the plane was set.
      if (!plane.IsValid && bounds.IsValid)
      {
        // With no valid Plane input, the rectangle's own plane is used so the boundary corners and
        // the sites share one frame.
        plane = bounds.Plane;
      }
      Transform plane_to_xy = Transform.Unset;
      Transform xy_to_plane = Transform.Unset;
      Node2List site_2list = null;
      // plane and site_2list are passed by ref and filled by the helper, which also yields the
      // forward and inverse transforms; xy_to_plane is kept for mapping the cells back.
      if (!TwoDUtil.MapPointsToPlane(gh_pts, ref plane, ref plane_to_xy, ref xy_to_plane, ref site_2list))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
        return;
      }


      //Nullify any duplicate points.
      int num_duplicates = site_2list.NullifyDuplicates();
      // The count from NullifyDuplicates only drives this warning; the list itself goes on to the
      // solver.
      if (num_duplicates > 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, num_duplicates + " duplicate points were found. They will be ignored during the solution.");
      }

      
      //Get boundary.
      Node2List boundaries_para = null;
      if (bounds.IsValid)
      {
        // A valid rectangle is always converted to four (u,v) nodes, so the fallback below runs
        // only when no valid Boundary was given.
        boundaries_para = RectanglePlaneBoundary(bounds, plane);
      }
      //If not valid boundaries, use bounding box
      if (boundaries_para == null)
      {
        double xmin = 0, ymin = 0, xmax = 0, ymax = 0;
        // Fallback boundary: the sites' bounding rectangle, appended as the corners (xmin,ymin),
        // (xmax,ymin), (xmax,ymax), (xmin,ymax).
        site_2list.BoundingBox(2, false, ref xmin, ref xmax, ref ymin, ref ymax);
        boundaries_para = new Node2List();
        boundaries_para.Append(new Node2(xmin, ymin));
        boundaries_para.Append(new Node2(xmax, ymin));
        boundaries_para.Append(new Node2(xmax, ymax));
        boundaries_para.Append(new Node2(xmin, ymax));
      }
      #endregion

      #region actual work

      List<Cell2> cells = null;
      //Note that we need more than some small number of points for the connectivity solver to be useful.
      //Brute force under, say, 20 points should be fine.
      if (m_brute_force || site_2list.Count < 20)
      {
        // For example, 19 sites take this branch, while 20 or more use the Delaunay connectivity
        // route unless the menu override is on.
        cells = Solver.Solve_BruteForce(site_2list, boundaries_para.InternalList);
      }
      else
      {
        // Triangulates the sites with a 0.001 tolerance, then derives the cells from that
        // connectivity, clipped by the same boundary nodes.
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
        // A null cell or one with fewer than two corners yields a null entry, which the transform
        // loop skips and which is output as null.
        if (cells[c] == null || cells[c].C.Count() < 2)
        {
          curves.Add(null);
        }
        else if (radius == Double.MaxValue)
        {
          // Without a Radius input each cell becomes a straight polyline; otherwise ToPolyCurve
          // builds it with the given radius.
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
        // Null placeholders are skipped so only built curves are moved from the solver frame onto
        // the base plane.
        if (curves[c] == null) { continue; }
        //Transform each curve by the xy_to_plane matrix - reversing what we did to bring it to the XY plane.
        curves[c].Value.Transform(xy_to_plane);
      }

      #endregion

      DA.SetDataList(0, curves);
    }


    /// <summary>
    /// Projects each of the rectangle's four corners onto the plane and stores its (u,v) parameters
    /// in corner order 0 to 3, so the boundary is in the plane's own coordinates.
    /// </summary>
    public static Node2List RectanglePlaneBoundary(Rectangle3d bounds, Plane plane)
    {
      Node2List uv = new Node2List();
      uv.Capacity = 4;
      double u=0, v=0;
      for(int i=0; i<4; i++)
      {
        plane.ClosestParameter(bounds.Corner(i), out u, out v);
        uv.Append(new Node2(u, v));
      }
      return uv;
    }

    #endregion

    #region GUI stuff.
    /// <summary>
    /// Shows "Brute Force" under the component while the override is on and clears the message
    /// otherwise.
    /// </summary>
    private void UpdateMessage()
    {
      if(m_brute_force)
      {
        this.Message = "Brute Force";
      }
      else
      {
        this.Message = null;
      }
    }
    /// <summary>
    /// Places the component in the secondary section of its Mesh &gt; Triangulation panel.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public override Guid ComponentGuid
    {
      get { return new Guid("{A4011BE0-1C91-45BD-8280-17DD3A9F46F1}"); }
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
      // Adds a checkable menu item whose tick reflects the current override.
      Menu_AppendItem(menu, "Brute Force", BruteForce_Clicked, true, m_brute_force);
    }

    private void BruteForce_Clicked(object sender, EventArgs e)
    {
      // Toggles the override, refreshes the label and expires the solution, so the diagram is
      // recomputed with the other solver choice.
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
