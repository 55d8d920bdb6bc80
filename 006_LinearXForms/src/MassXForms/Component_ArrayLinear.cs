/*
 * Produces Count translations along one vector, the i-th moving by i times the vector, and applies
 * each to a copy of the optional input geometry. Both outputs are index-aligned lists, with nulls
 * standing in for copies when no geometry is given. The first translation, when there is one, is
 * zero, so the original position is part of the array.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using XformComponents.Properties;

namespace MassXForms
{
    public class Component_ArrayLinear : GH_Component
    {
        public Component_ArrayLinear()
          : base("Linear Array", "ArrLinear", "Create a linear array of geometry.",
                 "Transform", "Array")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            // The vector's length is the spacing between copies and its direction is the array
            // direction; the default gives a 10-unit step along world X.
            pManager.AddVectorParameter("Direction", "D", "Linear array direction and interval", GH_ParamAccess.item, 10.0 * Vector3d.XAxis);
            pManager.AddIntegerParameter("Count", "N", "Number of elements in array.", GH_ParamAccess.item, 10);
            
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Arrayed geometry", GH_ParamAccess.list);
            pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            DA.GetData(0, ref geom);

            Vector3d vector = Vector3d.Unset;
            if (!DA.GetData(1, ref vector)) { return; }
            // An unset or otherwise invalid vector stops solving without output.
            if (!vector.IsValid) { return; }

            int count = 0;
            if (!DA.GetData(2, ref count)) { return; }

            // A negative count is clamped to zero for the list capacity; zero or negative outputs
            // empty lists.
            var xforms = new List<GH_Transform>(Math.Max(count, 0));
            var geoms = new List<IGH_GeometricGoo>(Math.Max(count, 0));

            // With Count 3 and vector (10,0,0), the offsets are 0, 10 and 20; a zero or negative
            // count never enters the loop.
            for (int i = 0; i < count; i++)
            {
                ITransform xform = new Translation(vector * i);
                xforms.Add(new GH_Transform(xform));

                if (geom != null)
                {
                    // Each step works on a fresh duplicate so the copies do not share geometry
                    // with the input or with each other.
                    var new_geom = geom.DuplicateGeometry();
                    new_geom = new_geom.Transform(xform.ToMatrix());
                    geoms.Add(new_geom);
                }
                else
                {
                    // A null entry keeps geometry and transform outputs the same length when G is
                    // empty.
                    geoms.Add(null);
                }
            }

            DA.SetDataList(0, geoms);
            DA.SetDataList(1, xforms);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{E87DB220-A0A0-4D67-A405-F97FD14B2D7A}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.LinearArray_24x24; }
        }
    }

}
