using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Undo;

namespace Grasshopper.GUI.Ribbon
{
    #region search
      /// <summary>
      /// GH_RibbonPanel is the GUI interface representing a single contextual panel.
      /// </summary>
      public sealed class GH_RibbonPanel : GH_RibbonContentBase, IGH_RibbonInteractiveObject, IComparable<GH_RibbonPanel>
      {
        #region Static Icons

        /// <summary>
        /// The icon that indicates foldouts (a little triangle).
        /// </summary>
        private static Bitmap m_foldouticon = Resources.Res_GUI.DropDown_11x11;

        #endregion

        #region Locals

        /// <summary>
        /// Contains an owning tab.
        /// </summary>
        private GH_RibbonTab m_owner = null;

        /// <summary>
        /// Name of this panel.
        /// </summary>
        private string m_name = null;

        /// <summary>
        /// Determines wether a dropdown is currently visible.
        /// </summary>
        private bool m_isdropdownvisible = false;

        /// <summary>
        /// Contains all the items in this panel.
        /// </summary>
        private List<GH_RibbonItem> m_items = new List<GH_RibbonItem>();

        /// <summary>
        /// Contains all the visible items currently in this panel.
        /// </summary>
        private List<GH_RibbonItem> m_itemsVisible = new List<GH_RibbonItem>();

        #endregion


