using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component to extract all corners from a Box.
  /// </summary>
  public class Component_BoxCorners : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BoxCorners"/> class.
    /// </summary>
    public Component_BoxCorners()
      : base("Box Corners", "Box Corners", "Extract all 8 corners of a box.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Base box", GH_ParamAccess.item);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Corner A", "A", "Corner at {x=min, y=min, z=min}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner B", "B", "Corner at {x=max, y=min, z=min}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner C", "C", "Corner at {x=max, y=max, z=min}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner D", "D", "Corner at {x=min, y=max, z=min}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner E", "E", "Corner at {x=min, y=min, z=max}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner F", "F", "Corner at {x=max, y=min, z=max}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner G", "G", "Corner at {x=max, y=max, z=max}", GH_ParamAccess.item);
      pManager.AddPointParameter("Corner H", "H", "Corner at {x=min, y=max, z=max}", GH_ParamAccess.item);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="iData">Data access object.</param>
    protected override void SolveInstance(IGH_DataAccess iData)
    {
      // A default Box is overwritten by GetData. Its validity is never checked, so an invalid box
      // still yields eight corners.
      Box box = new Box();

      if (!iData.GetData(0, ref box)) { return; }

      // The output order A to H depends on the index order from GetCorners: the bottom four come
      // first, then the top four in the same cycle.
      Point3d[] corners = box.GetCorners();
      // The loop bound of 7 matches the eight registered outputs, so both must change together.
      for (int i = 0; i <= 7; i++)
        iData.SetData(i, corners[i]);
    }
    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{A10E8CDF-7C7A-4aac-AA70-DDB7010AB231}");
    protected override System.Drawing.Bitmap Icon => Resources.BoxCorners_24x24;

  }
}
