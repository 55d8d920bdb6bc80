/*
 * Component that divides a curve into N equal-length segments and outputs a frame and a parameter
 * at each division point, with the ends included. With Align on, the frames come from the curve's
 * perpendicular-frame routine. On a closed curve, the twist between the last and first frames is
 * measured and spread along the frames. With Align off, each frame is a plane built from the
 * point, with the tangent as its normal. The parameters are set on their output before any frames
 * are built.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using System.Drawing;



namespace VectorComponents.DivisionComponents
{
    public class Component_CurvePerpFrames : GH_Component, IGH_InitCodeAware
    {
        public Component_CurvePerpFrames()
          : base("Perp Frames", "PFrames", "Generate a number of equally spaced, perpendicular frames along a curve.", "Curve", "Division")
        {
        }

        /// <summary>
        /// Grasshopper passes the init code typed when the component is placed. It goes to input 1,
        /// the Count.
        /// </summary>
        public void SetInitCode(string code)
        {
            base.AssignInitCodeToInputParameter(1, code);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Count", "N", "Number of segments", GH_ParamAccess.item, 10);
            pManager.AddBooleanParameter("Align", "A", "Align the frames", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frames", "F", "Curve frames", GH_ParamAccess.list);
            pManager.AddNumberParameter("Parameters", "t", "Parameter values at frame points", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            int N = 0;
            bool align = false;
            if (!DA.GetData(0, ref crv)) return;
            if (!DA.GetData(1, ref N)) return;
            if (!DA.GetData(2, ref align)) return;

            // A count of zero or less gives no output at all, not even parameters.
            if (N <= 0) return;
            // With the end flag true, an open curve split into N segments gives N+1 parameters,
            // e.g. N=10 gives 11.
            var pars = crv.DivideByCount(N, true);
            if (pars == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve division failed");
                return;
            }

            // Set t values
            DA.SetDataList(1, pars);

            if (align)
            {
                var frames = crv.GetPerpendicularFrames(pars);

                if (crv.IsClosed)
                {
                    Plane temp;
                    temp = frames[0];
                    var last = frames[frames.Length - 1];

                    // The last frame's X axis is moved to the first frame's origin and projected
                    // into the first frame's plane. This gives vec, the closing X direction
                    // expressed in the start plane.
                    var test = temp.Origin + last.XAxis;
                    
                    var coerced = temp.ClosestPoint(test);
                    var vec = coerced - temp.Origin;
                    vec.Unitize();


                    var distx = (temp.XAxis.X - vec.X)*(temp.XAxis.X - vec.X) + (temp.XAxis.Y - vec.Y)*(temp.XAxis.Y - vec.Y) + (temp.XAxis.Z - vec.Z)*(temp.XAxis.Z - vec.Z);
                    distx = Math.Sqrt(distx);
                    // distx is the chord between two unit vectors, and 2·asin(chord/2) turns it
                    // into the angle between them. For example, vectors 90° apart have a chord of
                    // √2 and give 2·asin(0.7071)=90°.
                    var angle = 2 * Math.Asin(0.5 * distx);
                    // The direction comes from the turn from vec to the first X axis about the tangent.
                    if (Vector3d.CrossProduct(vec, temp.XAxis) * temp.ZAxis < 0) angle = -angle;

                    // Frame 0 stays fixed, and frame i turns about its own tangent by i/Length of
                    // the angle, e.g. with 11 frames, frame 5 turns by 5/11 of it. Rotate changes
                    // the array element in place because Plane is a struct stored in the array.
                    for(int i = 1;i<=frames.Length-1;i++)
                    {
                        var param = i / ((double)frames.Length);
                        frames[i].Rotate(param * angle, frames[i].ZAxis, frames[i].Origin);
                    }
                }

                // Set data
                DA.SetDataList(0, frames);
            }
            else
            {
                // A plane built from an origin and a normal gets its X axis from the Plane
                // constructor, so these frames are not aligned with each other.
                var planes = new List<GH_Plane>();
                foreach (double t in pars)
                {
                    planes.Add(new GH_Plane(new Plane(crv.PointAt(t), crv.TangentAt(t))));
                }
                DA.SetDataList(0, planes);
            }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.CurveFramesPerpendicular_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{983C7600-980C-44da-BC53-C804067F667F}"); }
        }
    }
}
