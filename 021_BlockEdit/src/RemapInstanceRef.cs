using Rhino.DocObjects;
using System;

namespace BlockEdit
{
  /// <summary>
  /// Pairs an instance reference id with the id it is remapped to; both default to Guid.Empty until
  /// set.
  /// </summary>
  class RemapInstanceRef
  {
    public RemapInstanceRef() { }
    public Guid Original { get; set; }
    public Guid Remap { get; set; }
  }

  ///<summary>
  /// This helper object is used to increment/decrement a static counter.
  /// It is sent in as an argument for Rhino.Input.Custom.GetObject.
  /// If the user types in a sub command (like "master", or "executeselected"
  /// the user can also click in the viewport to the selection a different object.  
  /// This mean that GetObject has to check to see if the user is simply selecting 
  /// a new object or if she is really exiting the command.
  /// The way Rhino.Input.Custom.GetObject can check if a sub commmand is in the process 
  /// of running is to use something called a "command flag".  This is a pattern that is
  /// used by Rhino commands that may fork threads in the middle.  All the Rhino commands
  /// that follow this pattern have a static referance counter that is incremented when a 
  /// sub-command is starting and decremented when the sub-command has finished.
  ///</summary>
  class InPlaceEditSubCommandFlag : IDisposable
  {
    /// <summary>
    /// Shared by every flag instance, so nesting two sub-commands keeps IsCommandRunning true until
    /// both are disposed.
    /// </summary>
    static int g_sub_command_running_count;

    public InPlaceEditSubCommandFlag()
    {
      g_sub_command_running_count++;
    }

    public void Dispose()
    {
      // Clamped at zero so an extra Dispose cannot drive the count negative and hide a later
      // running sub-command.
      g_sub_command_running_count = Math.Max(0, g_sub_command_running_count - 1);
    }
    
    public static bool IsCommandRunning => (g_sub_command_running_count > 0);
    
    public static int CommandRunningCount => g_sub_command_running_count;
  }

  ///<summary>Used for nested undo records, if you have nested undos you need
  ///to be careful about clearing the redo list for outer undos.  What we have
  ///to do is calculate a serial number for the new redo record that we will
  ///add and pass it into C->RhinoDoc::ClearUndoRecords()</summary>
  class UndoHelper : IDisposable
  {
    /// <summary>
    /// Holds the document's runtime serial number rather than the document, and Doc looks it up
    /// again on each read.
    /// </summary>
    uint m_doc_sn;
    readonly Editor m_editor;

    public UndoHelper(Rhino.RhinoDoc doc, Editor editor)
    {
      Doc = doc;
      m_editor = editor;
      RecordUndo = 0;
      // Clears redo records from the serial number the editor saved last time, so records of an
      // enclosing undo are kept.
      Doc.ClearUndoRecords(editor.NextUndoRecordSerialNumber, false);
      RecordUndo = Doc.BeginUndoRecord(Rhino.UI.LOC.STR("Block edit", this));
    }

    public void Dispose()
    {
      // Zero means no undo record was begun, so there is nothing to end.
      if (RecordUndo > 0)
      {
        Doc.EndUndoRecord(RecordUndo);
      }
      // Saved for the next UndoHelper, whose constructor clears from this point.
      m_editor.NextUndoRecordSerialNumber = Doc.NextUndoRecordSerialNumber;
    }

    public Rhino.RhinoDoc Doc
    {
      get { return m_doc_sn == 0 ? null : Rhino.RhinoDoc.FromRuntimeSerialNumber(m_doc_sn); }
      private set { m_doc_sn = (value == null) ? 0 : value.RuntimeSerialNumber; }
    }

    public uint RecordUndo { get; set; }
  }


}
