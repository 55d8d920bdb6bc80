/*
 * Modal wait dialog used in two ways. Given a process, it refuses to close until that process
 * exits, so the caller blocks while the linked file is edited elsewhere. Given a file name,
 * OpenFile opens the file in this session while the dialog is up and returns the document. The
 * document is tracked by its runtime serial number through the BeginOpenDocument and
 * EndOpenDocument events. A UITimer closes the dialog once opening finishes or if it never starts.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.UI;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace BlockEdit.UI
{

  class ShellExecuteForm : Dialog
  {
    readonly string m_file_name;
    uint m_edit_doc_id;
    UITimer m_file_open_timer;

    private ShellExecuteForm(Process process)
    {
      Process = process;
      InitializeComponent();
      Closing += ShellExecuteFormClosing;
      process.EnableRaisingEvents = true;
      // Exited is raised off the UI thread, so the close is marshalled with AsyncInvoke;
      // CloseDialog sets CanClose, which lets the Closing handler allow it.
      process.Exited += (sender, args) => Application.Instance.AsyncInvoke(CloseDialog);
    }

    private ShellExecuteForm(string fileName)
    {
      m_file_name = fileName;
      InitializeComponent();
      // Subscribed before the dialog is shown so the open started in OnFormShown is observed; the
      // Closed handler removes both subscriptions.
      RhinoDoc.BeginOpenDocument += OnBeginOpenDocument;

      Shown += OnFormShown;
      Closed += (e, ac) =>
        {
          RhinoDoc.BeginOpenDocument -= OnBeginOpenDocument;
          RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
        };
    }
    
    public static void ShowForm(Process process)
    {
      using (var dlg = new ShellExecuteForm(process))
      {
        dlg.ShowModal(RhinoEtoApp.MainWindow);
      }
    }

    Process Process { get; set; }


    void ShellExecuteFormClosing(object sender, CancelEventArgs e)
    {
      if (CanClose || (Process != null && Process.HasExited))
        return;

      e.Cancel = true;
    }

    public static RhinoDoc OpenFile(string fileName)
    {
      // A blank or nonexistent path returns null without showing the dialog.
      if(string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
      {
        return null;
      }
      using(var dlg = new ShellExecuteForm(fileName))
      {
        dlg.ShowModal(RhinoEtoApp.MainWindow );
        return dlg.Document;
      }
    }

    public RhinoDoc Document
    {
      get
      {
        return RhinoDoc.FromRuntimeSerialNumber(m_edit_doc_id);
      }
    }

    void OnFormShown(object sender, EventArgs e)
    {
      Shown -= OnFormShown;
      // Fallback timer: if no document id has been recorded when it fires after 10 seconds, the
      // dialog closes and OpenFile returns no document.
      m_file_open_timer= new UITimer();
      m_file_open_timer.Interval = 10;
      m_file_open_timer.Elapsed += (object af, EventArgs ac) =>
      {
        KillTimer();
        if( m_edit_doc_id == 0)
        {
          CloseDialog();
        }
      };
      m_file_open_timer.Start();

      bool opened;
      RhinoDoc doc = RhinoDoc.Open(m_file_name, out opened);
      if (doc == null)
      {
        return;
      }
      // A non-zero id means OnBeginOpenDocument already matched this file, and OnEndOpenDocument
      // will schedule the close.
      if (m_edit_doc_id > 0)
      {
        return;
      }
      KillTimer();
      m_edit_doc_id = doc.RuntimeSerialNumber;
      CloseDialog(1);
    }

    /// <summary>
    /// Replaces any running timer with a one-shot timer that closes the dialog after
    /// delayInSeconds.
    /// </summary>
    void CloseDialog(int delayInSeconds)
    {
      KillTimer();
      m_file_open_timer = new UITimer();
      m_file_open_timer.Interval = delayInSeconds;
      m_file_open_timer.Elapsed += (object e, EventArgs ac) =>
      {
        KillTimer();
        CloseDialog();
      };
      m_file_open_timer.Start();
    }

    void KillTimer()
    {
      if (m_file_open_timer == null)
      {
        return;
      }
      // The field is cleared before the timer is stopped, so a nested call finds no timer.
      var t = m_file_open_timer;
      m_file_open_timer = null;
      t.Stop();
      t.Dispose();
    }

    void OnBeginOpenDocument(object sender, DocumentEventArgs e)
    {
      if (e.Document == null || string.IsNullOrWhiteSpace(e.Document.Path))
        return;

      // Not our file, just return
      if (!m_file_name.Equals(e.Document.Path, StringComparison.Ordinal))
      {
        return;
      }
      KillTimer();
      m_edit_doc_id = e.Document.RuntimeSerialNumber;
      // Switches from waiting for the open to start to waiting for it to finish.
      RhinoDoc.BeginOpenDocument -= OnBeginOpenDocument;
      RhinoDoc.EndOpenDocument += OnEndOpenDocument;
    }

    void OnEndOpenDocument(object sender, DocumentEventArgs e)
    {
      if (e.Document != null && e.Document.RuntimeSerialNumber == m_edit_doc_id)
      {
        RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
        CloseDialog(1);
      }
    }

    void CloseDialog()
    {
      CanClose = true;
      Close();
    }

    bool CanClose { get; set; }

    void InitializeComponent()
    {
      Title = Rhino.UI.LOC.STR("Editing Linked Block", this);

      Resizable = false;
      
      ShowInTaskbar = false;

      MessageLabel = new Label { Text = Rhino.UI.LOC.STR("Wating for the instance of Rhino which is editing the linked block to close.", this) };

      MainLaout = new TableLayout
      {
        Padding = new Padding(20, 40),
        Spacing = new Size(5, 5),
        Rows = { new TableRow(MessageLabel) }
      };

      Content = MainLaout;
    }

    TableLayout MainLaout { get; set; }

    Label MessageLabel { get; set; }
  }
}
