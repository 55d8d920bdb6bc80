using System;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.UI;

using UiCommand = Rhino.Commands.Command;

#pragma warning disable 1591

namespace BlockEdit.Commands
{
    [System.Runtime.InteropServices.Guid("dd171fc6-2b66-468c-870c-687fa0617da5")]
    [CommandStyle(Style.NotUndoable)]
    public class BlockEditCommand : UiCommand
    {
        public BlockEditCommand()
        {
            // The instance is captured here when the command is constructed, so it stays null
            // until then and DoHelp does nothing before that.
            Instance = this;
        }

        ///<summary>The one and only instance of this command</summary>
        public static BlockEditCommand Instance
        {
            get; private set;
        }

        ///<summary>Display Rhino help for the BlockEdit command.</summary>
        public static void DoHelp()
        {
            if (null != Instance)
                DisplayHelp(Instance.Id);
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return LOC.COMMANDNAME("BlockEdit"); }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The editor is looked up by the document's runtime serial number; when this document
            // has no editor the command reports Failure rather than Cancel.
            Editor e = Editor.Get(doc.RuntimeSerialNumber);
            Result rc = (null == e) ? Result.Failure : e.InPlaceEdit(mode);
            return rc;
        }
    }
}
