using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Collections;

namespace SurfaceComponents.SurfaceComponents
{
    /// <summary>
    /// Each Grasshopper Component must derive from the GH_Component base class.
    /// </summary>
    public class Component_PointGridSurface : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_PointGridSurface()
            : base("Surface From Points", "SrfGrid",
                "Create a nurbs surface from a grid of points.",
                "Surface", "Freeform")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Grid of points", GH_ParamAccess.list);
            pManager.AddIntegerParameter("U Count", "U", "Number of points in {u} direction", GH_ParamAccess.item);
            // Defaults to false, so fitting uses the points as control points unless interpolation
            // is requested.
            pManager.AddBooleanParameter("Interpolate", "I", "Interpolate samples", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Resulting surface", GH_ParamAccess.item);
        }

        /// <summary>
        /// Gets the data, computes the requested data and sets the resulting outputs.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Grasshopper.Kernel.Types.GH_Point> pts = new List<Grasshopper.Kernel.Types.GH_Point>();
            if (!DA.GetDataList(0, pts)) { return; }

	    int UCount = 0;
            if (!DA.GetData(1, ref UCount)) { return; }

            bool interpolate = false;
            if (!DA.GetData(2, ref interpolate)) { return; }

            if (UCount < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid UCount value. Count must be larger than 1.");
                return;
            }

            // Integer division; the check below rejects counts that do not fill complete rows,
            // e.g. 10 points with U 3 gives 3 rows times 3, which is not 10.
            int VCount = System.Convert.ToInt32(pts.Count / UCount);
            if (VCount * UCount != pts.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The UCount value is not valid for this amount of points.");
                return;
            }

            // Degree is capped at 3 and must stay below the point count in each direction: 2
            // points give degree 1, 4 or more give degree 3.
            int uDegree = Math.Min(3, UCount - 1);
            // VCount may be 1 when there are as many points as UCount, giving degree 0 in v.
            int vDegree = Math.Min(3, VCount - 1);

            Point3dList fittingPoints = new Point3dList();
            for (int i = 0; i <= (pts.Count - 1); i++)
            {
                if (pts[i] == null)
                {
                    // Any null or invalid point stops the whole fit instead of being skipped,
                    // since removing a point would break the row layout.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "A point in the grid is null. Fitting operation aborted");
                    return;
                }

                if (!pts[i].IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "A point in the grid failed to load. Fitting operation aborted");
                    return;
                }

                fittingPoints.Add(pts[i].Value);
            }

            Rhino.Geometry.NurbsSurface nurb = null;
            if (interpolate)
            {
                // The two false arguments ask for a surface that is not closed in u and not closed
                // in v.
                nurb = Rhino.Geometry.NurbsSurface.CreateThroughPoints(
                    fittingPoints,
                    UCount,
                    VCount,
                    uDegree,
                    vDegree,
                    false,
                    false);
            }
            else
            {
                nurb = Rhino.Geometry.NurbsSurface.CreateFromPoints(
                    fittingPoints,
                    UCount,
                    VCount,
                    uDegree,
                    vDegree);
            }

            // A failed fit still writes the null result, which clears the output.
            if (nurb == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface could not be fitted");
            }

            DA.SetData(0, nurb);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{4B04A1E1-CDDF-405d-A7DB-335AAA940541}");
            }
        }

        /// <summary>
        /// Gets the icon used to represent this component.
        /// </summary>
	protected override System.Drawing.Bitmap Icon
        {
	    get { return Resources.SrfPtGrid_24x24; }
        }
    }
}
