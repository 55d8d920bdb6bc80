/*
 * Draws the Galapagos solver node on the Grasshopper canvas and handles its mouse input: a fixed
 * 100 by 40 capsule with Genome and Fitness boxes on the left and an icon area on the right.
 * Layout sets the bounds, PrepareForRender builds a cached capsule from them, and ExpireLayout
 * discards it so the next render rebuilds it. Links are stored on the owner as object ids, Inputs
 * for sliders and Output for the fitness object, and are painted as wires and boxes by looking
 * each id up in the document on every render. Left-dragging near a grip starts a linking
 * interaction, right-clicking the Genome box opens a menu that rewrites Inputs, and
 * double-clicking opens the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;


namespace GalapagosComponents
{
  public class GalapagosObjectAttributes : GH_Attributes<GalapagosObject>
  {
    #region custom enums
    /// <summary>
    /// Records which hotspot the last tooltip hit test found, so SetupTooltip knows which text to
    /// show.
    /// </summary>
    private enum GP_TooltipMode
    {
      none,
      genes,
      galapagos,
      fitness
    }
    #endregion

    #region constructor
    public GalapagosObjectAttributes(GalapagosObject owner) : base(owner) { }
    #endregion

    #region input/output grips
    public override bool HasInputGrip { get { return false; } }
    public override bool HasOutputGrip { get { return false; } }
    #endregion

    #region layout
    /// <summary>
    /// Inner body of the node; the hotspot boxes, grips and capsule are all derived from it, while
    /// Bounds is a margin larger.
    /// </summary>
    private RectangleF m_objectBounds;
    /// <summary>
    /// Cached capsule shape; null means it must be rebuilt by PrepareForRender before it can be
    /// drawn.
    /// </summary>
    private GH_Capsule m_capsule;

    protected override void Layout()
    {
      // Size is fixed regardless of how many sliders are linked. With the pivot at (0,0) the body
      // is (0,0,100,40) and, after inflating by 10 on every side, Bounds becomes (-10,-10,120,60).
      m_objectBounds = new RectangleF(Pivot.X, Pivot.Y, 100, 40);

      RectangleF rec = m_objectBounds;
      rec.Inflate(10, 10);
      Bounds = rec;
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();
      // Disposing and clearing the capsule makes PrepareForRender create a new one at the current
      // bounds; without this the capsule would keep drawing at the old position after a move.
      if (m_capsule != null)
      {
        m_capsule.Dispose();
        m_capsule = null;
      }
    }
    #endregion

    #region events
    #region pick region
    public override bool IsPickRegion(PointF pt)
    {
      // Picks use the inflated Bounds, so clicks in the 10-unit margin still select the node.
      return Bounds.Contains(pt);
    }
    #endregion

    #region tooltips
    private GP_TooltipMode m_ttip_mode;

    /// <summary>
    /// Must run before SetupTooltip, because it stores the hit box in m_ttip_mode for SetupTooltip
    /// to read. Points in the margin or outside every box return false and leave the mode at none.
    /// </summary>
    public override bool IsTooltipRegion(PointF pt)
    {
      m_ttip_mode = GP_TooltipMode.none;
      if (GeneBox.Contains(pt)) { m_ttip_mode = GP_TooltipMode.genes; return true; }
      if (GalapagosBox.Contains(pt)) { m_ttip_mode = GP_TooltipMode.galapagos; return true; }
      if (FitnessBox.Contains(pt)) { m_ttip_mode = GP_TooltipMode.fitness; return true; }
      return false;
    }

    public override bool TooltipEnabled
    {
      get { return true; }
    }

    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      // The galapagos mode has no case of its own and is served by the default branch.
      switch (m_ttip_mode)
      {
        case GP_TooltipMode.none:
          return;
        case GP_TooltipMode.genes:
          e.Icon = GalapagosComponents.Resources.Chromosome_24x24;
          e.Title = "Galapagos Genetic Input";
          e.Text = "Define all the sliders that are part of the Genome.";
          e.Description =
            "Galapagos can operate on any number of Slider objects. You'll have assign certain sliders to the Galapagos object for them to become part of the 'Genome'. It is best if you can limit the slider range as much as possible, as this reduces the size of the search space." + Environment.NewLine + Environment.NewLine +
            "You can reference sliders in the same way you can make connections to regular Grasshopper parameters.";
          break;
        case GP_TooltipMode.fitness:
          e.Icon = GalapagosComponents.Resources.Fitness_24x24;
          e.Title = "Galapagos Fitness Input";
          e.Text = "Define the numbers that represent the fitness.";
          e.Description =
            "Galapagos requires a single Parameter which provides a fitness value. As Galapagos runs, it will attempt to maximize or minimize this fitness. If the parameter contains multiple values, the average will be used. Fitness parameters need not be number parameters. You can use any data type that can be auto-converted into a number." + Environment.NewLine + Environment.NewLine +
            "You can reference a fitness parameter in the same way you can make connections to regular Grasshopper parameters. Both floating and output parameters are allowed.";
          break;
        default:
          e.Icon = GalapagosComponents.Resources.Galapagos_24x24;
          e.Title = "Galapagos Evolutionary Solver";
          e.Text = "Double click to open the Galapagos editor.";
          e.Description = string.Empty;
          break;
      }
    }
    #endregion
    #endregion

    #region hotspots
    /// <summary>
    /// Upper-left 50 by 20 box of the body. With the body at (0,0,100,40) this is (5,0,50,20).
    /// </summary>
    public RectangleF GeneBox
    {
      get
      {
        RectangleF rec = m_objectBounds;
        rec.X += 5;
        rec.Width = 50;
        rec.Height = 20;
        return rec;
      }
    }
    /// <summary>
    /// Same box moved down by its own height, so with the body at (0,0) it is (5,20,50,20).
    /// </summary>
    public RectangleF FitnessBox
    {
      get
      {
        RectangleF rec = GeneBox;
        rec.Y = rec.Bottom;
        return rec;
      }
    }
    /// <summary>
    /// Right part of the body, full height, starting 55 units in. With the body at (0,0,100,40)
    /// this is (55,0,45,40).
    /// </summary>
    public RectangleF GalapagosBox
    {
      get
      {
        RectangleF rec = m_objectBounds;
        rec.X += 55;
        rec.Width -= 55;
        return rec;
      }
    }

    /// <summary>
    /// On the left edge of the body at the vertical middle of the Genome box; (0,10) for a body at
    /// (0,0).
    /// </summary>
    public PointF GeneGrip
    {
      get
      {
        RectangleF rec = GeneBox;
        return new PointF(m_objectBounds.X, rec.Y + 0.5f * rec.Height);
      }
    }

    /// <summary>
    /// On the bottom edge of the body at the horizontal middle of the Fitness box; (30,40) for a
    /// body at (0,0).
    /// </summary>
    public PointF FitnessGrip
    {
      get
      {
        RectangleF rec = FitnessBox;
        return new PointF(rec.X + 0.5f * rec.Width, m_objectBounds.Bottom);
      }
    }
    #endregion

    #region mouse events
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // A left press within 10 canvas units of a grip hands control to a linking interaction bound
      // to the owner; the gene grip is tested first, so if both were in range the gene link would
      // win.
      if (e.Button == MouseButtons.Left)
      {
        double dst_gene = GH_GraphicsUtil.Distance(e.CanvasLocation, GeneGrip);
        if (dst_gene <= 10)
        {
          GalapagosGenomeLinker gene_mouse = new GalapagosGenomeLinker(sender, e, Owner);
          sender.ActiveInteraction = gene_mouse;
          return GH_ObjectResponse.Handled;
        }

        double dst_fitness = GH_GraphicsUtil.Distance(e.CanvasLocation, FitnessGrip);
        if (dst_fitness <= 10)
        {
          GalapagosFitnessLinker fitness_mouse = new GalapagosFitnessLinker(sender, e, Owner);
          sender.ActiveInteraction = fitness_mouse;
          return GH_ObjectResponse.Handled;
        }
      }

      if (e.Button == MouseButtons.Right)
      {
        // Right-click only opens the genome menu inside the Genome box; anywhere else the base
        // class handles it.
        if (GeneBox.Contains(e.CanvasLocation))
        {
          ShowGenomeMenu(e.ControlLocation);
          return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDown(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only the inner body counts, so a double-click in the 10-unit margin falls through to the
      // base class.
      if (m_objectBounds.Contains(e.CanvasLocation))
      {
        Owner.DisplayEditor();
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }
    #endregion

    #region context menu
    /// <summary>
    /// Both counts are reset first, so they come back as zero when the owner has no document.
    /// Sliders are recognised by their component id, and a slider counts as selected when its
    /// attributes are.
    /// </summary>
    private void SliderStatistics(ref int sliderCount, ref int sliderCountSelected)
    {
      sliderCount = 0;
      sliderCountSelected = 0;

      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;

      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        if (obj.ComponentGuid == GH_NumberSlider.SliderGuid)
        {
          sliderCount++;
          if (obj.Attributes.Selected)
            sliderCountSelected++;
        }
      }
    }

    private void ShowGenomeMenu(Point pt)
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;

      // The menu offers whole-list replacement (all or selected sliders) and a submenu that
      // removes links one at a time, where hovering an entry outlines that slider on the canvas.
      ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
      menu.ShowItemToolTips = true;
      menu.ShowImageMargin = true;

      menu.Closing += Menu_GeneMenuClosing;

      int all_sliders = 0;
      int selected_sliders = 0;
      // The counts only decide whether the two link items are enabled; an item with zero matching
      // sliders is greyed out.
      SliderStatistics(ref all_sliders, ref selected_sliders);

      ToolStripMenuItem link_all = GH_DocumentObject.Menu_AppendItem(menu, "All Sliders", Menu_AllSliders, all_sliders > 0);
      ToolStripMenuItem link_selec = GH_DocumentObject.Menu_AppendItem(menu, "Selected Sliders", Menu_SelectedSliders, selected_sliders > 0);
      link_all.ToolTipText = "Create a link to all the Number Slider objects in the document";
      link_selec.ToolTipText = "Create a link to all the selected Number Slider objects in the document";

      GH_DocumentObject.Menu_AppendSeparator(menu);

      ToolStripMenuItem sub_menu = GH_DocumentObject.Menu_AppendItem(menu, "Remove Slider");
      ToolStripMenuItem remove_all = GH_DocumentObject.Menu_AppendItem(sub_menu.DropDown, "Remove All", Menu_RemoveAll);
      remove_all.ToolTipText = "Remove all gene associations";

      if (Owner.Inputs.Count == 0)
        remove_all.Enabled = false;

      // One removal entry per linked id whose object can still be found, so the submenu may hold
      // fewer entries than Inputs. Each entry keeps its id in Tag, which the click and hover
      // handlers read back.
      for (int i = 0; i < Owner.Inputs.Count; i++)
      {
        Guid id = Owner.Inputs[i];
        IGH_DocumentObject src = doc.FindObject(id, true);
        if (src == null) continue;

        string name = src.NickName;
        // Sliders are listed by their implied nickname rather than the plain NickName used for
        // other objects.
        if (src is GH_NumberSlider)
          name = (src as GH_NumberSlider).ImpliedNickName;

        ToolStripMenuItem ts_slider = GH_DocumentObject.Menu_AppendItem(sub_menu.DropDown, name, Menu_RemoveSlider);
        ts_slider.Tag = id;
        ts_slider.MouseEnter += Menu_RemoveSliderMouseEnter;
        ts_slider.MouseLeave += Menu_RemoveSliderMouseLeave;
      }

      menu.Show(Grasshopper.Instances.ActiveCanvas, pt);
      // The highlight painter is attached while the menu is open and detached again in
      // Menu_GeneMenuClosing.
      Grasshopper.Instances.ActiveCanvas.CanvasPostPaintObjects += Menu_CanvasPaintSliderHighlight;
    }

    void Menu_AllSliders(object sender, EventArgs e)
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;
      // The undo record is taken before Inputs is cleared, so undo can return to the earlier set
      // of links.
      Owner.RecordUndoEvent("Galapagos Gene change");

      // Clearing first means the command replaces the links instead of adding to them; sliders
      // here are picked by type, not by component id as in SliderStatistics.
      Owner.Inputs.Clear();
      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        if (obj == null) continue;

        if (obj is GH_NumberSlider)
          Owner.Inputs.Add(obj.InstanceGuid);
      }

      // Expiring the layout and invalidating the canvas makes the new wires and boxes appear at
      // once.
      ExpireLayout();
      Grasshopper.Instances.InvalidateCanvas();
    }
    void Menu_SelectedSliders(object sender, EventArgs e)
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;
      Owner.RecordUndoEvent("Galapagos Gene change");

      // Replaces the links with the selected sliders only; an object must be both selected and a
      // number slider to be added.
      Owner.Inputs.Clear();
      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        if (obj == null) continue;
        if (!obj.Attributes.Selected) continue;

        if (obj is GH_NumberSlider)
          Owner.Inputs.Add(obj.InstanceGuid);
      }

      ExpireLayout();
      Grasshopper.Instances.InvalidateCanvas();
    }

    /// <summary>
    /// The clicked entry's Tag holds the id added in ShowGenomeMenu; that id is removed from
    /// Inputs.
    /// </summary>
    void Menu_RemoveSlider(object sender, EventArgs e)
    {
      ToolStripMenuItem menu = sender as ToolStripMenuItem;
      if (menu == null) return;

      Owner.RecordUndoEvent("Galapagos Gene change");

      Owner.Inputs.Remove((Guid)menu.Tag);

      ExpireLayout();
      Grasshopper.Instances.InvalidateCanvas();
    }
    /// <summary>
    /// Empties the genome entirely; this entry is disabled in the menu when Inputs is already
    /// empty.
    /// </summary>
    void Menu_RemoveAll(object sender, EventArgs e)
    {
      Owner.RecordUndoEvent("Galapagos Gene change");

      Owner.Inputs.Clear();

      ExpireLayout();
      Grasshopper.Instances.InvalidateCanvas();
    }

    /// <summary>
    /// Id of the slider under the hovered removal entry, or Guid.Empty when none is hovered; read
    /// by the post-paint highlight.
    /// </summary>
    Guid m_highlight = Guid.Empty;
    /// <summary>
    /// Each hover change invalidates the canvas so the highlight moves with the mouse.
    /// </summary>
    void Menu_RemoveSliderMouseEnter(object sender, EventArgs e)
    {
      m_highlight = (Guid)(sender as ToolStripMenuItem).Tag;
      Grasshopper.Instances.InvalidateCanvas();
    }
    void Menu_RemoveSliderMouseLeave(object sender, EventArgs e)
    {
      m_highlight = Guid.Empty;
      Grasshopper.Instances.InvalidateCanvas();
    }

    /// <summary>
    /// Undoes the subscriptions made in ShowGenomeMenu and clears the highlight, then repaints so
    /// no outline is left behind.
    /// </summary>
    void Menu_GeneMenuClosing(object sender, EventArgs e)
    {
      m_highlight = Guid.Empty;
      (sender as ToolStripDropDownMenu).Closing -= Menu_GeneMenuClosing;
      Grasshopper.Instances.ActiveCanvas.CanvasPostPaintObjects -= Menu_CanvasPaintSliderHighlight;
      Grasshopper.Instances.InvalidateCanvas();
    }

    /// <summary>
    /// Runs after the canvas objects are painted, so the outline sits on top of the slider. The
    /// rectangle is 3 units outside the slider's bounds and drawn with a 3-wide dark red pen.
    /// </summary>
    void Menu_CanvasPaintSliderHighlight(GH_Canvas sender)
    {
      if (m_highlight == Guid.Empty) return;

      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;

      IGH_DocumentObject obj = doc.FindObject(m_highlight, true);
      if (obj == null) return;

      Rectangle r = GH_Convert.ToRectangle(obj.Attributes.Bounds);
      r.Inflate(3, 3);

      Pen pen = new Pen(Color.DarkRed, 3.0f);
      sender.Graphics.DrawRectangle(pen, r);
      pen.Dispose();
    }
    #endregion

    #region overrides
    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_capsule == null)
      {
        // Built only when the cache is empty; both input grips are added from the grip positions
        // so the drawn grips line up with the mouse hit tests.
        m_capsule = GH_Capsule.CreateCapsule(m_objectBounds, GH_Palette.Black, 3, 6);
        m_capsule.SetJaggedEdges(false, true);
        m_capsule.Font = GH_FontServer.Large;
        m_capsule.TextOrientation = GH_Orientation.horizontal_center;

        m_capsule.AddInputGrip(GeneGrip.Y);
        m_capsule.AddInputGrip(FitnessGrip.X, FitnessGrip.Y);
      }
    }
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // Boxes and wires go on the Groups channel so they sit underneath objects; the linked boxes
      // only appear while the node is selected.
      if (channel == GH_CanvasChannel.Groups)
      {
        if (Selected)
          RenderRemoteBoxes(graphics);
        RenderWires(graphics);
      }

      if (channel == GH_CanvasChannel.Objects)
      {
        // Nothing is drawn on the Objects channel until PrepareForRender has made the capsule.
        if (m_capsule != null)
        {
          m_capsule.Render(graphics, Selected, false, false);

          StringFormat fmt = new StringFormat();
          fmt.Alignment = StringAlignment.Near;
          fmt.LineAlignment = StringAlignment.Center;
          fmt.Trimming = StringTrimming.EllipsisCharacter;
          fmt.FormatFlags = StringFormatFlags.NoWrap;

          graphics.DrawString("Genome", GH_FontServer.Standard, Brushes.Black, GeneBox, fmt);
          graphics.DrawString("Fitness", GH_FontServer.Standard, Brushes.Black, FitnessBox, fmt);

          RectangleF rec = GalapagosBox;
          // Centre of the icon area, floored to whole units. With GalapagosBox at (55,0,45,40) the
          // centre is (77.5,20), floored to (77,20), and the 24 by 24 icon is drawn at (65,8).
          int px = Convert.ToInt32(Math.Floor(0.5f * (rec.Left + rec.Right)));
          int py = Convert.ToInt32(Math.Floor(0.5f * (rec.Top + rec.Bottom)));
          graphics.DrawImage(Owner.Icon_24x24, new Rectangle(px - 12, py - 12, 24, 24));
        }
      }
    }
    #endregion

    #region remote boxes and wire painting
    private void RenderRemoteBoxes(Graphics G)
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;
      // The fitness object gets the green box and each linked slider the pink one; ids that no
      // longer resolve are skipped inside RenderRemoteBox.
      RenderRemoteBox(G, doc, Owner.Output, TargetBoxFill, TargetBoxEdge);
      foreach (Guid id in Owner.Inputs)
      {
        RenderRemoteBox(G, doc, id, SourceBoxFill, SourceBoxEdge);
      }
    }
    private void RenderRemoteBox(Graphics G, GH_Document doc, Guid id, Brush fill, Pen edge)
    {
      IGH_DocumentObject src = doc.FindObject(id, true);
      if (src == null) return;

      Rectangle bounds = GH_Convert.ToRectangle(src.Attributes.Bounds);
      // The box sits 3 units outside the object so it frames it rather than covering its edge.
      bounds.Inflate(3, 3);

      G.FillRectangle(fill, bounds);
      G.DrawRectangle(edge, bounds);
    }

    void RenderWires(Graphics G)
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null) return;

      // A selected node uses the thick pens, which end in an arrow; otherwise the faint thin pens
      // are used.
      if (Selected)
      {
        RenderTargetWire(G, doc, Owner.Output, FitnessGrip, TargetWire_Thick);
        foreach (Guid id in Owner.Inputs)
        {
          RenderWire(G, doc, id, GeneGrip, SourceWire_Thick);
        }
      }
      else
      {
        RenderTargetWire(G, doc, Owner.Output, FitnessGrip, TargetWire_Thin);
        foreach (Guid id in Owner.Inputs)
        {
          RenderWire(G, doc, id, GeneGrip, SourceWire_Thin);
        }
      }
    }
    void RenderWire(Graphics G, GH_Document doc, Guid id, PointF grip, Pen edge)
    {
      IGH_DocumentObject src = doc.FindObject(id, true);
      if (src == null) return;

      Rectangle bounds = GH_Convert.ToRectangle(src.Attributes.Bounds);
      // When selected the wire ends 5 units out, just beyond the 3-unit highlight box around the
      // slider.
      if (Selected) bounds.Inflate(5, 5);
      GraphicsPath path = SourceWirePath(grip, bounds);

      G.DrawPath(edge, path);
    }
    void RenderTargetWire(Graphics G, GH_Document doc, Guid id, PointF grip, Pen edge)
    {
      IGH_DocumentObject src = doc.FindObject(id, false);
      if (src == null) return;

      Rectangle bounds = GH_Convert.ToRectangle(src.Attributes.Bounds);
      if (Selected) bounds.Inflate(5, 5);
      GraphicsPath path = null;
      // A top-level fitness object gets a wire ending at its top centre; otherwise the wire ends
      // at the middle of its right edge.
      if (src.Attributes.IsTopLevel)
        path = FloatingTargetWirePath(grip, bounds);
      else
        path = LinkedTargetWirePath(grip, bounds);

      G.DrawPath(edge, path);
    }
    #endregion

    #region boilerplate code from GH_Param<T>
    /// <summary>
    /// The wire starts at the grip and ends at the point of the target box closest to it. The first
    /// control point lies left of the grip by half that distance, so the wire leaves leftwards.
    /// Example: anchor (0,10), closest point (-100,10) gives distance 100 and control (-50,10).
    /// </summary>
    public static GraphicsPath SourceWirePath(PointF anchor, RectangleF target)
    {
      PointF end = GH_GraphicsUtil.BoxClosestPoint(anchor, target);
      float dist = GH_GraphicsUtil.Distance(anchor, end);

      GraphicsPath path = new GraphicsPath();
      path.AddBezier(anchor, new PointF(anchor.X - 0.5f * dist, anchor.Y), end, end);
      return path;
    }

    public static GraphicsPath FloatingTargetWirePath(PointF anchor, RectangleF target)
    {
      // Ends at the top centre of the target and leaves the grip straight down. Example: anchor
      // (30,40), end (30,100) gives dy 60 and both controls at (30,70). dy is held to at least 5
      // so nearly level ends still bend.
      PointF end = new PointF(target.X + 0.5f * target.Width, target.Top);
      float dy = Math.Abs(anchor.Y - end.Y);
      if (dy < 5.0f) dy = 5.0f;

      GraphicsPath path = new GraphicsPath();
      path.AddBezier(anchor, new PointF(anchor.X, anchor.Y + dy / 2.0f), new PointF(end.X, end.Y - dy / 2.0f), end);
      return path;
    }

    public static GraphicsPath LinkedTargetWirePath(PointF anchor, RectangleF target)
    {
      // Ends at the middle of the target's right edge and arrives moving left, because the last
      // control point lies dy/2 to the right of the end.
      PointF end = new PointF(target.Right, target.Top + 0.5f * target.Height);
      float dy = Math.Abs(anchor.Y - end.Y);
      if (dy < 5.0f) dy = 5.0f;

      GraphicsPath path = new GraphicsPath();
      path.AddBezier(anchor, new PointF(anchor.X, anchor.Y + dy / 2.0f), new PointF(end.X + dy / 2.0f, end.Y), end);
      return path;
    }
	#endregion

    #region static properties

    /// <summary>
    /// The brushes and pens below are created on first use and then shared by every instance of
    /// these attributes.
    /// </summary>
    private static Brush m_sourceBoxFill;
    public static Brush SourceBoxFill
    {
      get
      {
        if (m_sourceBoxFill != null) { return m_sourceBoxFill; }
        m_sourceBoxFill = new SolidBrush(Color.FromArgb(100, 255, 0, 150));
        return m_sourceBoxFill;
      }
    }

    private static Pen m_sourceBoxEdge;
    public static Pen SourceBoxEdge
    {
      get
      {
        if (m_sourceBoxEdge != null) { return m_sourceBoxEdge; }
        m_sourceBoxEdge = new Pen(Color.FromArgb(150, 0, 50));
        return m_sourceBoxEdge;
      }
    }

    private static Pen m_sourceWireThin;
    public static Pen SourceWire_Thin
    {
      get
      {
        if (m_sourceWireThin != null) { return m_sourceWireThin; }
        
        // Thin wires use alpha 40 so unselected links stay faint.
        m_sourceWireThin = new Pen(Color.FromArgb(40, 150, 0, 50), 1);
        m_sourceWireThin.StartCap = LineCap.Round;
        m_sourceWireThin.EndCap = LineCap.RoundAnchor;
        return m_sourceWireThin;
      }
    }

    private static Pen m_sourceWireThick;
    public static Pen SourceWire_Thick
    {
      get
      {
        if (m_sourceWireThick != null) { return m_sourceWireThick; }

        // The thick wire ends with the chevron from WireArrow, which shows the direction of the
        // link.
        m_sourceWireThick = new Pen(Color.FromArgb(150, 0, 50), 3);
        m_sourceWireThick.StartCap = LineCap.Round;
        m_sourceWireThick.CustomEndCap = WireArrow();
        return m_sourceWireThick;
      }
    }


    private static Brush m_targetBoxFill;
    public static Brush TargetBoxFill
    {
      get
      {
        if (m_targetBoxFill != null) { return m_targetBoxFill; }
        // Same alpha as the slider box fill but green, so the fitness target stands apart from the
        // genome sources.
        m_targetBoxFill = new SolidBrush(Color.FromArgb(100, 0, 255, 150));
        return m_targetBoxFill;
      }
    }

    private static Pen m_targetBoxEdge;
    public static Pen TargetBoxEdge
    {
      get
      {
        if (m_targetBoxEdge != null) { return m_targetBoxEdge; }
        m_targetBoxEdge = new Pen(Color.FromArgb(0, 150, 50));
        return m_targetBoxEdge;
      }
    }

    private static Pen m_targetWireThin;
    public static Pen TargetWire_Thin
    {
      get
      {
        if (m_targetWireThin != null) { return m_targetWireThin; }
        
        // Two units wide, one more than the thin slider wire, with the same faint alpha.
        m_targetWireThin = new Pen(Color.FromArgb(40, 0, 150, 50), 2);
        m_targetWireThin.StartCap = LineCap.Round;
        m_targetWireThin.EndCap = LineCap.RoundAnchor;
        return m_targetWireThin;
      }
    }

    private static Pen m_targetWireThick;
    public static Pen TargetWire_Thick
    {
      get
      {
        if (m_targetWireThick != null) { return m_targetWireThick; }

        m_targetWireThick = new Pen(Color.FromArgb(0, 150, 50), 3);
        m_targetWireThick.StartCap = LineCap.Round;
        m_targetWireThick.CustomEndCap = WireArrow();
        return m_targetWireThick;
      }
    }

    public static CustomLineCap WireArrow()
    {
      float size = 2.0f;
      GraphicsPath path = new GraphicsPath();
      // A chevron from (-2,-2) through (0,0) to (2,-2), used as the stroke path of the cap with
      // ArrowAnchor as its base cap.
      path.AddLines(new PointF[] { new PointF(-1.0f * size, -1.0f * size), new PointF(0.0f, 0.0f), new PointF(1.0f * size, -1.0f * size) });

      CustomLineCap clc = new CustomLineCap(null, path, LineCap.ArrowAnchor);
      clc.SetStrokeCaps(LineCap.Flat, LineCap.Flat);

      // The path is disposed right after the cap is built; only the returned cap is kept.
      path.Dispose();

      return clc;
    }
    #endregion
  }
}
