using System;
using System.Linq;
using Rhino.Collections;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Catenary : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Public Constructor
    /// </summary>
    public Component_Catenary()
      : base("Catenary", "Cat",
        "Create a catenary chain between two points.",
        "Curve", "Spline") { }

    /// <summary>
    /// IGH_InitCodeAware implementation
    /// </summary>
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Init code typed onto the component goes to the Length input.
      base.AssignInitCodeToInputParameter(2, code);
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point A", "A", "Start point of catenary", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "End point of catenary", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Length of catenary chain (should be larger than the distance |AB|)", GH_ParamAccess.item);
      pManager.AddVectorParameter("Gravity", "G", "Direction of gravity", GH_ParamAccess.item, -Vector3d.ZAxis);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Catenary", "C", "Catenary chain", GH_ParamAccess.item);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }

    /// <summary>
    /// Unique component GUID.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{275671D4-3E87-40bd-8AFF-8E6A5FDBB892}"); }
    }

    /// <summary>
    /// Gets a variable icon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Catenary_24x24; }
    }

    private delegate double CatenaryDelegate(double x);

    /// <summary>
    /// Component main solution function.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d A = Point3d.Unset;
      Point3d B = Point3d.Unset;
      double chainLength = double.NaN;
      Vector3d gravity = Vector3d.Unset;

      if (!DA.GetData(0, ref A))
        return;
      if (!DA.GetData(1, ref B))
        return;
      if (!DA.GetData(2, ref chainLength))
        return;
      if (!DA.GetData(3, ref gravity))
        return;

      if (!A.IsValid)
        return;
      if (!B.IsValid)
        return;
      if (!Rhino.RhinoMath.IsValidDouble(chainLength))
        return;
      if (!gravity.IsValid)
        return;


      //If the length is smaller than the straight distance, the chain is a simply straight line.
      if (A.DistanceTo(B) > chainLength + Rhino.RhinoMath.SqrtEpsilon)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Chain is taut");
        DA.SetData(0, new LineCurve(A, B));
        return;
      }

      Polyline polyline = SolveCatenary(A, B, gravity, chainLength);

      if (polyline == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Chain computation failed for unknown reasons.");
        polyline = SimpleChain(A, B, gravity, chainLength);
      }

      DA.SetData(0, polyline);
    }

    private Polyline SolveCatenary(Point3d A, Point3d B, Vector3d G, double length)
    {
      Point3d startPoint = A;
      Point3d endPoint = B;

      //Determine a world-to-anchor transform (which includes a transformation to the XZ plane, and translation to A).
      Transform t1 = Transform.Translation(-A.X, -A.Y, -A.Z);
      // Rotating gravity onto -Z puts the chain in a frame where "down" is always -Z.
      Transform r1 = Transform.Rotation(G, -Vector3d.ZAxis, Point3d.Origin);
      Transform anchorTransform = r1 * t1;

      //Transform the points into the anchorT space.
      A.Transform(anchorTransform);
      B.Transform(anchorTransform);

      //I want B to always be on the right hand side of A. If not, I'll just swap the two points and recurse.
      if (B.X < 0)
      {
        if (GH_Document.IsEscapeKeyDown())
          return null;
        else
          return SolveCatenary(endPoint, startPoint, G, length);
      }

      //Now try and rotate B around the anchor A so it lies on the Z=0 plane.
      Vector3d vAB = new Vector3d(B.X - A.X, B.Y - A.Y, 0);
      // This rotates B's horizontal offset onto +X, so the catenary becomes a planar problem in XZ
      // with Y constant.
      Transform r2 = Transform.Rotation(vAB, Vector3d.XAxis, Point3d.Origin);

      //Now that the chain is in the XY plane, I want to scale it to have a license with subsequent curve fitting.
      Transform scale = Transform.Identity;
      double factor = 1.0;
      // Short spans are scaled up to a 10 unit horizontal span, and the chain length is scaled by
      // the same factor. For example a span of 2 gives factor 5. The inverse transform undoes this
      // afterwards.
      if (vAB.Length < 10.0)
      {
        factor = 10.0 / vAB.Length;
        scale = Transform.Scale(Point3d.Origin, factor);
        length *= factor;
      }

      //Use the rotation transform on the anchor points, we will use it for further transformations.
      Transform anchorAndProject = scale * r2;
      A.Transform(anchorAndProject);
      B.Transform(anchorAndProject);

      //Finally, include the original transformation as well.
      Transform chainTransform = anchorAndProject * anchorTransform;

      //Most importantly! Try and find a transform from chain-world space to chain space.
      Transform back = Transform.Identity;
      // Every solved sample is mapped back through this inverse. Without it there is no way back
      // to world space.
      if (!chainTransform.TryGetInverse(out back))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Transformation into Catenary solver coordinates failed.");
        return null;
      }

      //Solve catenary in the XZ plane between points A and B, with chainlength.
      double originalDistance = A.DistanceTo(B);

      // When the ends are vertically aligned the catenary is degenerate, since dx is near 0, so a
      // V-shaped chain is used instead.
      if (Math.Abs(A.X - B.X) < 0.01 * GH_Component.DocumentTolerance())
      {
        Polyline simpleChain = SimpleChain(A, B, G, length);
        simpleChain.Transform(back);
        return simpleChain;
      }

      int sampleCount = 50;
      sampleCount = Math.Min(sampleCount, 100);

      try
      {
        // The Newton tolerance is a tenth of the document tolerance.
        CatenaryDelegate catenaryDelegate = Catenary(A.X, A.Z, B.X, B.Z, length, 0.1 * GH_Component.DocumentTolerance());
        if (catenaryDelegate == null)
        {
          Polyline simpleChain = SimpleChain(A, B, G, length);
          simpleChain.Transform(back);
          return simpleChain;
        }

        Point3d[] chainSamples = new Point3d[sampleCount];

        // Samples are evenly spaced in X from A to B inclusive, so there are sampleCount-1
        // intervals.
        double xSpan = (B.X - A.X) / (sampleCount - 1);
        double x = A.X;
        for (int i = 0; i < sampleCount; i++)
        {
          chainSamples[i] = new Point3d(x, A.Y, catenaryDelegate(x));
          x += xSpan;
        }

        Polyline chainPolyline = new Polyline(chainSamples);
        chainPolyline.Transform(back);

        //We might have messed u p the orientation of the catenary, so dealhere.
        if (chainPolyline[0].DistanceTo(A) > chainPolyline[0].DistanceTo(B))
          chainPolyline.Reverse();

        return chainPolyline;
      }
      catch (Exception e)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
      }

      return null;
    }

    private Polyline SimpleChain(Point3d A, Point3d B, Vector3d G, double length)
    {
      // With no gravity, or a chain too short to sag, the result is the straight segment AB.
      if (G.IsZero || (A.DistanceTo(B) >= length))
      {
        Polyline pl = new Polyline(2);
        pl.Add(A);
        pl.Add(B);
        return pl;
      }
      G.Unitize();

      // This bisects the sag distance t along gravity from the midpoint of AB, in the range [0,
      // length]. It stops when |AC|+|CB| equals length within 1e-12.
      double t0 = 0.0;
      double t1 = length;
      double t = 0.5 * (t0 + t1);

      Point3d C0 = 0.5 * (A + B);
      Point3d C = C0 + t * G;

      const double accuracy = 1e-12;

      while ((t1 - t0) >= accuracy)
      {
        double d0 = A.DistanceTo(C);
        double d1 = B.DistanceTo(C);
        double d = d0 + d1;

        double z = d - length;
        if (Math.Abs(z) < accuracy)
          break;

        if (z < 0.0)
          t0 = t;
        else
          t1 = t;

        t = 0.5 * (t0 + t1);
        C = C0 + t * G;
      }

      Polyline line = new Polyline(3);
      line.Add(A);
      line.Add(C);
      line.Add(B);
      return line;
    }

    private CatenaryDelegate Catenary(double P1x, double P1y, double P2x, double P2y, double L, double tol)
    {
      double dx = P2x - P1x;
      double dy = P2y - P1y;

      // This is the catenary constraint 2a·sinh(dx/2a) = sqrt(L²-dy²), solved for the parameter a.
      // L must exceed |dy|, or the root is NaN.
      CatenaryDelegate equationToDiff = (a0) =>
      {
        return 2.0 * a0 * Math.Sinh(dx / (2.0 * a0)) - Math.Sqrt(L * L - dy * dy);
      };

      // Derivative of the constraint above with respect to a, used for the Newton step.
      CatenaryDelegate diffToError = (a0) =>
      {
        return 2.0 * Math.Sinh(dx / (2.0 * a0)) - dx * Math.Cosh(dx / (2.0 * a0)) / a0;
      };

      int its = 0; double err = 0.0;

      // Starting guess for a, taken from the span. For example dx=10 and dy=0 give a seed of 1.
      double seed = Math.Abs(dx) / 10.0 + Math.Abs(dy) / 50.0;
      double a = SolveNum(equationToDiff, diffToError, seed, tol, 100, out its, out err);
      if (double.IsNaN(a))
        return null;

      // fl1 is the curve's X at P1, measured from the vertex. From it come the offsets that make
      // cosh pass through P1.
      double fl1 = 0.5 * (a * Math.Log((L + dy) / (L - dy)) - dx);
      double fl2 = 0.5 * (a * Math.Log((L + dy) / (L - dy)) + dx);
      double xoff = fl1 - P1x;
      double zoff = P1y - a * Math.Cosh(fl1 / a);

      return delegate(double x)
      {
        return a * Math.Cosh((x + xoff) / a) + zoff;
      };
    }

    private double SolveNum(CatenaryDelegate f, CatenaryDelegate df, double x0, double maxError, int maxIterations, out int iterations, out double errorMargin)
    {
      iterations = 0;
      errorMargin = double.NaN;

      // Newton iteration. It returns NaN after maxIterations or on a non-finite step, and callers
      // treat NaN as failure.
      double xPlus = x0 - (f(x0) / df(x0));
      double xMinus = x0;
      while (Math.Abs(xPlus - xMinus) > maxError)
      {
        if (iterations > maxIterations)
          return double.NaN;

        xMinus = xPlus;
        xPlus = xPlus - (f(xPlus) / df(xPlus));
        if (double.IsInfinity(xPlus) || double.IsNaN(xPlus))
          return double.NaN;

        iterations++;
      }

      errorMargin = Math.Abs(xPlus - xMinus);
      return xPlus;
    }
  }

  /// <summary>
  /// No curve is built here yet. After validating the inputs it produces no output.
  /// </summary>
  public class Component_Catenary2 : GH_Component
  {
    /// <summary>
    /// Public Constructor
    /// </summary>
    public Component_Catenary2()
      : base("Catenary Ex", "CatEx",
        "Create a variable catenary chain between two points.",
        "Curve", "Spline") { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point A", "A", "Start point of catenary", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "End point of catenary", GH_ParamAccess.item);
      pManager.AddNumberParameter("Lengths", "L", "Length of catenary chain segments", GH_ParamAccess.list);
      pManager.AddNumberParameter("Weights", "W", "Weight (per length unit) of catenargy chain segments", GH_ParamAccess.list);
      pManager.AddVectorParameter("Gravity", "G", "Direction of gravity", GH_ParamAccess.item, -Vector3d.ZAxis);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Catenary", "C", "Catenary chain", GH_ParamAccess.item);
      pManager.AddCurveParameter("Segments", "S", "Catenary segments", GH_ParamAccess.list);
    }

    /// <summary>
    /// Disable the component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Unique component GUID.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{769F9064-17F5-4C4A-921F-C3A0EE05BA3A}"); }
    }

    /// <summary>
    /// Gets a variable icon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Catenary_24x24; }
    }

    /// <summary>
    /// Component main solution function.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d A = Point3d.Unset;
      Point3d B = Point3d.Unset;
      var listL = new System.Collections.Generic.List<double>();
      var listW = new System.Collections.Generic.List<double>();
      Vector3d gravity = Vector3d.Unset;

      if (!DA.GetData(0, ref A))
        return;
      if (!DA.GetData(1, ref B))
        return;
      if (!DA.GetDataList(2, listL))
        return;
      if (!DA.GetDataList(3, listW))
        return;
      if (!DA.GetData(4, ref gravity))
        return;

      if (!A.IsValid)
        return;
      if (!B.IsValid)
        return;
      if (!gravity.IsValid)
        return;
      if (listL.Count == 0)
        return;
      if (listW.Count == 0)
        return;

      // Each segment length needs a matching weight.
      if (listL.Count != listW.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component requires equal numbers of segment lengths and segment weights");
        return;
      }
    }
  }
}
