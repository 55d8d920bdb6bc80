/*
 * Serialisable undo step run against a GH_Document, flagging solution or display expiry and
 * reporting its state.
 */
using GH_IO;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Undo
{
    public interface IGH_UndoAction : GH_ISerializable
    {
        bool ExpiresSolution { get; }
        bool ExpiresDisplay { get; }
        GH_UndoState State { get; }
        void Undo(GH_Document doc);
        void Redo(GH_Document doc);
    }
}
