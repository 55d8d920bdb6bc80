/*
 * Shows a scrollable, owner-drawn list of the plugin libraries in
 * Instances.ComponentServer.Libraries, skipping entries with no location and the one whose file
 * name is "Grasshopper". Each row has an icon, a name, a load-mechanism button and a
 * load-protection lock toggle. LayoutItems rebuilds the GHAItem rows from the library list and
 * CentralSettings, then shifts them by the scroll offset; Paint, the mouse handlers and the
 * tooltip all read those cached rows and their derived rectangles. Clicks write settings back to
 * CentralSettings by file name, and rows refresh when a settings-change, library-loaded, resize or
 * scroll event runs LayoutItems.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_GHALoadingOptionsFrontEnd : GH_DoubleBufferedPanel
    {
        /// <summary>
        /// Handlers are attached before InitializeComponent and the Height assignment, so a size
        /// change caused by setting Height already reaches LayoutItems.
        /// </summary>
        public GH_GHALoadingOptionsFrontEnd()
            : base()
        {
            SizeChanged += GH_GHALoadingOptionsFrontEnd_SizeChanged;
            Paint += GH_GHALoadingOptionsFrontEnd_Paint;
            MouseUp += GH_GHALoadingOptionsFrontEnd_MouseUp;
            MouseMove += GH_GHALoadingOptionsFrontEnd_MouseMove;
            MouseDown += GH_GHALoadingOptionsFrontEnd_MouseDown;
            MouseLeave += GH_GHALoadingOptionsFrontEnd_MouseLeave;
            MouseEnter += GH_GHALoadingOptionsFrontEnd_MouseEnter;

            HandleDestroyed += GH_GHALoadingOptionsFrontEnd_HandleDestroyed;
            HandleCreated += GH_GHALoadingOptionsFrontEnd_HandleCreated;

            InitializeComponent();
            Height = 200;
        }

        /// <summary>
        /// Assigning through the Tooltip property, not the field, is what hooks PopulateTooltip to
        /// this panel's handler.
        /// </summary>
        private void InitializeComponent()
        {
            Tooltip = new GH_TooltipComponent();
            SuspendLayout();
            Tooltip.Tag = null;
            Tooltip.Target = this;
            ResumeLayout(false);
        }

        /// <summary>
        /// Subscribes and lays out at once, so the list reflects current settings as soon as the
        /// control has a window.
        /// </summary>
        void GH_GHALoadingOptionsFrontEnd_HandleCreated(object sender, EventArgs e)
        {
            CentralSettings.LoadMechanismChanged += LoadMechanismChanged;
            CentralSettings.LoadProtectionChanged += LoadProtectionChanged;
            Instances.ComponentServer.GHAFileLoaded += GHALoaded;
            LayoutItems();
        }

        /// <summary>
        /// Undoes each subscription from HandleCreated; the sources are reached through static
        /// members and would otherwise keep referencing the panel and calling LayoutItems after the
        /// handle is gone.
        /// </summary>
        void GH_GHALoadingOptionsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            CentralSettings.LoadMechanismChanged -= LoadMechanismChanged;
            CentralSettings.LoadProtectionChanged -= LoadProtectionChanged;
            Instances.ComponentServer.GHAFileLoaded -= GHALoaded;
        }

        /// <summary>
        /// All three notifications rebuild the whole list and ignore their arguments, since every
        /// row is reread from CentralSettings anyway.
        /// </summary>
        void GHALoaded(object sender, GH_GHALoadingEventArgs e) { LayoutItems(); }

        void LoadMechanismChanged(string gha) { LayoutItems(); }
        void LoadProtectionChanged(string gha) { LayoutItems(); }

        #region Mouse stuff
        /// <summary>
        /// Clearing on enter and leave stops a highlight staying behind when the cursor exits over
        /// a hotspot, as MouseMove no longer fires outside the panel.
        /// </summary>
        void GH_GHALoadingOptionsFrontEnd_MouseEnter(object sender, EventArgs e)
        {
            m_hover = Rectangle.Empty;
            Invalidate();
        }
        void GH_GHALoadingOptionsFrontEnd_MouseLeave(object sender, EventArgs e)
        {
            m_hover = Rectangle.Empty;
            Invalidate();
        }

        /// <summary>
        /// Left clicks only. The scroll strip is tested first and swallows the click even off the
        /// grip, so clicking the track does not page. Within a row the protection cell is tested
        /// before the load cell.
        /// </summary>
        void GH_GHALoadingOptionsFrontEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // First make sure if we're in the scroll bar.
                if (ScrollBounds.Contains(e.Location))
                {
                    if (ScrollGrip.Contains(e.Location))
                    {
                        // The drag starts from the press point; m_scrolling = 1 marks a pressed
                        // grip that MouseMove continues while the left button stays down.
                        m_scroll.BeginDrag(ScrollBounds, e.Y);
                        m_scrolling = 1;
                    }
                    return;
                }

                // Make sure we're really within an item.
                foreach (GHAItem item in m_items)
                {
                    // A click on a row's icon or name, or outside every row, changes nothing.
                    if (!item.Bounds.Contains(e.Location)) { continue; }

                    if (item.ProtectBounds.Contains(e.Location))
                    {
                        string name = Path.GetFileNameWithoutExtension(item.AssemblyInfo.Location);
                        // Writes the opposite of the cached state; the row itself is not updated
                        // here, only when LayoutItems rereads CentralSettings.
                        CentralSettings.SetLoadProtected(name, !item.LoadProtected);
                        return;
                    }

                    if (item.LoadBounds.Contains(e.Location))
                    {
                        string name = Path.GetFileNameWithoutExtension(item.AssemblyInfo.Location);
                        // Each click advances one step in the cycle None, Default, ForceDirect,
                        // ForceCOFF, back to None; e.g. a row at ForceCOFF goes to None.
                        switch (item.LoadMechanism)
                        {
                            case GH_LoadingDemand.None:
                                CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.Default);
                                break;
                            case GH_LoadingDemand.Default:
                                CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.ForceDirect);
                                break;
                            case GH_LoadingDemand.ForceDirect:
                                CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.ForceCOFF);
                                break;
                            case GH_LoadingDemand.ForceCOFF:
                                CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.None);
                                break;
                        }
                        return;
                    }
                }
            }
        }

        void GH_GHALoadingOptionsFrontEnd_MouseMove(object sender, MouseEventArgs e)
        {
            // With no button down, finds the first hotspot under the cursor and repaints only when
            // it differs from the current one, so plain movement does not repaint on every event.
            if (e.Button == MouseButtons.None)
            {
                Rectangle hover = Rectangle.Empty;
                foreach (GHAItem item in m_items)
                {
                    if (item.ProtectBounds.Contains(e.Location))
                    {
                        hover = item.ProtectBounds;
                        break;
                    }
                    if (item.LoadBounds.Contains(e.Location))
                    {
                        hover = item.LoadBounds;
                        break;
                    }
                }

                if (hover != m_hover)
                {
                    m_hover = hover;
                    Invalidate();
                }
            }
            else
            {
                // During a grip drag the offset follows the new Y and the rows are relaid out,
                // which also invalidates; m_scrolling = 2 records that the grip has moved since
                // the press.
                if (m_scrolling > 0 && e.Button == MouseButtons.Left)
                {
                    m_scrolling = 2;
                    m_scroll.ContinueDrag(e.Y);
                    LayoutItems();
                }
            }
        }
        void GH_GHALoadingOptionsFrontEnd_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the left button ends any grip drag; other releases do nothing.
            if (m_scrolling > 0 && e.Button == MouseButtons.Left)
            {
                m_scrolling = 0;
                return;
            }
        }

        #endregion

        #region GHA Items
        /// <summary>
        /// One display row: the library, its rectangle already shifted by the scroll offset, and
        /// snapshots of its protection and mechanism settings taken at layout time.
        /// </summary>
        class GHAItem
        {
            public GH_AssemblyInfo AssemblyInfo { get; set; }
            public Rectangle Bounds { get; set; }
            public bool LoadProtected { get; set; }
            public GH_LoadingDemand LoadMechanism { get; set; }

            #region Scaffolding
            public Rectangle IconBounds
            {
                get
                {
                    Rectangle bounds = Bounds;
                    bounds.Width = GH_GHALoadingOptionsFrontEnd.ItemHeight;
                    return bounds;
                }
            }
            /// <summary>
            /// Text region between icon and load button: starts 31 px in and gives up 83 px of
            /// width. A 278 px row at x = 3 gives 34 to 229, ending where LoadBounds begins.
            /// </summary>
            public Rectangle NameBounds
            {
                get
                {
                    Rectangle bounds = Bounds;
                    bounds.X += 29 + 2;
                    bounds.Width -= 83;
                    return bounds;
                }
            }
            /// <summary>
            /// Starts 52 px before the row's right edge and is 26 px wide, so it sits directly left
            /// of ProtectBounds; for a row ending at 281 it covers 229 to 255.
            /// </summary>
            public Rectangle LoadBounds
            {
                get
                {
                    Rectangle bounds = Bounds;
                    bounds.X = bounds.Right - 52;
                    bounds.Width = GH_GHALoadingOptionsFrontEnd.ItemHeight;
                    return bounds;
                }
            }
            /// <summary>
            /// Rightmost 26 px cell; for a row ending at 281 it covers 255 to 281.
            /// </summary>
            public Rectangle ProtectBounds
            {
                get
                {
                    Rectangle bounds = Bounds;
                    bounds.X = bounds.Right - GH_GHALoadingOptionsFrontEnd.ItemHeight;
                    bounds.Width = GH_GHALoadingOptionsFrontEnd.ItemHeight;
                    return bounds;
                }
            }
            #endregion
        }
        #endregion

        #region Tooltip

        GH_TooltipComponent _Tooltip;
        internal GH_TooltipComponent Tooltip
        {
            get { return _Tooltip; }
            // Moves the PopulateTooltip handler from the old component to the new one, so a
            // replaced component stops calling into this panel.
            set
            {
                if (_Tooltip != null)
                {
                    _Tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
                }

                _Tooltip = value;

                if (_Tooltip != null)
                {
                    _Tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
                }
            }
        }

        /// <summary>
        /// Fills the tooltip from the first row whose protection or load cell holds the point,
        /// tested in that order; anywhere else the arguments are left untouched. Icons match those
        /// Paint draws for the same state.
        /// </summary>
        void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            foreach (GHAItem item in m_items)
            {
                if (item.ProtectBounds.Contains(e.Point))
                {
                    e.Title = "Load Protection";
                    if (item.LoadProtected)
                    {
                        e.Icon = Res_GUI.Locked_20x20;
                        e.Text = "This plugin is currently load protected.";
                    }
                    else
                    {
                        e.Icon = Res_GUI.Unlocked_20x20;
                        e.Text = "This plugin will be loaded automatically.";
                    }
                    return;
                }

                if (item.LoadBounds.Contains(e.Point))
                {
                    e.Title = "Load Mechanism";
                    switch (item.LoadMechanism)
                    {
                        case GH_LoadingDemand.None:
                            e.Icon = Res_MainMenu.GHAPluginLoading_20x20;
                            e.Text = "This plugin is allowed to choose what loading method is most appropriate.";
                            break;
                        case GH_LoadingDemand.Default:
                            e.Icon = Res_MainMenu.GHADefaultLoading_20x20;
                            e.Text = "This plugin will be loaded using the default Grasshopper loading setting.";
                            break;
                        case GH_LoadingDemand.ForceDirect:
                            e.Icon = Res_MainMenu.GHALoadingOptions_20x20;
                            e.Text = "This plugin will be loaded directly off the disc.";
                            break;
                        case GH_LoadingDemand.ForceCOFF:
                            e.Icon = Res_MainMenu.GHAMemoryLoading_20x20;
                            e.Text = "This plugin will be copied into memory prior to loading.";
                            break;
                    }
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Rows in layout order, top to bottom, which Paint's early break depends on.
        /// </summary>
        private readonly List<GHAItem> m_items = new List<GHAItem>();
        /// <summary>
        /// Grip drag state: 0 idle, 1 grip pressed, 2 moved since the press.
        /// </summary>
        private int m_scrolling = 0;
        /// <summary>
        /// Hotspot currently highlighted, or empty for none.
        /// </summary>
        private Rectangle m_hover = Rectangle.Empty;
        private readonly GH_ScrollBarVerticalBase m_scroll = new GH_ScrollBarVerticalBase();
        /// <summary>
        /// Row height, also the width of the icon, load and protection cells.
        /// </summary>
        private const int ItemHeight = 26;
        private const int ScrollWidth = 16;

        /// <summary>
        /// Right-hand 16 px strip, inset 2 px on every side, then 3 px narrower and shorter; a 300
        /// × 200 client gives X 286, Y 2, 9 × 193.
        /// </summary>
        Rectangle ScrollBounds
        {
            get
            {
                Rectangle bounds = this.ClientRectangle;
                bounds.X = bounds.Right - ScrollWidth;
                bounds.Width = ScrollWidth;
                bounds.Inflate(-2, -2);
                bounds.Width -= 3;
                bounds.Height -= 3;
                return bounds;
            }
        }
        /// <summary>
        /// Computed from ScrollBounds on each access, so the grip follows resizes without being
        /// stored.
        /// </summary>
        Rectangle ScrollGrip { get { return m_scroll.ScrollBar(ScrollBounds); } }

        /// <summary>
        /// Rebuilds every row from scratch in library-list order, reads each row's settings fresh,
        /// applies the scroll offset and requests a repaint.
        /// </summary>
        private void LayoutItems()
        {
            m_items.Clear();

            int x = 3;
            int y = 3;

            // Rows fill the width left of the scroll strip minus a 3 px margin each side; a 300 px
            // client gives 278 px rows.
            int w = ClientSize.Width - ScrollWidth - 6;
            int h = ItemHeight;

            foreach (GH_AssemblyInfo assemblyInfo in Instances.ComponentServer.Libraries)
            {
                if (string.IsNullOrWhiteSpace(assemblyInfo.Location)) continue;
                string name = Path.GetFileNameWithoutExtension(assemblyInfo.Location);

                if (name == "Grasshopper") { continue; }

                GHAItem item = new GHAItem();
                item.AssemblyInfo = assemblyInfo;
                item.LoadProtected = CentralSettings.IsLoadProtected(name);
                item.LoadMechanism = CentralSettings.GetLoadMechanism(name);
                item.Bounds = new Rectangle(x, y, w, h);

                // Rows stack without gaps: row n (from 0) starts at 3 + 26n.
                y += ItemHeight;

                m_items.Add(item);
            }

            // After n rows y is 3 + 26n, so the reported content height is 29 + 26n, one row
            // beyond the last row's bottom.
            m_scroll.Content = y + ItemHeight;
            m_scroll.Display = ClientSize.Height;
            m_scroll.Minimum = 32;

            // The offset is read after Content and Display are set; every row then moves up by it,
            // so rows scrolled past the top get negative Y.
            int off = m_scroll.Offset;
            foreach (GHAItem item in m_items)
            {
                Rectangle bounds = item.Bounds;
                bounds.Offset(0, -off);
                item.Bounds = bounds;
            }

            Invalidate();
        }

        private void GH_GHALoadingOptionsFrontEnd_Paint(object sender, PaintEventArgs e)
        {
            // Drawing order: background, hover highlight, scroll grip, rows, then shadow and
            // border over everything.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            e.Graphics.Clear(this.BackColor);

            if (!m_hover.IsEmpty)
            {
                GH_GraphicsUtil.RenderHighlightBox(e.Graphics, m_hover, 2);
            }

            GraphicsPath scrollPath = GH_CapsuleRenderEngine.CreateRoundedRectangle(ScrollGrip, ScrollWidth);
            e.Graphics.FillPath(SystemBrushes.ControlDark, scrollPath);
            scrollPath.Dispose();

            int ytop = this.ClientRectangle.Top;
            int ybot = this.ClientRectangle.Bottom;

            foreach (GHAItem item in m_items)
            {
                Rectangle b = item.Bounds;
                // Rows above the visible area are skipped and the loop stops at the first row
                // below it, which holds because rows are stored top to bottom.
                if (b.Bottom < ytop) { continue; }
                if (b.Top > ybot) { break; }

                Pen line = new Pen(Color.FromArgb(50, SystemColors.ControlText));
                // Faint separator under the name region, from just past the icon to the start of
                // the load button.
                e.Graphics.DrawLine(line, b.X + ItemHeight + 5, b.Bottom, b.Right - 52, b.Bottom);
                line.Dispose();

                if (item.AssemblyInfo.Icon != null)
                {
                    GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.IconBounds, item.AssemblyInfo.Icon);
                }

                e.Graphics.DrawString(item.AssemblyInfo.Name, GH_FontServer.Standard, SystemBrushes.ControlText, item.NameBounds, GH_TextRenderingConstants.NearCenter);

                if (item.LoadProtected)
                {
                    GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.ProtectBounds, Res_GUI.Locked_20x20);
                }
                else
                {
                    GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.ProtectBounds, Res_GUI.Unlocked_20x20);
                }

                // Same icon per mechanism as the tooltip uses; both switches need the same cases.
                switch (item.LoadMechanism)
                {
                    case GH_LoadingDemand.None:
                        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.LoadBounds, Res_MainMenu.GHAPluginLoading_20x20);
                        break;
                    case GH_LoadingDemand.Default:
                        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.LoadBounds, Res_MainMenu.GHADefaultLoading_20x20);
                        break;
                    case GH_LoadingDemand.ForceDirect:
                        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.LoadBounds, Res_MainMenu.GHALoadingOptions_20x20);
                        break;
                    case GH_LoadingDemand.ForceCOFF:
                        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, item.LoadBounds, Res_MainMenu.GHAMemoryLoading_20x20);
                        break;
                }
            }

            // Shrinking by one pixel keeps the outline inside the client area, because
            // DrawRectangle covers Width + 1 by Height + 1 pixels.
            Rectangle r = this.ClientRectangle; r.Width--; r.Height--;
            GH_GraphicsUtil.ShadowRectangle(e.Graphics, r, 10, 50);
            e.Graphics.DrawRectangle(SystemPens.ControlText, r);
        }

        /// <summary>
        /// Row widths and the scroll display height depend on ClientSize, so every resize relays
        /// out.
        /// </summary>
        private void GH_GHALoadingOptionsFrontEnd_SizeChanged(object sender, EventArgs e)
        {
            LayoutItems();
        }
    }
}
