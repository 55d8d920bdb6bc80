/*
 * Undo record for a state appended to a document's state server. The constructor archives the new
 * state and its index. Undo removes the entry at that index, and redo rebuilds a fresh state from
 * the archive and inserts it back at the same index. The index is written with the archive, so the
 * action survives being saved and read back.
 */
using System;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Undo.Actions
{
    public class GH_AddStateAction : GH_ArchivedUndoAction
    {
        private int m_index = -1;

        public GH_AddStateAction(int index, GH_State state)
        {
            if (index < 0) throw new IndexOutOfRangeException("index too low");
            if (state == null) throw new ArgumentNullException("state");

            m_index = index;
            Serialize(state);
        }

        protected override void Internal_Undo(GH_Document doc)
        {
            doc.StateServer.RemoveAt(m_index);
        }
        protected override void Internal_Redo(GH_Document doc)
        {
            GH_State state = new GH_State();
            Deserialize(state);
            doc.StateServer.Insert(m_index, state);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetInt32("StateIndex", m_index);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            reader.TryGetInt32("StateIndex", ref m_index);
            return base.Read(reader);
        }
    }
}
