/*
 * Makes a data recorder's RecordData flag undoable by swapping the stored and current values on
 * each undo or redo.
 */
using System;

using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using GH_IO.Serialization;


namespace Grasshopper.Kernel.Special
{
  #region History Record Action


  internal class GH_DataRecorderRecordSettingUndoAction : GH_ObjectUndoAction
  {
    bool m_record;

    public GH_DataRecorderRecordSettingUndoAction(GH_DataRecorder owner)
      : base(owner.InstanceGuid)
    {
      // Captures the flag's value at construction.
      m_record = owner.RecordData;
    }

    /// <summary>
    /// Neither the display nor the solution is expired when the flag changes.
    /// </summary>
    public override bool ExpiresDisplay
    {
      get { return false; }
    }
    public override bool ExpiresSolution
    {
      get { return false; }
    }

    /// <summary>
    /// Swapping makes the action its own inverse, so redo simply repeats it; objects of any other
    /// type are ignored.
    /// </summary>
    protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
    {
      if (obj is GH_DataRecorder)
      {
        GH_DataRecorder item = (GH_DataRecorder)obj;

        bool before = item.RecordData;

        item.RecordData = m_record;
        m_record = before;
      }
    }
    protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
    {
      Object_Undo(doc, obj);
    }
    public override bool Write(GH_IWriter writer)
    {
      writer.SetBoolean("RecordData", m_record);

      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // A missing entry leaves the value captured by the constructor in place.
      reader.TryGetBoolean("RecordData", ref m_record);

      return base.Read(reader);
    }
  }
  #endregion
}
