/*
 * Grasshopper component that twists one geometry item around an axis by a given angle.
 * BeforeSolveInstance reads whether the angle input is set to degrees, and SolveInstance converts
 * the angle to radians before it sets the twist morph's properties. The morph is applied to a
 * duplicate of the input.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;

namespace SquishyXMorphs
{
    /// <summary>
    /// A twist space morph
    /// </summary>
    public class Twist : MorphComponent
    {
        public Twist()
            : base("Twist", "Twist", "Deforms objects by twisting them around an axis.")
        { }

        protected override void RegisterInputParams(GH_InputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            PM.AddLineParameter("Axis", "X", "Twist axis", GH_ParamAccess.item);
            // The default of π/2 is a quarter turn over the length of the axis.
            PM.AddAngleParameter("Angle", "A", "Twist angle in radians", GH_ParamAccess.item, Math.PI / 2.0);
            PM.AddBooleanParameter("Infinite", "I", "If true, the deformation is constant throughout the object, even if the axis is shorter than the object.", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
        }

        private Boolean _useDegrees = false;

        /// <summary>
        /// Runs once before the solution's SolveInstance calls, so every iteration uses the same
        /// degree setting.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            var param = Params.Input[2] as Grasshopper.Kernel.Parameters.Param_Number;
            if (param != null)
                _useDegrees = param.UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            var axis = Line.Unset;
            var angle = 0.0;
            var infinite = false;

            if (!DA.GetData(0, ref geom)) return;
            if (!DA.GetData(1, ref axis)) return;
            if (!DA.GetData(2, ref angle)) return;
            if (!DA.GetData(3, ref infinite)) return;

            // TwistAngleRadians expects radians, so an angle typed in degrees, such as 180, must
            // become π first.
            if (_useDegrees)
                angle = RhinoMath.ToRadians(angle);

            // The morph is set up through its properties rather than a constructor, so the axis,
            // angle and infinite flag must all be assigned before Morph is called.
            var twist = new TwistSpaceMorph();
            twist.TwistAxis = axis;
            twist.TwistAngleRadians = angle;
            twist.InfiniteTwist = infinite;
            twist.PreserveStructure = false;
            twist.QuickPreview = false;

            geom = geom.DuplicateGeometry().Morph(twist);
            DA.SetData(0, geom);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return XformComponents.Properties.Resources.TwistMorph_24x24; }
        }

        /// <summary>
        /// Overrides the base exposure, dropping the obscure flag.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{9509CB30-D24F-4F55-A5AC-BF0B12A06CFA}"); }
        }
    }
}
