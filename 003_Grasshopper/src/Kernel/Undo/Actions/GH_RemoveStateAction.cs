/*
 * Undo record for a state deleted from a document's state server, the mirror of the add-state
 * action. The constructor archives the removed state and its index. Undo rebuilds the state from
 * the archive and inserts it at that index, and redo removes the entry at that index again. The
 * index is saved with the archive, so it persists across write and read.
 */
using System;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Undo.Actions
{
    public class GH_RemoveStateAction : GH_ArchivedUndoAction
    {
        private int m_index = -1;

        public GH_RemoveStateAction(int index, GH_State state)
        {
            if (index < 0) throw new IndexOutOfRangeException("index too low");
            if (state == null) throw new ArgumentNullException("state");

            m_index = index;
            Serialize(state);
        }

        protected override void Internal_Undo(GH_Document doc)
        {
            GH_State state = new GH_State();
            Deserialize(state);
            doc.StateServer.Insert(m_index, state);
        }
        protected override void Internal_Redo(GH_Document doc)
        {
            doc.StateServer.RemoveAt(m_index);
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
