/*
 * Builds a dockable Eto panel that edits the selected objects' bounding box through four groups of
 * X/Y/Z numeric fields (size, scale, position and rotation) plus an options group, and turns those
 * fields into RhinoCommon transforms. The constructor lays out the controls and binds most of them
 * to a BoxEditViewModel, which it creates with this panel and the document serial number; that
 * view model holds the selection, the settings and the display state. UpdateDialogControls reads
 * dimensions and position from the view model back into the fields. The Calculate*Transform
 * methods combine the fields with a box point list, reading entries 0, 1, 3, 4 and 8, and also
 * refresh the paired size or scale fields. Apply passes the work to the view model, and the panel
 * lifecycle callbacks hook and unhook its events and save the expander states.
 */
using System;
using System.Runtime.InteropServices;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Collections;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.UI.Controls;


namespace Commands.Commands
{
  /// <summary>
  /// PanelId returns this GUID through typeof(...).GUID, so changing it changes the identity the
  /// panel is known by.
  /// </summary>
  [Guid("14F035DC-C7E5-4EA5-BFAF-891CADF90BD0")]
  public class BoxEditDialog : Panel, IPanel
  {
    #region members
    // Cache the loaded language strings
    readonly string m_x_string = Localization.LocalizeString("X", 845);
    /// <summary>
    /// X, Y and Z label every group and are also the items of the uniform-axis and pivot radio
    /// lists, where their order makes them indices 0, 1 and 2.
    /// </summary>
    readonly string m_y_string = Localization.LocalizeString("Y", 846);
    readonly string m_z_string = Localization.LocalizeString("Z", 847);
    readonly string m_uniform_string = Localization.LocalizeString("Uniform", 848);
    readonly string m_increment_string = Localization.LocalizeString("Increment", 849);
    /// <summary>
    /// Min, Cen and Max become items 0, 1 and 2 of each pivot radio list, and those indices are
    /// what OnPivotChange passes to SetPivotLocation.
    /// </summary>
    readonly string m_min_string = Localization.LocalizeString("Min", 850);
    readonly string m_cen_string = Localization.LocalizeString("Cen", 851);
    readonly string m_max_string = Localization.LocalizeString("Max", 852);

    // Labels & buttons
    readonly Label m_sel_obj_ct;

    // Resize
    readonly Button m_apply_button;
    readonly Button m_reset_button;

    // Resizing controls
    readonly Expander m_size_expander;
    /// <summary>
    /// These field triples are internal rather than private. Each one is bound to the matching
    /// view-model property in the constructor.
    /// </summary>
    internal BoxEditNumericUpDown SizeX;
    internal BoxEditNumericUpDown SizeY;
    internal BoxEditNumericUpDown SizeZ;
    /// <summary>
    /// When a lock box is checked, only the field picked by m_uniform_constraint stays editable,
    /// and the Calculate methods copy that axis's value to the other two.
    /// </summary>
    readonly CheckBox m_size_lock;
    readonly Expander m_scale_expander;
    internal BoxEditNumericUpDown ScaleX;
    internal BoxEditNumericUpDown ScaleY;
    internal BoxEditNumericUpDown ScaleZ;
    readonly CheckBox m_scale_lock;
    readonly Expander m_position_expander;
    internal BoxEditNumericUpDown MoveX;
    internal BoxEditNumericUpDown MoveY;
    internal BoxEditNumericUpDown MoveZ;
    readonly CheckBox m_move_lock;
    readonly Expander m_rotation_expander;
    internal BoxEditNumericUpDown RotX;
    internal BoxEditNumericUpDown RotY;
    internal BoxEditNumericUpDown RotZ;
    readonly CheckBox m_rot_lock;
    readonly Expander m_options_expander;
    /// <summary>
    /// Its selected index (0, 1 or 2) picks the driving axis for every checked lock. Any other
    /// index matches no switch case, so locks then change nothing.
    /// </summary>
    readonly RadioButtonList m_uniform_constraint;
    /// <summary>
    /// Index 1 (gumball) and index 2 (block insertion points) are tested in UpdateDialogControls to
    /// force the "individually" checkbox.
    /// </summary>
    readonly RadioButtonList m_r_pivot_mode;
    readonly GroupBox m_pivots;
    readonly RadioButtonList m_r_pivot_x;
    readonly RadioButtonList m_r_pivot_y;
    readonly RadioButtonList m_r_pivot_z;
    /// <summary>
    /// This list is not data-bound. Its index is seeded from ViewModel.CPlaneMode and written back
    /// by OnCPlaneChange, where index 1 means the current CPlane.
    /// </summary>
    readonly RadioButtonList m_r_cplane;
    readonly CheckBox m_chk_local;
    readonly CheckBox m_chk_show;
    readonly CheckBox m_chk_copy;
    readonly CheckBox m_chk_selcopy;

    /// <summary>
    /// Set once in the constructor and also used as DataContext, so the bindings and the direct
    /// calls reach the same instance.
    /// </summary>
    BoxEditViewModel ViewModel { get; }
    #endregion

