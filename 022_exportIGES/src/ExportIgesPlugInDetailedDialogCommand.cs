/*
 * Hidden, transparent command that opens the plug-in's detailed IGES dialog, passing true, and
 * reports Result.Success only for IgesDialogResult.Success; any other dialog result becomes
 * Result.Cancel.
 */
using Rhino;
using Rhino.Commands;

namespace export_IGES
{
  [CommandStyle(Style.Hidden | Style.Transparent)]
  public class ExportIgesPlugInDetailedDialogCommand : Command
  {
    public ExportIgesPlugInDetailedDialogCommand()
    {
    }
    public override string EnglishName { get { return "TestExportIGESPlugInDetailedDialog"; } }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      IgesDialogResult rc = ExportIgesPlugIn.Instance.ShowDetailedDialog(true);
      return (rc == IgesDialogResult.Success) ? Result.Success : Result.Cancel;
    }
  }
}
