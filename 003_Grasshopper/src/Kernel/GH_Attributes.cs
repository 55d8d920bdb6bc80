using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GH_IO.Serialization;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Attributes class. You will never have to create your own Attributes classes. You should always use <see cref="GH_Attributes{TOwner}"/>.
  /// </summary>
  public abstract class GH_Attributes<T> : IGH_Attributes
    where T : IGH_DocumentObject
  {
    #region Private members
    /// <summary>
    /// Every Attributes object has an associated parent attributes object.
    /// If the parent is null, this attributes object is supposedly at the top level.
    /// </summary>
    private IGH_Attributes runtime_parent;
    /// <summary>
    /// Every Attributes object has an associated owner (that is a document object)
    /// </summary>
    private T runtime_owner;

    /// <summary>
    /// Variable holding the attributes' layout information
    /// </summary>
    private PointF m_pivot;
    /// <summary>
    /// Variable holding the attributes' layout information
    /// </summary>
    private RectangleF m_bounds;
    /// <summary>
    /// Shared graphics object used for region tests during box picking.
    /// </summary>
    private static Graphics m_graphics;

    /// <summary>
    /// Only read and written directly on top-level attributes; nested attributes route selection
    /// through their top-level ancestor instead.
    /// </summary>
    private bool m_selected;
    /// <summary>
    /// Starts true so the first PerformLayout always runs Layout, even if nothing ever calls
    /// ExpireLayout.
    /// </summary>
    private bool m_layoutExpired = true;
    #endregion

    #region Constructors
    /// <summary>
    /// Instantiates a new instance of the <see cref="GH_Attributes{TOwner}"/> class.
    /// The object owner must be assigned immediately, and always remains static.
    /// </summary>
    /// <param name="owner">Object owner.</param>
    protected GH_Attributes(T owner)
    {
      // The owner is fixed here and never reassigned, so Owner and DocObject can be used without
      // null checks.
      if (owner == null)
        throw new ArgumentNullException("owner");
      runtime_owner = owner;
      // Default size of 150 by 20 at the origin; it is used until Layout or Read replaces it.
      m_bounds = new RectangleF(0, 0, 150, 20);
    }
    #endregion

    #region Layout Members

    /// <summary>
    /// When implemented in a derived class, returns whether or not this
    /// object has input grips that can be dragged by the mouse.
    /// If you override this property, you will have to override the <see cref="InputGrip"/> property too.
    /// </summary>
    public virtual bool HasInputGrip { get { return true; } }

    /// <summary>
    /// When implemented in a derived class, returns whether or not this
    /// object has output grips that can be dragged by the mouse.
    /// If you override this property, you will have to override the <see cref="OutputGrip"/> property too.
    /// </summary>
    public virtual bool HasOutputGrip { get { return true; } }

    /// <summary>
    /// When implemented in a derived class, returns the position of the input grip.
    /// </summary>
    public virtual PointF InputGrip
    {
      // The grip sits on the left edge at the vertical middle, floored to a whole number so wires
      // start on a pixel row. For example, Top 10 and Bottom 25 give a Y of 17.
      get { return new PointF(Bounds.Left, Convert.ToInt32(Math.Floor(0.5f * (Bounds.Top + Bounds.Bottom)))); }
    }

    /// <summary>
    /// When implemented in a derived class, returns the position of the output grip.
    /// </summary>
    public virtual PointF OutputGrip
    {
      // Mirrors InputGrip on the right edge with the same floored vertical middle.
      get { return new PointF(Bounds.Right, Convert.ToInt32(Math.Floor(0.5f * (Bounds.Top + Bounds.Bottom)))); }
    }

    /// <summary>
    /// When implemented, returns or sets the 'pivot' of the object. The value returned is always
    /// the object's most top-left point. The pivot can be anywhere. 
    /// </summary>
    public virtual PointF Pivot
    {
      get
      {
        return m_pivot;
      }

      set
      {
        m_pivot = value;
      }
    }

    /// <summary>
    /// When implemented, returns or sets the bounding box of the object.
    /// </summary>
    public virtual RectangleF Bounds
    {
      get
      {
        return m_bounds;
      }

      set
      {
        m_bounds = value;
      }
    }

    /// <summary>
    /// Property defines whether a balloon should appear when messages are set on this
    /// <see cref="IGH_DocumentObject"/>.
    /// </summary>
    public virtual bool AllowMessageBalloon { get { return true; } }

    /// <summary>
    /// Override this function to return true only when the <see cref="PointF"/> is inside
    /// clickable regions. You may use the visible bounds or just a small grab-area
    /// on the boundary of a shape.
    /// </summary>
    /// <param name="point">Point to test in canvas space.</param>
    /// <returns>True if the point is pickable, False if not.</returns>
    public virtual bool IsPickRegion(PointF point)
    {
      // Canvas-space containment test. Derived classes with non-rectangular shapes should narrow
      // this.
      return Bounds.Contains(point);
    }
    /// <summary>
    /// Override this function to return true only when the <see cref="RectangleF"/> is inside
    /// clickable regions.
    /// </summary>
    /// <param name="box">Box to test.</param>
    /// <param name="method">Box selection method.</param>
    /// <returns>True if the box is pickable with the current <see cref="GH_PickBox"/> method, False if not.</returns>
    public virtual bool IsPickRegion(RectangleF box, GH_PickBox method)
    {
      switch (method)
      {
        // Window mode needs the whole bounds inside the box, while Crossing only needs them to
        // overlap. Any other mode never picks.
        case GH_PickBox.Window:
          return box.Contains(Bounds);
        case GH_PickBox.Crossing:
          return box.IntersectsWith(Bounds);
      }
      return false;
    }
    /// <summary>
    /// Override this function to return true only when the <see cref="PointF"/> is inside
    /// menu regions.
    /// </summary>
    /// <param name="point">Point to test in canvas space.</param>
    /// <returns>True if the point is a relevant menu region.</returns>
    public virtual bool IsMenuRegion(PointF point)
    {
      // By default menu and tooltip regions are the same as the pick region.
      return IsPickRegion(point);
    }
    /// <summary>
    /// Override this function to return true only when the <see cref="PointF"/> is inside
    /// a tooltip region. (e.g. over a label or a grip) .
    /// </summary>
    /// <param name="point">Point to test in canvas space.</param>
    /// <returns>True if the point is a tooltip region.</returns>
    public virtual bool IsTooltipRegion(PointF point)
    {
      return IsPickRegion(point);
    }

    internal static bool SolvePathBoxPick(GraphicsPath path, RectangleF box, float fuzz, GH_PickBox mode)
    {
      // A null path can never be picked.
      if (path == null) return false;

      // The bounds are grown by fuzz first, so the quick rejection and the Window test allow for
      // the same tolerance as the widened outline.
      var bounds = path.GetBounds();
      bounds.Inflate(fuzz, fuzz);

      switch (mode)
      {
        case GH_PickBox.Window:
          return box.Contains(bounds);

        case GH_PickBox.Crossing:
          if (box.IntersectsWith(bounds) == false) return false;

          // With no fuzz the original path is used as is. It must then not be disposed here,
          // because the caller owns it.
          var edge = path;
          // Widening turns the path outline into a band fuzz units wide. The clone keeps the
          // caller's path unchanged.
          if (fuzz > 0.0f)
          {
            var pen = new Pen(Color.Black, fuzz);
            edge = (GraphicsPath)path.Clone();
            edge.Widen(pen);
            pen.Dispose();
          }

          var region = new Region(edge);
          // Only the clone made above is disposed, never the caller's path.
          if (object.ReferenceEquals(edge, path) == false)
            edge.Dispose();
          region.Intersect(box);

          // Region.IsEmpty needs a Graphics. One is created lazily from a tiny bitmap and kept in
          // a static field for all later box picks.
          if (m_graphics == null)
          {
            var temp = new Bitmap(5, 5, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            m_graphics = Graphics.FromImage(temp);
          }

          // Crossing succeeds only when the outline itself meets the box, not merely when the
          // bounding rectangles overlap.
          var ok = region.IsEmpty(m_graphics) == false;
          region.Dispose();
          return ok;
      }

      return false;
    }
    #endregion

    #region Tooltip handling
    /// <summary>
    /// Called before <see cref="GH_Attributes{T}"/> displays a tooltip for a given point.
    /// Use this function to assign title, description and image to the GH_TooltipDisplayEventArgs.
    /// </summary>
    /// <param name="point">Cursor location in canvas space.</param>
    /// <param name="e">Event data.</param>
    public virtual void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      // The nickname is shown in parentheses only when it differs from the name, using an ordinal
      // and case-sensitive comparison.
      if (Owner.Name.Equals(Owner.NickName, StringComparison.Ordinal))
        e.Title = string.Format("{0}", Owner.Name);
      else
        e.Title = string.Format("{0} ({1})", Owner.Name, Owner.NickName);
      e.Text = Owner.Description;
      e.Description = Owner.InstanceDescription;
      e.Icon = Owner.Icon_24x24;

      var I_parameter = Owner as IGH_Param;
      if (I_parameter != null)
      {
        // Access suffixes are added only for parameters attached as component inputs or outputs.
        // Item access adds nothing.
        if (I_parameter.Kind == GH_ParamKind.input || I_parameter.Kind == GH_ParamKind.output)
        {
          switch (I_parameter.Access)
          {
            case GH_ParamAccess.list:
              e.Title += " as list";
              break;
            case GH_ParamAccess.tree:
              e.Title += " as tree";
              break;
          }
        }
      }
    }
    /// <summary>
    /// Gets whether or not <see cref="SetupTooltip"/> will be able to return data.
    /// Typically you want to override this function to return False for object owners
    /// that use attributes but that instance is actually embedded inside the owner.
    /// Typical example include components that are <see cref="GH_ComponentAttributes"/> but that
    /// do not live on the canvas.
    /// </summary>
    public virtual bool TooltipEnabled { get { return true; } }
    #endregion

    #region Layout methods
    /// <summary>
    /// Expires the layout so PerformLayout will do something.
    /// </summary>
    public virtual void ExpireLayout()
    {
      m_layoutExpired = true;
    }
    /// <summary>
    /// Performs the required layout.
    /// </summary>
    public void PerformLayout()
    {
      // The flag is cleared before Layout runs, so an ExpireLayout call made during Layout will
      // schedule one more pass.
      if (m_layoutExpired)
      {
        m_layoutExpired = false;
        Layout();
      }
    }
    /// <summary>
    /// Override this function to implement custom object layout.
    /// </summary>
    protected virtual void Layout()
    {
      // The default layout only moves the bounds so their top-left corner equals the pivot,
      // keeping the current size.
      Bounds = new RectangleF(Pivot, Bounds.Size);
    }
    #endregion

    #region Hierarchy
    /// <summary>
    /// Always returns true unless this attributes object is inside a group.
    /// </summary>
    public bool IsTopLevel
    {
      get { return Parent == null; }
    }

    /// <summary>
    /// Always returns <see cref="GH_Attributes{T}"/> unless this attributes object is inside a group.
    /// </summary>
    public IGH_Attributes GetTopLevel
    {
      // Walks up the Parent chain recursively until it reaches an attributes object with no
      // parent.
      get { return (IsTopLevel) ? this : Parent.GetTopLevel; }
    }
    /// <summary>
    /// <para>Every Attributes object has an associated parent attributes object.</para>
    /// If the parent is null, this attributes object is supposedly at the top level.
    /// </summary>
    public IGH_Attributes Parent
    {
      get { return runtime_parent; }
      set { runtime_parent = value; }
    }
    #endregion

    #region Object owner
    /// <summary>
    /// Provides the <see cref="IGH_DocumentObject"/> that owns this attributes object.
    /// </summary>
    public IGH_DocumentObject DocObject
    {
      get { return runtime_owner; }
    }

    /// <summary>
    /// Every attributes object must be associated with a <see cref="IGH_DocumentObject"/> class.
    /// </summary>
    public T Owner
    {
      get { return runtime_owner; }
    }

    /// <summary>
    /// Path name varies depending on the parenthood of this Attribute.
    /// </summary>
    public virtual string PathName
    {
      get
      {
        string name = string.Empty;
        // Nested attributes build a dotted path from their ancestors' nicknames, such as
        // "Parent.Child".
        if (Parent != null) name = Parent.PathName + ".";
        name += Owner.NickName;
        return name;
      }
    }

    /// <summary>
    /// Gets the instance Guid from the owner document object.
    /// </summary>
    public Guid InstanceGuid
    {
      get { return Owner.InstanceGuid; }
    }

    /// <summary>
    /// Assigns a new instance Guid to the owner document object.
    /// </summary>
    public void NewInstanceGuid()
    {
      Owner.NewInstanceGuid();
    }

    /// <summary>
    /// Assigns a new instance Guid to the owner document object.
    /// </summary>
    /// <param name="newId">New instance guid.</param>
    public void NewInstanceGuid(Guid newId)
    {
      Owner.NewInstanceGuid(newId);
    }
    #endregion

    #region GUI
    /// <summary>
    /// Use this function to append yourself to the attribute tree. This would make you part
    /// of the official attribute tree and give you full <see cref="GH_CanvasChannel"/> support.
    /// </summary>
    /// <param name="attributes"></param>
    public virtual void AppendToAttributeTree(List<IGH_Attributes> attributes)
    {
      attributes.Add(this);
    }

    /// <summary>
    /// Implements a virtualized selection state. You can override this function to represent a special kind of selection state.
    /// Returns and sets the selected status of the top-level parent of this attributes object.
    /// </summary>
    public virtual bool Selected
    {
      get
      {
        // Nested objects share the selection state of their top-level ancestor, so selecting any
        // child selects the whole group.
        if (IsTopLevel)
          return m_selected;
        return GetTopLevel.Selected;
      }
      set
      {
        if (IsTopLevel)
          m_selected = value;
        else
          GetTopLevel.Selected = value;
      }
    }

    #endregion

    #region Serialization
    /// <summary>
    /// Writes relevant attributes of this attributes object.
    /// </summary>
    public virtual bool Write(GH_IWriter writer)
    {
      // Pivot is written only when it differs from the bounds corner. Read falls back to
      // Bounds.Location when the item is missing.
      if (Bounds.Location != Pivot)
        writer.SetDrawingPointF("Pivot", m_pivot);
      writer.SetDrawingRectangleF("Bounds", Bounds);
      // Only a true value is written, because Read treats a missing item as false.
      if (Selected) writer.SetBoolean("Selected", Selected);
      return true;
    }

    /// <summary>
    /// Reads relevant attributes from this attributes object.
    /// </summary>
    public virtual bool Read(GH_IReader reader)
    {
      // Older files may use other item names for the bounds, so each alternative is tried in turn.
      // Both fallback pairs run, and a later match overwrites an earlier one.
      if (!reader.TryGetDrawingRectangleF("Bounds", ref m_bounds))
      {
        if (!reader.TryGetDrawingRectangleF("BBox", ref m_bounds))
          reader.TryGetDrawingRectangleF("Extents", ref m_bounds);
        if (!reader.TryGetDrawingRectangleF("ObjectBox", ref m_bounds))
          reader.TryGetDrawingRectangleF("Contents", ref m_bounds);
      }

      // This must come after the bounds are read, because the default pivot is taken from the
      // bounds location.
      if (!reader.ItemExists("Pivot"))
        Pivot = Bounds.Location;
      else
        Pivot = reader.GetDrawingPointF("Pivot");

      // Reset first so a missing item always loads as unselected, whatever the state was before.
      Selected = false;
      if (reader.ItemExists("Selected"))
        Selected = reader.GetBoolean("Selected");

      // The layout is expired so the loaded bounds and pivot are laid out again on the next render
      // of the Objects channel.
      ExpireLayout();
      return true;
    }        
    #endregion

    #region Rendering methods
    /// <summary>
    /// Executes the Render method on this object. This happens to be the only 
    /// public interface to Render. 
    /// </summary>
    public void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel)
    {
      // Perform layout wherever necessary
      if (channel == GH_CanvasChannel.Objects)
      {
        // Layout and preparation run only once per frame, on the Objects channel, before any
        // channel is drawn.
        PerformLayout();
        PrepareForRender(canvas);
      }

      // Render this object on whatever channel is specified.
      Render(canvas, canvas.Graphics, channel);
    }

    /// <summary>
    /// Override this function to prepare your geometry to be rendered on screen. All expensive calculations
    /// should happen in this function, preparing geometry for the actual render method, which should ideally
    /// happen exclusively on the user-interface thread.
    /// </summary>
    /// <param name="canvas">Canvas that draws this object.</param>
    protected virtual void PrepareForRender(GH_Canvas canvas)
    {
    }

    /// <summary>
    /// Override this function to actually draw stuff on the Grasshopper canvas.
    /// </summary>
    /// <param name="canvas">Canvas that draws this object.</param>
    /// <param name="graphics">Graphics to paint with.</param>
    /// <param name="channel">Channel to paint.</param>
    protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Objects)
      {
        // This fallback draws a plain blue text capsule showing the owner's name.
        var capsule = GH_Capsule.CreateTextCapsule(Bounds, Bounds, GH_Palette.Blue, Owner.Name);
        capsule.Render(graphics, Selected, false, true);
        capsule.Dispose();
      }
    }

    /// <summary>
    /// Invalidates the canvas objects on screen most relevant for a given event.
    /// </summary>
    /// <param name="canvas">Canvas where the data should be added.</param>
    /// <param name="e">Event data.</param>
    /// <returns>True if the canvas was invalidated.</returns>
    public virtual bool InvalidateCanvas(GH_Canvas canvas, GH_CanvasMouseEvent e)
    {
      return false;
    }

    #region Helper methods
    /// <summary>
    /// Returns whether a given icon display mode should
    /// be considered an icon.
    /// </summary>
    /// <remarks>
    /// This method respects the value of the CentralSettings
    /// property. Whether and object is considered an icon is not
    /// solely dependent on the input to this method!
    /// </remarks>
    protected static bool IsIconMode(GH_IconDisplayMode mode)
    {
      // The application mode defers to the global canvas-icon setting. Every mode other than icon
      // and application counts as text.
      if (mode == GH_IconDisplayMode.application)
        return CentralSettings.CanvasObjectIcons;

      return mode == GH_IconDisplayMode.icon;
    }

    /// <summary>
    /// Render wires that come into the InputGrip of this object.
    /// </summary>
    /// <param name="painter">Painter to use.</param>
    /// <param name="sources">Objects that supply input at the InputGrip. This list of objects can contain duplicate items and null references.</param>
    /// <param name="style">Display style to use for faint and hidden wires.</param>
    protected void RenderIncomingWires(GH_Painter painter, IEnumerable<IGH_Param> sources, GH_ParamWireDisplay style)
    {
      if (HasInputGrip == false) return;

      // Wires are drawn in full when this object is selected, when the style is default, or when
      // any source's top-level object is selected.
      bool selected = false;
      if (Selected)
        selected = true;
      else if (style == GH_ParamWireDisplay.@default)
        selected = true;
      else
      {
        foreach (var source in sources)
        {
          if (source == null) continue;
          var attr = source.Attributes;
          // Each source is checked through its top level, so a source inside a group counts as
          // selected when its group is.
          if (attr.GetTopLevel.Selected == false) continue;
          selected = true;
          break;
        }
      }

      if (selected)
      {
        if (CentralSettings.CanvasFancyWires)
        {
          foreach (var source in sources)
          {
            if (source == null) continue;
            var type = GH_Painter.DetermineWireType(source.VolatileData);
            painter.DrawConnection(InputGrip, source.Attributes.OutputGrip, GH_WireDirection.left, GH_WireDirection.right, Selected, source.Attributes.Selected, type);
          }
        }
        else
        {
          foreach (var source in sources)
            if (source != null)
              painter.DrawConnection(InputGrip, source.Attributes.OutputGrip, GH_WireDirection.left, GH_WireDirection.right, Selected, source.Attributes.Selected, GH_WireType.generic);
        }
      }
      else
      {
        if (style == GH_ParamWireDisplay.faint)
        {
          foreach (var source in sources)
            if (source != null)
              painter.DrawConnection(InputGrip, source.Attributes.OutputGrip, GH_WireDirection.left, GH_WireDirection.right, Selected, source.Attributes.Selected, GH_WireType.faint);
        }
        else if (style == GH_ParamWireDisplay.hidden)
        {
          // The first element of the transform matrix is read as the horizontal zoom. Below a zoom
          // of 0.55 hidden wires show no marker.
          var zoom = painter.Graphics.Transform.Elements[0];
          if (zoom > 0.55f)
          {
            var grip = GH_Convert.ToPoint(InputGrip);
            // Alpha rises from 0 at zoom 0.5 to 80 at zoom 1.0. Zoom values at or below 0.55 have
            // already been excluded above.
            var alpha = GH_GraphicsUtil.BlendInteger(0.5, 1.0, 0, 80, zoom);

            // Four concentric rings are drawn with radii 6, 9, 12 and 15 around the input grip.
            for (var i = 0; i <= 3; i++)
            {
              var offset = 6 + (3 * i);
              var rect = new Rectangle(grip.X - offset, grip.Y - offset, 2 * offset, 2 * offset);
              var shdw = new LinearGradientBrush(rect, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(alpha, 0, 0, 0), LinearGradientMode.Vertical);
              shdw.WrapMode = WrapMode.TileFlipXY;
              shdw.SetSigmaBellShape(0.5f);
              var shad = new Pen(shdw, 1.0f);

              painter.Graphics.DrawEllipse(shad, rect);

              shad.Dispose();
              shdw.Dispose();
            }
          }
        }
      }
    }

    /// <summary>
    /// Render with arbitrary pen configutations.
    /// </summary>
    /// <param name="painter"></param>
    /// <param name="sources"></param>
    /// <param name="styles"></param>
    protected void RenderIncomingWires(GH_Painter painter, IEnumerable<IGH_Param> sources, IEnumerable<Pen> styles)
    {
      if (HasInputGrip == false) return;

      // Both sequences are copied into lists so their counts can be compared and they can be
      // indexed in pairs.
      var src = new List<IGH_Param>(sources);
      var sty = new List<Pen>(styles);

      // Sources and pens pair up by index, so the counts must match.
      if (src.Count != sty.Count)
        throw new IndexOutOfRangeException("You must supply equal amounts of sources and styles");

      for (int i = 0; i <= (src.Count - 1); i++)
      {
        var source = src[i];
        var style = sty[i];

        // A pen draws a plain path with no wire styling. A null pen falls back to the normal
        // styled wire.
        if (style != null)
        {
          // Connections that are off screen are skipped before any path is built.
          if (painter.ConnectionVisible(InputGrip, source.Attributes.OutputGrip) == false)
            continue;

          var path = GH_Painter.ConnectionPath(InputGrip, source.Attributes.OutputGrip, GH_WireDirection.left, GH_WireDirection.right);
          if (path != null)
          {
            painter.Graphics.DrawPath(style, path);
            path.Dispose();
          }
        }
        else
        {
          var type = GH_WireType.generic;

          if (CentralSettings.CanvasFancyWires)
            type = GH_Painter.DetermineWireType(src[i].VolatileData);

          painter.DrawConnection(InputGrip, source.Attributes.OutputGrip, GH_WireDirection.left, GH_WireDirection.right, Selected, source.Attributes.Selected, type);
        }
      }
    }
    #endregion

    #endregion

    #region User interface methods
    /// <summary>
    /// Override this function to respond to key-down events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive, selected and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Override this function to respond to key-up events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive, selected and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Override this function to respond to mouse-down events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Override this function to respond to mouse-move events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Override this function to respond to mouse-up events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Override this function to respond to double click events in the Grasshopper Canvas.
    /// This event is only raised when this object owner is responsive and when
    /// the owner's <see cref="ResponsiveTransit"/> property matches the canvas state.
    /// The sender canvas is put in read-write mode before this call and set to read-only afterwards.
    /// </summary>
    /// <param name="sender">Canvas that originated this event.</param>
    /// <param name="e">Event data.</param>
    /// <returns><see cref="GH_ObjectResponse.Ignore"/> by default. All other values will take this object out of responsive state and raise an expiration event.</returns>
    public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    #endregion
  }
}