    /// <summary>
    /// The documentSerialNumber is handed to the view model and is later compared in PanelShown to
    /// decide whether to hook events.
    /// </summary>
    public BoxEditDialog(uint documentSerialNumber)
    {
      MinimumSize = new Size(200, 300);
      // Runs after layout so the uniform-axis list starts enabled or disabled to match the lock
      // boxes.
      LoadComplete += (sender, e) => UpdateControls();
      // Prepare for data binding
      ViewModel = new BoxEditViewModel(this, documentSerialNumber);
      // Every BindDataContext call below resolves against this object, so it must be assigned
      // before the bindings are created.
      DataContext = ViewModel;

      // Sizing panel
      m_size_expander = new Expander { Header = Localization.LocalizeString("Size", 853), Expanded = ViewModel.GetSetting("SizeExpanded", true) };
      // The increment control starts from the stored increment. Each change is written back to the
      // view model and copied to the three fields' step, so one control drives four values.
      var e_size_inc = new NumericUpDownByOrderOfMagnitude { TabIndex = 5 };
      e_size_inc.SetBaseValue(ViewModel.SizeIncrement);
      e_size_inc.ValueChanged += (sender, args) => ViewModel.SizeIncrement = e_size_inc.Value;
      e_size_inc.Width = 70;
      // TabIndex 1–5 orders X, Y, Z, the lock box and the increment within each group.
      SizeX = new BoxEditNumericUpDown { TabIndex = 1 };
      SizeX.ValueBinding.BindDataContext((BoxEditViewModel m) => m.SizeX);
      e_size_inc.ValueChanged += (sender, args) => SizeX.Increment = e_size_inc.Value;
      SizeY = new BoxEditNumericUpDown { TabIndex = 2 };
      SizeY.ValueBinding.BindDataContext((BoxEditViewModel m) => m.SizeY);
      e_size_inc.ValueChanged += (sender, args) => SizeY.Increment = e_size_inc.Value;
      SizeZ = new BoxEditNumericUpDown { TabIndex = 3 };
      SizeZ.ValueBinding.BindDataContext((BoxEditViewModel m) => m.SizeZ);
      e_size_inc.ValueChanged += (sender, args) => SizeZ.Increment = e_size_inc.Value;
      m_size_lock = new CheckBox { Text = m_uniform_string, TabIndex = 4 };
      m_size_lock.CheckedChanged += (sender, e) => OnSizeLockChange();
      Size padding = new Size (5,5);
      // This gives (15, 5): wide horizontal gaps between radio items and the normal 5 vertical
      // gap.
      Size vspacing = new Size(15,padding.Width);
      var pad = new Padding(padding.Width);
      m_size_expander.Content = new GroupBox
      {
        Content = new TableLayout
        {
          Spacing = padding,
          Rows =
              {
                  new TableRow(new Label { Text=m_x_string, VerticalAlignment=VerticalAlignment.Top }, SizeX, m_size_lock),
                  new TableRow(new Label { Text=m_y_string }, SizeY, new Label { Text=m_increment_string, VerticalAlignment=VerticalAlignment.Center }),
                  new TableRow(new Label { Text=m_z_string }, SizeZ, e_size_inc, null)
              }
        }
      };

      // Scaling panel
      m_scale_expander = new Expander { Header = Localization.LocalizeString("Scale", 854), Expanded = ViewModel.GetSetting("ScaleExpanded", true) };
      // Same wiring as the size group: the increment feeds ViewModel.ScaleIncrement and the step
      // of ScaleX/Y/Z.
      var e_scale_inc = new NumericUpDownByOrderOfMagnitude { TabIndex = 5 };
      e_scale_inc.SetBaseValue(ViewModel.ScaleIncrement);
      e_scale_inc.ValueChanged += (sender, args) => ViewModel.ScaleIncrement = e_scale_inc.Value;
      e_scale_inc.Width = 70;
      ScaleX = new BoxEditNumericUpDown { TabIndex = 1 };
      ScaleX.ValueBinding.BindDataContext((BoxEditViewModel m) => m.ScaleX);
      e_scale_inc.ValueChanged += (sender, args) => ScaleX.Increment = e_scale_inc.Value;
      ScaleY = new BoxEditNumericUpDown { TabIndex = 2 };
      ScaleY.ValueBinding.BindDataContext((BoxEditViewModel m) => m.ScaleY);
      e_scale_inc.ValueChanged += (sender, args) => ScaleY.Increment = e_scale_inc.Value;
      ScaleZ = new BoxEditNumericUpDown { TabIndex = 3 };
      ScaleZ.ValueBinding.BindDataContext((BoxEditViewModel m) => m.ScaleZ);
      e_scale_inc.ValueChanged += (sender, args) => ScaleZ.Increment = e_scale_inc.Value;
      m_scale_lock = new CheckBox { Text = m_uniform_string, TabIndex = 4 };
      m_scale_lock.CheckedChanged += (sender, e) => OnScaleLockChange();
      m_scale_expander.Content = new GroupBox
      {
        Content = new TableLayout
        {
          Spacing = padding,
          Rows =
              {
                  new TableRow(new Label { Text=m_x_string }, ScaleX, m_scale_lock),
                  new TableRow(new Label { Text=m_y_string }, ScaleY, new Label { Text=m_increment_string, VerticalAlignment=VerticalAlignment.Center }),
                  new TableRow(new Label { Text=m_z_string }, ScaleZ, e_scale_inc, null)
              }
        }
      };

      // Move panel
      m_position_expander = new Expander { Header = Localization.LocalizeString("Position", 855), Expanded = ViewModel.GetSetting("PositionExpanded", true) };
      // Same wiring again, with the increment stored as PositionIncrement.
      var e_move_inc = new NumericUpDownByOrderOfMagnitude { TabIndex = 5 };
      e_move_inc.SetBaseValue(ViewModel.PositionIncrement);
      e_move_inc.ValueChanged += (sender, args) => ViewModel.PositionIncrement = e_move_inc.Value;
      e_move_inc.Width = 70;
      MoveX = new BoxEditNumericUpDown { TabIndex = 1 };
      MoveX.ValueBinding.BindDataContext((BoxEditViewModel m) => m.PositionX);
      e_move_inc.ValueChanged += (sender, args) => MoveX.Increment = e_move_inc.Value;
      MoveY = new BoxEditNumericUpDown { TabIndex = 2 };
      MoveY.ValueBinding.BindDataContext((BoxEditViewModel m) => m.PositionY);
      e_move_inc.ValueChanged += (sender, args) => MoveY.Increment = e_move_inc.Value;
      MoveZ = new BoxEditNumericUpDown { TabIndex = 3 };
      MoveZ.ValueBinding.BindDataContext((BoxEditViewModel m) => m.PositionZ);
      e_move_inc.ValueChanged += (sender, args) => MoveZ.Increment = e_move_inc.Value;
      m_move_lock = new CheckBox { Text = m_uniform_string, TabIndex = 4 };
      m_move_lock.CheckedChanged += (sender, e) => OnMoveLockChange();
      m_position_expander.Content = new GroupBox
      {
        Content = new TableLayout
        {
          Spacing = padding,
          Rows =
              {
                  new TableRow(new Label { Text=m_x_string }, MoveX, m_move_lock),
                  new TableRow(new Label { Text=m_y_string }, MoveY, new Label { Text=m_increment_string, VerticalAlignment=VerticalAlignment.Center }),
                  new TableRow(new Label { Text=m_z_string }, MoveZ, e_move_inc, null)
              }
        }
      };

      // Rotation panel
      m_rotation_expander = new Expander { Header = Localization.LocalizeString("Rotation", 856), Expanded = ViewModel.GetSetting("RotationExpanded", true) };
      // Same wiring for rotation. The rotation values are read as degrees in
      // CalculateRotateTransform.
      var e_rot_inc = new NumericUpDownByOrderOfMagnitude { TabIndex = 5 };
      e_rot_inc.SetBaseValue(ViewModel.RotationIncrement);
      e_rot_inc.ValueChanged += (sender, args) => ViewModel.RotationIncrement = e_rot_inc.Value;
      e_rot_inc.Width = 70;
      RotX = new BoxEditNumericUpDown { TabIndex = 1 };
      RotX.ValueBinding.BindDataContext((BoxEditViewModel m) => m.RotationX);
      e_rot_inc.ValueChanged += (sender, args) => RotX.Increment = e_rot_inc.Value;
      RotY = new BoxEditNumericUpDown { TabIndex = 2 };
      RotY.ValueBinding.BindDataContext((BoxEditViewModel m) => m.RotationY);
      e_rot_inc.ValueChanged += (sender, args) => RotY.Increment = e_rot_inc.Value;
      RotZ = new BoxEditNumericUpDown { TabIndex = 3 };
      RotZ.ValueBinding.BindDataContext((BoxEditViewModel m) => m.RotationZ);
      e_rot_inc.ValueChanged += (sender, args) => RotZ.Increment = e_rot_inc.Value;
      m_rot_lock = new CheckBox { Text = m_uniform_string, TabIndex = 4 };
      m_rot_lock.CheckedChanged += (sender, e) => OnRotationLockChange();
      m_rotation_expander.Content = new GroupBox
      {
        Content = new TableLayout
        {
          Spacing = padding,
          Rows =
              {
                  new TableRow(new Label { Text=m_x_string }, RotX, m_rot_lock),
                  new TableRow(new Label { Text=m_y_string }, RotY, new Label { Text=m_increment_string, VerticalAlignment=VerticalAlignment.Center }),
                  new TableRow(new Label { Text=m_z_string }, RotZ, e_rot_inc, null)
              }
        }
      };

      // Options panel
      m_options_expander = new Expander { Header = Localization.LocalizeString("Options", 857), Expanded = ViewModel.GetSetting("OptionsExpanded", true) };
      m_uniform_constraint = new RadioButtonList { Spacing = vspacing, TabIndex = 1 };
      m_uniform_constraint.Items.Add(m_x_string);
      m_uniform_constraint.Items.Add(m_y_string);
      m_uniform_constraint.Items.Add(m_z_string);
      // Changing the axis re-runs the handler of every checked lock, so the single editable field
      // moves to the new axis.
      m_uniform_constraint.SelectedIndexChanged += (sender, e) => OnUniformConstraintChange();
      m_uniform_constraint.SelectedIndexBinding.BindDataContext((BoxEditViewModel m) => m.UniformConstraint);
      var uniform_constraintpanel = new StackLayout

      {
        Padding = new Padding(padding.Width, 0, 0, 0),
        Items =
        {
                new StackLayoutItem(m_uniform_constraint, false)
        },
        TabIndex = 1
      };
      m_r_pivot_mode = new RadioButtonList { Spacing = vspacing, Orientation = Orientation.Vertical, TabIndex = 1 };
      m_r_pivot_mode.Items.Add(Localization.LocalizeString("Use bounding boxes", 1397));
      m_r_pivot_mode.Items.Add(Localization.LocalizeString("Use gumball", 1302));
      m_r_pivot_mode.Items.Add(Localization.LocalizeString("Block instances use insertion points", 1398));
      m_r_pivot_mode.SelectedIndexBinding.BindDataContext((BoxEditViewModel m) => m.PivotMode);
      // A pivot-mode change only schedules a control refresh. The mode itself is read from the
      // view model in UpdateDialogControls.
      m_r_pivot_mode.SelectedIndexChanged += (sender, e) => UpdateControls();
      m_r_pivot_x = new RadioButtonList { Spacing = vspacing, TabIndex = 1 };
      m_r_pivot_x.Items.Add(m_min_string);
      m_r_pivot_x.Items.Add(m_cen_string);
      m_r_pivot_x.Items.Add(m_max_string);
      // Each of the three pivot lists passes all three current indices to the view model, not just
      // its own.
      m_r_pivot_x.SelectedIndexChanged += (sender, e) => OnPivotChange();
      m_r_pivot_x.SelectedIndexBinding.BindDataContext((BoxEditViewModel m) => m.PivotX);
      m_r_pivot_y = new RadioButtonList { Spacing = vspacing, TabIndex = 2 };
      m_r_pivot_y.Items.Add(m_min_string);
      m_r_pivot_y.Items.Add(m_cen_string);
      m_r_pivot_y.Items.Add(m_max_string);
      m_r_pivot_y.SelectedIndexChanged += (sender, e) => OnPivotChange();
      m_r_pivot_y.SelectedIndexBinding.BindDataContext((BoxEditViewModel m) => m.PivotY);
      m_r_pivot_z = new RadioButtonList { Spacing = vspacing, TabIndex = 3 };
      m_r_pivot_z.Items.Add(m_min_string);
      m_r_pivot_z.Items.Add(m_cen_string);
      m_r_pivot_z.Items.Add(m_max_string);
      m_r_pivot_z.SelectedIndexChanged += (sender, e) => OnPivotChange();
      m_r_pivot_z.SelectedIndexBinding.BindDataContext((BoxEditViewModel m) => m.PivotZ);
      m_pivots = new GroupBox
      {
        Content = new TableLayout
        {
          Spacing = padding,
          Rows =
          {
            new TableRow(new Label { Text=m_x_string }, m_r_pivot_x),
            new TableRow(new Label { Text=m_y_string }, m_r_pivot_y),
            new TableRow(new Label { Text=m_z_string }, m_r_pivot_z)
          }
        },
        Padding = new Padding(3, 7, 0, 0),
        TabIndex = 3

      };
      m_r_cplane = new RadioButtonList();
      m_r_cplane.TabIndex = 4;
      m_r_cplane.Items.Add(Localization.LocalizeString("Use world CPlane", 858));
      m_r_cplane.Items.Add(Localization.LocalizeString("Use current CPlane", 859));
      // The index must be set before the SelectedIndexChanged handler is attached, so seeding it
      // does not call OnCPlaneChange.
      m_r_cplane.SelectedIndex = (ViewModel.CPlaneMode ? 1 : 0);
      m_r_cplane.SelectedIndexChanged += (sender, e) => OnCPlaneChange();
      m_r_cplane.Orientation = Orientation.Vertical;
      m_chk_local = new CheckBox { Text = Localization.LocalizeString("Transform objects individually", 860), TabIndex = 5 };
      m_chk_local.CheckedBinding.BindDataContext((BoxEditViewModel m) => m.LocalMode);
      // Toggling local mode changes what UpdateDialogControls shows, so a refresh is scheduled
      // through UpdateControls.
      m_chk_local.CheckedChanged += (sender, e) => UpdateControls();
      m_chk_show = new CheckBox { Text = Localization.LocalizeString("Show bounding box", 861), TabIndex = 6 };
      m_chk_show.CheckedBinding.BindDataContext((BoxEditViewModel m) => m.ShowBbox);
      m_chk_show.CheckedChanged += (sender, e) => UpdateControls();
      m_chk_copy = new CheckBox { Text = Localization.LocalizeString("Copy objects", 862), TabIndex = 7 };
      m_chk_copy.CheckedBinding.BindDataContext((BoxEditViewModel m) => m.CopyObjects);
      m_chk_copy.CheckedChanged += (sender, e) => UpdateSelCopy();
      // Starts enabled only if the bound copy box is already checked at this point. After that,
      // UpdateSelCopy keeps it in step.
      m_chk_selcopy = new CheckBox { Text = Localization.LocalizeString("Select copied objects", 863), TabIndex = 8, Enabled = m_chk_copy.Checked == true };
      m_chk_selcopy.CheckedBinding.BindDataContext((BoxEditViewModel m) => m.SelectCopiedObjects);
      // The double left padding indents "Select copied objects" under "Copy objects".
      var secopypanel = new TableLayout
      {
        Padding = new Padding(padding.Width * 2, 0, 0, 0),
        Rows = { new TableRow(m_chk_selcopy) }
      };
      var cbpanel = new TableLayout
      {
        Spacing = padding,
        Rows =
        {
          new TableRow(m_chk_copy),
          new TableRow(secopypanel),
          null
        }
      };
      var r_transformpanel = new TableLayout
      {
        Spacing = padding,
        Rows =
        {
          new TableRow(new Label{Text=Localization.LocalizeString("Uniform:", 971)}),
          new TableRow(uniform_constraintpanel),
          new TableRow(new Label { Text=Localization.LocalizeString("Pivot location:", 864) }),
          new TableRow(m_r_pivot_mode),
          new TableRow(m_pivots),
          new TableRow(m_r_cplane),
          new TableRow(m_chk_local),
          new TableRow(m_chk_show),
          new TableRow(cbpanel)
        }
      };
      m_options_expander.Content = new GroupBox
      {
        Content = r_transformpanel
      };

      // Lower panel
      m_sel_obj_ct = new Label { Text = Localization.LocalizeString("0 objects selected", 640) };
      var sel_obj_ctrl = new TableLayout
      {
        Padding = pad,
        Rows = { new TableRow(m_sel_obj_ct) }
      };
      m_apply_button = new Button { Text = Localization.LocalizeString("Apply", 865) };
      m_apply_button.Click += (sender, e) => Apply();
      m_reset_button = new Button { Text = Localization.LocalizeString("Reset", 866) };
      m_reset_button.Click += (sender, e) => Reset();
      var lower = new TableLayout
      {
        Rows = {
                  new TableRow (
                      null,
                      m_apply_button,
                      m_reset_button
                  )
              },

      };
      // The button row gets spacing only on Windows.
      if (Rhino.Runtime.HostUtils.RunningOnWindows)
      {
        lower.Spacing = padding;
      }
      // The trailing null row takes the spare height, so the sections stay packed at the top of
      // the scroll area.
      var scroll = new Scrollable { Border = BorderType.None, Content = new TableLayout { Rows = {
                    new TableRow(new TableCell(sel_obj_ctrl)),
                    new TableRow(new TableCell(m_size_expander)),
                    new TableRow(new TableCell(m_scale_expander)),
                    new TableRow(new TableCell(m_position_expander)),
                    new TableRow(new TableCell(m_rotation_expander)),
                    new TableRow(new TableCell(m_options_expander)),
                    null
                    }
                    } };
      // All content starts disabled. EnableControls turns it on only when the view model reports
      // selected objects.
      Content = new TableLayout
      {
        Padding = pad,
        Rows =
        {
        new TableRow(new TableCell(scroll)) { ScaleHeight = true },
        new TableRow(new TableCell(lower))
        },
        Spacing = padding,
        Enabled = false
      };
    }

