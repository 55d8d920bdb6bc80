/*
 * Computes plane-aligned bounding boxes of geometry, either one per input item or a single box
 * enclosing all items, depending on a "UnionBox" flag stored on the component. The menu item
 * toggles the flag. ValuesChanged copies it into the displayed message and into the access mode of
 * both outputs. SolveInstance must match that mode by writing single items in union mode and lists
 * otherwise. Each result is given twice: as a box oriented by the input plane in world space, and
 * as the raw box in that plane's own coordinates.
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
  public class Component_BoundingBox : GH_Component
  {
    /// <summary>
    /// ValuesChanged runs here so that output access and the message reflect the stored flag from
    /// the moment the component exists.
    /// </summary>
    public Component_BoundingBox () : base("Bounding Box", "BBox", "Solve oriented geometry bounding boxes.", "Surface", "Primitive") { ValuesChanged(); }
    protected override System.Drawing.Bitmap Icon { get { return Resources.BoundingBox_24x24; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    public override Guid ComponentGuid { get { return new Guid("{0BB3D234-9097-45db-9998-621639C87D3B}"); } }

    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Content", "C", "Geometry to contain", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "P", "BoundingBox orientation plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.HideParameter(1);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Aligned bounding box in world coordinates", GH_ParamAccess.list);
      pManager.AddBoxParameter("Box", "B", "Bounding box in orientation plane coordinates", GH_ParamAccess.list);
      pManager.HideParameter(1);
    }


    protected override void SolveInstance (IGH_DataAccess DA)
    {
      #region Check input
      List<IGH_GeometricGoo> geo = new List<IGH_GeometricGoo>();
      if (!DA.GetDataList(0, geo)) { return; }
      if (geo.Count == 0) { return; }

      Plane plane = Plane.WorldXY;
      if (!DA.GetData(1, ref plane)) { return; }
      if (!plane.IsValid) { return; }
      #endregion
      // Maps world coordinates into the orientation plane's coordinates, so each axis-aligned box
      // computed with this transform is aligned to the plane rather than to the world axes.
      Transform xform = Transform.ChangeBasis(Plane.WorldXY, plane);

      if (this.GetValue("UnionBox", false)) // combined box for all geometry
      {
        // Starts empty so that the first real box sets the extent; null items are skipped and add
        // nothing.
        BoundingBox combinedBox = BoundingBox.Empty;
        for (int i = 0; i <= geo.Count - 1; i++)
        {
          if (geo[i] == null) { continue; }
          var box = geo[i].GetBoundingBox(xform);
          combinedBox.Union(box);
        }
        // When no item gave a valid box, for example when every item was null, nothing is output
        // for this iteration.
        if (!combinedBox.IsValid) { return; }

        // Lays the plane-space Min/Max ranges back onto the plane, which turns them into a
        // world-space oriented box; a local x range of 0..2 becomes a 2-unit span along
        // plane.XAxis starting at the plane origin.
        Box combinedOutPut = new Box(plane, new Interval(combinedBox.Min.X, combinedBox.Max.X), new Interval(combinedBox.Min.Y, combinedBox.Max.Y), new Interval(combinedBox.Min.Z, combinedBox.Max.Z));
        DA.SetData(0, combinedOutPut);
        DA.SetData(1, combinedBox);

      } else // per geometry outputs
      {
        List<Box> worldBoxes = new List<Box>();
        List<Box> localBoxes = new List<Box>();
        for (int i = 0; i <= geo.Count - 1; i++)
        {
          // Null items get Box.Unset in both lists, so output index i always matches input index
          // i.
          if (geo[i] == null)
          {
            worldBoxes.Add(Box.Unset);
            localBoxes.Add(Box.Unset);
          } else
          {
            var boundingBox = geo[i].GetBoundingBox(xform);
            Box worldOrientedBbox = new Box(plane, new Interval(boundingBox.Min.X, boundingBox.Max.X), new Interval(boundingBox.Min.Y, boundingBox.Max.Y), new Interval(boundingBox.Min.Z, boundingBox.Max.Z));
            worldBoxes.Add(worldOrientedBbox);
            // Stays in plane coordinates, for the second output.
            localBoxes.Add(new Box(boundingBox));
          }
        }
        DA.SetDataList(0, worldBoxes);
        DA.SetDataList(1, localBoxes);
      }
    }

    #region ui
    protected override void AppendAdditionalComponentMenuItems (System.Windows.Forms.ToolStripDropDown menu)
    {
      System.Windows.Forms.ToolStripMenuItem unionBoxItem = GH_DocumentObject.Menu_AppendItem(menu, "Union Box", Menu_UnionBoxClicked, true, this.GetValue("UnionBox", false));
      unionBoxItem.ToolTipText = "When checked, a single box for all items in each list is returned";
    }

    private void Menu_UnionBoxClicked (object sender, EventArgs e)
    {
      // The undo record is named after the mode being left and is taken before the flag flips, so
      // undo restores that mode.
      if (this.GetValue("UnionBox", false))
      {
        this.RecordUndoEvent("Union Box");
      } else
      {
        this.RecordUndoEvent("Per Object Box");
      }
      
      this.SetValue("UnionBox", !this.GetValue("UnionBox", false));
      // Recomputes at once so that the outputs switch between item and list form.
      ExpireSolution(true);
    }

    protected override void ValuesChanged ()
    {
      // Output access must agree with SetData versus SetDataList in SolveInstance.
      if (this.GetValue("UnionBox", false))
      {
        this.Message = "Union Box";
        Params.Output[0].Access = GH_ParamAccess.item;
        Params.Output[1].Access = GH_ParamAccess.item;
      } else
      {
        this.Message = "Per Object";
        Params.Output[0].Access = GH_ParamAccess.list;
        Params.Output[1].Access = GH_ParamAccess.list;
      }
    }
    #endregion
  }
}
