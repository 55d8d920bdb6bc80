/*
 * Shows one object proxy as a fixed 28 by 28 ribbon button and turns mouse input on it into canvas
 * actions. A left click starts a placement interaction on the active canvas. Shift, or an
 * interaction that is already aggregating, collects several objects instead. Dragging more than 10
 * pixels starts drag-and-drop of the object's Guid text, a double click opens the help popup, and
 * a right click offers info, alias editing and, for user objects, deletion. MouseDown makes the
 * item the ribbon's active object, and MouseMove and MouseUp act only while it holds that role.
 * Owner.Owner.Owner reaches the control used for cursors, menus, focus and repopulating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI.Ribbon
{
    public sealed class GH_RibbonItem : GH_RibbonContentBase, IGH_RibbonInteractiveObject, IComparable<GH_RibbonItem>
    {
        private GH_RibbonPanel m_owner = null;
        private IGH_ObjectProxy m_item = null;
        private Point m_dragPoint = Point.Empty;

        /// <summary>
        /// Icon size is fixed at 28 pixels, with no padding and a 2-pixel margin around it.
        /// </summary>
        public GH_RibbonItem(IGH_ObjectProxy item_proxy) { m_item = item_proxy; Region = new Rectangle(0, 0, 28, 28); Padding = new Padding(0); Margin = new Padding(2); }
        public GH_RibbonPanel Owner { get { return m_owner; } set { m_owner = value; } }
        public IGH_ObjectProxy Proxy { get { return m_item; } set { m_item = value; } }


        /// <summary>
        /// Layout always resets the size to 28 by 28, undoing any other size set earlier.
        /// </summary>
        public override void PerformLayout()
        {
            // Update width and height
            Region.Width = 28;
            Region.Height = 28;
        }
        public void DisplayTooltip(GH_TooltipDisplayEventArgs e)
        {
            if (!Visible) return;
            // The tooltip is filled only when the point lies inside this item, and its region is
            // the item's own bounds.
            if (!Contains(e.Point)) return;
            if (m_item != null) {
                e.Title = m_item.Desc.Name;
                e.Text = m_item.Desc.Description;
                e.Icon = m_item.Icon;
                e.Region = Region;
            }
        }
        public GH_RibbonMouseEvent MouseClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
            if (!Visible) return GH_RibbonMouseEvent.Ignored;
            if (!Contains(e.Location)) return GH_RibbonMouseEvent.Ignored;
            if (m_item == null) return GH_RibbonMouseEvent.Ignored;

            if (e.Button == MouseButtons.Left)
            {
                GH_Canvas canvas = Instances.ActiveCanvas;
                if (canvas == null) return GH_RibbonMouseEvent.Ignored;

                // With no dump interaction running, Shift starts an aggregating one seeded with
                // this proxy, and any other click starts a single-object one by Guid. A running
                // aggregating interaction takes this proxy whether or not Shift is held. A
                // non-aggregating one is replaced. The test is exact equality, so Shift together
                // with Ctrl counts as no Shift.
                GH_DumpInteraction di = canvas.ActiveInteraction as GH_DumpInteraction;
                if (di == null)
                {
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        di = new GH_DumpInteraction(canvas);
                        di.AppendProxy(m_item);
                        canvas.ActiveInteraction = di;
                    }
                    else
                    {
                        di = new GH_DumpInteraction(canvas, m_item.Guid);
                        canvas.ActiveInteraction = di;
                    }
                }
                else
                {
                    if (di.IsAggregating)
                    {
                        di.AppendProxy(m_item);
                    }
                    else if (Control.ModifierKeys == Keys.Shift)
                    {
                        di = new GH_DumpInteraction(canvas);
                        di.AppendProxy(m_item);
                        canvas.ActiveInteraction = di;
                    }
                    else
                    {
                        di = new GH_DumpInteraction(canvas, m_item.Guid);
                        canvas.ActiveInteraction = di;
                    }
                }
                // Focus moves to the canvas while the placement cursor is attached to the ribbon
                // control.
                canvas.Select();
                Instances.CursorServer.AttachCursor(Owner.Owner.Owner, "GH_AddObject");
                return GH_RibbonMouseEvent.Handled;
            }



            return GH_RibbonMouseEvent.Ignored;
        }
        public GH_RibbonMouseEvent MouseDoubleClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
            if (!Visible) return GH_RibbonMouseEvent.Ignored;
            if (!Contains(e.Location)) return GH_RibbonMouseEvent.Ignored;

            // Creates an instance only to feed the help popup; objects that are not
            // GH_DocumentObject get no popup.
            IGH_DocumentObject item = m_item.CreateInstance();
            if (item == null) return GH_RibbonMouseEvent.Ignored;
            if (!(item is GH_DocumentObject)) return GH_RibbonMouseEvent.Ignored;

            GH_DocumentObject item2 = (GH_DocumentObject)item;

            GH_HtmlHelpPopup popup = new GH_HtmlHelpPopup();
            popup.LoadObject(item2);
            popup.SetLocation(Cursor.Position);
            popup.Show(sender.FindForm());

            GH_Canvas canvas = Instances.ActiveCanvas;
            // Cancels any active canvas interaction so no placement is left pending behind the
            // popup.
            if (canvas != null) canvas.ActiveInteraction = null;
            return GH_RibbonMouseEvent.Handled;
        }
        public GH_RibbonMouseEvent MouseDown(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
        {
            if (!Visible) return GH_RibbonMouseEvent.Ignored;
            if (!Contains(e.Location)) return GH_RibbonMouseEvent.Ignored;

            if (e.Button == MouseButtons.Left)
            {
                // The press point is the origin for MouseMove's 10-pixel drag threshold. Becoming
                // the active object routes the later move and up events here.
                m_dragPoint = e.Location;
                e.NewActiveObject(this);
                return GH_RibbonMouseEvent.Handled;
            }

            if (e.Button == MouseButtons.Right)
            {
                ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
                GH_DocumentObject.Menu_AppendItem(menu, "Component info", Menu_ComponentInfoClicked, Res_SignalIcons.Info_16x16);

                ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Component alias");
                string alias = Instances.ComponentServer.GetAlias(m_item.Guid);
                // Pressing Enter in this text box stores and saves the alias through
                // Menu_AliasKeyDown.
                GH_DocumentObject.Menu_AppendTextItem(item.DropDown, alias, Menu_AliasKeyDown, null, true, 200, true);

                if (m_item.Kind == GH_ObjectType.UserObject)
                {
                    GH_DocumentObject.Menu_AppendSeparator(menu);
                    GH_DocumentObject.Menu_AppendItem(menu, "Delete User Object", Menu_DeleteUserObjectClicked, Res_GUI.Close_Toolbar_Active_20x20);
                }

                menu.Show(Owner.Owner.Owner, e.Location);
            }

            // A right press still reports Ignored after the menu is shown.
            return GH_RibbonMouseEvent.Ignored;
        }
        public GH_RibbonMouseEvent MouseMove(GH_Ribbon sender, GH_RibbonMouseEventArgs e) {
            if (!Visible) return GH_RibbonMouseEvent.Ignored;
            if (e.Button == MouseButtons.Left)
            {
                if (!object.ReferenceEquals(e.ActiveObject, this)) return GH_RibbonMouseEvent.Ignored;
                double dist = GH_GraphicsUtil.Distance(e.Location, m_dragPoint);
                // A press at (5,5) then a move to (12,12) is about 9.9 pixels away and starts no
                // drag. A move to (13,13) is about 11.3 pixels away and does.
                if (dist > 10) // Do Drag & Drop operation
                {
                    GH_Canvas canvas = Instances.ActiveCanvas;
                    if (canvas == null) { e.ReleaseActiveObject(); return GH_RibbonMouseEvent.Handled; }
                    // Clearing the interaction first keeps the object from also being placed
                    // through click mode.
                    canvas.ActiveInteraction = null;

                    // DoDragDrop runs until the drop finishes, so the state is reset only after
                    // that.
                    Owner.Owner.Owner.DoDragDrop(string.Format("{0}", m_item.Guid), DragDropEffects.Copy);
                    m_dragPoint = Point.Empty;
                    e.ReleaseActiveObject();
                    return GH_RibbonMouseEvent.Handled;
                }
                else
                {
                    // Smaller movements are still reported as handled while this item is the
                    // active object.
                    return GH_RibbonMouseEvent.Handled;
                }
            }
            return GH_RibbonMouseEvent.Ignored;
        }
        public GH_RibbonMouseEvent MouseUp(GH_Ribbon sender, GH_RibbonMouseEventArgs e) {
            // Releasing the button only ends the active state; clicks are handled in MouseClick.
            if (!object.ReferenceEquals(e.ActiveObject, this)) return GH_RibbonMouseEvent.Ignored;
            e.ReleaseActiveObject();
            return GH_RibbonMouseEvent.Handled;
        }

        #region menu callbacks
        private void Menu_AliasKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            // Only Return commits, and the alias is saved straight away.
            if (key == Keys.Return)
            {
                Instances.ComponentServer.SetAlias(sender.Text, m_item.Guid);
                Instances.ComponentServer.SaveAliases();
            }
        }
        private void Menu_ComponentInfoClicked(Object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("Name: {0}", m_item.Desc.Name));
            sb.AppendLine(string.Format("Description: {0}", m_item.Desc.Description));
            // The doubled braces print literal braces around the Guid.
            sb.AppendLine(string.Format("Guid: {{{0}}}", m_item.Guid));
            sb.AppendLine(string.Format("Location: {0}", m_item.Location));
            MessageBox.Show(sb.ToString(), string.Format("{0} information", m_item.Desc.Name), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        private void Menu_DeleteUserObjectClicked(Object sender, EventArgs e)
        {
            // Delete user object confirm
            bool warn = Instances.Settings.GetValue("UserObjectDeleteWarning", true);
            // The warning is on by default. Cancelling the dialog returns before the checkbox is
            // read, so the opt-out is stored only when deletion is confirmed.
            if (warn)
            {
                GH_UserObjectDeleteConfirmationDialog d = new GH_UserObjectDeleteConfirmationDialog();
                d.SetMessage(m_item.Desc.Name);
                GH_EtoUtil.CenterFormOnEditor(d, true);
                if (!d.ShowModal(EtoExtensions.ToEto(Owner.Owner.Owner.FindForm())))
                {
                    return;
                }
                if (d.chkDisable.Checked == true)
                {
                    Instances.Settings.SetValue("UserObjectDeleteWarning", false);
                }
            }

            // The object leaves the component cache first. A failure to recycle its file is
            // ignored, and the ribbon is still rebuilt.
            Instances.ComponentServer.RemoveCachedObject(m_item.Guid);
            try
            {
                PlatformHelpers.RecycleFile(m_item.Location);
            }
            catch (Exception)
            {
            }
            // Rebuilding the ribbon removes this item's button.
            Owner.Owner.Owner.PopulateRibbon();
        }
        #endregion

        public void RenderItem(Graphics g)
        {
            if (!Visible) return;
            if (m_item == null) return;

            // The focus rectangle is drawn before the icon, so the icon sits on top of it.
            bool isfocus = Owner.Owner.Owner.AmIFocused(this);
            if (isfocus) Owner.Owner.Owner.RenderFocusRectangle(g);


            Rectangle render_box = ContentRegion;

            // Proxies without an icon show the generic unknown-object image.
            if (m_item.Icon == null)
                g.DrawImage(Res_ObjectIcons.Obj_Unknown_24x24, render_box);
            else
                g.DrawImage(m_item.Icon, render_box);

            GH_GraphicsUtil.RenderObjectOverlay(g, m_item, render_box);

        }

        public int CompareTo(GH_RibbonItem other)
        {
            // Items order the same way the component server orders their proxies.
            return GH_ComponentServer.CompareProxies(m_item, other.m_item);
        }
    }
}