    public static Guid PanelId => typeof(BoxEditDialog).GUID;

    /// <summary>
    /// Turns the size fields into a scale about points[8] along the CPlane axes, with each factor
    /// equal to the new length over the current edge length, and writes those factors into the
    /// scale fields.
    /// </summary>
    public Transform CalculateSizeTransform(Point3dList points)
    {
      Transform xform = Transform.Identity;
      // With fewer than eight points there is no box to measure, so identity is returned and no
      // field is touched.
      if (8 > points.Count)
      {
        return xform;
      }

      // The edges from corner 0 to corners 1, 3 and 4 give the current box lengths along the three
      // axes.
      var e1 = points[1] - points[0];
      var e2 = points[3] - points[0];
      var e3 = points[4] - points[0];
      SizeX.IsAlternateTextVisible = false;
      SizeY.IsAlternateTextVisible = false;
      SizeZ.IsAlternateTextVisible = false;

      double len1 = e1.Length;
      double len2 = e2.Length;
      double len3 = e3.Length;
      // A relative entry is added to the current length; otherwise the entry is the target length.
      // Example: len1 = 10 with relative +5 gives x = 15; an absolute 15 gives the same x.
      double x = (SizeX.IsRelativeValue() ? len1 + SizeX.GetRelativeValue() : SizeX.GetValue());
      double y = (SizeY.IsRelativeValue() ? len2 + SizeY.GetRelativeValue() : SizeY.GetValue());
      double z = (SizeZ.IsRelativeValue() ? len3 + SizeZ.GetRelativeValue() : SizeZ.GetValue());
      // A zero-length edge gives factor 0 instead of dividing by zero. Example: x = 15 and len1 =
      // 10 give scalex = 1.5.
      double scalex = (Math.Abs(len1) > 0.0 ? x / len1 : 0.0);
      double scaley = (Math.Abs(len2) > 0.0 ? y / len2 : 0.0);
      double scalez = (Math.Abs(len3) > 0.0 ? z / len3 : 0.0);
      // If all factors are 0, nothing can be scaled, so identity is returned.
      if (0.0 == scalex && 0.0 == scaley && 0.0 == scalez)
      {
        return xform;
      }

      // A box that is flat along one axis has factor 0 there. If the other two factors are exactly
      // 1, nothing changes, so this and the next two checks return identity.
      if (1.0 == scalex && 1.0 == scaley && 0.0 == scalez)
      {
        return xform;
      }

      if (1.0 == scalex && 0.0 == scaley && 1.0 == scalez)
      {
        return xform;
      }

      if (0.0 == scalex && 1.0 == scaley && 1.0 == scalez)
      {
        return xform;
      }

      if (1.0 == scalex && 1.0 == scaley && 1.0 == scalez)
      {
        return xform;
      }

      e1.Unitize();
      e2.Unitize();
      // The CPlane is copied into a local Plane struct and moved to points[8], so the view model's
      // plane itself is not changed.
      var plane = ViewModel.CPlane;
      plane.Origin = points[8];
      if (SizeLock())
      {
        // Under the lock, the chosen axis's factor is used on all three axes. Example: index 1
        // with scaley = 2 doubles X, Y and Z.
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: xform = Transform.Scale(plane, scalex, scalex, scalex); break;
          case 1: xform = Transform.Scale(plane, scaley, scaley, scaley); break;
          case 2: xform = Transform.Scale(plane, scalez, scalez, scalez); break;
        }
      }
      else
      {
        xform = Transform.Scale(plane, scalex, scaley, scalez);
      }

