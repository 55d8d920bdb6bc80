/*
 * Draws a geometry cache object on the canvas and handles its mouse input: a capsule holding a
 * name box and a 24 px action button on the right. A left click on the button writes or reads the
 * cache, depending on the owner's current action. Mouse moves track whether the pointer is over
 * the button and invalidate the canvas so the highlight is redrawn. Layout sizes the width from
 * the nickname, and ExpireLayout drops the cached capsule so PrepareForRender rebuilds it. Render
 * then draws the incoming wires, the capsule, the name box and the button icon.
 */
using System;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel.Data;
using Grasshopper.Resources;
using Rhino.DocObjects;

namespace Grasshopper.Kernel.Special 
{
  public class GH_GeometryCacheAttributes : GH_Attributes<GH_GeometryCache>
  {
    /// <summary>
    /// Icons for the Write and Read states, shared by every instance and handed out by CacheIcon.
    /// </summary>
    private static Bitmap m_iconWrite = Res_ObjectIcons.Param_WriteCache_24x24;
    private static Bitmap m_iconRead = Res_ObjectIcons.Param_ReadCache_24x24;

    /// <summary>
    /// Set and cleared only by RespondToMouseMove, and read by RenderButtonIcon to decide whether
    /// to draw the highlight.
    /// </summary>
    private bool m_iconHover = false;

    /// <summary>
    /// Built lazily in PrepareForRender and disposed in ExpireLayout, so each layout change yields
    /// a capsule with the current bounds and palette.
    /// </summary>
    private GH_Capsule m_capsule;

    public GH_GeometryCacheAttributes(GH_GeometryCache owner) 
      : base(owner) 
    {
      // Starting size only; Layout widens the object to fit the nickname but keeps this 26 px
      // height.
      this.Bounds = new RectangleF(new PointF(), new Size(100, 26));
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only a left click inside the button acts. Write bakes and then redraws all canvases. Read
      // loads and expires with recompute so the loaded data flows downstream. Capture is returned
      // even when the action is None.
      if (e.Button == MouseButtons.Left)
        if (((RectangleF)ButtonArea).Contains(e.CanvasLocation))
        {
          switch (Owner.CurrentCacheAction)
          {
            case GH_GeometryCache.CacheAction.Write:
              Owner.WriteGeometryCache();
              Instances.RedrawAll();
              break;
            case GH_GeometryCache.CacheAction.Read:
              Owner.ReadGeometryCache();
              Owner.ExpireSolution(true);
              break;
          }
          return GH_ObjectResponse.Capture;
        }

      return base.RespondToMouseDown(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Hover state machine for a move with no button held: entering the button sets the flag and
      // captures, leaving it clears the flag and releases, and each change invalidates the canvas
      // so the highlight updates.
      if (e.Button == MouseButtons.None)
        if (((RectangleF)ButtonArea).Contains(e.CanvasLocation))
          if (m_iconHover)
            return GH_ObjectResponse.Handled;
          else
          {
            m_iconHover = true;
            sender.Invalidate();
            return GH_ObjectResponse.Capture;
          }
        else if (!m_iconHover)
          return base.RespondToMouseMove(sender, e);
        else
        {
          m_iconHover = false;
          sender.Invalidate();
          return GH_ObjectResponse.Release;
        }
      else
        return base.RespondToMouseMove(sender, e);
    }

    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      if (Owner.NickName.Length == 0)
        e.Title = "Unnamed Geometry Cache";
      else
        e.Title = this.PathName;

      // Inside the button, the text depends on the state, checked in order: unnamed first, then
      // wired at both ends, then source-only (bake), else load.
      if (((RectangleF)ButtonArea).Contains(canvasPoint))
        if (Owner.NickName.Length == 0)
        {
          e.Text = "You must assign a name to this Cache object" + Environment.NewLine + "before it becomes operational.";
          e.Icon = CacheIcon;
        }
        else if (Owner.Sources.Count > 0 && Owner.Recipients.Count > 0)
        {
          e.Text = "This Cache object behaves as a normal Geometry" + Environment.NewLine + "Parameter while it is connected at both ends.";
          e.Icon = CacheIcon;
        }
        else if (Owner.Sources.Count > 0)
        {
          e.Text = "Click here to bake the geometry cache.";
          e.Icon = CacheIcon;
        }
        else
        {
          e.Text = "Click here to load the geometry cache" + Environment.NewLine + "from the Rhino document.";
          e.Icon = CacheIcon;
        }
      else
      {
        e.Text = Owner.Description;
        e.Description = Owner.InstanceDescription;
        e.Icon = Owner.Icon_24x24;
      }
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();

      // The capsule was built for the old bounds, so it is discarded and rebuilt on the next
      // PrepareForRender.
      if (m_capsule != null)
      {
        m_capsule.Dispose();
        m_capsule = null;
      }
    }
    protected override void Layout()
    {
      Size size = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.Standard);

