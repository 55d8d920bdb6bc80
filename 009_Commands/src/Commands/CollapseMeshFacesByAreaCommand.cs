/*
 * Collapses the faces of one picked mesh whose areas fall inside a user-chosen range, then
 * replaces the document object with the changed mesh. RunCommand picks the mesh and gets the two
 * area limits from a view model, by command line when scripted and by dialog otherwise. Only a
 * successful result goes on to CollapseFacesByArea, which edits the mesh.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime;
using Rhino.UI;
using static Rhino.UI.Localization;

namespace Commands.Commands
{
  public class CollapseMeshFacesByAreaCommand : Command
  {
    public override string EnglishName => LOC.COMMANDNAME("CollapseMeshFacesByArea");

    private Result CollapseFacesByArea(RhinoDoc doc, ObjRef obj, double greaterThanFaceArea, double lessThanFaceArea)
    {
      if (doc == null || obj == null)
        return Result.Failure;

      // The mesh comes again from the same ObjRef the user picked, so the edit applies to that
      // object's geometry.
      Mesh mesh = obj.Mesh();
      if (mesh == null)
        return Result.Failure;

      // The return value is the count of affected faces; zero means nothing changed, and the
      // command then reports Failure.
      int faces_created = mesh.CollapseFacesByArea(lessThanFaceArea, greaterThanFaceArea);
      if ((mesh.IsValid) && (faces_created > 0))
      {
        CollapseMeshFacesByEdgeLengthCommand.ReportCollapseDetailsToUser(faces_created);

        // Replacement happens only when the mesh is still valid after the collapse, so an invalid
        // result never reaches the document.
        doc.Objects.Replace(obj.ObjectId, mesh);
        doc.Views.Redraw();

        return Result.Success;
      }

      return Result.Failure;
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var go = new Rhino.Input.Custom.GetObject();
      go.SetCommandPrompt(LocalizeString("Select mesh", 310));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;
      var rc = go.Get();
      Rhino.Geometry.Mesh mesh;
      if ((rc == Rhino.Input.GetResult.Object) && (go.Objects().Length > 0))
      {
        if (go.Object(0) == null)
          return Result.Failure;

        mesh = go.Object(0).Mesh();
        if (mesh == null)
          return Result.Failure;

        doc.Objects.UnselectAll();
        doc.Views.Redraw();
      }
      else
        return Result.Cancel;

      // The list's capacity is the face count. The same list is handed to the view model.
      var index_array = new System.Collections.Generic.List<int>(mesh.Faces.Count);
      RhinoApp.SetCommandPrompt(string.Empty);
      var vm = new ExtractMeshFacesByAreaViewModel(doc, mesh, index_array, false);
      vm.UpdateView();
      Result rc2 = mode == RunMode.Scripted ? vm.CommandLine() : vm.Dialog();
      if (rc2 == Result.Success)
        rc2 = CollapseFacesByArea(doc, go.Object(0), vm.GreaterThanFaceArea, vm.LessThanFaceArea);
      return rc2;
    }
  }
}