        #region constructors and accessors

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_RibbonPanel" /> class.
        /// </summary>
        public GH_RibbonPanel()
        {
          this.Region = new Rectangle(0, 0, 200, 200);
          this.Margin = new Padding(3, 1, 1, 2);
          this.Padding = new Padding(2, 2, 2, 0);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="GH_RibbonPanel" /> class.
        /// </summary>
        /// <param name="iName">The name of the panel.</param>
        public GH_RibbonPanel(string iName) : this()
        {
          m_name = iName;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the name of this panel.
        /// </summary>
        public string Name
        {
          get
          {
            return m_name;
          }
          set
          {
            m_name = value;
          }
        }
        /// <summary>
        /// Owner of this panel.
        /// </summary>
        public GH_RibbonTab Owner
        {
          get
          {
            return m_owner;
          }
          set
          {
            m_owner = value;
          }
        }
        /// <summary>
        /// Returns all items inside this panel.
        /// </summary>
        public List<GH_RibbonItem> AllItems
        {
          get
          {
            return m_items;
          }
        }
        /// <summary>
        /// Returns all visible items in this panel, in the right order.
        /// </summary>
        public List<GH_RibbonItem> VisibleItems
        {
          get
          {
            return m_itemsVisible;
          }
        }

        #endregion

        #region item maintenance

        /// <summary>
        /// Adds an item to this panel.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool AddItem(GH_RibbonItem item)
        {
          // Items with a negative exposure are refused, and so is a duplicate of an item already
          // present. Refusals return false without changing the owner.
          if (item.Proxy.Exposure < 0)
            return false;

          if (m_items.Contains(item))
            return false;

          item.Owner = this;
          m_items.Add(item);
          return true;
        }
        /// <summary>
        /// Removes an item from this panel.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool RemoveItem(GH_RibbonItem item)
        {
          if (!m_items.Contains(item))
            return false;

          item.Owner = null;
          m_items.Remove(item);
          return true;
        }
        /// <summary>
        /// Returns an item at an index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GH_RibbonItem ItemAt(int index)
        {
          return m_items[index];
        }
        /// <summary>
        /// Returns an item at a point.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public GH_RibbonItem ItemAt(Point pt)
        {
          int i = IndexAt(pt);
          if (i < 0)
            return null;

          return m_items[i];
        }
        /// <summary>
        /// Returns the index of an item at a point.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int IndexAt(Point pt)
        {
          if (!Contains(pt))
            return -1;

          // The hit test runs over all items, not just visible ones. Hidden items have an empty
          // region, and collapsed ones keep a region that no longer reflects where they would be
          // drawn.
          for (int i = 0; i <= m_items.Count - 1; i++)
          {
            if (m_items[i].Contains(pt))
              return i;
          }

          return -1;
        }

        /// <summary>
        /// Determines if an object is in this panel.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="exposure"></param>
        /// <returns></returns>
        public bool Contains(Guid id, GH_Exposure exposure)
        {
          // A plain dropdown exposure is matched as dropdown combined with septenary, so a lookup
          // by plain dropdown finds items stored with both flags.
          if (exposure == GH_Exposure.dropdown)
            exposure = GH_Exposure.dropdown | GH_Exposure.septenary;

          foreach (GH_RibbonItem item in m_items)
          {
            if (item.Proxy.Guid == id && item.Proxy.Exposure == exposure)
              return true;
          }

          return false;
        }

        #endregion

        #region geometry

        /// <summary>
        /// Returns the geometry of the panel bar.
        /// </summary>
        /// <returns></returns>
        public Rectangle PanelBarRegion()
        {
          Rectangle rec = this.ContentRegion;
          rec.Y = rec.Bottom - 14;
          rec.Height = 14;
          return rec;
        }
        /// <summary>
        /// Determines whether two different Exposures are something to worry about.
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        private bool IdenticalExposure(GH_Exposure A, GH_Exposure B)
        {
          if (A == B)
            return true;

          //A_i = A without the obscure flag.
          int A_i = ((int)A) & ~(1 << 16);

          //B_i = B without the obscure flag.
          int B_i = ((int)B) & ~(1 << 16);

          //We can decide this now by testing if A and B _without_ the obscure flag are the same.
          return (A_i == B_i);
        }
        /// <summary>
        /// Calculates the layout of this panel.
        /// </summary>
        public override void PerformLayout()
        {
          m_itemsVisible.Clear();

          if (m_items.Count == 0)
            return;

          Rectangle cr = this.ClientRegion;
          foreach (GH_RibbonItem item in m_items)
          {
            item.Region = Rectangle.Empty;
            item.Visible = false;
          }

          // Seeding with the first item's exposure means the first placed item starts without a
          // gap, even when obscure items before it were skipped.
          GH_Exposure p_exp = m_items[0].Proxy.Exposure;

          // Every item cell is a fixed 28 by 28 square. If even one row does not fit, layout stops
          // with all items hidden and the client region left unchanged.
          Rectangle sr = new Rectangle(0, 0, 28, 28);
          if (sr.Height > cr.Height)
            return;

          int x = cr.X;
          int y = cr.Y;
          int n = 0;
          for (int i = 0; i <= m_items.Count - 1; i++)
          {
            IGH_ObjectProxy proxy = m_items[i].Proxy;
            GH_Exposure exposure = proxy.Exposure;

            // This relies on obscure and every flag above it comparing as greater; with the
            // obscure setting off, those items stay hidden with an empty region.
            if (exposure >= GH_Exposure.obscure && !CentralSettings.RibbonShowObscure)
              continue;

            // This rewrite of the local exposure is never read afterwards; the separator test
            // below compares the raw proxy exposure instead.
            if (exposure == GH_Exposure.dropdown)
              exposure = GH_Exposure.dropdown | GH_Exposure.septenary;

            // A separator gap (10 px beyond the column width) opens only when the exposure changes
            // and at least one item is already placed, so the first item never starts with a gap.
            if (!IdenticalExposure(p_exp, proxy.Exposure) && CentralSettings.RibbonSeparators && n > 0)
            {
              x = x + sr.Width + 10;
              y = cr.Y;
            }

            // The previous exposure is updated only for placed items, so skipped obscure items
            // never trigger a separator.
            p_exp = proxy.Exposure;
            // Column wrap: when the next 28 px cell would pass the client bottom, a new column
            // starts at the top. In a 60 px high client area only two rows fit (0 to 28 and 28 to
            // 56), so the third item starts a new column.
            if (y + sr.Height > cr.Bottom)
            {
              x += sr.Width;
              y = cr.Y;
            }

            m_items[i].Region = new Rectangle(x, y, sr.Width, sr.Height);
            m_items[i].Visible = true;

            m_itemsVisible.Add(m_items[i]);
            y += sr.Height;
            n += 1;
          }

          // The client region shrinks to wrap exactly the placed items. The extra 14 px reserves
          // room for the panel bar drawn beneath them.
          Rectangle vr = VisibleItemRegion();


          // 14 px is the panel bar height used by PanelBarRegion, RenderSeparator and
          // DesiredHeight, so all of these must change together.
          vr.Height += 14;
          this.ClientRegion = vr;
        }
        /// <summary>
        /// Moves this panel to a new X,Y coordinate.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void MoveTo(int x, int y)
        {
          int dx = x - this.Region.X;
          int dy = y - this.Region.Y;

          // Only visible items move. Hidden ones keep stale regions until the next layout.
          this.Region.X += dx;
          this.Region.Y += dy;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            item.Region.X += dx;
            item.Region.Y += dy;
          }
        }

        /// <summary>
        /// Calculates the rectangle enclosing all visible items.
        /// </summary>
        /// <returns></returns>
        private Rectangle VisibleItemRegion()
        {
          if (m_itemsVisible.Count == 0)
            return new Rectangle(this.ClientRegion.Location, new Size(28, this.ClientRegion.Height));

          Rectangle vir = m_itemsVisible[0].Region;
          for (int i = 1; i <= m_itemsVisible.Count - 1; i++)
            vir = Rectangle.Union(vir, m_itemsVisible[i].Region);

          return vir;
        }
        /// <summary>
        /// Collapses a single column.
        /// </summary>
        /// <param name="index"></param>
        private void CollapseColumn(int index)
        {
          if (m_itemsVisible.Count == 0)
            return;

          // The X coordinate of the column's items is used as the column identity. Every visible
          // item with that X is hidden and dropped from the visible list.
          int avoid_x = m_itemsVisible[index].Region.X;
          Rhino.Collections.RhinoList<GH_RibbonItem> items_a = new Rhino.Collections.RhinoList<GH_RibbonItem>(m_itemsVisible.Count);
          Rhino.Collections.RhinoList<GH_RibbonItem> items_b = new Rhino.Collections.RhinoList<GH_RibbonItem>(m_itemsVisible.Count);
          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (item.Region.X < avoid_x)
            {
              items_a.Add(item);
              continue;
            }
            else if (item.Region.X > avoid_x)
            {
              items_b.Add(item);
              continue;
            }

            item.Visible = false;
          }

          // When no column lies to the left, the remaining columns slide left to where the first
          // visible item began.
          int next_x = m_itemsVisible[0].Region.X;
          if (items_a.Count > 0)
          {
            next_x = items_a[items_a.Count - 1].Region.Right;
            // The separator gap is kept only if the columns now side by side differ in exposure,
            // so collapsing a column never leaves two gaps in a row.
            if (items_b.Count > 0 && CentralSettings.RibbonSeparators)
            {
              if (!IdenticalExposure(items_a.Last.Proxy.Exposure, items_b.First.Proxy.Exposure))
                next_x += 10;
            }
          }

          if (items_b.Count > 0)
          {
            // Shifting only X keeps the row positions of the right-hand columns. Items were never
            // re-laid out, so a later PerformLayout restores everything.
            int next_dx = items_b.First.Region.X - next_x;
            foreach (GH_RibbonItem item in items_b)
              item.Region.X -= next_dx;
          }

          m_itemsVisible.Clear();
          m_itemsVisible.AddRange(items_a);
          m_itemsVisible.AddRange(items_b);

          Rectangle vr = VisibleItemRegion();
          vr.Height += 14;
          this.ClientRegion = vr;
        }
        /// <summary>
        /// Collapses the last column in this panel
        /// </summary>
        /// <returns></returns>
        public bool CollapseLastColumn()
        {
          // This counts visible items, not columns. The next test rejects the single-column case,
          // where the first and last items share an X.
          int ncols = m_itemsVisible.Count;
          if (ncols < 2)
            return false;

          if (m_itemsVisible[0].Region.X == m_itemsVisible[ncols - 1].Region.X)
            return false;

          CollapseColumn(ncols - 1);
          return true;
        }
        /// <summary>
        /// Collapses the least significant column in this panel.
        /// </summary>
        /// <returns></returns>
        public bool CollapseLeastSignificantColumn()
        {
          int ncols = m_itemsVisible.Count;
          if (ncols < 2)
            return false;

          if (m_itemsVisible[0].Region.X == m_itemsVisible[ncols - 1].Region.X)
            return false;

          // The loop scans from the right and never reaches index 0, so the first column is never
          // collapsed here. Only columns made up entirely of obscure-or-higher items qualify.
          for (int i = m_itemsVisible.Count - 1; i >= 1; i -= 1)
          {
            if ((int)m_itemsVisible[i].Proxy.Exposure < (int)GH_Exposure.obscure)
              continue;

            //This seems innocent, but every item has an X position which can also be used as an
            //identifier for what column the items are in.
            int col = m_itemsVisible[i].Region.X;

            bool empty_column = true;
            for (int j = 0; j <= m_itemsVisible.Count - 1; j++)
            {
              if (m_itemsVisible[j].Region.X != col)
                continue;

              // A single item below obscure in the column makes it significant, and the candidate
              // is skipped.
              if ((int)(m_itemsVisible[j].Proxy.Exposure) >= (int)GH_Exposure.obscure)
                continue;

              empty_column = false;
              break;
            }

            if (!empty_column)
              continue;

            CollapseColumn(i);
            return true;
          }

          return false;
        }
        /// <summary>
        /// Returns the minimum width of this panel.
        /// </summary>
        /// <returns></returns>
        public int MinimumWidth()
        {
          // The width of one 28 px column plus horizontal margin and padding.
          return 28 + this.Margin.Horizontal + this.Padding.Horizontal;
        }

