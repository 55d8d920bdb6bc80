/*
 * Grasshopper component that stretches one geometry item along a finite axis. It builds a stretch
 * space morph from the axis end points and a new axis length, then applies it to a duplicate of
 * the input.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;

namespace SquishyXMorphs
{
    /// <summary>
    /// Stretch morph space transform
    /// </summary>
    public class Stretch : MorphComponent
    {
        public Stretch()
            : base("Stretch", "Stretch", "Deforms objects by stretching them along a finite axis.")
        { }

        protected override void RegisterInputParams(GH_InputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            // The default axis runs from the origin to (10,10,0) and is about 14.14 long, so the
            // default length of 20 stretches by a factor of about 1.41.
            PM.AddLineParameter("Axis", "X", "Stretch axis", GH_ParamAccess.item, new Line(0.0, 0.0, 0.0, 10.0, 10.0, 0.0));
            PM.AddNumberParameter("Length", "L", "Length of new stretch axis.", GH_ParamAccess.item, 20.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            var axis = Line.Unset;
            var length = Double.NaN;
            if (!DA.GetData(0, ref geom)) return;
            if (!DA.GetData(1, ref axis)) return;
            if (!DA.GetData(2, ref length)) return;

            // Only the axis end points and the target length reach the morph. The Line itself is
            // not passed.
            var stretch = new StretchSpaceMorph(axis.From, axis.To, length);
            stretch.PreserveStructure = false;
            stretch.QuickPreview = false;

            geom = geom.DuplicateGeometry().Morph(stretch);
            DA.SetData(0, geom);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return XformComponents.Properties.Resources.StretchMorph_24x24; }
        }

        /// <summary>
        /// Overrides the base exposure, dropping the obscure flag, so this component shows in the
        /// secondary section without it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        public override Guid ComponentGuid
        {
            get { return new Guid("{2A27F87C-61C5-47C2-A0B7-7863F31A3594}"); }
        }
    }
}
