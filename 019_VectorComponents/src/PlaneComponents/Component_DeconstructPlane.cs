/*
 * Splits one plane into its origin and its three axis vectors, one output each in that order. The
 * input defaults to world XY, so with nothing connected the outputs are the world origin and the
 * unit X, Y and Z vectors. A missing or invalid plane leaves all four outputs empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_DeconstructPlane : GH_Component
    {
        public Component_DeconstructPlane() : base("Deconstruct Plane", "DePlane", "Deconstruct a plane into its component parts.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane to deconstruct", GH_ParamAccess.item, Plane.WorldXY);
        }
      
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin point", GH_ParamAccess.item);
            pManager.AddVectorParameter("X-Axis", "X", "X-Axis vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Y-Axis", "Y", "Y-Axis vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Z-Axis", "Z", "Z-Axis vector", GH_ParamAccess.item);
        }
      
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pl = Plane.Unset;if (!DA.GetData(0, ref pl)) return;if (!pl.IsValid) return;
            DA.SetData(0, pl.Origin);
            DA.SetData(1, pl.XAxis);
            DA.SetData(2, pl.YAxis);
            // ZAxis is output as the plane stores it and is not recomputed here from X and Y.
            DA.SetData(3, pl.ZAxis);
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => Resources.PlaneComponents_24x24;
        public override Guid ComponentGuid => new Guid("{3CD2949B-4EA8-4ffb-A70C-5C380F9F46EA}");
    }
}
