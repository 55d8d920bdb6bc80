/*
 * Canvas attributes for the gradient control: a fixed-height capsule, resizable only from its
 * right edge, with the inputs on the left, the output collapsed onto the right edge and the
 * gradient band in between. Layout computes m_gradientBox, which both rendering and mouse handling
 * pass to the gradient. Left-button drags move through m_dragmode states, a right click near a
 * grip opens its colour picker, and a double click opens the full editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Rectangle  = System.Drawing.Rectangle;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;
using Grasshopper.Kernel.Types;
using Color = System.Drawing.Color;

namespace Grasshopper.Kernel.Special
{
    public class GH_GradientControlAttributes : GH_ResizableAttributes<GH_GradientControl>
    {
        #region members
        /// <summary>
        /// 0 when idle, 1 after a left press that hit a grip, 2 once that press has started moving;
        /// mouse-up resets it to 0.
        /// </summary>
        int m_dragmode;

        /// <summary>
        /// Canvas-space rectangle of the gradient band, rebuilt by Layout and empty when the
        /// capsule is too narrow to hold it.
        /// </summary>
        RectangleF m_gradientBox;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Starts at 250 by 64; Layout keeps the height at 64 whatever the user drags.
        /// </summary>
        public GH_GradientControlAttributes(GH_GradientControl gradient) : base(gradient)
        {
            // we don't want to use the standard size
            Bounds = new Rectangle(0, 0, 250, 64);
        }
        public override void AppendToAttributeTree(List<IGH_Attributes> attributes)
        {
            attributes.Add(this);
            foreach (IGH_Param parameter in this.Owner.Params)
                parameter.Attributes.AppendToAttributeTree(attributes);
        }
        #endregion

        #region properties
        protected override Size MinimumSize
        {
            get
            {
                return new Size(100, 64);
            }
        }
        protected override Padding SizingBorders
        {
            get
            {
                // Only an 8-unit strip on the right acts as a sizing handle, matching the 8 units
                // Layout keeps free to the right of the band.
                return new Padding(0, 0, 8, 0);
            }
        }
        #endregion

        #region interation
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // A left press that hits a grip captures the mouse for dragging; a miss invalidates
            // the canvas and falls through to the base behaviour.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Check whether we have hit a grip.
                if (Owner.Gradient.MouseDown(m_gradientBox, e.CanvasLocation))
                {
                    m_dragmode = 1;
                    return GH_ObjectResponse.Capture;
                }
                else
                {
                    sender.Invalidate();
                }
            }

            return base.RespondToMouseDown(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The first move after a grip press triggers an autosave and records one undo
                // event, so a plain click on a grip leaves no undo entry and a whole drag undoes
                // as one step.
                if (m_dragmode == 1)
                {
                    Owner.TriggerAutoSave();
                    Owner.RecordUndoEvent("Gradient Change");
                    m_dragmode = 2;
                }

                if (m_dragmode == 2)
                {
                    Owner.Gradient.MouseMove(m_gradientBox, e.CanvasLocation);
                    return GH_ObjectResponse.Capture;
                }
            }

            return base.RespondToMouseMove(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Any drag state ends here, whichever button is released: the gradient gets the final
            // location, its selected grip is cleared and the capture is released.
            if (m_dragmode > 0)
            {
                Owner.Gradient.MouseUp(m_gradientBox, e.CanvasLocation);
                Owner.Gradient.SelectedGrip = null;

                m_dragmode = 0;

                return GH_ObjectResponse.Release;
            }
            else if (e.Button == MouseButtons.Right && m_gradientBox.Contains(e.CanvasLocation))
            {
                // Looks for a grip within 10 units of the cursor; a negative index means none was
                // close enough, and the click falls to the base handler.
                int gripIndex = Owner.Gradient.NearestGrip(m_gradientBox, e.CanvasLocation, 10.0);
                if (gripIndex >= 0)
                {
                    GH_Grip g = Owner.Gradient[gripIndex];
                    Owner.Gradient.DisplayGripColourPicker(g);
                    return GH_ObjectResponse.Handled;
                }
            }

            return base.RespondToMouseUp(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Opens the editor without checking where the double click landed.
            Owner.Gradient.DisplayGradientEditor();
            return GH_ObjectResponse.Handled;
        }
        #endregion

        #region layouts and rendering
        protected override void Layout()
        {
            Pivot = GH_Convert.ToPoint(Pivot);

            // The height is forced back to 64 on every layout; only the width follows resizing.
            Bounds = new RectangleF(Pivot.X, Pivot.Y, Bounds.Width, 64.0f);

            RectangleF rec0 = Bounds; rec0.Inflate(-2.0f, -2.0f);
            // The first pass lays out the inputs so their widths are known; the second repeats it
            // in a frame shifted right by the first input's width plus 4.
            GH_ComponentAttributes.LayoutInputParams(Owner, rec0);

            // Override the grip locations.
            rec0.X += Owner.Params.Input[0].Attributes.Bounds.Width + 4.0f;
            GH_ComponentAttributes.LayoutInputParams(Owner, rec0);

            // Collapse the output parameter onto the right edge.
            RectangleF outputFrame = Bounds;
            // A zero-width frame on the right edge puts the output grip on the capsule border.
            outputFrame.X = outputFrame.Right;
            outputFrame.Width = 0.0f;
            Owner.Params.Output[0].Attributes.Bounds = outputFrame;
            Owner.Params.Output[0].Attributes.Pivot = outputFrame.Location;

            // Calculate gradient rectangle.
            float gxa = Owner.Params.Input[0].Attributes.Bounds.Right + 2.0f;
            // Example: Bounds from x 0 to 250 and an input column ending at 40 give a band from 42
            // to 242, and Bounds from y 0 to 64 give a band from 3 to 61.
            float gxb = Bounds.Right - 8f;
            float gya = Bounds.Top + 3.0f;
            float gyb = Bounds.Bottom - 3.0f;

            // When the space is 1 unit or less, the band is made empty rather than inverted.
            if (gxb <= gxa + 1.0f)
                m_gradientBox = RectangleF.Empty;
            else
                m_gradientBox = GH_Convert.ToRectangle(RectangleF.FromLTRB(gxa, gya, gxb, gyb));
        }
        public override string PathName
        {
            get
            {
                return string.Format("{0} ({1})", Owner.NickName, Owner.Name);
            }
        }
        public Rectangle GradientRectangle()
        {
            return GH_Convert.ToRectangle(m_gradientBox);
        }
        protected override void Render(GH_Canvas canvas, System.Drawing.Graphics graphics, GH_CanvasChannel channel)
        {
            switch (channel)
            {
                case GH_CanvasChannel.Wires:
                    // Draws the wires entering each input; the collapsed output is not asked to
                    // draw here.
                    foreach (var input in Owner.Params.Input)
                        input.Attributes.RenderToCanvas(canvas, GH_CanvasChannel.Wires);
                    break;

                case GH_CanvasChannel.Objects:
                    RectangleF viewport = Bounds;
                    if (!canvas.Viewport.IsVisible(ref viewport, 10))
                        return;

                    // Warnings and errors tint the capsule, and a locked component overrides both.
                    GH_Palette pal = GH_Palette.Hidden;
                    switch (Owner.RuntimeMessageLevel)
                    {
                        case GH_RuntimeMessageLevel.Warning:
                            pal = GH_Palette.Warning;
                            break;
                        case GH_RuntimeMessageLevel.Error:
                            pal = GH_Palette.Error;
                            break;
                    }
                    if (Owner.Locked) pal = GH_Palette.Locked;

                    GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, pal);
                    foreach (var input in Owner.Params.Input)
                        capsule.AddInputGrip(input.Attributes.InputGrip.Y);
                    foreach (var output in Owner.Params.Output)
                        capsule.AddOutputGrip(output.Attributes.OutputGrip.Y);

                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
                    capsule.Dispose();

                    // The band is drawn over the capsule, then shadowed and outlined, with grips
                    // last so the border does not cover them.
                    Rectangle gradientbox = GradientRectangle();
                    Owner.Gradient.Render_Background(graphics, gradientbox);
                    Owner.Gradient.Render_Gradient(graphics, gradientbox);
                    GH_GraphicsUtil.ShadowRectangle(graphics, gradientbox, 10, 50);
                    graphics.DrawRectangle(Pens.Black, gradientbox);
                    Owner.Gradient.Render_Grips(graphics, gradientbox);

                    var style = GH_CapsuleRenderEngine.GetImpliedStyle(pal, Selected, Owner.Locked, Owner.Hidden);
                    // Parameters are drawn last, in the style implied by the capsule palette, so
                    // they match the capsule state.
                    GH_ComponentAttributes.RenderComponentParameters(canvas, graphics, Owner, style);
                    break;
            }
        }
        #endregion
    }
}
