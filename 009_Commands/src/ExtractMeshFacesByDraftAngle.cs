/*
 * Implements a command that picks one mesh and selects the faces whose normals lie within a chosen
 * range of angles from the active view's camera direction. It then either extracts those faces or
 * adds their highlight lines as curves. The command passes the saved angle settings and an empty
 * index list to the view model. The view model recomputes that list and its highlight on every
 * property change and whenever the highlight's UpdateFunction calls it. Editing happens in an Eto
 * dialog whose controls are bound two-way to the view model, or through command-line options when
 * scripted. Settings are written back only after a successful run.
 */
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System;
using System.Linq;
using Eto.Forms;
using Rhino.UI;
namespace Commands
{
  namespace Commands
  {
    class ExtractMeshFacesByDraftAngleViewModel : ViewModel
    {
      readonly ExtractMeshFacesByDraftAngleDlg m_dlg;
      readonly Rhino.RhinoDoc m_doc;
      readonly Rhino.Geometry.Mesh m_mesh;
      double m_start_draft_angle_in_degrees;
      double m_end_draft_angle_in_degrees;
      bool m_b_get_border;
      /// <summary>
      /// Owned by the command, which reads it after the view model returns; each recompute clears
      /// and refills it.
      /// </summary>
      readonly List<int> m_index_array;
      Vector3d m_view_normal;
      readonly HilightMesh m_hilights = new HilightMesh();
      public ExtractMeshFacesByDraftAngleViewModel(Rhino.RhinoDoc doc, Mesh mesh, List<int> idxArray, double startDraftAngleDegrees, double endDraftAngleDegrees, bool getBorder)
      {
        m_start_draft_angle_in_degrees = startDraftAngleDegrees;
        m_end_draft_angle_in_degrees = endDraftAngleDegrees;
        m_b_get_border = getBorder;
        m_doc = doc;
        m_index_array = idxArray;
        m_mesh = mesh;
        m_dlg = new ExtractMeshFacesByDraftAngleDlg(Rhino.UI.Localization.LocalizeString("Extract mesh faces by draft angle", 345))
        {
          DataContext = this
        };
        PropertyChanged += (sender, e) => { UpdateView(); };
        // Lets the highlight object trigger the same recompute that a property change does.
        m_hilights.UpdateFunction = () => { UpdateView(); };
      }
      public double StartDraftAngleInDegrees
      {
        get { return m_start_draft_angle_in_degrees; }
        set { SetProperty(value, ref m_start_draft_angle_in_degrees, nameof(StartDraftAngleInDegrees)); }
      }
      public double EndDraftAngleInDegrees
      {
        get { return m_end_draft_angle_in_degrees; }
        set { SetProperty(value, ref m_end_draft_angle_in_degrees, nameof(EndDraftAngleInDegrees)); }
      }
      public bool GetBorder
      {
        get { return m_b_get_border; }
        set { SetProperty(value, ref m_b_get_border, nameof(GetBorder)); }
      }
      public Vector3d ViewNormal
      {
        set { SetProperty(value, ref m_view_normal, nameof(ViewNormal)); }
      }
      public HilightMesh HiLights { get { return m_hilights; } }
      /// <summary>
      /// Performs the first recompute, filling the index list and highlight, and passes its
      /// duration in milliseconds to the highlight's SetRefresh.
      /// </summary>
      public void SetRefresh()
      {
        var sw = new System.Diagnostics.Stopwatch();
        sw.Start();
        UpdateView();
        sw.Stop();
        m_hilights.SetRefresh(sw.ElapsedMilliseconds);
      }
      private void MakeViewFaceList(Vector3d viewNormal)
      {
        if (m_mesh == null)
          return;
        ViewNormal = viewNormal;

        // Face normals are recomputed only when their count differs from the face count. If
        // recomputing fails, the index list is left as it was.
        if (m_mesh.Faces.Count != m_mesh.FaceNormals.Count && !m_mesh.FaceNormals.ComputeFaceNormals())
          return;

        var viewVec = new Vector3f((float)viewNormal.X, (float)viewNormal.Y, (float)viewNormal.Z);
        var angle_min = StartDraftAngleInDegrees * (Math.PI / 180.0);
        var angle_max = EndDraftAngleInDegrees * (Math.PI / 180.0);

        m_index_array.Clear();
        int count = m_mesh.FaceNormals.Count;
        for (int index = 0; index < count; index++)
        {
          var normal = m_mesh.FaceNormals[index];
          var dot = normal * viewVec;
          // The dot product is divided by both lengths to get the cosine, which is clamped to [-1,
          // 1] because rounding can push it slightly past 1, where Acos returns NaN. For example,
          // normal (0,0,1) against camera direction (0,0,1) gives cosine 1 and angle 0, while
          // normal (1,0,0) gives 90 degrees.
          double d = Math.Max(-1.0, Math.Min(1.0, dot / (normal.Length * viewVec.Length)));
          var angle = Math.Acos(d);
          // Both bounds are inclusive and in radians. With the defaults of 0 and 89 degrees, the
          // 0-degree face is kept and the 90-degree face is skipped. If the start angle exceeds
          // the end angle, no face passes.
          if (angle_max < angle)
            continue;
          if (angle_min > angle)
            continue;
          m_index_array.Add(index);
        }
      }
      public Rhino.Commands.Result AddDisplayLinesToDoc(Rhino.DocObjects.ObjectAttributes attribs)
      {
        return AddDisplayLinesToDoc(attribs, m_doc, m_hilights, true);
      }

