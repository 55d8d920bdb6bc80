using System;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// The context menu the canvas shows for itself, its widgets and the objects on it.
  /// </summary>
  public class GH_CanvasMenuStrip : ContextMenuStrip
  {
    /// <summary>
    /// Mono offers each key to the open menu before the control that has the focus; a control in
    /// the menu that has the focus (an object's name box) keeps its keys, Return and Escape too.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      return !ContainsFocus && base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// The menu is made anew for each showing, so it is disposed once it has closed and the click
    /// or key that closed it has run; Mono would otherwise finalize its controls after the display
    /// is closed. A menu closed in code stays Mono's keyboard capture, which the message loop would
    /// ask for its handle once disposed, so it is first dismissed as Escape does.
    /// </summary>
    protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
    {
      base.OnClosed(e);
      Application.ThreadExit -= LoopEnded;
      BeginInvoke(new MethodInvoker(delegate { base.ProcessDialogKey(Keys.Escape); Dispose(); }));
    }

    /// <summary>
    /// A menu still open when the message loop ends (the host exits) is closed and disposed then,
    /// while the display is still there.
    /// </summary>
    protected override void OnOpened(EventArgs e)
    {
      base.OnOpened(e);
      Application.ThreadExit += LoopEnded;
    }

    private void LoopEnded(object sender, EventArgs e)
    {
      Close();
      Dispose();
    }

    /// <summary>
    /// Mono disposes the items but not the menus they drop down.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        foreach (ToolStripItem item in Items)
          if (item is ToolStripDropDownItem owner && owner.HasDropDownItems) owner.DropDown.Dispose();
      base.Dispose(disposing);
    }
  }
}
