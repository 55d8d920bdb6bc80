/*
 * Grasshopper component that puts an angle annotation at every corner of every mesh face whose
 * angle falls inside an optional range. SolveInstance reads and checks the inputs, converts the
 * limits to radians when needed, then walks the faces and asks CreateDim for one dimension per
 * corner, adding each non-null result to the inherited _dims list.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;

namespace DimensionComponents
{
  public class Component_MeshAngularDimension : Component_AbstractDimension
  {
    public Component_MeshAngularDimension()
      : base("Angular Dimensions (Mesh)", "AngleDimMesh", "Create angle annotations for all mesh corners.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to annotate", GH_ParamAccess.item);
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.0}°");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Length Factor", "F", "Radius of dimension as part of edge length.", GH_ParamAccess.item, 0.5);
      pManager.AddAngleParameter("Minimum Angle", "A0", "Threshold angle below which dimensions are not drawn.", GH_ParamAccess.item);
      pManager.AddAngleParameter("Maximum Angle", "A1", "Threshold angle above which dimensions are not drawn.", GH_ParamAccess.item);
      pManager[4].Optional = true;
      pManager[5].Optional = true;
    }

    public override Guid ComponentGuid => new Guid("{91F3BDE5-26E6-432E-A5FE-A2938B2A94F9}");

    protected override Bitmap Icon => CurveComponents.Properties.Resources.MeshAngleDimensions_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      string text = null;
      // An unset maximum of 360, read as radians, is far above π, the largest value
      // Vector3d.VectorAngle returns, so it filters nothing; after a degree conversion it becomes
      // 2π with the same effect.
      double size = Double.NaN, factor = 0.5, minAngle = 0, maxAngle = 360.0;

      if (!DA.GetData(0, ref mesh))
      {
        return;
      }

      if (!DA.GetData(1, ref text))
      {
        return;
      }

      if (!DA.GetData(2, ref size))
      {
        return;
      }

      if (!DA.GetData(3, ref factor))
      {
        return;
      }

      // Return values are ignored because these inputs are optional; a missing value leaves the
      // default in place.
      DA.GetData(4, ref minAngle);
      DA.GetData(5, ref maxAngle);
      // A zero factor would collapse the arms onto the corner and a negative one would mirror
      // them, so an error is reported and the solve continues with 0.5.
      if (factor <= 0.0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Dimension length factor may not be zero or negative");
        factor = 0.5;
      }

      if (null == mesh)
      {
        return;
      }

      var minParam = Params.Input[4] as Param_Number;
      var maxParam = Params.Input[5] as Param_Number;
      // Angle parameters can be switched to degrees in the interface; VectorAngle works in
      // radians, so the limits are converted to match.
      if ((minParam != null) && minParam.UseDegrees)
      {
        minAngle = RhinoMath.ToRadians(minAngle);
      }

      if ((maxParam != null) && maxParam.UseDegrees)
      {
        maxAngle = RhinoMath.ToRadians(maxAngle);
      }

      if (maxAngle < minAngle)
      {
        return;
      }
      


      for (int i = 0; i < mesh.Faces.Count; i++)
      {
        MeshFace face = mesh.Faces[i];
        Point3d a = mesh.Vertices[face.A];
        Point3d b = mesh.Vertices[face.B];
        Point3d c = mesh.Vertices[face.C];
        // For a triangle Rhino stores D equal to C, so d only matters in the quad branch.
        Point3d d = mesh.Vertices[face.D];
        
        if (face.IsTriangle)
        {
          // Each call passes the corner first, then its two neighbours along the face boundary, so
          // every corner is measured once.
          IDimension dim0 = CreateDim(a, c, b, factor, size, text, minAngle, maxAngle);
          if (dim0!=null) _dims.Add(dim0);
          IDimension dim1 = CreateDim(b, a, c, factor, size, text, minAngle, maxAngle);
          if (dim1 != null) _dims.Add(dim1);
          IDimension dim2 = CreateDim(c, b, a, factor, size, text, minAngle, maxAngle);
          if (dim2 != null) _dims.Add(dim2);
        }
        else
        {
          IDimension dim0 = CreateDim(a, d, b, factor, size, text, minAngle, maxAngle);
          if (dim0 != null) _dims.Add(dim0);
          IDimension dim1 = CreateDim(b, a, c, factor, size, text, minAngle, maxAngle);
          if (dim1 != null) _dims.Add(dim1);
          IDimension dim2 = CreateDim(c, b, d, factor, size, text, minAngle, maxAngle);
          if (dim2 != null) _dims.Add(dim2);
          IDimension dim3 = CreateDim(d, c, a, factor, size, text, minAngle, maxAngle);
          if (dim3 != null) _dims.Add(dim3);
        }
      }
    }

    private static AngleDimension CreateDim(Point3d c, Point3d a, Point3d b, double factor, double size, string format, double minAngle, double maxAngle)
    {
      // Coincident vertices give a near-zero arm with no direction, so such corners are skipped
      // before measuring.
      Vector3d arm0 = a-c;
      Vector3d arm1 = b-c; 
      if (arm0.IsTiny(1e-12) || arm1.IsTiny(1e-12))
      {
        return null;
      }
      double angle = Vector3d.VectorAngle(arm0, arm1);
      if (angle < minAngle || angle > maxAngle)
      {
        return null;
      }
      // Scaling about the corner puts each arm end at factor times its edge length; with factor
      // 0.5 and an edge of length 4 the end lands 2 units from the corner.
      Transform scale = Transform.Scale(c, factor);
      a.Transform(scale);
      b.Transform(scale);
      return new AngleDimension(c,a,b,format, size, false);
    }
  }
}
