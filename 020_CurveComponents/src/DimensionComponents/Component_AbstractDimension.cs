/*
 * Base class for the dimension components: subclasses add one dimension object per solved item to
 * the shared _dims list, and this class draws, bounds and bakes them. ClearData empties the list
 * before a new solution. AfterSolveInstance then unions the dimensions' boxes into _box.
 * ClippingBox, DrawViewportWires and BakeGeometry all read the collected list. No outputs are
 * registered, so the dimensions exist only as preview and as baked objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  // ReSharper disable once InconsistentNaming
  public abstract class Component_AbstractDimension : GH_Component
  {
    // ReSharper disable once InconsistentNaming
    internal readonly List<IDimension> _dims = new List<IDimension>();

    // ReSharper disable once InconsistentNaming
    BoundingBox _box;

    protected Component_AbstractDimension(string name, string nickname, string description)
      : base(name, nickname, description, "Display", "Dimensions")
    {
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override void ClearData()
    {
      base.ClearData();
      // Reset here so boxes and dimensions from the previous solution do not linger.
      _box = BoundingBox.Empty;
      _dims.Clear();
    }

    protected override void AfterSolveInstance()
    {
      // Recomputed once after all items are solved, from the bounding box of every collected
      // dimension.
      _box = BoundingBox.Empty;
      foreach (IDimension d in _dims)
        _box.Union(d.BoundingBox);
    }

    public override BoundingBox ClippingBox { get {
      // Adding _box keeps the viewport from clipping dimensions that lie outside the base preview
      // bounds.
      BoundingBox box = base.ClippingBox;
      box.Union(_box);
      return box;
    }}

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);
      Color col = args.WireColour;
      // A selected component draws its dimensions in the selection colour.
      if (Attributes.Selected)
        col = args.WireColour_Selected;
      foreach (IDimension d in _dims)
        d.Draw(args.Display, args.Viewport, col);
    }

    public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      // Bake may be called without attributes; the document's default attributes are used in that
      // case.
      if (att == null)
        att = doc.CreateDefaultAttributes();
      base.BakeGeometry(doc, att, obj_ids);
      foreach (IDimension d in _dims)
      {
        Guid id;
        // Only dimensions whose bake succeeds contribute an id to obj_ids.
        if (d.BakeGeometry(doc, att, out id))
          obj_ids.Add(id);
      }
    }

  }
}
