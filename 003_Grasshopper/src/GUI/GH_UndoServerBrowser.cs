using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// A small window that shows the undo state of the document in a canvas (how many steps can be
  /// undone and redone, and the next of each) and undoes or redoes from there. It follows the canvas
  /// when that switches documents and refreshes whenever the undo state changes.
  /// </summary>
  public class GH_UndoServerBrowser : Form
  {
    private GH_Canvas m_canvas;
    private GH_Document m_document;
    private readonly ListBox m_list = new ListBox();
    private readonly Button m_undo = new Button();
    private readonly Button m_redo = new Button();

    public GH_UndoServerBrowser()
    {
      Text = "Undo Records";
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      ShowInTaskbar = false;
      ClientSize = new Size(300, 200);

      m_undo.Text = "Undo";
      m_redo.Text = "Redo";
      m_undo.Click += UndoClick;
      m_redo.Click += RedoClick;

      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
      buttons.Controls.Add(m_undo);
      buttons.Controls.Add(m_redo);

      m_list.Dock = DockStyle.Fill;
      m_list.IntegralHeight = false;
      Controls.Add(m_list);
      Controls.Add(buttons);

      FormClosed += BrowserFormClosed;
    }

    /// <summary>
    /// Canvas whose document is browsed.
    /// </summary>
    public GH_Canvas Canvas
    {
      get { return m_canvas; }
      set
      {
        if (ReferenceEquals(m_canvas, value)) return;
        if (m_canvas != null) m_canvas.DocumentChanged -= CanvasDocumentChanged;
        m_canvas = value;
        if (m_canvas != null) m_canvas.DocumentChanged += CanvasDocumentChanged;
        SetDocument(m_canvas == null ? null : m_canvas.Document);
      }
    }

    private void SetDocument(GH_Document doc)
    {
      if (m_document != null) m_document.UndoStateChanged -= DocumentUndoStateChanged;
      m_document = doc;
      if (m_document != null) m_document.UndoStateChanged += DocumentUndoStateChanged;
      RefreshList();
    }

    private void CanvasDocumentChanged(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e)
    {
      SetDocument(e.NewDocument);
    }
    private void DocumentUndoStateChanged(object sender, GH_DocUndoEventArgs e)
    {
      RefreshList();
    }

    /// <summary>
    /// Rewrites the list from the undo server of the current document.
    /// </summary>
    private void RefreshList()
    {
      m_list.Items.Clear();
      if (m_document == null)
      {
        m_list.Items.Add("No document");
        m_undo.Enabled = false;
        m_redo.Enabled = false;
        return;
      }

      var server = m_document.UndoServer;
      m_list.Items.Add(string.Format("Undo records: {0}", server.UndoCount));
      if (server.UndoCount > 0)
        m_list.Items.Add("  next undo: " + server.FirstUndoName);
      m_list.Items.Add(string.Format("Redo records: {0}", server.RedoCount));
      if (server.RedoCount > 0)
        m_list.Items.Add("  next redo: " + server.FirstRedoName);

      m_undo.Enabled = server.UndoCount > 0;
      m_redo.Enabled = server.RedoCount > 0;
    }

    private void UndoClick(object sender, EventArgs e)
    {
      if (m_document == null) return;
      m_document.Undo();
      if (m_canvas != null) m_canvas.Refresh();
      RefreshList();
    }
    private void RedoClick(object sender, EventArgs e)
    {
      if (m_document == null) return;
      m_document.Redo();
      if (m_canvas != null) m_canvas.Refresh();
      RefreshList();
    }

    private void BrowserFormClosed(object sender, FormClosedEventArgs e)
    {
      Canvas = null;
    }
  }
}
