/*
 * Undo record for the persistent data of a typed persistent parameter. The data tree is written to
 * a binary chunk, or kept as null when the parameter holds no persistent values. Undo snapshots
 * the current data, clears the tree, reloads the stored bytes if there are any, and expires the
 * parameter. It then keeps the snapshot, so redo, which calls undo, swaps back.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Undo.Actions
{
    public class GH_PersistentDataAction<T> : GH_ObjectUndoAction where T : class, IGH_Goo
    {
        private byte[] m_data;

        public GH_PersistentDataAction(GH_PersistentParam<T> obj)
            : base(obj.InstanceGuid)
        {
            m_data = SerializePersistentData(obj);
        }

        public override bool ExpiresSolution
        {
            get { return true; }
        }

        private byte[] SerializePersistentData(GH_PersistentParam<T> obj)
        {
            // Null stands for an empty tree, so undoing to it just leaves the cleared data.
            if (obj.PersistentDataCount == 0) return null;

            GH_IO.Serialization.GH_LooseChunk chunk = new GH_IO.Serialization.GH_LooseChunk("persistent_data");
            obj.PersistentData.Write(chunk);

            return chunk.Serialize_Binary();
        }

        protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
        {
            if (!(obj is GH_PersistentParam<T>)) throw new GH_UndoException("Parameter is of a wrong type");
            GH_PersistentParam<T> param = (GH_PersistentParam<T>)obj;

            byte[] redo = SerializePersistentData(param);
            param.PersistentData.Clear();
            if (m_data != null)
            {
                GH_IO.Serialization.GH_LooseChunk chunk = new GH_IO.Serialization.GH_LooseChunk("persistent_data");
                chunk.Deserialize_Binary(m_data);

                param.PersistentData.Read(chunk);
            }
            param.ExpireSolution(false);

            m_data = redo;
        }

        protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
        {
            Object_Undo(doc, obj);
        }
    }
}
