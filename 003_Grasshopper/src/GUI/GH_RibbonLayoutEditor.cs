/*
 * Provides an interactive editor panel for a GH_Layout ribbon: a strip of tab headers across the
 * top, and below it the panels of the selected tab, each split into seven exposure segments that
 * hold item icons. Every background paint rebuilds the TabUI and PanelUI hit-test geometry from
 * the model and draws it. The mouse, tooltip and drag-and-drop handlers then read that geometry to
 * find what lies under the cursor. Edits change the shared m_layout in place, after RecordUndo
 * snapshots kept on two lists. A drag inside the editor removes the source element first, carries
 * it as serialized text through Windows Forms drag-and-drop, and the drop handlers reinsert it at
 * the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Ribbon;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// The selected tab is tracked by the Selected flag on the model's tabs rather than by a field
  /// here, so VisibleTab always reads it back from m_layout.
  /// </summary>
  public class GH_RibbonLayoutEditor : GH_DoubleBufferedPanel
  {
    /// <summary>
    /// The model being edited; may be null, in which case most edit and layout methods return
    /// early.
    /// </summary>
    private GH_Layout m_layout;

    #region string consts
    /// <summary>
    /// Root chunk names for drag-and-drop XML; serializing and deserializing must use the same name
    /// for each element kind.
    /// </summary>
    private const string DragDropTabNode = "RibbonLayoutTab";
    private const string DragDropPanelNode = "RibbonLayoutPanel";
    private const string DragDropItemsNode = "RibbonLayoutItems";
    #endregion

    #region undo/redo
    /// <summary>
    /// Both lists are used as stacks whose top is the last element; RecordUndo clears m_redo, so a
    /// new edit discards anything that was undone.
    /// </summary>
    private List<GH_Layout> m_undo = new List<GH_Layout>(); // Undo stack
    private List<GH_Layout> m_redo = new List<GH_Layout>(); // Redo stack
    #endregion

    #region constructors
    public GH_RibbonLayoutEditor()
    {
      MouseDoubleClick += GH_RibbonLayoutEditor_MouseDoubleClick;
      MouseClick += GH_RibbonLayoutEditor_MouseClick;
      MouseUp += GH_RibbonLayoutEditor_MouseUp;
      MouseMove += GH_RibbonLayoutEditor_MouseMove;
      MouseDown += GH_RibbonLayoutEditor_MouseDown;
      MouseLeave += GH_RibbonLayoutEditor_MouseLeave;
      DragDrop += GH_RibbonLayoutEditor_DragDrop;
      DragOver += GH_RibbonLayoutEditor_DragOver;
      DragLeave += GH_RibbonLayoutEditor_DragLeave;
      DragEnter += GH_RibbonLayoutEditor_DragEnter;

      // Makes the panel focusable, which MouseDown relies on when it calls Select(), so that an
      // open rename text box loses focus and commits.
      this.SetStyle(ControlStyles.Selectable, true);

      // This is the Windows Forms timer, so Tick runs on the UI thread; mouse moves restart it,
      // and it fires after 250 ms of hovering to show a tooltip.
      m_tooltipTimer = new Timer();
      m_tooltipTimer.Enabled = false;
      m_tooltipTimer.Interval = 250;
      m_tooltipTimer.Tick += TooltipTimer_Tick;
    }

    #endregion

    /// <summary>
    /// Assigning a layout normalizes tab selection so that exactly one tab is selected whenever any
    /// exist. It then discards undo and redo history, since the stored snapshots belong to the
    /// previous layout.
    /// </summary>
    public GH_Layout RibbonLayout
    {
      get { return m_layout; }
      set
      {
        m_layout = value;
        if (m_layout != null && m_layout.TabCount > 0)
        {
          // Counts selected tabs during the walk; the first selected tab keeps its flag and every
          // later one is cleared. For flags false, true, true the second tab stays selected and
          // the third is cleared.
          int tabs_selected = 0;
          foreach (var tab in m_layout.Tabs)
          {
            if (tab.Selected)
            {
              tabs_selected++;
            }
            if (tabs_selected > 1)
            {
              tab.Selected = false;
            }
          }
          // No tab was selected, so the first one becomes the visible tab.
          if (tabs_selected == 0 && m_layout.TabCount > 0)
          {
            m_layout.Tabs[0].Selected = true;
          }
        }
        ClearUndo();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Removes a tab; if the visible tab is no longer present, picks a neighbour: the tab now at
    /// the removed index, or the one before it when the last tab was removed. With three tabs and
    /// the third deleted, index 2 falls back to 1; deleting the only tab leaves no visible tab.
    /// Does nothing if the tab is not in the layout.
    /// </summary>
    private void DeleteTab(GH_LayoutTab tab)
    {
      if (m_layout == null)
        return;

      int index = m_layout.Tabs.IndexOf(tab);
      if (index < 0)
        return;

      m_layout.Tabs.RemoveAt(index);

      if (!m_layout.Tabs.Contains(VisibleTab))
      {
        if (index >= m_layout.Tabs.Count)
          index--;

        if (index >= 0)
        {
          VisibleTab = m_layout.Tabs[index];
        }
        else
        {
          VisibleTab = null;
        }
      }

      this.Invalidate();
    }
    /// <summary>
    /// Finds the panel by reference in any tab and removes it; returning right after Remove stops
    /// the foreach from continuing over a modified collection.
    /// </summary>
    private void DeletePanel(GH_LayoutPanel panel)
    {
      if (m_layout == null)
        return;

      foreach (var tab in m_layout.Tabs)
      {
        foreach (var pane in tab.Panels)
        {
          if (object.ReferenceEquals(pane, panel))
          {
            tab.Panels.Remove(pane);
            this.Invalidate();
            return;
          }
        }
      }
    }
    /// <summary>
    /// Removes every listed item from every panel of every tab, scanning each item list backwards
    /// so that RemoveAt does not shift entries not yet visited.
    /// </summary>
    private void DeleteItems(IEnumerable<GH_LayoutItem> items)
    {
      if (m_layout == null)
        return;

      foreach (var tab in m_layout.Tabs)
      {
        foreach (var pane in tab.Panels)
        {
          for (int i = pane.Items.Count - 1; i >= 0; i--)
          {
            if (items.Contains(pane.Items[i]))
              pane.Items.RemoveAt(i);
          }
        }
      }
      this.Invalidate();
    }

    #region properties
    /// <summary>
    /// The visible tab is the first tab whose Selected flag is set. Setting it clears the flag on
    /// all tabs and then sets it on the value, so null deselects everything; it also repaints.
    /// </summary>
    private GH_LayoutTab VisibleTab
    {
      get
      {
        if (m_layout == null)
          return null;

        foreach (var tab in m_layout.Tabs)
        {
          if (tab.Selected)
            return tab;
        }
        return null;
      }
      set
      {
        if (m_layout != null)
        {
          foreach (var tab in m_layout.Tabs)
          {
            tab.Selected = false;
          }
        }
        if (value != null)
          value.Selected = true;
        this.Invalidate();
      }
    }
    /// <summary>
    /// Builds a new list on each read, holding every selected item across all tabs and panels, not
    /// only the visible tab.
    /// </summary>
    private List<GH_LayoutItem> SelectedItems
    {
      get
      {
        var items = new List<GH_LayoutItem>();
        if (m_layout != null)
        {
          foreach (var tab in m_layout.Tabs)
          {
            foreach (var pane in tab.Panels)
            {
              foreach (var item in pane.Items)
              {
                if (item.Selected == true)
                  items.Add(item);
              }
            }
          }
        }
        return items;
      }
    }
    #endregion

    #region selection
    /// <summary>
    /// Clears item selection everywhere; tab selection is left alone.
    /// </summary>
    private void ClearSelection()
    {
      if (m_layout != null)
      {
        foreach (var tab in m_layout.Tabs)
        {
          foreach (var pane in tab.Panels)
          {
            foreach (var item in pane.Items)
            {
              item.Selected = false;
            }
          }
        }
        this.Invalidate();
      }
    }
    /// <summary>
    /// Applies click selection to one item according to the held modifiers: Shift+Ctrl toggles it,
    /// Shift adds it, Ctrl removes it. With no modifier, an unselected item replaces the whole
    /// selection, while an already selected item leaves the selection unchanged so that a following
    /// drag carries every selected item. Other combinations, such as Alt, fall through to that last
    /// case.
    /// </summary>
    private void Select(GH_LayoutItem item)
    {
      if (item == null)
        return;

      // Always invalidate!
      this.Invalidate();

      if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
      {
        item.Selected = !item.Selected;
        return;
      }
      if (Control.ModifierKeys == Keys.Shift)
      {
        item.Selected = true;
        return;
      }
      if (Control.ModifierKeys == Keys.Control)
      {
        item.Selected = false;
        return;
      }
      if (!item.Selected)
      {
        ClearSelection();
        item.Selected = true;
        return;
      }
    }
    #endregion

    #region undo/redo management
    /// <summary>
    /// Empties both stacks and raises UndoRedoChanged so listeners see the new counts.
    /// </summary>
    public void ClearUndo()
    {
      m_undo.Clear();
      m_redo.Clear();
      OnUndoRedoChanged();
    }
    /// <summary>
    /// Must be called before a change to the model: it pushes a GH_Layout constructed from the
    /// current layout and clears the redo stack.
    /// </summary>
    public void RecordUndo()
    {
      m_redo.Clear();
      m_undo.Add(new GH_Layout(m_layout));
      OnUndoRedoChanged();
    }
    /// <summary>
    /// Pushes a layout built from the current one onto the redo stack, then swaps in the top undo
    /// entry. The field is assigned directly rather than through RibbonLayout, so history is kept
    /// and tab selection is not renormalized. Does nothing when the stack is empty.
    /// </summary>
    public void Undo()
    {
      int index = m_undo.Count - 1;
      if (index < 0)
        return;

      m_redo.Add(new GH_Layout(m_layout));
      m_layout = m_undo[index];
      m_undo.RemoveAt(index);

      this.Invalidate();
      OnUndoRedoChanged();
    }
    /// <summary>
    /// Mirror of Undo with the two stacks exchanged.
    /// </summary>
    public void Redo()
    {
      int index = m_redo.Count - 1;
      if (index < 0)
        return;

      m_undo.Add(new GH_Layout(m_layout));
      m_layout = m_redo[index];
      m_redo.RemoveAt(index);

      this.Invalidate();
      OnUndoRedoChanged();
    }
    public int UndoCount
    {
      get { return m_undo.Count; }
    }
    public int RedoCount
    {
      get { return m_redo.Count; }
    }
    public delegate void UndoRedoChangedEventHandler(object sender, GH_RibbonLayoutEditorUndoRedoEventArgs e);
    public event UndoRedoChangedEventHandler UndoRedoChanged;
    /// <summary>
    /// Raises UndoRedoChanged with event args built from this editor after every change to either
    /// stack.
    /// </summary>
    private void OnUndoRedoChanged()
    {
      if (UndoRedoChanged != null)
      {
        UndoRedoChanged(this, new GH_RibbonLayoutEditorUndoRedoEventArgs(this));
      }
    }
    #endregion

    #region object drag&drop serialization
    /// <summary>
    /// Writes the tab into an XML chunk named by DragDropTabNode; DeserializeTab reverses it.
    /// </summary>
    internal static string SerializeTab(GH_LayoutTab tab)
    {
      var chunk = new GH_IO.Serialization.GH_LooseChunk(DragDropTabNode);
      tab.Write(chunk);
      return chunk.Serialize_Xml();
    }
    /// <summary>
    /// Returns null instead of throwing when the text is not a readable tab chunk, which lets
    /// DragDropData probe the same text as each kind in turn.
    /// </summary>
    internal static GH_LayoutTab DeserializeTab(string data)
    {
      try
      {
        var chunk = new GH_IO.Serialization.GH_LooseChunk(DragDropTabNode);
        chunk.Deserialize_Xml(data);
        GH_LayoutTab tab = new GH_LayoutTab();
        tab.Read(chunk);
        return tab;
      }
      catch (Exception)
      {
      }
      return null;
    }
    internal static string SerializePanel(GH_LayoutPanel panel)
    {
      var chunk = new GH_IO.Serialization.GH_LooseChunk(DragDropPanelNode);
      panel.Write(chunk);
      return chunk.Serialize_Xml();
    }
    /// <summary>
    /// Same pattern as DeserializeTab, for panels.
    /// </summary>
    internal static GH_LayoutPanel DeserializePanel(string data)
    {
      try
      {
        var chunk = new GH_IO.Serialization.GH_LooseChunk(DragDropPanelNode);
        chunk.Deserialize_Xml(data);
        GH_LayoutPanel pane = new GH_LayoutPanel();
        pane.Read(chunk);
        return pane;
      }
      catch (Exception)
      {
      }
      return null;
    }
    internal static string SerializeItems(IEnumerable<GH_LayoutItem> items)
    {
      throw new GhNotImplementedException();
    }
    /// <summary>
    /// Accepts two forms. A bare Guid string becomes one item with primary exposure; this is the
    /// form MouseMove sends for a single dragged item. Otherwise the text is read as an XML chunk
    /// whose numbered Item children are read until FindChunk returns null. Returns null when
    /// neither form parses.
    /// </summary>
    internal static List<GH_LayoutItem> DeserializeItems(string data)
    {
      try
      {
        return new List<GH_LayoutItem> { new GH_LayoutItem(new Guid(data), GH_Exposure.primary) };
      }
      catch (Exception)
      {
      }
      try
      {
        var doc = new GH_IO.Serialization.GH_LooseChunk(DragDropItemsNode);
        doc.Deserialize_Xml(data);

        var items = new List<GH_LayoutItem>();
        // Open-ended loop that ends at the first index with no Item chunk, so indices must run
        // contiguously from 0.
        for (int i = 0; ; i++)
        {
          var chunk = doc.FindChunk("Item", i);
          if (chunk == null)
            break;

          var item = new GH_LayoutItem();
          item.Read(chunk);
          items.Add(item);
        }
        return items;
      }
      catch (Exception)
      {
      }
      return null;
    }
    #endregion

    #region object drag&drop action
    /// <summary>
    /// Parsed payload of the drag currently over the control; cleared on leave and after a drop,
    /// and read by the painting code to draw insert carets and segment highlights.
    /// </summary>
    private DragDropData m_dragdata = new DragDropData();
    /// <summary>
    /// Parses the payload once on entry. Unrecognized data refuses the drop; otherwise Move is
    /// preferred whenever the source allows it.
    /// </summary>
    private void GH_RibbonLayoutEditor_DragEnter(object sender, DragEventArgs e)
    {
      m_dragdata.Recreate(e.Data);
      if (m_dragdata.DataType == RibbonElement.None)
      {
        e.Effect = DragDropEffects.None;
      }
      else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
      {
        e.Effect = DragDropEffects.Move;
      }
      else
      {
        e.Effect = e.AllowedEffect;
      }
    }
    /// <summary>
    /// Clearing the payload and repainting removes the insert caret and the segment highlight.
    /// </summary>
    private void GH_RibbonLayoutEditor_DragLeave(object sender, EventArgs e)
    {
      m_dragdata.Clear();
      this.Invalidate();
    }

    /// <summary>
    /// Makes whichever tab header lies under the cursor the visible tab, so a panel or items can be
    /// dragged onto another tab's content.
    /// </summary>
    private void TriggerDragOverTab(DragEventArgs e)
    {
       foreach (var tab in m_tabs)
       {
          if (tab.Bounds.Contains(this.PointToClient(Cursor.Position)))
          {
             VisibleTab = tab.Tab;
             break;
          }
       }
    }

   /// <summary>
   /// Panel and item drags switch tabs on hover, and every recognized drag repaints so the caret or
   /// highlighted segment follows the cursor. An unrecognized payload returns without repainting.
   /// </summary>
   private void GH_RibbonLayoutEditor_DragOver(object sender, DragEventArgs e)
   {
      switch(m_dragdata.DataType)
      {
        case RibbonElement.Items:
        case RibbonElement.Panel:
          TriggerDragOverTab(e);
          break;

        case RibbonElement.None:
          return;

        default:
            break;
      }

      Invalidate();
    }

    /// <summary>
    /// Handles tab and panel drops, inserting the dragged element at the slot that TabAt or PanelAt
    /// computes from the cursor. A drag started inside this editor has already recorded undo before
    /// removing its source, so undo is recorded here only for drags from outside. A tab drop also
    /// makes the inserted tab visible.
    /// </summary>
    private void TriggerDragDropped()
    {
      if (m_dragdata.DataType == RibbonElement.Tab)
      {
        int positionIndex = TabAt(this.PointToClient(Cursor.Position));
        if (positionIndex >= 0)
        {
          if (!LocalDragOperation)
            RecordUndo();
          RibbonLayout.Tabs.Insert(positionIndex, m_dragdata.TabData);
          VisibleTab = m_dragdata.TabData;
        }
        return;
      }

      if (m_dragdata.DataType == RibbonElement.Panel)
      {
        int positionIndex = PanelAt(this.PointToClient(Cursor.Position));
        if (positionIndex >= 0)
        {
          if (!LocalDragOperation)
            RecordUndo();
          // Panels always go into the visible tab, which DragOver may have switched while
          // hovering.
          VisibleTab.Panels.Insert(positionIndex, m_dragdata.PanelData);
        }
      }

    }

    /// <summary>
    /// Tabs and panels go through TriggerDragDropped. Items are added to whichever panel contains
    /// the cursor, each rebuilt from its Id with the exposure of the segment under the cursor, and
    /// the panel then sorts its items. A local item drag has already removed its source, so
    /// dropping outside every segment leaves those items removed.
    /// </summary>
    private void GH_RibbonLayoutEditor_DragDrop(object sender, DragEventArgs e)
    {
      TriggerDragDropped();

      if (m_dragdata.DataType == RibbonElement.Items)
      {
         foreach (var pane in m_panels)
         {
            if (!pane.Bounds.Contains(this.PointToClient(Cursor.Position)))
               continue;
         
            if (!LocalDragOperation)
               RecordUndo();

            // hidden means the point lies in the panel but in none of its seven segments, for
            // instance on the name bar.
            var exposure = pane.ExposureAt(this.PointToClient(Cursor.Position));

            if (exposure != GH_Exposure.hidden)
            {
              var items = new List<GH_LayoutItem>();
              foreach (var item in m_dragdata.ItemData)
              {
                items.Add(new GH_LayoutItem(item.Id, exposure));
              }
              pane.Panel.Items.AddRange(items);
              pane.Panel.Sort();
            }
         }
      }

      // Runs for every drop type, ending carets and highlights.
      m_dragdata.Clear();
      this.Invalidate();
    }
    #endregion

    #region mymouse events
    private void GH_RibbonLayoutEditor_MouseLeave(object sender, EventArgs e)
    {
      m_tooltipTimer.Stop();
    }
    /// <summary>
    /// Where the left button went down; MouseMove measures the drag threshold from this point and
    /// reuses it to find a dragged panel.
    /// </summary>
    private Point m_mouseDownPoint;
    /// <summary>
    /// Kind of element hit by the last press; reset as soon as a drag starts.
    /// </summary>
    private RibbonElement m_mouseDownObject;
    /// <summary>
    /// Focuses the control, then hit-tests in priority order against the geometry from the last
    /// paint: tab headers (which become visible), panel name bars, then item icons (selected
    /// through Select). A plain left click on empty space clears the item selection; with modifiers
    /// held, the selection is kept.
    /// </summary>
    private void GH_RibbonLayoutEditor_MouseDown(object sender, MouseEventArgs e)
    {
      Select();

      m_mouseDownPoint = e.Location;
      m_mouseDownObject = RibbonElement.None;

      if (e.Button == MouseButtons.Left)
      {
        foreach (var tab in m_tabs)
        {
          if (tab.Bounds.Contains(e.Location))
          {
            if (!object.ReferenceEquals(VisibleTab, tab.Tab))
              VisibleTab = tab.Tab;

            m_mouseDownObject = RibbonElement.Tab;
            return;
          }
        }
      }
      if (e.Button == MouseButtons.Left)
      {
        foreach (var panel in m_panels)
        {
          if (panel.NameBar.Contains(e.Location))
          {
            m_mouseDownObject = RibbonElement.Panel;
            return;
          }
        }
      }
      if (e.Button == MouseButtons.Left)
      {
        foreach (var panel in m_panels)
        {
          var item = panel.ItemAt(e.Location);
          if (item != null)
          {
            Select(item);
            m_mouseDownObject = RibbonElement.Items;
            return;
          }
        }
      }
      if (e.Button == MouseButtons.Left)
      {
        if (Control.ModifierKeys == Keys.None)
        {
          ClearSelection();
          return;
        }
      }
    }
    /// <summary>
    /// Backing field of LocalDragOperation.
    /// </summary>
    private bool m_mouseDragBegin;
    /// <summary>
    /// Does three jobs: restarts the hover tooltip timer, sets the hand cursor over the new-tab and
    /// new-panel buttons, and starts a drag once the left button has moved more than 10 pixels from
    /// the press.
    /// </summary>
    private void GH_RibbonLayoutEditor_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.None)
      {
        // Repeated move messages at an unchanged position must not restart the timer, or the hover
        // delay would keep being postponed.
        if (e.Location == m_tooltipPoint)
        {
          // Moved, but position stayed the same.
        }
        else
        {
          if (GH_Tooltip.IsOwner(this))
            GH_Tooltip.Clear();

          m_tooltipPoint = e.Location;
          m_tooltipTimer.Stop();
          m_tooltipTimer.Start();
        }
      }
      else
      {
        // While a button is held, no tooltip is shown and the timer stays stopped.
        if (GH_Tooltip.IsOwner(this))
          GH_Tooltip.Clear();

        m_tooltipPoint = e.Location;
        m_tooltipTimer.Stop();
      }

      if (e.Button == MouseButtons.None)
      {
        if (m_newtab.Contains(e.Location))
        {
          this.Cursor = Cursors.Hand;
          return;
        }
        if (m_newpanel.Contains(e.Location))
        {
          this.Cursor = Cursors.Hand;
          return;
        }

        this.Cursor = Cursors.Default;
      }

      if (e.Button == MouseButtons.Left)
      {
        // Each case resets m_mouseDownObject first, so one press starts at most one drag.
        if (GH_GraphicsUtil.Distance(m_mouseDownPoint, e.Location) > 10)
        {
          switch (m_mouseDownObject)
          {
            // A local drag records undo, takes the element out of the model, then runs the modal
            // DoDragDrop loop. LocalDragOperation stays true during that loop, which is when this
            // control's own drop handlers run, so they skip a second undo record.
            case RibbonElement.Tab:
              m_mouseDownObject = RibbonElement.None;
              if (VisibleTab != null)
              {
                RecordUndo();
                string tab_text = SerializeTab(VisibleTab);
                DeleteTab(VisibleTab);
                LocalDragOperation = true;
                this.DoDragDrop(tab_text, DragDropEffects.Move | DragDropEffects.Copy);
                LocalDragOperation = false;
              }
              return;

            case RibbonElement.Panel:
              m_mouseDownObject = RibbonElement.None;
              GH_LayoutPanel lp = null;
              // The panel is found from the press point rather than the current point, because the
              // cursor has already moved more than 10 pixels away.
              foreach (var tabui in m_panels)
              {
                if (tabui.NameBar.Contains(m_mouseDownPoint))
                {
                  lp = tabui.Panel;
                  break;
                }
              }
              if (lp != null)
              {
                RecordUndo();
                string pane_text = SerializePanel(lp);
                DeletePanel(lp);
                LocalDragOperation = true;
                this.DoDragDrop(pane_text, DragDropEffects.Move | DragDropEffects.Copy);
                LocalDragOperation = false;
              }
              return;

            case RibbonElement.Items:
              m_mouseDownObject = RibbonElement.None;
              // A single item travels as its Guid string, which DeserializeItems parses first;
              // several items go through SerializeItems.
              List<GH_LayoutItem> items = SelectedItems;

              if (items.Count == 1)
              {
                RecordUndo();
                string id = items[0].Id.ToString();
                DeleteItems(items);
                LocalDragOperation = true;
                this.DoDragDrop(id, DragDropEffects.All);
                LocalDragOperation = false;
              }
              if (items.Count > 1)
              {
                RecordUndo();
                string ids = SerializeItems(items);
                DeleteItems(items);
                LocalDragOperation = true;
                this.DoDragDrop(ids, DragDropEffects.All);
                LocalDragOperation = false;
              }

              return;
          }
        }
      }
    }
    private void GH_RibbonLayoutEditor_MouseUp(object sender, MouseEventArgs e)
    {
    }
    /// <summary>
    /// Handles the two add buttons. The new-tab button appends a tab containing one panel and shows
    /// it; the new-panel button appends a panel to the visible tab. Each is capped at 100, beyond
    /// which a message box is shown instead. Neither records undo.
    /// </summary>
    private void GH_RibbonLayoutEditor_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (m_newtab.Contains(e.Location))
        {
          if (RibbonLayout != null)
          {
            if (RibbonLayout.TabCount >= 100)
            {
              MessageBox.Show("100 tabs ought to be enough for everyone.", "Moderation is a virtue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              return;
            }

            GH_LayoutTab tab = RibbonLayout.AddTab();
            tab.AddPanel();
            VisibleTab = tab;
            this.Invalidate();
            return;
          }
        }
      }
      if (e.Button == MouseButtons.Left)
      {
        if (m_newpanel.Contains(e.Location))
        {
          if (VisibleTab != null)
          {
            if (VisibleTab.Panels.Count >= 100)
            {
              MessageBox.Show("100 panels ought to be enough for everyone.", "Moderation is a virtue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              return;
            }

            VisibleTab.AddPanel();
            this.Invalidate();
            return;
          }
        }
      }
    }
    /// <summary>
    /// Opens a rename box over the tab header or panel name bar under the cursor; tabs take
    /// precedence.
    /// </summary>
    private void GH_RibbonLayoutEditor_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      foreach (var tab in m_tabs)
      {
        if (tab.Bounds.Contains(e.Location))
        {
          ShowTextBox(tab.Bounds, tab, null);
          return;
        }
      }
      foreach (var panel in m_panels)
      {
        if (panel.NameBar.Contains(e.Location))
        {
          ShowTextBox(panel.Bounds, null, panel);
          return;
        }
      }
    }
    /// <summary>
    /// Places a text box over the header being renamed and focuses it with all its text selected.
    /// The Tag holds the tab or panel to rename and doubles as a commit marker: TextBoxLostFocus
    /// renames only while the Tag is still set.
    /// </summary>
    private void ShowTextBox(Rectangle location, TabUI tab, PanelUI panel)
    {
      if (tab == null && panel == null)
        return;

      TextBox edit = new TextBox();

      if (tab != null)
      {
        edit.Text = tab.Tab.Name;
        edit.Tag = tab.Tab;
      }
      else
      {
        edit.Text = panel.Panel.Name;
        edit.Tag = panel.Panel;
      }

      edit.BorderStyle = BorderStyle.FixedSingle;
      edit.TextAlign = HorizontalAlignment.Center;
      if (tab != null)
        edit.SetBounds(tab.Bounds.X, tab.Bounds.Y, tab.Bounds.Width + 1, tab.Bounds.Height);
      else
        edit.SetBounds(panel.NameBar.X, panel.NameBar.Y, panel.NameBar.Width + 1, panel.NameBar.Height);
         
      edit.LostFocus += TextBoxLostFocus;
      edit.KeyDown += TextBoxKeyDown;
      this.Controls.Add(edit);
      edit.SelectAll();
      edit.Select();
    }
    /// <summary>
    /// Return moves focus back to the editor, which fires LostFocus and commits the name. Escape
    /// clears the Tag and detaches the handlers before removing the box, so no rename happens.
    /// </summary>
    private void TextBoxKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          Select();
          break;
        case Keys.Escape:
        case Keys.Cancel:
          var edit = (TextBox)sender;
          edit.Tag = null;
          edit.LostFocus -= TextBoxLostFocus;
          edit.KeyDown -= TextBoxKeyDown;
          this.Controls.Remove(edit);
          break;
      }
    }
    /// <summary>
    /// Commits the edited name if the Tag still holds a tab or panel, recording undo first, then
    /// detaches the handlers and removes the box from the control.
    /// </summary>
    private void TextBoxLostFocus(object sender, EventArgs e)
    {
      TextBox edit = (TextBox)sender;
      if (edit.Tag is GH_LayoutTab)
      {
        RecordUndo();
        ((GH_LayoutTab)edit.Tag).Name = edit.Text;
      }
      if (edit.Tag is GH_LayoutPanel)
      {
        RecordUndo();
        ((GH_LayoutPanel)edit.Tag).Name = edit.Text;
      }
      edit.Tag = null;
      edit.LostFocus -= TextBoxLostFocus;
      edit.KeyDown -= TextBoxKeyDown;
      this.Controls.Remove(edit);
    }
    #endregion

    #region tooltip handling
    /// <summary>
    /// Position at which the hover delay last started; the tick shows a tooltip only if the cursor
    /// is still exactly there.
    /// </summary>
    private Point m_tooltipPoint;
    private Timer m_tooltipTimer;

    /// <summary>
    /// True only while a DoDragDrop started by this editor is running.
    /// </summary>
    private bool LocalDragOperation
    {
      get { return m_mouseDragBegin; }
      set
      {
        if (value == m_mouseDragBegin)
          return;

        if (value)
          m_mouseDragBegin = true;
        else
          m_mouseDragBegin = false;
      }
    }

    /// <summary>
    /// One-shot: the timer stops at once, and only mouse moves restart it. Targets are tested in
    /// order: new-tab button, new-panel button, tab headers, then for each panel its name bar, an
    /// item icon, or the exposure segment under the cursor. An item whose Id the component server
    /// cannot supply a proxy for gets the unknown-object tooltip.
    /// </summary>
    private void TooltipTimer_Tick(object sender, EventArgs e)
    {
      m_tooltipTimer.Stop();

      Point p = PointToClient(Cursor.Position);
      if (!this.ClientRectangle.Contains(p))
        return;

      if (p == m_tooltipPoint)
      {
        if (m_newtab.Contains(p))
        {
          GH_Tooltip.AssignTooltipFields("New Tab", "Append a new Tab to this layout", null, Grasshopper.Resources.Res_GUI.RibbonLayoutTab_24x24, null);
          GH_Tooltip.Show(this);
          return;
        }

        if (m_newpanel.Contains(p))
        {
          GH_Tooltip.AssignTooltipFields("New Panel", "Append a new Panel to this Tab", null, Grasshopper.Resources.Res_GUI.RibbonLayoutPanel_24x24, null);
          GH_Tooltip.Show(this);
          return;
        }

        foreach (var tab in m_tabs)
        {
          if (tab.Bounds.Contains(p))
          {
            GH_Tooltip.AssignTooltipFields(tab.Tab.Name, TabTooltipText(tab.Tab), null, Grasshopper.Resources.Res_GUI.RibbonLayoutTab_24x24, null);
            GH_Tooltip.Show(this);
            return;
          }
        }

        foreach (var panel in m_panels)
        {
          if (panel.NameBar.Contains(p))
          {
            GH_Tooltip.AssignTooltipFields(panel.Panel.Name, PanelTooltipText(panel.Panel), null, Grasshopper.Resources.Res_GUI.RibbonLayoutPanel_24x24, null);
            GH_Tooltip.Show(this);
            return;
          }
          if (panel.Bounds.Contains(p))
          {
            var item = panel.ItemAt(p);
            if (item != null)
            {
              var proxy = Instances.ComponentServer.EmitObjectProxy(item.Id);
              if (proxy == null)
              {
                GH_Tooltip.AssignTooltipFields("Unknown Object", "This object has not been loaded and is unknown to this instance of Grasshopper.", null, Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24, null);
              }
              else
              {
                GH_Tooltip.AssignTooltipFields(proxy.Desc.Name, proxy.Desc.Description, null, proxy.Icon, null);
              }
              GH_Tooltip.Show(this);
              return;
            }

            switch (panel.ExposureAt(p))
            {
              case GH_Exposure.primary:
                GH_Tooltip.AssignTooltipFields("First panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.secondary:
                GH_Tooltip.AssignTooltipFields("Second panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.tertiary:
                GH_Tooltip.AssignTooltipFields("Third panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.quarternary:
                GH_Tooltip.AssignTooltipFields("Fourth panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.quinary:
                GH_Tooltip.AssignTooltipFields("Fifth panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.senary:
                GH_Tooltip.AssignTooltipFields("Sixth panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              case GH_Exposure.septenary:
                GH_Tooltip.AssignTooltipFields("Seventh panel area", null, null, Grasshopper.Resources.Res_GUI.RibbonLayoutExposure_24x24, null);
                GH_Tooltip.Show(this);
                return;
              default:
                break;
            }
          }
        }
      }
    }
    /// <summary>
    /// Summarizes the panel count and the total item count over all panels, with simple plurals;
    /// two panels holding 3 and 0 items give "2 panels, 3 items."
    /// </summary>
    private string TabTooltipText(GH_LayoutTab tab)
    {
      string panelstr = string.Empty;
      string itemstr = string.Empty;

      switch (tab.Panels.Count)
      {
        case 0:
          panelstr = "No panels";
          break;
        case 1:
          panelstr = "1 panel";
          break;
        default:
          panelstr = tab.Panels.Count + " panels";
          break;
      }

      int totalitems = 0;
      foreach (var item in tab.Panels)
      {
        totalitems += item.Items.Count;
      }

      switch (totalitems)
      {
        case 0:
          itemstr = "no items.";
          break;
        case 1:
          itemstr = "1 item.";
          break;
        default:
          itemstr = totalitems + " items.";
          break;
      }

      return panelstr + ", " + itemstr;
    }
    /// <summary>
    /// Same wording rules for one panel; a panel with a single item gives "1 item."
    /// </summary>
    private string PanelTooltipText(GH_LayoutPanel panel)
    {
      string itemstr = string.Empty;

      switch (panel.Items.Count)
      {
        case 0:
          itemstr = "No items.";
          break;
        case 1:
          itemstr = "1 item.";
          break;
        default:
          itemstr = panel.Items.Count + " items.";
          break;
      }
      return itemstr;
    }
    #endregion

    #region layout engine
    /// <summary>
    /// Hit-test geometry rebuilt by CreateLayout on every background paint; the handlers use
    /// whatever the last paint produced.
    /// </summary>
    private List<TabUI> m_tabs = new List<TabUI>();
    private List<PanelUI> m_panels = new List<PanelUI>();
    private Image m_insertIcon = Grasshopper.Resources.Res_GUI.RibbonLayoutInsert_20x20;
    /// <summary>
    /// Area below the tab strip where panels are drawn and which the selected tab's outline joins.
    /// </summary>
    private Rectangle m_content;
    private Rectangle m_newtab;
    private Rectangle m_newpanel;

    /// <summary>
    /// Order matters: the tab pass sets m_content, which the panel pass uses as its origin, and
    /// AdjustLayout reads the button rectangles both passes produce. With no layout, everything
    /// stays empty and nothing is drawn.
    /// </summary>
    private void CreateLayout()
    {
      m_tabs.Clear();
      m_panels.Clear();
      m_content = Rectangle.Empty;
      m_newtab = Rectangle.Empty;
      m_newpanel = Rectangle.Empty;

      if (m_layout == null)
      {
        return;
      }

      CreateTabLayout();
      CreatePanelLayout();
      AdjustLayout();
    }
    private void CreateTabLayout()
    {
      if (RibbonLayout == null)
        return;

      // Tabs sit in a 20 pixel strip across the top, laid out left to right.
      var B = ClientRectangle;
      var x0 = B.X;
      var x1 = x0 + 65;
      var y0 = B.Y;
      var y1 = y0 + 20;

      foreach (var tab in RibbonLayout.Tabs)
      {
        var tabsz = Grasshopper.Kernel.GH_FontServer.MeasureString(tab.Name, this.Font);
        // Each header is the larger of 70 and the text width plus 15; text 40 wide gives 70, text
        // 80 wide gives 95.
        x1 = Math.Max(x0 + 70, x0 + tabsz.Width + 15);

        var tabbounds = Rectangle.FromLTRB(x0, y0, x1, y1);

        m_tabs.Add(new TabUI(this, tab, tabbounds));
        x0 = x1;
      }

      // The new-tab button follows the last header; it is 60 wide and shrunk by 2 on each side, to
      // 56 by 16.
      m_newtab = Rectangle.FromLTRB(x0, y0, x0 + 60, y1);
      m_newtab.Inflate(-2, -2);

      // The content area is the client rectangle less one pixel each way so its outline fits,
      // moved below the tab strip; AdjustLayout later sets its width and height.
      m_content = this.ClientRectangle;
      m_content.Width--;
      m_content.Height--;
      m_content.Height -= 20;
      m_content.Y += 20;
    }
    /// <summary>
    /// Lays out only the visible tab's panels, starting 3 pixels inside the content area with 5
    /// pixel gaps, then a 32 by 76 new-panel button. Without a visible tab, m_newpanel stays empty,
    /// so no new-panel button is drawn or clickable.
    /// </summary>
    private void CreatePanelLayout()
    {
      if (RibbonLayout == null)
        return;

      if (VisibleTab == null)
        return;

      var x0 = m_content.X + 3;
      var y0 = m_content.Y + 3;

      foreach (GH_LayoutPanel panel in VisibleTab.Panels)
      {
        // Position layout
        PanelUI paneui = new PanelUI(this, panel);
        paneui.Layout(new Point(x0, y0));
        x0 = paneui.Bounds.Right + 5;

        m_panels.Add(paneui);
      }

      m_newpanel = new Rectangle(x0, y0, 32, 76);
    }
    /// <summary>
    /// Sets the content height to 86 and its width to the largest of 100, the new-tab button's
    /// right edge, and the new-panel button's right edge plus 3 when any panel exists. The control
    /// is then made 4 wider than that. With the new-tab button ending at 200 and the new-panel
    /// button at 350, w is 353 and the control becomes 357 wide.
    /// </summary>
    private void AdjustLayout()
    {
      int w = 100;
      w = Math.Max(w, m_newtab.Right);

      if (m_panels.Count > 0)
        w = Math.Max(w, m_newpanel.Right + 3);

      m_content.Width = w;
      m_content.Height = 86;

      int W = m_content.Width + 4;
      if (this.Width != W)
        this.Width = W;
    }
    #endregion

    #region user interface
    /// <summary>
    /// All drawing happens here, since OnPaint is empty. The layout is rebuilt, then tab headers,
    /// the dashed new-tab button, panels and the new-panel button are drawn, and the drag insert
    /// carets come last so they end up on top.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);
      CreateLayout();

      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

      foreach (var tab in m_tabs)
      {
        tab.Render(e.Graphics);
      }
      if (!m_newtab.IsEmpty)
      {
        Rectangle rec = m_newtab;

        var pen = new Pen(SystemColors.ControlDarkDark);
        pen.DashPattern = new float[] { 1f, 1f };

        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        e.Graphics.DrawRectangle(pen, rec);
        pen.Dispose();

        rec.Y += 2;
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, rec, Grasshopper.Resources.Res_Overlay.New_Black_18x7);
      }

      foreach (var tab in m_panels)
      {
        tab.Render(e.Graphics);
      }
      if (!m_newpanel.IsEmpty)
      {
        e.Graphics.FillRectangle(SystemBrushes.Control, m_newpanel);
        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, m_newpanel, Grasshopper.Resources.Res_Overlay.New_Black_18x7);

        var pen = new Pen(SystemColors.ControlDarkDark);
        pen.DashPattern = new float[] { 1f, 1f };
        e.Graphics.DrawRectangle(pen, m_newpanel);
        pen.Dispose();
      }
      PaintTabInsertCaret(e.Graphics);
      PaintPanelInsertCaret(e.Graphics);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    #endregion


    /// <summary>
    /// Returns the insertion index for a drop at pt: the first tab whose horizontal midpoint is at
    /// or right of pt.X, or the count to append. With headers at x 0 width 70 and x 70 width 80, x
    /// 100 is past 35 but before 110, giving 1; x 200 gives 2. An empty strip gives 0.
    /// </summary>
    private int TabAt(Point pt)
    {
      if (m_tabs == null)
        return -1;
      if (m_tabs.Count == 0)
        return 0;

      for (int i = 0; i <= m_tabs.Count - 1; i++)
      {
        var tab = m_tabs[i].Bounds;
        var mid = tab.X + 0.5 * tab.Width;
        if (pt.X <= mid)
          return i;
      }
      return m_tabs.Count;
    }
    /// <summary>
    /// Same midpoint rule, applied to the visible tab's panels.
    /// </summary>
    private int PanelAt(Point pt)
    {
      if (m_panels == null)
        return -1;
      if (m_panels.Count == 0)
        return 0;

      for (int i = 0; i <= m_panels.Count - 1; i++)
      {
        var pan = m_panels[i].Bounds;
        var mid = pan.X + 0.5 * pan.Width;
        if (pt.X <= mid)
          return i;
      }
      return m_panels.Count;
    }
    /// <summary>
    /// During a tab drag, draws the 20 by 20 insert icon across the gap that TabAt picks: left of
    /// the first header for index 0, otherwise over the right edge of the header before it.
    /// </summary>
    private void PaintTabInsertCaret(Graphics G)
    {
      if (G == null)
        return;

      if (m_tabs == null)
        return;

      if (!m_dragdata.IsTabData)
        return;

      Point pt = PointToClient(Cursor.Position);
      int ri = TabAt(pt);
      if (ri < 0)
        return;

      Rectangle rec = Rectangle.Empty;
      if (m_tabs.Count == 0)
      {
        rec = new Rectangle(m_newtab.Left - 10, m_newpanel.Y, 20, 20);
      }
      else if (ri == 0)
      {
        rec = new Rectangle(m_tabs[0].Bounds.X - 8, m_tabs[0].Bounds.Y, 20, 20);
      }
      else
      {
        rec = new Rectangle(m_tabs[ri - 1].Bounds.Right - 10, m_tabs[ri - 1].Bounds.Y, 20, 20);
      }
      G.DrawImage(m_insertIcon, rec);
    }
    /// <summary>
    /// Panel counterpart of the tab caret, drawn 25 pixels below the panel top, at the left edge of
    /// the first panel or the right edge of the panel before the insertion index.
    /// </summary>
    private void PaintPanelInsertCaret(Graphics G)
    {
      if (G == null)
        return;

      if (m_panels == null)
        return;

      if (!m_dragdata.IsPanelData)
        return;

      Point pt = PointToClient(Cursor.Position);
      int pi = PanelAt(pt);
      if (pi < 0)
        return;

      Rectangle rec = Rectangle.Empty;
      if (m_panels.Count == 0)
      {
        rec = new Rectangle(m_newpanel.Left - 11, m_newpanel.Y + 25, 20, 20);
      }
      else
      {
        if (pi == 0)
        {
          rec = new Rectangle(m_panels[0].Bounds.X - 11, m_panels[0].Bounds.Y + 25, 20, 20);
        }
        else
        {
          rec = new Rectangle(m_panels[pi - 1].Bounds.Right - 7, m_panels[pi - 1].Bounds.Y + 25, 20, 20);
        }
      }
      G.DrawImage(m_insertIcon, rec);
    }



    #region Ribbon UI elements
    /// <summary>
    /// Pairs a model tab with its header rectangle for hit-testing and drawing.
    /// </summary>
    private class TabUI
    {
      private GH_RibbonLayoutEditor m_owner;
      private GH_LayoutTab m_tab;
      private Rectangle m_rec;

      public TabUI(GH_RibbonLayoutEditor owner, GH_LayoutTab tab, Rectangle rec)
      {
        if (owner == null)
          throw new ArgumentNullException("owner");
        if (tab == null)
          throw new ArgumentNullException("tab");

        m_owner = owner;
        m_tab = tab;
        m_rec = rec;
      }

      public GH_LayoutTab Tab
      {
        get { return m_tab; }
      }

      public Rectangle Bounds
      {
        get { return m_rec; }
      }

      /// <summary>
      /// A selected header is drawn as one filleted outline merging the content area with the
      /// header rectangle, so the header looks joined to the panel area; every header then gets its
      /// name centered.
      /// </summary>
      public void Render(Graphics G)
      {
        if (Tab.Selected)
        {
          var path = GH_GDI_Util.FilletBoxOutline(new Rectangle[] { m_owner.m_content, m_rec }, 1);
          if (path != null)
          {
            var brush = new SolidBrush(Color.FromArgb(100, SystemColors.ControlDark));
            G.FillPath(brush, path);
            G.DrawPath(SystemPens.ControlDarkDark, path);
            brush.Dispose();
            path.Dispose();
          }
        }

        G.DrawString(Tab.Name, SystemFonts.DefaultFont, SystemBrushes.ControlText, Bounds, GH_TextRenderingConstants.CenterCenter);
      }
    }
    /// <summary>
    /// Geometry and drawing for one panel: seven exposure segments side by side, a name bar along
    /// the bottom, and icon rectangles for its items. Layout must run before Render, and ItemAt
    /// only sees the icons placed by the last Render.
    /// </summary>
    private class PanelUI
    {
      private GH_RibbonLayoutEditor m_owner;
      private GH_LayoutPanel m_panel;

      private Point m_pivot;
      private Rectangle m_bounds;

      /// <summary>
      /// Segment i holds the items matching ex[i]; the two arrays share indices.
      /// </summary>
      private Rectangle[] m_segments = new Rectangle[7];
      private GH_Exposure[] ex = new GH_Exposure[] { GH_Exposure.primary,
                                                     GH_Exposure.secondary,
                                                     GH_Exposure.tertiary,
                                                     GH_Exposure.quarternary,
                                                     GH_Exposure.quinary,
                                                     GH_Exposure.senary,
                                                     GH_Exposure.septenary };

      /// <summary>
      /// Hit box for one drawn item icon.
      /// </summary>
      struct ItemIcon
      {
        public Rectangle m_bounds;
        public GH_LayoutItem m_item;

        public ItemIcon(Rectangle bounds, GH_LayoutItem item)
        {
          m_bounds = bounds;
          m_item = item;
        }
      }
      private List<ItemIcon> m_items = new List<ItemIcon>();

      /// <summary>
      /// Segments are 60 high and the panel 76, which leaves exactly this 16 pixel name bar at the
      /// bottom.
      /// </summary>
      public const int NameBarHeight = 16;
      public const int ItemSize = 30;

      public PanelUI(GH_RibbonLayoutEditor owner, GH_LayoutPanel panel)
      {
        if (panel == null)
          throw new ArgumentNullException("panel");

        if (owner == null)
          throw new ArgumentNullException("owner");

        m_owner = owner;
        m_panel = panel;
      }

      public GH_LayoutPanel Panel
      {
        get { return m_panel; }
      }
      public Point Pivot
      {
        get { return m_pivot; }
        set { m_pivot = value; }
      }
      public Rectangle Bounds
      {
        get { return m_bounds; }
      }
      public Rectangle NameBar
      {
        get
        {
          var r = Bounds;
          r.Y = r.Bottom - NameBarHeight;
          r.Height = NameBarHeight;
          return r;
        }
      }
      /// <summary>
      /// True when the panel has no items or every item is hidden.
      /// </summary>
      public bool IsEmpty
      {
        get
        {
          foreach (var item in m_panel.Items)
          {
            if (item.Exposure != GH_Exposure.hidden)
              return false;
          }
          return true;
        }
      }

      /// <summary>
      /// Counts items whose Exposure contains every bit of ex[exposure]; an item carrying the bits
      /// of several segments is counted in each of them.
      /// </summary>
      private int SegmentCount(int exposure)
      {
        int u = 0;
        foreach (var item in m_panel.Items)
        {
          if ((item.Exposure & ex[exposure]) == ex[exposure])
            u++;
        }
        return u;
      }
      private List<GH_LayoutItem> SegmentItems(int exposure)
      {
        var items = new List<GH_LayoutItem>();
        foreach (var item in m_panel.Items)
        {
          if ((item.Exposure & ex[exposure]) == ex[exposure])
            items.Add(item);
        }

        return items;
      }
      /// <summary>
      /// Returns the exposure of the first segment containing pt, or hidden when none does, such as
      /// over the name bar.
      /// </summary>
      public GH_Exposure ExposureAt(Point pt)
      {
        for (int i = 0; i <= m_segments.Count() - 1; i++)
        {
          if (m_segments[i].Contains(pt))
            return ex[i];
        }

        return GH_Exposure.hidden;
      }
      public void Layout(Point pivot)
      {
        Pivot = pivot;
        this.Layout();
      }
      /// <summary>
      /// Starts from a 30 by 76 box at the pivot and grows it by each segment in turn. An empty
      /// segment is 12 wide; otherwise two rows of items need ceil(count/2) columns of 30. Three
      /// items give 2 columns, 60 wide, and a panel with all seven segments empty is 84 wide.
      /// Finally the width is raised to fit the name plus 10.
      /// </summary>
      public void Layout()
      {
        var x0 = Pivot.X;  // first x-coordinate
        var y0 = Pivot.Y;  // first y-coordinate

        m_bounds = new Rectangle(Pivot, new Size(ItemSize, 76));
        for (int i = 0; i <= m_segments.Length - 1; i++)
        {
          int cnt = SegmentCount(i);
          if (cnt == 0)
          {
            m_segments[i] = new Rectangle(x0, y0, 12, 60);
            x0 = m_segments[i].Right;
          }
          else
          {
            int cols = Convert.ToInt32(Math.Ceiling(cnt * 0.5));
            m_segments[i] = new Rectangle(x0, y0, cols * ItemSize, 60);
            x0 = m_segments[i].Right;
          }

          m_bounds = Rectangle.Union(m_bounds, m_segments[i]);
        }

        // Ensure that the entire name fits in the bounds rectangle.
        var txtsz = Grasshopper.Kernel.GH_FontServer.MeasureString(m_panel.Name, SystemFonts.DefaultFont);
        int width = txtsz.Width + 10;
        if (m_bounds.Width < width)
          m_bounds.Width = width;
      }
      public GH_LayoutItem ItemAt(Point pt)
      {
        foreach (var icon in m_items)
        {
          if (icon.m_bounds.Contains(pt))
            return icon.m_item;
        }
        return null;
      }

      public void Render(Graphics G)
      {
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

        var color = SystemColors.ControlText;
        var fldBrush = new SolidBrush(color);
        var outline = new Pen(color);

        // Render the entire panel bounds
        G.FillRectangle(SystemBrushes.Control, Bounds);
        // Render namebar
        G.FillRectangle(fldBrush, NameBar);
        // Render panel outline
        G.DrawRectangle(outline, Bounds);
        // Render the panel text
        G.DrawString(m_panel.Name, SystemFonts.CaptionFont, SystemBrushes.Window, NameBar, GH_TextRenderingConstants.CenterCenter);

        fldBrush.Dispose();
        outline.Dispose();

        // Render segment dividers
        var R = new Pen(Color.FromArgb(60, color));
        R.DashPattern = new float[] { 2f, 2f };
        // Dividers start at index 1 so that none is drawn on the panel's left edge.
        for (int i = 1; i <= m_segments.Length - 1; i++)
        {
          G.DrawLine(R, m_segments[i].X, Bounds.Y, m_segments[i].X, NameBar.Y);
        }
        R.Dispose();

        // Render segment shadow.
        var shadow = Bounds;
        shadow.Height -= NameBarHeight;
        GH_GraphicsUtil.ShadowRectangle(G, shadow, 10, 50);

        // Render items
        m_items.Clear();
        // Icon hit boxes are rebuilt in this loop, so ItemAt reflects this paint.
        for (int i = 0; i <= m_segments.Length - 1; i++)
        {
          // While items are being dragged, the segment under the cursor is highlighted as the drop
          // target.
          if (m_owner.m_dragdata.IsItemData)
          {
            var pt = m_owner.PointToClient(Cursor.Position);
            if (m_segments[i].Contains(pt))
            {
              var hl = GH_GraphicsUtil.HighlightBrush();
              G.FillRectangle(hl, m_segments[i]);
              hl.Dispose();
            }
          }

          var segments = SegmentItems(i);
          // Empty segments show their 1-based number faintly.
          if (segments.Count == 0)
          {
            var fnt = new Font(SystemFonts.CaptionFont.FontFamily, 18, FontStyle.Bold, GraphicsUnit.Pixel);
            var clr = new SolidBrush(Color.FromArgb(60, SystemColors.ControlDark));
            G.DrawString((i + 1).ToString(), fnt, clr, m_segments[i], GH_TextRenderingConstants.CenterCenter);
            clr.Dispose();
            fnt.Dispose();
          }
          else
          {
            int x = m_segments[i].X;
            int y = m_segments[i].Y;

            foreach (var segment in segments)
            {
              var icon = new Rectangle(x, y, ItemSize, ItemSize);
              m_items.Add(new ItemIcon(icon, segment));

              if (segment.Selected)
              {
                var box = icon;
                box.Inflate(-2, -2);
                GH_GraphicsUtil.RenderHighlightBox(G, box, 2);
              }

              // Objects for which the component server returns no icon are drawn with the
              // unknown-object icon.
              Bitmap img = Instances.ComponentServer.EmitObjectIcon(segment.Id);
              if (img == null)
              {
                img = Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24;
              }
              GH_GraphicsUtil.RenderCenteredIcon(G, icon, img);

              // Items fill two rows column by column: top, then bottom, then the next column's
              // top. A segment's third item lands 30 pixels to the right, on the top row.
              if (y == m_segments[i].Y)
                y += ItemSize;
              else
              {
                y = m_segments[i].Y;
                x += ItemSize;
              }
            }
          }
        }
      }
    }

    #endregion

    #region drag&drop data
    /// <summary>
    /// Holds the raw text of a drag and what it parsed into. Recreate clears first and stops at the
    /// first successful parse, so at most one of tab, panel or items is set.
    /// </summary>
    internal class DragDropData
    {
      private string m_raw;
      private GH_LayoutTab m_tab;
      private GH_LayoutPanel m_panel;
      private List<GH_LayoutItem> m_items;

      public DragDropData()
      {
      }
      public void Clear()
      {
        m_raw = null;
        m_tab = null;
        m_panel = null;
        m_items = null;
      }
      /// <summary>
      /// Tries tab, then panel, then items, and as a last attempt reads the text as a Guid. Any
      /// exception clears everything, so DataType reports None. Non-string data leaves the payload
      /// empty.
      /// </summary>
      public void Recreate(IDataObject data)
      {
        Clear();

        try
        {
          if (data.GetDataPresent(DataFormats.StringFormat))
          {
            m_raw = (string)data.GetData(DataFormats.StringFormat);
            m_tab = GH_RibbonLayoutEditor.DeserializeTab(m_raw);
            if (m_tab != null)
              return;

            m_panel = GH_RibbonLayoutEditor.DeserializePanel(m_raw);
            if (m_panel != null)
              return;

            m_items = GH_RibbonLayoutEditor.DeserializeItems(m_raw);
            if (m_items != null)
              return;

            var id = new Guid(m_raw);
            m_items = new List<GH_LayoutItem>();
            m_items.Add(new GH_LayoutItem(id, GH_Exposure.primary));
          }
        }
        catch (Exception)
        {
          Clear();
        }
      }

      /// <summary>
      /// Precedence follows the parse order in Recreate.
      /// </summary>
      public RibbonElement DataType
      {
        get
        {
          if (IsTabData)
            return RibbonElement.Tab;
          if (IsPanelData)
            return RibbonElement.Panel;
          if (IsItemData)
            return RibbonElement.Items;

          return RibbonElement.None;
        }
      }

      public string RawData
      {
        get { return m_raw; }
      }
      public bool IsTabData
      {
        get { return !(m_tab == null); }
      }
      public bool IsPanelData
      {
        get { return !(m_panel == null); }
      }
      public bool IsItemData
      {
        get { return !(m_items == null); }
      }

      public GH_LayoutTab TabData
      {
        get { return m_tab; }
      }
      public GH_LayoutPanel PanelData
      {
        get { return m_panel; }
      }
      public List<GH_LayoutItem> ItemData
      {
        get { return m_items; }
      }
    }

    /// <summary>
    /// Names both the kind of a drag payload and the kind of element hit by a mouse press.
    /// </summary>
    internal enum RibbonElement
    {
      None = 0,
      Tab = 1,
      Panel = 2,
      Items = 3,
    }
    #endregion

  }
}
