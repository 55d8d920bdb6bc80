using System;
using GH_IO;
using GH_IO.Serialization;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Undo
{
  /// <summary>
  /// Defines an undo action.
  /// <para>Each undo action knows how to <see cref="Undo"/> and <see cref="Redo"/> individual changes.</para>
  /// </summary>
  public abstract class GH_UndoAction : IGH_UndoAction, GH_ISerializable
  {
    private GH_UndoState m_state;

    /// <summary>
    /// Undo a change stored by this action.
    /// </summary>
    protected abstract void Internal_Undo(GH_Document doc);

    /// <summary>
    /// Redo a change stored by this action.
    /// </summary>
    protected abstract void Internal_Redo(GH_Document doc);

    protected GH_UndoAction()
    {
    }

    /// <summary>
    /// Gets the internal state of this undo action.
    /// </summary>
    public GH_UndoState State
    {
      get { return m_state; }
    }

    public virtual bool ExpiresDisplay
    {
      get { return false; }
    }

    public virtual bool ExpiresSolution
    {
      get { return false; }
    }

    /// <summary>
    /// Performs the Undo operation.
    /// </summary>
    public void Undo(GH_Document doc)
    {
      // Each action goes back and forth in turn: two Undo calls in a row throw.
      if (m_state == GH_UndoState.redo) { throw new GH_UndoException("Conflicting Undo state."); }
      // The state is flipped before the work is done, so if Internal_Undo throws the action still
      // reads as undone.
      m_state = GH_UndoState.redo;
      Internal_Undo(doc);
    }

    /// <summary>
    /// Performs the Redo operation.
    /// </summary>
    public void Redo(GH_Document doc)
    {
      if (m_state == GH_UndoState.undo) { throw new GH_UndoException("Conflicting Redo state."); }
      m_state = GH_UndoState.undo;
      Internal_Redo(doc);
    }

    /// <summary>
    /// The state is stored as 0 for undo and 1 for redo; Read takes the same codes and rejects
    /// others.
    /// </summary>
    public virtual bool Write(GH_IWriter writer)
    {
      switch (m_state)
      {
        case GH_UndoState.undo:
          writer.SetInt32("__state", 0);
          break;
        case GH_UndoState.redo:
          writer.SetInt32("__state", 1);
          break;
        default:
          throw new Exception("Unknown Undo State flag");
      }
      return true;
    }
    public virtual bool Read(GH_IReader reader)
    {
      switch (reader.GetInt32("__state"))
      {
        case 0:
          m_state = GH_UndoState.undo;
          break;
        case 1:
          m_state = GH_UndoState.redo;
          break;
        default:
          throw new Exception("Invalid Undo State flag");
      }
      return true;
    }
  }

  public abstract class GH_ObjectUndoAction : GH_UndoAction
  {
    private Guid m_object_id;
    
    protected abstract void Object_Undo(GH_Document doc, IGH_DocumentObject obj);
    protected abstract void Object_Redo(GH_Document doc, IGH_DocumentObject obj);

    protected GH_ObjectUndoAction(Guid object_id)
    {
      m_object_id = object_id;
    }
    
    protected override void Internal_Undo(GH_Document doc)
    {
      // The object is looked up by id every time, so the action does not hold a reference that
      // could go stale.
      IGH_DocumentObject obj = doc.FindObject(m_object_id, false);
      // A missing target throws rather than skipping, so a record cannot be partly applied without
      // notice.
      if (obj == null) { throw new NullReferenceException("Undo target object could not be found"); }
      Object_Undo(doc, obj);
    }
    protected override void Internal_Redo(GH_Document doc)
    {
      IGH_DocumentObject obj = doc.FindObject(m_object_id, false);
      if (obj == null) { throw new NullReferenceException("Redo target object could not be found"); }
      Object_Redo(doc, obj);
    }
  }

  /// <summary>
  /// Defines an undo action that features chunk serialization.
  /// Use this as a base class from your undo action if you need to store information that changes over time.
  /// </summary>
  public abstract class GH_ArchivedUndoAction : GH_UndoAction
  {
    protected byte[] m_data;

    protected GH_ArchivedUndoAction()
    {
    }

    protected void Deserialize(GH_ISerializable obj)
    {
      if (obj == null) { throw new ArgumentNullException("obj"); }
      // A null or empty buffer both mean nothing was serialized yet.
      if (m_data == null) { throw new NullReferenceException("Undo Data does not exist"); }
      if (m_data.Length == 0) { throw new NullReferenceException("Undo Data does not exist"); }
      GH_LooseChunk arc = new GH_LooseChunk("data");
      arc.Deserialize_Binary(m_data);
      obj.Read(arc);
    }
    protected void Serialize(GH_ISerializable obj)
    {
      if (obj == null) { throw new ArgumentNullException("obj"); }
      m_data = SerializeToByteArray(obj);
    }
    protected byte[] SerializeToByteArray(GH_ISerializable obj)
    {
      if (obj == null) { throw new ArgumentNullException("obj"); }
      GH_LooseChunk arc = new GH_LooseChunk("data");
      // A Write that returns false throws, and m_data keeps its earlier contents.
      if (!obj.Write(arc)) { throw new GH_UndoException("Object failed to serialize itself"); }
      return arc.Serialize_Binary();
    }

    public override bool Write(GH_IWriter writer)
    {
      // The data is written first, then the base writes the state flag.
      writer.SetByteArray("__data", m_data);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      m_data = reader.GetByteArray("__data");
      return base.Read(reader);
    }
  }
}