        /// <summary>
        /// Returns the preferred height of this panel, given a set height.
        /// </summary>
        /// <param name="given_height"></param>
        /// <returns></returns>
        public int DesiredHeight(int given_height)
        {
          if (m_items.Count == 0)
            return given_height;

          // The vertical overhead is margin, padding and the 14 px bar. The rest is rounded down
          // to whole 28 px rows. For example, a given height of 100 with overhead 19 leaves 81,
          // which gives 2 rows and a result of 75.
          int vm = this.Margin.Vertical + this.Padding.Vertical + 14;
          given_height -= vm;

          int rows = (System.Convert.ToInt32(given_height / 28));
          // When not even one row fits, 17 is returned.
          if (rows == 0)
            return 17;

          return (rows * 28) + vm;
        }

        /// <summary>
        /// Sorts the items in this panel.
        /// </summary>
        public void Sort()
        {
          m_items.Sort();
        }
        #endregion

        #region interaction
        /// <summary>
        /// Displays tooltips if need be.
        /// </summary>
        /// <param name="e"></param>
        public void DisplayTooltip(GH_TooltipDisplayEventArgs e)
        {
          if (!Visible)
            return;
          if (!Contains(e.Point))
            return;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            item.DisplayTooltip(e);
            // Items are asked in order until one fills in the tooltip. The first valid answer
            // wins.
            if (e.Valid)
              break;
          }
        }
        /// <summary>
        /// Mouse click handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public GH_RibbonMouseEvent MouseClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
          if (!Visible)
            return GH_RibbonMouseEvent.Ignored;

