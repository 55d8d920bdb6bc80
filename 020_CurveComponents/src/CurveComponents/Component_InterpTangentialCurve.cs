/*
 * A Grasshopper component that builds a curve through points with a given tangent at each point by
 * placing control points rather than by interpolating. SolveInstance checks that the point and
 * tangent lists have equal length and at least two entries. It then reads blend and degree, clamps
 * the degree to an odd value in 3..11 and calls InterpolateCurve. For each point, InterpolateCurve
 * makes one line leading in and one leading out along the unit tangent. CP0 and CP1 sample those
 * lines into control points, and the collected list becomes a control-point curve of the chosen
 * degree.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_InterpTangentialCurve : GH_Component, IGH_InitCodeAware
  {
    #region Constructor

    public Component_InterpTangentialCurve()
      : base("Tangent Curve", "TanCurve", "Create a curve through a set of points with tangents.",
        "Curve", "Spline")
    { }
    #endregion


    #region IGH_InitCodeAware
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Init code is routed to input 2, Blend.
      AssignInitCodeToInputParameter(2, code);
    }
    #endregion


    #region BE Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddVectorParameter("Tangents", "T", "Tangent vectors for all interpolation points", GH_ParamAccess.list);
      pManager.AddNumberParameter("Blend", "B", "Blend factor", GH_ParamAccess.item, 0.5);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree (only odd degrees are supported)", GH_ParamAccess.item, 3);
    }


    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<Point3d> pts = new List<Point3d>();
      List<Vector3d> tgs = new List<Vector3d>();

      if (!DA.GetDataList(0, pts)) return;
      if (!DA.GetDataList(1, tgs)) return;

      // Each point needs exactly one tangent, so mismatched counts stop the solve.
      if (pts.Count != tgs.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal numbers of points and tangents");
        return;
      }

      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply at least two points");
        return;
      }

      for (int i = 0; i < tgs.Count; i++)
      {
        var T = tgs[i];
        T.Unitize();
      }

      double blend = 0.5;
      int degree = 3;

      if (!DA.GetData(2, ref blend)) return;
      if (!DA.GetData(3, ref degree)) return;

      // A NaN or infinite blend ends the solve without a message.
      if (!RhinoMath.IsValidDouble(blend)) return;

      // Degree is clamped to 3..11 and raised to the next odd value, so 2 becomes 3 and 6 becomes
      // 7. Because 11 is odd, the increment cannot exceed the upper bound.
      if (degree < 3)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Degree must be at least 3");
        degree = 3;
      }

      if (degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Degree must be equals to or less than 11");
        degree = 11;
      }

      if (degree % 2 == 0)
      {
        degree++;

        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only odd degrees are allowed");
      }

      Curve C = InterpolateCurve(pts.ToArray(), tgs.ToArray(), degree, blend);

      DA.SetData(0, C);
      DA.SetData(1, C.GetLength());
      DA.SetData(2, C.Domain);
    }
    #endregion


    #region Curve Creation Methods
    Curve InterpolateCurve(Point3d[] points, Vector3d[] tangents, int degree, double blend)
    {
      List<Point3d> cp = new List<Point3d>();

      for (int i = 0; i < tangents.Length; i++)
      {
        tangents[i].Unitize();
      }

      // N is the index of the last point. The first point gets no incoming control points and the
      // last gets no outgoing ones.
      int N = points.Length - 1;

      for (int i = 0; i <= N; i++)
      {
        Point3d prv = points[i];
        Point3d hot = points[i];
        Point3d nxt = points[i];

        if (i > 0) prv = points[i - 1];
        if (i < N) nxt = points[i + 1];

        double Dp = hot.DistanceTo(prv);
        double Dn = hot.DistanceTo(nxt);

        // Each line ends at blend times the distance to that neighbour. For example, points
        // (0,0,0) and (10,0,0) with +X tangents and blend 0.5 give degree-3 control points
        // (0,0,0), (5,0,0), (5,0,0) and (10,0,0). At the ends, Dp or Dn is zero, but that side is
        // never used.
        prv = hot - Dp * blend * tangents[i];
        nxt = hot + Dn * blend * tangents[i];

        Line L0 = new Line(prv, hot);
        Line L1 = new Line(hot, nxt);

        // The order is fixed: incoming samples, then the point itself, then outgoing samples. This
        // gives each span between two points 2·floor(degree/2) inner control points.
        if (i > 0) cp.AddRange(CP0(L0, degree));
        cp.Add(hot);
        if (i < N) cp.AddRange(CP1(L1, degree));
      }

      return Curve.CreateControlPointCurve(cp, degree);
    }

    List<Point3d> CP0(Line line, int degree)
    {
      List<Point3d> cp = new List<Point3d>();

      // N is floor(degree/2), e.g. 1 for degree 3 and 2 for degree 5. Samples run from t = 0 to
      // (N-1)/N, so the line start is included and the point itself at t = 1 is not. For degree 5
      // the samples are t = 0 and 0.5.
      int N = (int)Math.Floor(0.5 * degree);

      for (int i = 0; i < N; i++)
      {
        double t = i / (double)(N);

        cp.Add(line.PointAt(t));
      }

      return cp;
    }

    List<Point3d> CP1(Line line, int degree)
    {
      List<Point3d> cp = new List<Point3d>();

      int N = (int)Math.Floor(0.5 * degree);

      // Samples run from t = 1/N to 1, so the point itself at t = 0 is excluded and the outer line
      // end is included. For degree 5 the samples are t = 0.5 and 1.
      for (int i = 1; i <= N; i++)
      {
        double t = i / (double)(N);

        cp.Add(line.PointAt(t));
      }

      return cp;
    }
    #endregion


    #region Exposure

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }
    #endregion


    #region Icon and GUID
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.TangentCurve_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F73498C5-178B-4E09-AD61-73D172FA6E56}"); }
    }
    #endregion
  }
}
