/*
 * Base class for the hidden BlockEdit helper commands. It finds the Editor registered for a
 * document by runtime serial number and gates each run on that editor's state. A refusal is shown
 * as a dialog in interactive mode and as a command-line message otherwise.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;

#pragma warning disable 1591

namespace BlockEdit.Commands
{
    [CommandStyle(Style.Hidden | Style.DoNotRepeat | Style.NotUndoable)]
    public abstract class SubCommand : UiCommand
    {
        protected SubCommand()
        {
        }

        protected bool IsOkayToRunCommand(RhinoDoc doc, RunMode mode)
        {
            Editor editor = GetEditor(doc);
            if (null == editor)
                return false;

            EditItem editItem = editor.Collection.EditItem;
            // A null EditItem passes this check; only a selected item whose model is not yet
            // prepared for edit is refused.
            if (null != editItem && !editor.Collection.ModelPreparedForEdit)
            {
                string error = Rhino.UI.LOC.STR("Command only allowed when in InPlaceBlockEdit mode", this);
                if(RunMode.Interactive == mode)
                    Dialogs.ShowMessage(error, Rhino.UI.LOC.STR("Add Objects Error", this), ShowMessageButton.OK, ShowMessageIcon.Error);
                else
                    RhinoApp.WriteLine(error);

                return false;
            }
            return true;
        }

        internal Editor GetEditor(RhinoDoc doc) => Editor.Get(doc.RuntimeSerialNumber);
    }
}
