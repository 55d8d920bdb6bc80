/*
 * Builds a UV mesh sphere centred on the base plane's origin, with its equator lying in that
 * plane. The radius is made positive and held above a fixed minimum. The face counts around the
 * sphere and from pole to pole are checked before Mesh.CreateFromSphere builds the mesh.
 */
using System;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshSphere : GH_Component, IGH_InitCodeAware
  {
    public Component_MeshSphere() : base("Mesh Sphere", "MSphere", "Create a mesh sphere.", "Mesh", "Primitive") { }

    public void SetInitCode(string code)
    {
      // Init code fills both face counts, U at index 2 and V at index 3.
      AssignInitCodeToInputParameter(2, code);
      AssignInitCodeToInputParameter(3, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Radius", "R", "Radius of mesh sphere", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("U Count", "U", "Number of faces around sphere", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("V Count", "V", "Number of faces from pole to pole", GH_ParamAccess.item, 20);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh sphere", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      Plane iBase = Plane.Unset;
      double iRadius = double.NaN;
      int iU = 0, iV = 0;

      if (!iData.GetData(0, ref iBase)) return;
      if (!iData.GetData(1, ref iRadius)) return;
      if (!iData.GetData(2, ref iU)) return;
      if (!iData.GetData(3, ref iV)) return;

      if (!iBase.IsValid) return;
      if (!RhinoMath.IsValidDouble(iRadius)) return;

      // A negative radius is used by its absolute value, and zero is raised to a tiny positive
      // value, so the sphere never gets a zero radius.
      iRadius = Math.Abs(iRadius);
      iRadius = Math.Max(iRadius, 1.401298464324817e-42);

      // At least 3 faces are needed around the sphere and 2 from pole to pole, and fewer stops
      // solving with an error.
      if (iU < 3)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the u-direction.");
        return;
      }

      if (iV < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the v-direction.");
        return;
      }

      var iSphere = new Sphere(iBase.Origin, iRadius);
      // The constructor only sets centre and radius. Setting the equatorial plane to the base
      // plane then aligns the poles with the base plane's normal.
      iSphere.EquitorialPlane = iBase;
      // Mesh.CreateFromSphere takes the count around the sphere (U) first, then pole to pole (V).
      iData.SetData(0, Mesh.CreateFromSphere(iSphere, iU, iV));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{0A391EAC-5048-443c-9C1B-F592299B6DD6}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.MeshSphere_24x24; }
    }
  }
}
