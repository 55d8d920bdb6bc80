/*
 * Offsets each selected mesh by a distance and adds the results to the document, showing a live
 * preview while the distance and options are edited. The command gathers the meshes and builds a
 * view model seeded from its persistent settings. Every property change on the view model rebuilds
 * the offset lists and hands them to the highlight preview. Interactive runs edit those properties
 * through a bound Eto dialog, and scripted runs edit them through a command-line option loop. On
 * Success the command stores the settings, checks that there is one offset per input, adds the
 * results with their source attributes and can delete the inputs.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Eto.Forms;
using Eto.Drawing;
using Rhino.UI;

namespace Commands.Commands
{
  /// <summary>
  /// Holds the option values and the two result lists that the dialog, the command-line loop and
  /// the command share; the lists are rebuilt in place, so callers of GetPositiveMeshes and
  /// GetNegativeMeshes see the latest preview.
  /// </summary>
  class OffsetMeshViewModel : Rhino.UI.ViewModel
  {
    private readonly OffsetMeshDlg m_dlg;
    private readonly RhinoDoc m_doc;
    private readonly List<Mesh> m_input_meshes;
    private readonly List<Mesh> m_positive_offset_meshes;
    private readonly List<Mesh> m_negative_offset_meshes;
    private double m_offset_distance;
    private bool m_b_both_sides;
    private bool m_b_solid;
    private bool m_b_delete_input;
    private bool m_b_flip_output;
    readonly HilightMesh m_hilights = new HilightMesh();

    public OffsetMeshViewModel(RhinoDoc doc, List<Mesh> inputMeshes,
      double offsetDistance, bool bBothSides, bool bSolid, bool bDeleteInput)
    {
      m_offset_distance = offsetDistance;
      m_b_both_sides = bBothSides;
      m_b_solid = bSolid;
      m_b_delete_input = bDeleteInput;
      m_doc = doc;
      m_input_meshes = inputMeshes;
      m_positive_offset_meshes = new List<Mesh>(m_input_meshes.Count);
      m_negative_offset_meshes = new List<Mesh>(m_input_meshes.Count);
      // Setting DataContext to this makes the dialog's bindings read and write the properties
      // below.
      m_dlg = new OffsetMeshDlg(Localization.LocalizeString("Offset Mesh", 362), ExtractMeshFacesByEdgeLengthViewModel.GetIncrement(offsetDistance)) { DataContext = this };
      // Each property setter goes through SetProperty, whose PropertyChanged event reruns
      // UpdateView, so any edit from either UI recomputes and redraws the preview.
      this.PropertyChanged += (sender, e) => UpdateView();
    }

    public double OffsetDistance
    {
      get { return m_offset_distance; }
      set { SetProperty(value, ref m_offset_distance); }
    }

    public bool BothSides
    {
      get { return m_b_both_sides; }
      set { SetProperty(value, ref m_b_both_sides); }
    }

    public bool Solid
    {
      get { return m_b_solid; }
      set { SetProperty(value, ref m_b_solid); }
    }

    public bool DeleteInput
    {
      get { return m_b_delete_input; }
      set { SetProperty(value, ref m_b_delete_input); }
    }

    public bool Flip
    {
      get { return m_b_flip_output; }
      set { SetProperty(value, ref m_b_flip_output); }
    }

    public List<Mesh> GetPositiveMeshes()
    {
      return m_positive_offset_meshes;
    }

    public List<Mesh> GetNegativeMeshes()
    {
      return m_negative_offset_meshes;
    }

    /// <summary>
    /// Rebuilds both lists from the untouched inputs on every call; the input meshes themselves are
    /// never modified here.
    /// </summary>
    void MakeOffsetMeshList()
    {
      m_positive_offset_meshes.Clear();
      m_negative_offset_meshes.Clear();
      var distance = OffsetDistance;
      // A near-zero distance leaves both lists empty, so the preview shows nothing and the command
      // later fails its count check.
      if (Math.Abs(distance) < RhinoMath.ZeroTolerance)
        return;

      var count = m_input_meshes.Count;
      var bBothSides = BothSides;
      var b_flip = Flip;
      // Without Flip the sign is reversed and the results are flipped afterwards: for
      // OffsetDistance 1.0 the mesh is offset by -1.0 and then flipped, while with Flip it is
      // offset by +1.0 and left unflipped.
      if( !b_flip )
        distance = -OffsetDistance;
      var bSolid = Solid;
      
      for (var i = 0; i < count; i++)
      {
        Mesh offsetMesh;
        if (bSolid)
        {
          // With Solid, one-sided offsetting passes true to Offset to get a single solid result.
          if (!bBothSides)
            offsetMesh = m_input_meshes[i].Offset(distance, true);
          else
          {
            // Both-sided solid first offsets by distance, then offsets that result by -2·distance
            // with solidify on (for distance -1.0 the second step is +2.0), producing one solid in
            // the positive list and nothing in the negative list.
            offsetMesh = m_input_meshes[i].Offset(distance);
            if (null != offsetMesh)
              offsetMesh = offsetMesh.Offset(-2.0 * distance, true);
          }
        }
        else
        {
          if (!bBothSides)
            offsetMesh = m_input_meshes[i].Offset(distance);
          else
          {
            // Both-sided open output offsets twice as above, but keeps the second offset as a
            // separate mesh in the negative list.
            offsetMesh = m_input_meshes[i].Offset(distance);
            if (null != offsetMesh)
            {
              var oppo_mesh = offsetMesh.Offset(-2.0 * distance);
              if (null != oppo_mesh)
              {
                // The opposite mesh gets the same flip rule as the main result, so the two lists
                // stay consistent in orientation.
                if (!b_flip)
                  oppo_mesh.Flip(true, true, true);
                m_negative_offset_meshes.Add(oppo_mesh);
              }
            }
          }
        }
        // A failed offset (null) is skipped, so the positive list can end up shorter than the
        // input list; the command treats that as failure.
        if (null != offsetMesh)
        {
          if (!b_flip)
            offsetMesh.Flip(true, true, true);
          m_positive_offset_meshes.Add(offsetMesh);
        }
      }
    }

    /// <summary>
    /// Disables the highlight while the lists are rebuilt, then re-enables it and redraws, so the
    /// viewport only shows complete results.
    /// </summary>
    public void UpdateView()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      MakeOffsetMeshList();
      // The two lists are passed separately with different flags, so positive and negative results
      // can be shown apart.
      m_hilights.SetHiLightMeshes(m_positive_offset_meshes, true);
      m_hilights.SetHiLightMeshes(m_negative_offset_meshes, false);
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }

    /// <summary>
    /// Turns the preview off after the dialog closes on any result, so the preview is never left
    /// behind when the meshes are not added.
    /// </summary>
    public Result Dialog()
    {
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }

    /// <summary>
    /// Accepts either a typed number or two picked points; the out value starts at the current
    /// distance so it is defined even on Cancel.
    /// </summary>
    private Result GetOffsetDistance(out double distance)
    {
      distance = OffsetDistance;
      var gp = new GetPoint();
      gp.SetDefaultNumber(OffsetDistance);
      gp.AcceptNumber(true, true);
      gp.AcceptNothing(true);
      var pt0 = Point3d.Unset;
      var pt1 = Point3d.Unset;
      // At most two passes: the first pick sets the base point, and the second pick sets the end
      // point with a rubber-band line from the base.
      for (var i = 0; i < 2; i++)
      {
        if (Point3d.Unset == pt0)
          gp.SetCommandPrompt(Localization.LocalizeString("Base point for distance", 363));
        else
        {
          gp.SetCommandPrompt(Localization.LocalizeString("Second distance point", 364));
          gp.DrawLineFromPoint(pt0, true);
        }
        var res = gp.Get();
        // A typed number at either prompt returns at once, and it may be negative.
        if (res == GetResult.Number)
        {
          distance = gp.Number();
          return Result.Success;
        }
        // Enter, Escape or any other non-point result stops picking; with fewer than two points
        // the method returns Cancel.
        if (res != GetResult.Point)
          break;
        if (Point3d.Unset == pt0)
          pt0 = gp.Point();
        else
          pt1 = gp.Point();
      }
      // A distance measured from two points is never negative, so picking cannot reverse the
      // offset direction the way a typed number can.
      if (Point3d.Unset != pt0 && Point3d.Unset != pt1)
      {
        distance = pt0.DistanceTo(pt1);
        return Result.Success;
      }
      return Result.Cancel;
    }

    #region COMMANDLINE
    /// <summary>
    /// Interactive loop for scripted runs: each pass edits one property, which refreshes the
    /// preview through PropertyChanged, until Enter accepts the settings or a non-Success result
    /// ends it.
    /// </summary>
    public Result CommandLine()
    {
      var rc = Result.Success;
      var go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Offset distance", 365));
      go.AcceptNothing(true);
      go.AcceptNumber(true, true);
      while (rc == Result.Success)
      {
        // The options are rebuilt every pass so the toggles and the default prompt show the
        // current values after the previous edit.
        go.ClearCommandOptions();
        go.SetCommandPromptDefault(OffsetDistance.ToString(System.Globalization.CultureInfo.InvariantCulture));
        var idx_distance = go.AddOption(Localization.LocalizeString("PickOffsetDistance", 366));
        var idx_flip = go.AddOption(Localization.LocalizeString("FlipAll", 367));
        var boff = new OptionToggle(DeleteInput, Localization.LocalizeString("No", 368), Localization.LocalizeString("Yes", 369));
        var idx_del = go.AddOptionToggle(Localization.LocalizeString("DeleteInput", 370), ref boff);

        var soff = new OptionToggle(Solid, Localization.LocalizeString("No", 371), Localization.LocalizeString("Yes", 372));
        var idx_solid = go.AddOptionToggle(Localization.LocalizeString("Solid", 373), ref soff);

        var doff = new OptionToggle(BothSides, Localization.LocalizeString("No", 374), Localization.LocalizeString("Yes", 375));
        var idx_both = go.AddOptionToggle(Localization.LocalizeString("BothSides", 376), ref doff);

        var res = go.Get();
        // Escape makes CommandResult non-Success, which skips the handling below and ends the
        // while loop with that result; Enter keeps Success and breaks out.
        rc = go.CommandResult();
        if (rc == Result.Success)
        {
          if (res == GetResult.Option && null!=go.Option())
          {
            var index = go.Option().Index;
            if (index == idx_distance)
            {
              double new_offset;
              // A Cancel from distance picking is assigned to rc, so it also ends this loop and
              // becomes the command's result.
              rc = GetOffsetDistance(out new_offset);
              if (rc == Result.Success)
                OffsetDistance = new_offset;
            }
            else if (index == idx_flip)
              Flip = !Flip;
            else if (index == idx_del)
              DeleteInput = boff.CurrentValue;
            else if (index == idx_solid)
              Solid = soff.CurrentValue;
            else if (index == idx_both)
              BothSides = doff.CurrentValue;
          }
          else if (res == GetResult.Number)
            OffsetDistance = go.Number();
          else if (res == GetResult.Nothing || res == GetResult.Cancel)
            break;
        }
      }
      // Turns the preview off on every exit path before control returns to the command.
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }
    #endregion
  }

  /// <summary>
  /// Its result defaults to Cancel and only the Offset button closes it with Success; closing the
  /// window any other way returns Cancel.
  /// </summary>
  class OffsetMeshDlg : Eto.Forms.Dialog<Result>
  {
    private readonly Eto.Forms.TextBox m_increment_edit;
    private readonly Eto.Forms.NumericUpDown m_offset_edit;

    public OffsetMeshDlg(string title, double startingIncrement)
    {
      Result = Result.Cancel;
      Title = title;

      var offset_caption = new Label();
      offset_caption.Text = Localization.LocalizeString("Offset distance", 377);
      offset_caption.TextAlignment = TextAlignment.Right;
      offset_caption.VerticalAlignment = VerticalAlignment.Center;
      m_offset_edit = new Eto.Forms.NumericUpDown();
      // Two-way binding, so spinner edits set OffsetDistance and trigger the preview rebuild.
      m_offset_edit.ValueBinding.BindDataContext((OffsetMeshViewModel m) => m.OffsetDistance);
      m_offset_edit.Increment = startingIncrement;
      m_offset_edit.MaximumDecimalPlaces = 8;

      var increment_caption = new Label();
      increment_caption.Text = Localization.LocalizeString("Increment", 378);
      increment_caption.TextAlignment = TextAlignment.Right;
      increment_caption.VerticalAlignment = VerticalAlignment.Center;
      m_increment_edit = new Eto.Forms.TextBox();
      m_increment_edit.Text = startingIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture);
      // Each keystroke re-parses the increment; partial or invalid text is ignored and keeps the
      // previous step.
      m_increment_edit.TextChanged += (sender, e) => TextChangeIncrement();
      var numeric_layout = new TableLayout
      {
        Spacing = new Size(7, 5),
        Padding = new Padding(0, 0, 0, 7),
        Rows =
        {
          new TableRow(new TableCell(offset_caption, false), new TableCell(m_offset_edit, false)),
          new TableRow(new TableCell(increment_caption, false), new TableCell(m_increment_edit, false)),
        }
      };

      var solid_checkbox = new CheckBox();
      solid_checkbox.Text = Localization.LocalizeString("Solid", 379);
      solid_checkbox.CheckedBinding.BindDataContext((OffsetMeshViewModel m) => m.Solid);

      var bothsides_checkbox = new CheckBox();
      bothsides_checkbox.Text = Localization.LocalizeString("Both sides", 380);
      bothsides_checkbox.CheckedBinding.BindDataContext((OffsetMeshViewModel m) => m.BothSides);
      

      var delete_checkbox = new CheckBox();
      delete_checkbox.Text = Localization.LocalizeString("Delete input meshes", 381);
      delete_checkbox.CheckedBinding.BindDataContext((OffsetMeshViewModel m) => m.DeleteInput);


      var options_layout = new TableLayout
      {
        Padding = new Padding(0, 0, 0, 7),
        Rows =
        {
          new TableRow(solid_checkbox),
          new TableRow(bothsides_checkbox),
          new TableRow(delete_checkbox)
        }
      };

      var flipbutton = new Button {Text = Localization.LocalizeString("Flip all", 382)};
      flipbutton.Click += (sender, e) => Flip();
      // Assigning the buttons to DefaultButton and AbortButton maps Enter to Offset and Escape to
      // Cancel.
      var ok_button = DefaultButton = new Button {Text = Localization.LocalizeString("Offset", 383)};
      DefaultButton.Click += (sender, e) => Close(Result.Success);
      var cancel_button = AbortButton = new Button {Text = Localization.LocalizeString("Cancel", 385)};
      AbortButton.Click += (sender, e) => Close(Result.Cancel);

      var buttonLayout = new TableLayout
      {
        Spacing = new Size(-1, 7),
        Rows =
        {
          new TableRow(new TableCell(flipbutton)),
          new TableRow(new TableLayout
          {
            Spacing = new Size(7, 5),
            Rows = {new TableRow(ok_button, cancel_button)}
          })
        }
      };

      Content = new TableLayout
      {
        Spacing = new Size(7, 5),
        Padding = new Padding(10),
        Rows =
        {
          new TableRow(numeric_layout),
          new TableRow(options_layout),
          new TableRow(buttonLayout),
        }
      };

    }

    /// <summary>
    /// Toggles the view model's Flip, whose change event rebuilds the preview; it does nothing when
    /// no view model is attached.
    /// </summary>
    private void Flip()
    {
      var vm = DataContext as OffsetMeshViewModel;
      if( null!=vm )
        vm.Flip = !vm.Flip;
    }

    /// <summary>
    /// Parses with invariant culture and NumberStyles.Float, so "0.5" and "1e-3" are accepted
    /// whatever the system locale.
    /// </summary>
    private void TextChangeIncrement()
    {
      double increment;
      if (double.TryParse(m_increment_edit.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out increment))
        m_offset_edit.Increment = increment;
    }
  }

  public class OffsetMeshCommand : Rhino.Commands.Command
  {
    public OffsetMeshCommand() {}

    public override string EnglishName { get { return LOC.COMMANDNAME("OffsetMesh"); } }

    /// <summary>
    /// These values persist in the command's settings between runs. Flip is not stored, so it
    /// starts off each time.
    /// </summary>
    private double Offset
    {
      get { return Settings.GetDouble("Offset", 1.0); }
      set { Settings.SetDouble("Offset", value); }
    }

    private bool Solid
    {
      get { return Settings.GetBool("Solid", false); }
      set { Settings.SetBool("Solid", value); }
    }

    private bool BothSides
    {
      get { return Settings.GetBool("BothSides", false); }
      set { Settings.SetBool("BothSides", value); }
    }

    private bool DeleteInput
    {
      get { return Settings.GetBool("DeleteInput", false); }
      set { Settings.SetBool("DeleteInput", value); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Select input
      var go = new GetObject();
      go.SetCommandPrompt(Localization.LocalizeString("Select meshes", 386));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;
      // Requires at least one mesh, with no upper limit.
      var res = go.GetMultiple(1, 0);
      var input_meshes = new List<Mesh>();
      int input_count;
      ObjRef[] objects;
      if (res == GetResult.Object)
      {
        objects = go.Objects();
        if (objects == null) return Result.Failure;
        input_count = objects.Length;
        for (int i = 0; i < input_count; i++)
        {
          if (null == objects[i]) return Result.Failure;
          var mesh = objects[i].Mesh();
          if (null == mesh) return Result.Failure;
          input_meshes.Add(mesh);
        }
        doc.Objects.UnselectAll();
        doc.Views.Redraw();
      }
      else
        return Result.Cancel;

      RhinoApp.SetCommandPrompt(string.Empty);

      // The preview is built once here, before any UI opens, so results are visible from the
      // start.
      var vm = new OffsetMeshViewModel(doc, input_meshes, Offset, BothSides, Solid, DeleteInput);
      vm.UpdateView();

      var rc = (mode == RunMode.Scripted) ? vm.CommandLine() : vm.Dialog();

      // Settings are saved only after a successful run; a cancelled run leaves the stored values
      // unchanged.
      if (rc != Result.Success) return rc;

      Offset = vm.OffsetDistance;
      BothSides = vm.BothSides;
      Solid = vm.Solid;
      DeleteInput = vm.DeleteInput;
      List<Mesh> new_positive_meshes  = vm.GetPositiveMeshes();
      // Results are matched to inputs by index, so a single failed offset, or a zero distance that
      // leaves the list empty, aborts the whole command without adding anything.
      if (objects.Count() != new_positive_meshes.Count) return Result.Failure;
      List<Mesh> new_negative_meshes = vm.GetNegativeMeshes();
      // The negative list is either empty (one-sided or solid) or must have exactly one entry per
      // input.
      if (new_negative_meshes.Count != 0 && objects.Count() != new_negative_meshes.Count) 
        return Result.Failure;

      for (var i = 0; i < input_count; i++)
      {
        // Each result copies the attributes of the object it came from, so it keeps that object's
        // layer and other settings.
        doc.Objects.Add(new_positive_meshes[i], objects[i].Object().Attributes);
      }

      if (new_negative_meshes.Count != 0)
      {
        for (var i = 0; i < input_count; i++)
        {
          doc.Objects.Add(new_negative_meshes[i], objects[i].Object().Attributes);
        }
      }

      // Inputs are deleted only after every result has been added.
      if( DeleteInput )
      {
        for (var i = 0; i < input_count; i++)
          doc.Objects.Delete(objects[i].ObjectId, true);
      }
      doc.Views.Redraw();
      return rc;

    }
  }
}

#pragma warning restore 1591
