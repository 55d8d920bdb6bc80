using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component to Deconstruct a box into its constituent parts.
  /// </summary>
  public class Component_DeconstructBox : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_DeconstructBox"/> class.
    /// </summary>
    public Component_DeconstructBox()
      : base("Deconstruct Box", "DeBox", "Deconstruct a box into its constituent parts.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Base box", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Box plane", GH_ParamAccess.item);
      pManager.AddIntervalParameter("X", "X", "{x} dimension of box", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Y", "Y", "{y} dimension of box", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Z", "Z", "{z} dimension of box", GH_ParamAccess.item);
    }

    /// <summary> 
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">Data to manipulate</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Box.Unset fails IsValid, so a box that was never set stops at the check below.
      Box box = Box.Unset;

      // Now first get all input
      if (!DA.GetData(0, ref box)) { return; }

      // Some validation on the input
      if (!box.IsValid) { return; }

      // Set output
      DA.SetData(0, box.Plane);
      // The intervals are relative to the box plane and not to world coordinates; pair them with
      // the plane output.
      DA.SetData(1, box.X);
      DA.SetData(2, box.Y);
      DA.SetData(3, box.Z);
    }

    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{DB7D83B1-2898-4ef9-9BE5-4E94B4E2048D}");
    protected override System.Drawing.Bitmap Icon => Resources.DecomposeBox_24x24;
  }
}
