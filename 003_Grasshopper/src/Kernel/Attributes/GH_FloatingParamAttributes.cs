/*
 * Lays out and draws a free-standing parameter on the canvas. Layout centers a box on the pivot: a
 * fixed 50 x 24 box in icon mode, otherwise a box 20 high that fits the bold nickname. It then
 * lays out the owner's state tags to the left and widens Bounds to include them. Rendering draws
 * incoming wires in the wire channel and, in the object channel, a capsule with grips, the icon or
 * nickname, and the state tags. Tooltips come from the state tags first, then from the base
 * attributes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Attributes
{
  public class GH_FloatingParamAttributes : GH_Attributes<IGH_Param>
  {
    #region Members
    public const Int32 DefaultWidth = 50;
    public const Int32 IconHeight = 24;
    public const Int32 TextHeight = 20;

    private GH_StateTagList m_stateTags;
    private Rectangle m_textBounds;
    #endregion

    #region Constructor
    public GH_FloatingParamAttributes(IGH_Param param) : base(param)
    {
      // Layout at construction gives Bounds a value before the first paint or hit test.
      PerformLayout();
    }
    #endregion
    #region Tooltips
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      if (m_stateTags != null)
      {
        m_stateTags.TooltipSetup(point, e);
        // A tag that filled in the tooltip wins; otherwise the base tooltip is used.
        if (e.Valid)
          return;
      }

      base.SetupTooltip(point, e);
    }
    #endregion

    #region Events
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (Control.ModifierKeys != Keys.Shift)
      {
        return base.RespondToMouseDoubleClick(sender, e);
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();
    }
    #endregion

    #region Layout
    protected override void Layout()
    {
      if (IsIconMode(Owner.IconDisplayMode))
      {
        Bounds = new RectangleF(Pivot.X - 0.5f * DefaultWidth, Pivot.Y - 0.5f * IconHeight, DefaultWidth, IconHeight);
        Bounds = GH_Convert.ToRectangle(Bounds);
      }
      else
      {
        Size sz = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.StandardBold);
        // Ten pixels of padding with a 50 px minimum: a nickname 30 wide gives 50, one 70 wide
        // gives 80.
        Single nw = Math.Max(sz.Width + 10, DefaultWidth);

        Bounds = new RectangleF(Pivot.X - nw * 0.5f, Pivot.Y - 0.5f * TextHeight, nw, TextHeight);
        Bounds = GH_Convert.ToRectangle(Bounds);
      }

      // Captured before the state tags widen Bounds, so the nickname stays placed in the unwidened
      // box.
      m_textBounds = GH_Convert.ToRectangle(Bounds);

      m_stateTags = Owner.StateTags;
      // An empty tag list becomes null so later code needs only a null test.
      if (m_stateTags.Count == 0)
        m_stateTags = null;
      if (m_stateTags != null)
      {
        m_stateTags.Layout(GH_Convert.ToRectangle(Bounds), GH_StateTagLayoutDirection.Left);
        Rectangle stateTagBounds = m_stateTags.BoundingBox;
        if (!stateTagBounds.IsEmpty)
        {
          // Three pixels of horizontal padding around the tags before merging them into Bounds.
          stateTagBounds.Inflate(3, 0);
          Bounds = RectangleF.Union(Bounds, stateTagBounds);
        }
      }
    }
    #endregion

    #region Rendering

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          if (base.Owner.SourceCount > 0)
          {
            this.RenderIncomingWires(canvas.Painter, base.Owner.Sources, base.Owner.WireDisplay);
          }
          break;
        case GH_CanvasChannel.Objects:
          {
            RectangleF bounds = base.Bounds;
            // Off-screen objects, with a 10-unit margin, are not drawn.
            if (canvas.Viewport.IsVisible(ref bounds, 10f))
            {
              bool hidden = true;
              // Owners that are not preview objects are drawn as hidden.
              if (base.Owner is IGH_PreviewObject)
              {
                hidden = ((IGH_PreviewObject)base.Owner).Hidden;
              }
              GH_Capsule capsule = null;
              if (IsIconMode(Owner.IconDisplayMode))
              {
                capsule = GH_Capsule.CreateCapsule(Bounds, GH_CapsuleRenderEngine.GetImpliedPalette(Owner));
              }
              else
              {
                capsule = GH_Capsule.CreateTextCapsule(this.Bounds, this.m_textBounds, GH_CapsuleRenderEngine.GetImpliedPalette(this.Owner), this.Owner.NickName);
              }
              if (base.HasInputGrip)
              {
                capsule.AddInputGrip(InputGrip.Y);
              }
              if (base.HasOutputGrip)
              {
                capsule.AddOutputGrip(OutputGrip.Y);
              }
              if (IsIconMode(base.Owner.IconDisplayMode))
              {
                Rectangle iconBounds = capsule.Box_Content;
                if (this.m_stateTags != null && this.m_stateTags.Count > 0)
                {
                  // The icon area starts at the tags' right edge so the icon does not overlap
                  // them.
                  iconBounds = Rectangle.FromLTRB(this.m_stateTags.BoundingBox.Right, iconBounds.Y, iconBounds.Right, iconBounds.Bottom);
                }
                if (base.Owner.Locked)
                {
                  capsule.Render(graphics, base.Selected, true, hidden);
                  capsule.RenderEngine.RenderIcon(graphics, this.Owner.Icon_24x24_Locked, iconBounds, 0, 1);
                }
                else
                {
                  capsule.Render(graphics, base.Selected, false, hidden);
                  capsule.RenderEngine.RenderIcon(graphics, this.Owner.Icon_24x24, iconBounds, 0, 1);
                }
                if (this.Owner.Obsolete && CentralSettings.CanvasObsoleteTags)
                {
                  // Obsolete objects get an overlay on the icon only when the canvas setting
                  // allows it.
                  GH_GraphicsUtil.RenderObjectOverlay(graphics, this.Owner, iconBounds);
                }
              }
              else
              {
                capsule.Render(graphics, base.Selected, base.Owner.Locked, hidden);
              }
              capsule.Dispose();
              if (this.m_stateTags != null)
              {
                this.m_stateTags.RenderStateTags(graphics);
                return;
              }
            }
            break;
          }
      }
    }
    #endregion

  }
}
