using System;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper;

namespace AnalysisComponents
{
  /// <summary>
  /// Obsolete component that tests whether a curve is closed.
  /// </summary>
  [Obsolete]
  public class Component_Closed_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentClosed class.
    /// </summary>
    public Component_Closed_OBSOLETE()
      : base("Closed [OBSOLETE]", "Cls", "This component is OBSOLETE. It has been replaced with a new version.", "Curve", "Analysis")
    { }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to test", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Closed", "C", "The curve close flag", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C)) { return; }
      // Invalid curves leave the output empty instead of reporting a close flag.
      if (!C.IsValid) { return; }

      DA.SetData(0, C.IsClosed);
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F2030FA9-DB3F-437e-9B50-5607DB6DAF87}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveClosed_24x24; }
    }

  }

  /// <summary>
  /// Replaces the obsolete component; its GUID must match UpgradeTo below so saved files upgrade.
  /// </summary>
  public class Component_Closed : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentClosed class.
    /// </summary>
    public Component_Closed()
      : base("Closed", "Cls", "Test if a curve is closed or periodic.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Closed", "C", "True if curve is closed or periodic", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Periodic", "P", "True if curve is periodic", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      if (!DA.GetData(0, ref curve)) { return; }

      // Periodic curves also count as closed, so Closed is true wherever Periodic is.
      DA.SetData(0, curve.IsClosed);
      DA.SetData(1, curve.IsPeriodic);
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{323F3245-AF49-4489-8677-7A2C73664077}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveClosed_24x24; }
    }
  }

  /// <summary>
  /// Upgrade Closed Component to Closed/Periodic Component.
  /// </summary>
  public class Upgrade_ClosedComponent : IGH_UpgradeObject
  {
    #region IGH_UpgradeObject Members

    public Guid UpgradeFrom
    {
      // Must match the obsolete component's ComponentGuid.
      get { return new Guid("{F2030FA9-DB3F-437e-9B50-5607DB6DAF87}"); }
    }

    public Guid UpgradeTo
    {
      // Must match Component_Closed's ComponentGuid.
      get { return new Guid("{323F3245-AF49-4489-8677-7A2C73664077}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2011, 12, 7, 16, 15, 0); }
    }

    /// <summary>
    /// Returns null when the target is not a component, which leaves it unchanged.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      IGH_Component old_component = target as IGH_Component;
      if (old_component == null)
        return null;
      IGH_Component new_component = GH_UpgradeUtil.SwapComponents(old_component, UpgradeTo);
      Grasshopper.Kernel.Parameters.Param_Boolean periodic_param = new Grasshopper.Kernel.Parameters.Param_Boolean();
      periodic_param.Name = "Periodic";
      periodic_param.NickName = "P";
      periodic_param.Description = "True if curve is periodic";
      // SwapComponents keeps the old single output; the Periodic output is added by hand so the
      // upgraded object matches the new layout.
      new_component.Params.RegisterOutputParam(periodic_param);

      return new_component;
    }
    #endregion IGH_UpgradeObject Members
  }
}
