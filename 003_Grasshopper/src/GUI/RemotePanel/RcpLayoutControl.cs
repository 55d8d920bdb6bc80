/*
 * Shows an RcpLayout's groups stacked vertically in a scrollable panel and sends mouse input
 * either to the items (normal mode) or to drag-and-drop editing (edit mode). LayoutGroups sorts
 * the groups by their vertical centre and restacks them, leaving a marked gap where a dragged
 * group would land. Each mouse handler first shifts Y by the scroll offset. It then starts, moves
 * or finishes a group or item drag, or passes the event to the captured item or to the items under
 * the cursor. All drawing happens in OnPaintBackground, which also tells the scrollbar how tall
 * the content is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.RemotePanel
{
  public class RcpLayoutControl : GH_DoubleBufferedPanel
  {
    #region editmode event
    public delegate void EditModeChangedEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Raised by the EditMode setter, and only when the value really changes.
    /// </summary>
    public event EditModeChangedEventHandler EditModeChanged;
    private bool _editmode = false;
    public bool EditMode
    {
      get { return _editmode; }
      set
      {
        // Assigning the current value does nothing, so handlers never see a change that did not
        // happen. The event fires before the colours change, so handlers read the new EditMode but
        // the old BackColor.
        if (_editmode == value) { return; }
        _editmode = value;
        if (this.EditModeChanged != null) { this.EditModeChanged(this, new EventArgs()); }
        if (_editmode) { this.BackColor = Color.Orange; }
        else { this.BackColor = SystemColors.Control; }
        // The docked scrollbar keeps its own colour, so it has to be set to match the panel.
        _scroll.BackColor = this.BackColor;
        Invalidate();
      }
    }
    #endregion

    #region fields and properties
    /// <summary>
    /// Gap reserved in the stack for a dragged group. LayoutGroups clears it and sets it again, and
    /// WipeAllDragData clears it. When it is empty, no hint is drawn.
    /// </summary>
    private Rectangle _dragHint = Rectangle.Empty;
    private RcpLayout _layout;
    /// <summary>
    /// The group or label that the open right-click menu edits. Each menu handler casts it and does
    /// nothing when the type does not match.
    /// </summary>
    private object _menuTarget;
    public RcpLayout RcpLayout
    {
      get { return _layout; }
      set
      {
        // Unsubscribes from the old layout before subscribing to the new one, so the control never
        // listens to two layouts. SolutionStart is only hooked if Document is non-null at the
        // moment of assignment.
        if (object.ReferenceEquals(_layout, value)) { return; }
        if (_layout != null)
        {
          _layout.LayoutChanged -= LayoutChanged;
          if (_layout.Document != null) { _layout.Document.SolutionStart -= SolutionStart; }
          _layout = null;
        }
        _layout = value;
        if (_layout != null)
        {
          _layout.LayoutChanged += LayoutChanged;
          if (_layout.Document != null) { _layout.Document.SolutionStart += SolutionStart; }
        }
        LayoutGroups();
      }
    }
    private void LayoutChanged(object sender, RcpLayoutEventArgs e)
    {
      // A layout change restacks the groups first, so the repaint uses the new bounds.
      LayoutGroups();
      Invalidate();
    }
    private void SolutionStart(object sender, GH_SolutionEventArgs e)
    {
      Invalidate();
    }
    /// <summary>
    /// The group with the largest Bounds.Bottom. A tie keeps the earlier group, and the result is
    /// null when there is no layout or it is empty.
    /// </summary>
    public RcpGroup BottomMostGroup
    {
      get
      {
        if (this.RcpLayout == null) { return null; }
        RcpGroup bottomMost = null;
        int bottomMostY = int.MinValue;
        foreach (RcpGroup grp in this.RcpLayout)
        {
          int bottom = grp.Bounds.Bottom;
          if (bottom > bottomMostY) { bottomMostY = bottom; bottomMost = grp; }
        }
        return bottomMost;
      }
    }
    #endregion

    #region layout groups
    /// <summary>
    /// Margin around the whole group area and the vertical gap between stacked groups.
    /// </summary>
    private const int GroupPadding = 4;
    /// <summary>
    /// Height of the slot reserved for a group being dragged.
    /// </summary>
    private const int GroupInsertSpace = 16;
    /// <summary>
    /// The client area minus the scrollbar, shrunk by GroupPadding on every side. Example: a
    /// 300x500 client with a 12-wide scrollbar gives X=4, Y=4, width 280, height 492.
    /// </summary>
    private Rectangle GroupBounds
    {
      get
      {
        var rec = this.ClientRectangle;
        rec.Width -= _scroll.Width;
        rec.Inflate(-GroupPadding, -GroupPadding);
        return rec;
      }
    }
    public void LayoutGroups()
    {
      _dragHint = Rectangle.Empty;
      if (_layout == null) { return; }
      // An empty layout returns here with the hint already cleared and no repaint requested.
      if (_layout.Count == 0) { return; }

      var rec = this.GroupBounds;
      int y = rec.Top;
      int yy = rec.Top;
      int left = rec.Left;
      int right = rec.Right;

      int[] indices = null;
      int[] heights = null;

      indices = new int[_layout.Count];
      heights = new int[_layout.Count];
      for (int i = 0; i <= (_layout.Count - 1); i++)
      {
        indices[i] = i;
        // The sort key is each group's vertical centre. Because a dragged group's Bounds follow
        // the mouse, it swaps places once its centre passes another group's centre. Example: group
        // A at Y=0, height 100 (centre 50) and group B at Y=110, height 40 (centre 130). Dragging
        // A to Y=100 gives it centre 150, so A now sorts after B.
        heights[i] = _layout[i].Bounds.Y + (Convert.ToInt32(0.5 * _layout[i].Bounds.Height));
      }
      // Sorts indices by the keys in heights. Array.Sort is not stable, so groups with equal
      // centres can come out in either order.
      Array.Sort(heights, indices);
      foreach (int i in indices)
      {
        var grp = _layout[i];
        // The dragged group keeps its mouse-driven bounds and is only represented by a 16 px slot.
        // The hint drawn in that slot is 14 px tall, so 2 px stay visible below it. No slot is
        // reserved while the drag would delete the group.
        if (object.ReferenceEquals(grp, _dragItem))
        {
          if (!IsDeleteImplied())
          {
            yy = y + GroupInsertSpace;
            _dragHint = Rectangle.FromLTRB(left, y, right, yy - 2);
            y = yy;
          }
        }
        else
        {
          var gr = grp.Bounds;
          // The group gets the full content width before its DesiredHeight is read.
          gr.Width = rec.Width;
          grp.Bounds = gr;
          yy = y + grp.DesiredHeight;
          // Each group fills y to y+DesiredHeight and lays out its items inside those bounds. The
          // next group starts GroupPadding below it.
          grp.Bounds = Rectangle.FromLTRB(left, y, right, yy);
          grp.LayoutItems();
          yy += GroupPadding;
          y = yy;
        }
      }
      this.Invalidate();
    }
    #endregion

    #region ScrollBar column
    /// <summary>
    /// A child control, docked and added once the window handle exists.
    /// </summary>
    private readonly GH_VerticalScrollBar _scroll = new GH_VerticalScrollBar();
    public GH_VerticalScrollBar ScrollBar { get { return _scroll; } }
    private void Scroll_RatioChanged(GH_VerticalScrollBar sender, double ratio)
    {
      Invalidate();
    }
    /// <summary>
    /// Sets up the scrollbar and subscribes to canvas events. HandleDestroyed undoes the canvas and
    /// instance subscriptions.
    /// </summary>
    private void RcpLayoutControl_HandleCreated(object sender, EventArgs e)
    {
      _scroll.Dock = DockStyle.Right;
      _scroll.Width = 12;
      _scroll.Padding = new Padding(0, 1, 1, 1);
      _scroll.ForeColor = SystemColors.ControlDark;
      _scroll.ScreenHeight = this.Height;
      this.Controls.Add(_scroll);
      _scroll.ScrollRatioChanged += Scroll_RatioChanged;
      // CanvasCreated and CanvasDestroyed move the CanvasPaintBegin subscription to whichever
      // canvas exists. A canvas that is already active is hooked straight away.
      Instances.CanvasCreated += CanvasCreated;
      Instances.CanvasDestroyed += CanvasDestroyed;
      if (Instances.ActiveCanvas != null) { Instances.ActiveCanvas.CanvasPaintBegin += CanvasPaintBegin; }
    }
    private void RcpLayoutControl_HandleDestroyed(object sender, EventArgs e)
    {
      Instances.CanvasCreated -= CanvasCreated;
      Instances.CanvasDestroyed -= CanvasDestroyed;
      if (Instances.ActiveCanvas != null) { Instances.ActiveCanvas.CanvasPaintBegin -= CanvasPaintBegin; }
    }
    private void CanvasCreated(GH_Canvas canvas)
    {
      canvas.CanvasPaintBegin += CanvasPaintBegin;
    }
    private void CanvasDestroyed(GH_Canvas canvas)
    {
      canvas.CanvasPaintBegin -= CanvasPaintBegin;
    }
    private void CanvasPaintBegin(GH_Canvas sender)
    {
      // Refresh repaints synchronously, so the panel redraws every time the canvas begins
      // painting.
      this.Refresh();
    }
    #endregion

    #region drag and drop
    /// <summary>
    /// The CanDrag states are set on mouse-down and become Dragging on the first move in edit mode.
    /// A press without movement never reaches Dragging, so MouseUp ignores it.
    /// </summary>
    private enum DragMode
    {
      None,
      ItemCanDrag,
      ItemDragging,
      GroupCanDrag = 10,
      GroupDragging,
    }
    private DragMode _dragMode = DragMode.None;
    /// <summary>
    /// The dragged group or item. Layout and painting recognise it by reference.
    /// </summary>
    private IRcpItem _dragItem = null;
    /// <summary>
    /// Cursor position minus the item's top-left corner at the press. This keeps the point that was
    /// grabbed under the mouse while dragging.
    /// </summary>
    private Size _dragOffset = new Size(0, 0);
    /// <summary>
    /// Target group and item index for dropping an item. It is recomputed on every move and is null
    /// when no group offers a position.
    /// </summary>
    private RcpIndex _dragInsert = null;
    /// <summary>
    /// An item that answered Capture. It receives every later mouse event until it answers Release.
    /// </summary>
    private IRcpItem _activeItem = null;
    /// <summary>
    /// True only while a group or item is being dragged and its bounds lie entirely outside a band
    /// of client width running from Y=-100 to TargetHeight+100, in content coordinates. Example:
    /// TargetHeight 400 gives a band from -100 to 500, so an item at Y 520..540, or one dragged
    /// sideways out of the panel, implies deletion.
    /// </summary>
    private bool IsDeleteImplied()
    {
      var rec = this.ClientRectangle;
      rec.Y = -100;
      rec.Height = _scroll.TargetHeight + 200;

      if (_dragMode == RcpLayoutControl.DragMode.GroupDragging && _dragItem != null)
      {
        var itemBounds = _dragItem.Bounds;
        return !rec.IntersectsWith(itemBounds);
      }
      else if (_dragMode == RcpLayoutControl.DragMode.ItemDragging && _dragItem != null)
      {
        var itemBounds = _dragItem.Bounds;
        return !rec.IntersectsWith(itemBounds);
      }
      return false;
    }

    #endregion

    private void RcpGroupListControl_SizeChanged(object sender, EventArgs e)
    {
      // A resize restacks the groups at the new width.
      LayoutGroups();
    }

    public RcpLayoutControl()
    {
      // The constructor wires up every mouse, size and handle event that this control handles.
      this.MouseDoubleClick += RcpGroupListControl_MouseDoubleClick;
      this.MouseClick += RcpGroupListControl_MouseClick;
      this.MouseUp += RcpGroupListControl_MouseUp;
      this.MouseMove += RcpGroupListControl_MouseMove;
      this.MouseDown += RcpGroupListControl_MouseDown;
      this.SizeChanged += RcpGroupListControl_SizeChanged;
      this.HandleDestroyed += RcpLayoutControl_HandleDestroyed;
      this.HandleCreated += RcpLayoutControl_HandleCreated;
    }
    /// <summary>
    /// Resets every part of the drag state and strips placeholders from all groups. It runs at the
    /// start of each press, so an unfinished drag never carries over.
    /// </summary>
    private void WipeAllDragData()
    {
      _dragMode = DragMode.None;
      _dragItem = null;
      _dragOffset = new Size(0, 0);
      _dragInsert = null;
      _dragHint = Rectangle.Empty;
      RemoveAllPlaceHolders();
    }
    private void RcpGroupListControl_MouseDown(object sender, MouseEventArgs e)
    {
      // Converts to content coordinates. Painting translates by the same offset, so both agree.
      // Example: with an offset of -50, screen Y 10 becomes content Y 60, which is drawn back at
      // 10.
      e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - _scroll.ImpliedVerticalOffset, e.Delta);

      WipeAllDragData();
      if (EditMode)
      {
        if (e.Button == MouseButtons.Left)
        {
          // A hit on a group title takes priority over items in edit mode.
          if (TryBeginGroupDrag(e.Location)) { return; }
          if (TryBeginItemDrag(e.Location)) { return; }
        }
      }
      else if (_activeItem != null)
      {
        // In normal mode the captured item gets the press exclusively.
        if (_activeItem.MouseDown(e) == GH_ObjectResponse.Release) 
        { 
          _activeItem = null; 
        }
      }
      else if (this.RcpLayout != null)
      {
        // Each item of every group containing the point is offered the press in order. The first
        // Capture, Release or Handled ends the search, and any other response lets the next item
        // try.
        foreach (RcpGroup grp in this.RcpLayout)
        {
          if (grp.Bounds.Contains(e.Location))
          {
            foreach (IRcpItem item in grp.Items)
            {
              GH_ObjectResponse response = item.MouseDown(e);
              switch (response)
              {
                case GH_ObjectResponse.Capture:
                  _activeItem = item;
                  return;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                  return;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// The first group whose title contains the point becomes a drag candidate, with the grip
    /// offset recorded.
    /// </summary>
    private bool TryBeginGroupDrag(Point pt)
    {
      if (this.RcpLayout == null) { return false; }
      for (int i = 0; i <= (_layout.Count - 1); i++)
      {
        if (_layout[i].TitleRectangle.Contains(pt))
        {
          _dragMode = RcpLayoutControl.DragMode.GroupCanDrag;
          _dragItem = _layout[i];
          _dragOffset = new Size((pt.X - _dragItem.Bounds.X), (pt.Y - _dragItem.Bounds.Y));
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// A group that contains the point but has no item at it is skipped, so later groups are still
    /// checked.
    /// </summary>
    private bool TryBeginItemDrag(Point pt)
    {
      if (this.RcpLayout == null) { return false; }
      for (int i = 0; i <= (_layout.Count - 1); i++)
      {
        if (_layout[i].Bounds.Contains(pt))
        {
          var itm = _layout[i].ItemAt(pt);
          if (itm != null)
          {
            _dragMode = RcpLayoutControl.DragMode.ItemCanDrag;
            _dragItem = itm;
            _dragOffset = new Size((pt.X - _dragItem.Bounds.X), (pt.Y - _dragItem.Bounds.Y));
            return true;
          }
        }
      }
      return false;
    }
    private void RcpGroupListControl_MouseMove(object sender, MouseEventArgs e)
    {
      e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - _scroll.ImpliedVerticalOffset, e.Delta);

      if (EditMode)
      {
        if (_dragMode == RcpLayoutControl.DragMode.GroupCanDrag)
        {
          // The first move after pressing a title turns the candidate into a real group drag.
          _dragMode = RcpLayoutControl.DragMode.GroupDragging;
        }
        if (_dragMode == RcpLayoutControl.DragMode.GroupDragging)
        {
          var rec = _dragItem.Bounds;
          rec.X = e.X - _dragOffset.Width;
          rec.Y = e.Y - _dragOffset.Height;
          _dragItem.Bounds = rec;
          // Restacks the other groups around the dragged group's new centre and places the hint
          // slot where it would land.
          LayoutGroups();
          _dragItem.Bounds = rec;
          ((RcpGroup)_dragItem).LayoutItems();
          this.Invalidate();
        }
        else if (_dragMode == RcpLayoutControl.DragMode.ItemCanDrag)
        {
          // On the first move every group's ReplaceItem is called with the dragged item. Any
          // RcpPlaceHolder left in a group is cleared later by RemoveAllPlaceHolders.
          foreach (RcpGroup grp in _layout)
          {
            grp.ReplaceItem(_dragItem);
          }
          _dragMode = RcpLayoutControl.DragMode.ItemDragging;
          this.Invalidate();
        }
        // This is not an else branch, so the same move that starts an item drag also positions the
        // item.
        if (_dragMode == RcpLayoutControl.DragMode.ItemDragging)
        {
          var rec = _dragItem.Bounds;
          rec.X = e.X - _dragOffset.Width;
          rec.Y = e.Y - _dragOffset.Height;
          _dragItem.Bounds = rec;
          _dragInsert = this.FindDragInsertIndex(e.Location);
          this.Invalidate();
        }
      }
      else if (_activeItem != null)
      {
        if (_activeItem.MouseMove(e) == GH_ObjectResponse.Release) { _activeItem = null; }
      }
      else if (this.RcpLayout != null)
      {
        foreach (RcpGroup grp in this.RcpLayout)
        {
          if (grp.Bounds.Contains(e.Location))
          {
            foreach (IRcpItem item in grp.Items)
            {
              GH_ObjectResponse response = item.MouseMove(e);
              switch (response)
              {
                case GH_ObjectResponse.Capture:
                  _activeItem = item;
                  return;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                  return;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Asks every group for an implied insertion index and distance, and keeps the smallest
    /// distance. The strict comparison means a tie keeps the earlier group. Example: group 0
    /// reports distance 12 at index 2 and group 1 reports 5 at index 0, giving RcpIndex(1, 0).
    /// </summary>
    private RcpIndex FindDragInsertIndex(Point pt)
    {
      if (this.RcpLayout == null) { return null; }
      int bestRecIndex = -1;
      int bestItemIndex = -1;
      double bestDist = Double.MaxValue;
      for (int i = 0; i <= (_layout.Count - 1); i++)
      {
        double dist = 0;
        int index = -1;
        if (_layout[i].ImpliedInsertionIndex(pt, ref dist, ref index))
        {
          if (dist < bestDist)
          {
            bestDist = dist;
            bestRecIndex = i;
            bestItemIndex = index;
          }
        }
      }
      if (bestRecIndex < 0) { return null; }
      if (bestItemIndex < 0) { return null; }
      return new RcpIndex(bestRecIndex, bestItemIndex);
    }
    private void RcpGroupListControl_MouseUp(object sender, MouseEventArgs e)
    {
      e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - _scroll.ImpliedVerticalOffset, e.Delta);

      if (EditMode)
      {
        switch (_dragMode)
        {
          case RcpLayoutControl.DragMode.GroupDragging:
            // Releasing a group outside the band removes it from the layout.
            if (IsDeleteImplied()) { _layout.Remove((RcpGroup)_dragItem); }
            WipeAllDragData();
            LayoutGroups();
            Invalidate();
            break;
          case RcpLayoutControl.DragMode.ItemDragging:
            if (IsDeleteImplied())
            {
              // A deleted item is not reinserted. Clearing the placeholders leaves it out of the
              // layout.
              RemoveAllPlaceHolders();
            }
            else
            {
              InsertDragItem();
            }
            WipeAllDragData();
            LayoutGroups();
            Invalidate();
            break;
        }
        // Runs whatever the drag mode was, so a press that never moved just clears its candidate
        // state.
        WipeAllDragData();
      }
      else if (_activeItem != null)
      {
        if (_activeItem.MouseUp(e) == GH_ObjectResponse.Release)
        {
          _activeItem = null;
        }
      }
      else if (this.RcpLayout != null)
      {
        foreach (RcpGroup grp in this.RcpLayout)
        {
          if (grp.Bounds.Contains(e.Location))
          {
            foreach (IRcpItem item in grp.Items)
            {
              GH_ObjectResponse response = item.MouseUp(e);
              switch (response)
              {
                case GH_ObjectResponse.Capture:
                  _activeItem = item;
                  return;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                  return;
              }
            }
          }
        }
      }
    }
    private void RcpGroupListControl_MouseClick(object sender, MouseEventArgs e)
    {
      e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - _scroll.ImpliedVerticalOffset, e.Delta);

      if (this.RcpLayout != null)
      {
        if (e.Button == MouseButtons.Left)
        {
          foreach (RcpGroup grp in this.RcpLayout)
          {
            // The icon toggle works in both modes and resets any drag before restacking.
            if (grp.IconRectangle.Contains(e.Location))
            {
              WipeAllDragData();
              grp.Toggle();
              LayoutGroups();
              return;
            }
          }
        }
        // In edit mode a right click builds a menu for a group title (name and colour) or for a
        // label under the cursor (its text).
        if (EditMode && e.Button == MouseButtons.Right)
        {
          // no need to remove menu, because we don't need to 
          // track any of it's changes, therefore we don't preserve it.
          _menuTarget = null;
          ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
          foreach (RcpGroup grp in this.RcpLayout)
          {
            if (grp.TitleRectangle.Contains(e.Location))
            {
              _menuTarget = grp;
              var nameBox = GH_DocumentObject.Menu_AppendTextItem(menu, grp.Name, GroupNameKeyDown, GroupNameTextChanged, false);
              var colorPicker = GH_DocumentObject.Menu_AppendColourPicker(menu, grp.Colour, GroupColourChanged);
              break;
            }
            else if (grp.ContentRectangle.Contains(e.Location))
            {
              foreach (IRcpItem item in grp.Items)
              {
                if (item.Bounds.Contains(e.Location))
                {
                  RcpLabelItem label = item as RcpLabelItem;
                  if (label != null)
                  {
                    _menuTarget = label;
                    var textBox = GH_DocumentObject.Menu_AppendTextItem(menu, label.Text, LabelTextKeyDown, LabelTextChanged, false);
                    break;
                  }
                }
              }
            }
          }
          // The menu only appears if something was added to it.
          if (menu.Items.Count > 0) { menu.Show(Cursor.Position); }
          return;
        }
      }
      // Edit mode never forwards clicks to items.
      if (EditMode) { return; }

      if (_activeItem != null)
      {
        if (_activeItem.MouseClick(e) == GH_ObjectResponse.Release) { _activeItem = null; }
      }
      else if (this.RcpLayout != null)
      {
        foreach (RcpGroup grp in this.RcpLayout)
        {
          if (grp.Bounds.Contains(e.Location))
          {
            foreach (IRcpItem item in grp.Items)
            {
              GH_ObjectResponse response = item.MouseClick(e);
              switch (response)
              {
                case GH_ObjectResponse.Capture:
                  _activeItem = item;
                  return;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                  return;
              }
            }
          }
        }
      }
    }
    #region group rename and recolour
    /// <summary>
    /// Typing already renames the group through GroupNameTextChanged, so Return only closes the
    /// menu. Escape restores the text the box opened with.
    /// </summary>
    private void GroupNameKeyDown(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
    {
      RcpGroup grp = _menuTarget as RcpGroup;
      if (grp == null) { return; }
      if (e.KeyCode == Keys.Return)
      {
        sender.CloseEntireMenuStructure();
        Invalidate();
      }
      else if (e.KeyCode == Keys.Escape)
      {
        grp.Name = sender.OriginalText;
        sender.CloseEntireMenuStructure();
        Invalidate();
      }
    }
    private void GroupNameTextChanged(Grasshopper.GUI.GH_MenuTextBox sender, string text)
    {
      RcpGroup grp = _menuTarget as RcpGroup;
      if (grp == null) { return; }
      // The name updates live on every keystroke.
      grp.Name = text;
      Invalidate();
    }
    private void GroupColourChanged(Grasshopper.GUI.GH_ColourPicker sender, Grasshopper.GUI.Base.GH_ColourPickerEventArgs e)
    {
      RcpGroup grp = _menuTarget as RcpGroup;
      if (grp == null) { return; }
      grp.Colour = e.Colour;
      Invalidate();
    }
    #endregion
    #region label rename
    private void LabelTextKeyDown(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
    {
      RcpLabelItem lbl = _menuTarget as RcpLabelItem;
      if (lbl == null) { return; }
      if (e.KeyCode == Keys.Return)
      {
        sender.CloseEntireMenuStructure();
        Invalidate();
      }
      else if (e.KeyCode == Keys.Escape)
      {
        lbl.Text = sender.OriginalText;
        sender.CloseEntireMenuStructure();
        // Raising LayoutChanged makes this control restack and repaint through its LayoutChanged
        // handler.
        this.RcpLayout.OnLayoutChanged();
      }
    }
    private void LabelTextChanged(Grasshopper.GUI.GH_MenuTextBox sender, string text)
    {
      RcpLabelItem lbl = _menuTarget as RcpLabelItem;
      if (lbl == null) { return; }
      lbl.Text = sender.Text;
      this.RcpLayout.OnLayoutChanged();
    }
    #endregion
    private void RcpGroupListControl_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Ctrl plus a left double-click toggles edit mode. The comparison requires Control alone,
      // without Shift or Alt.
      if (e.Button == MouseButtons.Left && ModifierKeys == Keys.Control)
      {
        EditMode = !EditMode;
        Invalidate();
        return;
      }

      e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - _scroll.ImpliedVerticalOffset, e.Delta);

      if (this.RcpLayout != null)
      {
        foreach (RcpGroup grp in this.RcpLayout)
        {
          // A double-click on a group name collapses or expands the group in either mode.
          if (grp.NameRectangle.Contains(e.Location))
          {
            WipeAllDragData();
            grp.Toggle();
            LayoutGroups();
            return;
          }
        }
      }

      if (EditMode) { return; }

      if (_activeItem != null)
      {
        if (_activeItem.MouseDoubleClick(e) == GH_ObjectResponse.Release) { _activeItem = null; }
      }
      else if (this.RcpLayout != null)
      {
        foreach (RcpGroup grp in this.RcpLayout)
        {
          if (grp.Bounds.Contains(e.Location))
          {
            foreach (IRcpItem item in grp.Items)
            {
              GH_ObjectResponse response = item.MouseDoubleClick(e);
              switch (response)
              {
                case GH_ObjectResponse.Capture:
                  _activeItem = item;
                  return;
                case GH_ObjectResponse.Release:
                case GH_ObjectResponse.Handled:
                  return;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Compares item counts before and after, so OnLayoutChanged, and through it a restack, fires
    /// only when a placeholder was actually removed.
    /// </summary>
    private void RemoveAllPlaceHolders()
    {
      if (_layout == null) { return; }
      bool changed = false;
      for (int i = 0; i <= (_layout.Count - 1); i++)
      {
        int before = _layout[i].ItemCount;
        _layout[i].RemovePlaceHolders();
        int after = _layout[i].ItemCount;
        if (before != after) { changed = true; }
      }
      if (changed) { _layout.OnLayoutChanged(); }
    }

    /************
     * PAINTING *
     ************/
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
    }
    /// <summary>
    /// All drawing happens here. Messages appear in place of content when there is no layout or it
    /// is empty.
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
      e.Graphics.Clear(this.BackColor);

      if (_layout == null)
      {
        SolidBrush brush = new SolidBrush(GH_GraphicsUtil.OffsetColour(this.BackColor, -100));
        e.Graphics.DrawString("No document loaded", this.Font, brush, this.ClientRectangle, GH_TextRenderingConstants.CenterCenter);
        brush.Dispose();
        return;
      }
      if (_layout.Count == 0)
      {
        SolidBrush brush = new SolidBrush(GH_GraphicsUtil.OffsetColour(this.BackColor, -100));
        e.Graphics.DrawString("No RCP layout", this.Font, brush, this.ClientRectangle, GH_TextRenderingConstants.CenterCenter);
        brush.Dispose();
        return;
      }
      // Shifts drawing by the scroll offset, the inverse of the mouse correction.
      var mat = e.Graphics.Transform;
      mat.Translate(0f, _scroll.ImpliedVerticalOffset);
      e.Graphics.Transform = mat;


      // Content height for the scrollbar: each group's height plus GroupPadding. Example: groups
      // 100, 40 and 60 tall give 212.
      int total = 0;
      if (_layout.Count > 0)
      {
        for (int i = 0; i <= _layout.Count - 1; i++)
        {
          total += _layout[i].Bounds.Height;
          total += GroupPadding;
        }
        for (int i = 0; i <= (_layout.Count - 1); i++)
        {
          // The dragged group is skipped in this pass and drawn last, with a shadow, so it sits
          // above everything else.
          if (!object.ReferenceEquals(_dragItem, _layout[i])) { _layout[i].Render(e.Graphics); }
        }
        // The item drop hint is hidden while releasing would delete the item.
        if (_dragMode == DragMode.ItemDragging && _dragInsert != null && !IsDeleteImplied())
        {
          DrawHint(e.Graphics, ItemInsertHint());
        }
        if (!_dragHint.IsEmpty)
        {
          DrawHint(e.Graphics, _dragHint);
        }
        for (int i = 0; i <= (_layout.Count - 1); i++)
        {
          if (object.ReferenceEquals(_dragItem, _layout[i]))
          {
            DrawShadow(e.Graphics, _dragItem.Bounds, 3);
            _layout[i].Render(e.Graphics);
            break;
          }
        }
        if (_dragMode == DragMode.ItemDragging && _dragItem != null)
        {
          // A dragged item is drawn on white with a shadow and a black outline so it stands out
          // from the groups beneath it.
          DrawShadow(e.Graphics, _dragItem.Bounds, 0);
          e.Graphics.FillRectangle(Brushes.White, _dragItem.Bounds);
          _dragItem.Render(e.Graphics);
          e.Graphics.DrawRectangle(Pens.Black, _dragItem.Bounds);
        }
      }

      // The transform is reset before GroupBounds is read for the scrollbar.
      e.Graphics.ResetTransform();

      _scroll.ScreenHeight = this.GroupBounds.Height;
      _scroll.TargetHeight = total;

    }
    /// <summary>
    /// Tiles the banded bitmap over the rectangle. Translating the brush anchors the pattern at the
    /// rectangle's corner, so it does not slide as the hint moves.
    /// </summary>
    private void DrawHint(Graphics graphics, Rectangle rec)
    {
      if (rec.IsEmpty) { return; }

      var bmp = Grasshopper.Resources.Res_CanvasToolbar.BlackYellowBands_16x16;
      var brush = new TextureBrush(bmp, System.Drawing.Drawing2D.WrapMode.Tile);
      brush.TranslateTransform(rec.X, rec.Y);
      graphics.FillRectangle(brush, rec);
      graphics.DrawRectangle(Pens.Black, rec);
      brush.Dispose();
      bmp.Dispose();
    }
    /// <summary>
    /// Offsets the shape by 1,1 and strokes it eight times with widths 1 to 8 at alpha 15. The
    /// overlapping strokes make the shadow darkest along the outline and fade outward.
    /// </summary>
    private void DrawShadow(Graphics graphics, Rectangle rec, int radius)
    {
      rec.Offset(1, 1);
      var path = Grasshopper.GUI.Canvas.GH_CapsuleRenderEngine.CreateRoundedRectangle(rec, radius);
      for (int i = 1; i <= 8; i++)
      {
        var pen = new Pen(Color.FromArgb(15, Color.Black), i);
        pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
        graphics.DrawPath(pen, path);
        pen.Dispose();
      }
      path.Dispose();
    }
    /// <summary>
    /// Validates the target index, then picks the hint rectangle. An empty group gives its whole
    /// content area and a placeholder gives its own bounds. Index 0 gives a 3 px strip above the
    /// first item, and index == count gives one below the last item. Anything else gives the gap
    /// between neighbouring items. Example: a previous item ending at 120 and a next one starting
    /// at 126 give Y=120, height 6.
    /// </summary>
    private Rectangle ItemInsertHint()
    {
      if (_dragMode == RcpLayoutControl.DragMode.ItemDragging)
      {
        if (_layout == null) { return Rectangle.Empty; }
        if (_dragInsert == null) { return Rectangle.Empty; }
        if (_dragInsert.Group < 0) { return Rectangle.Empty; }
        if (_dragInsert.Group >= _layout.Count) { return Rectangle.Empty; }
        RcpGroup grp = _layout[_dragInsert.Group];
        if (grp == null) { return Rectangle.Empty; }
        if (_dragInsert.Item < 0) { return Rectangle.Empty; }
        if (_dragInsert.Item > grp.ItemCount) { return Rectangle.Empty; }
        if (grp.ItemCount == 0)
        {
          return grp.ContentRectangle;
        }
        else
        {
          // Math.Min clamps index == count to the last item, which the bottom-strip case then
          // uses.
          var itm = grp.Items.ElementAt(Math.Min(_dragInsert.Item, grp.ItemCount - 1));
          var r = itm.Bounds;
          if(itm is RcpPlaceHolder) { return r; }
          if (_dragInsert.Item == 0)
          {
            r.Height = 3;
            r.Y = r.Y - 3;
            return r;
          }
          else if (_dragInsert.Item == grp.ItemCount)
          {
            r.Y = r.Bottom;
            r.Height = 3;
            return r;
          }
          else
          {
            var itm2 = grp.Items.ElementAt(_dragInsert.Item - 1);
            var r2  
              = itm2.Bounds;
            if (itm2 is RcpPlaceHolder) { return r2; }

            r.Height = r.Y - r2.Bottom;
            r.Y = r2.Bottom;
            return r;
          }
        }
      }
      return Rectangle.Empty;
    }
    /// <summary>
    /// Uses the same index checks as ItemInsertHint. An empty group gets the item appended;
    /// otherwise it is inserted at the index. In the empty-group case, the WipeAllDragData call in
    /// MouseUp removes the leftover placeholders.
    /// </summary>
    private bool InsertDragItem()
    {
      if (_layout == null) { return false; }
      if (_dragInsert == null) { return false; }

      if (_dragInsert == null) { return false; }
      if (_dragInsert.Group < 0) { return false; }
      if (_dragInsert.Group >= _layout.Count) { return false; }
      RcpGroup grp = _layout[_dragInsert.Group];
      if (grp == null) { return false; }
      if (_dragInsert.Item < 0) { return false; }
      if (_dragInsert.Item > grp.ItemCount) { return false; }

      if (grp.ItemCount == 0)
      {
        grp.AddItem(_dragItem);
        return true;
      }
      else
      {
        grp.AddItem(_dragItem, _dragInsert.Item);
        RemoveAllPlaceHolders();
        return true;
      }
    }
  }
}
