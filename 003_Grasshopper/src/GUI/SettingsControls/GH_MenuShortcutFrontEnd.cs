/*
 * Shows the entries of the editor's main menu as a scrolling, indented list of rows and lets the
 * user record new keyboard shortcuts for entries that appear in the supplied shortcut list. On
 * load, Populate walks the menu tree depth-first into a flat list of Item rows. LayoutScroll sizes
 * the scrollbar from the row count, and LayoutItems places each row from its list position and the
 * scroll offset. A click on an enabled row creates a ShortCut that remembers the old keys; key
 * presses build up its Record, which is written to the menu item whenever valid, and a second
 * click, Return or Escape keeps or restores. m_selectedItem and m_shortcut are set and cleared
 * together, and painting reads that shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Grasshopper.Kernel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Resources;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_MenuShortcutFrontEnd : UserControl
    {
        /// <summary>
        /// Flat, depth-first list of rows; each row's Index equals its position here, which is what
        /// ComputeBounds uses to place it vertically.
        /// </summary>
        List<Item> m_items;
        GH_ScrollBarVerticalBase m_scrollbar;
        /// <summary>
        /// Row currently recording keys; it changes together with m_shortcut, and RenderItem reads
        /// m_shortcut whenever a row matches this field.
        /// </summary>
        Item m_selectedItem;
        /// <summary>
        /// True between a left press on the scrollbar thumb and the button release; during that
        /// time mouse moves scroll the list instead of only updating hover.
        /// </summary>
        bool m_dragging;
        /// <summary>
        /// Pending recording for m_selectedItem, holding the keys typed so far and the keys the
        /// menu item had before recording started.
        /// </summary>
        ShortCut m_shortcut;
        /// <summary>
        /// Icons are loaded on first use and then reused for every paint.
        /// </summary>
        Bitmap static_RenderConflictIcon_icon;
        Bitmap static_RenderAssignIcon_icon;
        IContainer components;
        GH_TooltipComponent m_tooltip;

        /// <summary>
        /// UserPaint with double buffering lets OnPaint draw everything itself without an erase
        /// pass, and Selectable lets the control take focus so KeyDown reaches it while recording.
        /// </summary>
        public GH_MenuShortcutFrontEnd() : base()
        {
            // Front end settings
            m_items = new List<Item>();
            m_scrollbar = new GH_ScrollBarVerticalBase();

            // Events
            this.KeyDown += GH_MenuShortcutFrontEnd_KeyDown;
            this.MouseLeave += GH_MenuShortcutFrontEnd_MouseLeave;
            this.MouseUp += GH_MenuShortcutFrontEnd_MouseUp;
            this.MouseMove += GH_MenuShortcutFrontEnd_MouseMove;
            this.MouseDown += GH_MenuShortcutFrontEnd_MouseDown;
            this.SizeChanged += GH_MenuShortcutFrontEnd_SizeChanged;
            this.Load += GH_MenuShortcutFrontEnd_Load;

            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);

        }

        /// <summary>
        /// Fills the list from the document editor's main menu, enabling only menu items found in
        /// its shortcut item list; if there is no document editor the list stays empty.
        /// </summary>
        private void GH_MenuShortcutFrontEnd_Load(object sender, EventArgs e)
        {
            var graphs = Instances.DocumentEditor;
            if (graphs != null)
            {
                var menu = graphs.MainMenu;
                var shortcuts = graphs.MenuShortcutItems;
                this.Populate(menu, shortcuts);
            }
        }

        #region Designer

        /// <summary>
        /// The finally block makes sure the base control is disposed even if disposing the
        /// components container throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The tooltip is assigned through the Tooltip property so that its PopulateTooltip event
        /// gets wired to this control.
        /// </summary>
        private void InitializeComponent()
        {
            Tooltip = new GH_TooltipComponent();
            this.SuspendLayout();
            Tooltip.Tag = null;
            Tooltip.Target = this;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "GH_MenuShortcutFrontEnd";
            this.Size = new Size(265, 296);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The setter moves the PopulateTooltip subscription from the old component to the new one,
        /// so replacing the tooltip never leaves the handler attached twice or to a stale
        /// component.
        /// </summary>
        internal GH_TooltipComponent Tooltip
        {
            get { return m_tooltip; }
            set
            {
                if (m_tooltip != null)
                    m_tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
                m_tooltip = value;
                if (m_tooltip != null)
                    m_tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Content is the total height of all rows, e.g. 30 rows give 600 pixels, set against a
        /// display of the ScrollRegion height minus one; 24 is passed as the scrollbar minimum.
        /// </summary>
        void LayoutScroll()
        {
            m_scrollbar.Content = m_items.Count * Item.ItemHeight;
            m_scrollbar.Display = ScrollRegion.Height - 1;
            m_scrollbar.Minimum = 24;
        }
        /// <summary>
        /// Recomputes every row's Bounds from ItemRegion and the current scroll offset; hit testing
        /// and painting read only the stored Bounds, so this must run after any change to size or
        /// offset.
        /// </summary>
        void LayoutItems()
        {
            Rectangle client = ItemRegion;
            int offset = m_scrollbar.Offset;

            for (int i = 0; i < m_items.Count; i++)
                m_items[i].ComputeBounds(client, offset);
        }

        /// <summary>
        /// Each top-level menu becomes a disabled depth-0 section row followed by its descendants,
        /// so a section's rows sit directly after it in m_items. Rows are appended without clearing
        /// the list. Entries that are not ToolStripMenuItem, such as separators, are skipped, as is
        /// the top-level menu named mnuDocuments.
        /// </summary>
        void Populate(MenuStrip menu, IEnumerable<ToolStripMenuItem> filter)
        {
            foreach (var item in menu.Items)
            {
                var parent = item as ToolStripMenuItem;
                if (parent == null) continue;
                if (parent.Name == "mnuDocuments") continue; // Hack-y!

                Item child = new Item();
                child.Index = m_items.Count;
                child.Depth = 0;
                child.Target = parent;
                child.Enabled = false;
                m_items.Add(child);

                Populate(parent, child, filter);
            }

            // The scrollbar is sized first, then rows are placed using its offset.
            LayoutScroll();
            LayoutItems();
        }
        /// <summary>
        /// Recursive depth-first walk: each child is added right after its parent at one level
        /// deeper, so a sub-menu's entries follow it before the next sibling. A row is enabled only
        /// when its menu item is contained in filter.
        /// </summary>
        void Populate(ToolStripMenuItem parentMenuItem, Item parentItem, IEnumerable<ToolStripMenuItem> filter)
        {
            foreach (var item in parentMenuItem.DropDownItems)
            {
                var child = item as ToolStripMenuItem;
                if (child == null) continue;

                Item newItem = new Item();
                newItem.Index = m_items.Count;
                newItem.Depth = parentItem.Depth + 1;
                newItem.Target = child;
                newItem.Enabled = filter.Contains(child);
                m_items.Add(newItem);

                Populate(child, newItem, filter);
            }
        }
        #endregion

        #region Properties
         /// <summary>
         /// A 12-pixel strip along the right edge of the client area, one pixel shorter than the
         /// client; with the default 265 by 296 size it is (253, 0, 12, 295).
         /// </summary>
         Rectangle ScrollRegion
        {
            get
            {
                Rectangle client = this.ClientRectangle;
                client.X = client.Right - 12;
                client.Width = 12;
                client.Height -= 1;
                return client;
            }
        }
         /// <summary>
         /// Client area minus 16-pixel margins on both sides; the left margin holds the vertical
         /// section captions and the right margin the scrollbar. With 265 by 296 it is (16, 0, 233,
         /// 295).
         /// </summary>
         Rectangle ItemRegion
        {
            get
            {
                Rectangle client = this.ClientRectangle;
                client.Width -= 32;
                client.Height -= 1;
                client.X += 16;
                return client;
            }
        }

        #endregion

        #region UI Events

         /// <summary>
         /// Row bounds depend on the client width and the scroll display height, so both are
         /// recomputed on every resize.
         /// </summary>
         void GH_MenuShortcutFrontEnd_SizeChanged(object sender, EventArgs e)
        {
            LayoutScroll();
            LayoutItems();
        }

         /// <summary>
         /// Fills the tooltip for the first row under the pointer and returns. The text depends on
         /// whether the row is enabled, whether it is the row being recorded, and, while recording,
         /// whether the pointer is over the icon square at the row's right end.
         /// </summary>
         void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            // The ItemRegion test excludes the margins and scrollbar before rows are hit-tested.
            if (ItemRegion.Contains(e.Point))
            {
                foreach (Item item in m_items)
                {
                    if (item.Bounds.Contains(e.Point))
                    {
                        if (item.Target.Image != null)
                        {
                            var t = item.Target.Image;
                            // The menu image is drawn into a new 32-bit ARGB bitmap, so the
                            // tooltip gets its own bitmap rather than the menu item's Image
                            // object.
                            var b = new Bitmap(t.Width, t.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                            Graphics G = Graphics.FromImage(b);
                            G.Clear(Color.Transparent);
                            G.DrawImage(t, 0, 0, t.Width, t.Height);
                            G.Dispose();

                            e.Icon = b;
                        }

                        e.Title = item.Target.Text + " shortcut";
                        if (item.Enabled)
                        {
                            if (object.ReferenceEquals(m_selectedItem, item))
                            {
                                e.Text = "This item is currently recording.";
                                if (item.RegionIcon.Contains(e.Point))
                                {
                                    e.Description = "Click here to assign the new shortcut.";
                                }
                                else
                                {
                                    e.Description = "Click here to revert to the old shortcut.";
                                }
                            }
                            else
                            {
                                e.Text = "Click to start recording shortcut keys.";
                            }
                        }
                        else
                        {
                            e.Text = "This menu item does not support shortcuts.";
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// A left press on the scrollbar thumb starts a drag. On the row already recording, a press
        /// on the icon square assigns and elsewhere reverts; on another enabled row any pending
        /// recording is reverted and a new one starts; on a disabled row any pending recording is
        /// reverted and the selection cleared. A press in the item region that hits no row only
        /// repaints.
        /// </summary>
        void GH_MenuShortcutFrontEnd_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (ScrollRegion.Contains(e.Location))
                    {
                        if (m_scrollbar.ScrollBar(ScrollRegion).Contains(e.Location))
                        {
                            m_scrollbar.BeginDrag(ScrollRegion, e.Y);
                            m_dragging = true;
                            return;
                        }
                    }
                    if (ItemRegion.Contains(e.Location))
                    {
                        foreach (Item item in m_items)
                        {
                            if (item.Bounds.Contains(e.Location))
                            {
                                if (item.Enabled)
                                {
                                    // Clicking the icon right after selecting, before any key was
                                    // pressed, assigns Record = None, which IsValid accepts, so it
                                    // clears the menu item's shortcut.
                                    if (object.ReferenceEquals(item, m_selectedItem) && m_shortcut != null)
                                    {
                                        if (item.RegionIcon.Contains(e.Location))
                                        {
                                            m_selectedItem = null;
                                            m_shortcut.Assign();
                                            m_shortcut = null;
                                        }
                                        else
                                        {
                                            m_selectedItem = null;
                                            m_shortcut.Revert();
                                            m_shortcut = null;
                                        }
                                    }
                                    else
                                    {
                                        // Only one recording may be pending: the previous row gets
                                        // its old keys back before the new ShortCut captures this
                                        // row's current keys.
                                        if (m_shortcut != null)
                                        {
                                            m_shortcut.Revert();
                                            m_shortcut = null;
                                        }

                                        m_shortcut = new ShortCut(item);
                                        m_selectedItem = item;
                                    }
                                    Invalidate();
                                    return;
                                }
                                else
                                {
                                    if (m_shortcut != null)
                                    {
                                        m_shortcut.Revert();
                                        m_shortcut = null;
                                    }
                                    m_selectedItem = null;
                                    m_shortcut = null;
                                    // This break leaves the foreach loop, not the switch, so
                                    // control falls through to the Invalidate below.
                                    break;
                                }
                            }
                        }
                        Invalidate();
                        return;
                    }
                    break;
                case MouseButtons.Right:
                    break;
            }
        }
        /// <summary>
        /// The drag ends once the left button is no longer held, even without a MouseUp. Rows are
        /// re-laid out when ContinueDrag returns true; every other move repaints so the hover
        /// highlight follows the pointer.
        /// </summary>
        void GH_MenuShortcutFrontEnd_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_dragging)
            {
                if (e.Button != MouseButtons.Left)
                {
                    m_dragging = false;
                    return;
                }

                if (m_scrollbar.ContinueDrag(e.Y))
                {
                    LayoutItems();
                    Invalidate();
                    return;
                }
            }

            Invalidate();
        }
        void GH_MenuShortcutFrontEnd_MouseUp(object sender, MouseEventArgs e)
        {
            m_dragging = false;
        }
        void GH_MenuShortcutFrontEnd_MouseLeave(object sender, EventArgs e)
        {
            Invalidate();
        }
        /// <summary>
        /// Keys only matter while a recording is pending. Return keeps the recorded keys, Escape or
        /// Cancel restore the old ones, and any other key is added to the recording and marked
        /// handled. Keys.Menu is the key code of the Alt key itself, so it is recorded as the Alt
        /// modifier flag.
        /// </summary>
        void GH_MenuShortcutFrontEnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_shortcut != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        m_shortcut.Assign();
                        m_shortcut = null;
                        m_selectedItem = null;
                        e.Handled = true;
                        break;
                    case Keys.Cancel:
                    case Keys.Escape:
                        m_shortcut.Revert();
                        m_shortcut = null;
                        m_selectedItem = null;
                        e.Handled = true;
                        break;
                    default:
                        if (e.KeyCode == Keys.Menu)
                            RecordKeyPress(Keys.Alt);
                        else
                            RecordKeyPress(e.KeyCode);
                        e.Handled = true;
                        break;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Normalizes a non-modifier key before it is combined with modifiers: numeric keypad
        /// digits become the matching top-row digits (NumPad5 gives D5), keys listed with Keys.None
        /// are dropped, and every other key, including the default case, passes through unchanged.
        /// </summary>
        Keys ModifyKey(Keys key)
        {
            switch (key)
            {
                case Keys.PageDown: return key;
                case Keys.End: return key;
                case Keys.Home: return key;
                case Keys.Right: return key;
                case Keys.Up: return key;
                case Keys.Left: return key;
                case Keys.Down: return key;
                case Keys.A: return key;
                case Keys.B: return key;
                case Keys.C: return key;
                case Keys.D: return key;
                case Keys.E: return key;
                case Keys.F: return key;
                case Keys.G: return key;
                case Keys.H: return key;
                case Keys.I: return key;
                case Keys.J: return key;
                case Keys.K: return key;
                case Keys.L: return key;
                case Keys.M: return key;
                case Keys.N: return key;
                case Keys.O: return key;
                case Keys.P: return key;
                case Keys.Q: return key;
                case Keys.R: return key;
                case Keys.S: return key;
                case Keys.T: return key;
                case Keys.U: return key;
                case Keys.V: return key;
                case Keys.W: return key;
                case Keys.X: return key;
                case Keys.Y: return key;
                case Keys.Z: return key;

                case Keys.NumPad0: return Keys.D0;
                case Keys.NumPad1: return Keys.D1;
                case Keys.NumPad2: return Keys.D2;
                case Keys.NumPad3: return Keys.D3;
                case Keys.NumPad4: return Keys.D4;
                case Keys.NumPad5: return Keys.D5;
                case Keys.NumPad6: return Keys.D6;
                case Keys.NumPad7: return Keys.D7;
                case Keys.NumPad8: return Keys.D8;
                case Keys.NumPad9: return Keys.D9;

                // Returning None leaves only the held modifiers in the recording, e.g. Control
                // then Space records just Control.
                case Keys.Apps: return Keys.None;
                case Keys.Sleep: return Keys.None;
                case Keys.Separator: return Keys.None;
                case Keys.Subtract: return Keys.None;
                case Keys.Decimal: return Keys.None;
                case Keys.Divide: return Keys.None;
                case Keys.Escape: return Keys.None;
                case Keys.IMEConvert: return Keys.None;
                case Keys.IMENonconvert: return Keys.None;
                case Keys.IMEAccept: return Keys.None;
                case Keys.IMEModeChange: return Keys.None;
                case Keys.Space: return Keys.None;
                case Keys.Prior: return Keys.None;
                case Keys.Select: return Keys.None;
                case Keys.Print: return Keys.None;
                case Keys.Execute: return Keys.None;
                case Keys.Snapshot: return Keys.None;
                case Keys.Help: return Keys.None;
                case Keys.SelectMedia: return Keys.None;
                case Keys.LaunchApplication1: return Keys.None;
                case Keys.LaunchApplication2: return Keys.None;
                case Keys.OemSemicolon: return Keys.None;
                case Keys.Oemplus: return Keys.None;
                case Keys.Oemcomma: return Keys.None;
                case Keys.OemMinus: return Keys.None;
                case Keys.OemPeriod: return Keys.None;
                case Keys.OemQuestion: return Keys.None;
                case Keys.Oemtilde: return Keys.None;
                case Keys.Attn: return Keys.None;
                case Keys.Crsel: return Keys.None;
                case Keys.Exsel: return Keys.None;
                case Keys.EraseEof: return Keys.None;
                case Keys.Play: return Keys.None;
                case Keys.Zoom: return Keys.None;
                case Keys.NoName: return Keys.None;
                case Keys.Pa1: return Keys.None;
                case Keys.OemClear: return Keys.None;
                case Keys.OemOpenBrackets: return Keys.None;
                case Keys.OemPipe: return Keys.None;
                case Keys.OemCloseBrackets: return Keys.None;
                case Keys.OemQuotes: return Keys.None;
                case Keys.Oem8: return Keys.None;
                case Keys.OemBackslash: return Keys.None;
                case Keys.ProcessKey: return Keys.None;
                case Keys.Packet: return Keys.None;
                case Keys.Tab: return Keys.None;
                case Keys.Clear: return Keys.None;
                case Keys.Return: return Keys.None;
                case Keys.Pause: return Keys.None;
                case Keys.Capital: return Keys.None;
                case Keys.FinalMode: return Keys.None;
                case Keys.Back: return key;
                case Keys.MediaNextTrack: return key;
                case Keys.MediaPreviousTrack: return key;
                case Keys.MediaStop: return key;
                case Keys.MediaPlayPause: return key;
                case Keys.VolumeMute: return Keys.None;
                case Keys.VolumeDown: return Keys.None;
                case Keys.VolumeUp: return Keys.None;
                case Keys.NumLock: return Keys.None;
                case Keys.Scroll: return Keys.None;
                case Keys.Cancel: return Keys.None;
                case Keys.Delete: return key;
                case Keys.Insert: return key;

                case Keys.F1: return key;
                case Keys.F2: return key;
                case Keys.F3: return key;
                case Keys.F4: return key;
                case Keys.F5: return key;
                case Keys.F6: return key;
                case Keys.F7: return key;
                case Keys.F8: return key;
                case Keys.F9: return key;
                case Keys.F10: return key;
                case Keys.F11: return key;
                case Keys.F12: return key;
                case Keys.F13: return key;
                case Keys.F14: return key;
                case Keys.F15: return key;
                case Keys.F16: return key;
                case Keys.F17: return key;
                case Keys.F18: return key;
                case Keys.F19: return key;
                case Keys.F20: return key;
                case Keys.F21: return key;
                case Keys.F22: return key;
                case Keys.F23: return key;
                case Keys.F24: return key;
                default:
                    return key;
            }
        }
        /// <summary>
        /// Modifier keys are OR-ed into Record and accumulate. Any other key replaces the previous
        /// non-modifier part while keeping the modifiers already held: Control, Shift, NumPad5
        /// gives D5 | Shift | Control, and a following T gives T | Shift | Control.
        /// </summary>
        void RecordKeyPress(Keys key)
        {
            if (m_shortcut == null)
                return;

            switch (key)
            {
                case Keys.ShiftKey:
                case Keys.Shift:
                    m_shortcut.Record |= Keys.Shift;
                    break;

                case Keys.ControlKey:
                case Keys.Control:
                    m_shortcut.Record |= Keys.Control;
                    break;

                case Keys.Alt:
                    m_shortcut.Record |= Keys.Alt;
                    break;
                default:
                    key = ModifyKey(key);
                    bool alt = (m_shortcut.Record & Keys.Alt) == Keys.Alt;
                    bool shift = (m_shortcut.Record & Keys.Shift) == Keys.Shift;
                    bool control = (m_shortcut.Record & Keys.Control) == Keys.Control;

                    Keys comb = key;
                    if (alt) comb |= Keys.Alt;
                    if (shift) comb |= Keys.Shift;
                    if (control) comb |= Keys.Control;

                    m_shortcut.Record = comb;
                    break;
            }

            // Each key press is written to the menu item right away, but Assign changes nothing
            // while the combination is invalid; Revert still restores the keys cached when
            // recording began.
            if (m_selectedItem != null)
                m_shortcut.Assign();
            this.Invalidate();
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Left empty because OnPaint clears the whole surface itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// Rows come first, then section captions in the left margin, then the shadow and border on
        /// top. The border rectangle is shrunk by one pixel because DrawRectangle covers width plus
        /// one pixels.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

            RenderScrollBar(e.Graphics);
            RenderItems(e.Graphics);
            RenderSections(e.Graphics);

            Rectangle client = this.ClientRectangle;
            client.Width -= 1;
            client.Height -= 1;
            GH_GraphicsUtil.ShadowRectangle(e.Graphics, client, 10, 25);
            e.Graphics.DrawRectangle(SystemPens.ControlText, client);
        }
        /// <summary>
        /// Draws only the thumb, inset 2 pixels inside ScrollRegion, as a rounded shape; nothing is
        /// drawn if the path cannot be built.
        /// </summary>
        void RenderScrollBar(Graphics graphics)
        {
            Rectangle client = ScrollRegion;
            client.Inflate(-2, -2);

            client = m_scrollbar.ScrollBar(client);
            GraphicsPath path = GH_CapsuleRenderEngine.CreateRoundedRectangle(client, 8);
            if (path == null)
            {
                return;
            }

            graphics.FillPath(SystemBrushes.ControlDark, path);
            path.Dispose();
        }
        /// <summary>
        /// Marks conflicting shortcuts, then draws the visible rows in list order. The cursor is
        /// moved far outside the control while dragging or when it lies outside the client area, so
        /// no row shows a hover highlight then.
        /// </summary>
        void RenderItems(Graphics graphics)
        {
            Rectangle client = ClientRectangle;
            Point cursor = PointToClient(Cursor.Position);

            if (!ClientRectangle.Contains(cursor))
                cursor = new Point(-1000, -1000);

            if (m_dragging)
                cursor = new Point(-1000, -1000);

            // Build conflict map
            bool[] conflictMap = new bool[m_items.Count];
            // Each enabled row that has keys is compared with every later row, and both rows of a
            // match are flagged, e.g. rows 4 and 9 both on Control | S. A row already flagged is
            // skipped because the earlier row that flagged it has already flagged all later rows
            // with the same keys. With fewer than two rows the loop does not run.
            for (int e = 0; e <= m_items.Count - 2; e++)
            {
                if (conflictMap[e])
                    continue;
                if (!m_items[e].Enabled)
                    continue;
                if (m_items[e].Target.ShortcutKeys == Keys.None)
                    continue;

                for (int f = e + 1; f <= m_items.Count - 1; f++)
                {
                    if (m_items[e].Target.ShortcutKeys == m_items[f].Target.ShortcutKeys)
                    {
                        conflictMap[e] = true;
                        conflictMap[f] = true;
                    }
                }
            }

            // Render items
            Pen divider = new Pen(Color.FromArgb(80, 0, 0, 0));
            divider.DashPattern = new float[] { 2f, 2f };

            for (int i = 0; i < m_items.Count; i++)
            {
                Item item = m_items[i];

                // Early culling
                Rectangle bounds = item.Bounds;
                // Bounds grow with Index, so rows above the view are skipped and the first row
                // below it ends the loop.
                if (bounds.Bottom < client.Top) continue;
                if (bounds.Top > client.Bottom) break;

                RenderItem(graphics, item, cursor);
                if (conflictMap[i])
                    RenderConflictIcon(graphics, item);

                // A dashed line separates each section from the one above it; the first section
                // gets none.
                if (i > 0 && item.Depth == 0)
                    graphics.DrawLine(divider, client.X, item.Bounds.Y, client.Right, item.Bounds.Y);
            }

            divider.Dispose();
        }
        /// <summary>
        /// For each top-level row, the span down to the next top-level row is found and its caption
        /// is drawn vertically in the 16-pixel left margin, clipped to the client area so a partly
        /// scrolled section keeps its caption centred in the visible part.
        /// </summary>
        void RenderSections(Graphics graphics)
        {
            Rectangle client = ClientRectangle;
            Font font = Kernel.GH_FontServer.NewFont(Font.FontFamily, 10f, FontStyle.Italic);

            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i].Depth == 0)
                {
                    int top = m_items[i].Bounds.Top;
                    int bottom = m_items[i].Bounds.Bottom;

                    for (int k = i + 1; k <= m_items.Count - 1; k++)
                    {
                        if (m_items[k].Depth == 0)
                            break;
                        bottom = Math.Max(bottom, m_items[k].Bounds.Bottom);
                    }

                    // Sections entirely above the view are skipped and the first section below it
                    // stops the loop.
                    if (bottom <= top) continue;
                    if (bottom < client.Top) continue;
                    if (top > client.Bottom) break;

                    string text = m_items[i].Target.Text;
                    Rectangle region = Rectangle.FromLTRB(client.Left, top, client.Left + 16, bottom);
                    region = Rectangle.Intersect(region, client);
                    GH_GraphicsUtil.RenderVerticalString(graphics, text, font, SystemColors.ControlDark, region, GH_TextRenderingConstants.CenterCenter);
                }
            }

            font.Dispose();
        }
        /// <summary>
        /// Draws the conflict marker in the row's icon square, over any assign icon RenderItem drew
        /// there.
        /// </summary>
        void RenderConflictIcon(Graphics graphics, Item item)
        {
            if (this.static_RenderConflictIcon_icon == null)
                this.static_RenderConflictIcon_icon = Res_GUI.MenuShortCutConflict_16x16;
            if (item.Bounds.Bottom < this.ClientRectangle.Top)
                return;
            if (item.Bounds.Top > this.ClientRectangle.Bottom)
                return;
            GH_GraphicsUtil.RenderCenteredIcon(graphics, item.RegionIcon, this.static_RenderConflictIcon_icon);
        }
        /// <summary>
        /// Marks the row being recorded, in the same icon square that a click uses to assign.
        /// </summary>
        void RenderAssignIcon(Graphics graphics, Item item)
        {
            if (this.static_RenderAssignIcon_icon == null)
                this.static_RenderAssignIcon_icon = Res_GUI.TimersFree_16x16;
            if (item.Bounds.Bottom < this.ClientRectangle.Top)
                return;
            if (item.Bounds.Top > this.ClientRectangle.Bottom)
                return;
            GH_GraphicsUtil.RenderCenteredIcon(graphics, item.RegionIcon, this.static_RenderAssignIcon_icon);
        }
        /// <summary>
        /// Colours follow a fixed precedence: the recording row is green when the recorded keys are
        /// valid and red when not; otherwise a hovered row is blue if enabled or grey if not; plain
        /// rows use control colours with grey text when disabled. The keys text uses alpha 150 of
        /// the text colour.
        /// </summary>
        void RenderItem(Graphics graphics, Item item, Point cursor)
        {
            Color back = BackColor;
            Color outline = BackColor;
            Color text = ForeColor;

            // m_shortcut is read without a null check here; it is non-null whenever m_selectedItem
            // is set, since both change together.
            if (object.ReferenceEquals(item, m_selectedItem))
            {
                if (m_shortcut.IsValid)
                {
                    back = Color.FromArgb(150, 225, 35);
                    outline = Color.FromArgb(75, 110, 20);
                    text = Color.FromArgb(50, 90, 10);
                }
                else
                {
                    back = Color.FromArgb(235, 15, 10);
                    outline = Color.FromArgb(100, 30, 5);
                    text = Color.FromArgb(100, 30, 5);
                }
            }
            else if (item.Bounds.Contains(cursor))
            {
                if (item.Enabled)
                {
                    back = Color.FromArgb(150, 200, 255);
                    outline = Color.FromArgb(40, 70, 175);
                    text = Color.FromArgb(20, 35, 90);
                }
                else
                {
                    back = SystemColors.Control;
                    outline = SystemColors.ControlDark;
                    text = SystemColors.ControlDark;
                }
            }
            else if (item.Enabled)
            {
                back = SystemColors.Control;
                outline = SystemColors.Control;
                text = SystemColors.ControlText;
            }
            else
            {
                back = SystemColors.Control;
                outline = SystemColors.Control;
                text = SystemColors.ControlDark;
            }

            SolidBrush brushItem = new SolidBrush(back);
            SolidBrush brushText = new SolidBrush(text);
            SolidBrush brushKeys = new SolidBrush(Color.FromArgb(150, text));
            Pen pen = new Pen(outline);

            graphics.FillRectangle(brushItem, item.Bounds);
            graphics.DrawRectangle(pen, item.Bounds);

            string itemText = item.Target.Text;
            string itemKeys = null;
            // While recording, the row shows the keys typed so far instead of the menu item's
            // current keys.
            if (m_shortcut != null && object.ReferenceEquals(m_shortcut.Item, item))
            {
                itemKeys = Kernel.GH_Format.FormatKeys(m_shortcut.Record);
                RenderAssignIcon(graphics, item);
            }
            else
                itemKeys = Kernel.GH_Format.FormatKeys(item.Target.ShortcutKeys);

            StringFormat near = GH_TextRenderingConstants.NearCenter;
            StringFormat far = GH_TextRenderingConstants.FarCenter;

            // Name and keys share RegionText, left- and right-aligned, so both stay clear of the
            // icon square.
            graphics.DrawString(itemText, this.Font, brushText, item.RegionText, near);
            graphics.DrawString(itemKeys, this.Font, brushKeys, item.RegionText, far);

            brushItem.Dispose();
            pen.Dispose();
            brushText.Dispose();
            brushKeys.Dispose();
        }

        #endregion

        #region Item
        /// <summary>
        /// One row of the list, tied to a menu item; Enabled means its shortcut may be recorded.
        /// </summary>
        class Item
        {
            public const int ItemHeight = 20;
            public const int ItemIndent = 8;

            /// <summary>
            /// Position in m_items, which fixes the row's vertical slot.
            /// </summary>
            public int Index;
            public int Depth;
            public ToolStripMenuItem Target;
            public bool Enabled;
            public Rectangle Bounds;

            public Item() { }
            /// <summary>
            /// Row i sits ItemHeight * i below the top of the region, shifted up by the scroll
            /// offset, and is indented 8 pixels per depth level while keeping its right edge. Index
            /// 3, Depth 1, offset 0 in (16, 0, 233, 295) gives (24, 60, 225, 19); the lost pixel of
            /// height keeps a gap between rows.
            /// </summary>
            public void ComputeBounds(Rectangle client, int offset)
            {
                Bounds = new Rectangle(client.X, client.Y - offset + (ItemHeight * Index), client.Width, ItemHeight);
                int indent = this.Depth * ItemIndent;
                Bounds.Width -= indent;
                Bounds.X += indent;
                Bounds.Height -= 1;
            }

            /// <summary>
            /// Square at the right end of the row with side equal to the row height, used both for
            /// hit testing the assign click and for drawing icons.
            /// </summary>
            public Rectangle RegionIcon
            {
                get
                {
                    Rectangle region = this.Bounds;
                    region.X = region.Right - region.Height;
                    region.Width = region.Height;
                    return region;
                }
            }
            /// <summary>
            /// Row area minus the icon square on the right.
            /// </summary>
            public Rectangle RegionText
            {
                get
                {
                    Rectangle region = this.Bounds;
                    region.Width -= region.Height;
                    return region;
                }
            }
        }
        /// <summary>
        /// Pending shortcut edit for one row: Record holds the keys being typed and Cache the menu
        /// item's keys when recording began, so Revert can undo every intermediate Assign.
        /// </summary>
        class ShortCut
        {
            public Item Item;
            public Keys Record;
            public Keys Cache;

            public bool Changed;

            public ShortCut(Item item)
            {
                this.Item = item;
                this.Record = Keys.None;
                this.Cache = item.Target.ShortcutKeys;
                this.Changed = false;
            }

            /// <summary>
            /// Writes Record only when IsValid; clearing ShortcutKeyDisplayString makes the menu
            /// show text derived from the keys.
            /// </summary>
            public void Assign()
            {
                if (IsValid)
                {
                    Item.Target.ShortcutKeys = Record;
                    Item.Target.ShortcutKeyDisplayString = null;
                }
            }
            public void Revert()
            {
                Item.Target.ShortcutKeys = Cache;
                Item.Target.ShortcutKeyDisplayString = null;
            }

            /// <summary>
            /// Keys.None counts as valid so a shortcut can be cleared; any other combination must
            /// pass the WinForms shortcut check.
            /// </summary>
            public bool IsValid
            {
                get
                {
                    if (Record == Keys.None)
                        return true;
                    return ToolStripManager.IsValidShortcut(Record);
                }
            }
        }
        #endregion
    }
}