      // Text width plus 10 px padding plus the 26 px button column, at least 100. For example,
      // text 120 wide gives 156, and text 40 wide gives 76, which is raised to 100.
      int width = Math.Max(size.Width + 10 + 26, 100);

      RectangleF area = Bounds;
      area.Location = Pivot;
      area.Width = width;

      Bounds = GH_Convert.ToRectangle(area);
    }


    private Rectangle ButtonArea
    {
      get
      {
        // A 24x24 square whose centre lies 13 px left of the right edge, at mid-height. For bounds
        // (0,0,100,26), left = 87 - 12 = 75 and y = 13 - 12 = 1, giving (75,1,24,24).
        float left = Bounds.Right - 13f;
        float y = Bounds.Y + 0.5f * Bounds.Height;

        left -= 12.0f;
        y    -= 12.0f;

        return new Rectangle(Convert.ToInt32(Math.Floor(left)), Convert.ToInt32(Math.Floor(y)), 24, 24);
      }
    }
    private Bitmap CacheIcon
    {
      get
      {
        // With no pending action, the owner's own icon is used, in its locked variant when locked.
        switch (Owner.CurrentCacheAction)
        {
          case GH_GeometryCache.CacheAction.None:
            if (Owner.Locked)
              return Owner.Icon_24x24_Locked;
            else
              return Owner.Icon_24x24;
          case GH_GeometryCache.CacheAction.Write:
            return m_iconWrite;
          case GH_GeometryCache.CacheAction.Read:
            return m_iconRead;
          default:
            return Owner.Icon_24x24;
        }
      }
    }

    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_capsule == null)
      {
        // Only Warning and Error change the colour; every other message level keeps the Normal
        // palette.
        GH_Palette palette = GH_Palette.Normal;
        switch (Owner.RuntimeMessageLevel)
        {
          case GH_RuntimeMessageLevel.Warning:
            palette = GH_Palette.Warning;
            break;
          case GH_RuntimeMessageLevel.Error:
            palette = GH_Palette.Error;
            break;
        }

        m_capsule = GH_Capsule.CreateCapsule(GH_Convert.ToRectangle(Bounds), palette);
        m_capsule.AddInputGrip(this.InputGrip.Y);
        m_capsule.AddOutputGrip(this.OutputGrip.Y);
      }
    }
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
          break;

        case GH_CanvasChannel.Objects:
          // Nothing is drawn on the objects channel until PrepareForRender has built the capsule.
          if (m_capsule != null)
          {
            m_capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);

            RenderTextBox(canvas);
            RenderButtonIcon(canvas);
          }
          break;
      }
    }
    private void RenderTextBox(GH_Canvas canvas)
    {
      // Below half zoom, the name box is skipped and only the capsule shows.
      if (canvas.Viewport.Zoom < 0.5f) return;

      Rectangle box = GH_Convert.ToRectangle(Bounds);
      // The 26 px button column is removed on the right, then the box is inset 3 px horizontally
      // and 4 px vertically.
      box.Width -= 26;
      box.Inflate(-3, -4);

      GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(m_capsule.Palette, Selected, Owner.Locked, Owner.Hidden);
      // Opacities derived from the zoom between the 0.5 and 0.8 bounds, with the background going
      // up to 150 and the edge and text up to 255.
      int white = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 150, canvas.Viewport.Zoom);
      int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 00, 255, canvas.Viewport.Zoom);
      int beta = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 00, 255, canvas.Viewport.Zoom);

      Pen edge = new Pen(Color.FromArgb(alpha, style.Edge));
      SolidBrush back = new SolidBrush(Color.FromArgb(white, Color.White));
      SolidBrush text = new SolidBrush(Color.FromArgb(beta, style.Text));

      canvas.Graphics.FillRectangle(back, box);
      canvas.Graphics.DrawRectangle(edge, box);

      canvas.SetSmartTextRenderingHint();

      string txt = Owner.NickName;
      // An empty nickname shows as a placeholder.
      if (txt.Length == 0) txt = "???";
      canvas.Graphics.DrawString(txt, GH_FontServer.Standard, text, box, GH_TextRenderingConstants.CenterCenter);

      // The pens and brushes are created on each render, so they are released here.
      edge.Dispose();
      back.Dispose();
      text.Dispose();
    }
    private void RenderButtonIcon(GH_Canvas canvas)
    {
      if (canvas.Viewport.Zoom < 0.5f) return;

      Rectangle box = ButtonArea;
      // The highlight is shown only while hovering and when a click would actually read or write.
      if (m_iconHover)
        if (Owner.CurrentCacheAction == GH_GeometryCache.CacheAction.Read ||
            Owner.CurrentCacheAction == GH_GeometryCache.CacheAction.Write)
          GH_GraphicsUtil.RenderHighlightBox(canvas.Graphics, box, 2);
      
      // The icon box is shifted one pixel right and down before centring the icon.
      box.X++;
      box.Y++;
      GH_GraphicsUtil.RenderCenteredIcon(canvas.Graphics, box, CacheIcon);
    }


  }
}
