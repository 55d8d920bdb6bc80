using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;
using Rhino.Collections;

namespace SurfaceComponents.MeshComponents {
    /// <summary>
    /// Builds a quad mesh on a grid of surface parameters, U by V quads, optionally keeping only
    /// the parts inside the trims.
    /// </summary>
    public class Component_MeshSurfaceUV
      : GH_Component {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_MeshSurfaceUV()
          : base("Mesh Surface", "Mesh UV",
              "Create a Surface UV mesh",
              "Mesh", "Util") {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
          pManager.AddSurfaceParameter("Surface", "S", "Surface geometry", GH_ParamAccess.item);
          pManager.AddIntegerParameter("U Count", "U", "Number of quads in U direction", GH_ParamAccess.item, 5);
          pManager.AddIntegerParameter("V Count", "V", "Number of quads in V direction", GH_ParamAccess.item, 5);
          pManager.AddBooleanParameter("Overhang", "H", "Allow faces to overhang trims", GH_ParamAccess.item, true);
          pManager.AddBooleanParameter("Equalize", "Q", "Equalize span length", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
          pManager.AddMeshParameter("Mesh", "M", "UV Mesh", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA) {
          GH_Surface pa_Surface = null;
          int pa_U = 0, pa_V = 0;
          bool pa_Overhang = false, pa_Equalize = false;
          if (!DA.GetData(0, ref pa_Surface)) return;
          if (!DA.GetData(1, ref pa_U)) return;
          if (!DA.GetData(2, ref pa_V)) return;
          if (!DA.GetData(3, ref pa_Overhang)) return;
          if (!DA.GetData(4, ref pa_Equalize)) return;
          if (!pa_Surface.IsValid) return;

          // Counts below 1 would leave no quads and divide by zero when parameters are spread over
          // the grid.
          if (pa_U < 1) return;
          if (pa_V < 1) return;

          // Create points cloud and mesh
          List<Point3d> pts = new List<Point3d>();
          List<Vector3d> nor = new List<Vector3d>();
          List<bool> inc = new List<bool>();

          // Both grid builders fill the three lists in parallel, one entry per grid point, with V
          // varying fastest.
          if (pa_Equalize) {
            if (!UVGridEqualized(pa_Surface, pa_U, pa_V, pts, nor, inc)) {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Equalized grid could not be built");
              return;
            }
          } else UVGrid(pa_Surface, pa_U, pa_V, pts, nor, inc);


          Mesh mesh = new Mesh();
          for (int i = 0; i <= pts.Count - 1; i++) {
            mesh.Vertices.Add(pts[i]);
            mesh.Normals.Add(nor[i]);
          }

          for (int i = 0; i <= pa_U - 1; i++)
            for (int j = 0; j <= pa_V - 1; j++) {
              // Points are stored in rows of V+1; with V=5 the quad at i=1,j=2 uses points 8, 14,
              // 15 and 9.
              int pt0 = i * (pa_V + 1) + j;
              int pt1 = pt0 + (pa_V + 1);
              int pt2 = pt1 + 1;
              int pt3 = pt0 + 1;

              // With overhang one inside corner is enough to keep a quad; without it, all four
              // corners must lie inside the trimmed face.
              if (pa_Overhang) {
                if (inc[pt0] || inc[pt1] || inc[pt2] || inc[pt3]) {
                  mesh.Faces.AddFace(pt0, pt1, pt2, pt3);
                }
              } else {
                if (inc[pt0] && inc[pt1] && inc[pt2] && inc[pt3]) {
                  mesh.Faces.AddFace(pt0, pt1, pt2, pt3);
                }
              }
            }

          // Remove hanging points
          mesh.Vertices.CullUnused();

          // Output mesh
          DA.SetData(0, mesh);
        }

        protected void UVGrid(GH_Surface srf, int Nu, int Nv, List<Point3d> pts, List<Vector3d> nor, List<bool> inc) {
          Rhino.Geometry.BrepFace srffc = srf.Face;
          // A plain untrimmed surface needs no trim test, so every grid point counts as inside.
          bool polysrf = !srf.Value.IsSurface;
          for (int i = 0; i <= Nu; i++) {
            // Grid fractions go from 0 to 1 inclusive, giving Nu+1 by Nv+1 points across the full
            // domain.
            double u = srffc.Domain(0).ParameterAt(i / (double)Nu);
            for (int j = 0; j <= Nv; j++) {
              double v = srffc.Domain(1).ParameterAt(j / (double)Nv);
              pts.Add(srffc.PointAt(u, v));
              nor.Add(srffc.NormalAt(u, v));
              if (polysrf) {
                inc.Add(srf.IsPointOnFace(u, v));
              } else
                inc.Add(true);
            }
          }
        }

        /// <summary>
        /// Spaces grid points by arc length instead of by parameter, so spans come out more even on
        /// unevenly parametrised surfaces.
        /// </summary>
        protected bool UVGridEqualized(GH_Surface srf, int Nu, int Nv, List<Point3d> pts, List<Vector3d> nor, List<bool> inc) {
          Rhino.Geometry.BrepFace srffc = srf.Face;
          bool polysrf = !srf.Value.IsSurface;

          // Generate U Isovs
          List<Curve> u = GenerateUIsoSeries(srffc, 2);

          // Fit set of points
          for (int i = 0; i <= Nu; i++) {
            Curve c = FitEqualizedIsoCurve(srffc, u, i / (double)Nu);
            // Any failure returns early and leaves the lists partly filled.
            if (object.ReferenceEquals(c, null)) return false;
            for (int j = 0; j <= Nv; j++) {
              double t = 0;
              if (!c.NormalizedLengthParameter(j / (double)Nv, out t)) return false;

              Point3d p = c.PointAt(t);

              double us = 0, us2 = 0;
              // The curve point is projected back onto the face so the stored point and normal
              // come from the surface itself.
              if (!srffc.ClosestPoint(p, out us, out us2)) return false;

              pts.Add(srffc.PointAt(us, us2));
              nor.Add(srffc.NormalAt(us, us2));
              if (polysrf) {
                inc.Add(srf.IsPointOnFace(us, us2));
              } else
                inc.Add(true);
            }
          }
          return true;
        }

        /// <summary>
        /// Samples isocurves at evenly spaced V values, N per span; with 3 spans and N=2 that makes
        /// 7 curves.
        /// </summary>
        protected List<Curve> GenerateUIsoSeries(Surface srf, double N) {
          double srt = srf.Domain(1).Min;
          double end = srf.Domain(1).Max;
          int subu = Convert.ToInt32(N * srf.SpanCount(1));
          List<Curve> c = new List<Curve>();

          for (int i = 0; i <= subu; i++) {
            double isov = srt + (i / (double)subu) * (end - srt);
            c.Add(srf.IsoCurve(0, isov));
          }

          return c;
        }

        /// <summary>
        /// Takes the point at the same length fraction along each isocurve and fits one curve
        /// through them on the surface.
        /// </summary>
        protected Curve FitEqualizedIsoCurve(Surface srf, List<Curve> c_set, double dydx) {
          RhinoList<Point2d> pts = new RhinoList<Point2d>();
          for (int i = 0; i <= c_set.Count - 1; i++) {
            // Find location on curve i closest to dydx
            Point2d pt = PointAtRatio(srf, c_set[i], dydx);
            pts.Add(pt);
          }

          // Fit set of points
          return srf.InterpolatedCurveOnSurfaceUV(pts, 0.01);
        }

        protected Point2d PointAtRatio(Surface srf, Curve c, double dydx) {
          double crv_len = 0;
          // On failure the origin of the parameter space is returned and takes part in the fit.
          if (!c.NormalizedLengthParameter(dydx, out crv_len)) return new Point2d();

          double u = 0, v = 0;
          if (!srf.ClosestPoint(c.PointAt(crv_len), out u, out v)) return new Point2d();
          return new Point2d(u, v);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary), 
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure {
          get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid {
          get { return new Guid("{58CF422F-19F7-42f7-9619-FC198C51C657}"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon {
          get { return Resources.MeshSurfaceUV_24x24; }
        }
    }
}
