using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;

namespace MassXForms
{
    /// <summary>
    /// Create an array of objects along a curve
    /// </summary>
    public class Component_ArrayCurve : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the ArrayCurve component class.
        /// </summary>
        public Component_ArrayCurve()
            : base("Curve Array", "ArrCurve", "Create an array of geometry along a curve.", "Transform", "Array")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Array rail curve", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Count", "N", "Number of elements in the array.", GH_ParamAccess.item, 10);

            pManager[0].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Arrayed geometry", GH_ParamAccess.list);
            pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo goo = null;
            DA.GetData(0, ref goo);

            Curve crv = null;
            if (!DA.GetData(1, ref crv)) return;
            if (crv == null) return;
           
            int count = 0;
            if (!DA.GetData(2, ref count)) return;
            // A negative count is not caught here and goes on to the curve division.
            if (count == 0) return;

            List<GH_Transform> xforms = new List<GH_Transform>();
            List<IGH_GeometricGoo> geoms = new List<IGH_GeometricGoo>();

            // A single copy needs no division and is returned unmoved with an identity transform.
            if (count == 1)
            {
                xforms.Add(new GH_Transform(new Grasshopper.Kernel.Types.Transforms.Identity()));
                geoms.Add(goo);

                DA.SetDataList(0, geoms);
                DA.SetDataList(1, xforms);
                return;
            }

            // An open curve has points at both ends, so dividing into count-1 segments yields
            // count parameters; a closed curve shares its start and end, so count segments already
            // give count distinct points.
            if (!crv.IsClosed) count--;
            // Passing true includes the curve ends, so an open curve's first copy sits at its
            // start and its last at its end.
            double[] t = crv.DivideByCount(count, true);
            if (t == null) return;

            Plane[] frames = crv.GetPerpendicularFrames(t);

            for (int i = 0; i < frames.Length; i++)
            {
                // Every copy is oriented from the first frame, so the first transform is the
                // identity and the geometry is expected to sit at the curve start.
                Plane basePlane = frames[0];
                Plane targetPlane = frames[i];

                ITransform xform = new Orientation(basePlane, targetPlane);

                xforms.Add(new GH_Transform(xform));

                if (goo != null) 
                {
                    // The input is duplicated so each copy is transformed independently and the
                    // source goo is left untouched.
                    IGH_GeometricGoo newGoo = goo.DuplicateGeometry();
                    newGoo = newGoo.Transform(xform.ToMatrix());
                    geoms.Add(newGoo);
                }
                else
                {
                    // A null entry keeps the geometry list the same length and order as the
                    // transform list when no geometry is supplied.
                    geoms.Add(null);
                }
            }

            DA.SetDataList(0, geoms);
            DA.SetDataList(1, xforms);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return XformComponents.Properties.Resources.CurveArray_24x24; }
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
            get { return new Guid("{C6F23658-617F-4AC8-916D-D0D9E7241B25}"); }
        }
    }
}
