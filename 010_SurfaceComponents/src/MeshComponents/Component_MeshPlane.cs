/*
 * Holds two components that build a rectangular planar mesh grid and report the rectangle's area.
 * The obsolete one takes a base plane and two domains, and the current one takes a single
 * rectangle. Both hand a plane, two intervals and two face counts to Mesh.CreateFromPlane. They
 * differ on counts below 1: the obsolete one stops with an error, while the current one reports an
 * error, clamps the count to 1 and still builds the mesh.
 */
using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Hidden exposure keeps this type off the toolbar. Its GUID differs from the current Mesh Plane,
  /// so the two are separate component types that share names.
  /// </summary>
  [Obsolete]
  public class Component_MeshPlane_OBSOLETE : GH_Component, IGH_InitCodeAware
  {
    public Component_MeshPlane_OBSOLETE() : base("Mesh Plane", "MPlane", "Create a mesh plane.", "Mesh", "Primitive") { }

    public void SetInitCode(string code)
    {
      // Init code goes only to the two count inputs at indices 3 and 4, so one typed value sets
      // both face counts.
      AssignInitCodeToInputParameter(3, code);
      AssignInitCodeToInputParameter(4, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddIntervalParameter("Width", "W", "Domain of width", GH_ParamAccess.item, new Interval(-10, 10));
      pManager.AddIntervalParameter("Height", "H", "Domain of height", GH_ParamAccess.item, new Interval(-10, 10));
      pManager.AddIntegerParameter("Width count", "Cw", "Number of faces along {x} direction", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("Height count", "Ch", "Number of faces along {y} direction", GH_ParamAccess.item, 10);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Area", "A", "Area of mesh plane", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane baseplane = Plane.Unset;
      Interval wdomain = Interval.Unset, hdomain = Interval.Unset;
      int x = 0, y = 0;

      if (!DA.GetData(0, ref baseplane)) return;
      if (!DA.GetData(1, ref wdomain)) return;
      if (!DA.GetData(2, ref hdomain)) return;
      if (!DA.GetData(3, ref x)) return;
      if (!DA.GetData(4, ref y)) return;

      // An invalid plane or domain ends solving silently, and only bad counts produce a message.
      if (!baseplane.IsValid) return;
      if (!wdomain.IsValid) return;
      if (!hdomain.IsValid) return;
      if (x < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the x-direction.");
        return;
      }
      if (y < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the y-direction.");
        return;
      }

      DA.SetData(0, Mesh.CreateFromPlane(baseplane, wdomain, hdomain, x, y));
      // Area is the product of the two domain lengths; the default -10..10 by -10..10 gives 20 ×
      // 20 = 400.
      DA.SetData(1, wdomain.Length * hdomain.Length);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{DD8D834F-40F1-4a84-8E4B-9FA8EFE7BE41}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.MeshPlane_24x24; }
    }
  }

  /// <summary>
  /// The rectangle input carries both the plane and the two domains that the obsolete version took
  /// as separate inputs.
  /// </summary>
  public class Component_MeshPlane : GH_Component, IGH_InitCodeAware
  {
    public Component_MeshPlane() : base("Mesh Plane", "MPlane", "Create a mesh plane.", "Mesh", "Primitive") { }

    public void SetInitCode(string code)
    {
      // Init code goes to the width and height counts at indices 1 and 2, so one typed value sets
      // both.
      AssignInitCodeToInputParameter(1, code);
      AssignInitCodeToInputParameter(2, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      var defaultrect = new Rectangle3d(Plane.WorldXY, new Interval(-10, 10), new Interval(-10, 10));
      pManager.AddRectangleParameter("Boundary", "B", "Rectangle describing boundary of plane", GH_ParamAccess.item, defaultrect);
      pManager.AddIntegerParameter("Width count", "W", "Number of faces along {x} direction", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("Height count", "H", "Number of faces along {y} direction", GH_ParamAccess.item, 10);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Area", "A", "Area of mesh plane", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rectangle3d boundary = new Rectangle3d();
      int x = 0, y = 0;

      if (!DA.GetData(0, ref boundary)) return;
      if (!DA.GetData(1, ref x)) return;
      if (!DA.GetData(2, ref y)) return;

      if (!boundary.IsValid) return;
      // A count below 1 is flagged as an error but replaced with 1, so a mesh is still produced.
      // For example, W = 0 and H = 4 give a strip one face wide and four faces tall.
      if (x < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the x-direction.");
        x = 1;
      }

      if (y < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the y-direction.");
        y = 1;
      }

      // boundary.X and boundary.Y are the rectangle's domains in its own plane, so the grid covers
      // exactly the rectangle.
      DA.SetData(0, Mesh.CreateFromPlane(boundary.Plane, boundary.X, boundary.Y, x, y));
      // Area comes from the rectangle itself; the default 20 by 20 rectangle gives 400.
      DA.SetData(1, boundary.Area);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{8ADBF481-7589-4a40-B490-006531EA001D}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.MeshPlane_24x24; }
    }
  }
}
