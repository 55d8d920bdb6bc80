/*
 * Copies one optional geometry item across a two-dimensional grid whose step vectors are the
 * rectangle's two edges from its first corner, and outputs the copies and the translations. A
 * negative count reverses that direction's step. The outer loop runs over rows in y and the inner
 * over columns in x, so the output is ordered row by row. The lists stay index-aligned, with a
 * null per transform when no geometry is given.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using XformComponents.Properties;

namespace MassXForms
{
    public class Component_ArrayRectangular : GH_Component
    {
        public Component_ArrayRectangular()
          : base("Rectangular Array", "ArrRec", "Create a rectangular array of geometry.",
                 "Transform", "Array")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            // The default cell is 10 by 5 on world XY; with the default counts 6 and 3, that gives
            // 18 translations.
            pManager.AddRectangleParameter("Cell", "C", "Rectangular array cell", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY, 10.0, 5.0));
            pManager.AddIntegerParameter("X Count", "X", "Number of elements in the array x-direction.", GH_ParamAccess.item, 6);
            pManager.AddIntegerParameter("Y Count", "Y", "Number of elements in the array y-direction.", GH_ParamAccess.item, 3);
            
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

            Rectangle3d rect = Rectangle3d.Unset;
            if (!DA.GetData(1, ref rect)) { return; }
            // An invalid rectangle stops solving without output.
            if (!rect.IsValid) { return; }

            int xcount = 0;
            if (!DA.GetData(2, ref xcount)) { return; }

            int ycount = 0;
            if (!DA.GetData(3, ref ycount)) { return; }

            // Zero columns or rows means an empty grid, so nothing is output; negative counts are
            // valid and reverse direction below.
            if (xcount == 0 || ycount == 0) { return; }
            var xforms = new List<GH_Transform>();
            var geoms = new List<IGH_GeometricGoo>();

            // Rectangle corners run around the rectangle from corner 0, so corner 1 minus corner 0
            // is the x edge and corner 3 minus corner 0 is the y edge; the default gives (10,0,0)
            // and (0,5,0).
            var xdir = rect.Corner(1) - rect.Corner(0);
            var ydir = rect.Corner(3) - rect.Corner(0);

            // An X count of -2 with step (10,0,0) becomes offsets 0 and -10.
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

            for (int j = 0; j < ycount; j++)
            {
                for (int i = 0; i < xcount; i++)
                {
                    // With the default cell, row j=2 and column i=3 give the offset (30,10,0).
                    ITransform xform = new Translation(j * ydir + i * xdir);
                    xforms.Add(new GH_Transform(xform));

                    if (geom != null)
                    {
                        // A fresh duplicate per cell keeps every copy separate from the input
                        // item.
                        var new_geom = geom.DuplicateGeometry();
                        new_geom = new_geom.Transform(xform.ToMatrix());
                        geoms.Add(new_geom);
                    }
                    else
                    {
                        // The null placeholder keeps the geometry and transform lists the same
                        // length.
                        geoms.Add(null);
                    }
                }
            }

            DA.SetDataList(0, geoms);
            DA.SetDataList(1, xforms);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{E521F7C8-92F4-481C-888B-EEA109E3D6E9}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.RectangularArray_24x24; }
        }
    }

}
