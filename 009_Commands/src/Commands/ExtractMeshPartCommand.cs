/*
 * Runs the connected-face command in its mesh-part mode, which grows faces across edges and takes
 * options at the command line.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;

namespace Commands.Commands
{
  public class ExtractMeshPartCommand : ExtractConnectedMeshFacesCommand
  {
    public ExtractMeshPartCommand()
    {
    }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("ExtractMeshPart"); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      ExtractMeshPart = true;
      return base.RunCommand(doc, mode);
    }
  }
}
