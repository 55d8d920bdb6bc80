/*
 * Casts a mesh's shadow onto a plane as polylines. It first takes the mesh outlines as seen along
 * the light direction, on a plane through the receiving plane's origin whose normal is the light.
 * It then slides each outline vertex along the light until it meets the receiving plane.
 */
using System;
using System.Drawing;

using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents {
  public class Component_MeshShadow : GH_Component {
    public Component_MeshShadow() : base("Mesh Shadow", "MShadow", "Compute the shadow outline for a mesh object", "Mesh", "Util") { }

    protected override System.Drawing.Bitmap Icon {
      get { return Resources.MeshShadow_24x24; }
    }

    public override Guid ComponentGuid {
      get { return new Guid("{C3DCE3E8-C9CC-413c-A93F-732434282FDD}"); }
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddMeshParameter("Mesh", "M", "Mesh for shadow casting", GH_ParamAccess.item);
      pManager.AddVectorParameter("Light", "L", "Direction of light rays", GH_ParamAccess.item, -Vector3d.ZAxis);
      pManager.AddPlaneParameter("Plane", "P", "Plane that receives the shadows", GH_ParamAccess.item, Plane.WorldXY);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.AddCurveParameter("Outlines", "O", "Shadow contours", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      Mesh mesh = null;
      Vector3d light = Vector3d.Unset;
      Plane plane = Plane.Unset;

      // The result of fetching the mesh is not checked here; a missing mesh stays null and the
      // check below ends solving.
      DA.GetData(0, ref mesh);
      if (!DA.GetData(1, ref light)) return;
      if (!DA.GetData(2, ref plane)) return;
      if (!light.IsValid || !plane.IsValid || mesh == null) return;

      // Example: with light (0,0,-1) and plane WorldXY, the outline plane sits at the origin with
      // normal -Z, and the outline vertices are then moved along -Z onto WorldXY.
      Plane shadowPlane = new Plane(plane.Origin, light);
      Polyline[] shadows = mesh.GetOutlines(shadowPlane);

      if (shadows == null || shadows.Length == 0) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Shadows were not cast onto the plane");
        return;
      }

      // Project shadow lines onto the plane
      for (int i = 0; i < shadows.Length; i++) {
        // Polyline is a reference type, so writing shadow[j] changes the polyline stored in
        // shadows, which is what gets output.
        Polyline shadow = shadows[i];
        for (int j = 0; j < shadow.Count; j++) {
          Line ray = new Line(shadow[j], light);
          double t = 0.0;
          // When the light is parallel to the receiving plane the intersection fails, and the
          // vertex keeps its outline position.
          if (Intersection.LinePlane(ray, plane, out t)) {
            shadow[j] = ray.PointAt(t);
          }
        }
      }

      DA.SetDataList(0, shadows);
    }
  }
}
