/*
 * Outputs one item picked from a single source data tree, chosen by a branch path and an index,
 * and draws the picking widgets on the canvas. The attributes class lays out three rows: the
 * nickname, a path bar with a drop-down square, and a digit scroller for the index. Menu picks and
 * scroller changes write TreePath and TreeIndex on the owner and expire the solution. During
 * solving, CollectVolatileData_FromSources reads those two values, resolves a null path to the
 * tree's first path, clamps the index and stores the result as the only output item. Write and
 * Read save and restore both values, and rendering reads them back every frame so the widgets
 * match the owner.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

using Rhino.Geometry;

using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Resizable attributes whose height is fixed by Layout, so only the width changes; the path and
  /// index widgets are hit-tested against rectangles that Layout recomputes.
  /// </summary>
  public class GH_ItemPickerAttributes : GH_ResizableAttributes<GH_ItemPicker>
  {
    /// <summary>
    /// Public so that GH_ItemPicker.Read can push a loaded index into it when it creates the
    /// attributes during reading.
    /// </summary>
    public readonly GH_DigitScrollerBase m_scroller = new GH_DigitScrollerBase();

    public GH_ItemPickerAttributes(GH_ItemPicker owner) : base(owner) {
      // Layout runs before the scroller is configured and is what assigns the scroller its Bounds.
      Layout();
      m_scroller.ValueChanged += ScrollerValueChanged;
      m_scroller.AllowRadixDrag = false;
      m_scroller.AllowTextInput = true;
      m_scroller.DigitAlign = GH_DigitAlign.Justify;
      m_scroller.DecimalPlaces = 0;
      // Eight whole digits with a maximum of 99999999 fill the digit display, and zero decimals
      // keep the value a whole index; the minimum of 0 means the scroller itself never proposes a
      // negative index.
      m_scroller.Digits = 8;
      m_scroller.MinimumValue = 0;
      m_scroller.MaximumValue = 99999999;
      m_scroller.Prefix = "Index ";
    }

    #region Layout
    /// <summary>
    /// The height of 70 is also the fixed height set in Layout, so a resize can only widen the
    /// object beyond 150.
    /// </summary>
    protected override Size MinimumSize {
      get {
        return new Size(150, 70);
      }
    }

    /// <summary>
    /// Sizing grips exist only on the left and right edges, which matches the fixed height.
    /// </summary>
    protected override Padding SizingBorders {
      get {
        return new Padding(8, 0, 8, 0);
      }
    }

    /// <summary>
    /// Snaps the pivot to whole pixels, forces the height to MinimumSize.Height, then cuts rows at
    /// offsets 0–20, 20–40 and 42–62 from the top. Path and item are inset 8 px per side, and the
    /// item grows by one pixel so its outline drawn in RenderItemUI fits. Example: bounds at
    /// (100,50) and 150 wide give a path of X 108, Y 70, W 134, H 20 and an item of X 108, Y 92, W
    /// 135, H 21.
    /// </summary>
    protected override void Layout() {
      Pivot = GH_Convert.ToPoint(Pivot);
      Bounds = new RectangleF(Pivot.X, Pivot.Y, Bounds.Width, MinimumSize.Height);
      var name = GH_Convert.ToRectangle(RectangleF.FromLTRB(Bounds.X, Bounds.Y, Bounds.Right, Bounds.Y + 20));
      var path = GH_Convert.ToRectangle(RectangleF.FromLTRB(Bounds.X, Bounds.Y + 20, Bounds.Right, Bounds.Y + 40));
      var item = GH_Convert.ToRectangle(RectangleF.FromLTRB(Bounds.X, Bounds.Y + 42, Bounds.Right, Bounds.Y + 62));

      name.Inflate(0, 0);
      path.Inflate(-8, 0);
      item.Inflate(-8, 0);

      item.Width++;
      item.Height++;

      NameBounds = name;
      PathBounds = path;
      ItemBounds = item;
      m_scroller.Bounds = item;
    }

    Rectangle NameBounds
    {
      get;
      set;
    }

    Rectangle PathBounds
    {
      get;
      set;
    }

    Rectangle ItemBounds
    {
      get;
      set;
    }

    /// <summary>
    /// Text area of the path bar: the bar minus a square at its right end as wide as the bar is
    /// tall, e.g. 134 wide and 20 tall leaves 114.
    /// </summary>
    Rectangle PathNameBounds
    {
      get
      {
        var r = PathBounds;
        r.Width -= r.Height;
        return r;
      }
    }

    /// <summary>
    /// The square drop-down button at the right end of the path bar; with the example above X = 242
    /// − 20 = 222 and Width = 20.
    /// </summary>
    Rectangle PathMenuBounds
    {
      get
      {
        var r = PathBounds;
        r.X = r.Right - r.Height;
        r.Width = r.Height;
        return r;
      }
    }

    /// <summary>
    /// Hover flag for the drop-down square; RenderPathUI uses it to choose the highlighted look.
    /// </summary>
    bool OverDropDown
    {
      get;
      set;
    }

    /// <summary>
    /// True while the scroller owns a left-button drag; RenderItemUI then stops copying the owner's
    /// index into the scroller.
    /// </summary>
    bool DraggingIndex
    {
      get;
      set;
    }

    /// <summary>
    /// Skips the owner update when the integer value did not change, so repeated events at the same
    /// value do not expire the solution.
    /// </summary>
    private void ScrollerValueChanged(object sender, GH_DigitScrollerEventArgs e) {
      int newIndex = Convert.ToInt32(e.Value);
      if (Owner.TreeIndex == newIndex) return;
      Owner.TreeIndex = newIndex;
      Owner.ExpireSolution(true);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // With no button held, reacts only when the pointer crosses the drop-down edge. It captures
      // while inside so later moves keep arriving here to detect leaving, and releases on exit.
      if (e.Button == MouseButtons.None) {
        var contains = ((RectangleF)PathMenuBounds).Contains(e.CanvasLocation);
        if (OverDropDown != contains) {
          OverDropDown = contains;
          sender.Invalidate();
          Instances.CursorServer.ResetCursor(sender);
          return contains ? GH_ObjectResponse.Capture : GH_ObjectResponse.Release;
        }
      }

      // During an index drag, every move goes to the scroller; Refresh repaints at once instead of
      // waiting for an invalidated paint.
      if (e.Button == MouseButtons.Left && DraggingIndex) {
        m_scroller.MouseMove(e.WinFormsEventArgs, e.CanvasLocation);
        sender.Refresh();
        return GH_ObjectResponse.Capture;
      }

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // Widgets only react while ZoomFadeLow is above zero, the same condition under which
      // RenderPathUI and RenderItemUI draw them.
      if (e.Button == MouseButtons.Left && GH_Canvas.ZoomFadeLow > 0) {
        var contains = ((RectangleF)PathMenuBounds).Contains(e.CanvasLocation);
        if (contains) {
          var dropdown = new ToolStripDropDownMenu();
          // The "{first}" entry has a null Tag and is checked when no explicit path is set;
          // Menu_PathClicked tells it apart by that null Tag.
          var all = GH_DocumentObject.Menu_AppendItem(dropdown, "{first}", Menu_PathClicked, true, Owner.TreePath == null);
          all.ToolTipText = "Selects whatever path occurs first in the data tree";
          all.Tag = null;
          var tree = Owner.DataTree;
          if (tree != null && tree.PathCount > 0) {
            GH_DocumentObject.Menu_AppendSeparator(dropdown);
            foreach (var path in tree.Paths) {
              var selected = path.CompareTo(Owner.TreePath) == 0;
              var p = GH_DocumentObject.Menu_AppendItem(dropdown, path.ToString(), Menu_PathClicked, true, selected);
              // Each path entry carries its own GH_Path in Tag, which Menu_PathClicked reads back
              // as the chosen path.
              p.Tag = new GH_Path(path);
            }
          }

          dropdown.Show(sender, e.ControlLocation);

          return GH_ObjectResponse.Handled;
        }

        // A press in the scroller captures the mouse only when the scroller reports an action;
        // otherwise the click is marked handled without capture.
        var down = ((RectangleF)m_scroller.Bounds).Contains(e.CanvasLocation);
        if (down) {
          var handled = m_scroller.MouseDown(e.WinFormsEventArgs, e.CanvasLocation);
          DraggingIndex = handled != GH_DigitScrollerBase.GH_MouseAction.None;
          if (DraggingIndex)
            return GH_ObjectResponse.Capture;

          return GH_ObjectResponse.Handled;
        }

      }

      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // Ends the scroller drag and releases capture; clearing DraggingIndex lets RenderItemUI
      // resume syncing from the owner.
      if (e.Button == MouseButtons.Left && DraggingIndex) {
        m_scroller.MouseUp(e.WinFormsEventArgs, e.CanvasLocation);
        DraggingIndex = false;
        sender.Invalidate();
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    /// <summary>
    /// Replaces the base tooltip text only over the drop-down square or the scroller; elsewhere the
    /// base tooltip stays.
    /// </summary>
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e) {
      base.SetupTooltip(point, e);
      if (((RectangleF)PathMenuBounds).Contains(point)) {
        e.Text = "Click here to show all currently available paths";
        e.Description = null;
        return;
      }
      if (((RectangleF)m_scroller.Bounds).Contains(point)) {
        e.Text = "Click and drag to adjust the selected item within the current list";
        e.Description = null;
        return;
      }
    }

    /// <summary>
    /// Handles both kinds of menu entry. A null Tag selects "{first}" by clearing TreePath; control
    /// then falls through, the null Tag fails the GH_Path cast and the method returns.
    /// </summary>
    private void Menu_PathClicked(object sender, EventArgs e) {
      var item = sender as ToolStripMenuItem;
      if (item == null)
        return;
      if (item.Tag == null) {
        if (Owner.TreePath == null)
          return;
        Owner.RecordUndoEvent("Select {first}");
        Owner.TreePath = null;
        Owner.ExpireSolution(true);
      }
      var path = item.Tag as GH_Path;
      if (path == null)
        return;
      // Re-picking the current path returns early, so no undo record or recompute is made.
      if (Owner.TreePath != null && Owner.TreePath.CompareTo(path) == 0)
        return;
      // The undo record is taken before TreePath changes so that undo brings back the previous
      // path.
      Owner.RecordUndoEvent("Select " + path.ToString());
      Owner.TreePath = path;
      Owner.ExpireSolution(true);
    }
    #endregion

    #region Rendering
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) {
      switch (channel) {

        // Wires are drawn in their own channel; the object body follows in the Objects channel.
        case GH_CanvasChannel.Wires:
          RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
          break;

        case GH_CanvasChannel.Objects:

          var b = Bounds;
          // Skips all object drawing when the bounds, grown by 10 px, are off screen.
          if (!canvas.Viewport.IsVisible(ref b, 10f))
            return;

          var palette = GH_CapsuleRenderEngine.GetImpliedPalette(Owner);
          var pstyle = GH_CapsuleRenderEngine.GetImpliedStyle(palette, this);
          var cap = GH_Capsule.CreateCapsule(Bounds, palette);
          cap.AddInputGrip(InputGrip);
          cap.AddOutputGrip(OutputGrip);
          cap.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
          // The capsule holds drawing resources, so it is disposed right after rendering.
          cap.Dispose();

          canvas.SetSmartTextRenderingHint();

          RenderNickName(canvas, graphics, pstyle);
          RenderPathUI(canvas, graphics, pstyle);
          RenderItemUI(canvas, graphics, pstyle);

          // The cherry icon sits on the top-left corner and is drawn only while ZoomFadeMedium is
          // non-zero.
          if (GH_Canvas.ZoomFadeMedium > 0)
            RenderCherry(graphics, GH_Canvas.ZoomFadeMedium, Bounds.Location);

          graphics.SmoothingMode = SmoothingMode.HighQuality;
          break;
      }
    }

    /// <summary>
    /// Draws the nickname in the top row at 60% of the zoom fade alpha and skips it when the alpha
    /// falls below 5.
    /// </summary>
    void RenderNickName(GH_Canvas canvas, Graphics graphics, GH_PaletteStyle style) {
      var alpha = GH_Canvas.ZoomFadeLow;
      if (alpha < 5)
        return;

      var brush = new SolidBrush(Color.FromArgb(Convert.ToInt32(alpha * 0.6), style.Text));
      graphics.DrawString(Owner.NickName, GH_FontServer.StandardItalic, brush, NameBounds, GH_TextRenderingConstants.CenterCenter);
      brush.Dispose();
    }

    /// <summary>
    /// Draws the path bar: an 80% white fill, the drop-down square highlighted when hovered, a
    /// divider at full or 20% alpha, an outline, a shadow, the path text and a down-pointing
    /// triangle.
    /// </summary>
    void RenderPathUI(GH_Canvas canvas, Graphics graphics, GH_PaletteStyle style) {
      var alpha = GH_Canvas.ZoomFadeLow;
      if (alpha == 0)
        return;

      var menu = PathMenuBounds;

      var bg = new SolidBrush(Color.FromArgb(Convert.ToInt32(0.8 * alpha), Color.White));
      graphics.FillRectangle(bg, PathBounds);
      bg.Dispose();

      if (OverDropDown) {
        var highlight = new SolidBrush(Color.FromArgb(alpha, Color.White));
        graphics.FillRectangle(highlight, menu);
        highlight.Dispose();

        var pen_high = new Pen(Color.FromArgb(alpha, style.Edge));
        graphics.DrawLine(pen_high, menu.X, menu.Y, menu.X, menu.Bottom);
        pen_high.Dispose();
      } else {
        var pen_low = new Pen(Color.FromArgb(Convert.ToInt32(0.2 * alpha), style.Edge));
        graphics.DrawLine(pen_low, menu.X, menu.Y, menu.X, menu.Bottom);
        pen_low.Dispose();
      }

      var pen = new Pen(Color.FromArgb(alpha, style.Edge));
      graphics.DrawRectangle(pen, PathBounds);
      pen.Dispose();

      GH_GraphicsUtil.ShadowRectangle(graphics, PathBounds, 6, Convert.ToInt32(alpha * 0.1));

      var brush = new SolidBrush(Color.FromArgb(alpha, style.Text));
      // A null TreePath is shown as "{first}", matching the menu entry that clears it.
      if (Owner.TreePath == null) {
        graphics.DrawString("{first}", GH_FontServer.Standard, brush, PathNameBounds, GH_TextRenderingConstants.CenterCenter);
      } else {
        graphics.DrawString(Owner.TreePath.ToString(), GH_FontServer.Standard, brush, PathNameBounds, GH_TextRenderingConstants.CenterCenter);
      }

      // The triangle centre is snapped to whole pixels; the triangle spans 8 px across and 7 px
      // down from centre − 3 to centre + 4.
      var triangleCenter = new PointF(menu.X + 0.5f * menu.Width, menu.Y + 0.5f * menu.Height);
      triangleCenter = GH_Convert.ToPoint(triangleCenter);
      var triangle = new PointF[] {
        new PointF(triangleCenter.X - 4, triangleCenter.Y -3),
        new PointF(triangleCenter.X, triangleCenter.Y + 4),
        new PointF(triangleCenter.X + 4, triangleCenter.Y - 3)
      };
      graphics.FillPolygon(brush, triangle);
      brush.Dispose();
    }

    /// <summary>
    /// Draws the index scroller faded by the zoom alpha and outlines it.
    /// </summary>
    void RenderItemUI(GH_Canvas canvas, Graphics graphics, GH_PaletteStyle style) {
      var alpha = GH_Canvas.ZoomFadeLow;
      if (alpha == 0)
        return;

      // Outside a drag the owner's TreeIndex wins, so index changes from reading a file or from
      // undo show up here; during a drag the scroller's own value is left alone.
      if (!DraggingIndex && m_scroller.Value != Owner.TreeIndex)
        m_scroller.Value = Owner.TreeIndex;

      m_scroller.DrawBorder = false;
      // Color.FromArgb(alpha, colour) swaps only the alpha, so the scroller's colours follow the
      // zoom fade each frame.
      m_scroller.BottomColour = Color.FromArgb(alpha, m_scroller.BottomColour);
      m_scroller.TopColour = Color.FromArgb(alpha, m_scroller.TopColour);
      m_scroller.TextColour = Color.FromArgb(Convert.ToInt32(alpha*1.0), style.Text);

      // Clipping keeps the scroller's drawing inside its row.
      graphics.SetClip(m_scroller.Bounds);
      m_scroller.Render(graphics);
      graphics.ResetClip();

      var pen = new Pen(Color.FromArgb(alpha, style.Edge));
      var scroller = m_scroller.Bounds;
      // DrawRectangle draws one pixel past Width and Height, so shrinking by one puts the outline
      // on the rectangle that Layout enlarged by one.
      scroller.Width--;
      scroller.Height--;

      graphics.DrawRectangle(pen, scroller);
      pen.Dispose();
    }

    /// <summary>
    /// Paints the cherry icon from fixed offsets around the anchor. The anchor is moved by half a
    /// pixel so anti-aliased lines fall on pixel centres. In order: a faint ring shadow, two Bézier
    /// curves for the stem, a red gradient fruit with a white gloss spot, a green gradient leaf
    /// from two Béziers, and a lighter fold on the leaf.
    /// </summary>
    void RenderCherry(Graphics graphics, int alpha, PointF anchor) {
      graphics.SmoothingMode = SmoothingMode.HighQuality;
      anchor.X -= 0.5f;
      anchor.Y -= 0.5f;
      var stem_bounds = new RectangleF(anchor.X + 2, anchor.Y + 2, 12, 12);
      var stem_dimple = new RectangleF(anchor.X + 4, anchor.Y + 4, 5, 5);

      var stem_shadow = new Pen(Color.FromArgb(Convert.ToInt32(alpha * 0.1), Color.Black), 2f);
      graphics.DrawEllipse(stem_shadow, stem_bounds);
      stem_shadow.Dispose();

      var stem = new Pen(Color.FromArgb(alpha, 50, 0, 0), 2f);
      var ctrl_a0 = new PointF(anchor.X + 9.5f, anchor.Y + 5.0f);
      var ctrl_a1 = new PointF(anchor.X + 13.5f, anchor.Y + 1.0f);
      var ctrl_a2 = new PointF(anchor.X + 17.0f, anchor.Y - 2.0f);
      var ctrl_a3 = new PointF(anchor.X + 17.0f, anchor.Y - 8.0f);
      graphics.DrawBezier(stem, ctrl_a0, ctrl_a1, ctrl_a2, ctrl_a3);

      ctrl_a0 = new PointF(anchor.X + 17.0f, anchor.Y - 8.0f);
      ctrl_a1 = new PointF(anchor.X + 19.0f, anchor.Y - 6.0f);
      ctrl_a2 = new PointF(anchor.X + 20.0f, anchor.Y - 4.0f);
      ctrl_a3 = new PointF(anchor.X + 20.0f, anchor.Y - 0.0f);
      graphics.DrawBezier(stem, ctrl_a0, ctrl_a1, ctrl_a2, ctrl_a3);
      stem.Dispose();

      var c0 = new PointF(stem_bounds.Left + 1, stem_bounds.Top + 1);
      var c1 = new PointF(stem_bounds.Right - 1, stem_bounds.Bottom - 1);

      var circle = new LinearGradientBrush(c0, c1, Color.FromArgb(alpha, 255, 0, 0), Color.FromArgb(alpha, 150, 0, 0));
      circle.WrapMode = WrapMode.TileFlipXY;
      graphics.FillEllipse(circle, stem_bounds);
      circle.Dispose();

      var gloss = new SolidBrush(Color.FromArgb(Convert.ToInt32(alpha * 0.5), 255, 255, 255));
      graphics.FillEllipse(gloss, stem_dimple);
      gloss.Dispose();

      var leaf_path = new GraphicsPath();

      var blob_start_1 = new PointF(anchor.X + 18, anchor.Y - 9);
      var blob_end_1 = new PointF(anchor.X + 9, anchor.Y - 9);
      var blob_ctrl_1 = new PointF(anchor.X + 6, anchor.Y - 6.5f);
      var blob_ctrl_2 = new PointF(anchor.X + 6, anchor.Y - 1f);

      leaf_path.AddBezier(blob_start_1, blob_end_1, blob_ctrl_1, blob_ctrl_2);

      var blob_start_2 = new PointF(anchor.X + 6, anchor.Y - 1);
      var blob_end_2 = new PointF(anchor.X + 11, anchor.Y - 1f);
      var blob_ctrl_3 = new PointF(anchor.X + 18, anchor.Y - 1.5f);
      var blob_ctrl_4 = new PointF(anchor.X + 18, anchor.Y - 9);

      leaf_path.AddBezier(blob_start_2, blob_end_2, blob_ctrl_3, blob_ctrl_4);
      leaf_path.CloseFigure();

      var leaf = new LinearGradientBrush(blob_start_1, blob_ctrl_2, Color.FromArgb(alpha, 0, 100, 0), Color.FromArgb(alpha, 40, 150, 0));
      leaf.WrapMode = WrapMode.TileFlipXY;
      graphics.FillPath(leaf, leaf_path);
      leaf.Dispose();

      var fold = new PointF(anchor.X + 17.0f, anchor.Y - 8.0f);
      var fold_1 = new PointF(anchor.X + 11.0f, anchor.Y - 7.0f);
      var fold_2 = new PointF(anchor.X + 11.0f, anchor.Y - 4.0f);
      var fold_3 = new PointF(anchor.X + 7.0f, anchor.Y - 2.0f);

      leaf_path = new GraphicsPath();
      leaf_path.AddBezier(fold, fold_1, fold_2, fold_3);
      
      var fold_4 = new PointF(anchor.X + 7, anchor.Y - 2);
      var fold_5 = new PointF(anchor.X + 12, anchor.Y - 3);
      var fold_6 = new PointF(anchor.X + 12, anchor.Y - 6);
      var fold_7 = new PointF(anchor.X + 17, anchor.Y - 8);

      leaf_path.AddBezier(fold_4, fold_5, fold_6, fold_7);
      leaf_path.CloseFigure();
      graphics.FillPath(Brushes.YellowGreen, leaf_path);
      leaf_path.Dispose();
    }
    #endregion
  }

  /// <summary>
  /// A parameter with tree access whose own data, after solving, is the single picked item.
  /// </summary>
  public class GH_ItemPicker : GH_Param<IGH_Goo>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    /// <summary>
    /// Backing field for the preview Hidden flag.
    /// </summary>
    bool m_hidden;
    
    public GH_ItemPicker()
      : base(new GH_InstanceDescription("Cherry Picker", "Item", "Pick a single item from a data tree", "Params", "Util"), GH_ParamAccess.tree) {
    }

    public override void CreateAttributes() {
      m_attributes = new GH_ItemPickerAttributes(this);
    }

    protected override Bitmap Icon {
      get {
        return Grasshopper.Resources.Res_ObjectIcons.Obj_CherryPicker_24x24;
      }
    }

    public override GH_Exposure Exposure {
      get {
        return GH_Exposure.primary;
      }
    }

    public override Guid ComponentGuid {
      get { return new Guid("{0AB6ACBF-40A6-40E1-A14E-CF0C06268E68}"); }
    }

    /// <summary>
    /// A null path means "use whichever path comes first in the tree" at solve time, not a fixed
    /// branch.
    /// </summary>
    public GH_Path TreePath
    {
      get;
      set;
    }

    /// <summary>
    /// Not clamped here; each solve clamps it against the chosen branch, so a stored index may lie
    /// outside the current range.
    /// </summary>
    public int TreeIndex
    {
      get;
      set;
    }

    /// <summary>
    /// Returns the source's volatile data only with exactly one source; zero or several sources
    /// give null.
    /// </summary>
    public IGH_Structure DataTree
    {
      get
      {
        if (Sources.Count != 1)
          return null;

        return Sources[0].VolatileData;
      }
    }

    /// <summary>
    /// Returns the branch for TreePath, or branch 0 when TreePath is null; gives null with no tree
    /// or an empty tree.
    /// </summary>
    public IList DataList
    {
      get
      {
        var tree = DataTree;
        if (tree == null)
          return null;

        if (tree.PathCount == 0)
          return null;

        if (TreePath == null)
          return tree.Branch(0);
        return tree.Branch(TreePath);
      }
    }

    /// <summary>
    /// GH_ObjectWrapper is the goo created when a new instance of the data type is needed.
    /// </summary>
    protected override IGH_Goo InstantiateT() {
      return new GH_ObjectWrapper();
    }

    /// <summary>
    /// After the base collection, resolves the path, clamps the index and outputs one item, raising
    /// a runtime message for each case it cannot resolve. Clamp example: for a branch of 3 items,
    /// TreeIndex 7 warns and picks index 2, and TreeIndex −1 warns and picks index 0.
    /// </summary>
    protected override void CollectVolatileData_FromSources() {
      base.CollectVolatileData_FromSources();

      if (Sources.Count == 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No tree to cherry pick from");
        return;
      }

      if (Sources.Count > 1) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "It should not have been possible to assign more than one source");
        return;
      }

      // Makes the source collect its data first, so the tree read on the next line is current.
      Sources[0].CollectData();
      var tree = Sources[0].VolatileData;
      if (tree.PathCount == 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Data tree is empty");
        return;
      }

      var path = TreePath;
      // The "{first}" choice is resolved here against the tree being solved, so it follows
      // whatever path comes first.
      if (path == null) path = tree.Paths[0];

      if (!tree.PathExists(path)) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Path " + path.ToString() + " does not exist within the tree");
        return;
      }

      var branch = tree.Branch(path);
      if (branch == null || branch.Count == 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Path " + path.ToString() + " contains no items");
        return;
      }

      var index = TreeIndex;
      if (index < 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Index too low, will pick the first item in the list");
        index = 0;
      }
      if (index >= branch.Count) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Index too high, will pick the last item in the list");
        index = branch.Count - 1;
      }

      var item = branch[index];
      // Raw items that are not already goo are converted with GH_Convert.ToGoo; an item that
      // cannot be converted raises an error and is not output.
      var deep = item as IGH_Goo;
      if (deep == null) {
        deep = GH_Convert.ToGoo(item);
      }

      if (deep == null) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item in tree is not of a valid type");
        return;
      }

      // Clearing before appending leaves exactly one item in the output.
      m_data.Clear();
      m_data.Append(deep);
    }

    public override bool Write(GH_IWriter writer) {
      // The TreePath chunk is written only for an explicit path; Read treats a missing chunk as
      // null, meaning "{first}".
      if (TreePath != null) {
        var path_chunk = writer.CreateChunk("TreePath");
        TreePath.Write(path_chunk);
      }
      writer.SetInt32("ListIndex", TreeIndex);
      return base.Write(writer);
    }

    public override bool Read(GH_IReader reader) {
      // The index is read first so it can be pushed into the scroller of freshly created
      // attributes.
      TreeIndex = reader.GetInt32("ListIndex");
      // Attributes may not exist yet while reading; creating them here lets the scroller start at
      // the loaded index.
      if (Attributes == null) {
        CreateAttributes();
        ((GH_ItemPickerAttributes)Attributes).m_scroller.Value = TreeIndex;
      }

      var path_chunk = reader.FindChunk("TreePath");
      if (path_chunk == null) {
        TreePath = null;
      } else {
        var path = new GH_Path();
        path.Read(path_chunk);
        TreePath = path;
      }

      return base.Read(reader);
    }

    #region IGH_PreviewObject Members
    public bool Hidden {
      get {
        return m_hidden;
      }
      set {
        m_hidden = value;
      }
    }

    public bool IsPreviewCapable {
      get { return true; }
    }

    public BoundingBox ClippingBox {
      get { return Preview_ComputeClippingBox(); }
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args) {
      Preview_DrawMeshes(args);
    }

    public void DrawViewportWires(IGH_PreviewArgs args) {
      Preview_DrawWires(args);
    }
    #endregion

    #region IGH_BakeAwareObject Members
    /// <summary>
    /// Reports bake capability whenever any data is present, without checking whether that data can
    /// be baked.
    /// </summary>
    public bool IsBakeCapable {
      get { return !m_data.IsEmpty; }
    }

    public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids) {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Uses the document's default attributes when none are given, skips null and non-bake-aware
    /// items, and adds the id of each successful bake to obj_ids.
    /// </summary>
    public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids) {
      if (att == null)
        att = doc.CreateDefaultAttributes();

      foreach (var goo in m_data) {
        if (goo == null)
          continue;

        if (!(goo is IGH_BakeAwareData))
          continue;

        Guid new_id;
        var baker = (IGH_BakeAwareData)goo;
        if (baker.BakeGeometry(doc, att, out new_id))
          obj_ids.Add(new_id);
      }
    }
    #endregion
  }
}
