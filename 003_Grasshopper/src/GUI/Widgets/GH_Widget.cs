/*
 * Base for canvas widgets. It keeps the owning canvas, ignores every key and mouse event unless
 * overridden, offers a context-menu item that hides the widget, and builds tooltips from the
 * widget's name, description, tooltip text and icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Widgets
{
  public abstract class GH_Widget : IGH_Widget, IGH_ResponsiveObject, IGH_TooltipAwareObject
  {
    #region Fields
    /// <summary>
    /// Must be set before the Hide menu item or the tooltip hit test runs, since both dereference
    /// Owner.
    /// </summary>
    protected GH_Canvas m_owner;
    #endregion

    #region Properties
    public GH_Canvas Owner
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

    public abstract bool Visible
    {
      get;
      set;
    }
    #endregion

    #region Abstracts
    public abstract void Render(GH_Canvas Canvas);
    public abstract bool Contains(Point pt_control, PointF pt_canvas);
    public abstract String Name
    {
      get;
    }

    public abstract String Description
    {
      get;
    }

    public abstract Bitmap Icon_24x24
    {
      get;
    }
    #endregion

    #region ContextualMenu
    /// <summary>
    /// This method is used to append controls to the canvas context menu.
    /// </summary>
    public virtual void AppendToMenu(ToolStripDropDownMenu menu)
    {
      // The default menu holds only the Hide item; overrides that add their own items can call
      // Menu_AppendHideItem to keep it.
      Menu_AppendHideItem(menu);
    }

    protected void Menu_AppendHideItem(ToolStripDropDownMenu menu)
    {
      GH_DocumentObject.Menu_AppendItem(menu, "Hide " + Name, Menu_HideClicked);
    }

    private void Menu_HideClicked(object sender, EventArgs e)
    {
      // Invalidating the owner makes the canvas repaint without the widget.
      Visible = false;
      Owner.Invalidate();
    }
    #endregion

    #region Responsiveness
    public virtual GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    public virtual GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }

    public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }

    public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }

    public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    #endregion

    #region Tooltips
    /// <summary>
    /// Projects the canvas point to control pixels, converts it to an integer Point, and passes
    /// both forms to Contains, so a subclass can hit-test in whichever space it lays itself out in.
    /// </summary>
    public virtual Boolean IsTooltipRegion(PointF canvas_coordinate)
    {
      PointF control_pt = Owner.Viewport.ProjectPoint(canvas_coordinate);
      return Contains(Kernel.GH_Convert.ToPoint(control_pt), canvas_coordinate);
    }

    public virtual void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      // Name becomes the title, Description the body text, and TooltipText the secondary
      // description, which is null by default.
      e.Title = Name;
      e.Text = Description;
      e.Description = TooltipText;
      e.Icon = Icon_24x24;
    }

    public virtual String TooltipText
    {
      get
      {
        return null;
      }
    }

    public virtual Boolean TooltipEnabled
    {
      get
      {
        return true;
      }
    }
    #endregion
  }
}
