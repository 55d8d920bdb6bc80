// The host example's own Export command (the host program is not part of this project): the selected
// objects go to the file named (scripted, on the line: -Export out.igs), written by the loaded
// file-export plug-in whose file types list its extension; scripted, the plug-in shows no dialog and
// reads its options from the command line. The result is printed.
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Host
{
  class ExportCommand : Command
  {
    public override string EnglishName { get { return "Export"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      int count = doc.Objects.GetSelectedObjects().Count();
      if (count == 0) { RhinoApp.WriteLine("No objects are selected: select the objects to export first."); return Result.Nothing; }
      string filename = null;
      var rc = Rhino.Input.RhinoGet.GetString("File name to export", false, ref filename);
      if (rc != Result.Success) return rc;
      var options = new Rhino.FileIO.FileWriteOptions { SuppressDialogBoxes = mode == RunMode.Scripted, WriteSelectedObjectsOnly = true };
      var written = FileExportPlugIn.Export(filename, doc, options);
      if (written == null) RhinoApp.WriteLine("No plug-in exports files of the type of " + filename);
      else RhinoApp.WriteLine((written == WriteFileResult.Success ? "Exported {0} objects to {1}" : "Unable to export {0} objects to {1}"), count, filename);
      return written == WriteFileResult.Success ? Result.Success : Result.Failure;
    }
  }
}
