/*
 * Lets the user pick mesh faces, grows each picked face into a set of connected faces, previews
 * that set as highlight lines, and then adds the result to the document as extracted faces or as
 * border lines. The view model keeps three parallel lists indexed by mesh: the mesh references,
 * the picked seed face indexes, and the grown face indexes. Any property change, whether it comes
 * from the dialog's bindings or from the command-line options, triggers UpdateView, which regrows
 * the faces and redraws the preview. EditSelection must run first to fill the lists, and
 * AddResultsToDoc then consumes the grown faces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Eto.Drawing;
using Eto.Forms;
using Command = Rhino.Commands.Command;

namespace Commands.Commands
{
  /// <summary>
  /// Holds the options and selection state shared by the dialog and the command line; the dialog's
  /// DataContext is set to this object, so its controls bind to the properties below.
  /// </summary>
  internal class ExtractConnectedMeshFacesViewModel : ViewModel
  {
    readonly ExtractConnectedMeshFacesDlg m_dlg;
    readonly RhinoDoc m_doc;
    /// <summary>
    /// Preview geometry for the grown faces; it is disabled while the selection or the lists are
    /// being rebuilt, and again when the dialog or the command line ends.
    /// </summary>
    readonly HilightMesh m_hilights = new HilightMesh();
    readonly List<ObjRef> m_mesh_array;
    /// <summary>
    /// Entry i holds the picked seed face indexes on mesh m_mesh_array[i], and
    /// m_highlighted_face_indexes[i] holds the faces grown from them. The three lists must keep the
    /// same count, or MakeFaceList and AddResultsToDoc do nothing.
    /// </summary>
    readonly List<List<int>> m_selected_face_indexes;
    readonly List<List<int>> m_highlighted_face_indexes;
    /// <summary>
    /// Kept between calls to EditSelection so that a later edit starts with the previous picks
    /// selected again.
    /// </summary>
    List<PickedFace> m_picked_faces;
    double m_angle_between_degrees;
    int m_select_faces_by;
    bool m_b_get_border;
    bool m_b_nonmanifold;

    struct PickedFace
    {
      public readonly ObjRef MeshRef;
      public ComponentIndex FaceIndex;

      public PickedFace(ObjRef meshRef, ComponentIndex index)
      {
        MeshRef = meshRef;
        FaceIndex = index;
      }
    }

    public double AngleBetweenDegrees
    {
      get { return m_angle_between_degrees; }
      set { this.SetProperty(value, ref m_angle_between_degrees); }
    }
    /// <summary>
    /// 0 and 1 grow faces by angle with opposite comparisons, and the dialog drop-down indexes map
    /// to Less than and Greater than. 2 grows faces across edges with no angle test, and only the
    /// ExtractMeshPart command sets it.
    /// </summary>
    public int SelectFacesBy
    {
      get { return m_select_faces_by; }
      set { this.SetProperty(value, ref m_select_faces_by); }
    }
    /// <summary>
    /// Exposed as an int so it can bind to the radio list's selected index: 0 extracts meshes, 1
    /// extracts only border lines.
    /// </summary>
    public int BorderOnly
    {
      get { return m_b_get_border ? 1 : 0; }
      set { this.SetProperty(value != 0, ref m_b_get_border); }
    }
    public bool Nonmanifold
    {
      get { return m_b_nonmanifold; }
      set { this.SetProperty(value, ref m_b_nonmanifold); }
    }

    public ExtractConnectedMeshFacesViewModel(RhinoDoc doc, double angleBetweenDegrees, int selectFacesBy, bool getBorder)
    {
      m_angle_between_degrees = angleBetweenDegrees;
      m_select_faces_by = selectFacesBy;
      m_b_get_border = getBorder;
      m_doc = doc;
      m_mesh_array = new List<ObjRef>();
      m_selected_face_indexes = new List<List<int>>();
      m_highlighted_face_indexes = new List<List<int>>();
      m_picked_faces = new List<PickedFace>();

      m_dlg = new ExtractConnectedMeshFacesDlg(Localization.LocalizeString("Extract connected mesh faces", 243), ExtractMeshFacesByEdgeLengthViewModel.GetIncrement(angleBetweenDegrees)) { DataContext = this };

      // Every property set through SetProperty rebuilds the preview, so changing an option in the
      // dialog or at the prompt regrows the faces at once.
      PropertyChanged += (sender, e) =>
      {
        UpdateView();
      };
    }

    /// <summary>
    /// Counts the picked seed faces over all meshes, not the grown faces; this is the number shown
    /// in the prompt.
    /// </summary>
    int FaceCount()
    {
      int count = 0;
      for (int i = 0; i < m_selected_face_indexes.Count; i++)
        count += m_selected_face_indexes[i].Count;
      return count;
    }

    /// <summary>
    /// Rebuilds each mesh's grown face list from its seed faces, appending each seed's result, so a
    /// mesh with several seeds gets all their grown sets one after another in seed order.
    /// </summary>
    void MakeFaceList()
    {
      if (m_mesh_array == null || m_selected_face_indexes == null || m_highlighted_face_indexes == null)
        return;
      int count = m_mesh_array.Count;
      if (count != m_selected_face_indexes.Count || count != m_highlighted_face_indexes.Count)
        return;

      for (int i = 0; i < count; i++)
      {
        m_highlighted_face_indexes[i].Clear();
        int selected_index_count = m_selected_face_indexes[i].Count;
        for (int j = 0; j < selected_index_count; j++)
        {
          Mesh mesh = m_mesh_array[i].Mesh();
          if (mesh == null)
            continue;
          int[] indexes;
          // The angle is stored in degrees but passed in radians; for example, 30 degrees becomes
          // 30 × π/180 ≈ 0.5236. The boolean is true only for mode 1.
          if (SelectFacesBy < 2)
            indexes = mesh.Faces.GetConnectedFaces(m_selected_face_indexes[i][j], AngleBetweenDegrees * (Math.PI / 180.0), SelectFacesBy != 0);
          else
            indexes = mesh.Faces.GetConnectedFacesToEdges(m_selected_face_indexes[i][j], Nonmanifold);
          m_highlighted_face_indexes[i].AddRange(indexes);
        }
      }
    }

    /// <summary>
    /// Adds output for each mesh in turn and stops at the first result that isn't Success. Meshes
    /// with no grown faces, or whose geometry can't be read, are skipped, so an empty selection
    /// still returns Success.
    /// </summary>
    public Result AddResultsToDoc()
    {
      if (m_mesh_array == null ||
        m_selected_face_indexes == null ||
        m_highlighted_face_indexes == null)
        return Result.Failure;

      int count = m_mesh_array.Count;
      if (count != m_selected_face_indexes.Count || count != m_highlighted_face_indexes.Count)
        return Result.Failure;

      Result rc = Result.Success;
      for (int i = 0; i < count && rc == Result.Success; i++)
      {
        Mesh mesh = m_mesh_array[i].Mesh();
        if (m_highlighted_face_indexes[i].Count == 0 || mesh == null)
          continue;

        if (BorderOnly != 0)
        {
          // Builds the border lines of only this mesh's grown faces into m_hilights, then adds
          // those lines to the document with the source object's attributes.
          m_hilights.MakeFaceLines(mesh, m_highlighted_face_indexes[i], true);
          rc = ExtractMeshFacesByDraftAngleViewModel.AddDisplayLinesToDoc(m_mesh_array[i].Object().Attributes, m_doc, m_hilights, true);
        }
        else
        {
          rc = ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces(m_doc, m_mesh_array[i], m_highlighted_face_indexes[i]);
        }
      }

      return rc;
    }

    /// <summary>
    /// Unselects everything so the preview doesn't mix with the document's own selection display,
    /// regrows the faces, reports the seed count and redraws the highlight lines.
    /// </summary>
    public void UpdateView()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      MakeFaceList();
      RhinoApp.SetCommandPrompt(string.Format(Localization.LocalizeString("Selected {0} faces", 271), FaceCount()));
      m_hilights.MakeFaceLines(m_mesh_array, m_highlighted_face_indexes, BorderOnly != 0);
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Used to sort picks by object id so that faces from the same mesh sit next to each other,
    /// which the grouping loop in EditSelection depends on.
    /// </summary>
    int SortByMeshRef(PickedFace face1, PickedFace face2)
    {
      // sort by mesh reference
      return face1.MeshRef.ObjectId.CompareTo(face2.MeshRef.ObjectId);
    }

    /// <summary>
    /// Asks for exactly two mesh faces and sets AngleBetweenDegrees to the angle between their
    /// normals. Setting the property triggers UpdateView, and UpdateView runs again before
    /// returning.
    /// </summary>
    public Result GetAngleBetweenFaceNormals()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh faces", 272));
      go.GeometryFilter = ObjectType.MeshFace;
      var res = go.GetMultiple(2, 2);
      var rc = Result.Cancel;
      if (res == GetResult.Object && go.Objects().Length == 2)
      {
        var mesh1 = go.Object(0).Mesh();
        var mesh2 = go.Object(1).Mesh();
        if (mesh1 != null && mesh2 != null)
        {
          var cindex1 = go.Object(0).GeometryComponentIndex;
          var cindex2 = go.Object(1).GeometryComponentIndex;
          if (cindex1.ComponentIndexType == ComponentIndexType.MeshFace &&
            cindex2.ComponentIndexType == ComponentIndexType.MeshFace)
          {
            Vector3f n1 = Vector3f.Unset;
            Vector3f n2 = Vector3f.Unset;
            // A face normal is read only when the mesh has one normal per face; otherwise it stays
            // Unset and the result is Cancel.
            if (mesh1.Faces.Count == mesh1.FaceNormals.Count)
              n1 = mesh1.FaceNormals[cindex1.Index];
            if (mesh2.Faces.Count == mesh2.FaceNormals.Count)
              n2 = mesh2.FaceNormals[cindex2.Index];
            if (Vector3f.Unset != n1 && Vector3f.Unset != n2)
            {
              // The cosine is clamped to [-1, 1] so that rounding can't push Acos out of its
              // domain. For normals (0,0,1) and (0,1,0), the dot product is 0, Acos gives π/2, and
              // the angle becomes 90 degrees.
              double dTheta = Math.Acos(Math.Max(-1.0, Math.Min(1.0, (double)(n1 * n2) / ((double)n1.Length * n2.Length))));
              AngleBetweenDegrees = (180.0 / Math.PI) * dTheta;
              rc = Result.Success;
            }
          }
        }
      }
      else
        rc = Result.Cancel;
      RhinoApp.SetCommandPrompt(string.Empty);
      UpdateView();
      return rc;
    }

    /// <summary>
    /// Replaces the selection: the previous picks are selected again, the user edits them or makes
    /// a new selection, and the picks are grouped per mesh into the three parallel lists. Returns
    /// Success only when at least one face on a readable mesh was picked.
    /// </summary>
    public Result EditSelection()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      int index, count;
      if (m_picked_faces != null)
      {
        count = m_picked_faces.Count;
        for (index = 0; index < count; index++)
          m_picked_faces[index].MeshRef.Object().SelectSubObject(m_picked_faces[index].FaceIndex, true, true);
      }

      // The lists are cleared before picking, so a cancelled edit leaves them empty.
      m_mesh_array.Clear();
      m_selected_face_indexes.Clear();
      m_highlighted_face_indexes.Clear();

      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh faces", 273));
      go.GeometryFilter = ObjectType.MeshFace;
      var res = go.GetMultiple(1, 0);
      // When faces were preselected, a second pass keeps them and lets the user add or remove
      // faces instead of accepting the preselection at once.
      if (res == GetResult.Object && go.ObjectsWerePreselected)
      {
        m_doc.Views.Redraw();
        go.EnableClearObjectsOnEntry(false);
        go.EnablePreSelect(false, true);
        go.DeselectAllBeforePostSelect = false;
        res = go.GetMultiple(1, 0);
      }

      Result rc = Result.Cancel;
      if (res == GetResult.Object && go.Objects().Length > 0)
      {
        count = go.Objects().Length;
        m_picked_faces = new List<PickedFace>(count);

        for (index = 0; index < count; index++)
        {
          if (go.Object(index) != null)
          {
            Mesh mesh = go.Object(index).Mesh();
            if (mesh != null)
            {
              ComponentIndex cindex = go.Object(index).GeometryComponentIndex;
              if (cindex.ComponentIndexType == ComponentIndexType.MeshFace)
              {
                PickedFace picked_face = new PickedFace(go.Object(index), cindex);
                m_picked_faces.Add(picked_face);
              }
            }
          }
        }

        m_picked_faces.Sort(SortByMeshRef);

        count = m_picked_faces.Count;
        Guid last_picked_mesh = Guid.Empty;
        List<int> last_picked_indexes = null;
        for (index = 0; index < count; index++)
        {
          // get the mesh
          Mesh mesh = m_picked_faces[index].MeshRef.Mesh();
          if (mesh != null)
          {
            // make ObjRef array of selected meshes
            if (!m_picked_faces[index].MeshRef.ObjectId.Equals(last_picked_mesh))
            {
              last_picked_mesh = m_picked_faces[index].MeshRef.ObjectId;
              m_mesh_array.Add(m_picked_faces[index].MeshRef);

              last_picked_indexes = new List<int>();
              m_selected_face_indexes.Add(last_picked_indexes);
              last_picked_indexes.Add(m_picked_faces[index].FaceIndex.Index);
              List<int> indexes = new List<int>();
              m_highlighted_face_indexes.Add(indexes);

              rc = Result.Success;
            }
            else if (last_picked_indexes != null)
            {
              last_picked_indexes.Add(m_picked_faces[index].FaceIndex.Index);
            }
          }
        }
      }
      else
        rc = Result.Cancel;

      RhinoApp.SetCommandPrompt(string.Empty);
      UpdateView();
      return rc;
    }

    /// <summary>
    /// Shows the dialog semi-modally so that its pick buttons can work in the viewports; once it
    /// closes, the preview is hidden whatever the result.
    /// </summary>
    public Result Dialog()
    {
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }

    /// <summary>
    /// Loops on an option prompt until Enter, cancel, or an edit that doesn't succeed. Each chosen
    /// option sets a property, which regrows the preview.
    /// </summary>
    public Result CommandLine(bool bScripted)
    {
      var rc = Result.Success;
      var go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Change option or press Enter to accept", 274));
      go.AcceptNothing(true);
      while (rc == Result.Success)
      {
        // These indexes stay -1 for options not added in this pass, so they never match the chosen
        // option.
        int angle_option_index = -1;
        int select_faces_by_option_index = -1;
        int nonmanifold_option_index = -1;

        // The options are recreated on each pass so they show the current property values,
        // including any changed in the previous pass.
        var angle_option = new OptionDouble(AngleBetweenDegrees, 0, 180);
        var select_faces_by = new OptionToggle(SelectFacesBy != 0, Localization.LocalizeString("LessThan", 324), Localization.LocalizeString("GreaterThan", 341));
        var get_border_option = new OptionToggle(BorderOnly != 0, Localization.LocalizeString("No", 342), Localization.LocalizeString("Yes", 343));
        var nonmanifold_option = new OptionToggle(Nonmanifold, Localization.LocalizeString("No", 344), Localization.LocalizeString("Yes", 387));

        go.ClearCommandOptions();
        int edit_selection_option_index = go.AddOption(Localization.LocalizeString("EditSelection", 388));

        // The angle options apply only to the two angle modes.
        if (SelectFacesBy < 2)
        {
          angle_option_index = go.AddOptionDouble(Localization.LocalizeString("AngleBetween", 389), ref angle_option);
          select_faces_by_option_index = go.AddOptionToggle(Localization.LocalizeString("SelectFacesBy", 390), ref select_faces_by);
        }

        int get_border_option_index = go.AddOptionToggle(Localization.LocalizeString("BorderOnly", 391), ref get_border_option);

        // The non-manifold toggle is offered only in mode 2, and only when the command is
        // scripted.
        if (SelectFacesBy >= 2 && bScripted)
          nonmanifold_option_index = go.AddOptionToggle(Localization.LocalizeString("ExtractToNonManifoldEdges", 392), ref nonmanifold_option);

        var res = go.Get();
        rc = go.CommandResult();
        if (rc == Result.Success)
        {
          if (res == GetResult.Option && go.Option() != null)
          {
            if (angle_option_index == go.Option().Index && angle_option != null)
              AngleBetweenDegrees = angle_option.CurrentValue;
            else if (select_faces_by_option_index == go.Option().Index)
              SelectFacesBy = select_faces_by.CurrentValue ? 1 : 0;
            else if (get_border_option_index == go.Option().Index)
              BorderOnly = get_border_option.CurrentValue ? 1 : 0;
            else if (nonmanifold_option_index == go.Option().Index)
              Nonmanifold = nonmanifold_option.CurrentValue;
            else if (edit_selection_option_index == go.Option().Index)
              rc = EditSelection();
          }
          else if (res == GetResult.Nothing || res == GetResult.Cancel)
            break;
        }
      }
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }
  }

  /// <summary>
  /// Dialog bound to ExtractConnectedMeshFacesViewModel; its result stays Cancel unless the Extract
  /// button closes it.
  /// </summary>
  class ExtractConnectedMeshFacesDlg : Dialog<Result>
  {
    readonly TextBox m_increment_edit;
    readonly NumericUpDown m_angle_edit;

    public ExtractConnectedMeshFacesDlg(string title, double startingIncrement)
    {
      Result = Result.Cancel;
      Title = title;

      var select_list = new DropDown();
      select_list.Items.Add(Localization.LocalizeString("Less than", 393));
      select_list.Items.Add(Localization.LocalizeString("Greater than", 394));
      select_list.SelectedIndexBinding.BindDataContext((ExtractConnectedMeshFacesViewModel m) => m.SelectFacesBy);

      m_angle_edit = new NumericUpDown();
      m_angle_edit.ValueBinding.BindDataContext((ExtractConnectedMeshFacesViewModel m) => m.AngleBetweenDegrees);
      m_angle_edit.MinValue = 0.0;
      m_angle_edit.MaxValue = 180.0;
      // The starting increment is derived from the angle by
      // ExtractMeshFacesByEdgeLengthViewModel.GetIncrement, and the text box below can change it
      // later.
      m_angle_edit.Increment = startingIncrement;

      var increment_label = new Label {Text = Localization.LocalizeString("Increment", 412), TextAlignment = TextAlignment.Right, VerticalAlignment = VerticalAlignment.Center};
      m_increment_edit = new TextBox();
      m_increment_edit.Text = startingIncrement.ToString(CultureInfo.InvariantCulture);
      m_increment_edit.TextChanged += (sender, e) => TextChangeIncrement();
      
      var angleBetweenFaceNormalsButton = new Button {Text = Localization.LocalizeString("Select faces to measure angle", 395)};
      angleBetweenFaceNormalsButton.Click += (sender, e) =>
      {
        // PushPickButton runs the pick from the dialog, and the view model then measures the angle
        // between the two chosen faces.
        this.PushPickButton((s, e2) => AngleBetweenFaces());
      };

      var extract_config = new RadioButtonList();
      extract_config.Items.Add(Localization.LocalizeString("Meshes", 404));
      extract_config.Items.Add(Localization.LocalizeString("Border only", 405));
      extract_config.SelectedIndexBinding.BindDataContext((ExtractConnectedMeshFacesViewModel m) => m.BorderOnly);
      extract_config.Orientation = Orientation.Vertical;

      var editSelectionButton = new Button { Text = Localization.LocalizeString("Edit selection", 406) };
      editSelectionButton.Click += (sender, e) =>
      {
        this.PushPickButton((s, e2) => EditSelection());
      };

      DefaultButton = new Button { Text = Localization.LocalizeString("Extract", 407) };
      DefaultButton.Click += (sender, e) => Close(Result.Success);
      AbortButton = new Button { Text = Localization.LocalizeString("Cancel", 408) };
      AbortButton.Click += (sender, e) => Close(Result.Cancel);

      var angle_layout = new TableLayout
      {
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(select_list, m_angle_edit, new Label {Text = Localization.LocalizeString("degrees.", 409), TextAlignment = TextAlignment.Left, VerticalAlignment = VerticalAlignment.Center}),
          new TableRow(increment_label, m_increment_edit, null),
        }
      };

      var angle_stack = new StackLayout
      {
        Padding = new Padding(14, 0, 0, 0),
        Spacing = 7,
        Items =
        {
          new StackLayoutItem(angle_layout, false),
          new StackLayoutItem {Control = angleBetweenFaceNormalsButton, Expand = true}
        }
      };

      var extract_stack = new StackLayout
      {
        Padding = new Padding(14, 0, 0, 0),
        Spacing = 7,
        Items =
        {
          extract_config
        }
      };

      var bottom_layout = new TableLayout
      {
        Spacing = new Size(7, -1),
        Rows =
        {
          new TableRow(editSelectionButton, DefaultButton, AbortButton)
        }
      };
      
      Content = new StackLayout
      {
        Padding = new Padding(7),
        Spacing = 7,
        Items =
        {
          Localization.LocalizeString("Extract faces connected with angle", 410),
          angle_stack,
          Localization.LocalizeString("Extract:", 411),
          extract_stack,
          bottom_layout
        }
      };

    }

    void EditSelection()
    {
      var context = DataContext as ExtractConnectedMeshFacesViewModel;
      context?.EditSelection();
    }

    void AngleBetweenFaces()
    {
      var context = DataContext as ExtractConnectedMeshFacesViewModel;
      context?.GetAngleBetweenFaceNormals();
    }

    void TextChangeIncrement()
    {
      double value;
      // Parses with the invariant culture, as the starting text is written with it.
      if (double.TryParse(m_increment_edit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        m_angle_edit.Increment = value;
    }
  }
}
