/*
 * Runs the connected-face extraction. It reads the saved options, has the user pick faces, lets
 * them adjust options in a dialog or at the command line, saves the options back, and adds the
 * result to the document.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Command = Rhino.Commands.Command;

namespace Commands.Commands
{
  public class ExtractConnectedMeshFacesCommand : Command
  {
    /// <summary>
    /// When true, the selection mode is forced to 2, which grows faces across edges, and options
    /// are always taken at the command line.
    /// </summary>
    public bool ExtractMeshPart { get; set; }

    public ExtractConnectedMeshFacesCommand()
    {
    }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("ExtractConnectedMeshFaces"); }
    }

    double AngleBetween
    {
      get {return Settings.GetDouble("AngleBetween", 0.0);}
      set { Settings.SetDouble("AngleBetween", value); }
    }
    bool SelectFacesBy
    {
      get { return Settings.GetBool("SelectFacesBy", false); }
      set { Settings.SetBool("SelectFacesBy", value); }
    }
    bool GetBorder
    {
      get { return Settings.GetBool("GetBorder", false); }
      set { Settings.SetBool("GetBorder", value); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      ExtractConnectedMeshFacesViewModel context = new ExtractConnectedMeshFacesViewModel(doc, AngleBetween, ExtractMeshPart ? 2 : (SelectFacesBy ? 1 : 0), GetBorder);

      // The selection comes first, and the command ends with its result if no faces were picked or
      // picking was cancelled.
      Result rc = context.EditSelection();
      if (rc != Result.Success)
        return rc;

      if (ExtractMeshPart || mode == RunMode.Scripted)
      {
        rc = context.CommandLine(RunMode.Scripted == mode);
      }
      else
      {
        rc = context.Dialog();
      }

      if (rc != Result.Success)
        return rc;

      // Options are saved only after the dialog or prompt succeeds, so a cancelled run keeps the
      // previous settings; mode 2 is saved as true for SelectFacesBy.
      AngleBetween = context.AngleBetweenDegrees;
      SelectFacesBy = context.SelectFacesBy != 0;
      GetBorder = context.BorderOnly != 0;

      rc = context.AddResultsToDoc();

      return rc;
    }
  }
}
