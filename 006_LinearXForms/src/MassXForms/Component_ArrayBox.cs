/*
 * Copies one optional geometry item across a three-dimensional grid of translations and outputs
 * the moved copies along with the translations. The grid's step vectors are the box's edges, taken
 * as corner differences. A step is reversed when its count is negative. SolveInstance then walks
 * nested z, y and x loops, so x varies fastest in the output order. The geometry and transform
 * lists stay index-aligned: with no geometry input, a null is stored for each transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using XformComponents.Properties;

namespace MassXForms
{
    public class Component_ArrayBox : GH_Component
    {

        public Component_ArrayBox()
          : base("Box Array", "ArrBox", "Create a box array of geometry.",
                 "Transform", "Array")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            // The default cell is 10 by 5 by 2 on world XY. With the default counts 4, 3 and 2,
            // that gives 24 translations with steps of 10, 5 and 2.
            pManager.AddBoxParameter("Cell", "C", "3D Box array cell", GH_ParamAccess.item, new Box(Plane.WorldXY, new Interval(0, 10), new Interval(0, 5), new Interval(0, 2)));
            pManager.AddIntegerParameter("X Count", "X", "Number of elements in the array x-direction.", GH_ParamAccess.item, 4);
            pManager.AddIntegerParameter("Y Count", "Y", "Number of elements in the array y-direction.", GH_ParamAccess.item, 3);
            pManager.AddIntegerParameter("Z Count", "Z", "Number of elements in the array z-direction.", GH_ParamAccess.item, 2);

            // Only geometry is optional, so the transform list is still produced when nothing is
            // plugged into G.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Arrayed geometry", GH_ParamAccess.list);
            pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            DA.GetData(0, ref geom);

            Box box = Box.Unset;
            if (!DA.GetData(1, ref box)) { return; }
            if (!box.IsValid) { return; }

            int xcount = 0, ycount = 0, zcount = 0;
            if (!DA.GetData(2, ref xcount)) { return; }
            if (!DA.GetData(3, ref ycount)) { return; }
            if (!DA.GetData(4, ref zcount)) { return; }

            // A zero count in any direction means no cell at all, so solving stops with no output;
            // negative counts are handled below as a reversed direction.
            if (xcount == 0 || ycount == 0 || zcount == 0) { return; }
            var xforms = new List<GH_Transform>();
            var geoms = new List<IGH_GeometricGoo>();

            // Box corners 0 to 3 run around the bottom face and 4 to 7 sit above them. So corner
            // 1, corner 3 and corner 4 minus corner 0 are the x, y and z edges; the default cell
            // gives (10,0,0), (0,5,0) and (0,0,2).
            var corners = box.GetCorners();
            var xdir = corners[1] - corners[0];
            var ydir = corners[3] - corners[0];
            var zdir = corners[4] - corners[0];

            // A negative count flips the step and uses its magnitude: an X count of -3 with step
            // (10,0,0) gives offsets 0, -10 and -20.
            if (xcount < 0)
            {
                xdir.Reverse();
                xcount = -xcount;
            }
            if (ycount < 0)
            {
                ydir.Reverse();
                ycount = -ycount;
            }
            if (zcount < 0)
            {
                zdir.Reverse();
                zcount = -zcount;
            }

            for (int k = 0; k < zcount; k++)
            {
                for (int j = 0; j < ycount; j++)
                {
                    for (int i = 0; i < xcount; i++)
                    {
                        // The offset is a whole-number multiple of each step; with the default
                        // cell, k=1, j=2, i=3 gives (30,10,2), and i=j=k=0 is the identity.
                        ITransform xform = new Translation(k * zdir + j * ydir + i * xdir);
                        xforms.Add(new GH_Transform(xform));

                        if (geom != null)
                        {
                            // The input goo is duplicated before transforming so each copy is
                            // independent of the input item, and the value returned by Transform
                            // is the one kept.
                            var new_geom = geom.DuplicateGeometry();
                            new_geom = new_geom.Transform(xform.ToMatrix());
                            geoms.Add(new_geom);
                        }
                        else
                        {
                            // A null placeholder keeps the geometry list the same length as the
                            // transform list.
                            geoms.Add(null);
                        }
                    }
                }
            }

            DA.SetDataList(0, geoms);
            DA.SetDataList(1, xforms);
        }

        public override GH_Exposure Exposure
        {
            // Both flags are combined, so the component is listed in the primary group with the
            // obscure flag set as well.
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{9F6F954C-BA7B-4428-BF1E-1768CDFF666C}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.BoxArray_24x24; }
        }
    }

}
