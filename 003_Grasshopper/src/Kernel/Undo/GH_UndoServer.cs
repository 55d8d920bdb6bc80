using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Undo
{
  /// <summary>
  /// Keeps the undo and redo stacks of one document. The server does not record anything by itself;
  /// objects push records when they change, and PerformUndo/PerformRedo replay them.
  /// The most recent record is always at index 0 of either stack.
  /// </summary>
  public class GH_UndoServer
  {
    private readonly GH_Document m_doc;
    private readonly List<GH_UndoRecord> m_undo = new List<GH_UndoRecord>();
    private readonly List<GH_UndoRecord> m_redo = new List<GH_UndoRecord>();

    public GH_UndoServer(GH_Document owner)
    {
      m_doc = owner;
    }

    #region properties
    public int UndoCount
    {
      get { return m_undo.Count; }
    }
    public int RedoCount
    {
      get { return m_redo.Count; }
    }
    /// <summary>
    /// Name of the record the next undo will revert, or null when there is none.
    /// </summary>
    public string FirstUndoName
    {
      get { return m_undo.Count == 0 ? null : m_undo[0].Name; }
    }
    /// <summary>
    /// Name of the record the next redo will repeat, or null when there is none.
    /// </summary>
    public string FirstRedoName
    {
      get { return m_redo.Count == 0 ? null : m_redo[0].Name; }
    }
    #endregion

    #region recording
    /// <summary>
    /// Puts a record on top of the undo stack. Any new record clears the redo stack.
    /// </summary>
    public void PushUndoRecord(GH_UndoRecord record)
    {
      if (record == null) return;

      if (m_redo.Count > 0)
      {
        m_redo.Clear();
        m_doc.OnUndoStateChanged(GH_UndoOperation.ClearRedoStack, null);
      }

      m_undo.Insert(0, record);

      m_doc.OnUndoStateChanged(GH_UndoOperation.RecordAdded, record);
    }
    /// <summary>
    /// Records a single action under a name and returns the ID of the new record.
    /// </summary>
    public Guid PushUndoRecord(string name, IGH_UndoAction action)
    {
      GH_UndoRecord record = new GH_UndoRecord(name, action);
      PushUndoRecord(record);
      return record.Guid;
    }
    /// <summary>
    /// Removes the record with this ID from either stack (for example an edit that was cancelled).
    /// </summary>
    public bool RemoveRecord(Guid id)
    {
      foreach (List<GH_UndoRecord> stack in new[] { m_undo, m_redo })
        for (int i = 0; i < stack.Count; i++)
        {
          if (stack[i].Guid != id) continue;
          GH_UndoRecord record = stack[i];
          stack.RemoveAt(i);
          m_doc.OnUndoStateChanged(GH_UndoOperation.RecordRemoved, record);
          return true;
        }
      return false;
    }
    /// <summary>
    /// Empties both stacks.
    /// </summary>
    public void Clear()
    {
      m_undo.Clear();
      m_doc.OnUndoStateChanged(GH_UndoOperation.ClearUndoStack, null);
      m_redo.Clear();
      m_doc.OnUndoStateChanged(GH_UndoOperation.ClearRedoStack, null);
    }
    #endregion

    #region undo/redo
    /// <summary>
    /// Reverts the top record of the undo stack and moves it onto the redo stack.
    /// </summary>
    public void PerformUndo()
    {
      if (m_undo.Count == 0) return;
      GH_UndoRecord record = m_undo[0];
      m_undo.RemoveAt(0);

      record.Undo(m_doc);
      m_redo.Insert(0, record);
      AfterReplay(GH_UndoOperation.Undo, record);
    }
    /// <summary>
    /// Repeats the top record of the redo stack and moves it back onto the undo stack.
    /// </summary>
    public void PerformRedo()
    {
      if (m_redo.Count == 0) return;
      GH_UndoRecord record = m_redo[0];
      m_redo.RemoveAt(0);

      record.Redo(m_doc);
      m_undo.Insert(0, record);
      AfterReplay(GH_UndoOperation.Redo, record);
    }
    private void AfterReplay(GH_UndoOperation operation, GH_UndoRecord record)
    {
      m_doc.Modified();
      m_doc.OnUndoStateChanged(operation, record);

      if (record.ExpiresSolution)
        m_doc.NewSolution(false);
      else if (record.ExpiresDisplay)
        Instances.RedrawCanvas();
    }
    #endregion

    /// <summary>
    /// Writes both stacks, most recent record first.
    /// </summary>
    public void AppendToDebugLog(GH_DebugDescriptionWriter writer)
    {
      writer.CreateBlock("Undo Server");
      try
      {
        writer.WriteLine("Undo records: {0}", m_undo.Count);
        foreach (GH_UndoRecord record in m_undo)
          writer.WriteLine("  {0} ({1} actions, {2:HH:mm:ss})", record.Name, record.ActionCount, record.Time);
        writer.WriteLine("Redo records: {0}", m_redo.Count);
        foreach (GH_UndoRecord record in m_redo)
          writer.WriteLine("  {0} ({1} actions, {2:HH:mm:ss})", record.Name, record.ActionCount, record.Time);
      }
      finally
      {
        writer.CloseBlock();
      }
    }
  }
}
