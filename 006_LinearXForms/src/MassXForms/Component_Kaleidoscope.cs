/*
 * Produces Segments copies arranged around the plane's z-axis like a kaleidoscope. Each copy is
 * rotated by an equal step, and every odd-indexed one is also mirrored. The mirror plane passes
 * through the rotated reference point and the z-axis, so neighbouring copies alternate between
 * plain and reflected. Missing geometry is replaced by a point, so the transforms can still be
 * built. Outputs are index-aligned lists of transformed copies and their transforms.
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
    public class Component_Kaleidoscope : GH_Component
    {
        public Component_Kaleidoscope()
          : base("Kaleidoscope", "KScope", "Apply a kaleidoscope transformation to an object.",
                "Transform", "Array")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Kaleidoscope plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddIntegerParameter("Segments", "S", "Kaleidoscope segments.", GH_ParamAccess.item, 10);
            
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Mirrored geometry", GH_ParamAccess.list);
            pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geom = null;
            DA.GetData(0, ref geom);

            Plane plane = Plane.Unset;
            if (!DA.GetData(1, ref plane)) { return; }
            if (!plane.IsValid) { return; }

            int segment = 0;
            if (!DA.GetData(2, ref segment)) { return; }
            // Zero or negative segment counts raise an error instead of giving empty lists, since
            // the step angle divides by the count.
            if (segment <= 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Segment count must be larger than zero"); return; }

            var xforms = new List<GH_Transform>(segment);
            var geoms = new List<IGH_GeometricGoo>(segment);

            // Without input geometry, a point 10 units along the plane's x-axis is used, so the
            // outputs still show the pattern.
            if (geom == null) geom = new GH_Point(plane.PointAt(10, 0, 0));
            // A single segment needs no rotation or mirror: the identity is output and the
            // geometry itself is returned without duplication.
            if (segment == 1)
            {
                xforms.Add(new GH_Transform(new Identity()));
                geoms.Add(geom);

                DA.SetDataList(0, geoms);
                DA.SetDataList(1, xforms);
                return;
            }

            // The full turn is split evenly: 6 segments give steps of π/3.
            double angle = 2.0 * Math.PI / segment;
            // The reference point is the geometry's bounding-box centre projected onto the plane;
            // mirror planes are built through its rotated positions.
            Point3d pt = geom.Boundingbox.Center;
            pt = plane.ClosestPoint(pt);

            for (int i = 0; i < segment; i++)
            {
                Transform rot = Transform.Rotation(i * angle, plane.ZAxis, plane.Origin);
                Transform mir = Transform.Identity;

                // Only odd indices get a mirror; even indices stay pure rotations, so reflected
                // and unreflected copies alternate.
                if (i % 2 == 1)
                {
                    var p = pt;
                    p.Transform(rot);
                    // The mirror plane is spanned by the direction to the rotated reference point
                    // and the plane normal. So it passes through the origin and that point,
                    // reflecting the rotated copy across the line to its own centre.
                    var axis = p - plane.Origin;
                    var mirror_plane = new Plane(plane.Origin, axis, plane.ZAxis);
                    mir = Transform.Mirror(mirror_plane);
                }

                // In Rhino, the right-hand factor is applied first, so the copy is rotated and
                // then mirrored.
                var x = mir * rot;

                xforms.Add(new GH_Transform(x));
                var new_geom = geom.DuplicateGeometry();
                // Each segment transforms its own duplicate, so the copies and the input stay
                // separate objects.
                new_geom = new_geom.Transform(x);
                geoms.Add(new_geom);
            }

            DA.SetDataList(0, geoms);
            DA.SetDataList(1, xforms);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{B90EAA92-6E38-4054-A915-AFCF486224B3}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Kaleidoscope_24x24; }
        }
    }

}
