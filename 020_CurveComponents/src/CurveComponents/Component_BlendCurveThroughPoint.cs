/*
 * Searches for one bulge factor, used at both ends, whose blend from the end of curve A to the
 * start of curve B passes closest to a target point. SolveInstance repeatedly calls
 * SampleBlendRange, which tries evenly spaced factors in a range, returns the best one and narrows
 * the range in place around it. The loop keeps the best factor over all rounds and stops once the
 * miss distance is under 1% of the document tolerance. When a range has shrunk to nothing, it
 * moves to larger fixed ranges up to 100 before giving up.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_BlendCurveThroughPoint : GH_Component
  {
    private const int SampleDensity = 15;

    /// <summary>
    /// Public Constructor
    /// </summary>
    public Component_BlendCurveThroughPoint()
      : base("Blend Curve Pt", "BlendCPt",
        "Create a blend curve between two curves that intersects a point.",
        "Curve", "Spline") { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "First curve for blend", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Second curve for blend", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Point for blend intersection", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Continuity", "C", "Continuity of blend (1=tangency, 2=curvature)", GH_ParamAccess.item, 2);

      var param = pManager[3] as Param_Integer;
      if (param != null)
      {
        param.AddNamedValue("Tangency", 1);
        param.AddNamedValue("Curvature", 2);
      }
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Blend", "B", "Blend curve connecting the end of A to the start of B, ideally coincident with P", GH_ParamAccess.item);
    }

    /// <summary>
    /// Component main solution function.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curveA = null;
      Curve curveB = null;
      Point3d point = Point3d.Unset;
      int nContinuity = 2;

      if (!DA.GetData(0, ref curveA))
        return;
      if (!DA.GetData(1, ref curveB))
        return;
      if (!DA.GetData(2, ref point))
        return;
      if (!DA.GetData(3, ref nContinuity))
        return;

      if (!point.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid point");
        return;
      }

      // Position continuity is not offered here: anything below 1, including 0, is raised to
      // tangency, and anything above 2 is lowered to curvature.
      if (nContinuity < (int)BlendContinuity.Tangency)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, tangency assumed");
        nContinuity = 1;
      }
      else if (nContinuity > (int)BlendContinuity.Curvature)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, curvature assumed");
        nContinuity = 2;
      }

      BlendContinuity bc = BlendContinuity.Curvature;
      if (nContinuity == 1)
        bc = BlendContinuity.Tangency;

      double bestFactor = double.NaN;
      double smallestDeviation = double.MaxValue;
      // This is the stop condition; with a document tolerance of 0.01 the blend must pass within
      // 0.0001 of the point.
      double targetDeviation = 0.01 * GH_Component.DocumentTolerance();

      Interval factorRange = new Interval(0, 2);
      int rangeIncreaseCount = 0;

      while (true)
      {
        double thisBestFactor;
        double thisminDeviation;
        bool bOk = SampleBlendRange(curveA, curveB, bc, point, ref factorRange, out thisBestFactor, out thisminDeviation);
        if (!bOk)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Blend could not be fitted to point.");
          break;
        }
        // smallestDeviation is kept across rounds, so a worse result from a widened range never
        // replaces an earlier best factor.
        if (thisminDeviation < smallestDeviation)
        {
          smallestDeviation = thisminDeviation;
          bestFactor = thisBestFactor;
        }
        if (smallestDeviation < targetDeviation)
          break;
        // A range is only abandoned once it is shorter than 1e-12. Each fixed range starts where
        // the previous one ended, so four widenings reach factors up to 100.
        if (factorRange.Length < 1e-12)
        {
          rangeIncreaseCount++;

          if (rangeIncreaseCount == 1)
            factorRange = new Interval(2, 5);
          else if (rangeIncreaseCount == 2)
            factorRange = new Interval(5, 10);
          else if (rangeIncreaseCount == 3)
            factorRange = new Interval(10, 50);
          else if (rangeIncreaseCount == 4)
            factorRange = new Interval(50, 100);
          else
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Blend could not be fitted to point.");
            break;
          }
        }
      }

      // The winning factor is used for both bulges, matching how the candidates were sampled.
      Curve bestBlend = Curve.CreateBlendCurve(curveA, curveB, bc, bestFactor, bestFactor);
      DA.SetData(0, bestBlend);
    }

    private bool SampleBlendRange(Curve A, Curve B, BlendContinuity c, Point3d target, ref Interval range, out double minFactor, out double minDeviation)
    {
      // Holds this round's factors so the range can be narrowed to the neighbours of the best one.
      double[] bestCandidates = new double[SampleDensity];
      minFactor = range.Mid;
      minDeviation = double.MaxValue;
      int closestIndex = -1;

      for (int i = 0; i < SampleDensity; i++)
      {
        // Candidates are range.T0 plus i/15 of the width, so the upper end is never tried; for [0,
        // 2] they run 0, 0.133, ..., 1.867.
        bestCandidates[i] = range.ParameterAt(i / (double)SampleDensity);
        Curve blend = Curve.CreateBlendCurve(A, B, c, bestCandidates[i], bestCandidates[i]);
        if (blend == null)
          continue;

        double t;
        if (!blend.ClosestPoint(target, out t))
        {
          // Each trial curve is disposed once measured, since only its factor and distance are
          // kept.
          blend.Dispose();
          continue;
        }

        Point3d bp = blend.PointAt(t);
        blend.Dispose();

        double d = bp.DistanceTo(target);
        if (d < minDeviation)
        {
          minFactor = bestCandidates[i];
          minDeviation = d;
          closestIndex = i;
        }
      }

      // No candidate gave a measurable blend, which the caller reports as a fitting failure.
      if (closestIndex < 0)
        return false;

      // The new range spans the samples next to the best one; a best at index 5 of [0, 2] gives
      // [0.533, 0.8]. At either end it spans that end sample and its one neighbour, so each round
      // leaves at most 2/15 of the width.
      if (closestIndex == 0)
      {
        range.T0 = bestCandidates[0];
        range.T1 = bestCandidates[1];
      }
      else if (closestIndex == (SampleDensity - 1))
      {
        range.T0 = bestCandidates[SampleDensity - 2];
        range.T1 = bestCandidates[SampleDensity - 1];
      }
      else
      {
        range.T0 = bestCandidates[closestIndex - 1];
        range.T1 = bestCandidates[closestIndex + 1];
      }

      return true;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{14CF43B6-5EB9-460f-899C-BDECE732213A}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.BlendCurveThroughPoint_24x24; }
    }
  }
}
