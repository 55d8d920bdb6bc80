/*
 * A hand-drawn vertical list of string items. It can be dragged up and down with the left mouse
 * button, and a selected index is clamped to the item range. Paint rebuilds one rectangle per item
 * from ItemHeight, then draws each name shifted by the current scroll offset. A drag records the
 * offset at the moment the drag starts, and each mouse move sets the offset to that cached value
 * plus the vertical distance moved since the button went down. SelectedIndexChanged is raised only
 * when OnSelectedItemChanged is called explicitly.
 */
namespace Grasshopper.GUI
{
    using Grasshopper.Kernel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class GH_ListScroller : UserControl
    {
        protected int m_Index;
        protected bool m_AllowWrap;
        protected List<GH_ListItem> m_Items = new List<GH_ListItem>();
        /// <summary>
        /// -1 means "not measured yet". The ItemHeight getter replaces any value of zero or less
        /// with a font-based height on first read.
        /// </summary>
        protected int m_ItemHeight = -1;
        /// <summary>
        /// Offset captured when a drag passes the threshold. Moves are applied relative to it
        /// rather than adding up incrementally.
        /// </summary>
        protected int s_offset_cache;
        /// <summary>
        /// Vertical pixel shift added to every item's Y when drawing. A negative value scrolls
        /// items upward.
        /// </summary>
        protected int s_offset;
        protected Point m_mousedown;
        protected Point m_mousemove;
        protected GH_DragPhase m_mousedrag;
        private IContainer components;

        public event SelectedIndexChangedEventHandler SelectedIndexChanged;

        public GH_ListScroller()
        {
            this.MouseUp += new MouseEventHandler(this.GH_ListScroller_MouseUp);
            this.MouseMove += new MouseEventHandler(this.GH_ListScroller_MouseMove);
            this.MouseDown += new MouseEventHandler(this.GH_ListScroller_MouseDown);
            this.InitializeComponent();
        }

        /// <summary>
        /// Only appends. The item's region stays Rectangle.Empty until the next paint, and no
        /// refresh is requested here.
        /// </summary>
        public void AddItem(string sItem)
        {
            GH_ListItem item = new GH_ListItem();
            item.m_name = sItem;
            this.m_Items.Add(item);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Only the left button starts a drag: it records the press point and enters DragStart.
        /// Every other button is ignored.
        /// </summary>
        private void GH_ListScroller_MouseDown(object sender, MouseEventArgs e)
        {
            MouseButtons button = e.Button;
            if (button != MouseButtons.Left)
            {
                if (button == MouseButtons.Right)
                {
                    return;
                }
            }
            else
            {
                this.m_mousedown = e.Location;
                this.m_mousedrag = GH_DragPhase.DragStart;
                return;
            }
        }

        /// <summary>
        /// Dragging needs the left button held after a left press. Each qualifying move repaints
        /// immediately with Refresh.
        /// </summary>
        private void GH_ListScroller_MouseMove(object sender, MouseEventArgs e)
        {
            MouseButtons button = e.Button;
            if (button != MouseButtons.Left)
            {
            }
            else
            {
                if (this.m_mousedrag != GH_DragPhase.None)
                {
                    int num = e.Y - this.m_mousedown.Y;
                    // A 10-pixel dead zone separates a click from a drag. Pressing at Y=50 and
                    // moving to Y=65 gives 15, which enters Dragging and caches the offset; moving
                    // to Y=58 (8 pixels) does not.
                    if ((this.m_mousedrag == GH_DragPhase.DragStart) && (Math.Abs(num) > 10))
                    {
                        this.m_mousedrag = GH_DragPhase.Dragging;
                        this.SetOffsetCache();
                    }
                    if (this.m_mousedrag == GH_DragPhase.Dragging)
                    {
                        this.m_mousemove = e.Location;
                        // Example: cached offset -30 and a 15-pixel drag downward set the offset
                        // to -15, so the list moves down with the pointer.
                        this.Offset(this.OffsetCache() + num);
                        this.Refresh();
                    }
                }
                return;
            }
        }

        private void GH_ListScroller_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            base.Name = "GH_ListScroller";
            base.Size = new Size(0xac, 0x49);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Reads m_Items[m_Index], so it needs at least one item and a valid selected index. The
        /// bIntermediate flag is passed through unchanged to handlers.
        /// </summary>
        public void OnSelectedItemChanged(bool bIntermediate)
        {
            GH_ListScrollerChangedEventArgs e = new GH_ListScrollerChangedEventArgs(this.m_Items[this.m_Index].m_name, this.m_Index, bIntermediate);
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(this, e);
            }
        }

        protected int Offset()
        {
            return this.s_offset;
        }

        protected int OffsetCache()
        {
            return this.s_offset_cache;
        }

        /// <summary>
        /// Left empty on purpose: all drawing happens in OnPaintBackground, which double buffering
        /// also covers.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            // Regions are recomputed on every paint, so a change in Width, ItemHeight or the item
            // count shows up on the next repaint.
            this.RebuildItemRegions();
            for (int i = 0; i <= (this.m_Items.Count - 1); i++)
            {
                // Names are drawn in black at x=10. With ItemHeight 15 and offset -20, the fourth
                // item (index 3) is drawn at y = 45 - 20 = 25.
                e.Graphics.DrawString(this.m_Items[i].m_name, this.Font, Brushes.Black, 10f, this.m_Items[i].m_region.Y + this.Offset());
            }
        }

