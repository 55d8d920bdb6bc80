/*
 * Extracts the faces of a picked mesh by area, and supplies the dialog shared with the collapse
 * command. The dialog's two spinners bind through DataContext to the GreaterThanFaceArea and
 * LessThanFaceArea properties of an ExtractMeshFacesByAreaViewModel. Its pick buttons call that
 * view model's GetFaceArea with codes 0, 1 and 2. The command builds the view model around an
 * index list. After a successful dialog or command-line run, it passes that same list to
 * ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces.
 */
using System;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Runtime;
using Rhino.UI;
using static Rhino.UI.Localization;
using Command = Rhino.Commands.Command;

namespace Commands.Commands
{
  /// <summary>
  /// Dialog that returns Success only through its default button. Its bExtract flag switches the
  /// title and the default button's text between extracting and collapsing.
  /// </summary>
  class ExtractMeshFacesByAreaDlg : Dialog<Result>
  {
    readonly NumericUpDown m_greater_than_face_area_edit;
    readonly NumericUpDown m_less_than_face_area_edit;
    readonly TextBox m_increment_edit;

    public ExtractMeshFacesByAreaDlg(bool bExtract, double startingIncrement)
    {
      // Closing the window any other way leaves this Cancel result in place, so the caller does
      // nothing.
      Result = Result.Cancel;
      Title = bExtract ? LocalizeString("Extract mesh faces by area", 295) : LocalizeString("Collapse mesh faces by area", 296);
      var greaterthan_face_area = new Label
      {
        Text = LocalizeString("Select faces larger than:", 301),
        TextAlignment = TextAlignment.Right,
        VerticalAlignment = VerticalAlignment.Center
      };

      var select_greater_face = new Button { Text = LocalizeString("Select smallest face", 302) };
      select_greater_face.Click += delegate { this.PushPickButton((s, e2) => SelectGreaterFace()); };

      m_greater_than_face_area_edit = new NumericUpDown();
      // Two-way binding means the spinner both shows and sets the view model's value. The dialog
      // needs a DataContext of that type for the binding to work.
      m_greater_than_face_area_edit.ValueBinding.BindDataContext((ExtractMeshFacesByAreaViewModel m) => m.GreaterThanFaceArea);
      m_greater_than_face_area_edit.MaximumDecimalPlaces = 8;
      // Areas are never negative, so both spinners stop at zero.
      m_greater_than_face_area_edit.MinValue = 0.0;
      m_greater_than_face_area_edit.Increment = startingIncrement;

      var less_than_face_area = new Label
      {
        Text = LocalizeString("Select faces smaller than:", 303),
        TextAlignment = TextAlignment.Right,
        VerticalAlignment = VerticalAlignment.Center
      };

      var select_less_face = new Button { Text = LocalizeString("Select largest face", 304) };
      select_less_face.Click += delegate { this.PushPickButton((s, e2) => SelectLessFace()); };

      m_less_than_face_area_edit = new NumericUpDown();
      m_less_than_face_area_edit.ValueBinding.BindDataContext((ExtractMeshFacesByAreaViewModel m) => m.LessThanFaceArea);
      m_less_than_face_area_edit.MaximumDecimalPlaces = 8;
      m_less_than_face_area_edit.MinValue = 0.0;
      m_less_than_face_area_edit.Increment = startingIncrement;

      m_increment_edit = new TextBox();
      // Invariant culture keeps the decimal point, which matches how TextChangeIncrement parses
      // the text back.
      m_increment_edit.Text = startingIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
      var increment_label = new Label
      {
        Text = LocalizeString("Increment:", 305),
        TextAlignment = TextAlignment.Right,
        VerticalAlignment = VerticalAlignment.Center
      };
      m_increment_edit.TextChanged += delegate { TextChangeIncrement(); };

      var set_range_from_face = new Button { Text = LocalizeString("Set range from face", 306) };
      set_range_from_face.Click += delegate { this.PushPickButton((s, e2) => SelectFaceRange()); };

      TableLayout aLayout = new TableLayout
      {
        Spacing = new Eto.Drawing.Size(7, 5),
        Padding = new Eto.Drawing.Padding(0, 0, 0, 5),
        Rows =
        {
          new TableRow(new TableCell(greaterthan_face_area, false), new TableCell(m_greater_than_face_area_edit, false), select_greater_face),
          new TableRow(new TableCell(less_than_face_area, false), new TableCell(m_less_than_face_area_edit, false), select_less_face),
          new TableRow(new TableCell(increment_label, false), new TableCell(m_increment_edit, false), set_range_from_face)
        }
      };

      DefaultButton = new Button();
      if (bExtract) DefaultButton.Text = LocalizeString("Extract", 334);
      else DefaultButton.Text = LocalizeString("Collapse", 340);
      DefaultButton.Click += delegate { Close(Result.Success); };

      AbortButton = new Button { Text = LocalizeString("Cancel", 308) };
      AbortButton.Click += delegate { Close(Result.Cancel); };

      TableLayout aBLayout = new TableLayout
      {
        Spacing = new Eto.Drawing.Size(10, -1),
        Rows =
        {
          new TableRow(null, DefaultButton, AbortButton)
        }
      };

      Content = new TableLayout
      {
        Padding = new Eto.Drawing.Padding(10),
        Rows =
        {
          new TableRow(aLayout),
          new TableRow(aBLayout)
        }
      };
    }

    /// <summary>
    /// Applies the typed increment to both spinners. Text that does not parse is ignored and the
    /// previous increment stays. Example: "0.5" sets both steps to 0.5, but "0,5" fails because
    /// NumberStyles.Float allows no group separators.
    /// </summary>
    void TextChangeIncrement()
    {
      double increment;
      if (Double.TryParse(m_increment_edit.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out increment))
      {
        m_less_than_face_area_edit.Increment = increment;
        m_greater_than_face_area_edit.Increment = increment;
      }
    }
    /// <summary>
    /// Each pick handler does nothing unless the DataContext is the area view model. The integer
    /// passed to GetFaceArea tells the view model which button was used.
    /// </summary>
    public void SelectGreaterFace()
    {
      if (DataContext is ExtractMeshFacesByAreaViewModel dataContext)
        dataContext.GetFaceArea(false, 0);
    }
    public void SelectLessFace()
    {
      if (DataContext is ExtractMeshFacesByAreaViewModel dataContext)
        dataContext.GetFaceArea(false, 1);
    }
    public void SelectFaceRange()
    {
      if (DataContext is ExtractMeshFacesByAreaViewModel dataContext)
        dataContext.GetFaceArea(false, 2);
    }
  }

  public class ExtractMeshFacesByAreaCommand : Command
  {
    public override string EnglishName => LOC.COMMANDNAME("ExtractMeshFacesByArea");

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var go = new Rhino.Input.Custom.GetObject();
      go.SetCommandPrompt(LocalizeString("Select mesh", 309));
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

      // The capacity equals the face count, since every face may be chosen.
      var index_array = new System.Collections.Generic.List<int>(mesh.Faces.Count);
      RhinoApp.SetCommandPrompt(string.Empty);
      // True puts the view model and its dialog in extract mode.
      var vm = new ExtractMeshFacesByAreaViewModel(doc, mesh, index_array, true);
      vm.UpdateView();
      // Scripted runs use the command-line options so they need no user interaction. Interactive
      // runs show the dialog.
      Result rcc = mode == RunMode.Scripted ? vm.CommandLine() : vm.Dialog();

      if (rcc == Result.Success)
        rcc = ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces(doc, go.Object(0), index_array);
      return rcc;
    }

  }
}
