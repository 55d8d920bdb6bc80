using System;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.SurfaceComponents
{
  /// <summary>
  /// Defines the Grasshopper component.
  /// </summary>
  public class Component_RuledSurface : GH_Component
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public Component_RuledSurface() : base("Ruled Surface", "RuleSrf", "Create a surface between two curves.", "Surface", "Freeform") { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "First curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Second curve", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Ruled surface between A and B", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Both curves are required; if either input is missing, nothing is output.
      Curve crvA = null; if (!DA.GetData(0, ref crvA)) return;
      Curve crvB = null; if (!DA.GetData(1, ref crvB)) return;
      
      // A null result from the ruled surface leaves the output empty without a runtime message.
      Surface srf = NurbsSurface.CreateRuledSurface(crvA, crvB);
      if (srf == null)
      {
        return;
      }

      DA.SetData(0, srf);
    }

    /// <summary>
    /// Exposure determines where in the panel a component icon will appear. 
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{6E5DE495-BA76-42D0-9985-A5C265E9AECA}");

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.RuledSurface_24x24;
      }
    }
  }
}
