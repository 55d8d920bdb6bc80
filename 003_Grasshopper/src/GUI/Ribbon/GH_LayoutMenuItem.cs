/*
 * Draws one layout file as a row in a drop-down menu and lets the user show or hide that layout on
 * the ribbon, remove it, or pick it for editing. Mouse enter, leave and move keep the hovered zone
 * in m_hover and repaint only when it changes. MouseDown hit-tests the same zones and calls into
 * Ribbon, then rebuilds the ribbon with PopulateRibbon. All zones come from ClientRectangle
 * through the geometry properties, and all drawing happens in OnPaintBackground. Ribbon and
 * LayoutFile must be set before the item is clicked; painting just clears the background while
 * either is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// Menu Item designed to control the visibility, editability and presence of a single 
  /// layout file on disk.
  /// </summary>
  public class GH_LayoutMenuItem : GH_DoubleBufferedPanel
  {
    #region Elements
    /// <summary>
    /// Names the hot zone under the cursor; the paint code uses it to pick a highlight box or an
    /// active icon.
    /// </summary>
    private enum Element
    {
      None,
      Visible,
      Close,
      Edit
    }
    #endregion

    #region Construction
    /// <summary>
    /// Shared by every instance; the 0 bitmaps are the idle look and the 1 bitmaps the hovered or
    /// active look.
    /// </summary>
    private static Bitmap m_edit0 = Resources.Res_GUI.LayoutEditInactive_20x20;
    private static Bitmap m_edit1 = Resources.Res_GUI.LayoutEditActive_20x20;

    private static Bitmap m_close0 = Resources.Res_GUI.LayoutDeleteInactive_20x20;
    private static Bitmap m_close1 = Resources.Res_GUI.LayoutDeleteActive_20x20;

    private static Bitmap m_visible0 = Resources.Res_GUI.LayoutInvisible_20x20;
    private static Bitmap m_visible1 = Resources.Res_GUI.LayoutVisible_20x20;

    public GH_LayoutMenuItem()
    {
      MouseDown += new MouseEventHandler(GH_LayoutMenuItem_MouseDown);
      MouseMove += new MouseEventHandler(GH_DocumentMdiItem_MouseMove);
      MouseLeave += new EventHandler(GH_DocumentMdiItem_MouseLeave);
      MouseEnter += new EventHandler(GH_DocumentMdiItem_MouseEnter);
    }
    #endregion

    #region Properties
    public GH_Ribbon Ribbon
    { get { return m_ribbon; } set { m_ribbon = value; } }
    public string LayoutFile
    { get { return m_layout; } set { m_layout = value; } }
    #endregion

    #region Private fields
    private GH_Ribbon m_ribbon;
    private string m_layout;
    /// <summary>
    /// Set back to None on both enter and leave, so a zone highlight never stays after the cursor
    /// goes.
    /// </summary>
    private Element m_hover = Element.None;
    #endregion
    
    #region State management
    private void GH_DocumentMdiItem_MouseEnter(object sender, EventArgs e)
    {
      m_hover = Element.None;
      Invalidate();
    }
    private void GH_DocumentMdiItem_MouseLeave(object sender, EventArgs e)
    {
      m_hover = Element.None;
      Invalidate();
    }
    private void GH_DocumentMdiItem_MouseMove(object sender, MouseEventArgs e)
    {
      // The zones are tested in order: visible, then edit, then close. Invalidate is called only
      // when the zone changes, so moving inside one zone causes no repaint.
      if (VisibleRegion.Contains(e.Location)) { if (m_hover != Element.Visible) { m_hover = Element.Visible; Invalidate(); } return; }
      if (EditRegion.Contains(e.Location)) { if (m_hover != Element.Edit) { m_hover = Element.Edit; Invalidate(); } return; }
      if (CloseRegion.Contains(e.Location)) { if (m_hover != Element.Close) { m_hover = Element.Close; Invalidate(); } return; }
      if (m_hover != Element.None) { m_hover = Element.None; Invalidate(); }
    }
    private void GH_LayoutMenuItem_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (VisibleRegion.Contains(e.Location))
        {
          // Toggles the layout's state on the ribbon, rebuilds the ribbon so its tabs match, then
          // repaints this item to swap the eye icon.
          if (Ribbon.IsLayoutVisible(LayoutFile))
            Ribbon.HideLayout(LayoutFile);
          else
            Ribbon.ShowLayout(LayoutFile);

          Ribbon.PopulateRibbon();
          Invalidate();
          return;
        }

        if (CloseRegion.Contains(e.Location))
        {
          //Remove from containing menu.
          try
          {
            // Finds the ToolStripControlHost that wraps this panel by reference and removes it.
            // The break is needed because the loop must stop after the Items collection changes.
            // If Parent is not a drop-down menu, the cast throws and the exception is ignored.
            var owner = (ToolStripDropDownMenu)Parent;
            foreach (ToolStripItem item in owner.Items)
            {
              if (item is ToolStripControlHost)
              {
                var host = (ToolStripControlHost)item;
                if (object.ReferenceEquals(host.Control, this))
                {
                  owner.Items.Remove(host);
                  break;
                }
              }
            }
          }
          catch (Exception ex)
          {
          }

          //Remove layout from the ribbon.
          Ribbon.RemoveLayout(LayoutFile);
          // Removal goes ahead on the ribbon even if the menu entry could not be found.
          Ribbon.PopulateRibbon();
          return;
        }

        if (EditRegion.Contains(e.Location))
        {
          try //Close the containing drop-down menu
          {
            // Closes the drop-down before the layout file is read; a parent of another type is
            // ignored.
            var menu = (ToolStripDropDownMenu)Parent;
            menu.Close();
          }
          catch (Exception ex)
          {
          }
          try //Try to open the layout.
          {
            var layout = new GH_Layout();
            layout.Deserialize(this.LayoutFile);

            throw new Grasshopper.GhNotImplementedException();
          }
          catch (Exception ex)
          {
          }
        }
      }
    }
    #endregion

    #region Geometry
    public Rectangle VisibleRegion
    {
      get
      {
        // With a 200×24 client area this gives x 1 to 21, a 20 px zone with a 1 px left margin.
        var rec = ClientRectangle;
        rec.X++;
        rec.Width = 20;
        return rec;
      }
    }
    public Rectangle CloseRegion
    {
      get
      {
        var rec = ClientRectangle;
        // For the same 200 px width, X = 178 and the zone spans 178 to 198, leaving 2 px at the
        // right edge.
        rec.X = rec.Right - 22;
        rec.Width = 20;
        return rec;
      }
    }
    public Rectangle EditRegion
    {
      get
      {
        var rec = CloseRegion;
        // Moves one zone width plus a 2 px gap to the left of Close; for width 200 this gives 156
        // to 176.
        rec.X -= rec.Width + 2;
        return rec;
      }
    }
    public Rectangle LabelRegion
    {
      get
      {
        var vis = VisibleRegion;
        var edit = EditRegion;

        var rec = ClientRectangle;
        // Fills the space between the visibility and edit zones with 2 px gaps on each side; for
        // width 200 this gives 23 to 154.
        return Rectangle.FromLTRB(vis.Right + 2, rec.Top, edit.Left - 2, rec.Bottom);
      }
    }
    #endregion

    #region Rendering
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // Clears first, so an item without a ribbon or a file still shows a plain background.
      e.Graphics.Clear(BackColor);

      if (m_ribbon == null) return;
      if (m_layout == null) return;

      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

      var brush = new SolidBrush(ForeColor);
      var font = GH_FontServer.NewFont(Font, FontStyle.Italic);
      // Shows only the file name without folder or extension, in italics and vertically centred in
      // the label zone.
      e.Graphics.DrawString(Path.GetFileNameWithoutExtension(LayoutFile), font, brush, LabelRegion, GH_TextRenderingConstants.NearCenter);
      brush.Dispose();
      font.Dispose();

      if (m_hover == Element.Visible)
      {
        var rec = VisibleRegion;
        // Shrinks the highlight by 1 px at the top and bottom so it sits inside the row.
        rec.Inflate(0, -1);
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, rec, 0);
      }

      if (LayoutFile != null)
      {
        // Asks the ribbon for the state on every paint, so the eye icon always matches the ribbon
        // and not a cached value.
        if (Ribbon.IsLayoutVisible(LayoutFile))
          GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, VisibleRegion, m_visible1);
        else
          GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, VisibleRegion, m_visible0);
      }

      if (m_hover == Element.Edit)
      {
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, EditRegion, m_edit1);
      }
      else
      {
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, EditRegion, m_edit0);
      }

      if (m_hover == Element.Close)
      {
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, CloseRegion, m_close1);
      }
      else
      {
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, CloseRegion, m_close0);
      }
    }
    /// <summary>
    /// Left empty because the whole item is drawn in OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) { }
    #endregion
  }
}
