using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Find the nearest object to a given curve.
    /// </summary>
    public class Component_CurveNearestObject : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_CurveNearestObject class.
        /// </summary>
        public Component_CurveNearestObject()
          : base("Curve Nearest Object", "CrvNear",
              "Find the object nearest to a curve.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to search from", GH_ParamAccess.item);
            // List access: the whole set of shapes is searched together, and the output index
            // refers to positions in this list.
            pManager.AddGeometryParameter("Geometry", "G", "Shapes to search", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A", "Point on curve closest to nearest shape", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "B", "Point on nearest shape closest to curve", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "I", "Index of nearest shape", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve A = null;
            var B = new List<IGH_GeometricGoo>();

            if (!DA.GetData(0, ref A)) { return; }
            if (!DA.GetDataList(1, B)) { return; }

            // GB keeps the same order as B, so the returned index maps straight back to the input
            // list.
            var GB = new List<GeometryBase>(B.Count);
            foreach (var goo in B)
            {
                // Any null entry rejects the whole list; skipping it would shift every later index
                // by one.
                if (null == goo)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component does not support lists with null entries");
                    return;
                }
                
                // Goo that cannot be turned into GeometryBase stops the solve with the type name
                // in the message.
                var gb = GH_Convert.ToGeometryBase(goo);
                if (null == gb)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("This type of geometry is not supported ({0})", goo.TypeName));
                    return;
                }
                
                // Meshes are rejected before the search, so the search only ever sees non-mesh
                // geometry.
                if (gb is Mesh)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Meshes aren't supported yet, sorry.");
                    return;
                }
                
                GB.Add(gb);
            }

            Point3d pt0, pt1;
            int i;
            // i is the position in GB of the nearest shape, which equals its position in the input
            // list.
            if (!A.ClosestPoints(GB, out pt0, out pt1, out i))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve nearest point operation failed");
                return;
            }

            DA.SetData(0, pt0);
            DA.SetData(1, pt1);
            DA.SetData(2, i);
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{748F214A-BC64-4556-9DA5-4FA59A30C5C7}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurveCO_24x24; } }
    }
}
