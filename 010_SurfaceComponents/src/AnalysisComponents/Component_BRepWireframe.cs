using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component which extracts the Wireframe Curves from an Object
  /// </summary>
  public class Component_BRepWireframe : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BRepWireframe"/> class.
    /// </summary>
    public Component_BRepWireframe()
      : base("Brep Wireframe", "Wires", "Extract the wireframe curves of a brep.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Density", "D", "Wireframe isocurve density", GH_ParamAccess.item, -1);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Wireframe", "W", "Wireframe curves", GH_ParamAccess.list);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Initialize targets
      Brep brep = null;   // No "invalid state" for a reference object
      // -1 is also the registered default. Anything below it is raised to -1 further down.
      int density = -1;   // -1 is GH default for any component dealing with curves and densit

      // Pull the stuff from GH
      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref density)) { return; }

      // The density is clamped to the range -1 to 99, which limits the number of isocurves a large
      // input can produce.
      density = Math.Max(density, -1);
      density = Math.Min(density, 99);

      // A brep with no isocurves at this density gives an empty or null array, which is handled
      // below.
      Curve[] curves = brep.GetWireframe(density);

      if(curves == null || curves.Length == 0)
      {
        // The warning is shown and nothing is output, so the output list stays empty.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No wireframe curves could be extracted from the object");
        return;
      }

      DA.SetDataList(0, curves);
    }

    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{AC750E41-2450-4f98-9658-98FEF97B01B2}");
    protected override System.Drawing.Bitmap Icon => Resources.BRepWireframe_24x24;
  }
}
