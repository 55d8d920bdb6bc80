/*
 * Hidden, transparent command that opens the plug-in's simple IGES dialog with true, turning
 * IgesDialogResult.Success into Result.Success and every other result into Result.Cancel.
 */
using Rhino;
using Rhino.Commands;

namespace export_IGES
{
  [CommandStyle(Style.Hidden | Style.Transparent)]
  public class ExportIgesPlugInSimpleDialogCommand : Command
  {
    public ExportIgesPlugInSimpleDialogCommand()
    {
    }
    public override string EnglishName { get { return "TestExportIGESPlugInSimpleDialog"; } }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      IgesDialogResult rc = ExportIgesPlugIn.Instance.ShowSimpleDialog(true);
      return (rc == IgesDialogResult.Success) ? Result.Success : Result.Cancel;
    }
  }
}
