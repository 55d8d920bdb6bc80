/*
 * Provides two mesh commands that share a single aspect-ratio view model and an Eto dialog. The
 * dialog binds a spinner two-way to the view model's AspectRatio, lets a text box set the
 * spinner's step size, and offers a button that takes the ratio from a picked face. Each command
 * picks a mesh and creates the view model with an empty face list, which it previews. It then
 * shows the dialog when run interactively and the command-line loop when scripted. On Success, the
 * extract command hands that face list to ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces.
 * The collapse command instead calls Mesh.CollapseFacesByByAspectRatio and replaces the document
 * object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Rhino.UI;
using Command = Rhino.Commands.Command;
using Panel = Eto.Forms.Panel;
using Result = Rhino.Commands.Result;

namespace Commands.Commands
{
  class ExtractMeshFacesByAspectRatioDlg : Dialog<Result>
  {
    readonly NumericUpDown m_aspect_ratio_edit;
    readonly TextBox m_increment_edit;

    public ExtractMeshFacesByAspectRatioDlg(bool bExtract, double startingIncrement)
    {
      // Cancel is the default, so closing the window any way other than the default button reports
      // Cancel.
      Result = Result.Cancel;
      Title = bExtract
          ? Localization.LocalizeString("Extract mesh faces by aspect ratio", 325)
          : Localization.LocalizeString("Collapse mesh faces by aspect ratio", 326);
      MinimumSize = new Size(400, 0);

      var aspectRatioLabel = new Label
      {
        Text = Localization.LocalizeString("Aspect ratio:", 331),
        TextAlignment = TextAlignment.Right,
        VerticalAlignment = VerticalAlignment.Center
      };

      m_aspect_ratio_edit = new NumericUpDown();
      m_aspect_ratio_edit.ValueBinding.BindDataContext<ExtractMeshFacesByAspectRatioViewModel>(m => m.AspectRatio, DualBindingMode.TwoWay);
      m_aspect_ratio_edit.MaximumDecimalPlaces = 8;
      // The spinner cannot go below 0.
      m_aspect_ratio_edit.MinValue = 0.0;
      m_aspect_ratio_edit.Increment = startingIncrement;

      // The increment is written with the invariant culture so that TextChangeIncrement can parse
      // it back the same way.
      m_increment_edit = new TextBox { Text = startingIncrement.ToString(CultureInfo.InvariantCulture) };

      var incrementLabel = new Label
      {
        Text = Localization.LocalizeString("Increment:", 332),
        TextAlignment = TextAlignment.Right,
        VerticalAlignment = VerticalAlignment.Center
      };

      // Every edit re-parses the increment; text that does not parse leaves the spinner's previous
      // step in place.
      m_increment_edit.TextChanged += (sender, e) => { TextChangeIncrement(); };

      var pickButton = new Button { Text = Localization.LocalizeString("Select aspect ratio from face", 333) };
      pickButton.Click += (sender, e) =>
      {
        // The face pick is started through PushPickButton, with SelectFaceAspectRatio as the
        // callback.
        this.PushPickButton((s, e2) => { SelectFaceAspectRatio(); });
      };

      var editLayout = new TableLayout
      {
        Spacing = new Size(7, 5),
        Padding = new Padding(0, 0, 0, 5)
      };
      editLayout.Rows.Add(new TableRow(
        new TableCell(aspectRatioLabel, false),
        new TableCell(m_aspect_ratio_edit, false),
        new Label
        {
          Text = Localization.LocalizeString("to 1", 284),
          TextAlignment = TextAlignment.Left,
          VerticalAlignment = VerticalAlignment.Center
        }));
      editLayout.Rows.Add(new TableRow(
        new TableCell(incrementLabel, false),
        new TableCell(m_increment_edit, false),
        null));

      var pickLayout = new TableLayout
      {
        Spacing = new Size(10, -1),
        Padding = new Padding(0, 0, 0, 5),
        Rows = { new TableRow(new TableRow(new TableCell(pickButton, false))) }
      };

      // Only the label depends on bExtract; in both modes this button closes the dialog with
      // Success.
      DefaultButton = new Button();
      if (bExtract)
        DefaultButton.Text = Localization.LocalizeString("Extract", 289);
      else
        DefaultButton.Text = Localization.LocalizeString("Collapse", 307);
      DefaultButton.Click += (sender, e) => { Close(Result.Success); };

      AbortButton = new Button { Text = Localization.LocalizeString("Cancel", 335) };
      AbortButton.Click += (sender, e) => { Close(Result.Cancel); };

      var buttonLayout = new TableLayout
      {
        Spacing = new Size(10, -1),
        Rows = { new TableRow(DefaultButton, AbortButton) }
      };

      Content = new StackLayout
      {
        Padding = new Padding(10),
        HorizontalContentAlignment = HorizontalAlignment.Center,
        Items = { editLayout, pickLayout, buttonLayout }
      };
    }

    void TextChangeIncrement()
    {
      double increment;
      // TryParse here uses the invariant culture, like the text written at construction.
      if (double.TryParse(m_increment_edit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out increment))
        m_aspect_ratio_edit.Increment = increment;
    }

    /// <summary>
    /// Does nothing when DataContext is not the aspect-ratio view model.
    /// </summary>
    public void SelectFaceAspectRatio()
    {
      var vm = DataContext as ExtractMeshFacesByAspectRatioViewModel;
      if (vm != null)
        vm.GetFaceAspectRatio(true);
    }
  }
}

namespace Commands.Commands
{
  public class ExtractMeshFacesByAspectRatioCommand : Command
  {
    public ExtractMeshFacesByAspectRatioCommand()
    { }

    public override string EnglishName => LOC.COMMANDNAME("ExtractMeshFacesByAspectRatio");

    /// <summary>
    /// Returns Cancel unless a mesh object was picked, and Failure if the pick gives no object or
    /// no mesh.
    /// </summary>
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      Mesh mesh;
      GetObject go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh", 336));
      go.GeometryFilter = ObjectType.Mesh;
      GetResult getObjectRc = go.Get();
      if (getObjectRc == GetResult.Object && 0 < go.Objects().Length)
      {
        if (go.Object(0) == null)
          return Result.Failure;
        mesh = go.Object(0).Mesh();
        if (mesh == null)
          return Result.Failure;
        // The selection is cleared before the view model starts highlighting faces.
        doc.Objects.UnselectAll();
        doc.Views.Redraw();
      }
      else
      {
        return Result.Cancel;
      }

      // The list starts empty, with capacity for every face, and the same instance is later passed
      // to the extraction.
      var faceIndexArray = new List<int>(mesh.Faces.Count);
      RhinoApp.SetCommandPrompt(string.Empty);
      var vm = new ExtractMeshFacesByAspectRatioViewModel(doc, mesh, faceIndexArray, true /*bExtract*/);
      vm.UpdateView();
      // Scripted runs use the command-line option loop instead of the dialog.
      var rc = mode == RunMode.Scripted
          ? vm.CommandLine()
          : vm.Dialog();
      if (rc == Result.Success)
        rc = ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces(doc, go.Object(0), faceIndexArray);
      return rc;
    }
  }
}