          if (!Contains(e.Location))
            return GH_RibbonMouseEvent.Ignored;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            // Ignored results fall through to the next item. Only a handled result stops the walk.
            switch (item.MouseClick(sender, e))
            {
              case GH_RibbonMouseEvent.Handled:
                return GH_RibbonMouseEvent.Handled;

              case GH_RibbonMouseEvent.Handled_Redraw:
                return GH_RibbonMouseEvent.Handled_Redraw;
            }
          }

          return GH_RibbonMouseEvent.Ignored;
        }
        /// <summary>
        /// Mouse double click handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public GH_RibbonMouseEvent MouseDoubleClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
          if (!Visible)
            return GH_RibbonMouseEvent.Ignored;

          if (!Contains(e.Location))
            return GH_RibbonMouseEvent.Ignored;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            switch (item.MouseDoubleClick(sender, e))
            {
              case GH_RibbonMouseEvent.Handled:
                return GH_RibbonMouseEvent.Handled;

              case GH_RibbonMouseEvent.Handled_Redraw:
                return GH_RibbonMouseEvent.Handled_Redraw;
            }
          }

          return GH_RibbonMouseEvent.Ignored;
        }
        /// <summary>
        /// Mouse down event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public GH_RibbonMouseEvent MouseDown(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
          if (!Visible)
            return GH_RibbonMouseEvent.Ignored;

          // The bar test comes before the Contains test, so a press on the panel bar opens the
          // full dropdown and the items never see it.
          if (PanelBarRegion().Contains(e.Location))
          {
            DisplayDropdown();
            return GH_RibbonMouseEvent.Handled_Redraw;
          }

          if (!Contains(e.Location))
            return GH_RibbonMouseEvent.Ignored;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            switch (item.MouseDown(sender, e))
            {
              case GH_RibbonMouseEvent.Handled:
                return GH_RibbonMouseEvent.Handled;

              case GH_RibbonMouseEvent.Handled_Redraw:
                return GH_RibbonMouseEvent.Handled_Redraw;
            }
          }

          return GH_RibbonMouseEvent.Ignored;
        }
        /// <summary>
        /// Mouse move event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public GH_RibbonMouseEvent MouseMove(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
          if (!Visible)
            return GH_RibbonMouseEvent.Ignored;

          if (!Contains(e.Location))
            return GH_RibbonMouseEvent.Ignored;

          GH_RibbonMouseEvent rc = GH_RibbonMouseEvent.Ignored;

          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            switch (item.MouseMove(sender, e))
            {
              case GH_RibbonMouseEvent.Handled:
                return GH_RibbonMouseEvent.Handled;

              case GH_RibbonMouseEvent.Handled_Redraw:
                return GH_RibbonMouseEvent.Handled_Redraw;
            }
          }

          return rc;
        }
        /// <summary>
        /// Mouse up event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public GH_RibbonMouseEvent MouseUp(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
          if (!Visible)
            return GH_RibbonMouseEvent.Ignored;

          // Unlike the other handlers, there is no hit test here, so every visible item receives
          // mouse up, even when the release happens outside the panel.
          foreach (GH_RibbonItem item in m_itemsVisible)
          {
            if (!item.Visible)
              continue;

            switch (item.MouseUp(sender, e))
            {
              case GH_RibbonMouseEvent.Handled:
                return GH_RibbonMouseEvent.Handled;

              case GH_RibbonMouseEvent.Handled_Redraw:
                return GH_RibbonMouseEvent.Handled_Redraw;
            }
          }

          return GH_RibbonMouseEvent.Ignored;
        }

        /// <summary>
        /// Displays this panel as a dropdown window.
        /// </summary>
        public void DisplayDropdown()
        {
          DisplayDropdown(true);
        }
        /// <summary>
        /// Displays this panel as a dropdown window, given a certain behaviour.
        /// </summary>
        /// <param name="autoCloseDropdown">If true, dropdown will automatically close. If false, it will stay open.</param>
        /// <returns></returns>
        public GH_RibbonDropdown DisplayDropdown(bool autoCloseDropdown)
        {
          if (m_items.Count == 0)
            return null;

          List<IGH_ObjectProxy> all_proxies = new List<IGH_ObjectProxy>();
          foreach (GH_RibbonItem item in m_items)
          {
            // The dropdown lists every item except hidden ones, including obscure and collapsed
            // items, so it shows the full content.
            if (item.Proxy.Exposure == GH_Exposure.hidden)
              continue;

            all_proxies.Add(item.Proxy);
          }

          GH_RibbonDropdown rd = new GH_RibbonDropdown();
          // Owner.Owner must be set, because the dropdown takes its font and parent form from it;
          // a panel without a tab throws here.
          rd.Font = Owner.Owner.Font;
          rd.SetOwner(this);
          rd.PopulateContent(all_proxies);
          rd.AutoClose = autoCloseDropdown;
          // The handler clears the visible flag when the dropdown form closes.
          rd.FormClosing += DropDownClosing;
          m_isdropdownvisible = true;
          rd.Show(Owner.Owner.FindForm());
          return rd;
        }
        /// <summary>
        /// Internal event handler fired when the dropdown is about to close.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownClosing(object sender, FormClosingEventArgs e)
        {
          m_isdropdownvisible = false;
        }
        #endregion

        #region rendering
        /// <summary>
        /// Gets the font used for rendering the panel bar.
        /// </summary>
        /// <returns></returns>
        public Font PanelBarFont()
        {
          // This creates a new font on every call, and callers own it. RenderPanelBorder disposes
          // the one it gets.
          return new Font(Owner.Owner.Font.FontFamily, 10, FontStyle.Regular, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Renders the borders around this panel.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="panelName">If assigned, will be drawn in the panel bar.</param>
        private void RenderPanelBorder(Graphics g, string panelName = null)
        {
          Rectangle ir = this.ContentRegion;
          GraphicsPath inner = GH_RibbonPainter.PanelInnerBorder(ir);
          GraphicsPath outer = GH_RibbonPainter.PanelOuterBorder(ir);

          Pen inner_pen = new Pen(Color.FromArgb(150, SystemColors.Window));
          Pen outer_pen = new Pen(Color.FromArgb(100, SystemColors.WindowText));

          Rectangle pr = PanelBarRegion();
          GraphicsPath panelbar = GH_RibbonPainter.PanelBottomBar(this.ContentRegion);
          LinearGradientBrush panel_brush = new LinearGradientBrush(pr, GH_GraphicsUtil.ScaleColour(this.Owner.Owner.BackColor, 0.2), GH_GraphicsUtil.ScaleColour(this.Owner.Owner.BackColor, 0.1), LinearGradientMode.Vertical);
          panel_brush.WrapMode = WrapMode.TileFlipXY;

          g.DrawPath(inner_pen, inner);
          // Content shorter than 24 px has no separate bar, so the whole outline is filled
          // instead.
          if (ir.Height >= 24)
          {
            g.FillPath(panel_brush, panelbar);
          }
          else
          {
            g.FillPath(panel_brush, outer);
          }
          g.DrawPath(outer_pen, outer);
          inner_pen.Dispose();
          outer_pen.Dispose();
          inner.Dispose();
          outer.Dispose();
          panelbar.Dispose();
          panel_brush.Dispose();

          if (!string.IsNullOrEmpty(panelName))
          {
            Font pf = PanelBarFont();
            SolidBrush pb = new SolidBrush(SystemColors.Window);

            int width = GH_FontServer.StringWidth(panelName, pf);
            // The foldout triangle is drawn only when the name leaves 15 px spare. The text area
            // then loses 10 px so the name is not drawn under the icon.
            if (width < pr.Width - 15)
            {
              g.DrawImage(m_foldouticon, pr.Right - 11, pr.Y + 2, 11, 11);
              pr.Width -= 10;
            }

            pr.Y -= 1;
            g.DrawString(panelName, pf, pb, pr, GH_TextRenderingConstants.CenterCenter);
            pb.Dispose();
            pf.Dispose();
          }
          else
          {
            g.DrawImage(m_foldouticon, pr.Right - 11, pr.Y + 2, 11, 11);
          }
        }
        /// <summary>
        /// Renders the content of this panel.
        /// </summary>
        /// <param name="g"></param>
        public void RenderPanel(Graphics g)
        {
          if (!Visible)
            return;

          g.SmoothingMode = SmoothingMode.HighQuality;
          g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
          RenderPanelBorder(g, this.Name);

          List<Rectangle> bnds = new List<Rectangle>();
          for (int i = 0; i < m_itemsVisible.Count; i++)
            bnds.Add(m_itemsVisible[i].ContentRegion);

          GH_Exposure ex = GH_Exposure.hidden;
          for (int i = 0; i < m_itemsVisible.Count; i++)
          {
            // Seeding with hidden means the first item always counts as a change, but the i > 0
            // test keeps a separator from being drawn before it.
            if (!IdenticalExposure(m_itemsVisible[i].Proxy.Exposure, ex))
            {
              if (CentralSettings.RibbonSeparators && i > 0)
                RenderSeparator(g, m_itemsVisible[i].Region.X - 5);

              ex = m_itemsVisible[i].Proxy.Exposure;
            }

            m_itemsVisible[i].RenderItem(g);
          }
        }
        /// <summary>
        /// Renders a separator.
        /// </summary>
        /// <param name="G"></param>
        /// <param name="x"></param>
        private void RenderSeparator(Graphics G, int x)
        {
          Rectangle cr = this.ClientRegion;
          GH_GraphicsUtil.EtchFadingVertical(G, cr.Y, cr.Bottom - 14, x, 200, 80);
        }

        #endregion
        #region IComparable

        /// <summary>
        /// General comparisons only use the Name field.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(GH_RibbonPanel other)
        {
          // A null or empty name on either side compares as equal to anything, so sorting does not
          // order such panels.
          if (string.IsNullOrEmpty(this.m_name))
            return 0;
          if (string.IsNullOrEmpty(other.m_name))
            return 0;

          return (this.m_name.CompareTo(other.m_name));
        }

        #endregion
      }
    #endregion
}