      /// <summary>
      /// With joinOutput false, each highlight line becomes its own selected line object. With
      /// true, all lines become curves and are joined first, so four lines meeting end to end
      /// around a square become one curve. n ends as the number of objects added, so an empty
      /// highlight returns Failure.
      /// </summary>
      public static Rhino.Commands.Result AddDisplayLinesToDoc(Rhino.DocObjects.ObjectAttributes attribs, Rhino.RhinoDoc doc, HilightMesh hilight, bool joinOutput)
      {
        int n = hilight.Lines.Count;
        Rhino.Collections.CurveList curveList = new Rhino.Collections.CurveList(n);
        for (int i = 0; i < n; i++)
        {
          if (!joinOutput)
          {
            var id = doc.Objects.AddLine(hilight.Lines[i], attribs);
            doc.Objects.Select(id);
          }
          else
          {
            curveList.Add(new LineCurve(hilight.Lines[i]));
          }
        }
        if (joinOutput)
        {
          var curves = Curve.JoinCurves(curveList);
          n = curves.Length;
          for (int i = 0; i < n; i++)
          {
            var id = doc.Objects.AddCurve(curves[i], attribs);
            doc.Objects.Select(id);
          }
        }
        doc.Views.Redraw();
        return (n > 0) ? Result.Success : Result.Failure;
      }
      public void UpdateView()
      {
        m_doc.Objects.UnselectAll();
        m_hilights.Enabled = false;
        // Uses the active viewport's camera Z axis as the reference direction, so the selection
        // depends on which view is active when this runs.
        MakeViewFaceList(m_doc.Views.ActiveView.ActiveViewport.CameraZ);
        Rhino.RhinoApp.SetCommandPrompt(string.Format(Rhino.UI.Localization.LocalizeString("Selected {0} faces", 346), m_index_array.Count));
        // GetBorder is passed through to MakeFaceLines. The resulting lines are what
        // AddDisplayLinesToDoc later writes to the document.
        m_hilights.MakeFaceLines(m_mesh, m_index_array, GetBorder);
        m_hilights.Enabled = true;
        m_doc.Views.Redraw();
      }
      public Rhino.Commands.Result Dialog()
      {
        var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
        m_hilights.Enabled = false;
        m_doc.Views.Redraw();
        return rc;
      }
      public Rhino.Commands.Result CommandLine()
      {
        Result rc = Result.Success;
        var go = new GetOption();
        go.SetCommandPrompt(Rhino.UI.Localization.LocalizeString("Change option or press Enter to accept", 347));
        go.AcceptNothing(true);

        // Options are rebuilt on each pass so they show current values, and OptionDouble keeps
        // both angles within 0 to 180. Assigning a property raises PropertyChanged, which
        // recomputes the selection before the next prompt. Enter or cancel ends the loop.
        while (rc == Result.Success)
        {
          go.ClearCommandOptions();
          var start_angle_option = new OptionDouble(StartDraftAngleInDegrees, 0.0, 180.0);
          int start_angle_option_index = go.AddOptionDouble(Rhino.UI.Localization.LocalizeString("StartAngleFromCameraDir", 348), ref start_angle_option);
          var end_angle_option = new OptionDouble(EndDraftAngleInDegrees, 0.0, 180.0);
          int end_angle_option_index = go.AddOptionDouble(Rhino.UI.Localization.LocalizeString("EndAngleFromCameraDir", 349), ref end_angle_option);
          var border_option = new OptionToggle(GetBorder, Rhino.UI.Localization.LocalizeString("No", 350), Rhino.UI.Localization.LocalizeString("Yes", 351));
          int border_option_index = go.AddOptionToggle(Rhino.UI.Localization.LocalizeString("BorderOnly", 352), ref border_option);
          var get_rc = go.Get();
          rc = go.CommandResult();
          if (rc != Result.Success)
            break;
          if (get_rc == GetResult.Option && go.Option() != null)
          {
            if (start_angle_option_index == go.Option().Index)
            {
              StartDraftAngleInDegrees = start_angle_option.CurrentValue;
            }
            else if (end_angle_option_index == go.Option().Index)
            {
              EndDraftAngleInDegrees = end_angle_option.CurrentValue;
            }
            else if (border_option_index == go.Option().Index)
            {
              GetBorder = border_option.CurrentValue;
            }
            continue;
          }
          if (get_rc == GetResult.Cancel || get_rc == GetResult.Nothing)
            break;
        }
        m_hilights.Enabled = false;
        m_doc.Views.Redraw();
        return rc;
      }
    }

