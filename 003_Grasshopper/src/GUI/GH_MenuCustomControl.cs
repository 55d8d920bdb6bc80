using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.GUI;
 
namespace Grasshopper.GUI
{
  public class GH_MenuCustomControl
  {
    private Control m_customItem;
 
    private ToolStripMenuItem m_commitItem;
 
    private ToolStripMenuItem m_cancelItem;
 
    private ToolStripDropDown m_dropdown;
 
    private int m_itemIndex;
 
    private bool m_lockFocus;
 
    private bool focusHandled;
 
    public delegate void KeyDownEventHandler(GH_MenuCustomControl sender, KeyEventArgs e);
 
    public event GH_MenuCustomControl.KeyDownEventHandler KeyDown;
 
    public GH_MenuCustomControl(ToolStripDropDown dropdown, Control control, bool lockFocus, int width) {
      this.m_dropdown = dropdown;
      this.m_customItem = control;
      ToolStripControlHost toolStripControlHost = new ToolStripControlHost(control);
      toolStripControlHost.AutoSize = false;
      // With a width of zero or less, the host takes the control's current width. Otherwise the
      // width is forced onto both host and control.
      if ((width <= 0)) {
        toolStripControlHost.Width = control.Width;
        control.Dock = DockStyle.Fill;
      }
      else {
        toolStripControlHost.Width = width;
        control.Width = width;
        control.Dock = DockStyle.Fill;
      }
      // Mono lays out a drop-down by its items' preferred sizes, which the minimum size bounds. The
      // control takes the drop-down's font first, as it would when shown, so it is scaled to it now.
      control.Font = dropdown.Font;
      control.MinimumSize = control.Size;
      // GotFocus and PreviewKeyDown do not bubble, so every nested child control needs its own
      // subscriptions for first focus to be detected and for its keys to be kept.
      this.RecursiveFocusHandler(this.m_customItem);
      dropdown.PreviewKeyDown += new PreviewKeyDownEventHandler(this.ItemPreviewKeyDown);
      this.m_customItem.KeyDown += new KeyEventHandler(this.TextKeyDown);
      this.m_lockFocus = lockFocus;
      // The host's index is stored so the Commit and Cancel entries can be inserted directly after
      // it.
      this.m_itemIndex = dropdown.Items.Add(toolStripControlHost);
      this.CreateCommitCancelItems(false);
    }
 
    private void RecursiveFocusHandler(Control ctrl) {
      ctrl.GotFocus += new EventHandler(this.ItemGotFocus);
      ctrl.PreviewKeyDown += new PreviewKeyDownEventHandler(this.ItemPreviewKeyDown);
      foreach (Control ctrl2 in ctrl.Controls) {
        this.RecursiveFocusHandler(ctrl2);
      }
    }
 
    public Control Control {
      get {
        return this.m_customItem;
      }
    }
 
    public ToolStripMenuItem CommitItem {
      get {
        return this.m_commitItem;
      }
    }
 
    public ToolStripMenuItem CancelItem {
      get {
        return this.m_cancelItem;
      }
    }
 
    /// <summary>
    /// The null checks make this idempotent, so it can run from the constructor and again on first
    /// focus without adding duplicate entries. The entries go at m_itemIndex + 1 and + 2, directly
    /// below the hosted control.
    /// </summary>
    private void CreateCommitCancelItems(bool enabled) {
      if ((this.m_commitItem == null)) {
        this.m_commitItem = new ToolStripMenuItem("Commit changes", Grasshopper.Resources.Res_SignalIcons.OK_16x16, new EventHandler(this.CommitItemClick));
        this.m_commitItem.Enabled = enabled;
        this.m_commitItem.MouseEnter += new EventHandler(this.CommitMouseEnter);
        this.m_dropdown.Items.Insert((this.m_itemIndex + 1), this.m_commitItem);
      }
      if ((this.m_cancelItem == null)) {
        this.m_cancelItem = new ToolStripMenuItem("Cancel changes", Grasshopper.Resources.Res_SignalIcons.Error_16x16, new EventHandler(this.CancelItemClick));
        this.m_cancelItem.Enabled = enabled;
        this.m_cancelItem.MouseEnter += new EventHandler(this.CancelMouseEnter);
        this.m_dropdown.Items.Insert((this.m_itemIndex + 2), this.m_cancelItem);
      }
      // Without focus locking the entries exist but stay hidden, because nothing else enables or
      // shows them.
      if ((this.m_lockFocus == false)) {
        this.m_commitItem.Visible = false;
        this.m_cancelItem.Visible = false;
      }
    }
 