        protected void Offset(int nOffset)
        {
            this.s_offset = nOffset;
        }

        /// <summary>
        /// Items are stacked without gaps: item i spans the control's width from y = ItemHeight *
        /// i. With ItemHeight 15, item 2 starts at y=30.
        /// </summary>
        protected void RebuildItemRegions()
        {
            for (int i = 0; i <= (this.m_Items.Count - 1); i++)
            {
                this.m_Items[i].m_region = new Rectangle(0, this.ItemHeight * i, base.Width, this.ItemHeight);
            }
        }

        protected void SetOffsetCache()
        {
            this.s_offset_cache = this.s_offset;
        }

        [Category("Appearance"), Description("Height (in pixels) of each item")]
        public int ItemHeight
        {
            get
            {
                // Lazily measures a sample string in the current font and adds 2 pixels of
                // spacing. Convert.ToInt32 rounds the measured height to the nearest integer.
                if (this.m_ItemHeight <= 0)
                {
                    SizeF ef = (SizeF) GH_FontServer.MeasureString("ABCDEFGH", this.Font);
                    this.m_ItemHeight = Convert.ToInt32(ef.Height) + 2;
                }
                return this.m_ItemHeight;
            }
            set
            {
                if (value != this.m_ItemHeight)
                {
                    SizeF ef = (SizeF) GH_FontServer.MeasureString("ABCDEFGH", this.Font);
                    // The font-based height is a floor: if the text measures 13, then 13+2 = 15,
                    // so setting 10 stores 15 while setting 20 stores 20.
                    this.m_ItemHeight = Math.Max(value, Convert.ToInt32(ef.Height) + 2);
                    this.Refresh();
                }
            }
        }

        [Category("Appearance"), RefreshProperties(RefreshProperties.All), Description("Index of currently selected item")]
        public int SelectedIndex
        {
            get
            {
                return this.m_Index;
            }
            set
            {
                // Clamped to 0..Count-1: with ten items, 12 becomes 9 and -3 becomes 0. With no
                // items the Min step yields -1.
                value = Math.Max(value, 0);
                value = Math.Min(value, this.m_Items.Count - 1);
                this.m_Index = value;
                this.Refresh();
            }
        }

        [Category("Appearance"), Description("Allow wrapping of the item list.")]
        public bool WrapItems
        {
            get
            {
                return this.m_AllowWrap;
            }
            set
            {
                this.m_AllowWrap = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Reports true only when the first item is named "Item I". Assigning any value first
        /// clears every item; true then adds ten sample entries.
        /// </summary>
        public bool DebugItems
        {
            get
            {
                return ((this.m_Items.Count != 0) && (this.m_Items[0].m_name == "Item I"));
            }
            set
            {
                this.m_Items.Clear();
                if (value)
                {
                    this.AddItem("Item I");
                    this.AddItem("Item II");
                    this.AddItem("Item III");
                    this.AddItem("Item IV");
                    this.AddItem("Item V");
                    this.AddItem("Item VI");
                    this.AddItem("Item VII");
                    this.AddItem("Item VIII");
                    this.AddItem("Item IX");
                    this.AddItem("Item X");
                }
            }
        }

        /// <summary>
        /// None means no press recorded. DragStart means pressed but still inside the 10-pixel dead
        /// zone. Dragging means moves now change the offset.
        /// </summary>
        protected enum GH_DragPhase
        {
            None,
            DragStart,
            Dragging
        }

        public delegate void SelectedIndexChangedEventHandler(GH_ListScroller sender, GH_ListScrollerChangedEventArgs e);

        protected class GH_ListItem
        {
            public string m_name;
            public Rectangle m_region = Rectangle.Empty;

            public GH_ListItem()
            {
            }
        }
    }
}