    class ExtractMeshFacesByDraftAngleDlg : Eto.Forms.Dialog<Rhino.Commands.Result>
    {
      public ExtractMeshFacesByDraftAngleDlg(string title)
      {
        // Defaults to Cancel so that closing the window without pressing either button reports
        // Cancel to the command.
        Result = Rhino.Commands.Result.Cancel;
        Title = title;

        Label label = new Eto.Forms.Label { Text = Localization.LocalizeString("Start angle from camera direction", 353), TextAlignment = TextAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
        var start_draft_angle_label = label;
        // Uses the same 0 to 180 range as the command-line options. Each edit passes through the
        // two-way binding into the view model, whose PropertyChanged handler recomputes the
        // selection.
        var start_draft_angle_numeric_control = new Eto.Forms.NumericUpDown
        {
          DecimalPlaces = 1,
          MinValue = 0,
          MaxValue = 180,
          Increment = 1
        };
        start_draft_angle_numeric_control.ValueBinding.BindDataContext<ExtractMeshFacesByDraftAngleViewModel>(m => m.StartDraftAngleInDegrees, DualBindingMode.TwoWay);

        label = new Eto.Forms.Label { Text = Localization.LocalizeString("End angle from camera direction", 354), TextAlignment = TextAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
        var end_draft_angle_label = label;
        var end_draft_angle_numeric_control = new Eto.Forms.NumericUpDown
        {
          DecimalPlaces = 1,
          MinValue = 0,
          MaxValue = 180,
          Increment = 1
        };
        end_draft_angle_numeric_control.ValueBinding.BindDataContext<ExtractMeshFacesByDraftAngleViewModel>(m => m.EndDraftAngleInDegrees, DualBindingMode.TwoWay);

        CheckBox checkBox = new Eto.Forms.CheckBox { Text = Localization.LocalizeString("Border only", 355) };
        checkBox.CheckedBinding.BindDataContext<ExtractMeshFacesByDraftAngleViewModel>(m => m.GetBorder
          , DualBindingMode.TwoWay);

        TableLayout group = new TableLayout
        {
          Spacing = new Eto.Drawing.Size(7, 5),
          Padding = new Eto.Drawing.Padding(0, 0, 0, 5),
          Rows = {
            new TableRow(new TableCell(start_draft_angle_numeric_control), new TableCell(start_draft_angle_label)),
            new TableRow(new TableCell(end_draft_angle_numeric_control), new TableCell(end_draft_angle_label)),
            new TableRow(new TableCell(checkBox), null),
          }
        };


        // Only Extract returns Success, which the command needs before it saves settings and
        // creates output.
        DefaultButton = new Eto.Forms.Button { Text = Localization.LocalizeString("Extract", 356) };
        DefaultButton.Click += (sender, e) => { Close(Rhino.Commands.Result.Success); };
        AbortButton = new Eto.Forms.Button { Text = Localization.LocalizeString("Cancel", 357) };
        AbortButton.Click += (sender, e) => { Close(Rhino.Commands.Result.Cancel); };

        var buttons = new TableLayout
        {
          Spacing = new Eto.Drawing.Size(10, -1),
          Rows = { new TableRow(DefaultButton, AbortButton) }
        };

        Content = new TableLayout
        {
          Padding = new Eto.Drawing.Padding(10),
          Rows = {
            new TableRow(group),
            new TableRow(buttons)
          }
        };
      }
      #region members
      void OnOK(object sender, EventArgs e)
      {
        Close(Rhino.Commands.Result.Success);
      }
      void OnCancel(object sender, EventArgs e)
      {
        Close(Rhino.Commands.Result.Cancel);
      }
      #endregion
    }

    public class ExtractMeshFacesByDraftAngleCommand : Rhino.Commands.Command
    {
      public override string EnglishName => Rhino.UI.LOC.COMMANDNAME("ExtractMeshFacesByDraftAngle");

      /// <summary>
      /// Persisted through the command's Settings. The defaults of 0 and 89 degrees cover every
      /// angle from parallel to the camera direction up to just under perpendicular.
      /// </summary>
      double StartDraftAngleInDegrees
      {
        get { return Settings.GetDouble(nameof(StartDraftAngleInDegrees), 0.0); }
        set { Settings.SetDouble(nameof(StartDraftAngleInDegrees), value); }
      }
      double EndDraftAngleInDegrees
      {
        get { return Settings.GetDouble(nameof(EndDraftAngleInDegrees), 89.0); }
        set { Settings.SetDouble(nameof(EndDraftAngleInDegrees), value); }
      }
      bool GetBorder
      {
        get { return Settings.GetBool(nameof(GetBorder), false); }
        set { Settings.SetBool(nameof(GetBorder), value); }
      }
      protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
      {
        Rhino.Geometry.Mesh mesh;
        GetObject go = new GetObject();
        go.SetCommandPrompt(Rhino.UI.Localization.LocalizeString("Select mesh", 358));
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;
        var get_rc = go.Get();
        // Anything other than a picked mesh object ends the command with Cancel.
        if (get_rc == GetResult.Object && 0 < go.Objects().Length)
        {
          if (go.Object(0) == null)
            return Rhino.Commands.Result.Failure;
          mesh = go.Object(0).Mesh();
          if (mesh == null)
            return Rhino.Commands.Result.Failure;
          doc.Objects.UnselectAll();
          doc.Views.Redraw();
        }
        else
        {
          return Rhino.Commands.Result.Cancel;
        }


        // Capacity equals the face count, the most indices the view model can add. The view model
        // fills this list, and it is read here after the UI closes.
        var idxArray = new List<int>(mesh.Faces.Count);
        Rhino.RhinoApp.SetCommandPrompt(string.Empty);
        var viewmodel = new ExtractMeshFacesByDraftAngleViewModel(doc, mesh, idxArray, StartDraftAngleInDegrees, EndDraftAngleInDegrees, GetBorder);
        // Computes the initial selection and highlight before any prompt or dialog opens.
        viewmodel.SetRefresh();
        // Scripted runs use command-line options and interactive runs use the dialog. A result
        // other than Success returns before the settings are saved.
        var rc = (mode == RunMode.Scripted) ? viewmodel.CommandLine() : viewmodel.Dialog();
        if (rc != Result.Success)
          return rc;

        StartDraftAngleInDegrees = viewmodel.StartDraftAngleInDegrees;
        EndDraftAngleInDegrees = viewmodel.EndDraftAngleInDegrees;
        GetBorder = viewmodel.GetBorder;
        // Without BorderOnly, the faces listed in idxArray are extracted from the picked object
        // through the edge-length command's helper. With it, the highlight lines are added as
        // curves using the picked object's attributes.
        if (!viewmodel.GetBorder)
          rc = ExtractMeshFacesByEdgeLengthCommand.ExtractMeshFaces(doc, go.Object(0), idxArray);
        else
        {
          rc = viewmodel.AddDisplayLinesToDoc(go.Object(0).Object().Attributes);
        }
        return rc;
      }
    }
  }
}
