/*
 * Moves a plane along its own z-axis by a given distance and keeps its orientation. The defaults
 * are world XY and 1.0, and a NaN or unset offset stops the solve with no output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneOffset : GH_Component
    {
        public Component_PlaneOffset() : base("Plane Offset", "Pl Offset", "Offset a plane.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base Plane", "P", "Base plane for offset", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Offset", "O", "Offset distance (along base plane z-axis", GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Offset plane", GH_ParamAccess.item);
        }
      
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var bp = Plane.Unset;var o = double.NaN;
            if (!DA.GetData(0, ref bp)) return;
            if (!DA.GetData(1, ref o)) return;
            if (!bp.IsValid) return;
            // IsValidDouble rejects NaN and RhinoMath's unset value, both of which would otherwise
            // poison the origin.
            if (!RhinoMath.IsValidDouble(o)) return;

            // Plane is a struct, so only this local copy moves. ZAxis is unit length, so the
            // offset is in model units; for example, world XY with o=−2 moves the origin to
            // (0,0,−2).
            bp.Origin += bp.ZAxis * o;

            DA.SetData(0, bp);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.PlaneOffset_24x24;
        public override Guid ComponentGuid => new Guid("{3A0C7BDA-3D22-4588-8BAB-03F57A52A6EA}");
    }
}
