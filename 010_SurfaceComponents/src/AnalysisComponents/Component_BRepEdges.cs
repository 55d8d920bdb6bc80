using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  /// <summary>
  /// Component which extracts the Naked, Interior and Non-Manifold edge curves from a Brep
  /// </summary>
  public class Component_BRepEdges : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BRepEdges"/> class.
    /// </summary>
    public Component_BRepEdges()
      : base("Brep Edges", "Edges", "Extract the edge curves of a brep.", "Surface", "Analysis")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Naked", "En", "Naked edge curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Interior", "Ei", "Interior edge curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Non-Manifold", "Em", "Non-Manifold edge curves", GH_ParamAccess.list);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep brep = null;

      // Pull input
      if (!DA.GetData(0, ref brep)) { return; }

      // Divide all curves into lists by edge-type
      List<GH_Curve> naked = new List<GH_Curve>();
      List<GH_Curve> interior = new List<GH_Curve>();
      List<GH_Curve> nonManifold = new List<GH_Curve>();

      for (int i = 0; i <= brep.Edges.Count - 1; i++)
      {
        BrepEdge edge = brep.Edges[i];

        // Edges with any other valence value match no case and are left out of every list.
        switch (edge.Valence)
        {
          case EdgeAdjacency.Naked:
            // The edge is cast to Curve and duplicated, so each output holds its own copy that
            // does not reference the brep.
            naked.Add(new GH_Curve(edge.DuplicateCurve()));
            break;
          case EdgeAdjacency.Interior:
            interior.Add(new GH_Curve(edge.DuplicateCurve()));
            break;
          case EdgeAdjacency.NonManifold:
            nonManifold.Add(new GH_Curve(edge.DuplicateCurve()));
            break;
        }
      }

      // Write all the lists to GH
      DA.SetDataList(0, naked);
      DA.SetDataList(1, interior);
      DA.SetDataList(2, nonManifold);
    }

    /// <summary>
    /// The exposure level lets the user pick which components should be exposed in the Grasshopper toolbar.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    /// <summary>
    /// This GUID identifies the component in saved files, so it must stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{0148A65D-6F42-414a-9DB7-9A9B2EB78437}");
    protected override System.Drawing.Bitmap Icon => Resources.BRepEdges_24x24;
  }
}
