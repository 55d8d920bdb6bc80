/*
 * Holds an Eto dialog titled for either extracting or collapsing mesh faces by edge length, and
 * the command that extracts such faces. The dialog binds its length spinner to EdgeLength and its
 * radio list to GreaterThan of the view model in its DataContext. It closes with Success from the
 * default button and Cancel otherwise. ExtractMeshFacesByEdgeLengthCommand picks a mesh, hands the
 * view model a face-index list, and after Success splits the mesh. The listed faces become a new
 * selected object, and the remaining faces replace the original.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Eto.Forms;
using Eto.Drawing;


namespace Commands.Commands
{
  /// <summary>
  /// The bindings and SelectEdge expect an ExtractMeshFacesByEdgeLengthViewModel as DataContext.
  /// </summary>
  class ExtractMeshFacesByEdgeLengthDlg : Dialog<Result>
  {
    readonly NumericUpDown m_edge_length_edit;
    readonly TextBox m_increment_edit;
    public ExtractMeshFacesByEdgeLengthDlg(bool bExtract, double startingIncrement)
    {
      // Starting at Cancel means that closing the window any way other than the default button
      // reports Cancel.
      Result = Result.Cancel;
      Title = bExtract
        ? Localization.LocalizeString("Extract mesh faces by edge length", 282)
        : Localization.LocalizeString("Collapse mesh faces by edge length", 292);

      m_increment_edit = new TextBox { Text = startingIncrement.ToString(CultureInfo.InvariantCulture) };
      var label_increment = new Label { Text = Localization.LocalizeString("Increment", 283), TextAlignment = TextAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
      m_increment_edit.TextChanged += (sender, e) => TextChangeIncrement();

      // Starts at 10, cannot go below 0, shows 3 decimals and accepts up to 8. Its step is the
      // starting increment until the increment text box changes it.
      m_edge_length_edit = new NumericUpDown
        { 
          Value = 10.0, 
          DecimalPlaces = 3,
          MaximumDecimalPlaces = 8,
          MinValue = 0,
          Increment = startingIncrement
        };
      // Typing in the spinner and setting Value in SelectEdge both reach the view model's
      // EdgeLength through this binding.
      m_edge_length_edit.ValueBinding.BindDataContext<ExtractMeshFacesByEdgeLengthViewModel>(m => m.EdgeLength);

      var edit_cell = new TableCell { Control = m_edge_length_edit, ScaleWidth = true };

      var label_edge_length = new Label { Text = Localization.LocalizeString("Edge length:", 285), TextAlignment = TextAlignment.Right, VerticalAlignment = VerticalAlignment.Center };

      var selection_button = new Button { Text = Localization.LocalizeString("Select edge", 288)};
      // SelectEdge runs through PushPickButton so that an edge can be picked in a viewport while
      // this modal dialog is open.
      selection_button.Click += (sender, e) => this.PushPickButton(delegate(object s, EventArgs e2) { SelectEdge(); });

      var label_list = new Label { Text = Localization.LocalizeString("Select edges:", 492), TextAlignment = TextAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
      var list_radio = new RadioButtonList
      {
        Items =
        {
          Localization.LocalizeString("Shorter than edge length", 286),
          Localization.LocalizeString("Longer than edge length", 287)
        },
        Orientation = Orientation.Vertical
      };
      // Index 0 (shorter) or 1 (longer) is stored in GreaterThan. Both commands treat any non-zero
      // value as longer.
      list_radio.SelectedIndexBinding.BindDataContext<ExtractMeshFacesByEdgeLengthViewModel>(m => m.GreaterThan);

      var layout = new TableLayout
      {
        Padding = new Padding(10),
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(new TableCell[]{label_edge_length, edit_cell, selection_button}),
          new TableRow(new TableCell[]{label_increment, m_increment_edit}),
          new TableRow(new TableCell[]{label_list, list_radio})
        }
      };

      DefaultButton = new Button { Text = bExtract 
        ? Localization.LocalizeString("Extract", 493) 
        : Localization.LocalizeString("Collapse", 494) };
      DefaultButton.Click += (sender, e) => { Close(Result.Success); };

      AbortButton = new Button { Text = Localization.LocalizeString("Cancel", 290) };
      AbortButton.Click += (sender, e) => { Close(Result.Cancel); };

      // The null item is a stretching spacer that pushes both buttons to the right.
      var buttons_layout = new StackLayout
      {
        Orientation = Orientation.Horizontal,
        Items = { null, DefaultButton, AbortButton }
      };

      var master = new StackLayout
       {
         Padding = new Padding(10),
         Spacing = 5,
         HorizontalContentAlignment = HorizontalAlignment.Stretch,
         Items ={ layout, buttons_layout }
       };
      Content = master;

      // Setting DataContext to null and then back raises the change, so every binding created
      // above reads from the current context.
      var tmc = DataContext;
      DataContext = null;
      DataContext = tmc;
    }

    /// <summary>
    /// A text that fails to parse, such as an empty or half-typed one, leaves the previous step in
    /// place.
    /// </summary>
    void TextChangeIncrement()
    {
      double increment;
      // The parse uses the invariant culture, as the starting text was written with it.
      if (double.TryParse(m_increment_edit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out increment))
        m_edge_length_edit.Increment = increment;
    }

    /// <summary>
    /// Does nothing unless the DataContext is the view model. When GetEdgeLength reports success,
    /// the length goes into the spinner and the binding carries it on to EdgeLength.
    /// </summary>
    public void SelectEdge()
    {
      var vm = DataContext as ExtractMeshFacesByEdgeLengthViewModel;

      if (null != vm)
      {
        double edge_length;
        if (vm.GetEdgeLength(out edge_length))
          m_edge_length_edit.Value = edge_length;
      }
    }
  }

  public class ExtractMeshFacesByEdgeLengthCommand : Rhino.Commands.Command
  {
    public ExtractMeshFacesByEdgeLengthCommand()
    {
    }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("ExtractMeshFacesByEdgeLength"); }
    }

    /// <summary>
    /// Counts 0 to 9 each have their own localized sentence. Every other count uses the {0}
    /// template.
    /// </summary>
    public static void ReportExtractDetailsToUser(int count)
    {
      switch (count)
      {
        case 0: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 0 faces.", 249)); break;
        case 1: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 1 face.", 250)); break;
        case 2: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 2 faces.", 251)); break;
        case 3: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 3 faces.", 252)); break;
        case 4: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 4 faces.", 275)); break;
        case 5: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 5 faces.", 276)); break;
        case 6: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 6 faces.", 277)); break;
        case 7: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 7 faces.", 278)); break;
        case 8: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 8 faces.", 279)); break;
        case 9: RhinoApp.WriteLine(Localization.LocalizeString("Extracted 9 faces.", 280)); break;
        default: RhinoApp.WriteLine(Localization.LocalizeString("Extracted {0} faces.", 281), count); break;
      }
    }

    /// <summary>
    /// True is stored when the user chose the second radio option, longer than the edge length.
    /// </summary>
    bool SelectFacesBy
    {
      get { return Settings.GetBool("Select faces by", false); }
      set { Settings.SetBool("Select faces by", value); }
    }

    /// <summary>
    /// Splits one mesh object in two. For example, with 5 faces and a list of {3, 1}, the list is
    /// sorted to {1, 3} and the complement is {0, 2, 4}. The original then keeps faces 0, 2 and 4,
    /// and the new object keeps faces 1 and 3. The caller's list is sorted in place.
    /// </summary>
    public static Result ExtractMeshFaces(RhinoDoc doc, ObjRef obj, List<int> facesToExtract)
    {
      if ((null == doc) || (null == obj) || (facesToExtract.Count == 0))
        return Result.Failure;

      // The new mesh is added with these attributes, so it takes the source object's layer, color
      // and other settings.
      var attribute = obj.Object().Attributes;
      var srcMesh = obj.Mesh();

      if ((null == attribute) || (null == srcMesh))
        return Result.Failure;

      // Copying before any deletion gives a second mesh with the same face numbering, so the same
      // index names the same face in both meshes.
      var destMesh = new Mesh();
      destMesh.CopyFrom(srcMesh);

      // BinarySearch needs a sorted list. A negative result means the index is not in it.
      facesToExtract.Sort();
      var antisetFacesToExtract = new List<int>();
      var count = srcMesh.Faces.Count;

      // Builds the complement: every index from 0 to Faces.Count - 1 that is not in the list.
      for (var ix = 0; ix < count; ix++)
      {
        if (0 > facesToExtract.BinarySearch(ix))
          antisetFacesToExtract.Add(ix);
      }

      // Each mesh deletes the other's set. The source keeps the unlisted faces and the copy keeps
      // only the listed ones.
      srcMesh.Faces.DeleteFaces(facesToExtract);
      destMesh.Faces.DeleteFaces(antisetFacesToExtract);

      // If either mesh is invalid, nothing is added or replaced in the document.
      if (srcMesh.IsValid && destMesh.IsValid)
      {
        ReportExtractDetailsToUser(facesToExtract.Count);

        // The extracted part is added and selected first; the original object is then replaced by
        // the remaining faces.
        var new_id = doc.Objects.AddMesh(destMesh, attribute);
        doc.Objects.Select(new_id);
        
        doc.Objects.Replace(obj.ObjectId, srcMesh);
        doc.Views.Redraw();
      }

      return Result.Success;
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh", 495));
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
      

      // The same list object is passed to ExtractMeshFaces after a Success result, so whatever it
      // holds then decides which faces move.
      var facesToExtract = new List<int>(mesh.Faces.Count);
      RhinoApp.SetCommandPrompt(string.Empty);

      // get edge length
      var selectfacesBy = SelectFacesBy;
      var vm = new ExtractMeshFacesByEdgeLengthViewModel(doc, mesh, facesToExtract, ref selectfacesBy, true);
      vm.UpdateView();


      // Scripted runs use the command line and interactive runs show the dialog. Anything but
      // Success is returned unchanged.
      var rc = mode == RunMode.Scripted ? vm.CommandLine() : vm.Dialog();

      // extract mesh
      if (Result.Success == rc)
      {
        rc = ExtractMeshFaces(doc, go.Object(0), facesToExtract);
        // ExtractMeshFaces does not read this setting, so saving it after the extraction is
        // enough.
        SelectFacesBy = vm.GreaterThan != 0;
      }

      return rc;
    }
  }
}
