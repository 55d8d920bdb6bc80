/*
 * Sweeps section curves between two rails and outputs the resulting Breps, working through several
 * attempts until one gives a non-empty result. Brep.CreateFromSweep is tried first at a tenth of
 * the document tolerance. If it fails, a SweepTwoRail with the same-height option retries up to
 * five times with doubling tolerances, then tries a rebuild, then a refit. Sweep2Upgrader lets
 * documents that hold an older component swap it for this one.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_Sweep2 : GH_Component
  {
    public Component_Sweep2()
      : base("Sweep2", "Swp2",
        "Create a sweep surface with two rail curves.",
        "Surface", "Freeform")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Rail 1", "R¹", "First rail curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Rail 2", "R²", "Second rail curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Sections", "S", "Section curves", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Same Height", "H", "Create a sweep with same-height properties.", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "S", "Resulting Brep", GH_ParamAccess.list);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.Sweep2_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{75164624-395A-4d24-B60B-6BF91CAB0194}"); }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve c_rail1 = null;
      Curve c_rail2 = null;
      List<Curve> c_sections = new List<Curve>();
      bool same_height = false;

      if (!DA.GetData<Curve>(0, ref c_rail1))
        return;
      if (!DA.GetData<Curve>(1, ref c_rail2))
        return;
      if (!DA.GetDataList<Curve>(2, c_sections))
        return;
      if (!DA.GetData(3, ref same_height))
        return;

      // An empty section list ends the solve without a message.
      if (c_sections.Count == 0)
        return;

      // Both rails must agree on closedness because the first rail's IsClosed alone decides
      // whether the sweep is closed.
      if (c_rail1.IsClosed != c_rail2.IsClosed)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Rails must both be open or both be closed");
        return;
      }

      // Try to solve the sweep using the SDK class first
      Brep[] brep = Brep.CreateFromSweep(c_rail1, c_rail2, c_sections, c_rail1.IsClosed, 0.1 * DocumentTolerance());
      // Results from CreateFromSweep go out directly, without the kink splitting that the fallback
      // results get.
      if (brep != null && brep.Length > 0)
      {
        DA.SetDataList(0, brep);
        return;
      }

      // Roll our own variation of the above
      SweepTwoRail sweep = new SweepTwoRail();
      sweep.ClosedSweep = c_rail1.IsClosed;
      sweep.SweepTolerance = 0.1 * DocumentTolerance();
      sweep.AngleToleranceRadians = 0.1 * DocumentAngleTolerance();
      sweep.MaintainHeight = same_height;
      // Example with a document tolerance of 0.01: attempts run at 0.001, 0.002, 0.004, 0.008 and
      // 0.016. If all of them fail, the tolerance has been doubled once more, to 0.032, before the
      // rebuild below; the angle tolerance doubles alongside it.
      for (int iteration = 1; iteration <= 5; iteration++)
      {
        brep = sweep.PerformSweep(c_rail1, c_rail2, c_sections);
        if (brep != null && brep.Length > 0)
          break;
        sweep.SweepTolerance *= 2.0;
        sweep.AngleToleranceRadians *= 2.0;
      }

      // The rebuild uses the sum of both rails' span counts; for example, rails of 3 and 5 spans
      // give 8.
      if (brep == null || brep.Length == 0)
        brep = sweep.PerformSweepRebuild(c_rail1, c_rail2, c_sections, c_rail1.SpanCount + c_rail2.SpanCount);
      // The refit goes back to the plain document tolerance.
      if (brep == null || brep.Length == 0)
        brep = sweep.PerformSweepRefit(c_rail1, c_rail2, c_sections, DocumentTolerance());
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

  /// <summary>
  /// Component that upgrades the old Sweep 2 with the new one.
  /// </summary>
  public class Sweep2Upgrader : IGH_UpgradeObject {
    public Sweep2Upgrader() {
    }

    public Guid UpgradeFrom { get { return new Guid("F2935F94-8E47-45df-919B-797044C1BACD"); } }
    /// <summary>
    /// A fresh Component_Sweep2 is built only to read its GUID, so the upgrade target always
    /// matches the component defined above.
    /// </summary>
    public Guid UpgradeTo { get { return new Component_Sweep2().ComponentGuid; } }
    public DateTime Version { get { return new DateTime(2012, 12, 06, 12, 30, 0); } }

    /// <summary>
    /// Returns null when the target is not a component; otherwise it hands the target to
    /// GH_UpgradeUtil.SwapComponents with the Component_Sweep2 GUID and returns that result.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document) {
      var component = target as IGH_Component;
      if (component == null) {
        return null;
      }
      return GH_UpgradeUtil.SwapComponents(component, this.UpgradeTo);
    }
  }

}
