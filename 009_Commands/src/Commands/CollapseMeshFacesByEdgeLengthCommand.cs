/*
 * Adds a command that collapses faces of one picked mesh by edge length. RunCommand picks the mesh
 * and builds a view model that gets the length limit and the shorter-or-longer choice. When
 * scripted, that input is taken on the command line; otherwise it comes from a dialog. Only a
 * Success result leads to CollapseFacesByEdgeLength, which edits the mesh and writes it back over
 * the original object. The shorter-or-longer choice is stored in the command settings under
 * "Select faces by", so the next run starts with it.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;

namespace Commands.Commands
{
  public class CollapseMeshFacesByEdgeLengthCommand : Command
  {
    public CollapseMeshFacesByEdgeLengthCommand()
    {
    }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("CollapseMeshFacesByEdgeLength"); }
    }

    /// <summary>
    /// False, the default, matches radio index 0 (shorter than the edge length). True matches index
    /// 1 (longer).
    /// </summary>
    bool SelectFacesBy
    {
      get { return Settings.GetBool("Select faces by", false); }
      set { Settings.SetBool("Select faces by", value); }
    }

    /// <summary>
    /// Counts 0 to 9 each have their own full localized sentence. Any other count falls to the
    /// formatted default, so 12 prints that template with {0} replaced by 12.
    /// </summary>
    public static void ReportCollapseDetailsToUser(int count)
    {
      switch (count)
      {
        case 0: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 0 faces.", 311)); break;
        case 1: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 1 face.", 312)); break;
        case 2: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 2 faces.", 313)); break;
        case 3: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 3 faces.", 314)); break;
        case 4: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 4 faces.", 315)); break;
        case 5: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 5 faces.", 316)); break;
        case 6: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 6 faces.", 317)); break;
        case 7: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 7 faces.", 318)); break;
        case 8: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 8 faces.", 319)); break;
        case 9: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed 9 faces.", 320)); break;
        default: RhinoApp.WriteLine(Localization.LocalizeString("Collapsed {0} faces.", 321), count); break;
      }
    }

    /// <summary>
    /// The document is changed only when at least one face collapsed and the mesh is still valid. A
    /// run that collapses 0 faces returns Failure and prints nothing.
    /// </summary>
    Result CollapseFacesByEdgeLength(RhinoDoc doc, ObjRef obj, double maxEdgeLength)
    {
      if ((null == doc) || (null == obj))
        return Result.Failure;

      var srcMesh = obj.Mesh();
      if (null == srcMesh) 
        return Result.Failure;

      // RunCommand saves the user's new choice to SelectFacesBy before calling here, so this call
      // uses the current run's choice.
      var collapsed = srcMesh.CollapseFacesByEdgeLength(SelectFacesBy, maxEdgeLength);

      if (srcMesh.IsValid && 0 < collapsed)
      {
        ReportCollapseDetailsToUser(collapsed);
        doc.Objects.Replace(obj.ObjectId, srcMesh);
        doc.Views.Redraw();
        return Result.Success;
      }

      return Result.Failure;
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh", 322));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;

      GetResult get = go.Get();

      Mesh mesh;
      if (get == Rhino.Input.GetResult.Object && go.Objects().Length > 0)
      {
        if (null == go.Object(0)) return Result.Failure;
        mesh = go.Object(0).Mesh();
        if (null == mesh) return Result.Failure;
        doc.Objects.UnselectAll();
        doc.Views.Redraw();
      }
      else
        return Result.Cancel;
      

      // The list is only handed to the view model; the collapse below does not read it back.
      var facesToExtract = new List<int>(mesh.TopologyEdges.Count);

      RhinoApp.SetCommandPrompt(string.Empty);

      // get edge length
      var selectfacesBy = SelectFacesBy;
      var vm = new ExtractMeshFacesByEdgeLengthViewModel(doc, mesh, facesToExtract, ref selectfacesBy, false);
      vm.UpdateView();

      // Scripted runs take input on the command line and interactive runs show a dialog. Any
      // result other than Success is returned as it is, and the mesh is left alone.
      var rc = mode == RunMode.Scripted ? vm.CommandLine() : vm.Dialog();

      // collapse mesh faces
      if (Result.Success == rc)
      {
        // Radio index 0 means shorter, and any other index means longer. Saving the choice before
        // the collapse is what lets CollapseFacesByEdgeLength read it.
        SelectFacesBy = vm.GreaterThan != 0;
        rc = CollapseFacesByEdgeLength(doc, go.Object(0), vm.EdgeLength);
      }

      return rc;
    }
  }
}
