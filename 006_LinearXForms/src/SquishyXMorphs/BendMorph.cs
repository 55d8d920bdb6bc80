/*
 * Grasshopper component that bends one geometry item along an arc by building a SpaceMorph from
 * the arc and applying it to a copy of the input. The morph unrolls the arc into a straight
 * segment of equal length along its start tangent. Each point is projected onto that segment.
 * Points before its start are left alone, points past its end are carried rigidly to the arc end,
 * and points in between are turned and moved onto the matching arc point.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SquishyXMorphs
{
  public class Component_BendDeform : GH_Component
  {
    public Component_BendDeform() :  base("Bend Deform", "Bend", "Deform a shape by bending it", "Transform", "Morph")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to deform", GH_ParamAccess.item);
      pManager.AddArcParameter("Bending Arc", "B", "Bending arc segment", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G","Deformed geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Grasshopper.Kernel.Types.IGH_GeometricGoo obj=null;
      Arc bendingArc=Arc.Unset;

      if(! DA.GetData(0,ref obj)) return;
      if(! DA.GetData(1,ref bendingArc)) return;
      // An invalid arc ends the solve silently with no output, while a tiny radius below is
      // reported as an error.
      if(!(bendingArc.IsValid)) return;

      if(bendingArc.Radius<1.0e-8)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Bending arc segment is too small");
        return;
      }

      // Morphing the duplicate keeps the item held by upstream components unchanged.
      Grasshopper.Kernel.Types.IGH_GeometricGoo fltObj = obj.DuplicateGeometry();

      BendMorph morph = new BendMorph(bendingArc);
      // With this false, the morph is not limited to moving the existing control points of the
      // geometry.
      morph.PreserveStructure=false;
      morph.QuickPreview=false;

      fltObj=fltObj.Morph(morph);
      DA.SetData(0,fltObj);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{539F5564-4FC0-4FC1-A7D3-B802FA2EF072}");
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return XformComponents.Properties.Resources.BendMorph_24x24;
      }
    }

    ///
    /// @brief SpaceMorph that bends shapes by the given xarc segment.
    ///
    public class BendMorph : Rhino.Geometry.SpaceMorph
    {
      readonly Vector3d T0, T1;   ///< unit tangents at start/end point of bending xarc segment
      readonly double length;
      readonly Point3d A, B, C, K, L, M;
      readonly Arc arc;
      readonly Line AK, AB, BL, CM;   ///< Line segments.

      readonly Transform transform;

      public BendMorph(Arc bendingArc)
      {
    arc = bendingArc;
    T0 = arc.TangentAt(arc.StartAngle);
    T1 = arc.TangentAt(arc.EndAngle);

    // trend line
    length=arc.Length;

    A=arc.StartPoint;
    // B is where the arc end would lie if the arc were unrolled along its start tangent, so AB is
    // as long as the arc; a quarter arc of radius 2 gives AB about 3.14 long.
    B=A+T0*length;
    C=arc.EndPoint;
    K=A-T0;
    L=B+T0;
    M=C+T1;
    AK=new Line(A,K);
    AB=new Line(A,B);
    BL=new Line(B,L);
    CM=new Line(C,M);

    // Rotating about B by the turn between the start and end tangents, then translating B onto C,
    // puts a point just past B just past C along the end tangent.
    double angle=Vector3d.VectorAngle(T0,T1,arc.Plane);
    Transform xform=Transform.Rotation(angle,arc.Plane.ZAxis,B);
    Transform xform2=Transform.Translation(C-B);
    transform=xform2*xform;
      }

      public override Point3d MorphPoint(Point3d point)
      {
        double t = AB.ClosestParameter(point);
        if(t<=0)
          return point;
        else if (t>=1)
        {
          point.Transform(transform);
          return point;
        }
        point.Transform(BendTransform(t));
        return point;
      }

      Transform BendTransform(double t)
      {
        Point3d intPoint=AB.PointAt(t);
        // The same t indexes the arc's angle domain, so a fraction of AB maps to the same fraction
        // of sweep; t=0.5 on a 90-degree arc gives the 45-degree point.
        Point3d arcPoint=arc.PointAt(arc.AngleDomain.ParameterAt(t));

        Vector3d BA=B-A;
        Vector3d arcTangent = arc.TangentAt(arc.AngleDomain.ParameterAt(t));

        double angle=Vector3d.VectorAngle(BA,arcTangent,arc.Plane);
        Transform xformRot=Transform.Rotation(angle,arc.Plane.ZAxis,intPoint);
        Transform xformTrans=Transform.Translation(arcPoint-intPoint);
        // Rotation about the straight-line point is applied before the translation, so a point's
        // offset from AB turns with the local tangent and then moves onto the arc.
        return xformTrans*xformRot;
      }
    } // class BendMorph
  } // class Component_BendDeform
} // namespace SquishyXMorphs
