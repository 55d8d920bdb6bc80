using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Rhino.Geometry;

namespace TriangulationComponents
{
    /// <summary>
    /// Grasshopper component that projects points to a plane, finds their convex hull and reports
    /// the hull both flattened onto the plane and through the original 3D points.
    /// </summary>
    public class Component_ConvexHull : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_ConvexHull()
          : base("Convex Hull", "Hull",
            "Compute the planar, convex hull for a collection of points",
            "Mesh", "Triangulation")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points for convex hull solution", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If no plane is provided, then the best-fit plane will be used."
                , GH_ParamAccess.item, Plane.WorldXY);
            // Only the plane may be left unconnected; the points input has no default.
            pManager[1].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Hull", "H", "Convex hull in base plane space", GH_ParamAccess.item);
            pManager.AddCurveParameter("Hull(z)", "Hz", "Convex hull in world space", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Indices", "I", "Indices of points on convex hull", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pts = new List<GH_Point>();
            if (!DA.GetDataList(0, pts))
                return;
            // Null entries are dropped before indexing, so every hull index refers to the cleaned
            // list rather than the list as connected.
            if (DA.Util_CountNullRefs(pts) > 0)
                pts = DA.Util_RemoveNullRefs(pts);
            // Two points are accepted here, while the triangulation components require three.
            if (pts.Count < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for convex diagram. You need at least two.");
                return;
            }
            Plane base_plane = Plane.Unset;
            DA.GetData(1, ref base_plane);

            Transform PtoW = Transform.Unset, WtoP = Transform.Unset;
            Node2List point_list = null;
            // Fills point_list with the 2D coordinates of each point in base_plane space, or
            // returns false and leaves the reason in TwoDUtil.LastError.
            if (!TwoDUtil.MapPointsToPlane(pts, ref base_plane, ref PtoW, ref WtoP, ref point_list))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
                return;
            }
            
            List<int> hull = new List<int>();
            if (!Grasshopper.Kernel.Geometry.ConvexHull.Solver.Compute(point_list, hull))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Convex hull could not be computed");
                return;
            }
            // The solver returns positions in point_list; each node's tag maps that position back
            // to an index into pts, which is what the Indices output reports.
            for (int i = 0; i < hull.Count; i++)
                hull[i] = point_list[hull[i]].tag;
            Polyline poly = new Polyline();
            poly.Capacity = hull.Count;
            for (int i = 0; i < hull.Count; i++) poly.Add(pts[hull[i]].Value);
            // Closes the polyline by repeating the first vertex, so a hull of n points has n + 1
            // vertices.
            if (poly.Count > 1) poly.Add(poly[0]);
            // Removes segments shorter than one hundredth of the document tolerance, e.g. below
            // 0.00001 with a tolerance of 0.001.
            poly.DeleteShortSegments(0.01 * DocumentTolerance());
            // Set before the projection below, because poly is transformed in place.
            DA.SetData(1, poly);

            // Flattens the same polyline onto base_plane for the Hull output, leaving the
            // world-space copy already stored in Hz.
            var pxf = Transform.PlanarProjection(base_plane);
            poly.Transform(pxf);
            DA.SetData(0, poly);

            DA.SetDataList(2, hull);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{9D0C5284-EA24-4f9f-A183-EF57FC48B5B8}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.ConvexHull_24x24;
            }
        }
    }
}
