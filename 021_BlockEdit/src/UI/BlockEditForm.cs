/*
 * Shows the block-edit controls in a floating window on Windows, and as a docked panel on other
 * platforms, with one window per document keyed by its runtime serial number. A static dictionary
 * maps each document serial number to its window: the constructor adds the window and the Closed
 * handler removes it. ShowForm reuses a visible window or creates a new one, and CloseForm closes
 * the window tied to a given editor. Closing is cancelled unless the panel allows the OK action.
 * Otherwise the window saves its position and tells the editor it is closing. Once closed, it
 * notifies the editor again, or clears the prompt when there is no editor and no command, and then
 * tells the panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Runtime;
using Rhino.UI;

namespace BlockEdit.UI
{
  class BlockEditForm : Form
  {
    readonly uint m_doc_serial_number;

    static readonly Dictionary<uint, BlockEditForm> g_form_dictionary = 
      new Dictionary<uint, BlockEditForm>();

    BlockEditForm(uint docSerialNumber)
    {
      m_doc_serial_number = docSerialNumber;
      g_form_dictionary[docSerialNumber] = this;
      InitializeComponent();
      Closing += BlockEditFormClosing;
      Closed += BlockEditFormClosed;
      LoadComplete += delegate
      {
        this.LocalizeAndRestore();
        var editor = CurrentEditor;
        if (editor != null)
          editor.BlockFormLoadComplete();
      };
    }

    public BlockEditPanel FormPanel { get; private set; }

    public static bool UseForm
    {
      get { return HostUtils.RunningOnWindows; }
    }

    public static void ShowForm(RhinoDoc doc)
    {
      if (UseForm)
      {
        var form = TryGet(doc);
        // A visible window for this document is left as it is. A hidden or missing one is replaced
        // by a new window, which overwrites the dictionary entry.
        if (form != null && form.Visible)
          return;
        form = new BlockEditForm(doc.RuntimeSerialNumber)
        {
          Owner = RhinoEtoApp.MainWindow
        };
        if (HostUtils.RunningOnOSX)
        {
          string doc_name = doc.Name;
          if (string.IsNullOrWhiteSpace(doc_name))
            doc_name = LOC.STR("Untitled");
          form.Title = form.Title + " - " + doc_name;
        }
        form.Show();
      }
      else
      {
        BlockEditPanel.ShowAsPanel(doc);
      }
    }

    internal static void CloseForm(Editor editor)
    {
      if (UseForm)
      {
        var form = editor == null ? null : TryGet(editor.DocSerialNumber);
        if (form == null)
          return;
        if (form.Visible)
          form.Close();
      }
      else
      {
        BlockEditPanel.ClosePanel();
      }
    }

    static BlockEditForm TryGet(RhinoDoc doc)
    {
      return doc == null ? null : TryGet(doc.RuntimeSerialNumber);
    }

    static BlockEditForm TryGet(uint docSerialNumber)
    {
      BlockEditForm form;
      g_form_dictionary.TryGetValue(docSerialNumber, out form);
      return form;
    }

    Editor CurrentEditor
    {
      get { return Editor.Get(m_doc_serial_number); }
    }

    void BlockEditFormClosing(object sender, CancelEventArgs e)
    {
      // The check fails when another document is active or a command is running, which keeps the
      // window open.
      if (!FormPanel.OkayToDoButton())
      {
        e.Cancel = true;
        return;
      }

      this.SavePosition();

      // Enable layer & object snap and stuff.
      var editor = CurrentEditor;
      if (editor != null)
        editor.BlockEditFormClosing(FormPanel.OkButtonClosed);
    }

    void BlockEditFormClosed(object sender, EventArgs e)
    {
      if (g_form_dictionary.ContainsKey(m_doc_serial_number))
        g_form_dictionary.Remove(m_doc_serial_number);
      var editor = Editor.Get(m_doc_serial_number);
      if (editor != null)
        editor.BlockEditFormClosed(FormPanel.OkButtonClosed);
      else if (!Rhino.Commands.Command.InCommand())
          RhinoApp.SetCommandPrompt(string.Empty);
      // PanelClosed returns at once for a panel owned by a form.
      FormPanel.PanelClosed();
    }

    void InitializeComponent()
    {
      Title = LOC.STR("Block Edit", this);

      Maximizable = false;
      Minimizable = false;

      FormPanel = new BlockEditPanel(m_doc_serial_number, this);

      MinimumSize = FormPanel.MinimumSize;
      ShowInTaskbar = false;

      Content = FormPanel;
    }
  }
}
