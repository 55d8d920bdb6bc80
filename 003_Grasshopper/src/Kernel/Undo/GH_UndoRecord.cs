using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Undo
{
  /// <summary>
  /// Defines an undo record. An undo record is used to group undo actions.
  /// <para>GH_UndoRecord represents a single atomic action on Grasshopper. The record contains one or more GH_UndoActions.
  /// It knows how to <see cref="Undo"/> and <see cref="Redo"/> all the logical records it contains.</para>
  /// </summary>
  public class GH_UndoRecord
  {
    private GH_UndoState m_state;
    private List<IGH_UndoAction> m_actions;

    private string m_name = string.Empty;
    /// <summary>
    /// Each record gets a fresh id and creation time when constructed.
    /// </summary>
    private Guid m_guid = Guid.NewGuid();
    private DateTime m_time = DateTime.Now;

    public GH_UndoRecord()
    {
      m_name = "undo";
      m_state = GH_UndoState.undo;
      m_actions = new List<IGH_UndoAction>();
    }
    public GH_UndoRecord(string name)
    {
      m_name = name;
      m_state = GH_UndoState.undo;
      m_actions = new List<IGH_UndoAction>();
    }
    public GH_UndoRecord(string name, IGH_UndoAction action)
    {
      m_name = name;
      m_state = GH_UndoState.undo;
      // A null action is added as it is; Undo and Redo would then fail on it.
      m_actions = new List<IGH_UndoAction>(1);
      m_actions.Add(action);
    }
    public GH_UndoRecord(string name, params IGH_UndoAction[] actions)
    {
      m_name = name;
      m_state = GH_UndoState.undo;
      m_actions = new List<IGH_UndoAction>();
      // A null array or sequence gives an empty record instead of throwing.
      if (actions != null)
        m_actions.AddRange(actions);
    }
    public GH_UndoRecord(string name, IEnumerable<IGH_UndoAction> actions)
    {
      m_name = name;
      m_state = GH_UndoState.undo;
      m_actions = new List<IGH_UndoAction>();
      if (actions != null)
        m_actions.AddRange(actions);
    }

    /// <summary>
    /// Gets or sets the Name of this record. The Name is used for informational purposes only.
    /// </summary>
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }
    /// <summary>
    /// Gets the Unique Identifier of this record.
    /// </summary>
    public Guid Guid
    {
      get { return m_guid; }
    }
    /// <summary>
    /// Gets the time of creation of this undo record.
    /// </summary>
    public DateTime Time
    {
      get { return m_time; }
    }

    /// <summary>
    /// Gets the internal state of this undo record.
    /// </summary>
    public GH_UndoState State
    {
      get { return m_state; }
    }
    /// <summary>
    /// Gets the number of actions this record contains.
    /// </summary>
    public int ActionCount
    {
      get { return m_actions.Count; }
    }
    /// <summary>
    /// Queries this record and its children.
    /// </summary>
    public bool ExpiresDisplay
    {
      get
      {
        foreach (IGH_UndoAction action in m_actions)
        {
          if (action.ExpiresDisplay)
            return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Queries this record and its children.
    /// </summary>
    public bool ExpiresSolution
    {
      get
      {
        foreach (IGH_UndoAction action in m_actions)
        {
          if (action.ExpiresSolution)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Resets the creation time of this record to now.
    /// </summary>
    internal void ResetTime()
    {
      m_time = DateTime.Now;
    }

    /// <summary>
    /// Gets the list of actions registered with this record.
    /// </summary>
    public IList<IGH_UndoAction> Actions
    {
      // The live list is returned, so callers can change the actions directly.
      get { return m_actions; }
    }

    /// <summary>
    /// Add an action to this record.
    /// Calling <see cref="Undo"/> or <see cref="Redo"/> on this record will affect all actions.
    /// </summary>
    /// <param name="action"></param>
    public void AddAction(IGH_UndoAction action)
    {
      m_actions.Add(action);
    }
    /// <summary>
    /// Perform an undo operation on this record. Undo actions are traversed in reverse.
    /// </summary>
    /// <param name="doc">Active document</param>
    /// <exception cref="GH_UndoException"/>
    public void Undo(GH_Document doc)
    {
      if (m_state == GH_UndoState.redo) { throw new GH_UndoException("Conflicting Undo state."); }
      // The state flips before any action runs; if one throws partway, the record is marked undone
      // while later actions are not.
      m_state = GH_UndoState.redo;
      // Actions are undone last to first, so each one sees the document as it was just after it
      // was recorded.
      for (int i = m_actions.Count - 1; i >= 0; i--)
      {
        m_actions[i].Undo(doc);
      }
    }
    /// <summary>
    /// Perform a redo operation on this record. Redo actions are traversed in order.
    /// </summary>
    /// <param name="doc">Active document</param>
    /// <exception cref="GH_UndoException"/>
    public void Redo(GH_Document doc)
    {
      if (m_state == GH_UndoState.undo) { throw new GH_UndoException("Conflicting Redo state."); }
      m_state = GH_UndoState.undo;
      // Redo runs in recorded order, repeating the original sequence.
      for (int i = 0; i < m_actions.Count; i++)
      {
        m_actions[i].Redo(doc);
      }
    }
  }
}
