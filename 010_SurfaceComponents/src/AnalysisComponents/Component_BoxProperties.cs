using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component which extracts a Box's properties
  /// Center, Diagonal, Area, Volume and Degeneracy.
  /// </summary>
  public class Component_BoxProperties : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BoxProperties"/> class.
    /// </summary>
    public Component_BoxProperties()
      : base("Box Properties", "BoxProp", "Get some properties of a box", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Box to analyze", GH_ParamAccess.item);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Center point of box", GH_ParamAccess.item);
      pManager.AddVectorParameter("Diagonal", "D", "Diagonal vector of box", GH_ParamAccess.item);
      pManager.AddNumberParameter("Area", "A", "Area of box", GH_ParamAccess.item);
      pManager.AddNumberParameter("Volume", "V", "Volume of box", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Degeneracy", "d", "Degeneracy of box", GH_ParamAccess.item);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Box box = Box.Unset;

      // Pull input
      if (!DA.GetData(0, ref box)) { return; }

      // Validate input and do calculations, set output
      if (box.IsValid)
      {
        DA.SetData(0, box.Center);
        // The diagonal runs from the parameter corner (0,0,0) to (1,1,1), so it follows the box
        // plane axes and interval directions.
        DA.SetData(1, box.PointAt(1, 1, 1) - box.PointAt(0, 0, 0));
        DA.SetData(2, box.Area);
        DA.SetData(3, box.Volume);

        // The count of zero-width intervals: 0 is a solid, 1 is flat, 2 is a line segment, and 3
        // is a point.
        int degeneracy = 0;
        if (box.X.IsSingleton) { degeneracy++; }
        if (box.Y.IsSingleton) { degeneracy++; }
        if (box.Z.IsSingleton) { degeneracy++; }

        DA.SetData(4, degeneracy);
      }      
      else
      {
        // Invalid input, so output invalid values

        DA.SetData(0, Point3d.Unset);
        DA.SetData(1, Vector3d.Unset);
        DA.SetData(2, double.NaN);
        DA.SetData(3, double.NaN);
        // A value of -1 marks an invalid box, so downstream logic can tell it apart from a real
        // count of 0 to 3.
        DA.SetData(4, -1);
      }
    }
    protected override System.Drawing.Bitmap Icon => Resources.BoxProperties_24x24;
    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{AF9CDB9D-9617-4827-BB3C-9EFD88C76A70}");
  }
}