namespace Commands.Commands
{
  public class CollapseMeshFacesByAspectRatioCommand : Command
  {
    public CollapseMeshFacesByAspectRatioCommand()
    { }

    public override string EnglishName => LOC.COMMANDNAME("CollapseMeshFacesByAspectRatio");

    #region actions
    /// <summary>
    /// The document object is replaced only when the collapsed mesh is valid and at least one face
    /// was collapsed. Otherwise the document is left untouched and the method returns Failure,
    /// which also covers a ratio that collapses nothing.
    /// </summary>
    private Result CollapseFacesByAspectRatio(RhinoDoc doc, ObjRef obj, double aspectRatio)
    {
      if (doc == null || obj == null)
        return Result.Failure;

      Mesh mesh = obj.Mesh();
      if (mesh == null)
        return Result.Failure;
      int count = mesh.CollapseFacesByByAspectRatio(aspectRatio);
      if (mesh.IsValid && 0 < count)
      {
        CollapseMeshFacesByEdgeLengthCommand.ReportCollapseDetailsToUser(count);
        doc.Objects.Replace(obj.ObjectId, mesh);
        doc.Views.Redraw();
        return Result.Success;
      }

      return Result.Failure;
    }
    #endregion

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      Mesh mesh;
      GetObject go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh", 337));
      go.GeometryFilter = ObjectType.Mesh;
      GetResult getObjectRc = go.Get();
      if (getObjectRc == GetResult.Object && 0 < go.Objects().Length)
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
      {
        return Result.Cancel;
      }

      var faceIndexArray = new List<int>(mesh.Faces.Count);
      RhinoApp.SetCommandPrompt(string.Empty);
      // false switches the dialog's title and default button to the collapse wording.
      var vm = new ExtractMeshFacesByAspectRatioViewModel(doc, mesh, faceIndexArray, false /*bExtract*/);
      vm.UpdateView();
      var rc = mode == RunMode.Scripted
          ? vm.CommandLine()
          : vm.Dialog();
      // The collapse uses only the final AspectRatio; faceIndexArray plays no part in this step.
      if (rc == Result.Success)
        rc = CollapseFacesByAspectRatio(doc, go.Object(0), vm.AspectRatio);
      return rc;
    }
  }
}
