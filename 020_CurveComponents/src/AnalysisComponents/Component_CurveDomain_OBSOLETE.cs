using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;

namespace AnalysisComponents
{
  /// <summary>
  /// Because the component has been modified, it's ID needed to be
  /// changed. This is to prevent people from upgrading components with
  /// slightly different parameters as well
  /// </summary>
  [Obsolete]
  public class Component_CurveDomain_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Returns the unique ID for this component.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{15AC45A8-B190-420a-BD66-E78ED6BCFAA4}"); }
    }

    /// <summary>
    /// Initializes a new instance of the CurveDomain class.
    /// </summary>
    public Component_CurveDomain_OBSOLETE() : base("Curve Domain", "Dom", "Retrieve the domain of a curve. This component is obsolete.", "Curve", "Analysis")
    {}

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // First, we need to retrieve all data from the input parameters.
      // We'll start by declaring variables and assigning them starting values.
      Curve C = null;

      // Next we need to retrieve the data from the input parameters and
      // store it in our local variables.
      if (!DA.GetData(0, ref C)) return;

      // We should now validate the data and warn the user if invalid data is supplied.
      if (!C.IsValid) return;

      // Finally assign the domain to the output parameter.
      DA.SetData(0, C.Domain);
    }

    /// <summary>
    /// The exposure of this component must be set to 'hidden' so the
    /// editor will not display it in the library panel.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// We do not wish to expose an icon for this component. This component
    /// will have been previously replaced by another component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return null; }}
  }
}
