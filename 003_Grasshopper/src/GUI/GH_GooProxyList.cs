/*
 * Shows a data tree as one flat, scrollable list of rows under a strip of three toolbar buttons,
 * and lets rows be edited in place. SetData flattens a GH_Structure into m_items, with a path row
 * followed by one row per element of that branch. Every paint runs LayoutItems to place the rows
 * from the current ScrollRatio, then PaintItems draws index numbers, selection highlights, drag
 * rails, dragged rows and hover. Row bounds from the last layout are reused for double-click
 * editing, tooltips and insertion indexes. Edits go through one temporary TextBox, which writes
 * back into the path or proxy on Return and raises DataChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using System.Linq;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using Grasshopper.Resources;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Rhino.Collections;

namespace Grasshopper.GUI
{

    public partial class GH_GooProxyList : GH_DoubleBufferedPanel
    {
        public delegate void SelectionChangedEventHandler(object sender, System.EventArgs e);
        public delegate void DataChangedEventHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Subscribes the mouse handlers before InitializeComponent creates the tooltip component
        /// for this panel.
        /// </summary>
        public GH_GooProxyList() : base()
        {
            this.MouseLeave += new System.EventHandler(GH_GooProxyList_MouseLeave);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(GH_GooProxyList_MouseWheel);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(GH_GooProxyList_MouseDoubleClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(GH_GooProxyList_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(GH_GooProxyList_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(GH_GooProxyList_MouseDown);
            InitializeComponent();
        }
        /// <summary>
        /// Assigning through the Tooltip property, not the field, is what subscribes
        /// Tooltip_PopulateTooltip to the new component.
        /// </summary>
        private void InitializeComponent()
        {
            Tooltip = new GH_TooltipComponent();
            this.SuspendLayout();
            Tooltip.Tag = null;
            Tooltip.Target = this;
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Prototype goo for the data shown. It decides whether empty rows can be edited, and it is
        /// duplicated to create a proxy when an empty row is first given a value.
        /// </summary>
        private IGH_Goo m_dataType = null;
        #region Data Management
        /// <summary>
        /// Example: paths {0} with two elements and {1} with one element become five rows: {0},
        /// item, item, {1}, item. With baseType null the prototype is built with
        /// Activator.CreateInstance&lt;T&gt;(). The method neither invalidates the control nor
        /// raises DataChanged, so callers repaint as needed.
        /// </summary>
        public void SetData<T>(GH_Structure<T> data, IGH_Goo baseType) where T : IGH_Goo
        {
            if (data == null)
            {
                throw (new ArgumentNullException("data"));
            }

            m_dataType = baseType;
            if (m_dataType == null)
            {
                m_dataType = Activator.CreateInstance<T>();
            }
            // This check runs before m_items is cleared, so a rejected call leaves the current
            // rows untouched.
            if (m_dataType.EmitProxy() == null)
            {
                throw (new ArgumentNullException("Only data that emits proxies"));
            }

            m_items.Clear();

            int i;
            for (i = 0; i <= data.PathCount - 1; i++)
            {
                GH_Path path = data.Path(i);
                IList branch = data.Branch(i);

                m_items.Add(new DataItem(path));
                foreach (IGH_Goo element in branch)
                {
                    IGH_GooProxy proxy = null;
                    // Null elements still get a row, with a null proxy, so element positions
                    // within the branch are kept.
                    if (element != null)
                    {
                        proxy = element.EmitProxy();
                    }
                    m_items.Add(new DataItem(proxy));
                }
            }
        }

        /// <summary>
        /// Returns selected rows in list order as a mix of GH_Path and IGH_GooProxy objects.
        /// Selected empty rows, where both fields are null, are skipped, so the count can be lower
        /// than the number of selected rows.
        /// </summary>
        public List<object> SelectedData
        {
            get
            {
                List<object> data = new List<object>();
                foreach (DataItem item in m_items)
                {
                    if (!item.Selected)
                    {
                        continue;
                    }

                    if (item.Path != null)
                    {
                        data.Add(item.Path);
                    }
                    else if (item.Proxy != null)
                    {
                        data.Add(item.Proxy);
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// Asks the prototype for a fresh proxy each time. Only the tooltip for empty rows uses
        /// this, since those rows have no proxy of their own to ask.
        /// </summary>
        private bool IsParsable
        {
            get
            {
                if (m_dataType == null)
                {
                    return false;
                }
                IGH_GooProxy proxy = m_dataType.EmitProxy();
                if (proxy == null)
                {
                    return false;
                }
                return proxy.IsParsable;
            }
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Flat row list whose order is both the display order and the tree order. Each path row
        /// owns the element rows that follow it, up to the next path row.
        /// </summary>
        private List<DataItem> m_items = new List<DataItem>();

        private Bitmap m_iconWarning = Res_GUI.MenuShortCutConflict_16x16;
        private Bitmap m_iconAddData = Res_CanvasToolbar.AddDataItem_24x24;
        private Bitmap m_iconAddPath = Res_CanvasToolbar.AddPathItem_24x24;
        private Bitmap m_iconDelete = Res_CanvasToolbar.DeleteDataItem_24x24;
        #endregion

        #region Context
        /// <summary>
        /// One list row. Each constructor sets only one of Path or Proxy. A row built from a null
        /// proxy has both null and is treated as an empty element row, not a path. Bounds are in
        /// client coordinates, already scrolled, and are rewritten by every LayoutItems call.
        /// </summary>
        private class DataItem
        {
            public Grasshopper.Kernel.Data.GH_Path Path;
            public IGH_GooProxy Proxy;
            public bool Selected;
            public Rectangle Bounds;
            public bool Dragging;

            public DataItem(Grasshopper.Kernel.Data.GH_Path path)
            {
                Proxy = null;
                Path = path;
                Selected = false;
                Dragging = false;
            }

            public DataItem(IGH_GooProxy proxy)
            {
                Proxy = proxy;
                Path = null;
                Selected = false;
                Dragging = false;
            }

            /// <summary>
            /// Gives the path text, the proxy's UserString, or the literal "null" for an empty row.
            /// </summary>
            public override string ToString()
            {
                if (Path != null)
                {
                    return Path.ToString();
                }
                else if (Proxy != null)
                {
                    return Proxy.UserString;
                }

                return "null";
            }

            /// <summary>
            /// The rightmost 18 pixels of the row, where PaintItem puts warning icons.
            /// </summary>
            public Rectangle IconRegion
            {
                get
                {
                    Rectangle rec = Bounds;
                    rec.X = rec.Right - 18;
                    rec.Width = 18;
                    return rec;
                }
            }
            /// <summary>
            /// Spans from 2 px inside the left edge to 6 px before the icon region. Example: Bounds
            /// X=40, Width=200 gives an icon X of 222 and text from 42 to 216.
            /// </summary>
            public Rectangle TextRegion
            {
                get
                {
                    int x = Bounds.X + 2;
                    int right = IconRegion.X - 6;
                    int y = Bounds.Top;
                    int bottom = Bounds.Bottom;

                    return Rectangle.FromLTRB(x, y, right, bottom);
                }
            }
        }
        /// <summary>
        /// ItemHeight is the fixed row pitch. ScrollWidth is the width of the scroll rail and also
        /// the shadow size used for drag rails. DragDelay is the margin from each side of the
        /// client where dragged rows start to be eased.
        /// </summary>
        private const int ItemHeight = 23;
        private const int ScrollWidth = 12;
        private const int DragDelay = 75;
        #endregion
        #region Drawing Regions
        /// <summary>
        /// The live in-place editor, or null when no edit is in progress.
        /// </summary>
        private TextBox m_textInput;

        /// <summary>
        /// The client area moved in 1 px on the left and top. Its right edge is 2 px and its bottom
        /// edge 1 px inside the client.
        /// </summary>
        private Rectangle RegionContent
        {
            get
            {
                Rectangle rec = this.ClientRectangle;
                rec.X += 1;
                rec.Y += 1;
                rec.Width -= 3;
                rec.Height -= 2;
                return rec;
            }
        }
        /// <summary>
        /// A 28 px band at the top of the content that holds the three buttons.
        /// </summary>
        private Rectangle RegionToolbar
        {
            get
            {
                Rectangle rec = RegionContent;
                rec.Height = 28;
                return rec;
            }
        }

        /// <summary>
        /// Buttons are squares as tall as the toolbar, laid left to right 5 px apart. Example:
        /// content X=1 gives Add Path at 1–29, Add Item at 34–62 and Delete at 67–95.
        /// </summary>
        private Rectangle RegionAddPath
        {
            get
            {
                Rectangle rec = RegionToolbar;
                rec.Width = rec.Height;
                return rec;
            }
        }
        private Rectangle RegionAddItem
        {
            get
            {
                Rectangle rec = RegionAddPath;
                rec.X = rec.Right + 5;
                return rec;
            }
        }
        private Rectangle RegionDeleteItem
        {
            get
            {
                Rectangle rec = RegionAddItem;
                rec.X = rec.Right + 5;
                return rec;
            }
        }

        /// <summary>
        /// Starts 35 px below the content top, leaving a 7 px gap under the 28 px toolbar where
        /// PaintEdges draws its groove.
        /// </summary>
        private Rectangle RegionList
        {
            get
            {
                Rectangle rec = RegionContent;
                rec.Y += 35;
                rec.Height -= 35;
                return rec;
            }
        }
        /// <summary>
        /// The rightmost ScrollWidth pixels of the list area. LayoutItems keeps rows clear of this
        /// strip.
        /// </summary>
        private Rectangle RegionScrollRail
        {
            get
            {
                Rectangle rec = RegionList;
                rec.X = rec.Right - ScrollWidth;
                rec.Width = ScrollWidth;
                return rec;
            }
        }

        /// <summary>
        /// Eases a dragged rectangle that passes DragDelay from either client side, using an
        /// arctangent curve, so it can travel at most 55 px past that threshold. Only X changes.
        /// Example: a 400 px wide client puts the right threshold at 325; rec.X=400 gives delta 75
        /// and atan(1)/(π/2)=0.5, so X becomes 325+27.5, which Convert.ToInt32 rounds to 352.
        /// </summary>
        private Rectangle DelayRectangle(Rectangle rec)
        {
            int left = ClientRectangle.Left + DragDelay;
            int right = ClientRectangle.Right - DragDelay;

            double delta = rec.X - right;
            if (delta > 0)
            {
                double progress = Math.Atan(delta / DragDelay) / (Math.PI / 2.0);
                delta = right + progress * 55;
                rec.X = Convert.ToInt32(delta);
            }
            else
            {
                // On the left side the row's right edge is what gets eased, so the result is
                // shifted back by the width to place X.
                delta = left - rec.Right;
                if (delta > 0)
                {
                    double progress = Math.Atan(delta / DragDelay) / (Math.PI / 2.0);
                    delta = left - progress * 55;
                    rec.X = Convert.ToInt32(delta) - rec.Width;
                }
            }

            return rec;
        }

        /// <summary>
        /// Two passes. The first finds the longest branch to size the index gutter. The second
        /// stacks rows from the list top and, when they overflow, shifts them all up by ScrollRatio
        /// times the overflow. Nothing happens for an empty list, so old bounds stay as they are.
        /// </summary>
        private void LayoutItems()
        {
            if (m_items.Count == 0)
            {
                return;
            }

            int path_index = 0;
            // Starts at 1 so the gutter always has room for at least one digit.
            int index_length = 1;
            for (int i = 0; i <= m_items.Count - 1; i++)
            {
                if (m_items[i].Path != null)
                {
                    path_index = 0;
                }
                else
                {
                    path_index += 1;
                    index_length = Math.Max(index_length, path_index);
                }
            }

            Rectangle rec = RegionList;
            // Measures a run of '8' characters as long as the digit count of the longest branch,
            // plus 8 px of padding. Example: a branch of 12 elements measures "88".
            int shift = GH_FontServer.StringWidth(new string('8', index_length.ToString().Length), this.Font) + 8;
            rec.X += shift;
            // Takes off the gutter, the scroll rail and 3 px, so row text never runs under the
            // rail.
            rec.Width -= ScrollWidth + shift + 3;

            for (int i = 0; i <= m_items.Count - 1; i++)
            {
                int py = i * ItemHeight;
                m_items[i].Bounds = new Rectangle(rec.X,
                                                  rec.Y + py,
                                                  rec.Width,
                                                  ItemHeight);
            }

            int total_height = m_items.Count * ItemHeight;
            // Example: 20 rows are 460 px tall; in a 300 px list that leaves 160 px remaining, and
            // a ratio of 0.5 shifts every row up by 80 px.
            if (total_height > rec.Height)
            {
                int remaining = total_height - rec.Height;
                int offset = Convert.ToInt32(remaining * ScrollRatio);
                for (int i = 0; i <= m_items.Count - 1; i++)
                {
                    Rectangle Bounds = m_items[i].Bounds;
                    Bounds.Y -= offset;
                    m_items[i].Bounds = Bounds;
                }
            }
        }
        /// <summary>
        /// Returns the first row whose vertical centre lies below y, or Count when y is past them
        /// all. It depends on rows being stacked in increasing Y by the last layout. Example: rows
        /// at Y 40 and 63 have centres 51 and 74, so y=60 gives 1.
        /// </summary>
        private int InsertionIndex(int y)
        {
            for (int i = 0; i <= m_items.Count - 1; i++)
            {
                if (m_items[i] == null)
                {
                    continue;
                }
                Rectangle rec = m_items[i].Bounds;
                int center_y = rec.Y + rec.Height / 2;
                if (y < center_y)
                {
                    return i;
                }
            }
            return m_items.Count;
        }

        #endregion
        #region Event Framework

        /// <summary>
        /// Raised through OnSelectionChanged with empty event args.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;
        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised after a Return commit in the text editor has written its value without throwing.
        /// </summary>
        public event DataChangedEventHandler DataChanged;
        private void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, new EventArgs());
            }
        }
        #endregion

        #region Control Management
        /// <summary>
        /// 0 shows the top of the list and 1 the bottom. The setter clamps to that range and
        /// repaints only when the value really changes.
        /// </summary>
        private double m_scrollRatio = 0;
        private double ScrollRatio
        {
            get
            {
                return m_scrollRatio;
            }
            set
            {
                value = Math.Min(value, 1);
                value = Math.Max(value, 0);

                if (m_scrollRatio == value)
                {
                    return;
                }

                m_scrollRatio = value;
                this.Invalidate();
            }
        }
        private MouseMode m_dragMode = MouseMode.None;
        /// <summary>
        /// Only a real change triggers a repaint. PaintToolbar reads the backing field to pick the
        /// button to highlight.
        /// </summary>
        private MouseMode CurrentMouseMode
        {
            get
            {
                return m_dragMode;
            }
            set
            {
                if (m_dragMode == value)
                {
                    return;
                }

                m_dragMode = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// A pointer position compared against Cursor.Position, which is in screen coordinates, to
        /// get the drag offset in PaintItems.
        /// </summary>
        private Point m_dragDown = new Point();
        /// <summary>
        /// Hit tests against the bounds from the last paint and opens the editor on the first row
        /// under the pointer.
        /// </summary>
        private void GH_GooProxyList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                foreach (DataItem item in m_items)
                {
                    if (item.Bounds.Contains(e.Location))
                    {
                        ShowTextInput(item);
                        break;
                    }
                }
            }
        }
        private void GH_GooProxyList_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch reports 120, which moves the ratio by 0.1; scrolling up, with a
            // positive delta, moves toward the top. Because this is integer division, only whole
            // multiples of 120 have any effect.
            ScrollRatio -= 0.1 * (e.Delta / 120);
        }
        private void GH_GooProxyList_MouseLeave(object sender, EventArgs e)
        {
            // Clears any toolbar hover highlight once the pointer leaves the panel.
            CurrentMouseMode = MouseMode.None;
        }
        #endregion

        #region Tooltips
        private GH_TooltipComponent _Tooltip;

        /// <summary>
        /// The setter moves the PopulateTooltip subscription from the old component to the new one,
        /// so only the current component calls back into this list.
        /// </summary>
        internal GH_TooltipComponent Tooltip
        {
            get
            {
                return _Tooltip;
            }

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
        /// Toolbar buttons are tested first. A point in the toolbar but between buttons falls
        /// through to the list test, which cannot match because the two regions do not overlap, and
        /// no content is set.
        /// </summary>
        private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
        {
            if (RegionToolbar.Contains(e.Point))
            {
                if (RegionAddPath.Contains(e.Point))
                {
                    e.Title = "Add Path";
                    e.Text = "Click here to add a new path to the end of the list.";
                    e.Icon = m_iconAddPath;
                    return;
                }
                if (RegionAddItem.Contains(e.Point))
                {
                    e.Title = "Add Item";
                    e.Text = "Click here to add a new item to the end of the list.";
                    e.Icon = m_iconAddData;
                    return;
                }
                if (RegionDeleteItem.Contains(e.Point))
                {
                    e.Title = "Delete Selection";
                    e.Text = "Click here to delete all selected items and paths.";
                    e.Icon = m_iconDelete;
                    return;
                }

            }
            if (RegionList.Contains(e.Point))
            {
                // The loop keeps going after a match, but rows do not overlap, so at most one row
                // fills in the tooltip.
                foreach (DataItem dataItem in m_items)
                {
                    if (dataItem.Bounds.Contains(e.Point))
                    {
                        DataItem item = dataItem;
                        if (item.Path != null)
                        {
                            if (item.Path.Valid == true)
                            {
                                e.Title = "Data Path";
                                e.Text = "Represents a path in the data tree. Double click to edit.";
                                e.Description = item.Path.ToString();
                                e.Icon = Res_ObjectIcons.Obj_ParamViewer_24x24;
                            }
                            else
                            {
                                e.Title = "Data Path";
                                e.Text = "This path is not valid and will be omitted unless fixed.";
                                e.Icon = m_iconWarning;
                                // An invalid path with elements is reported as having a negative
                                // element; an empty one gets its own message.
                                if (item.Path.Length == 0)
                                {
                                    e.Description = "Paths must have at least one element.";
                                }
                                else
                                {
                                    e.Description = "Negative integers are not allowed as path elements.";
                                }
                            }
                        }
                        else
                        {
                            e.Title = "Data Item";
                            if (item.Proxy == null)
                            {
                                e.Text = "There is no data stored inside this item.";
                                // An empty row has no proxy to ask, so whether it can be edited
                                // comes from the prototype type.
                                if (IsParsable == true)
                                {
                                    e.Description = "Double click to edit this item.";
                                }
                                else
                                {
                                    e.Description = "This item cannot be edited by double clicking.";
                                }
                            }
                            else
                            {
                                if (item.Proxy.ProxyOwner != null)
                                {
                                    e.Title += string.Format(" ({0})", item.Proxy.ProxyOwner.TypeName);
                                }
                                e.Text = item.Proxy.FormatInstance();
                                if (item.Proxy.IsParsable == true)
                                {
                                    e.Description = "Double click to edit this item.";
                                }
                                else
                                {
                                    e.Description = "This item cannot be edited by double clicking.";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handlers are unhooked before the box is removed, so any LostFocus raised during
        /// removal cannot call back into this method. Calling it with no editor open does nothing.
        /// </summary>
        private void HideTextInput()
        {
            if (m_textInput == null)
            {
                return;
            }

            m_textInput.LostFocus -= TextInputLostFocus;
            m_textInput.KeyDown -= TextInputKeyDown;
            Controls.Remove(m_textInput);
            m_textInput.Dispose();
            m_textInput = null;
            Invalidate();
        }
        /// <summary>
        /// Closes any open editor first, so at most one exists. Proxies that cannot be parsed are
        /// refused, while path rows and empty rows always open. An empty row starts with blank
        /// text.
        /// </summary>
        private void ShowTextInput(DataItem target)
        {
            HideTextInput();

            if (target == null)
            {
                return;
            }

            if (target.Proxy != null && target.Proxy.IsParsable == false)
            {
                return;
            }

            m_textInput = new TextBox();
            m_textInput.Tag = target;
            m_textInput.BorderStyle = BorderStyle.FixedSingle;
            m_textInput.TextAlign = HorizontalAlignment.Center;
            if (target.Path != null)
            {
                m_textInput.Text = target.Path.ToString();
            }
            else if (target.Proxy != null)
            {
                m_textInput.Text = target.Proxy.FormatInstance();
            }
            // The box covers the row, moved 2 px down.
            Rectangle Bounds = target.Bounds;
            Bounds.Y += 2;
            m_textInput.SetBounds(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            // The text is preselected and the box is focused, so typing replaces the old value
            // right away.
            m_textInput.SelectAll();
            Controls.Add(m_textInput);
            m_textInput.Select();

            //Bind events.
            m_textInput.LostFocus += TextInputLostFocus;
            // The events are bound last, after focus is set, so setting focus cannot trigger them.
            m_textInput.KeyDown += TextInputKeyDown;
        }
        private void TextInputLostFocus(object sender, EventArgs e)
        {
            HideTextInput();
        }
        /// <summary>
        /// Return writes the text back, and the finally block closes the editor even when parsing
        /// throws. An exception still propagates and skips DataChanged, as do the early breaks.
        /// </summary>
        private void TextInputKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        try
                        {
                            TextBox t = sender as TextBox;
                            if (t == null)
                            {
                                break;
                            }

                            DataItem target = t.Tag as DataItem;
                            if (target == null)
                            {
                                break;
                            }

                            if (target.Path != null)
                            {
                                // Parses the text into the existing path object in place.
                                target.Path.FromString(t.Text);
                            }
                            else
                            {
                                IGH_GooProxy proxy = target.Proxy;
                                if (proxy == null)
                                {
                                    // An empty row is given a proxy emitted from a duplicate of
                                    // the prototype, so the edit never changes the shared
                                    // prototype.
                                    proxy = m_dataType.Duplicate().EmitProxy();
                                    target.Proxy = proxy;
                                }
                                proxy.FromString(t.Text);
                                // Stores the typed text as the proxy's UserString, which
                                // DataItem.ToString returns.
                                proxy.UserString = t.Text;

                            }

                            OnDataChanged();
                        }
                        finally
                        {
                            HideTextInput();
                        }
                        break;
                    }
                case Keys.Escape:
                    {
                        HideTextInput();
                        break;
                    }
            }
        }
        #endregion

        #region Rendering

        /// <summary>
        /// Left empty on purpose, because all drawing is done in OnPaintBackground.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) { }

        /// <summary>
        /// Draws on a cleared surface in the order toolbar, scroll bar, items, edges, so the edge
        /// shadows end up on top of the rows.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

            PaintToolbar(e.Graphics);
            PaintScrollBar(e.Graphics);
            PaintItems(e.Graphics);
            PaintEdges(e.Graphics);
        }

        /// <summary>
        /// The highlight for the hovered button is drawn first, so the icon sits on top of it.
        /// </summary>
        private void PaintToolbar(Graphics graphics)
        {
            switch (m_dragMode)
            {
                case (MouseMode.OverAddPath):
                    {
                        GH_GraphicsUtil.RenderHighlightBox(graphics, RegionAddPath, 0);
                        break;
                    }
                case (MouseMode.OverAddItem):
                    {
                        GH_GraphicsUtil.RenderHighlightBox(graphics, RegionAddItem, 0);
                        break;
                    }
                case (MouseMode.OverDelete):
                    {
                        GH_GraphicsUtil.RenderHighlightBox(graphics, RegionDeleteItem, 0);
                        break;
                    }
            }

            GH_GraphicsUtil.RenderCenteredIcon(graphics, RegionAddPath, m_iconAddPath);
            GH_GraphicsUtil.RenderCenteredIcon(graphics, RegionAddItem, m_iconAddData);
            GH_GraphicsUtil.RenderCenteredIcon(graphics, RegionDeleteItem, m_iconDelete);
        }
        /// <summary>
        /// Lays the rows out again on every paint so that bounds follow resizes and scrolling. It
        /// then draws, in order: gutter indexes, rails where dragged rows used to sit, selection
        /// highlights, the rows that are not being dragged, the insertion line, the dragged rows,
        /// and the hover box.
        /// </summary>
        private void PaintItems(Graphics graphics)
        {
            if (m_items.Count == 0)
            {
                return;
            }

            LayoutItems();

            Rectangle rec = RegionList;

            graphics.SetClip(rec);

            // Fills the gutter from the client's left edge to 2 px before the rows, which all
            // share the X of the first row.
            Rectangle bg = Rectangle.FromLTRB(ClientRectangle.X,
                                              ClientRectangle.Y,
                                              m_items[0].Bounds.X - 2,
                                              ClientRectangle.Bottom);
            graphics.FillRectangle(SystemBrushes.ControlDark, bg);

            // Reset to -1 on every path row, so the first element in each branch is numbered 0.
            int path_index = -1;

            foreach (DataItem item in m_items)
            {
                if (item.Path != null)
                {
                    path_index = -1;
                    continue;
                }
                else
                {
                    path_index += 1;
                }

                // Rows are stacked in increasing Y, so rows above the view are skipped and the
                // loop stops at the first row below it.
                if (item.Bounds.Bottom < rec.Top)
                {
                    continue;
                }
                if (item.Bounds.Top > rec.Bottom)
                {
                    break;
                }

                Rectangle index_rec = item.Bounds;
                // Moves the box left by its own width plus 4 px, so the index is drawn in the
                // gutter beside the row.
                index_rec.X -= index_rec.Width + 4;
                graphics.DrawString(path_index.ToString(), this.Font, SystemBrushes.Control, index_rec, GH_TextRenderingConstants.FarCenter);
            }

            //Paint rails for dragging, but only if we're actually dragging things that came from this list.
            RhinoList<Rectangle> rails = new RhinoList<Rectangle>();
            // Dragged rows that touch are merged into one rail. Example: rows at Y 40 and 63 with
            // height 23 become a single rail from 40 to 86.
            foreach (DataItem dataItem in m_items)
            {
                if (dataItem.Dragging == false)
                {
                    continue;
                }
                Rectangle Bounds = dataItem.Bounds;
                if (rails.Count == 0)
                {
                    rails.Add(Bounds);
                }
                else if (Bounds.Top == rails.Last.Bottom)
                {
                    rails.Last = Rectangle.Union(Bounds, rails.Last);
                }
                else
                {
                    rails.Add(Bounds);
                }
            }
            HatchBrush hb = new HatchBrush(HatchStyle.LargeCheckerBoard, SystemColors.Control, GH_GraphicsUtil.ScaleColour(SystemColors.Control, 0.95));
            foreach (Rectangle rail in rails)
            {
                graphics.FillRectangle(hb, rail);
                GH_GraphicsUtil.ShadowRectangle(graphics, rail, ScrollWidth, 20);
                graphics.DrawRectangle(SystemPens.ControlDark, rail);
            }
            hb.Dispose();

            //Paint highlight background for selected items that take into account dragging
            int dx = Cursor.Position.X - m_dragDown.X;
            int dy = Cursor.Position.Y - m_dragDown.Y;
            var groups = new List<Rectangle>();

            foreach (DataItem dataItem in m_items)
            {
                if (dataItem.Selected == false)
                {
                    continue;
                }
                Rectangle Bounds = dataItem.Bounds;
                if (dataItem.Dragging)
                {
                    // Selected rows being dragged get their highlight at the moved and eased
                    // position, so the highlight stays under the row as it is drawn later.
                    Bounds.Offset(dx, dy);
                    Bounds = DelayRectangle(Bounds);
                }
                // Selected rectangles that touch are merged, so a run of selected rows gets one
                // highlight box.
                if (groups.Count == 0)
                {
                    groups.Add(Bounds);
                }
                else if (Bounds.Top == groups.Last().Bottom)
                {
                    groups[groups.Count - 1] = Rectangle.Union(Bounds, groups.Last());
                }
                else
                {
                    groups.Add(Bounds);
                }
            }

            foreach (Rectangle group in groups)
            {
                GH_GraphicsUtil.RenderHighlightBox(graphics, group, 2);
            }

            //Paint non-dragged items.
            foreach (DataItem item in m_items)
            {
                if (item.Bounds.Bottom < rec.Top)
                {
                    continue;
                }
                if (item.Bounds.Top > rec.Bottom)
                {
                    break;
                }
                // Dragged rows are left out here and drawn later, above the insertion line.
                if (item.Dragging)
                {
                    continue;
                }
                PaintItem(graphics, item);
            }

            //Draw insertion indicator
            bool has_dragged = false;
            foreach (DataItem item in m_items)
            {
                if (item.Dragging)
                {
                    has_dragged = true;
                    break;
                }
            }

            if (has_dragged)
            {
                Point mouse = PointToClient(Cursor.Position);
                // Uses the bounds from this paint's layout, so the line matches the rows on
                // screen.
                int idx = InsertionIndex(mouse.Y);
                if (idx >= 0)
                {
                    int y = 0;
                    // When the insertion point is past the last row, the line goes at the bottom
                    // of the last row.
                    if (idx == m_items.Count)
                    {
                        y = m_items[m_items.Count - 1].Bounds.Bottom;
                    }
                    else
                    {
                        y = m_items[idx].Bounds.Top;
                    }

                    HatchBrush ib = new HatchBrush(HatchStyle.Percent50, SystemColors.ControlText, Color.Transparent);
                    // A 4 px band centred on the boundary between rows, as wide as the list.
                    Rectangle ri = Rectangle.FromLTRB(rec.Left, y - 2, rec.Right, y + 2);
                    graphics.FillRectangle(ib, ri);
                    ib.Dispose();
                }
            }

            //Paint dragged items.
            dx = Cursor.Position.X - m_dragDown.X;
            dy = Cursor.Position.Y - m_dragDown.Y;
            foreach (DataItem item in m_items)
            {
                if (item.Dragging == false)
                {
                    continue;
                }

                // Bounds are swapped for the moved rectangle only while PaintItem runs and are
                // then restored, so layout, hit testing and insertion keep the real positions.
                Rectangle tmp = item.Bounds;

                Rectangle Bounds = item.Bounds;
                Bounds.Offset(dx, dy);

                Bounds = DelayRectangle(Bounds);

                // Dragged rows outside the list are skipped with continue rather than break.
                if (Bounds.Bottom < rec.Top)
                {
                    continue;
                }
                if (Bounds.Top > rec.Bottom)
                {
                    continue;
                }

                item.Bounds = Bounds;
                PaintItem(graphics, item);
                item.Bounds = tmp;
            }

            //Finally, we'll paint the hover under the dragged objects.
            if (MouseButtons == MouseButtons.None)
            {
                Point p = PointToClient(Cursor.Position);
                foreach (DataItem item in m_items)
                {
                    if (item.Bounds.Contains(p))
                    {
                        if (item.Selected == false)
                        {
                            GH_GraphicsUtil.RenderHighlightBox(graphics, item.Bounds, 2, false, true);
                        }
                        break;
                    }
                }
            }
            //Reset clipping region.
            graphics.ResetClip();
        }
        /// <summary>
        /// Path rows are drawn in a muted colour, or in dark red with a warning icon when empty or
        /// invalid. Element rows show the proxy's formatted value, with a warning icon when the
        /// proxy is invalid, or a translucent placeholder when the row is empty.
        /// </summary>
        private void PaintItem(Graphics graphics, DataItem item)
        {
            if (item.Path != null)
            {
                if (item.Path.Length == 0)
                {
                    GH_GraphicsUtil.RenderCenteredIcon(graphics, item.IconRegion, Res_GUI.MenuShortCutConflict_16x16);
                    graphics.DrawString("{zero path}", this.Font, Brushes.DarkRed, item.TextRegion, GH_TextRenderingConstants.FarCenter);
                }
                else if (item.Path.Valid == false)
                {
                    GH_GraphicsUtil.RenderCenteredIcon(graphics, item.IconRegion, Res_GUI.MenuShortCutConflict_16x16);
                    graphics.DrawString(item.Path.ToString(), this.Font, Brushes.DarkRed, item.TextRegion, GH_TextRenderingConstants.FarCenter);
                }
                else
                {
                    graphics.DrawString(item.Path.ToString(), this.Font, SystemBrushes.ControlDark, item.TextRegion, GH_TextRenderingConstants.FarCenter);
                }
            }
            else
            {
                if (item.Proxy == null)
                {
                    // Alpha 100 out of 255 greys out the placeholder text for empty rows.
                    SolidBrush pt = new SolidBrush(Color.FromArgb(100, SystemColors.ControlText));
                    graphics.DrawString("{null item}", this.Font, pt, item.TextRegion, GH_TextRenderingConstants.NearCenter);
                    pt.Dispose();
                }
                else
                {
                    if (item.Proxy.Valid == false)
                    {
                        GH_GraphicsUtil.RenderCenteredIcon(graphics, item.IconRegion, Res_GUI.MenuShortCutConflict_16x16);
                    }
                    graphics.DrawString(item.Proxy.FormatInstance(), this.Font, SystemBrushes.ControlText, item.TextRegion, GH_TextRenderingConstants.NearCenter);
                }
            }
        }

        /// <summary>
        /// Shadows at the top of the list and at the bottom of the client frame the scrolling rows.
        /// The dark line over the light line forms a groove along the list's top edge.
        /// </summary>
        private void PaintEdges(Graphics graphics)
        {
            int left = ClientRectangle.Left;
            int right = ClientRectangle.Right;
            int top = RegionList.Top;
            int bottom = ClientRectangle.Bottom;

            GH_GraphicsUtil.ShadowHorizontal(graphics, left, right, top, 15, true, 30);
            GH_GraphicsUtil.ShadowHorizontal(graphics, left, right, bottom, 15, false, 20);

            graphics.DrawLine(SystemPens.ControlDark, left, top - 1, right, top - 1);
            graphics.DrawLine(SystemPens.ControlLightLight, left, top, right, top);
        }
        #endregion

        #region Controls
        /// <summary>
        /// Pointer states for the panel. PaintToolbar reads the three Over values to pick the
        /// button highlight; None, which MouseLeave sets, highlights no button.
        /// </summary>
        private enum MouseMode
        {
            None,
            ItemOver,
            ItemDrag,
            ItemDragBegin,
            ScrollBar,
            OverAddItem,
            OverAddPath,
            OverDelete
        }
        #endregion
    }
}
