/*
 * Registers a hidden, non-repeating Rhino command that hands the adding of objects to the block
 * being edited in place over to the document's Editor, after the shared SubCommand check confirms
 * an editor exists and edit mode is ready; otherwise it returns Cancel.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;


#pragma warning disable 1591

namespace BlockEdit.Commands
{
    [System.Runtime.InteropServices.Guid("f033a332-9c51-4219-b882-e00e4e092d92")]
    [CommandStyle(Style.Hidden | Style.DoNotRepeat | Style.NotUndoable)]
    public class AddObjects : SubCommand
    {
        public AddObjects()
        {
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return LOC.COMMANDNAME("BlockEditAddObjects"); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (IsOkayToRunCommand(doc, mode))
                return GetEditor(doc).AddObjects(mode);

            return Result.Cancel;
        }
    }
}
