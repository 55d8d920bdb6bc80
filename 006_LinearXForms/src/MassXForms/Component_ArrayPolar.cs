/*
 * Rotates copies of the optional input geometry about the plane's z-axis through its origin,
 * splitting the sweep angle into Count equal steps that start at zero. BeforeSolveInstance caches
 * whether the angle input is in degrees. SolveInstance uses that cached flag to convert the angle
 * to radians before building the rotations. Outputs are index-aligned lists of rotated copies (or
 * nulls) and rotations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using XformComponents.Properties;
using Rhino;

namespace MassXForms
{
    public class Component_ArrayPolar : GH_Component
    {
        /// <summary>
        /// Degrees flag of the angle input, refreshed before each solution and read by every
        /// SolveInstance call.
        /// </summary>
        private bool m_degrees;

        public Component_ArrayPolar()
          : base("Polar Array", "ArrPolar", "Create a polar array of geometry.",
                 "Transform", "Array")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Polar array plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddIntegerParameter("Count", "N", "Number of elements in array.", GH_ParamAccess.item, 10);
            // The default sweep is a full turn, 2π radians.
            pManager.AddAngleParameter("Angle", "A", "Sweep angle in radians (counter-clockwise, starting from plane x-axis)", GH_ParamAccess.item, 2.0 * Math.PI);

            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Arrayed geometry", GH_ParamAccess.list);
            pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            // Input 3 is the angle parameter; its UseDegrees setting decides whether the incoming
            // value needs converting.
            m_degrees = (Params.Input[3] as Param_Number).UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            DA.GetData(0, ref geom);

            Plane plane = Plane.Unset;
            if (!DA.GetData(1, ref plane)) { return; }
            if (!plane.IsValid) { return; }

            int count = 0;
            // A count of zero or below yields two empty lists.
            if (!DA.GetData(2, ref count)) { return; }

            double angle = 0.0;
            if (!DA.GetData(3, ref angle)) { return; }
            // With degrees on, an input of 180 becomes π.
            if (m_degrees) { angle = RhinoMath.ToRadians(angle); }

            var xforms = new List<GH_Transform>(Math.Max(count, 0));
            var geoms = new List<IGH_GeometricGoo>(Math.Max(count, 0));

            for (int i = 0; i < count; i++)
            {
                // The fraction i/count never reaches 1, so a full 2π sweep does not place a copy
                // on top of the first. With count 4, the angles are 0, π/2, π and 3π/2; with a π
                // sweep they are 0, π/4, π/2 and 3π/4. The cast avoids integer division, which
                // would make every fraction 0.
                double temp_angle = i / (double)count;
                temp_angle *= angle;

                // The rotation turns about the plane's z-axis through its origin; the sign of the
                // angle follows that axis, so a flipped plane turns the other way.
                ITransform xform = new Rotation(plane.Origin, plane.ZAxis, temp_angle);
                xforms.Add(new GH_Transform(xform));

                if (geom != null)
                {
                    var new_geom = geom.DuplicateGeometry();
                    new_geom = new_geom.Transform(xform.ToMatrix());
                    geoms.Add(new_geom);
                }
                else
                {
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
            get { return new Guid("{FCA5AD7E-ECAC-401D-A357-EDDA0A251CBC}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.PolarArray_24x24; }
        }
    }

}
