/*
 * Hidden, transparent command that builds a new IgesOptions, passes it by reference to the
 * plug-in's type-details dialog and returns that dialog's command result unchanged.
 */
using Rhino;
using Rhino.Commands;

namespace export_IGES
{
  [CommandStyle(Style.Hidden | Style.Transparent)]
  public class ExportIgesPlugInEditTypeDetailsCommand : Command
  {
    public ExportIgesPlugInEditTypeDetailsCommand()
    {
    }
    public override string EnglishName { get { return "TestExportIGESPlugInEditTypeDetailsDialog"; } }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      IgesOptions options = new IgesOptions();
      return ExportIgesPlugIn.Instance.ShowEditTypeDetailsDialog(ref options);
    }
  }
}
