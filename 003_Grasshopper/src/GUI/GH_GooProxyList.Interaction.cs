using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Point = System.Drawing.Point;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Mouse handling, the scroll bar and reading the data back out of the list.
    /// </summary>
    public partial class GH_GooProxyList
    {
        private double m_scrollDown;

        #region Data
        /// <summary>
        /// Rebuilds a data tree from the list: every item goes into the branch of the nearest path
        /// entry above it ({0} when there is none). Items under an invalid path are omitted, empty
        /// items become nulls.
        /// </summary>
        public GH_Structure<T> GetData<T>() where T : IGH_Goo
        {
            var data = new GH_Structure<T>();
            // Items before any path entry go to {0}.
            GH_Path path = new GH_Path(0);
            foreach (DataItem item in m_items)
            {
                if (item.Path != null)
                {
                    path = new GH_Path(item.Path);
                    // An invalid path still becomes current, so the items under it are skipped
                    // below.
                    if (path.Valid)
                        data.EnsurePath(path);
                    continue;
                }
                if (!path.Valid)
                    continue;

                // An item that is empty, or that holds something other than T, still appends
                // default(T). This keeps the item count per branch equal to the rows.
                T value = default(T);
                if (item.Proxy != null && item.Proxy.ProxyOwner is T)
                    value = (T)item.Proxy.ProxyOwner;
                data.Append(value, path);
            }
            return data;
        }

        /// <summary>Adds a path after the last one, one higher in its last element.</summary>
        private void AddPath()
        {
            GH_Path last = null;
            foreach (DataItem item in m_items)
                if (item.Path != null) last = item.Path;

            GH_Path path;
            if (last == null || last.Length == 0)
                path = new GH_Path(0);
            else
            {
                // The increment works on a copy of the indices, so the existing path stays as it
                // is. Example: {0;2} gives {0;3}. With no path, or an empty one, the new path is
                // {0}.
                int[] indices = (int[])last.Indices.Clone();
                indices[indices.Length - 1] += 1;
                path = new GH_Path(indices);
            }
            m_items.Add(new DataItem(path));
            OnDataChanged();
            Invalidate();
        }
        /// <summary>Adds an empty item at the end; a double click fills it in.</summary>
        private void AddItem()
        {
            m_items.Add(new DataItem((IGH_GooProxy)null));
            OnDataChanged();
            Invalidate();
        }
        /// <summary>Removes every selected path and item.</summary>
        private void DeleteSelection()
        {
            int removed = m_items.RemoveAll(item => item.Selected);
            // When nothing is removed, no events are raised.
            if (removed == 0) return;
            OnSelectionChanged();
            OnDataChanged();
            Invalidate();
        }
        #endregion

        #region Mouse
        private DataItem ItemAt(Point pt)
        {
            // Rows outside the visible list region can never be hit.
            if (!RegionList.Contains(pt)) return null;
            foreach (DataItem item in m_items)
                if (item.Bounds.Contains(pt)) return item;
            return null;
        }

        /// <summary>
        /// Toolbar buttons act at once. In the list a click selects (Control toggles, Shift adds);
        /// pressing on a selected row prepares a drag of the selection. The scroll rail starts a
        /// scroll drag.
        /// </summary>
        private void GH_GooProxyList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // Any open text edit closes before the list or the selection changes.
            HideTextInput();

            if (RegionAddPath.Contains(e.Location)) { AddPath(); return; }
            if (RegionAddItem.Contains(e.Location)) { AddItem(); return; }
            if (RegionDeleteItem.Contains(e.Location)) { DeleteSelection(); return; }

            if (RegionScrollRail.Contains(e.Location))
            {
                m_dragDown = Cursor.Position;
                // The start cursor and ratio are kept, so MouseMove measures the whole drag from
                // the press.
                m_scrollDown = ScrollRatio;
                CurrentMouseMode = MouseMode.ScrollBar;
                return;
            }

            DataItem hit = ItemAt(e.Location);
            bool toggle = (ModifierKeys & Keys.Control) == Keys.Control;
            bool add = (ModifierKeys & Keys.Shift) == Keys.Shift;

            if (hit == null)
            {
                // A modifier click on empty space keeps the selection.
                if (toggle || add) return;
                foreach (DataItem item in m_items) item.Selected = false;
                OnSelectionChanged();
                Invalidate();
                return;
            }

            if (toggle)
                hit.Selected = !hit.Selected;
            else if (add)
                hit.Selected = true;
            else if (!hit.Selected)
            {
                foreach (DataItem item in m_items) item.Selected = false;
                hit.Selected = true;
            }
            OnSelectionChanged();

            // A Control-click that deselects the row starts no drag.
            if (hit.Selected)
            {
                m_dragDown = Cursor.Position;
                CurrentMouseMode = MouseMode.ItemDragBegin;
            }
            Invalidate();
        }

        private void GH_GooProxyList_MouseMove(object sender, MouseEventArgs e)
        {
            switch (CurrentMouseMode)
            {
                case MouseMode.ScrollBar:
                    {
                        int total = m_items.Count * ItemHeight;
                        Rectangle rail = RegionScrollRail;
                        int grip = GripHeight(rail, total);
                        int travel = rail.Height - grip;
                        // Example: rail 200 and grip 50 give travel 150, so moving 75 px adds 0.5.
                        // A travel of 0 means the grip fills the rail, so nothing scrolls and
                        // there is no division by zero.
                        if (travel > 0)
                            ScrollRatio = m_scrollDown + (double)(Cursor.Position.Y - m_dragDown.Y) / travel;
                        return;
                    }
                case MouseMode.ItemDragBegin:
                    {
                        Size drag = SystemInformation.DragSize;
                        // Rows move only once the cursor leaves the system drag size, so plain
                        // clicks never reorder them.
                        if (Math.Abs(Cursor.Position.X - m_dragDown.X) <= drag.Width && Math.Abs(Cursor.Position.Y - m_dragDown.Y) <= drag.Height)
                            return;
                        foreach (DataItem item in m_items) item.Dragging = item.Selected;
                        CurrentMouseMode = MouseMode.ItemDrag;
                        Invalidate();
                        return;
                    }
                case MouseMode.ItemDrag:
                    Invalidate();
                    return;
            }

            // Hovering only changes the highlight.
            if (RegionAddPath.Contains(e.Location)) CurrentMouseMode = MouseMode.OverAddPath;
            else if (RegionAddItem.Contains(e.Location)) CurrentMouseMode = MouseMode.OverAddItem;
            else if (RegionDeleteItem.Contains(e.Location)) CurrentMouseMode = MouseMode.OverDelete;
            else if (ItemAt(e.Location) != null) CurrentMouseMode = MouseMode.ItemOver;
            else CurrentMouseMode = MouseMode.None;
            Invalidate();
        }

        /// <summary>
        /// Ends a drag: dragged rows move, in their order, to the insertion point under the cursor.
        /// </summary>
        private void GH_GooProxyList_MouseUp(object sender, MouseEventArgs e)
        {
            if (CurrentMouseMode == MouseMode.ItemDrag)
            {
                int index = InsertionIndex(PointToClient(Cursor.Position).Y);
                var moved = new List<DataItem>();
                for (int i = 0; i < m_items.Count; i++)
                {
                    if (!m_items[i].Dragging) continue;
                    // Each dragged row above the target shifts it up once the rows are removed.
                    // Example: dragging rows 1 and 3 of 0..4 to index 4 gives index 2, and the
                    // order becomes 0,2,1,3,4.
                    if (i < index) index--;
                    moved.Add(m_items[i]);
                }
                m_items.RemoveAll(item => item.Dragging);
                index = Math.Max(0, Math.Min(index, m_items.Count));
                m_items.InsertRange(index, moved);
                foreach (DataItem item in moved) item.Dragging = false;
                if (moved.Count > 0) OnDataChanged();
            }
            // Every release ends any mode, including a drag that never began.
            CurrentMouseMode = MouseMode.None;
            Invalidate();
        }
        #endregion

        #region Scroll bar
        private int GripHeight(Rectangle rail, int total)
        {
            if (total <= 0) return rail.Height;
            // The grip shows the visible share. Example: rail 200, list 100 and total 400 give 50.
            // The grip never gets smaller than 10 px.
            int grip = (int)(rail.Height * Math.Min(1.0, (double)RegionList.Height / total));
            return Math.Max(Math.Min(grip, rail.Height), 10);
        }

        /// <summary>
        /// Draws the rail and the grip when the rows do not fit in the list.
        /// </summary>
        private void PaintScrollBar(Graphics graphics)
        {
            int total = m_items.Count * ItemHeight;
            if (total <= RegionList.Height) return;

            Rectangle rail = RegionScrollRail;
            int grip = GripHeight(rail, total);
            // Ratio 0 puts the grip at the top of the rail and ratio 1 puts it at the bottom.
            int y = rail.Y + (int)Math.Round((rail.Height - grip) * ScrollRatio);
            var gripBox = new Rectangle(rail.X + 2, y, rail.Width - 4, grip);

            using (var railBrush = new SolidBrush(GH_GraphicsUtil.ScaleColour(BackColor, 0.95)))
                graphics.FillRectangle(railBrush, rail);
            using (var gripBrush = new SolidBrush(CurrentMouseMode == MouseMode.ScrollBar ? SystemColors.ControlDarkDark : SystemColors.ControlDark))
                graphics.FillRectangle(gripBrush, gripBox);
        }
        #endregion
    }
}
