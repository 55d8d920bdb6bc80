/*
 * Hidden, transparent command named IGESExportOptionsDialog that calls the plug-in's UI method
 * with two true arguments and returns its result.
 */
using Rhino;
using Rhino.Commands;

namespace export_IGES
{
  [CommandStyle(Style.Hidden | Style.Transparent)]
  public class ExportIgesPlugInOptionsCommand : Command
  {
    public ExportIgesPlugInOptionsCommand()
    {
    }
    public override string EnglishName { get { return "IGESExportOptionsDialog"; } }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      return ExportIgesPlugIn.Instance.UI(true, true);
    }
  }
}
