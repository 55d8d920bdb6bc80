using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using GH_IO.Serialization;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Vertical container of remote panel items. The item list may hold place holders that stand in
  /// for items being dragged out; these are skipped when saving and can be removed with
  /// RemovePlaceHolders.
  /// </summary>
  public class RcpGroup : RcpItem, GH_IO.GH_ISerializable
  {
    
    #region Static members
    private static Bitmap IconCollapsed = Res_GUI.Collapsed_11x11;
    private static Bitmap IconExpanded = Res_GUI.Expanded_11x11;
    #endregion
    
    #region Fields
    internal GH_Document Document { get; set; }
    private readonly List<IRcpItem> _items = new List<IRcpItem>();
    private bool _collapsed;
    #endregion

    #region Sizes & Rectangles
    internal const int TitleBarHeight = 20;
    internal const int MinimumContent = 8;
    internal const int ItemPadding = 3;
    internal const int BorderWidth = 4;

    /// <summary>
    /// TitleRectangle is the bar that sticks out the top of the list.
    /// It doesn't include content but will include padding.
    /// </summary>
    public Rectangle TitleRectangle
    {
      get
      {
        var tiib = Bounds;
        tiib.Height = TitleBarHeight;
        return tiib;
      }
    }

    /// <summary>
    /// IconRectangle is the icon in the top left hand corner.
    /// </summary>
    public Rectangle IconRectangle
    {
      get
      {
        var icon = TitleRectangle;
        icon.X += 2;
        icon.Height = TitleBarHeight;
        icon.Width = TitleBarHeight;
        return icon;
      }
    }

    /// <summary>
    /// NameRectangle is the space available for the name of the list.
    /// </summary>
    public Rectangle NameRectangle
    {
      get
      {
        var name = TitleRectangle;
        name.X += 22;
        name.Height = TitleBarHeight;
        name.Width -= TitleBarHeight;
        return name;
      }
    }

    /// <summary>
    /// ContentRectangle excludes the title bar and padding pixels.
    /// </summary>
    public Rectangle ContentRectangle
    {
      get
      {
        var rc = Bounds;
        rc.Y += TitleBarHeight;
        rc.X += BorderWidth;
        rc.Width -= (2* BorderWidth);
        if (Collapsed)
        {
          rc.Height = 0;
        }
        else
        {
          rc.Height -= TitleBarHeight;
          rc.Height -= BorderWidth;
        }

        return rc;
      }
    }

    /// <summary>
    /// ItemLayoutRectangle excludes the title bar and padding pixels.
    /// </summary>
    public Rectangle ItemLayoutRectangle
    {
      get
      {
        Rectangle rc = ContentRectangle;

        if (Collapsed)
        {
          rc.Height = 0;
        }
        else
        {
          rc.Inflate(-ItemPadding, -ItemPadding);
        }

        return rc;
      }
    }

    #endregion
    
    #region Constructors
    public RcpGroup()
    {
      Name = "New Group";
      Colour = SystemColors.ControlDark;
      _collapsed = false;
    }
    #endregion
    
    #region Visual Properties
    public string Name { get; set; }
    public Color Colour { get; set; }
    #endregion

    #region Accessors
    public int ItemCount
    {
      get
      {
        return _items.Count;
      }
    }
    public IEnumerable<IRcpItem> Items
    {
      get
      {
        return _items;
      }
    }
    #endregion
        
    #region Layout
    /// <summary>
    /// Add an item in the first empty slot or overwriting a place holder.
    /// </summary>
    /// <param name="item"></param>
    public void AddItem(IRcpItem item)
    {
      AddItem(item, Int32.MaxValue);
    }
    /// <summary>
    /// Insert an item at the given index or overwriting a place holder.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    public void AddItem(IRcpItem item, int index)
    {
      // Sanity checking.
      if (item == null) throw new ArgumentNullException("item");
      if (index < 0) index = 0;
      // Clamping means AddItem(item) with Int32.MaxValue always appends, unless the slot holds a
      // place holder, which is then overwritten.
      if (index > ItemCount) index = ItemCount;

      // Don't add duplicates.
      if (_items.Contains(item)) return;

      // Overwrite place holders.
      if (index < _items.Count && null != _items[index] as RcpPlaceHolder)
      {
        // The place holder is replaced in place, so the item count stays the same and later
        // indices do not shift.
        _items[index] = item;
        return;
      }

      // Insert it!
      _items.Insert(index, item);
    }

    public void RemoveItem(IRcpItem item)
    {
      if (null == item) return;

      var index = _items.IndexOf(item);
      RemoveItem(index);
    }
    public void RemoveItem(int index)
    {
      if (index < 0) return;
      if (index >= ItemCount) return;
      _items.RemoveAt(index);
    }

    /// <summary>
    /// Replace any instance of item with a place holder.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool ReplaceItem(IRcpItem item)
    {
      for (int i = 0; i <= _items.Count - 1; i++)
      {
        if (ReferenceEquals(_items[i], item))
        {
          // The place holder keeps the old bounds, so the layout does not jump while the item is
          // away. Only the first match is replaced.
          _items[i] = new RcpPlaceHolder(item.Bounds);
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Cleanup all items that were "replaced" and left as place holders.
    /// </summary>
    public void RemovePlaceHolders()
    {
      // The list is rebuilt from a copy so that place holders can be dropped while keeping the
      // order of all other items.
      var backup = new List<IRcpItem>(_items);
      _items.Clear();

      // ReSharper disable once NotAccessedVariable
      bool changed = false;
      // ReSharper disable once LoopCanBeConvertedToQuery
      foreach (var item in backup)
      {
        if (null == item as RcpPlaceHolder)
        {
          _items.Add(item);
          continue;
        }

        changed = true;
      }
    }
    #endregion

    #region Geometric Queries
    /// <summary>
    /// Retrieves the zero-based item index at the given point.
    /// </summary>
    /// <param name="pt"></param>
    /// <returns>Zero-based index or -1 if no item matches.</returns>
    public int IndexAt(Point pt)
    {
      if (Collapsed) return -1;
      // Hit testing only walks the items when the point is inside the group, so items whose bounds
      // still reach outside the group are not picked.
      if (false == Bounds.Contains(pt)) return -1;

      for (int i = 0; i <= _items.Count - 1; i++)
      {
        if (_items[i].Bounds.Contains(pt))
          return i;
      }

      return -1;
    }
    
    /// <summary>
    /// Retrieves the Rcp item at the given point.
    /// Do not modify the output.
    /// </summary>
    /// <param name="pt"></param>
    /// <returns>Referenced item or null.</returns>
    public IRcpItem ItemAt(Point pt)
    {
      var index = IndexAt(pt);
      if (index < 0) return null;
      return _items[index];
    }

    /// <summary>
    /// Returns the index greater than -1 if a valid insertion target was found.
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="distance"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool ImpliedInsertionIndex(Point pt, ref double distance, ref int index)
    {
      // Both outputs are reset first, so on a false return the caller sees index -1 and distance
      // Double.MaxValue.
      distance = Double.MaxValue;
      index = -1;

      if (Collapsed) return false;

      if (ItemCount == 0)
      {
        // Return index of 0 no matter what, so PANEL can attach first item even on mouse miss.
        var p0 = GH_GraphicsUtil.BoxClosestPoint(pt, ContentRectangle);

        // Compute squared distance.
        var d = (p0.X - pt.X) * (p0.X - pt.X) + (p0.Y - pt.Y) * (p0.Y - pt.Y);

        // Compute distance
        distance = Math.Sqrt(d);
        // The distance comes from the content rectangle rather than from an item, so the caller
        // can compare empty groups with filled ones.
        index = 0;

        // Return true, there is 1 group where we can insert something.
        return true;
      }

      for (var i = 0; i <= ItemCount - 1; i++)
      {
        // Update closest point on each loop.
        var p0 = GH_GraphicsUtil.BoxClosestPoint(pt, _items[i].Bounds);

        // Compute squared distance.
        var d = (p0.X - pt.X) * (p0.X - pt.X) + (p0.Y - pt.Y) * (p0.Y - pt.Y);

        // Inside the loop, distance holds the squared distance, and only a strictly smaller value
        // wins. On a tie the earlier item is kept. For example, a point 3 px left and 4 px above
        // an item gives 25 here and 5 after the root is taken below.
        if (d >= distance) continue;

        distance = d;
        index = i;
      }

      // Look for a special case where the location was near the bottom of the list.
      if (index == ItemCount - 1)
      {
        // Get a reference to the last item in the list.
        var last = _items[_items.Count - 1].Bounds;

        // A point below 90% of the last item's height maps to index ItemCount, which means after
        // the last item. For example, with Y=100 and Height=20, the point needs Y > 118.
        if (pt.Y > (last.Y + .9 * last.Height))
        {
          // We're in the lower 10% region, insert on the down stream side.
          index = index + 1;
        }
      }

      if (index < 0) return false;
      // The squared value is turned back into a distance only here, so the loop compares squares
      // without taking a root each time.
      distance = Math.Sqrt(distance);

      // We have found a valid insertion target.
      return true;
    }
    #endregion

    public override void OnDelete()
    {
      foreach (var item in _items)
      {
        item.OnDelete();
      }
    }

    #region Expansion Handling
    public void Toggle()
    {
      if (Expanded) Collapse();
      else Expand();
    }
    public void Expand()
    {
      if (Expanded) return;
      _collapsed = false;
      LayoutItems();
    }
    public void Collapse()
    {
      if (Collapsed) return;
      // Collapsing skips the layout. Expand lays the items out again, because their bounds may be
      // stale.
      _collapsed = true;
    }
    public bool Expanded
    {
      get
      {
        return false == _collapsed;
      }
    }
    public bool Collapsed
    {
      get
      {
        return _collapsed;
      }
    }
    #endregion
    
    #region Layout Handling
    /// <summary>
    /// Get the desired height of this item. This can, and should, be used to set Bounds height value.
    /// </summary>
    public override int DesiredHeight
    {
      get
      {
        // Empty lists need at least some space to expand into.
        int ph;

        if (Collapsed)
        {
          ph = TitleBarHeight;
        }
        else
        {
          // The running height starts with the top padding, the bottom border and the title bar.
          // Each item then adds one ItemPadding gap plus its own desired height.
          ph = BorderWidth + ItemPadding;
          ph += TitleBarHeight;
          var skip = ItemPadding;

          var rc = ItemLayoutRectangle;
          // We don't change X or Width.
          foreach (var item in _items)
          {
            var rcs = item.Bounds;

            // Items get the layout X and width before their DesiredHeight is read, because the
            // height may depend on the width.
            rcs.X = rc.X;
            rcs.Width = rc.Width;

            item.Bounds = rcs;

            ph += skip;
            ph += item.DesiredHeight;
          }

          // This floor keeps an empty expanded group tall enough to drop items into.
          ph = Math.Max(ph, BorderWidth + MinimumContent);
        }

        return ph;
      }
    }

    /// <summary>
    /// Perform a layout of all the items without changing Y or X.
    /// </summary>
    public void LayoutItems()
    {
      if (Collapsed) return;

      Rectangle rc = ItemLayoutRectangle;
      Rectangle rcs = rc;

      // We don't change Y or X.
      for (int i = 0; i <= _items.Count - 1; i++)
      {
        // The full layout rectangle is assigned first so the item can compute its height for the
        // current width. The final height is applied by the second assignment.
        _items[i].Bounds = rcs;

        // Set Height after Bounds so item gets a chance to do computations.
        rcs.Height = _items[i].DesiredHeight;
        _items[i].Bounds = rcs;

        // The next item starts ItemPadding pixels below the bottom of this one.
        rcs.Y = rcs.Bottom + ItemPadding;
      }
    }
    #endregion

    #region Rendering
    /// <summary>
    /// Render this item to a holder. This is only called when ShouldRender returns true. By default this method will do nothing.
    /// This method is sometimes called before the control actually displays.
    /// </summary>
    /// <param name="graphics">Graphics object to render into.</param>
    public override void Render(Graphics graphics)
    {
      graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      graphics.SmoothingMode = SmoothingMode.HighQuality;

      // Create a new capsule using the standard capsule engine. This handles shading and layout.
      var bd = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);
      var er = new GH_PaletteStyle(Color.White, Color.Black, Color.Black);

      // Fill the background.
      bd.RenderEngine.RenderBackground_Alternative(graphics, Colour, false);
      bd.RenderEngine.RenderOutlines(graphics, 1.0f, er);

      // Pick a contrasting colour for the title text of this component.
      var title_colour = Color.White;
      // A bright fill (brightness above 0.5) gets black title text, and a darker fill gets white.
      if (Colour.GetBrightness() > 0.5) title_colour = Color.Black;

      var title_text = new SolidBrush(title_colour);
      var contrast = new SolidBrush(Color.White);
      var cr = ContentRectangle;

      if (cr.Height > 0)
      {
        // The rendering origin is anchored to the group so that patterned fills line up with the
        // group rather than with the canvas.
        graphics.RenderingOrigin = Bounds.Location;

        // Render the content part.
        graphics.FillRectangle(contrast, cr);

        if (Expanded)
        {
          // Set clip.
          graphics.SetClip(cr);

          // Render items.
          for (int i = 0; i <= _items.Count - 1; i++)
          {
            _items[i].Render(graphics);
          }
        }

        // The shadow is drawn after ResetClip would discard it, so it is drawn while the clip is
        // still set to the content area when the group is expanded.
        GH_GraphicsUtil.ShadowRectangle(graphics, cr, 10, TitleBarHeight);
        graphics.ResetClip();
        graphics.DrawRectangle(Pens.Black, cr);
      }

      RenderBarIcon(graphics);
      RenderBarText(graphics, title_text);

      title_text.Dispose();
      contrast.Dispose();
    }

    private void RenderBarIcon(Graphics G)
    {
      if (Expanded) GH_GraphicsUtil.RenderCenteredIcon(G, IconRectangle, IconExpanded);
      else GH_GraphicsUtil.RenderCenteredIcon(G, IconRectangle, IconCollapsed);
    }

    private void RenderBarText(Graphics G, Brush B)
    {
      if (String.IsNullOrWhiteSpace(Name)) return;
      G.DrawString(Name, GH_FontServer.Standard, B, NameRectangle, GH_TextRenderingConstants.NearCenter);
    }
    #endregion
    
    #region Serialization
    public bool Write(GH_IWriter writer)
    {
      writer.SetString("Name", Name);
      writer.SetDrawingColor("Colour", Colour);
      writer.SetBoolean("Collapsed", Collapsed);
      writer.SetDrawingRectangle("Bounds", Bounds);

      if (ItemCount > 0)
      {
        var ic = writer.CreateChunk("Items");
        // ItemCount includes place holders and null entries, which write nothing. Each entry is
        // keyed by its list index, so Read can leave gaps and the indices still line up.
        ic.SetInt32("ItemCount", ItemCount);
        for (int i = 0; i <= _items.Count - 1; i++)
        {
          var item = _items[i];
          if (null == item) continue;

          if (null != (item as RcpPlaceHolder)) continue;

          {
            var ql = item as RcpLabelItem;
            if (null != ql)
            {
              ic.SetString("Label", i, ql.Text);
              continue;
            }
          }

          {
            var qs = item as RcpSeparatorItem;
            if (null != qs)
            {
              // Only the presence of the key matters; Read never reads the value.
              ic.SetDouble("Separator", i, Double.Epsilon);
              continue;
            }
          }

          {
            // Published controls are stored only by their owner's instance id. Read resolves the
            // id against Document.
            ic.SetGuid("Target", i, item.OwnerInstanceId);
          }
        }
      }

      return true;
    }

    public bool Read(GH_IReader reader)
    {
      // Set some defaults first, just in case.
      Name = "Unnamed";
      Colour = SystemColors.ControlDark;
      _collapsed = false;

      {
        string name = Name;
        reader.TryGetString("Name", ref name);
        Name = name;
      }
      {
        Color col = Colour;
        reader.TryGetDrawingColor("Colour", ref col);
        Colour = col;
      }
      reader.TryGetBoolean("Collapsed", ref _collapsed);
      {
        Rectangle rc = Bounds;
        reader.TryGetDrawingRectangle("Bounds", ref rc);
        Bounds = rc;
      }

      // Read rebuilds the item list. It does not call OnDelete on the items it replaces.
      _items.Clear();
      var chunk = reader.FindChunk("Items");
      if (null != chunk)
      {
        // GetInt32 is used here rather than a Try variant, so a chunk without ItemCount depends on
        // how the reader handles a missing value.
        var n = chunk.GetInt32("ItemCount");
        for (int i = 0; i <= n - 1; i++)
        {
          // Is this item a label?
          {
            if (chunk.ItemExists("Label", i))
            {
              var item = new RcpLabelItem(chunk.GetString("Label", i));
              _items.Add(item);
              continue;
            }
          }

          // Is this item a separator?
          {
            if (chunk.ItemExists("Separator", i))
            {
              var item = new RcpSeparatorItem();
              _items.Add(item);
              continue;
            }
          }

          // Is this item a target?
          {
            if (chunk.ItemExists("Target", i))
            {
              var id = chunk.GetGuid("Target", i);
              IRcpItem item = null;

              // Targets can only be resolved when Document is set before Read. Otherwise every
              // target turns into a dead item.
              if (null != Document)
              {
                var proxy = Document.FindObject(id, false);
                if (null != proxy)
                {
                  var rcpaware = proxy as IRcpAwareObject;
                  if (null != rcpaware)
                  {
                    item = rcpaware.PublishRcpItem();
                  }
                }
              }

              // An unresolved id is kept as a dead item so it is written back again on the next
              // save instead of being lost.
              if (null == item)
                item = new RcpDeadItem(id);

              _items.Add(item);
              continue;
            }
          }

          // Error in serialization.
        }
      }

      return true;
    }
    #endregion
  }
}
