/*
 * Lays out and draws a component whose body is a box showing the owner's Expression text, and
 * opens the owner's editor on a double click inside that box. Layout sizes the box from the text
 * width and the parameter count, places the inputs and outputs around it, and derives the overall
 * Bounds. Render leaves wires to the base class; on the objects channel it draws the capsule, the
 * parameters and an expression box that fades with zoom. ExpressionBounds is used for both
 * hit-testing and drawing, so the clickable area matches the drawn box.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using MathComponents.Properties;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Gradient;
using System.Drawing;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper;
using System.Linq;
using Grasshopper.Kernel.Data;

namespace MathComponents.ExpressionComponents
{
    public class Component_Expression_Attributes : GH_ComponentAttributes
    {
        public Component_Expression_Attributes(Component_Expression owner)
          : base(owner)
        { }

        Component_Expression Component
        {
            get { return (Component_Expression)Owner; }
        }

        protected override void Layout()
        {
            Pivot = GH_Convert.ToPoint(Pivot);  // Layout inside integer grid to avoid icon blur

            m_innerBounds = LayoutExpressionBox();

            LayoutInputParams(Owner, m_innerBounds);
            LayoutOutputParams(Owner, m_innerBounds);

            Bounds = LayoutBounds(Owner, m_innerBounds);
        }

        private RectangleF LayoutExpressionBox()
        {
            // The height gives 20 units per parameter on the busier side, with a floor of 24. With
            // 3 inputs and 1 output h is 60; with a single parameter the 20 is raised to 24.
            int h = Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count) * 20;
            h = Math.Max(h, 24);

            // The width is the expression's width in the console font plus 16 units of padding,
            // and the box is centred on Pivot.
            int w = GH_FontServer.StringWidth(Component.Expression, GH_FontServer.Console);
            w += 16;

            RectangleF leftBounds = new RectangleF(
              Pivot.X - 0.5f * w, Pivot.Y - 0.5f * h, w, h);

            return GH_Convert.ToRectangle(leftBounds);
        }

        public override void AppendToAttributeTree(List<IGH_Attributes> attributes)
        {
            // The component's own attributes go first, followed by each parameter's attributes.
            attributes.Add(this);
            foreach (IGH_Param param in Owner.Params)
            {
                param.Attributes.AppendToAttributeTree(attributes);
            }
        }



        Rectangle ExpressionBounds
        {
            get
            {
                // The box starts 10 units right of the inner bounds and narrows by the same
                // amount, so the right edge stays put. For inner bounds at x 100 with width 80, it
                // spans x 110 with width 70.
                Rectangle rec = GH_Convert.ToRectangle(m_innerBounds);
                rec.X += 10;
                rec.Width -= 10;
                return rec;
            }
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (((RectangleF)ExpressionBounds).Contains(e.CanvasLocation))
            {
                Component.ShowExpressionEditor();
                return GH_ObjectResponse.Handled;
            }

            return base.RespondToMouseDoubleClick(sender, e);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            switch (channel)
            {
                case GH_CanvasChannel.Wires:
                    base.Render(canvas, graphics, channel);
                    break;

                case GH_CanvasChannel.Objects:
                    RectangleF scr_rec = Bounds;
                    // IsVisible takes the rectangle by reference with a 10-unit margin. The result
                    // is copied back to Bounds on both paths, and an off-screen component draws
                    // nothing further on this channel.
                    if (canvas.Viewport.IsVisible(ref scr_rec, 10.0f) == false)
                    {
                        Bounds = scr_rec;
                        return;
                    }
                    Bounds = scr_rec;

                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    // Assign a capsule to the Expression component
                    GH_Palette pal = GH_Palette.Normal;
                    // Remarks and the no-message state share the normal palette; only warnings and
                    // errors change the capsule colour.
                    switch (Owner.RuntimeMessageLevel)
                    {
                        case GH_RuntimeMessageLevel.Remark:
                            pal = GH_Palette.Normal; break;
                        case GH_RuntimeMessageLevel.Warning:
                            pal = GH_Palette.Warning; break;
                        case GH_RuntimeMessageLevel.Error:
                            pal = GH_Palette.Error; break;
                        default:
                            pal = GH_Palette.Normal; break;
                    }

                    GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, pal);

                    foreach (IGH_Param param in Owner.Params.Input)
                    {
                        capsule.AddInputGrip(param.Attributes.InputGrip.Y);
                    }

                    // The left edge is drawn jagged only when the component has no inputs.
                    capsule.SetJaggedEdges(Owner.Params.Input.Count == 0, false);
                    // Output 0 is read without a count check, so this layout requires at least one
                    // output.
                    capsule.AddOutputGrip(Owner.Params.Output[0].Attributes.OutputGrip.Y);

                    capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);

                    GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(
                      capsule.Palette, Selected, Owner.Locked, Owner.Hidden);

                    GH_ComponentAttributes.RenderComponentParameters(canvas, graphics, Owner, style);

                    // Draw the expression box

                    int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 255, canvas.Viewport.Zoom);

                    // alpha is interpolated from the zoom between 0.5 and 0.8 onto 0 to 255. The
                    // box is skipped while alpha is 5 or less, and the fill uses 30 percent of
                    // alpha.
                    if (alpha > 5)
                    {
                        using (SolidBrush br = new SolidBrush(System.Drawing.Color.FromArgb(Convert.ToInt32(0.3 * alpha), System.Drawing.Color.White)))
                        using (Pen penEdge = new Pen(System.Drawing.Color.FromArgb(alpha, style.Edge)))
                        using (SolidBrush brF = new SolidBrush(System.Drawing.Color.FromArgb(alpha, style.Text)))
                        {
                            Rectangle recExpression = ExpressionBounds;

                            graphics.FillRectangle(br, recExpression);
                            graphics.DrawRectangle(penEdge, recExpression);

                            // Text is rendered crisp only at exactly 100 percent zoom, and smooth
                            // at every other zoom.
                            if (canvas.Viewport.Zoom == 1.0f)
                            { graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText; }
                            else
                            { graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText; }

                            graphics.DrawString(
                              Component.Expression,
                              GH_FontServer.Console,
                              brF, recExpression,
                              GH_TextRenderingConstants.CenterCenter);
                        }
                    }

                    capsule.Dispose();

                    // The variable-parameter controls are drawn last, after the capsule and the
                    // expression box, so they appear on top.
                    RenderVariableParameterUI(canvas, graphics);
                    break;

            }

        }

    }
}
