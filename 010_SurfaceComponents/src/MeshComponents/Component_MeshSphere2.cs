/*
 * Builds a sphere from six square grids, like a cube whose faces are pushed out onto a sphere. One
 * grid is made on top of a sphere at the world origin, and its vertices are snapped to the sphere
 * with outward normals. That grid is then appended six times while being rotated to each cube
 * side. The joined mesh is finally moved from world XY onto the base plane.
 */
using System;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshSphere2 : GH_Component, IGH_InitCodeAware
  {
    public Component_MeshSphere2() : base("Mesh Sphere Ex", "MSphereEx", "Create a mesh sphere from square patches.", "Mesh", "Primitive") { }

    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(2, code);
      AssignInitCodeToInputParameter(3, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Radius", "R", "Radius of mesh sphere", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("Count", "C", "Number of faces along each patch edge", GH_ParamAccess.item, 5);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh sphere", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane iPlane = Plane.Unset;
      double iRadius = double.NaN;
      int iCount = 0;

      if (!DA.GetData(0, ref iPlane)) return;
      if (!DA.GetData(1, ref iRadius)) return;
      if (!DA.GetData(2, ref iCount)) return;

      if (!iPlane.IsValid) return;
      if (!RhinoMath.IsValidDouble(iRadius)) return;

      iRadius = Math.Abs(iRadius);
      iRadius = Math.Max(iRadius, 1.401298464324817e-42);

      // A count below 1 only warns and becomes 1, so each patch has at least one face.
      if (iCount < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "At least one face is required.");
        iCount = 1;
      }

      var iSphere = new Sphere(Plane.WorldXY, iRadius);
      var iOrigin = Plane.WorldXY;
      // The grid lies on the plane z = radius and spans -radius..radius in x and y, which is the
      // top face of the cube around the sphere.
      iOrigin.OriginZ = iRadius;

      Mesh tmp = Mesh.CreateFromPlane(iOrigin, new Interval(-iRadius, iRadius), new Interval(-iRadius, iRadius), iCount, iCount);
      tmp.Normals.Clear();

      for (int i = 0; i <= tmp.Vertices.Count - 1; i++)
      {
        Point3d pt = tmp.Vertices[i];
        // Each grid vertex moves to the closest sphere point, along the line from the centre.
        // Because the sphere sits at the world origin, that point as a vector gives the outward
        // normal once unitized. For example, corner (r, r, r) maps to (r/√3, r/√3, r/√3).
        pt = iSphere.ClosestPoint(pt);
        Vector3d nr = new Vector3d(pt.X, pt.Y, pt.Z);
        nr.Unitize();
        tmp.Vertices.SetVertex(i, pt);
        tmp.Normals.SetNormal(i, nr);
      }

      Mesh iMesh = new Mesh();

      // Trace the patch centre (0,0,r). It is appended at +Z, and each 90° turn about Y then sends
      // it to (r,0,0), (0,0,-r) and (-r,0,0). A 90° turn about Z moves that to (0,-r,0), and a
      // 180° turn to (0,r,0). Rotations accumulate on tmp, so their order decides which sides are
      // covered.
      iMesh.Append(tmp);
      tmp.Rotate(Math.PI / 2, Vector3d.YAxis, Point3d.Origin);
      iMesh.Append(tmp);
      tmp.Rotate(Math.PI / 2, Vector3d.YAxis, Point3d.Origin);
      iMesh.Append(tmp);
      tmp.Rotate(Math.PI / 2, Vector3d.YAxis, Point3d.Origin);
      iMesh.Append(tmp);
      tmp.Rotate(Math.PI / 2, Vector3d.ZAxis, Point3d.Origin);
      iMesh.Append(tmp);
      tmp.Rotate(Math.PI, Vector3d.ZAxis, Point3d.Origin);
      iMesh.Append(tmp);

      // Maps world XY onto the base plane, moving the sphere centre to the base origin and
      // aligning its axes with the base axes.
      var xf = Transform.PlaneToPlane(Plane.WorldXY, iPlane);
      iMesh.Transform(xf);

      DA.SetData(0, iMesh);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{76F85EE4-5A88-4511-8BA7-30DF07E50533}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.MeshSphereEx_24x24; }
    }
  }
}