      // In local mode, a relative size cannot be shown as a single factor. A zero offset shows 1,
      // and any other offset marks the scale field as varying.
      if (ViewModel.GetLocalMode())
      {
        if (SizeX.IsRelativeValue())
        {
          if (SizeX.GetRelativeValue() == 0.0)
            ScaleX.Set(1.0);
          else
            ScaleX.SetVaries(1.0);
        }
        else
        {
          ScaleX.Set(scalex);
        }
        if (SizeY.IsRelativeValue())
        {
          if (SizeY.GetRelativeValue() == 0.0)
            ScaleY.Set(1.0);
          else
            ScaleY.SetVaries(1.0);
        }
        else
        {
          ScaleY.Set(scaley);
        }
        if (SizeZ.IsRelativeValue())
        {
          if (SizeZ.GetRelativeValue() == 0.0)
            ScaleZ.Set(1.0);
          else
            ScaleZ.SetVaries(1.0);
        }
        else
        {
          ScaleZ.Set(scalez);
        }
      }
      else
      {
        // Otherwise the scale fields show the factors just computed. An unchanged size shows 1.
        ScaleX.Set(scalex);
        ScaleY.Set(scaley);
        ScaleZ.Set(scalez);
      }

      return xform;
    }
    /// <summary>
    /// Turns the scale fields into factors about points[8] along the CPlane axes, and writes the
    /// resulting lengths into the size fields.
    /// </summary>
    public Transform CalculateScaleTransform(Point3dList points)
    {
      Transform xform = Transform.Identity;
      if (8 > points.Count)
      {
        return xform;
      }

      ScaleX.IsAlternateTextVisible = false;
      ScaleY.IsAlternateTextVisible = false;
      ScaleZ.IsAlternateTextVisible = false;

      double scalex = (ScaleX.IsRelativeValue() ? ScaleX.GetRelativeValue() : ScaleX.GetValue());
      double scaley = (ScaleY.IsRelativeValue() ? ScaleY.GetRelativeValue() : ScaleY.GetValue());
      double scalez = (ScaleZ.IsRelativeValue() ? ScaleZ.GetRelativeValue() : ScaleZ.GetValue());
      // Any zero factor would collapse an axis, so it returns identity rather than a degenerate
      // transform.
      if (0.0 == scalex || 0.0 == scaley || 0.0 == scalez)
      {
        return xform;
      }

      if (1.0 == scalex && 1.0 == scaley && 1.0 == scalez)
      {
        return xform;
      }

      // The new lengths are the edge lengths times the factors. Example: edge 10 and scalex 2 give
      // a size of 20.
      var e1 = points[1] - points[0];
      var e2 = points[3] - points[0];
      var e3 = points[4] - points[0];
      double x = e1.Length * scalex;
      double y = e2.Length * scaley;
      double z = e3.Length * scalez;
      e1.Unitize();
      e2.Unitize();
      e3.Unitize();

      var plane = ViewModel.CPlane;
      plane.Origin = points[8];
      if (ScaleLock())
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: xform = Transform.Scale(plane, scalex, scalex, scalex); break;
          case 1: xform = Transform.Scale(plane, scaley, scaley, scaley); break;
          case 2: xform = Transform.Scale(plane, scalez, scalez, scalez); break;
        }
      }
      else
      {
        xform = Transform.Scale(plane, scalex, scaley, scalez);
      }

      // In local mode, a relative size field shows Unset when its factor is 1, and otherwise is
      // marked as varying, since each object's length would differ.
      if (ViewModel.GetLocalMode())
      {
        if (SizeX.IsRelativeValue())
        {
          if (scalex == 1.0)
            SizeX.Set(RhinoMath.UnsetValue);
          else
            SizeX.SetVaries(RhinoMath.UnsetValue);
        }
        else
        {
          SizeX.Set(x);
        }
        if (SizeY.IsRelativeValue())
        {
          if (scaley == 1.0)
            SizeY.Set(RhinoMath.UnsetValue);
          else
            SizeY.SetVaries(RhinoMath.UnsetValue);
        }
        else
        {
          SizeY.Set(y);
        }
        if (SizeZ.IsRelativeValue())
        {
          if (scalez == 1.0)
            SizeZ.Set(RhinoMath.UnsetValue);
          else
            SizeZ.SetVaries(RhinoMath.UnsetValue);
        }
        else
        {
          SizeZ.Set(z);
        }
      }
      else
      {
        SizeX.Set(x);
        SizeY.Set(y);
        SizeZ.Set(z);
      }

      return xform;
    }
    /// <summary>
    /// Computes a translation that carries points[8] to the position entered in the move fields.
    /// Relative fields add an offset to that point's coordinates; absolute fields give the target
    /// directly.
    /// </summary>
    public Transform CalculateMoveTransform(Point3dList points)
    {
      Transform xform = Transform.Identity;
      if (8 > points.Count)
      {
        return xform;
      }

      // These flags record, per axis, whether the value is an offset or an absolute coordinate.
      // The lock below copies them too.
      bool setRelX, setRelY, setRelZ;
      double moveX, moveY, moveZ;
      if (MoveX.IsRelativeValue())
      {
        moveX = MoveX.GetRelativeValue();
        setRelX = true;
      }
      else
      { moveX = MoveX.GetValue(); setRelX = false; }
      if (MoveY.IsRelativeValue())
      {
        moveY = MoveY.GetRelativeValue();
        setRelY = true;
      }
      else
      { moveY = MoveY.GetValue(); setRelY = false; }
      if (MoveZ.IsRelativeValue())
      {
        moveZ = MoveZ.GetRelativeValue();
        setRelZ = true;
      }
      else
      { moveZ = MoveZ.GetValue(); setRelZ = false; }
      // The lock copies both the value and its relative flag from the chosen axis, so the three
      // axes stay consistent.
      if (MoveLock())
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: moveY = moveX; setRelY = setRelX; moveZ = moveX; setRelZ = setRelX; break;
          case 1: moveX = moveY; setRelX = setRelY; moveZ = moveY; setRelZ = setRelY; break;
          case 2: moveX = moveZ; setRelX = setRelZ; moveY = moveZ; setRelY = setRelZ; break;
        }
      }

      Vector3d move;
      if (ViewModel.GetLocalMode())
      {
        var p1 = points[8];
        // With CPlaneMode on, the point is re-expressed through a basis change between world XY
        // and the CPlane, so the offsets act along CPlane axes. The reverse basis change below
        // maps the target back before the difference is taken.
        if (ViewModel.CPlaneMode)
        {
          var xform1 = Transform.ChangeBasis(Plane.WorldXY, ViewModel.CPlane);
          p1.Transform(xform1);
        }
        // Example in world mode: points[8] at (2,0,0) with relative X +5 gives a target X of 7 and
        // a move of 5 along X.
        var p2 = new Point3d((setRelX) ? p1.X + moveX : moveX, (setRelY) ? p1.Y + moveY : moveY, (setRelZ) ? p1.Z + moveZ : moveZ);
        if (ViewModel.CPlaneMode)
        {
          var xform1 = Transform.ChangeBasis(ViewModel.CPlane, Plane.WorldXY);
          p2.Transform(xform1);
        }
        move = p2 - points[8];
      }
      else
      {
        // In global mode, the fields are absolute. Example: points[8] at (1,2,3) and entries
        // (4,2,3) give move (3,0,0).
        var p2 = new Point3d(moveX, moveY, moveZ);
        if (ViewModel.CPlaneMode)
        {
          var xform1 = Transform.ChangeBasis(ViewModel.CPlane, Plane.WorldXY);
          p2.Transform(xform1);
        }
        move = p2 - points[8];
      }

      // A negligible move returns identity, so an unchanged position produces no transform.
      if (move.IsTiny())
      {
        return xform;
      }

      xform = Transform.Translation(move);
      return xform;
    }
    /// <summary>
    /// Rotates the CPlane, copied to points[8], by the entered degrees and returns the
    /// plane-to-plane transform from the unrotated plane to the rotated one.
    /// </summary>
    public Transform CalculateRotateTransform(Point3dList points)
    {
      Transform xform = Transform.Identity;
      if (8 > points.Count)
      {
        return xform;
      }

      // Rotation always reads absolute degrees, never a relative value.
      double rx = RotX.GetValue();
      double ry = RotY.GetValue();
      double rz = RotZ.GetValue();
      if (RotationLock())
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: ry = rx; rz = rx; break;
          case 1: rx = ry; rz = ry; break;
          case 2: rx = rz; ry = rz; break;
        }
      }

      // If all three angles are zero, nothing needs rotating, so identity is returned.
      if (0 == rx && 0 == ry && 0 == rz)
      {
        return xform;
      }

      var p3 = points[8];
      var xaxis = points[1] - points[0];
      var yaxis = points[3] - points[0];
      xaxis.Unitize();
      yaxis.Unitize();

      var world_plane = ViewModel.CPlane;
      world_plane.Origin = p3;
      var xform_plane = world_plane;

      // The rotations are applied one after another about the plane's current axes: X, then the
      // already-rotated Y, then Z. Changing this order changes the result. Unset angles are
      // skipped.
      if (rx != 0.0 && rx != RhinoMath.UnsetValue)
      {
        // Degrees are converted to radians. Example: rx = 90 gives π/2 about the X axis through
        // the origin point.
        var rot = Transform.Rotation(rx * Math.PI / 180.0, xform_plane.XAxis, xform_plane.Origin);
        xform_plane.Transform(rot);
      }
      if (ry != 0.0 && ry != RhinoMath.UnsetValue)
      {
        var rot = Transform.Rotation(ry * Math.PI / 180.0, xform_plane.YAxis, xform_plane.Origin);
        xform_plane.Transform(rot);
      }
      if (rz != 0.0 && rz != RhinoMath.UnsetValue)
      {
        var rot = Transform.Rotation(rz * Math.PI / 180.0, xform_plane.ZAxis, xform_plane.Origin);
        xform_plane.Transform(rot);
      }
      // Mapping the original plane onto the rotated plane yields the combined rotation about the
      // origin point.
      xform = Transform.PlaneToPlane(world_plane, xform_plane);

      return xform;
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // Unhooking the view model's events here stops them reaching a disposed panel.
      ViewModel.UnHookEvents();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Pressing G acts as the Apply button and marks the key handled before the base handler
      // runs.
      if (Keys.G == e.Key)
      {
        m_apply_button.PerformClick();
        e.Handled = true;
      }
      base.OnKeyDown(e);
    }

    public void PanelShown(uint documentSerialNumber)
    {
      // Events, the find-selected timer and drawing are started only when the panel is shown for
      // the document this view model belongs to.
      if (documentSerialNumber == ViewModel.RuntimeSerialNumber)
      {
        ViewModel.HookEvents();
        ViewModel.CreateEventTimer(BoxEditViewModel.TimerType.FindSelectedTimer);
        ViewModel.AllowDraw = true;
      }
    }
    public void PanelHidden(uint documentSerialNumber)
    {
      // Hiding stops drawing and unhooks events, whatever the document serial number.
      ViewModel.AllowDraw = false;
      ViewModel.UnHookEvents();
    }
    public void PanelClosing(uint documentSerialNumber)
    {
      ViewModel.AllowDraw = false;
      ViewModel.UnHookEvents();
      // These keys match the GetSetting calls in the constructor, so each group reopens expanded
      // or collapsed as it was left.
      ViewModel.SaveSetting<bool>("SizeExpanded", m_size_expander.Expanded);
      ViewModel.SaveSetting<bool>("ScaleExpanded", m_scale_expander.Expanded);
      ViewModel.SaveSetting<bool>("PositionExpanded", m_position_expander.Expanded);
      ViewModel.SaveSetting<bool>("RotationExpanded", m_rotation_expander.Expanded);
      ViewModel.SaveSetting<bool>("OptionsExpanded", m_options_expander.Expanded);
    }

    void UpdateControls()
    {
      // The uniform-axis choice matters only when at least one lock box is checked.
      if (m_size_lock.Checked == true || m_scale_lock.Checked == true || m_move_lock.Checked == true || m_rot_lock.Checked == true)
      {
        m_uniform_constraint.Enabled = true;
      }
      else
      {
        m_uniform_constraint.Enabled = false;
      }

      // The refresh is deferred through a view-model timer rather than done inline.
      ViewModel.CreateEventTimer(BoxEditViewModel.TimerType.UpdateControlsTimer);
    }
    void OnCPlaneChange()
    {
      // Index 1 ("Use current CPlane") sets CPlaneMode to true; index 0 sets it to false.
      ViewModel.CPlaneMode = m_r_cplane.SelectedIndex == 1;
      UpdateControls();
    }
    void UpdateSelCopy()
    {
      m_chk_selcopy.Enabled = m_chk_copy.Checked == true;
    }
    void OnUniformConstraintChange()
    {
      // Each checked lock is re-applied so its editable field follows the newly chosen axis.
      if (m_size_lock.Checked == true)
        OnSizeLockChange();
      if (m_scale_lock.Checked == true)
        OnScaleLockChange();
      if (m_move_lock.Checked == true)
        OnMoveLockChange();
      if (m_rot_lock.Checked == true)
        OnRotationLockChange();
    }
    void OnPivotChange()
    {
      // SelectedIndex values 0–2 stand for Min, Cen and Max on each axis.
      ViewModel.SetPivotLocation(m_r_pivot_x.SelectedIndex, m_r_pivot_y.SelectedIndex, m_r_pivot_z.SelectedIndex);
      UpdateControls();
    }
    public bool SizeLock()
    {
      return m_size_lock.Checked == true;
    }
    public void OnSizeLockChange()
    {
      // A checked lock leaves only the chosen axis editable. Unchecking it enables all three
      // fields. Each lock handler then schedules a refresh.
      if (m_size_lock.Checked == true)
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: SizeX.Enabled = true; SizeY.Enabled = false; SizeZ.Enabled = false; break;
          case 1: SizeX.Enabled = false; SizeY.Enabled = true; SizeZ.Enabled = false; break;
          case 2: SizeX.Enabled = false; SizeY.Enabled = false; SizeZ.Enabled = true; break;
        }
      }
      else
      {
        SizeX.Enabled = true;
        SizeY.Enabled = true;
        SizeZ.Enabled = true;
      }
      UpdateControls();
    }
    public bool ScaleLock()
    {
      return m_scale_lock.Checked == true;
    }
    public void OnScaleLockChange()
    {
      if (m_scale_lock.Checked == true)
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: ScaleX.Enabled = true; ScaleY.Enabled = false; ScaleZ.Enabled = false; break;
          case 1: ScaleX.Enabled = false; ScaleY.Enabled = true; ScaleZ.Enabled = false; break;
          case 2: ScaleX.Enabled = false; ScaleY.Enabled = false; ScaleZ.Enabled = true; break;
        }
      }
      else
      {
        ScaleX.Enabled = true;
        ScaleY.Enabled = true;
        ScaleZ.Enabled = true;
      }
      UpdateControls();
    }
    public bool MoveLock()
    {
      return m_move_lock.Checked == true;
    }
    public void OnMoveLockChange()
    {
      if (m_move_lock.Checked == true)
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: MoveX.Enabled = true; MoveY.Enabled = false; MoveZ.Enabled = false; break;
          case 1: MoveX.Enabled = false; MoveY.Enabled = true; MoveZ.Enabled = false; break;
          case 2: MoveX.Enabled = false; MoveY.Enabled = false; MoveZ.Enabled = true; break;
        }
      }
      else
      {
        MoveX.Enabled = true;
        MoveY.Enabled = true;
        MoveZ.Enabled = true;
      }
      UpdateControls();
    }
    public bool RotationLock()
    {
      return m_rot_lock.Checked == true;
    }
    public void OnRotationLockChange()
    {
      if (m_rot_lock.Checked == true)
      {
        switch (m_uniform_constraint.SelectedIndex)
        {
          case 0: RotX.Enabled = true; RotY.Enabled = false; RotZ.Enabled = false; break;
          case 1: RotX.Enabled = false; RotY.Enabled = true; RotZ.Enabled = false; break;
          case 2: RotX.Enabled = false; RotY.Enabled = false; RotZ.Enabled = true; break;
        }
      }
      else
      {
        RotX.Enabled = true;
        RotY.Enabled = true;
        RotZ.Enabled = true;
      }
      UpdateControls();
    }
    public void Apply()
    {
      // OnApply stays true while objects are transformed, which makes EnableControls ignore any
      // calls made meanwhile.
      ViewModel.OnApply = true;

      // The copy choices are passed in directly. A true result triggers a new search for the
      // selected objects.
      if (ViewModel.TransformObjects(m_chk_copy.Checked == true, m_chk_selcopy.Checked == true))
      {
        ViewModel.CreateEventTimer(BoxEditViewModel.TimerType.FindSelectedTimer);
      }
      ViewModel.OnApply = false;
    }
    public void Reset()
    {
      // Reset only schedules a control refresh.
      UpdateControls();
    }

    /// <summary>
    /// Reloads all fields from the view model's selection and bounding box. Scale and rotation
    /// return to 1 and 0, so they always act as changes from the current state.
    /// </summary>
    public void UpdateDialogControls(bool bFindSelectedObjects = false)
    {
      // Drawing is turned off first and is turned back on at the end only when objects are
      // selected. An invalid or closed dialog returns with drawing off.
      ViewModel.AllowDraw = false;
      if (!ViewModel.IsDialogValidAndOpen())
      {
        return;
      }

      if (bFindSelectedObjects)
      {
        ViewModel.FindSelectedObjects();
      }

      ViewModel.UpdateGumBallPlane();
      ViewModel.CalculateBoundingBox();

      if (ViewModel.GetLocalMode())
      {
        // In local mode, a dimension is relative exactly when the view model reports it as Unset.
        // Scale uses the same test as size.
        SizeX.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimX()));
        SizeY.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimY()));
        SizeZ.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimZ()));
        ScaleX.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimX()));
        ScaleY.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimY()));
        ScaleZ.SetRelative = ((RhinoMath.UnsetValue == ViewModel.LocalDimZ()));
        // Position is always relative in local mode, because GetLocalMode() is true in this
        // branch.
        MoveX.SetRelative = MoveY.SetRelative = MoveZ.SetRelative = ViewModel.GetLocalMode();
      }
      else
      {
        // Global mode clears the relative state on every field, rotation included.
        SizeX.SetRelative = SizeY.SetRelative = SizeZ.SetRelative = false;
        ScaleX.SetRelative = ScaleY.SetRelative = ScaleZ.SetRelative = false;
        MoveX.SetRelative = MoveY.SetRelative = MoveZ.SetRelative = false;
        RotX.SetRelative = RotY.SetRelative = RotZ.SetRelative = false;
      }

      int count = ViewModel.ListCount;
      // With no selection, the size and move fields are zeroed. The scale and rotation fields are
      // reset below in every case.
      if (0 == count)
      {
        m_sel_obj_ct.Text = Localization.LocalizeString("0 objects selected", 867);
        SizeX.Set(0.0);
        SizeY.Set(0.0);
        SizeZ.Set(0.0);
        MoveX.Set(0.0);
        MoveY.Set(0.0);
        MoveZ.Set(0.0);
      }
      else if (1 == count)
      {
        m_sel_obj_ct.Text = Localization.LocalizeString("1 object selected", 868);
      }
      else
      {
        m_sel_obj_ct.Text = String.Format(Localization.LocalizeString("{0} objects selected", 869), count);
      }

      if (0 != count)
      {
        if (ViewModel.GetLocalMode())
        {
          SizeX.Set(ViewModel.LocalDimX());
          SizeY.Set(ViewModel.LocalDimY());
          SizeZ.Set(ViewModel.LocalDimZ());
        }
        else
        {
          SizeX.Set(ViewModel.GlobalDimX());
          SizeY.Set(ViewModel.GlobalDimY());
          SizeZ.Set(ViewModel.GlobalDimZ());
        }

        if (ViewModel.GetLocalMode())
        {
          var pos = ViewModel.LocalPos();
          // A move field stays relative only if it already was relative and the local position on
          // that axis is Unset. Otherwise it shows the absolute coordinate.
          MoveX.SetRelative = MoveX.IsRelativeValue() && RhinoMath.UnsetValue == pos.X;
          MoveX.Set(pos.X);
          MoveY.SetRelative = MoveY.IsRelativeValue() && RhinoMath.UnsetValue == pos.Y;
          MoveY.Set(pos.Y);
          MoveZ.SetRelative = MoveZ.IsRelativeValue() && RhinoMath.UnsetValue == pos.Z;
          MoveZ.Set(pos.Z);
        }
        else
        {
          var pos = ViewModel.GlobalPos();
          MoveX.Set(pos.X);
          MoveY.Set(pos.Y);
          MoveZ.Set(pos.Z);
        }
      }

      ScaleX.Set(1d);
      ScaleY.Set(1d);
      ScaleZ.Set(1d);

      RotX.Set(0d);
      RotY.Set(0d);
      RotZ.Set(0d);

      // The view model's accumulated transform is reset along with the fields.
      ViewModel.ResetXform();
      EnableControls(0 == ViewModel.ListCount ? false : true);

      if (0 != ViewModel.ListCount)
      {
        Point3d gpos;
        // The Min/Cen/Max pivot group is disabled while the gumball pivot is in use.
        // UseGumBallPivot's out point is not used here.
        m_pivots.Enabled = !ViewModel.UseGumBallPivot(out gpos);
        m_chk_local.Enabled = true;
        // The gumball pivot forces "transform individually" off, and insertion-point mode forces
        // it on. In both cases the box is locked.
        if (ViewModel.PivotMode == 1 && ViewModel.UseGumBallPivot(out gpos))
        {
          m_chk_local.Checked = false;
          m_chk_local.Enabled = false;
        }
        else if(ViewModel.PivotMode == 2)
        {
          m_chk_local.Checked = true;
          m_chk_local.Enabled = false;
        }

        ViewModel.AllowDraw = true;
      }
    }

    /// <summary>
    /// Enabling works only when objects are selected. Disabling always applies, except during
    /// Apply.
    /// </summary>
    public void EnableControls(bool bEnable)
    {
      // While Apply is running, the enabled state is left alone.
      if (ViewModel.OnApply)
      {
        return;
      }

      if (bEnable)
      {
        if (0 < ViewModel.ListCount)
        {
          Content.Enabled = true;
        }
      }
      else
      {
        Content.Enabled = false;
      }
    }

    public void RefreshControls()
    {
    }
  }
}
