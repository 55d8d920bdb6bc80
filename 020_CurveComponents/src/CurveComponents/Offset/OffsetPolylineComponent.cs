/*
 * Grasshopper component that offsets a planar polyline. It reads a curve and a distance, builds an
 * OffsetShape, turns it into an edge chain and splits the chain at self-crossings. It then tags
 * each edge's validity against the input and outputs every loop found, with a flag that is true
 * when the loop has no invalid edges. The chains of the current solution are kept so that baking
 * can add their annotated edges to Rhino.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.Geometry;

namespace CurveComponents.Offset
{
  /// <summary>
  /// Defines a polyline offset component for Grasshopper.
  /// </summary>
  public class OffsetPolylineComponent : GH_Component
  {
    /// <summary>
    /// Filled by SolveInstance and emptied in BeforeSolveInstance, so it holds one chain per solve
    /// of the current solution.
    /// </summary>
    private List<EdgeChain> _chains = new List<EdgeChain>();

    /// <summary>
    /// Create a new instance of the polyline offset component.
    /// </summary>
    public OffsetPolylineComponent()
      : base("Offset Polyline", "OP",
        "Offset a 2D polyline",
        "Curve", "Util")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Polyline", "P", "Polyline to offset", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Offset", "O", "Offset results", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Valid", "V", "Offset validity", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rhino.Geometry.Curve crv = null;
      if (!DA.GetData(0, ref crv))
        return;

      double dist = 0.0;
      if (!DA.GetData(1, ref dist))
        return;

      // Convert input geometry to a Rhino's native polyline.
      Polyline polyline;
      if (!crv.TryGetPolyline(out polyline))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset curve must be a polyline");
        return;
      }

      List<string> messages;
      // OffsetShape flattens, de-duplicates and closes polyline in place, since Polyline is a
      // reference type; its messages become warnings.
      var polylineShape = new OffsetShape(polyline, out messages);

      foreach (var msg in messages)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        
      var chain = polylineShape.CreateOffsetChain(dist);

      chain.ShatterSegments();

      // Validity is therefore measured against the flattened, closed polyline. It runs after
      // shattering so that each piece gets its own state.
      chain.ComputeValidity(polyline, dist);

      _chains.Add(chain);

      var subCurves = chain.FindLoops();

      var output = new List<Polyline>();
      var validities = new List<bool>();
      foreach (var sub in subCurves)
      {
        output.Add(sub.ToPolyline());
        validities.Add(!sub.ContainsInvalidEdges);
      }

      DA.SetDataList(0, output);
      DA.SetDataList(1, validities);
    }

    protected override void BeforeSolveInstance()
    {
      _chains.Clear();
    }

    /// <summary>
    /// Bakes the annotations of every kept chain into the active Rhino document before the standard
    /// bake.
    /// </summary>
    public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      foreach (var chain in _chains)
      {
        chain.AddToRhino();
      }

      base.BakeGeometry(doc, att, obj_ids);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("E2C6CAB3-91EA-4C01-900C-646642D3E436"); }
    }

  }
}
