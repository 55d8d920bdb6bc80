/*
 * Grasshopper component that wraps one geometry item onto a surface with a splop space morph. The
 * angle input can be entered in degrees or radians. BeforeSolveInstance reads the degree setting,
 * and each SolveInstance call converts the angle before it builds the morph.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;

namespace SquishyXMorphs
{
    /// <summary>
    /// Splops objects onto a surface
    /// </summary>
    public class Splop : MorphComponent
    {
        public Splop()
            : base("Splop", "Splop", "Wraps geometry onto a surface.")
        { }

        protected override void RegisterInputParams(GH_InputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Geometry to deform", GH_ParamAccess.item);
            // Defaults to the world XY plane, so an unconnected plane input still lets the
            // component solve.
            PM.AddPlaneParameter("Plane", "P", "Source plane of deformation", GH_ParamAccess.item, Plane.WorldXY);
            PM.AddSurfaceParameter("Surface", "S", "Surface to wrap geometry onto", GH_ParamAccess.item);
            PM.AddPointParameter("Parameter", "uv", "U,V parameter on surface used for orienting", GH_ParamAccess.item);
            PM.AddAngleParameter("Angle", "A", "Rotation angle in radians", GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
        }

        /// <summary>
        /// Cached once per solution by BeforeSolveInstance. If input 4 is not a Param_Number, the
        /// value from earlier solutions is kept.
        /// </summary>
        private Boolean _useDegrees = false;

        protected override void BeforeSolveInstance()
        {
            var param = Params.Input[4] as Param_Number;
            if (param != null)
                _useDegrees = param.UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;

            var plane = Plane.WorldXY;
            Surface srf = null;
            var param = Point3d.Unset;
            var angle = 0.0;
            // If any input yields no data, the method returns early and no output is set for that
            // iteration.
            if (!DA.GetData(0, ref geom)) return;
            if (!DA.GetData(1, ref plane)) return;
            if (!DA.GetData(2, ref srf)) return;
            if (!DA.GetData(3, ref param)) return;
            if (!DA.GetData(4, ref angle)) return;

            // For example, 90 entered with degrees on becomes about 1.5708 radians.
            if (_useDegrees)
                angle = RhinoMath.ToRadians(angle);

            // The 1.0 is passed as the morph's scale argument, so the wrapped geometry is not
            // scaled up or down.
            var splop = new SplopSpaceMorph(plane, srf, new Point2d(param), 1.0, angle);
            splop.PreserveStructure = false;
            splop.QuickPreview = false;

            // The morph is applied to a duplicate rather than to the incoming item.
            geom = geom.DuplicateGeometry().Morph(splop);
            DA.SetData(0, geom);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return XformComponents.Properties.Resources.SplopMorph_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{FF4E6CCD-47BA-4C8C-8287-2A1F2CB1FA5E}"); }
        }
    }
}
