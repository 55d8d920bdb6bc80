/*
 * Implements a two-state button parameter with two views: the canvas attributes and a remote-panel
 * proxy. In each view a left press sets ButtonDown and expires the solution. Releasing clears the
 * flag and expires the solution again. At solve time the object outputs either the pressed or the
 * normal value as a single item on path {0}. Each value is parsed from an expression string edited
 * in the context menu. Setting an expression discards its cached value until EvaluateExpressions
 * parses both strings again. Parse failures are stored as messages and reported as runtime errors
 * on the next data collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.RemotePanel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using GH_IO.Serialization;
using System.Windows.Forms;


namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Canvas attributes for the button object.
    /// </summary>
    public class GH_ButtonObjectAttributes : GH_Attributes<GH_ButtonObject>
    {
        /// <summary>
        /// Layout rebuilds both rectangles: m_name is the nickname text area and m_button is the
        /// clickable area to its right. Both are inset 2 px inside Bounds.
        /// </summary>
        RectangleF m_button;
        RectangleF m_name;

        public GH_ButtonObjectAttributes(GH_ButtonObject owner)
          : base(owner)
        {
            PerformLayout();
        }

        protected override void Layout()
        {
            // Passes the pivot through GH_Convert.ToPoint and back to PointF, so the rectangles
            // below start from the converted position.
            Pivot = (PointF)GH_Convert.ToPoint(Pivot);

            // Example: a nickname 40 px wide gives a name box 56x22, followed by a 50x22 button
            // box. Bounds is then 106x22; after the insets the name box is 52x18 and the button
            // box is 46x18.
            int wtxt = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.Standard);
            int wbtn = 50;
            wtxt += 16;

            m_name = new RectangleF(Pivot, (SizeF)new Size(wtxt, 22));
            m_button = new RectangleF(m_name.Right, m_name.Top, wbtn, m_name.Height);

            // The union is taken before the insets, so the outer capsule covers the full 22 px
            // height while the inner rectangles leave a 2 px margin.
            Bounds = RectangleF.Union(m_name, m_button);
            m_name.Inflate(-2f, -2f);
            m_button.Inflate(-2.0f, -2.0f);
        }

        /// <summary>
        /// The button only produces data, so no input grip is drawn or offered.
        /// </summary>
        public override bool HasInputGrip
        {
            get { return false; }
        }

        public override bool TooltipEnabled
        {
            get { return true; }
        }

        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            // Only the button area shows the button tooltip, which lists both expressions; the
            // rest of the object gets the base tooltip.
            if (m_button.Contains(point))
            {
                e.Icon = Owner.Icon_24x24;
                e.Title = "Button";
                e.Text = "Click here to toggle the Button state";
                e.Description = string.Format("Normal:  {0}", Owner.ExpressionNormal) + Environment.NewLine +
                                string.Format("Pressed: {0}", Owner.ExpressionPressed);
            }
            else
            {
                base.SetupTooltip(point, e);
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // At zoom below 0.5, left clicks fall through to the base handling, so the button
                // cannot be pressed when zoomed far out.
                if (sender.Viewport.Zoom >= 0.5f)
                {
                    if (m_button.Contains(e.CanvasLocation))
                    {
                        // The state is set before expiring, so the recomputed solution emits the
                        // pressed value. Capture routes the following mouse-up to this object.
                        Owner.ButtonDown = true;
                        Owner.ExpireSolution(true);
                        return GH_ObjectResponse.Capture;
                    }
                }
            }

            return base.RespondToMouseDown(sender, e);
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Any mouse-up releases a pressed button, whatever the mouse button or position, and
            // the second expiry restores the normal value.
            if (Owner.ButtonDown)
            {
                Owner.ButtonDown = false;
                Owner.ExpireSolution(true);
                return GH_ObjectResponse.Release;
            }

            return base.RespondToMouseUp(sender, e);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Draws only on the Objects channel, and skips drawing when Bounds, widened by a 10 px
            // margin, is not visible.
            if (channel != GH_CanvasChannel.Objects) return;

            RectangleF area = Bounds;
            if (!canvas.Viewport.IsVisible(ref area, 10.0f)) return;

            // The alpha and the implied style are used only for the nickname text colour; the
            // style variable is later replaced by the black palette for the button.
            int alpha = GH_Canvas.ZoomFadeLow;
            GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, true);

            GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);
            capsule.Font = GH_FontServer.Standard;
            capsule.AddOutputGrip(OutputGrip.Y);
            capsule.Render(graphics, Selected, Owner.Locked, true);
            capsule.Dispose();

            // An empty nickname skips text drawing but still draws the button.
            if (Owner.NickName.Length > 0)
            {
                canvas.SetSmartTextRenderingHint();

                SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, style.Text));
                graphics.DrawString(Owner.NickName, GH_FontServer.Standard, brush, m_name, GH_TextRenderingConstants.CenterCenter);
                brush.Dispose();
            }

            GH_Capsule buttonCapsule = GH_Capsule.CreateCapsule(m_button, GH_Palette.Black, 1, 9);
            buttonCapsule.RenderEngine.RenderGrips(graphics);
            style = GH_Skin.palette_black_standard;

            // The pressed state fills the button with a vertical gradient between two offsets of
            // the black palette fill. The released state uses the standard background and
            // highlight. Outlines follow in both cases.
            if (Owner.ButtonDown)
            {
                LinearGradientBrush fill = new LinearGradientBrush(buttonCapsule.Box, GH_GraphicsUtil.OffsetColour(style.Fill, 0), GH_GraphicsUtil.OffsetColour(style.Fill, 100), LinearGradientMode.Vertical);
                graphics.FillPath(fill, buttonCapsule.OutlineShape);
                fill.Dispose();
            }
            else
            {
                buttonCapsule.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, style);
                buttonCapsule.RenderEngine.RenderHighlight(graphics);
            }
            buttonCapsule.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, style);
            buttonCapsule.Dispose();
        }
    }

    /// <summary>
    /// Holds the pressed flag, the two expression strings, and their cached parsed values. Together
    /// these decide which item CollectVolatileData_Custom emits.
    /// </summary>
    public class GH_ButtonObject : GH_Param<IGH_Goo>, IRcpAwareObject
    {

        /// <summary>
        /// This flag is not written by Write, and Read resets it to false, so a loaded button is
        /// always up.
        /// </summary>
        private Boolean m_buttonDown = false;

        /// <summary>
        /// The defaults pair "False"/"True" with matching GH_Boolean values already cached, so the
        /// button outputs something before any evaluation.
        /// </summary>
        string m_expNormal = "False";
        string m_expPressed = "True";

        IGH_Goo m_valNormal = new GH_Boolean(false);
        IGH_Goo m_valPressed = new GH_Boolean(true);

        /// <summary>
        /// Messages from the latest EvaluateExpressions call are reported as errors on every
        /// collection until the next evaluation clears them.
        /// </summary>
        readonly List<string> m_exceptions = new List<string>();

        public GH_ButtonObject()
          : base(new GH_InstanceDescription("Button", "Button", "Button object with two values", "Params", "Input"))
        { }

        public override void CreateAttributes()
        {
            m_attributes = new GH_ButtonObjectAttributes(this);
        }

        /// <summary>
        /// The setter does not expire the solution; each caller does that after changing the state.
        /// </summary>
        public Boolean ButtonDown
        {
            get { return m_buttonDown; }
            set { m_buttonDown = value; }
        }

        public string ExpressionNormal
        {
            get { return m_expNormal; }
            // Clearing the cache here means the state outputs a null item until
            // EvaluateExpressions runs again.
            set { m_expNormal = value; m_valNormal = null; }
        }

        public string ExpressionPressed
        {
            get { return m_expPressed; }
            set { m_expPressed = value; m_valPressed = null; }
        }

        /// <summary>
        /// Parses both expressions on every call. A null result from ToGoo counts as failure.
        /// Example: a normal expression "1+" that fails to parse leaves m_valNormal null, adds one
        /// message, and the released button then emits null with that error.
        /// </summary>
        public void EvaluateExpressions()
        {
            m_exceptions.Clear();

            m_valNormal = GH_Convert.ParseExpression(ExpressionNormal, true).ToGoo();
            m_valPressed = GH_Convert.ParseExpression(ExpressionPressed, true).ToGoo();

            if (m_valNormal == null)
                m_exceptions.Add(string.Format("Expression: \"{0}\" could not be evaluated", ExpressionNormal));
            if (m_valPressed == null)
                m_exceptions.Add(string.Format("Expression: \"{0}\" could not be evaluated", ExpressionPressed));
        }

        /// <summary>
        /// Errors are added first; then the data is cleared so exactly one item on path {0} is
        /// emitted, chosen by m_buttonDown.
        /// </summary>
        protected override void CollectVolatileData_Custom()
        {
            foreach (string e in m_exceptions)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e);

            m_data.Clear();
            if (m_buttonDown)
                m_data.Append(m_valPressed, new GH_Path(0));
            else
                m_data.Append(m_valNormal, new GH_Path(0));
        }

        public override GH_ParamKind Kind
        {
            get { return GH_ParamKind.floating; }
        }

        protected override Bitmap Icon
        {
            get { return Res_ObjectIcons.Obj_ButtonObject_24x24; }
        }

        public override GH_ParamData DataType
        {
            get { return GH_ParamData.local; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A8B97322-2D53-47cd-905E-B932C3CCD74E}"); }
        }

        public override bool IconCapableUI
        {
            get { return false; }
        }

        /// <summary>
        /// Adds two submenus, each holding a text box seeded with its current expression. Typing
        /// only recolours the text, and Enter commits through the key-down handlers.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            ToolStripMenuItem itemN = Menu_AppendItem(menu, "Normal state");
            ToolStripMenuItem itemP = Menu_AppendItem(menu, "Pressed state");

            itemN.ToolTipText = "Represents the value of the button in the unpressed state";
            itemP.ToolTipText = "Represents the value of the button in the depressed state";

            Menu_AppendTextItem(itemN.DropDown, ExpressionNormal, Menu_ExpressionNormalKeyDown, Menu_ExpressionTextChanged, true);
            Menu_AppendTextItem(itemP.DropDown, ExpressionPressed, Menu_ExpressionPressedKeyDown, Menu_ExpressionTextChanged, true);
        }

      

        /// <summary>
        /// On Enter, records undo, stores the normal expression, re-evaluates both expressions, and
        /// expires the solution so the new value is emitted.
        /// </summary>
        void Menu_ExpressionNormalKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                RecordUndoEvent("Button Expression");
                ExpressionNormal = sender.Text;
                EvaluateExpressions();
                ExpireSolution(true);
            }
        }

        /// <summary>
        /// On Enter, records undo, stores the pressed expression, and re-evaluates both expressions
        /// so m_valPressed is refreshed.
        /// </summary>
        void Menu_ExpressionPressedKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                RecordUndoEvent("Button Expression");
                ExpressionPressed = sender.Text;
                EvaluateExpressions();
            }
        }

        /// <summary>
        /// Gives live feedback only: the text turns red while the typed string parses to an unknown
        /// type, and nothing is stored.
        /// </summary>
        void Menu_ExpressionTextChanged(GH_MenuTextBox sender, string text)
        {
            if (GH_Convert.ParseExpression(text, true).Type == Expressions.GH_VariantType.unknown)
                sender.TextBoxItem.ForeColor = Color.Red;
            else
                sender.TextBoxItem.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Persists only the two expression strings plus the base data; the cached values are
        /// rebuilt on Read.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString("ExpressionNormal", ExpressionNormal);
            writer.SetString("ExpressionPressed", ExpressionPressed);
            return base.Write(writer);
        }

        /// <summary>
        /// The expression setters null the cached values, so EvaluateExpressions must run after
        /// them to repopulate the values and the error list.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            ButtonDown = false;

            ExpressionNormal = reader.GetString("ExpressionNormal");
            ExpressionPressed = reader.GetString("ExpressionPressed");
            EvaluateExpressions();

            return base.Read(reader);
        }


        /// <summary>
        /// Exposes the button to the remote control panel through a proxy bound to this object.
        /// </summary>
        public IRcpItem PublishRcpItem()
        {
            return new GH_ButtonPublishProxy(this);
        }
        /// <summary>
        /// The remote-panel view of the button: it fills its bounds by state and sets and clears
        /// ButtonDown the same way the canvas attributes do.
        /// </summary>
        public class GH_ButtonPublishProxy : RcpDocumentObjectItem<GH_ButtonObject>
        {
            public GH_ButtonPublishProxy(GH_ButtonObject owner)
              : base(owner)
            {
            }

            /// <summary>
            /// A fixed height of 20 px for the panel row.
            /// </summary>
            public override int DesiredHeight
            {
                get { return 20; }
            }

            public override void Render(Graphics G)
            {
                // Smoothing is turned off for crisp rectangle edges and set to HighQuality at the
                // end. If the owner is gone, an error frame with "Button missing" is drawn
                // instead.
                G.SmoothingMode = SmoothingMode.None;
                if (Owner == null)
                {
                    Rectangle client = ClientBounds;
                    Pen pen = new Pen(ErrorColor, 2.0f);
                    G.DrawRectangle(pen, client);
                    pen.Dispose();

                    SolidBrush brush = new SolidBrush(ErrorColor);
                    G.DrawString("Button missing", GH_FontServer.StandardBold, brush, TextBounds, GH_TextRenderingConstants.NearCenter);
                    brush.Dispose();
                }
                else
                {
                    // Active colour while pressed, inactive colour otherwise, then a 2 px black
                    // frame and the nickname.
                    if (Owner.ButtonDown)
                    {
                        SolidBrush brush = new SolidBrush(ActiveColor);
                        G.FillRectangle(brush, ClientBounds);
                        brush.Dispose();
                    }
                    else
                    {
                        SolidBrush brush = new SolidBrush(InactiveColor);
                        G.FillRectangle(brush, ClientBounds);
                        brush.Dispose();
                    }

                    Pen pen = new Pen(Color.Black, 2.0f);
                    G.DrawRectangle(pen, ClientBounds);
                    pen.Dispose();

                    SolidBrush brush2 = new SolidBrush(EdgeColor);
                    G.DrawString(Owner.NickName, GH_FontServer.StandardBold, brush2, TextBounds, GH_TextRenderingConstants.NearCenter);
                    brush2.Dispose();
                }
                G.SmoothingMode = SmoothingMode.HighQuality;
            }

            public override GH_ObjectResponse MouseDown(MouseEventArgs e)
            {
                // Only a left press inside the client bounds with a live owner presses the button
                // and captures the mouse.
                if (e.Button == MouseButtons.Left)
                {
                    if (ClientBounds.Contains(e.Location))
                    {
                        if (Owner != null)
                        {
                            Owner.ButtonDown = true;
                            Owner.ExpireSolution(true);
                            return GH_ObjectResponse.Capture;
                        }
                    }
                }
                return base.MouseDown(e);
            }

            public override GH_ObjectResponse MouseUp(MouseEventArgs e)
            {
                // Unlike the canvas attributes, the panel releases only on a left-button mouse-up.
                if (e.Button == MouseButtons.Left)
                {
                    if (Owner != null)
                    {
                        if (Owner.ButtonDown)
                        {
                            Owner.ButtonDown = false;
                            Owner.ExpireSolution(true);
                            return GH_ObjectResponse.Release;
                        }
                    }
                }
                return base.MouseUp(e);
            }
        }
    }
}
