/*
 * A hidden Rhino command that hands removal of objects from the block being edited in place to the
 * document's Editor. It returns Cancel without calling the editor when the SubCommand check fails.
 */
using System;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Commands;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;

#pragma warning disable 1591

namespace BlockEdit.Commands
{
    [Guid("c3db1a7b-a18a-44cc-adcc-9f2d5584bca3")]
    [CommandStyle(Style.Hidden | Style.DoNotRepeat | Style.NotUndoable)]
    public class RemoveObjects : SubCommand
    {
        public RemoveObjects()
        {
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName => LOC.COMMANDNAME("BlockEditRemoveObjects");

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if(IsOkayToRunCommand(doc, mode))
                return GetEditor(doc).RemoveObjects(mode);
            return Result.Cancel;
        }
    }
}
