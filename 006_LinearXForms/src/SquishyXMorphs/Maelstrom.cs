using System;
using XformComponents.Properties;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace SquishyXMorphs
{
    /// <summary>
    /// Grasshopper component wrapping MaelstromSpaceMorph: each input item yields one spirally
    /// morphed copy of the geometry.
    /// </summary>
    public class Maelstrom : MorphComponent
    {
        private bool _useDegrees = false;

        /// <summary>
        /// Initializes a new instance of the Maelstrom class.
        /// </summary>
        public Maelstrom()
          : base("Maelstrom", "Maelstrom",
              "Spirally deforms objects as if they were caught in a whirlpool")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            PM.AddPlaneParameter("Plane", "P", "Spiral base plane.", GH_ParamAccess.item, Plane.WorldXY);
            PM.AddNumberParameter("First", "R0", "First radius", GH_ParamAccess.item, 0.1);
            PM.AddNumberParameter("Second", "R1", "Second radius", GH_ParamAccess.item, 10.0);
            PM.AddAngleParameter("Angle", "A", "Coil angle in radians", GH_ParamAccess.item, (1.0 / 2.0) * Math.PI);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager PM)
        {
            PM.AddGeometryParameter("Geometry", "G", "Morphed geometry", GH_ParamAccess.item);
        }

        /// <summary>
        /// Reads the degrees toggle once per solve, before any SolveInstance call, so every
        /// iteration converts the angle the same way.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // Input 4 is the angle parameter; the type check keeps a replaced or non-number
            // parameter from throwing, leaving the previous flag value.
            if (Params.Input[4] is Param_Number p)
            {
                _useDegrees = p.UseDegrees;
            }
        }


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo G = null; Plane P = Plane.WorldXY;
            double R0 = 1.0, R1 = 1.0, A = 0.0;
            // Any missing input ends this iteration with no output rather than using the local
            // defaults.
            if (!DA.GetData(0, ref G)) { return; }
            if (!DA.GetData(1, ref P)) { return; }
            if (!DA.GetData(2, ref R0)) { return; }
            if (!DA.GetData(3, ref R1)) { return; }
            if (!DA.GetData(4, ref A)) { return; }

            // The morph expects radians; with degrees on, an input of 90 becomes about 1.5708.
            if (_useDegrees) { A = RhinoMath.ToRadians(A); }

            var morph = new MaelstromSpaceMorph(P, R0, R1, A)
            {
                PreserveStructure = false,
                QuickPreview = false
            };

            // The morph is applied to a duplicate so the incoming goo, which may be shared with
            // upstream components, is never modified in place.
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
                return Resources.Mealstrom_24x24;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{134A849B-0FF4-4F36-BDD5-95E3996BAE8B}"); }
        }
    }
}
