/*
 * Grasshopper component that builds a plane at a curve parameter whose X axis is the curve tangent
 * flattened onto the world XY plane and whose Z axis is world Z. SolveInstance reads the curve and
 * the parameter, stops without output on missing or non-finite input, and emits one plane.
 */
using System;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

using System.Drawing;

namespace VectorComponents.DivisionComponents
{
    public class Component_CurveFrameHorizontal : GH_Component
    {
        public Component_CurveFrameHorizontal()
          : base("Horizontal Frame", "HFrame", "Get a horizontally aligned frame along a curve at a specified parameter.", "Curve", "Analysis" )
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frame", "F", "Horizontal curve frame at {t}", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null; double t = 0.0;
            if (!DA.GetData(0, ref crv)) return;
            if (!DA.GetData(1, ref t)) return;
            if (!RhinoMath.IsValidDouble(t)) return;

            Vector3d T = crv.TangentAt(t);
            T.Z = 0; // remove any z-component in the tangent
            // Unitize fails on a zero vector, which is what a vertical tangent becomes after
            // flattening, e.g. T=(0,0,1) turns into (0,0,0). The frame then falls back to world X
            // so a plane can still be built.
            if (!T.Unitize() || T.IsTiny(1e-32)) T = Vector3d.XAxis;
            // Z cross T gives a horizontal Y at a right angle to T, e.g. T=(1,0,0) gives
            // Y=(0,1,0), so the plane normal X×Y is world +Z.
            Vector3d Y = Vector3d.CrossProduct(Vector3d.ZAxis, T);
            Plane pln = new Plane(crv.PointAt(t), T, Y);

            DA.SetData(0, pln);
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.CurveHorizontalFrame_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{C048AD76-FFCD-43b1-A007-4DD1B2373326}"); }
        }
    }
}
