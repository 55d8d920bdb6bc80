/*
 * Computes plane-aligned bounding boxes, with union mode set by a boolean input rather than a menu
 * flag; the component is hidden from the toolbar. Every item's box is first computed in the
 * orientation plane's coordinates and collected into one list. That list is then either merged
 * into a single box or converted item by item. Both outputs are always written as lists, and union
 * mode produces one-element lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_BoundingBox_OBSOLETETOOCANTGETTHISONERIGHT: GH_Component
  {
    public Component_BoundingBox_OBSOLETETOOCANTGETTHISONERIGHT () : base("Bounding Box", "BBox", "Solve oriented geometry bounding boxes.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Content", "C", "Geometry to contain", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Union", "U", "Create a single unified box for all objects", GH_ParamAccess.item, false);
      pManager.AddPlaneParameter("Plane", "P", "BoundingBox orientation plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.HideParameter(2);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Aligned bounding box in world coordinates", GH_ParamAccess.list);
      pManager.AddBoxParameter("Box", "B", "Bounding box in orientation plane coordinates", GH_ParamAccess.list);
      pManager.HideParameter(1);
    }
    protected override void SolveInstance (IGH_DataAccess DA)
    {
      List<IGH_GeometricGoo> geo = new List<IGH_GeometricGoo>();
      if (!DA.GetDataList(0, geo)) { return; }
      if (geo.Count == 0) { return; }

      bool union = false;
      if (!DA.GetData(1, ref union)) { return; }

      Plane plane = Plane.WorldXY;
      if (!DA.GetData(2, ref plane)) { return; }
      if (!plane.IsValid) { return; }

      // Transforms world coordinates into plane coordinates, so the boxes gathered below are
      // aligned to the plane.
      Transform xform = Transform.ChangeBasis(Plane.WorldXY, plane);
      List<BoundingBox> bboxes = new List<BoundingBox>();
      for (int i = 0; i <= geo.Count - 1; i++)
      {
        if (geo[i] == null)
        {
          // Null inputs become BoundingBox.Empty, which keeps list positions matched to input
          // positions; later steps recognise these entries through IsValid.
          bboxes.Add(BoundingBox.Empty);
        } else
        {
          bboxes.Add(geo[i].GetBoundingBox(xform));
        }
      }

      if (union)
      {
        BoundingBox bbox = BoundingBox.Empty;
        foreach (BoundingBox b in bboxes)
        {
          // Invalid entries, including the placeholders for null items, are left out of the union.
          if (b.IsValid)
          {
            bbox.Union(b);
          }
        }

        // Places the plane-space extents on the plane to give the world-oriented box.
        Box box = new Box(plane, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z));
        DA.SetDataList(0, new Box[] { box });
        DA.SetDataList(1, new BoundingBox[] { bbox });

      } else
      {
        List<Box> boxes = new List<Box>();
        for(int i = 0; i <= bboxes.Count - 1; i++)
        {
          // For each item, an invalid box yields Box.Unset in the world output, while the second
          // output still receives that invalid BoundingBox itself, so both lists keep the input's
          // length.
          if (!bboxes[i].IsValid)
          {
            boxes.Add(Box.Unset);
          } else
          {
            Box box = new Box(plane, new Interval(bboxes[i].Min.X, bboxes[i].Max.X), new Interval(bboxes[i].Min.Y, bboxes[i].Max.Y), new Interval(bboxes[i].Min.Z, bboxes[i].Max.Z));
            boxes.Add(box);
          }
        }
        DA.SetDataList(0, boxes);
        DA.SetDataList(1, bboxes);
      }
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    public override Guid ComponentGuid { get { return new Guid("{87DF35C8-6E1D-4e2a-821A-7C1066714409}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.BoundingBox_24x24; } }
  }
}
