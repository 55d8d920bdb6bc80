/*
 * A hidden Rhino command that hands picking a new insertion point for the block under in-place
 * edit to the document's Editor. It is guarded by the SubCommand check, so it returns Cancel when
 * no editor exists or edit mode is not ready.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;


#pragma warning disable 1591

namespace BlockEdit.Commands
{
    [System.Runtime.InteropServices.Guid("5776361d-2eb1-449c-af07-1da8b81d59fe")]
    [CommandStyle(Style.Hidden | Style.DoNotRepeat | Style.NotUndoable)]
    public class PickInsertionPoint : SubCommand
    {
        public PickInsertionPoint()
        {
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return LOC.COMMANDNAME("BlockEditPickInsertionPoint"); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (IsOkayToRunCommand(doc, mode))
                return GetEditor(doc).PickInsertionPoint(mode);

            return Result.Cancel;
        }
    }
}
