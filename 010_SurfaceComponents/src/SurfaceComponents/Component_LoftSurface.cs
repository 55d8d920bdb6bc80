using Rhino.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  /// <summary>
  /// Grasshopper component that lofts a list of section curves into one brep, with zero-length end
  /// sections used as start and end points.
  /// </summary>
  public class Component_LoftSurface : GH_Component
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public Component_LoftSurface() : base("Loft", "Loft", "Create a lofted surface through a set of section curves.", "Surface", "Freeform") { }

    /// <summary>
    /// Registers all the input parameters for this component
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // The options input carries a default LoftOptions as persistent data, so the loft still
      // solves when nothing is wired into it.
      var opt = new Param_LoftOptions();
      opt.SetPersistentData(new LoftOptions());
      pManager.AddCurveParameter("Curves", "C", "Section curves", GH_ParamAccess.list);
      pManager.AddParameter(opt, "Options", "O", "Loft options", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Loft", "L", "Resulting Loft surfaces", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //load input params
      LoftOptions opt = null; if (!DA.GetData(1, ref opt)) return;
      // An invalid options object stops the solve with no output and no message.
      if (!opt.IsValid) { return; }

      var curves = new List<Curve>();
      if (!DA.GetDataList(0, curves)) return;

      //remove null curves
      int last = curves.Count - 1;
      // Walks backwards so that RemoveAt does not shift items that have not been checked yet.
      for (int i = last; i >= 0; i--)
      {
        if (curves[i] == null)
          curves.RemoveAt(i);
      }
      last = curves.Count - 1;
      // Fewer than two non-null curves gives no output and no message.
      if (last < 1) return;

      //zero-length curves at the ends become start and end points
      Point3d startPt = Point3d.Unset;
      Point3d endPt = Point3d.Unset;
      // A near-zero-length section at either end is treated as a point, so a loft can close to a
      // tip. For example, three curves whose first has length zero become a start point plus two
      // sections.
      if (curves[0].GetLength() < 1e-32)
      {
        startPt = curves[0].PointAtStart;
        curves.RemoveAt(0);
        last--;
      }
      // Only the first and last sections are checked this way; a zero-length curve in the middle
      // stays a section.
      if (curves[last].GetLength() < 1e-32)
      {
        endPt = curves[last].PointAtStart;
        curves.RemoveAt(last);
        last--;
      }
      // After both ends are taken off, at least two real sections must remain.
      if (last < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You need at least one non-zero-length curve for a loft.");
        return;
      }

      // Mixing closed and open sections is rejected before any geometry is built.
      bool closed = curves[0].IsClosed;
      foreach (Curve crv in curves)
      {
        if (closed != crv.IsClosed)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Loft only works with only closed or only open curves");
          return;
        }
      }

      // Seam adjustment changes the input curves in place: it may reverse them and move their
      // seams.
      if (opt.AdjustSeams)
      {
        Point3d prevPt = curves[0].PointAtStart;
        Vector3d prevTan = curves[0].TangentAtStart;
        // Each closed curve is lined up with the point and tangent of the section before it. Open
        // curves only pass their own start point and tangent on to the next section.
        for (int i = 1; i <= curves.Count - 1; i++)
        {
          Curve crv = curves[i];
          if (crv.IsClosed)
          {
            double t = 0.0;
            crv.ClosestPoint(prevPt, out t);
            Point3d pt = crv.PointAt(t);
            Vector3d tan = crv.TangentAt(t);
            // The curve is reversed when the tangents point against each other, so all sections
            // run the same way.
            if (prevTan.IsParallelTo(tan, Math.PI / 2) < 0)
              crv.Reverse();

            double dist = crv.PointAtStart.DistanceTo(pt);
            double length = crv.GetLength();
            // The seam only moves when the nearest point is more than 1% of the curve length from
            // the current seam. For example, on a curve of length 200 it moves only if the
            // distance is above 2.
            if (dist > 0.01 * length)
              crv.ChangeClosedCurveSeam(t);

            prevPt = pt;
            prevTan = tan;
          }
          else
          {
            prevPt = crv.PointAtStart;
            prevTan = crv.TangentAtStart;
          }
        }
      }

      Brep[] breps = null;
      switch (opt.LoftFit)
      {
        case LoftSimplify.None:
          breps = Brep.CreateFromLoft(curves, startPt, endPt, opt.LoftType, opt.ClosedLoft);
          break;
        case LoftSimplify.Rebuild:
          breps = Brep.CreateFromLoftRebuild(curves, startPt, endPt, opt.LoftType, opt.ClosedLoft, opt.RebuildCount);
          break;
        case LoftSimplify.Refit:
          breps = Brep.CreateFromLoftRefit(curves, startPt, endPt, opt.LoftType, opt.ClosedLoft, opt.RefitTolerance);
          break;
      }

      // A loft that returns several pieces is joined at 1e-05, and the first joined brep is
      // output.
      if (breps != null && breps.Length > 0)
      {
        Brep brep = null;
        if (breps.Length == 1)
          brep = breps[0];
        else
          brep = Brep.JoinBreps(breps, 1e-05)[0];

        if (brep != null)
        {
          brep.Faces.SplitKinkyFaces();
          DA.SetData(0, brep);
        }
      }
      else
      {
        // After a failed loft, any invalid section gets a more specific error message.
        for (int i = 0; i <= curves.Count - 1; i++)
        {
          if (!curves[i].IsValid)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The loft failed, possibly because at least one of the sections is invalid");
            return;
          }
        }
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Loft failed, don't know why.");
      }
    }

    /// <summary>
    /// Exposure determines where in the panel a component icon will appear. 
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Loft_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{A7A41D0A-2188-4f7a-82CC-1A2C4E4EC850}");
  }
}
