using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Rhino.Geometry.Morphs;
using XformComponents.Properties;

namespace SquishyXMorphs
{
    /// <summary>
    /// Grasshopper component wrapping FlowSpaceMorph: moves geometry from its position along the
    /// base curve to the matching position along the target curve.
    /// </summary>
    public class Flow : MorphComponent
    {
        /// <summary>
        /// Initializes a new instance of the Flow class.
        /// </summary>
        public Flow()
          : base("Flow", "Flow",
              "Re-aligns objects from a base curve to a target curve."
              )
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            PM.AddCurveParameter("Base", "C0", "Base curve", GH_ParamAccess.item);
            PM.AddCurveParameter("Target", "C1", "Target curve", GH_ParamAccess.item);
            PM.AddBooleanParameter("Reverse Base", "R0", "If true, then direction of the base curve is reversed.", GH_ParamAccess.item, false);
            PM.AddBooleanParameter("Reverse Target", "R1", "If true, then direction of the target curve is reversed.", GH_ParamAccess.item, false);
            PM.AddBooleanParameter("Stretch", "S", "If true, the length of objects along the curve directions is changed to reflect the curve dimensions.", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo G = null; Curve C0 = null, C1 = null;
            bool r0 = false, r1 = false, stretch = true;

            // Every input is required; a failed read on any of them returns with no output for
            // this iteration.
            if (!DA.GetData(0, ref G)) return;
            if (!DA.GetData(1, ref C0)) return;
            if (!DA.GetData(2, ref C1)) return;
            if (!DA.GetData(3, ref r0)) return;
            if (!DA.GetData(4, ref r1)) return;
            if (!DA.GetData(5, ref stretch)) return;

            // The morph's last argument means "keep length", the opposite of Stretch, so it is
            // negated: Stretch true passes false and lets objects scale with the curve length
            // ratio.
            var morph = new FlowSpaceMorph(C0, C1, r0, r1, !stretch)
            {
                PreserveStructure = false,
                QuickPreview = false
            };

            // Morphing a duplicate leaves the upstream geometry untouched; the Morph result
            // replaces G and is what gets output.
            G = G.DuplicateGeometry().Morph(morph);
            DA.SetData(0, G);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.FlowMorph_24x24;
            }
        }

        /// <summary>
        /// Gets the Exposure property.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }


        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{C3249DA4-3F8E-4400-833E-E4E984D28657}"); }
        }
    }
}
