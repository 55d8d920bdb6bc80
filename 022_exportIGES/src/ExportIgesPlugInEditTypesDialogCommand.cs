/*
 * Hidden, transparent command that shows the plug-in's edit-types dialog with true and reports
 * Success only when the dialog returns IgesDialogResult.Success; every other outcome is returned
 * as Result.Cancel.
 */
using Rhino;
using Rhino.Commands;

namespace export_IGES
{
  [CommandStyle(Style.Hidden | Style.Transparent)]
  public class ExportIgesPlugInEditTypesDialogCommand : Command
  {
    public ExportIgesPlugInEditTypesDialogCommand()
    {
    }
    public override string EnglishName { get { return "TestExportIGESPlugInEditTypesDialog"; } }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      IgesDialogResult rc = ExportIgesPlugIn.Instance.ShowEditTypesDialog(true);
      return (rc == IgesDialogResult.Success) ? Result.Success : Result.Cancel;
    }
  }
}
