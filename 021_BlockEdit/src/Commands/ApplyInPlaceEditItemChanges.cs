/*
 * A hidden Rhino command that asks the document's Editor to apply the changes made during an
 * in-place block edit. It runs only when the SubCommand check passes and returns Cancel otherwise.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;


#pragma warning disable 1591

namespace BlockEdit.Commands
{
    /// <summary>
    /// Rhino identifies the command by this Guid, so the value must stay unique and unchanged.
    /// </summary>
    [System.Runtime.InteropServices.Guid("adae4b88-4899-4a00-a5fc-542e72663ca0")]
    [CommandStyle(Style.Hidden | Style.DoNotRepeat | Style.NotUndoable)]
    public class ApplyInPlaceEditItemChanges : SubCommand
    {
        public ApplyInPlaceEditItemChanges()
        {
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return LOC.COMMANDNAME("BlockEditApplyInPlaceEditItemChanges"); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (IsOkayToRunCommand(doc, mode))
                return GetEditor(doc).ApplyInPlaceEditItemChangesCommand(mode);

            return Result.Cancel;
        }
    }
}
