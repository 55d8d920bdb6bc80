/*
 * An Eto panel that moves or smooths the selected grips by forwarding user input to a lazily
 * created MoveUvnViewModel. Dragging the U, V or N slider sends all three current slider values as
 * a relative move. The arrow buttons send one step in a fixed direction. Releasing any slider
 * commits through ReplaceOwnerSurfaces, turns drawing off and snaps the slider back to zero. The
 * scale box, the move-mode radio list and the symmetry boxes are bound to the view model through
 * DataContext. Key events update the Shift and Control flags and map Ctrl+Z and Ctrl+Y to undo and
 * redo.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino.UI;
#pragma warning disable 1591

namespace Commands.Commands
{
  [System.Runtime.InteropServices.Guid("A4210A3D-B39C-4D63-80D9-61D1F45E7CD2")]
  public class MoveUvnDlg : Panel
  {
    public MoveUvnDlg()
    {
      // Reading Vm here creates the view model, and every BindDataContext call below binds to this
      // same instance.
      DataContext = Vm;
      MinimumSize = new Size(250, 400);

      var navButtonWest = new Button { Text = "<", Size = new Size(20, 15) };
      navButtonWest.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdWest);
      var navButtonEast = new Button { Text = ">", Size = new Size(20, 15) };
      navButtonEast.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdEast);
      var layoutU = new TableLayout
      {
        Spacing = new Size(7, -1),
        Rows =
        {
          new TableRow (new Label { Text = LOC.STR("U") }, navButtonWest, navButtonEast)
        }
      };

      // The range is centred on zero because zero is the rest position that OnMouseUp returns the
      // slider to.
      m_u_slider = new Slider
      { 
        TickFrequency = 16,
        MinValue = -64,
        MaxValue = 64
      };
      m_u_slider.MouseUp += (sender, e) => OnMouseUp(m_u_slider);
      // The reset to zero in OnMouseUp also raises ValueChanged, and OnMoveSliderPosition ignores
      // a value of zero, so the reset sends no move.
      m_u_slider.ValueChanged += (sender, e) => OnMoveSliderPosition(m_u_slider);

      var navButtonSouth = new Button { Text = "<", Size = new Size(20, 15) };
      navButtonSouth.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdSouth);
      var navButtonNorth = new Button { Text = ">", Size = new Size(20, 15) };
      navButtonNorth.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdNorth);
      var layoutV = new TableLayout
      {
        Spacing = new Size(7, -1),
        Rows =
        {
          new TableRow (new Label { Text = LOC.STR("V") }, navButtonSouth, navButtonNorth)
        }
      };

      m_v_slider = new Slider
      {
        TickFrequency = 16,
        MinValue = -64,
        MaxValue = 64
      };
      m_v_slider.MouseUp += (sender, e) => OnMouseUp(m_v_slider);
      m_v_slider.ValueChanged += (sender, e) => OnMoveSliderPosition(m_v_slider);

      var navButtonDown = new Button { Text = "<", Size = new Size(20, 15) };
      navButtonDown.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdDown);
      var navButtonUp = new Button { Text = ">", Size = new Size(20, 15) };
      navButtonUp.Click += (sender, e) => OnClickDir(MoveUvnViewModel.EMoveDir.MdUp);
      var layoutN = new TableLayout
      {
        Spacing = new Size(7, -1),
        Rows =
       {
        new TableRow(new Label { Text = LOC.STR("N") }, navButtonDown, navButtonUp)
     }
      };

      m_n_slider = new Slider
      {
        TickFrequency = 16,
        MinValue = -64,
        MaxValue = 64
      };
      // The sender is m_n_slider itself, so this matches the other sliders, which pass their field
      // directly.
      m_n_slider.MouseUp += (sender, e) => OnMouseUp((Slider) sender);
      m_n_slider.ValueChanged += (sender, e) => OnMoveSliderPosition(m_n_slider);

      var sliderScaleBox = new NumericMaskedTextBox<double>
      {
        Size = new Size(70, -1)
      }.BindDataContext(m => m.SliderScale);

      var uvnLayout = new TableLayout
      {
        Padding = new Padding(10),
        Spacing = new Size(7, 7),
        Rows =
        {
          new TableRow(layoutU, m_u_slider),
          new TableRow(layoutV, m_v_slider),
          new TableRow(layoutN, m_n_slider),
          new TableRow(new Label { Text = LOC.STR("Scale:"), TextAlignment = TextAlignment.Right },
            TableLayout.AutoSized(sliderScaleBox))
        }
      };

      var moveModeButtons = new RadioButtonList()
      {
        Items =
        {
          LOC.STR("Along tangent"),
          LOC.STR("Along control polygon"),
          LOC.STR("Along extensions"),
        },
        Orientation = Orientation.Vertical
      }.BindDataContext(vm => vm.MoveMode);
      var uSymmetry = new CheckBox {Text = LOC.STR("U Symmetry")}.BindDataContext(vm => vm.USymmetry);
      var vSymmetry = new CheckBox {Text = LOC.STR("V Symmetry")}.BindDataContext(vm => vm.VSymmetry);
      var moveModeGroup = new GroupBox
      {
        Text = LOC.STR("UV Move mode"),
        Content = new TableLayout
        {
          Padding = new Padding(20, 0, 0, 0),
          Spacing = new Size(-1, 5),
          Rows =
          {
            new TableRow(moveModeButtons),
            new TableRow(uSymmetry),
            new TableRow(vSymmetry)
          }
        }
      };

      // The smoothing sliders start at zero and use a range of 0 to 100. They share the same
      // release and snap-back handling as the move sliders.
      m_u_smooth_slider = new Slider
      {
        TickFrequency = 10,
        MinValue=0,
        MaxValue = 100
      };
      m_u_smooth_slider.MouseUp += (sender, e) => OnMouseUp(m_u_smooth_slider);
      m_u_smooth_slider.ValueChanged += (sender, e) => OnMoveSliderPosition(m_u_smooth_slider);

      m_v_smooth_slider = new Slider
      {
        TickFrequency = 10,
        MinValue=0,
        MaxValue = 100
      };
      m_v_smooth_slider.MouseUp += (sender, e) => OnMouseUp(m_v_smooth_slider);
      m_v_smooth_slider.ValueChanged += (sender, e) => OnMoveSliderPosition(m_v_smooth_slider);
      var smoothingGroup = new GroupBox
      {
        Text = LOC.STR("Smoothing"),
        Content = new TableLayout
        {
          Padding = new Padding(10),
          Spacing = new Size(7, 7),
          Rows = {
            new TableRow(new Label { Text = LOC.STR("U") }, m_u_smooth_slider),
            new TableRow(new Label { Text = LOC.STR("V") }, m_v_smooth_slider)}
        }
      };

      Content = new TableLayout
      {
        Rows =
        {
          new TableRow(uvnLayout),
          new TableRow(moveModeGroup),
          new TableRow(smoothingGroup)
        }
      };

      // The handlers are attached to the layout set as Content just above, so only key events
      // raised there reach OnKeyChange.
      Content.KeyDown += (sender, e) => OnKeyChange(true, e);
      Content.KeyUp += (sender, e) => OnKeyChange(false, e);
    }

    /// <summary>
    /// Taken from the Guid attribute on the class, so the panel id stays fixed across runs.
    /// </summary>
    public static System.Guid PanelId => typeof(MoveUvnDlg).GUID;

    private MoveUvnViewModel Vm => m_uvn_view_model ?? (m_uvn_view_model = new MoveUvnViewModel());

    /// <summary>
    /// Undo and redo are checked only on key down and return early, so Ctrl+Z or Ctrl+Y leaves the
    /// modifier flags unchanged. On key up the flags are read again, so a released Shift or Control
    /// clears its flag.
    /// </summary>
    private void OnKeyChange(bool bDown, KeyEventArgs args)
    {
        if (bDown)
        {
            if (args.IsKeyDown(Keys.Z, Keys.Control))
            {
                Rhino.RhinoApp.RunScript("_undo", false);
                return;
            }
            if (args.IsKeyDown(Keys.Y, Keys.Control))
            {
                Rhino.RhinoApp.RunScript("_redo", false);
                return;
            }
            Vm.ShiftKey = args.IsKeyDown(Keys.None, Keys.Shift);
            Vm.ControlKey = args.IsKeyDown(Keys.None, Keys.Control);
        }
        else
        {
            Vm.ShiftKey = args.IsKeyDown(Keys.None, Keys.Shift);
            Vm.ControlKey = args.IsKeyDown(Keys.None, Keys.Control);
        }
    }

    /// <summary>
    /// The surfaces are committed before drawing is turned off and before the value is reset, and
    /// the zero value is then skipped by OnMoveSliderPosition.
    /// </summary>
    private void OnMouseUp(Slider slider)
    {
        Vm.ReplaceOwnerSurfaces();
        Vm.EnableDraw(false);
        slider.Value = 0;
        slider.Invalidate();
    }

    /// <summary>
    /// Each move slider sends all three values, so with U at 10 and V and N at 0 the call is
    /// MoveSelectedGripsRelative(10, 0, 0). Smoothing passes 0 for U and 1 for V, together with
    /// that slider's value.
    /// </summary>
    private void OnMoveSliderPosition(Slider slider)
    {
        if (slider.Value == 0)
            return;
        if (m_u_smooth_slider == slider)
            Vm.SmoothSelectedGrips(0, m_u_smooth_slider.Value);
        else if (m_v_smooth_slider == slider)
            Vm.SmoothSelectedGrips(1, m_v_smooth_slider.Value);
        else
            Vm.MoveSelectedGripsRelative(m_u_slider.Value, m_v_slider.Value, m_n_slider.Value);
    }

    private void OnClickDir(MoveUvnViewModel.EMoveDir dir)
    {
        Vm.MoveSelectedGrips(dir);
    }

    /// <summary>
    /// These are assigned only in the constructor, and OnMoveSliderPosition compares them by
    /// reference to find out which slider changed.
    /// </summary>
    private readonly Slider m_u_slider;
    private readonly Slider m_v_slider;
    private readonly Slider m_n_slider;
    private readonly Slider m_u_smooth_slider;
    private readonly Slider m_v_smooth_slider;
    private MoveUvnViewModel m_uvn_view_model;
  }
}
#pragma warning restore 1591
