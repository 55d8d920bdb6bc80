/*
 * Lets the user pick a mesh and preview its topology edges that are either unwelded or have a
 * dihedral angle in a range, then adds those edges to the document as lines.
 * ExtractMeshEdgesCommand selects the mesh, then seeds ExtractMeshEdgesViewModel from persisted
 * settings. It then runs either the command-line options loop (scripted mode) or the Eto dialog,
 * whose controls bind to the view model. Changes reported through the view model's PropertyChanged
 * rebuild the shared edge-index list and redraw the highlight lines. Only a Success result saves
 * the settings and writes the highlighted lines into the document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Eto.Drawing;
using Eto.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace Commands.Commands
{
  /// <summary>
  /// Holds the extraction options and the mesh, and turns them into a list of topology edge indices
  /// plus highlight lines. Both the dialog and the command-line loop edit the same instance.
  /// </summary>
  class ExtractMeshEdgesViewModel : ViewModel
  {
    readonly ExtractMeshEdgesDlg m_dlg;
    readonly RhinoDoc m_doc;
    /// <summary>
    /// Preview geometry; it is disabled while rebuilding and when leaving Dialog or CommandLine, so
    /// stale lines are not drawn.
    /// </summary>
    readonly HilightMesh m_hilights = new HilightMesh();
    readonly Mesh m_mesh;
    double m_less_than_angle_degrees;
    double m_greater_than_angle_degrees;
    int m_extract_by;
    bool m_b_join_results;
    /// <summary>
    /// Topology edge indices that the current mode selects; both list builders clear and refill it,
    /// and UpdateView consumes it.
    /// </summary>
    readonly List<int> m_index_array;

    public ExtractMeshEdgesViewModel(RhinoDoc doc, Mesh mesh, double lessThanAngleDegrees, double greaterThanAngleDegrees, int extractBy, bool joinResults)
    {
      m_less_than_angle_degrees = lessThanAngleDegrees;
      m_greater_than_angle_degrees = greaterThanAngleDegrees;
      m_extract_by = extractBy;
      m_b_join_results = joinResults;
      m_doc = doc;
      m_mesh = mesh;
      m_index_array = new List<int>();
      // Setting DataContext to this view model lets the dialog's bindings and its
      // ExtractByChanged/AngleBetweenFaceNormalsForEdge lookups reach it.
      m_dlg = new ExtractMeshEdgesDlg(Localization.LocalizeString("Extract edges", 413), ExtractMeshFacesByEdgeLengthViewModel.GetIncrement(m_less_than_angle_degrees)) { DataContext = this };
      // Sets the break-angle group's initial enabled state from ExtractBy, now that DataContext is
      // assigned.
      m_dlg.ExtractByChanged();
      // Every change reported through PropertyChanged reruns the edge search and redraws, so the
      // preview follows each dialog or option edit.
      PropertyChanged += (sender, e) => {
        UpdateView();
      };
    }

    #region properties
    public double LessThanAngleDegrees
    {
      get => m_less_than_angle_degrees;
      set => SetProperty(value, ref m_less_than_angle_degrees);
    }

    public double GreaterThanAngleDegrees
    {
      get => m_greater_than_angle_degrees;
      set => SetProperty(value, ref m_greater_than_angle_degrees);
    }

    public int ExtractBy
    {
      get => m_extract_by;
      set => SetProperty(value, ref m_extract_by);
    }

    public bool JoinResults
    {
      get => m_b_join_results;
      set => SetProperty(value, ref m_b_join_results);
    }

    public HilightMesh GetHilights => m_hilights;
    #endregion

    /// <summary>
    /// Collects edges whose two adjacent face normals meet at an angle between
    /// GreaterThanAngleDegrees and LessThanAngleDegrees, both ends inclusive. For example, with 30
    /// and 90, a 45° fold is kept and a 10° fold is not. If Greater is above Less, nothing matches.
    /// </summary>
    void MakeBreakAngleEdgeList()
    {
      m_index_array.Clear();
      if (m_mesh == null) return;

      // Face normals are computed only when their count does not match the face count; if that
      // still fails, the list stays empty.
      if (m_mesh.Faces.Count != m_mesh.FaceNormals.Count)
      {
        if (!m_mesh.FaceNormals.ComputeFaceNormals() || m_mesh.Faces.Count != m_mesh.FaceNormals.Count)
        {
          return;
        }
      }

      int edge_count = m_mesh.TopologyEdges.Count;
      for (int ei = 0; ei < edge_count; ei++)
      {
        int[] connected_face_list = m_mesh.TopologyEdges.GetConnectedFaces(ei);

        // Naked edges, with fewer than two faces, have no dihedral angle and are skipped. Only the
        // first two faces of a non-manifold edge are compared.
        if (2 > connected_face_list.Length)
          continue;

        Vector3f v0 = m_mesh.FaceNormals[connected_face_list[0]];
        Vector3f v1 = m_mesh.FaceNormals[connected_face_list[1]];

        // A zero-length normal would divide by zero in the cosine below.
        if (Math.Abs(v0.Length) < 1e-12 || Math.Abs(v1.Length) < 1e-12)
          continue;

        // Vector3f * Vector3f is the dot product, so this is the cosine of the angle between the
        // normals. Parallel normals give 1 → 0°, and perpendicular ones give 0 → 90°.
        double cosine = (v0 * v1) / (v0.Length * v1.Length);

        // Rounding can push the ratio slightly past ±1, where Math.Acos returns NaN, so the value
        // is clamped first.
        if (cosine > 1.0)
        {
          cosine = 1.0;
        }
        else if (cosine < -1.0)
        {
          cosine = -1.0;
        }

        double angleRadians = Math.Acos(cosine);

        double angleResultDegrees = (angleRadians * 57.29577951308232);  // 180/PI = 57.29577951308232

        if (GreaterThanAngleDegrees <= angleResultDegrees && angleResultDegrees <= LessThanAngleDegrees)
          m_index_array.Add(ei);
      }
    }

    /// <summary>
    /// Collects edges where the mesh is split. That means any edge with at most one face, or an
    /// edge whose two faces use different mesh vertices at both ends, even though they share
    /// topology vertices.
    /// </summary>
    void MakeUnweldedEdgeList()
    {
      m_index_array.Clear();
      if (m_mesh == null)
        return;

      int edge_count = m_mesh.TopologyEdges.Count;
      int topVI0 = -1, topVI1 = -1, faceVI0 = -1, topVI2 = -1, topVI3 = -1, faceVI1 = -1;
      for (int ei = 0; ei < edge_count; ei++)
      {
        int[] connected_face_list = m_mesh.TopologyEdges.GetConnectedFaces(ei);

        // Naked edges (zero or one face) count as unwelded and are added directly.
        if (1 >= connected_face_list.Length)
        {
          m_index_array.Add(ei);
          continue;
        }

        IndexPair topIndexPair = m_mesh.TopologyEdges.GetTopologyVertices(ei);
        int[] arrayMeshIndicesFromI = m_mesh.TopologyVertices.MeshVertexIndices(topIndexPair.I);
        int[] arrayMeshIndicesFromJ = m_mesh.TopologyVertices.MeshVertexIndices(topIndexPair.J);

        // If neither topology vertex maps to more than one mesh vertex, the faces must share the
        // same mesh vertices, so the edge is welded.
        if (2 > arrayMeshIndicesFromI.Length && 2 > arrayMeshIndicesFromJ.Length)
          continue;

        MeshFace face0 = m_mesh.Faces[connected_face_list[0]];
        MeshFace face1 = m_mesh.Faces[connected_face_list[1]];
        for (int i = 0; i < 4; i++)
        {
          if (topIndexPair.I == m_mesh.TopologyVertices.TopologyVertexIndex(face0[i]))
          {
            faceVI0 = face0[i];
          }
          else if (topIndexPair.J == m_mesh.TopologyVertices.TopologyVertexIndex(face0[i]))
          {
            topVI1 = face0[i];
          }
        }
        for (int i = 0; i < 4; i++)
        {
          if (topIndexPair.I == m_mesh.TopologyVertices.TopologyVertexIndex(face1[i]))
          {
            topVI2 = face1[i];
          }
          else if (topIndexPair.J == m_mesh.TopologyVertices.TopologyVertexIndex(face1[i]))
          {
            topVI3 = face1[i];
          }
        }
        // The edge is added only when the two faces share no mesh vertex at either end, i.e. they
        // are separated along the whole edge.
        if (faceVI0 != topVI2 && topVI1 != topVI3 &&
          topVI1 != topVI2 && faceVI0 != topVI3)
        {
          m_index_array.Add(ei);
        }
      }
    }

    /// <summary>
    /// Rebuilds the edge list for the current mode (0 = unwelded, 1 = break angle), reports the
    /// count on the prompt, and regenerates and shows the highlight lines. Other ExtractBy values
    /// leave the list untouched.
    /// </summary>
    public void UpdateView()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      switch (m_extract_by)
      {
        case 0:
          MakeUnweldedEdgeList();
          break;
        case 1:
          MakeBreakAngleEdgeList();
          break;
      }
      RhinoApp.SetCommandPrompt(string.Format(Localization.LocalizeString("Selected {0} edges", 475), m_index_array.Count));
      m_hilights.MakeEdgeLines(m_mesh, m_index_array, true);
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Shows the dialog semi-modally and returns its result, which is Success for Extract and
    /// Cancel otherwise. Highlights are hidden afterwards either way.
    /// </summary>
    public Rhino.Commands.Result Dialog()
    {
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);

      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      return rc;
    }

    /// <summary>
    /// Sets one angle bound either from a typed number or from the dihedral angle of a picked mesh
    /// edge. bGreaterThan chooses which bound is set. Setting the property triggers UpdateView, and
    /// UpdateView runs again at the end.
    /// </summary>
    public Rhino.Commands.Result GetAngleBetweenFaceNormalsForEdge(bool bGreaterThan)
    {
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      
      var gx = new GetObject();
      gx.SetCommandPrompt(Localization.LocalizeString("Select mesh edge", 415));
      gx.GeometryFilter = ObjectType.MeshEdge;
      gx.AcceptNumber(true, true);
      gx.AcceptNothing(true);

      if (bGreaterThan)
      {
        gx.SetCommandPromptDefault(string.Format(Localization.LocalizeString("GreaterThanAngleDegrees: {0}", 476), GreaterThanAngleDegrees));
        gx.SetDefaultNumber(GreaterThanAngleDegrees);
      }
      else
      {
        gx.SetCommandPromptDefault(string.Format(Localization.LocalizeString("LessThanAngleDegrees: {0}", 477), LessThanAngleDegrees));
        gx.SetDefaultNumber(LessThanAngleDegrees);
      }

      var res = GetResult.Object;
      var rc = Rhino.Commands.Result.Cancel;
      // Repeats only while picks are unusable (not a topology edge, or a naked edge). A number,
      // Enter, cancel or a measured edge ends the loop.
      while (res == GetResult.Object)
      {
        m_doc.Objects.UnselectAll();
        m_doc.Views.Redraw();
        res = gx.Get();
        rc = gx.CommandResult();
        if (res == GetResult.Number)
        {
          var angle = gx.Number();
          // Typed angles are clamped to 0–180, so 200 becomes 180 and -5 becomes 0.
          if (0.0 > angle)
          {
            angle = 0.0;
          }
          else if (180.0 < angle)
          {
            angle = 180.0;
          }
          if (bGreaterThan)
          {
            GreaterThanAngleDegrees = angle;
          }
          else
          {
            LessThanAngleDegrees = angle;
          }
          break;
        }
        if (res == GetResult.Object)
        {
          var mesh = gx.Object(0).Mesh();
          if (mesh != null)
          {
            if (mesh.Faces.Count != mesh.FaceNormals.Count)
            {
              if (!mesh.FaceNormals.ComputeFaceNormals() || mesh.Faces.Count != mesh.FaceNormals.Count)
              {
                // Returns early without clearing the prompt or calling UpdateView.
                return Rhino.Commands.Result.Failure;
              }
            }

            var com_index = gx.Object(0).GeometryComponentIndex;
            if (com_index.ComponentIndexType == ComponentIndexType.MeshTopologyEdge)
            {
              int[] a = mesh.TopologyEdges.GetConnectedFaces(com_index.Index);
              if (2 > a.Length)
              {
                RhinoApp.WriteLine(Localization.LocalizeString("Edge must have at least 2 faces assoociated with it.", 416));
              }
              else
              {
                var v0 = mesh.FaceNormals[a[0]];
                var v1 = mesh.FaceNormals[a[1]];
                // Skips the assignment when either normal is unset, but still leaves the loop.
                if (Vector3f.Unset != v0 && Vector3f.Unset != v1)
                {
                  // Same clamp-then-Acos as MakeBreakAngleEdgeList, written in one expression.
                  double cosine = Math.Max(-1.0, Math.Min(1.0, (v0 * v1) / (v0.Length * v1.Length)));
                  double angleRadians = Math.Acos(cosine);

                  if (bGreaterThan)
                  {
                    GreaterThanAngleDegrees = (angleRadians * 57.29577951308232);  // 180/PI = 57.29577951308232
                  }
                  else
                  {
                    LessThanAngleDegrees = (angleRadians * 57.29577951308232);  // 180/PI = 57.29577951308232
                  }
                }

                break;
              }
            }
          }
        }
      }
      RhinoApp.SetCommandPrompt(string.Empty);
      UpdateView();
      return rc;
    }

    /// <summary>
    /// Command-line equivalent of the dialog. It loops until Enter, cancel or a non-Success result,
    /// and returns Success on Enter so that the caller commits the options.
    /// </summary>
    public Rhino.Commands.Result CommandLine()
    {
      var rc = Rhino.Commands.Result.Success;
      GetOption go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Change option or press Enter to accept", 417));
      go.AcceptNothing(true);
      while (rc == Rhino.Commands.Result.Success)
      {
        // -1 keeps these indices from matching any chosen option when the angle options are not
        // added.
        int bit_more_index = -1;
        int bit_less_index = -1;

        // The toggle's "on" value (Unwelded) corresponds to ExtractBy 0, which is why the choice
        // below maps true to 0.
        var bit_break_angle_unwelded = new OptionToggle((0 == ExtractBy), Localization.LocalizeString("BreakAngle", 418), Localization.LocalizeString("Unwelded", 419));
        var bit_join_results = new OptionToggle(JoinResults, Localization.LocalizeString("No", 420), Localization.LocalizeString("Yes", 421));

        // Options are rebuilt on each pass so that their labels show the current values and the
        // angle options appear only in break-angle mode.
        go.ClearCommandOptions();

        var bit_a = go.AddOptionToggle(Localization.LocalizeString("ExtractBy", 422), ref bit_break_angle_unwelded);
        if (ExtractBy != 0)
        {
          bit_more_index = go.AddOption(Localization.LocalizeString("GreaterThanAngle", 423), GreaterThanAngleDegrees.ToString(System.Globalization.CultureInfo.InvariantCulture));
          bit_less_index = go.AddOption(Localization.LocalizeString("LessThanAngle", 424), LessThanAngleDegrees.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        var i_bit_join_results = go.AddOptionToggle(Localization.LocalizeString("JoinResults", 425), ref bit_join_results);

        var res = go.Get();
        rc = go.CommandResult();

        if (rc == Rhino.Commands.Result.Success)
        {
          if (res == GetResult.Option && go.Option() != null)
          {
            if (bit_more_index == go.Option().Index)
            {
              GetAngleBetweenFaceNormalsForEdge(true);
            }
            else if (bit_less_index == go.Option().Index)
            {
              GetAngleBetweenFaceNormalsForEdge(false);
            }
            else if (bit_a == go.Option().Index)
            {
              ExtractBy = bit_break_angle_unwelded.CurrentValue ? 0 : 1;
            }
            else if (i_bit_join_results == go.Option().Index)
            {
              JoinResults = bit_join_results.CurrentValue;
            }
          }
          else if (res == GetResult.Cancel || res == GetResult.Nothing)
          {
            break;
          }
        }
      }

      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      return rc;
    }
  }

  /// <summary>
  /// Eto dialog whose controls bind to an ExtractMeshEdgesViewModel set as DataContext. It closes
  /// with Success or Cancel.
  /// </summary>
  class ExtractMeshEdgesDlg : Dialog<Rhino.Commands.Result>
  {
    readonly TextBox m_increment_edit;
    readonly NumericUpDown m_greater_then_angle_edit;
    readonly NumericUpDown m_less_then_angle_edit;
    readonly GroupBox m_break_angle_group;

    public ExtractMeshEdgesDlg(string title, double startingIncrement)
    {
      // Closing by any path other than the two buttons leaves Cancel as the result.
      Result = Rhino.Commands.Result.Cancel;
      Title = title;
      DefaultButton = new Button() { Text = Localization.LocalizeString("Extract", 434) };
      DefaultButton.Click += OnOk;
      AbortButton = new Button() { Text = Localization.LocalizeString("Cancel", 435) };
      AbortButton.Click += OnCancel;

      // Item order must match ExtractBy: index 0 is Unwelded and index 1 is Break angle.
      var group = new RadioButtonList();
      group.Items.Add(Localization.LocalizeString("Unwelded", 426));
      group.Items.Add(Localization.LocalizeString("Break angle", 427));
      group.SelectedIndexBinding.BindDataContext((ExtractMeshEdgesViewModel m) => m.ExtractBy);
      group.Orientation = Orientation.Vertical;

      // Keeps the angle controls enabled only in break-angle mode.
      group.SelectedIndexChanged += (sender, e) => {
        ExtractByChanged();
      };

      m_greater_then_angle_edit = new NumericUpDown();
      m_greater_then_angle_edit.ValueBinding.BindDataContext((ExtractMeshEdgesViewModel m) => m.GreaterThanAngleDegrees);
      m_greater_then_angle_edit.MaximumDecimalPlaces = 8;
      // Same 0–180 range that the command-line path clamps typed angles to.
      m_greater_then_angle_edit.MinValue = 0.0;
      m_greater_then_angle_edit.MaxValue = 180.0;
      m_greater_then_angle_edit.Increment = startingIncrement;
      var greater_edge = new Button() { Text = Localization.LocalizeString("Select edge", 428) };
      greater_edge.Click += (sender, e) => {     
        // The edge pick runs through PushPickButton, which then calls into the view model to
        // measure a picked edge.
        this.PushPickButton((s, e2) =>
        {
          AngleBetweenFaceNormalsForEdge(true);
        });
      };

      m_less_then_angle_edit = new NumericUpDown();
      m_less_then_angle_edit.ValueBinding.BindDataContext((ExtractMeshEdgesViewModel m) => m.LessThanAngleDegrees);
      m_less_then_angle_edit.MaximumDecimalPlaces = 8;
      m_less_then_angle_edit.MinValue = 0.0;
      m_less_then_angle_edit.MaxValue = 180.0;
      m_less_then_angle_edit.Increment = startingIncrement;
      var less_edge = new Button() { Text = Localization.LocalizeString("Select edge", 429) };
      less_edge.Click += (sender, e) => {
        this.PushPickButton((s, e2) =>
        {
          AngleBetweenFaceNormalsForEdge(false);
        });
      };

      // Editing this text changes the step size of both angle spinners, starting from the
      // increment given to the constructor.
      m_increment_edit = new TextBox();
      m_increment_edit.Text = startingIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
      m_increment_edit.TextChanged += (sender, e) => {
        TextChangeIncrement();
      };

      m_break_angle_group = new GroupBox() {
        Content = new TableLayout()
        {
          Spacing = new Size(5, 5),
          Rows =
                    {
                        new TableRow(
                            new TableCell(new Label{Text=Localization.LocalizeString("Greater than", 430),TextAlignment=TextAlignment.Right, VerticalAlignment=VerticalAlignment.Center, Wrap=WrapMode.None, Width=120}),
                            m_greater_then_angle_edit,
                            greater_edge
                        ),
                        new TableRow(
                            new TableCell(new Label{Text=Localization.LocalizeString("Less than", 431),TextAlignment=TextAlignment.Right, VerticalAlignment=VerticalAlignment.Center, Wrap=WrapMode.None, Width=120}),
                            m_less_then_angle_edit,
                            less_edge),
                        new TableRow(
                            new TableCell(new Label{Text=Localization.LocalizeString("Increment", 432),TextAlignment=TextAlignment.Right, VerticalAlignment=VerticalAlignment.Center}),
                            m_increment_edit)
                    }
        }
      };

      var join_results = new CheckBox() { Text = Localization.LocalizeString("Join results", 433) };
      join_results.CheckedBinding.BindDataContext((ExtractMeshEdgesViewModel m) => m.JoinResults);

      
      // Dialog layout
      Content = new TableLayout()
      {
        Padding = new Padding(7),
        Spacing = new Size(5, 5),
        Rows =
                {
                    new TableRow(new TableCell(new Label{Text=Localization.LocalizeString("Extract edges by", 436)})),
                    new TableRow(group),                      
                    new TableRow(m_break_angle_group),
                    new TableRow(join_results),
                    new TableRow(
                        new TableLayout()
                        {
                            Spacing = new Size(5, 5),
                            Rows = { new TableRow(null, DefaultButton, AbortButton, null) }
                        }
                    )
                }
      };
    }

    /// <summary>
    /// Enables the break-angle group only when ExtractBy is non-zero; nothing happens before a view
    /// model is set as DataContext.
    /// </summary>
    public void ExtractByChanged()
    {
      var model = DataContext as ExtractMeshEdgesViewModel;
      if (model != null)
      {
        this.m_break_angle_group.Enabled = (model.ExtractBy != 0);
      }
    }

    void AngleBetweenFaceNormalsForEdge(bool bGreaterThan)
    {
      var model = DataContext as ExtractMeshEdgesViewModel;
      if (model != null)
      {
        model.GetAngleBetweenFaceNormalsForEdge(bGreaterThan);
      }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" applies while "0,5" fails and leaves both
    /// increments unchanged.
    /// </summary>
    void TextChangeIncrement()
    {
      double num;
      if (double.TryParse(m_increment_edit.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num))
      {
        m_greater_then_angle_edit.Increment = num;
        m_less_then_angle_edit.Increment = num;
      }
    }
    void OnOk(object sender, EventArgs e)
    {
      Close(Rhino.Commands.Result.Success);
    }
    void OnCancel(object sender, EventArgs e)
    {
      Close(Rhino.Commands.Result.Cancel);
    }
  }

  /// <summary>
  /// Command entry point: picks a mesh, runs the view model interactively, and on Success persists
  /// the options and adds the highlighted edges as document lines.
  /// </summary>
  public class ExtractMeshEdgesCommand : Rhino.Commands.Command
  {
    public ExtractMeshEdgesCommand()
    {
    }

    /// <summary>
    /// Each option property below is persisted in the command's Settings, with defaults 0, 0, 0
    /// (Unwelded) and false.
    /// </summary>
    public override string EnglishName => LOC.COMMANDNAME("ExtractMeshEdges");
    public double LessThanAngleDegrees
    {
      get => Settings.GetDouble("LessThanAngleDegrees", 0.0);
      set => Settings.SetDouble("LessThanAngleDegrees", value);
    }

    public double GreaterThanAngleDegrees
    {
      get => Settings.GetDouble("GreaterThanAngleDegrees", 0.0);
      set => Settings.SetDouble("GreaterThanAngleDegrees", value);
    }

    /// <summary>
    /// 0 == Unwelded
    /// 1 == BreakAngle
    /// </summary>
    public int ExtractBy
    {
      get => Settings.GetInteger("ExtractBy", 0);
      set => Settings.SetInteger("ExtractBy", value);
    }

    public bool JoinResults
    {
      get => Settings.GetBool("JoinResults", false);
      set => Settings.SetBool("JoinResults", value);
    }

    protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Acquire data to work with
      Mesh mesh;
      // The source object's attributes are required; the output lines are added with them.
      ObjectAttributes attributes = null;
      GetObject go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select mesh", 478));
      go.GeometryFilter = ObjectType.Mesh;
      var resGetObj = go.Get();
      if (resGetObj == GetResult.Object && 0 < go.Objects().Length)
      {
        if (go.Object(0) == null)
          return Rhino.Commands.Result.Failure;
        mesh = go.Object(0).Mesh();
        if (mesh == null)
          return Rhino.Commands.Result.Failure;
        if (go.Object(0).Object() != null)
        {
          attributes = go.Object(0).Object().Attributes;
        }

        if (attributes == null)
          return Rhino.Commands.Result.Failure;

        doc.Objects.UnselectAll();
        doc.Views.Redraw();
      }
      else
      {
        return Rhino.Commands.Result.Cancel;
      }

      // The view model starts from the saved options, and UpdateView shows the initial preview
      // before any user input.
      ExtractMeshEdgesViewModel viewmodel = new ExtractMeshEdgesViewModel(doc, mesh, LessThanAngleDegrees, GreaterThanAngleDegrees, ExtractBy, JoinResults);
      viewmodel.UpdateView();
      Rhino.Commands.Result rc;
      // Scripted runs use command-line options; interactive runs show the dialog.
      if (mode == RunMode.Scripted)
      {
        rc = viewmodel.CommandLine();
      }
      else
      {
        rc = viewmodel.Dialog();
      }
      // Cancel or failure returns without saving options or adding geometry.
      if (rc != Rhino.Commands.Result.Success)
      {
        return rc;
      }

      LessThanAngleDegrees = viewmodel.LessThanAngleDegrees;
      GreaterThanAngleDegrees = viewmodel.GreaterThanAngleDegrees;
      ExtractBy = viewmodel.ExtractBy;
      JoinResults = viewmodel.JoinResults;

      // The lines come from the view model's highlight mesh, so they match the last preview,
      // optionally joined.
      rc = ExtractMeshFacesByDraftAngleViewModel.AddDisplayLinesToDoc(attributes, doc, viewmodel.GetHilights, JoinResults);

      return rc;
    }
  }
}
