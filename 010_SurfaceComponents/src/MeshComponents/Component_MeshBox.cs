/*
 * Builds a subdivided box mesh from a base box and three face counts. SolveInstance reads and
 * checks the inputs. It then makes one planar grid per box side through MeshPlane, appends the six
 * grids into one mesh and computes vertex normals before output. Each side takes the counts for
 * the two box axes it spans, so opposite sides get the same grid density.
 */
using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshBox : GH_Component, IGH_InitCodeAware
  {
    public Component_MeshBox() : base("Mesh Box", "MBox", "Create a mesh box.", "Mesh", "Primitive") { }

    /// <summary>
    /// One typed init code sets all three count inputs (indices 1 to 3) to the same value, and the
    /// box input at index 0 is left alone.
    /// </summary>
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
      AssignInitCodeToInputParameter(2, code);
      AssignInitCodeToInputParameter(3, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The default base box spans -10 to 10 on each axis of the world XY plane, so it is centred
      // on the origin.
      var box = new Box();
      box.Plane = Plane.WorldXY;
      box.X = new Interval(-10, 10);
      box.Y = new Interval(-10, 10);
      box.Z = new Interval(-10, 10);

      pManager.AddBoxParameter("Base", "B", "Base box", GH_ParamAccess.item, box);
      pManager.AddIntegerParameter("X Count", "X", "Face count in {x} direction", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("Y Count", "Y", "Face count in {y} direction", GH_ParamAccess.item, 10);
      pManager.AddIntegerParameter("Z Count", "Z", "Face count in {z} direction", GH_ParamAccess.item, 10);

      pManager.HideParameter(0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "The 3D mesh box", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Box box = Box.Unset;
      int x = 0, y = 0, z = 0;

      if (!DA.GetData(0, ref box)) return;
      if (!DA.GetData(1, ref x)) return;
      if (!DA.GetData(2, ref y)) return;
      if (!DA.GetData(3, ref z)) return;

      // An invalid box ends solving silently. Each count must be at least 1, and a smaller count
      // stops solving with an error and no output.
      if (!box.IsValid) return;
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
      if (z < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces in the z-direction.");
        return;
      }

      // GetCorners lists the bottom four corners counterclockwise from the minimum corner (0 to
      // 3), then the matching top corners (4 to 7).
      Point3d[] corners = box.GetCorners();

      Mesh result = new Mesh();
      // For the bottom side, X aims from corner 0 toward corner 3 along the box's y axis and Y
      // aims toward corner 1 along its x axis. Its normal therefore points down, out of the box,
      // and the counts are passed as (y, x) to match those axes.
      result.Append(MeshPlane(corners[0], corners[3], corners[1], y, x));
      result.Append(MeshPlane(corners[0], corners[1], corners[4], x, z));
      result.Append(MeshPlane(corners[1], corners[2], corners[5], y, z));
      result.Append(MeshPlane(corners[2], corners[3], corners[6], x, z));
      result.Append(MeshPlane(corners[3], corners[0], corners[7], y, z));
      result.Append(MeshPlane(corners[4], corners[5], corners[7], x, y));
      result.Normals.ComputeNormals();

      DA.SetData(0, result);
    }

    /// <summary>
    /// Builds a plane at O whose axes aim at X and Y, then grids the rectangle from O out to those
    /// two points with Cx by Cy faces. For example, O=(0,0,0), X=(0,20,0), Y=(20,0,0) and Cx=Cy=10
    /// give a 20 by 20 grid of 2-unit squares.
    /// </summary>
    private Mesh MeshPlane(Point3d O, Point3d X, Point3d Y, int Cx, int Cy)
    {
      return Mesh.CreateFromPlane(new Plane(O, X, Y), new Interval(0, O.DistanceTo(X)), new Interval(0, O.DistanceTo(Y)), Cx, Cy);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{2696BD14-3FB5-4750-827F-86DF6C31D664}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.MeshBox_24x24; }
    }
  }
}