    private void ItemGotFocus(object sender, EventArgs e) {
      this.RespondToFocus();
    }
 
    /// <summary>
    /// Mono offers a key typed in the control first to the open dropdown, which takes Return as a
    /// click on its selected item, then to the control's containers, which hand it on to the main
    /// menu's shortcut items, and these cast the dropdown to a form and fail. So the control with
    /// the focus takes each key itself, and Return before the dropdown.
    /// </summary>
    private void ItemPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
      if ((sender != this.m_dropdown) || ((e.KeyData == Keys.Return) && this.m_customItem.ContainsFocus)) {
        e.IsInputKey = true;
      }
    }
 
    /// <summary>
    /// Runs once per instance: the first focus on the hosted control or any child sets the flag,
    /// and later focus events are ignored even if lockFocus is false.
    /// </summary>
    private void RespondToFocus() {
      if (this.focusHandled) {
        return;
      }
      this.focusHandled = true;
      if ((this.m_lockFocus == false)) {
        return;
      }
      // Disabling every parent dropdown keeps the user inside this menu until Commit or Cancel is
      // chosen; without it, hovering a parent could close the editor in mid-edit.
      List<ToolStripDropDown> list = this.CascadingDropDowns();
      foreach (ToolStripDropDown toolStripDropDown in list) {
        toolStripDropDown.Enabled = false;
      }
      this.CreateCommitCancelItems(true);
      if ((this.m_commitItem != null)) {
        this.m_commitItem.Enabled = true;
      }
      if ((this.m_cancelItem != null)) {
        this.m_cancelItem.Enabled = true;
      }
    }
 
    private void TextKeyDown(object sender, KeyEventArgs e) {
      if ((this.KeyDown != null)) {
        this.KeyDown(this, e);
      }
    }
 
    private void CommitMouseEnter(object sender, EventArgs e) {
      this.m_commitItem.Select();
    }
 
    private void CancelMouseEnter(object sender, EventArgs e) {
      this.m_cancelItem.Select();
    }
 
    private void CommitItemClick(object sender, EventArgs e) {
      if ((this.Control is IGH_Embeddable)) {
        IGH_Embeddable iGH_Embeddable = ((IGH_Embeddable)(this.Control));
        iGH_Embeddable.PrepareForCommit();
      }
      // Commit and Cancel are reported to KeyDown subscribers as Enter and Escape, so one handler
      // serves both keyboard and menu input. PrepareForCommit or PrepareForCancel is called first,
      // so the control's state is final before subscribers see it.
      this.TextKeyDown(this.m_customItem, new KeyEventArgs(Keys.Enter));
      this.CloseEntireMenuStructure();
    }
 
    private void CancelItemClick(object sender, EventArgs e) {
      if ((this.Control is IGH_Embeddable)) {
        IGH_Embeddable iGH_Embeddable = ((IGH_Embeddable)(this.Control));
        iGH_Embeddable.PrepareForCancel();
      }
      this.TextKeyDown(this.m_customItem, new KeyEventArgs(Keys.Escape));
      this.CloseEntireMenuStructure();
    }
 
    /// <summary>
    /// Closes the outermost dropdown, which closes those it cascades to, so nested menus vanish
    /// together instead of one level at a time. Under Mono a hidden dropdown no longer closes.
    /// </summary>
    public void CloseEntireMenuStructure() {
      List<ToolStripDropDown> list = this.CascadingDropDowns();
      list.Insert(0, this.m_dropdown);
      list[list.Count - 1].Close(ToolStripDropDownCloseReason.AppClicked);
    }
 
    /// <summary>
    /// Walks up the OwnerItem chain from this dropdown and collects every dropdown that owns an
    /// item on the way. The list is empty when this dropdown has no owner item, and it never
    /// contains m_dropdown itself.
    /// </summary>
    private List<ToolStripDropDown> CascadingDropDowns() {
      List<ToolStripDropDown> list = new List<ToolStripDropDown>();
      ToolStripItem ownerItem = this.m_dropdown.OwnerItem;
      if ((ownerItem == null)) {
        return list;
      }
      for (;;) {
        if ((ownerItem.Owner is ToolStripDropDown)) {
          list.Add(((ToolStripDropDown)(ownerItem.Owner)));
        }
        ownerItem = ownerItem.OwnerItem;
        if ((ownerItem == null)) {
          break;
        }
      }
      return list;
    }
  }
}
