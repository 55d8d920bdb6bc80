/*
 * Turns a polyline boundary into a brep made of flat pieces. SolveInstance requires a polyline,
 * closes it when needed and simplifies it within 1e-8. FragmentPatch then triangulates the
 * polyline, builds one planar brep per face, joins the pieces and merges coplanar faces.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_FragmentPatch : GH_Component
    {
        public Component_FragmentPatch()
          : base("Fragment Patch", "FPatch",
              "Create a fragmented patch from a polyline boundary",
              "Surface", "Freeform")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
          pManager.AddCurveParameter("Boundary","B","Fragment polyline boundary",GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
          pManager.AddBrepParameter("Patch","P","Fragmented patch",GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
          Curve C=null;
          Polyline P=null;

          if(!DA.GetData(0,ref C)) return;
          if(!(C.TryGetPolyline(out P)))
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error,"Boundary must be a polyline"); return; }

          if(!P.IsClosed)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Boundary should be closed");
            // Appending the first vertex closes the loop, so the triangulation below always
            // receives a closed polyline.
            P.Add(P.First);
          }

          P.ReduceSegments(0.00000001);

          Brep resultPatch=FragmentPatch(P);

          // A null patch still reaches SetData, so the output is left empty after the error.
          if(resultPatch==null)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,"Fragment patch could not be created");

          DA.SetData(0,resultPatch);
        }

        
        public static Brep FragmentPatch(Polyline B)
        {
            // The faces index into B's vertices, so B must not change between triangulation and
            // the corner lookups below.
            MeshFace[] triangles=B.TriangulateClosedPolyline();

            List<Brep> fragments=new List<Brep>();
            
            foreach(MeshFace face in triangles)
            {
              Brep fragment=null;

              // Triangles use corners A to C, and quads also use D; a face that cannot be built is
              // skipped.
              if(face.IsTriangle)
                fragment=Brep.CreateFromCornerPoints(B[face.A],B[face.B],B[face.C],0.000000000001);
              else
                fragment=Brep.CreateFromCornerPoints(B[face.A],B[face.B],B[face.C],B[face.D],0.000000000001);

              if(fragment!=null)
                fragments.Add(fragment);
            }

            // The pieces are joined at 1e-10, and only the first joined brep is kept.
            Brep[] breps=Brep.JoinBreps(fragments,0.0000000001);

            if(breps==null) return null;
            if(breps.Length==0) return null;

            Brep result=breps[0];
            // Merging coplanar faces lets the triangles of a flat boundary collapse back into
            // fewer faces.
            result.MergeCoplanarFaces(0.00000001);

            return result;
        }

        protected override System.Drawing.Bitmap Icon { get { return Resources.FragmentPatch_24x24; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{CB56B26C-2595-4D03-BDB2-EB2E6AEBA82D}"); } }
    }
}
