/*
 * Grasshopper component that moves chosen control points or mesh vertices of one geometry item.
 * Any point of the shape lying within 1e-10 of an entry in Points is replaced by that entry plus
 * the Motion vector at the same index. SolveInstance checks the lists and routes meshes to
 * DeformMesh. Single-face breps and surfaces go to DeformSurface, and anything convertible to a
 * curve goes to DeformCurve. Each of these works on a duplicate or NURBS copy. Shape points that
 * match no entry stay where they are.
 */
using System.Drawing;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SquishyXMorphs
{
  public class Component_ControlPointDeform : GH_Component
  {
    public Component_ControlPointDeform() :  base("Point Deform", "PDeform", "Deform a shape by moving control-points individually", "Transform", "Morph")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to deform", GH_ParamAccess.item);
      pManager.AddPointParameter("Points", "P", "Control-point locations to deform.", GH_ParamAccess.list);
      pManager.AddVectorParameter("Motion", "M", "Motion vector for each control-point", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G","Deformed geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geom=null;
      List<Point3d> points = new List<Point3d>();
      List<Vector3d> motion = new List<Vector3d>();

      if(! DA.GetData(0,ref geom)) return;
      if(! DA.GetDataList(1,points)) return;
      if(! DA.GetDataList(2,motion)) return;

      // Points and Motion are paired by index, so the two lists must line up one to one.
      if(points.Count != motion.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,"You must supply equal numbers of points and motion vectors");
        return;
      }

      // no deformation occurs, return original shape
      if (points.Count == 0)
      {
        DA.SetData(0, geom);
        return;
      }

      if (geom is GH_Mesh)
      {
        // deformed geom is a mesh

        Mesh m =(geom as GH_Mesh).Value;
        // A mesh goo holding a null mesh skips deformation and outputs null.
        if(m!=null)
        {
          m = m.DuplicateMesh();
          DeformMesh(m, points, motion);
        }
        DA.SetData(0, m);
        return;
      }
      else if (geom is GH_Brep)
      {
    	///////////////////////////////////////////////////////////////////
    	// deformed geometry is a brep
    	// convert to GH_Surface
    	///////////////////////////////////////////////////////////////////

    	if ((geom as GH_Brep).Value == null)
    	{
    	  // An invalid Brep was supplied (Null).
    	  // Return without doing anything
    	  return;
    	}
    	else if ((geom as GH_Brep).Value.Faces.Count > 1)
    	{
    		// deformation of multi-faced breps is not supported
    		AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Breps with more than one face cannot be deformed by control-points.");
    	  return;
    	}
    	else
    	{
    	  // A one-face brep is rewrapped as surface goo so that it falls through to the surface
    	  // branch below.
    	  geom = new GH_Surface((geom as GH_Brep).Value);
    	}
      }

      if (geom is GH_Surface)
      {
        BrepFace src = (geom as GH_Surface).Face;
    	if (src != null)
    	{
    	  NurbsSurface nurbs = src.ToNurbsSurface();
    	  DeformSurface(nurbs, points, motion);
    	  // The deformed NURBS takes the place of the face's surface, and the original face's trim
    	  // curves are copied onto it at document tolerance, so trimmed faces keep their trims.
    	  Brep dest = Brep.CopyTrimCurves(src, nurbs, DocumentTolerance());
    	  DA.SetData(0, dest);
    	}
        return;
      }

      Curve c=null;
      // GH_Conversion.Both allows secondary as well as primary conversions when turning the input
      // into a curve.
      if(GH_Convert.ToCurve(geom,ref c,GH_Conversion.Both))
      {
        // nurbsify it!
        NurbsCurve nurbs = c.ToNurbsCurve();
        DeformCurve(nurbs, points, motion);
        DA.SetData(0, nurbs);
        return;
      }

      // geometry type not supported
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Geometry of type {0} cannot be deformed by control-points",geom.TypeName));
    }

    void DeformCurve(NurbsCurve curve, List<Point3d> points, List<Vector3d> motion)
    {
      for (int i = 0; i < curve.Points.Count; ++i)
	    {
    	  ControlPoint curvePoint = curve.Points[i];

    	  // Every target is tested against this control point. Because of the break, the first
    	  // target within 1e-10 wins, and later duplicates of that location are ignored.
    	  for (int j = 0; j < points.Count; ++j)
    	  {
            Point3d point = points[j];
            double distance = curvePoint.Location.DistanceTo(point);

            if (distance < 1e-10)
            {
              curvePoint.Location = point + motion[j];
              break;
            }
          }

          // The edited ControlPoint value is stored back into the curve; changing the local
          // curvePoint alone would not move the curve's point.
          curve.Points[i] = curvePoint;
    }
    }

    void DeformSurface(NurbsSurface surface, List<Point3d> points, List<Vector3d> motion)
	{
	  for (int iU = 0; iU < surface.Points.CountU; ++iU)
	  {
		  for (int iV = 0; iV < surface.Points.CountV; ++iV)
		  {
              ControlPoint controlPoint = surface.Points.GetControlPoint(iU, iV);

	    	  for (int iP = 0; iP < points.Count; ++iP)
	    	  {
              Point3d point = points[iP];
              double distance = controlPoint.Location.DistanceTo(point);

              if (distance < 1e-10)
              {
                controlPoint.Location = point + motion[iP];
                break;
              }
            }

            // Every control point is written back, including those that matched no target and are
            // unchanged.
            surface.Points.SetControlPoint(iU, iV, controlPoint);
		}
      }
	}

	void DeformMesh(Mesh mesh, List<Point3d> points, List<Vector3d> motion)
	{
	  for (int iV = 0; iV < mesh.Vertices.Count; ++iV)
	  {
		// The vertex is cast to double precision for the distance test, and the result is written
		// back through SetVertex.
		Point3d meshVertex = (Point3d)mesh.Vertices[iV];

		for (int iP = 0; iP < points.Count; ++iP)
		{
          Point3d point = points[iP];
          double distance = meshVertex.DistanceTo(point);

          if (distance < 1e-10)
          {
            meshVertex = point + motion[iP];
            break;
          }
        }

        mesh.Vertices.SetVertex(iV, meshVertex);
      }
	}

	public override GH_Exposure Exposure
	{
	  get { return GH_Exposure.tertiary; }
	}

	public override Guid ComponentGuid
	{
	  get
	  {
		return new Guid("{4DBD15C7-EBCB-4AF6-B3BD-32E80502520C}");
	  }
	}

    protected override Bitmap Icon
    {
      get
      {
        return XformComponents.Properties.Resources.PointDeform_24x24;
      }
    }
  }
}
