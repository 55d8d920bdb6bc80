/*
 * Builds a curve partway between two curves by making a ruled surface between them and extracting
 * an isocurve at the given factor. The factor is checked against 0..1 with 1e-6 of slack, and
 * factors at or past either end return the matching input curve directly. The private field
 * m_blendType picks the surface builder in SolveInstance and is saved and restored by Write and
 * Read under the key "BlendType". StraightBlend and PerpendicularBlend both call
 * CreateRuledSurface.
 */
using System;
using Grasshopper.Kernel;

namespace CurveComponents
{
  public class Component_TweenCurves : GH_Component
  {
    public Component_TweenCurves() : base("Tween Curve", "TweenCrv", "Tween between two curves.", "Curve", "Spline")
    {
      UpdateMessage();
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{139619D2-8B18-47B6-B3B9-BF4FEC0D6EB1}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.TweenCurves_24x24; }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "Curve to tween from.", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Curve to tween to", GH_ParamAccess.item);
      pManager.AddNumberParameter("Factor", "F", "Tween factor (0.0=Curve A, 1.0=Curve B", GH_ParamAccess.item, 0.5);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Tween", "T", "Resulting tween curve", GH_ParamAccess.item);
    }
    
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rhino.Geometry.Curve A = null;
      Rhino.Geometry.Curve B = null;
      double factor = 0.5;

      if (!DA.GetData(0, ref A)) return;
      if (!DA.GetData(1, ref B)) return;
      if (!DA.GetData(2, ref factor)) return;
      if (!Rhino.RhinoMath.IsValidDouble(factor)) return;

      // The 1e-6 slack lets factors that are slightly out of range through, e.g. -0.0000005 passes
      // this check and then returns Curve A below.
      if (factor < (0.0 - 1e-6))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tween factor must be higher than or equal to zero");
        return;
      }
      if (factor > (1.0 + 1e-6))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tween factor must be less than or equal to one");
        return;
      }

      if (factor <= 0.0)
      {
        DA.SetData(0, A);
        return;
      }
      else if (factor >= 1.0)
      {
        DA.SetData(0, B);
        return;
      }
      
      Rhino.Geometry.Surface srf = null;

      // Any blend type other than 0 or 1 leaves srf null and reports the step 1 error.
      switch (m_blendType)
      {
        case 0:
          srf = StraightBlend(A, B);
          break;
        case 1:
          srf = PerpendicularBlend(A, B);
          break;
      }

      if (null == srf)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tween could not be computed [step:1]");
        return;
      }

      // ParameterAt turns the normalized factor into a parameter on the surface's second domain;
      // the isocurve in direction 0 at that parameter is the tween.
      double t = srf.Domain(1).ParameterAt(factor);
      Rhino.Geometry.Curve tween = srf.IsoCurve(0, t);
      if (null == tween)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tween could not be computed [step:2]");
        return;
      }

      DA.SetData(0, tween);
      // The surface is only a helper; it is disposed once the tween curve has been output.
      srf.Dispose();
    }

    private Rhino.Geometry.Surface StraightBlend(Rhino.Geometry.Curve A, Rhino.Geometry.Curve B)
    {
      return Rhino.Geometry.NurbsSurface.CreateRuledSurface(A, B);
    }

    private Rhino.Geometry.Surface PerpendicularBlend(Rhino.Geometry.Curve A, Rhino.Geometry.Curve B)
    {
      return Rhino.Geometry.NurbsSurface.CreateRuledSurface(A, B);
    }

    private Rhino.Geometry.Curve SpanCurve(Rhino.Geometry.Curve A, Rhino.Geometry.Curve B, double ta, double tb)
    {
      Rhino.Geometry.Point3d p0 = A.PointAt(ta);
      Rhino.Geometry.Point3d p1 = B.PointAt(tb);
      double dist = p0.DistanceTo(p1);
      if (dist < Rhino.RhinoMath.ZeroTolerance) return null;

      Rhino.Geometry.Vector3d d0 = A.TangentAt(ta);
      Rhino.Geometry.Vector3d d1 = B.TangentAt(tb);
      Rhino.Geometry.Vector3d v = p1 - p0;
      Rhino.Geometry.Vector3d _v = -v;

      Rhino.Geometry.Vector3d n0 = Rhino.Geometry.Vector3d.CrossProduct(d0, v);
      Rhino.Geometry.Vector3d n1 = Rhino.Geometry.Vector3d.CrossProduct(d0, _v);
      d0.Rotate(Rhino.RhinoMath.HalfPI, n0);
      d1.Rotate(-Rhino.RhinoMath.HalfPI, n1);

      d0 *= 0.5 * dist;
      d1 *= 0.5 * dist;

      return Rhino.Geometry.NurbsCurve.Create(false, 3, new Rhino.Geometry.Point3d[4] { p0, p0 + d0, p1 + d1, p1 });
    }

    private void UpdateMessage()
    {
      // The component message is always set to empty.
      Message = string.Empty;
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetInt32("BlendType", m_blendType);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Resets the field first, so files without a "BlendType" entry read as blend type 0.
      m_blendType = 0;
      reader.TryGetInt32("BlendType", ref m_blendType);
      UpdateMessage();
      return base.Read(reader);
    }

    private int m_blendType;
  }
}
