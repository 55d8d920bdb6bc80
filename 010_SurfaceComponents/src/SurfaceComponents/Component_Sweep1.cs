/*
 * Sweeps a list of section curves along one rail curve and outputs the resulting Breps. The miter
 * input is clamped into the range 0 to 2 with a warning. A SweepOneRail is then configured from
 * the rail's closedness and the document tolerances. Three sweep methods are tried in turn, each
 * only if the previous one returned null or an empty array, and every resulting Brep is split at
 * kinks before output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_Sweep1 : GH_Component
  {
    public Component_Sweep1()
      : base("Sweep1", "Swp1",
        "Create a sweep surface with one rail curve.",
        "Surface", "Freeform")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Rail", "R", "Rail curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Sections", "S", "Section curves", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Miter", "M", "Kink miter type (0=None, 1=Trim, 2=Rotate)", GH_ParamAccess.item, 1);

      // Named values let the miter input offer None, Trim and Rotate by name; the cast is checked
      // because pManager[2] is typed as a general parameter.
      var p = pManager[2] as Grasshopper.Kernel.Parameters.Param_Integer;
      if (p != null)
      {
        p.AddNamedValue("None", 0);
        p.AddNamedValue("Trim", 1);
        p.AddNamedValue("Rotate", 2);
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "S", "Resulting Brep", GH_ParamAccess.list);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.Sweep1_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{BB6666E7-D0F4-41ec-A257-DF2371619F13}"); }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve c_rail = null;
      List<Curve> c_sections = new List<Curve>();
      int i_miter = 0;

      if (!DA.GetData<Curve>(0, ref c_rail))
        return;
      if (!DA.GetDataList<Curve>(1, c_sections))
        return;
      if (!DA.GetData(2, ref i_miter))
        return;

      if (c_sections.Count == 0)
        return;

      // Example: a miter of -1 becomes 0 and a miter of 5 becomes 2, each with a warning.
      if (i_miter < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid miter type");
        i_miter = 0;
      }
      else if (i_miter > 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid miter type");
        i_miter = 2;
      }

      SweepOneRail sweep = new SweepOneRail();
      // A closed rail produces a closed sweep.
      sweep.ClosedSweep = c_rail.IsClosed;
      sweep.SweepTolerance = DocumentTolerance();
      sweep.AngleToleranceRadians = DocumentAngleTolerance();
      sweep.MiterType = i_miter;

      Brep[] brep = sweep.PerformSweep(c_rail, c_sections);
      // First fallback: refitting at twice the document tolerance, for example 0.02 for a
      // tolerance of 0.01.
      if (brep == null || brep.Length == 0)
        brep = sweep.PerformSweepRefit(c_rail, c_sections, 2.0 * DocumentTolerance());
      // Last fallback: rebuilding with twice the rail's span count, for example 8 for a rail of 4
      // spans.
      if (brep == null || brep.Length == 0)
        brep = sweep.PerformSweepRebuild(c_rail, c_sections, c_rail.SpanCount * 2);
      if (brep == null || brep.Length == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sweep could not be created");
        return;
      }

      foreach (var b in brep)
        b.Faces.SplitKinkyFaces();
      DA.SetDataList(0, brep);
    }
  }
}
