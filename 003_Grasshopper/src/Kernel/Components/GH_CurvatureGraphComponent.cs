using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.GUI.HTML;
using Grasshopper.Resources;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Creates a Rhino 'CurvatureGraphComponent'
  /// </summary>
  public class GH_CurvatureGraphComponent : GH_Component
  {
    #region Internal Graph Access Class

    internal class GH_CurvatureGraph
    {
      internal Curve m_curve;
      internal int m_density;
      internal int m_scale;

      internal GH_CurvatureGraph(Curve curve, int density, int scale)
      {
        // The graph keeps its own copy, so later changes to the input curve do not alter what is
        // drawn.
        this.m_curve = curve.DuplicateCurve();
        this.m_density = density;
        this.m_scale = scale;
      }
    }

    #endregion

    /// <summary>
    /// One entry per solved curve; cleared in ClearData so graphs from earlier solutions are not
    /// drawn again.
    /// </summary>
    internal List<GH_CurvatureGraph> m_graphs = new List<GH_CurvatureGraph>();

    /// <summary>
    /// Initializes a new instance of the CurvatureGraphComponent class.
    /// </summary>
    public GH_CurvatureGraphComponent()
      : base("Curvature Graph", "CrvGraph", "Draws Rhino Curvature Graphs.", "Curve", "Analysis")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve for Curvature graph display", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Density", "D", "Sampling density of the Graph", GH_ParamAccess.item, 5);
      pManager.AddIntegerParameter("Scale", "S", "Scale of graph", GH_ParamAccess.item, 105);
      // The input curve is hidden so only the graph is previewed, not the curve as well.
      pManager.HideParameter(0);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      //No output parameters.
    }

    /// <summary>
    /// Clears the internal curvature graphs of this component.
    /// </summary>
    public override void ClearData()
    {
      base.ClearData();
      m_graphs.Clear();
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Curve crv = null;
      if (!DA.GetData(0, ref crv)) { return; }

      int density = 0;
      if (!DA.GetData(1, ref density)) { return; }

      int scale = 0;
      if (!DA.GetData(2, ref scale)) { return; }

      // Invalid curves are skipped silently, with no runtime message.
      if (!crv.IsValid) { return; }

      // Out-of-range inputs are clamped with a warning rather than failing; for example, density 0
      // becomes 1 and scale 5 becomes 20.
      if (density <= 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The Density of a curvature graph must be larger than zero.");
        density = 1;
      }
      if (scale < 20)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The Scale of a curvature graph must be larger than or equal to 20.");
        scale = 20;
      }

      GH_CurvatureGraph g = new GH_CurvatureGraph(crv.Value, density, scale);

      m_graphs.Add(g);
    }

    #region documentation
    protected internal override string HtmlHelp_Source()
    {

      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Curvature Graph";
      html.Description = "Renders a standard Rhino Curvature Graph. See the Rhino helpfile for details on settings.";
      html.ContactURI = "developer@vendor.example";

      return html.HtmlFormat();
    }
    #endregion

    /// <summary>
    /// Draws all of the curvature graphs (typically one), associated with this component.
    /// It overrides the base wires method since a curvature graph is a wire and does not
    /// have a preview rasterizable mesh format.
    /// </summary>
    /// <param name="args">Argument object neccessary only for custom devices.</param>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (m_graphs == null) { return; }
      if (m_graphs.Count == 0) { return; }

      Color clr = args.WireColour;
      // Selected components draw in the selection colour, like ordinary wire previews.
      if (Attributes.Selected) { clr = args.WireColour_Selected; }

      for (int i = 0; i <= m_graphs.Count - 1; i++)
      {
        // The last argument is a fixed value passed to the display pipeline for every graph.
        args.Display.DrawCurvatureGraph(
          m_graphs[i].m_curve, clr, m_graphs[i].m_scale, m_graphs[i].m_density, 2);
      }
    }

    /// <summary>
    /// Gets the desired exposure for this component.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Gets custom icon.
    /// </summary>
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Obj_CurvatureGraph_24x24; }
    }

    /// <summary>
    /// Gets the unique ID of this component.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{7376FE41-74EC-497e-B367-1FFE5072608B}"); } }

  }
}
