/*
 * Shows a modal dialog that collects an image file path, a zoom factor and a background colour,
 * and returns true from OK or false from Cancel. On Load it restores the previous choices from
 * Instances.Settings, falling back to zoom 2.0, an empty path and transparent white. The OK button
 * is enabled only while the path passes validation. The form never saves its own settings, so the
 * caller must invoke StorePersistentSettings to keep them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Dialog for the options of a high resolution canvas image export.
  /// </summary>
  public class GH_HiResExportForm : Eto.Forms.Dialog<bool>
  {
    GH_FolderPathBrowser _pthFile;
    /// <summary>
    /// Detaching from the old browser before attaching to the new one means only the current
    /// browser drives the OK button state. The assignment in InitializeComponent is what first
    /// wires the handler.
    /// </summary>
    internal GH_FolderPathBrowser pthFile
    {
      get { return _pthFile; }
      set
      {
        if (_pthFile != null)
          _pthFile.PathChanged -= pthFile_PathChanged;
        _pthFile = value;
        if (_pthFile != null)
          _pthFile.PathChanged += pthFile_PathChanged;
      }
    }

    public GH_HiResExportForm()
    {
      this.Load += new EventHandler<EventArgs>(GH_HiResExportForm_Load);
      InitializeComponent();
    }

    private void GH_HiResExportForm_Load(object sender, EventArgs e)
    {
      ZoomSlider.Value = Convert.ToDecimal(Instances.Settings.GetValue("Canvas:HiResZoom", 2.0d));
      pthFile.Path = Instances.Settings.GetValue("Canvas:HiResPath", string.Empty);
      ColourPicker.Colour = Instances.Settings.GetValue("Canvas:HiResColor", Color.FromArgb(0, 255, 255, 255));
      // This explicit call syncs the OK button with the restored path, whether or not assigning
      // Path already raised PathChanged. For example, an empty stored path leaves OK disabled.
      pthFile_PathChanged(pthFile, pthFile.Path);
    }

    /// <summary>
    /// Zoom is rounded to one decimal before storing, so 2.36 is saved as 2.4.
    /// </summary>
    public void StorePersistentSettings()
    {
      Instances.Settings.SetValue("Canvas:HiResColor", ColourPicker.Colour);
      Instances.Settings.SetValue("Canvas:HiResZoom", Math.Round((double)ZoomSlider.Value, 1));
      Instances.Settings.SetValue("Canvas:HiResPath", pthFile.Path);
    }

    private void pthFile_PathChanged(GH_FolderPathBrowser sender, string nPath)
    {
      if (nPath == null)
      {
        btnOK.Enabled = false;
        return;
      }

      if (nPath.Length == 0)
      {
        btnOK.Enabled = false;
        return;
      }

      if (!GH_FolderPathBrowser.IsValidPath(nPath))
      {
        btnOK.Enabled = false;
        return;
      }

      btnOK.Enabled = true;
    }

    public float ZoomFactor
    {
      // Math.Round on a decimal rounds half to even, so a slider value of 2.25 yields 2.2f.
      get { return Convert.ToSingle(Math.Round(ZoomSlider.Value, 1)); }
    }

    public string FilePath
    {
      get { return pthFile.Path; }
    }

    public Color CanvasColor
    {
      get { return ColourPicker.Colour; }
    }

    private void InitializeComponent()
    {

      this.btnOK = new Eto.Forms.Button();
      this.btnOK.Click += (sender, e) => Close(true);
      this.btnOK.Text = "OK";
      this.btnCancel = new Eto.Forms.Button();
      this.btnCancel.Click += (sender, e) => Close(false);
      this.btnCancel.Text = "Cancel";
      this.lblBackground = new Eto.Forms.Label();
      this.lblBackground.Text = "Canvas Background";
      this.lblBackground.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblZoomFactor = new Eto.Forms.Label();
      this.lblZoomFactor.Text = "Zoom";
      this.lblZoomFactor.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.pthFile = new GH_FolderPathBrowser();
      this.pthFile.BrowseText = "Export location";
      this.pthFile.Filter = "Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|JPEG image (*.jpg)|*.jpg;*.jpeg";
      this.pthFile.Path = string.Empty;
      this.pthFile.RequireExisting = false;
      this.lblPath = new Eto.Forms.Label();
      this.lblPath.Text = "Image file";
      this.lblPath.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.ColourPicker = new GH_ColourPicker();
      this.ColourPicker.AllowNumericInput = true;
      this.ColourPicker.Colour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(128)), Convert.ToInt32(Convert.ToByte(128)), Convert.ToInt32(Convert.ToByte(128)));
      this.ColourPicker.Dock = DockStyle.Fill;
      this.ColourPicker.Location = new Point(87, 49);
      this.ColourPicker.Name = "ColourPicker";
      this.ColourPicker.Padding = new Padding(10);
      this.ColourPicker.ShowAlphaSlider = true;
      this.ColourPicker.ShowChannelSliders = true;
      this.ColourPicker.Size = new Size(231, 354);
      this.ColourPicker.TabIndex = 7;
      this.ZoomSlider = new GH_Slider();
      this.ZoomSlider.ControlEdgeColour = SystemColors.ControlText;
      this.ZoomSlider.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      this.ZoomSlider.DecimalPlaces = 1;
      this.ZoomSlider.Dock = DockStyle.Fill;
      this.ZoomSlider.DrawControlBorder = false;
      this.ZoomSlider.DrawControlShadows = false;
      this.ZoomSlider.FormatMask = "{0}";
      this.ZoomSlider.GripBottomColour = SystemColors.Window;
      this.ZoomSlider.GripDisplay = Grasshopper.GUI.Base.GH_SliderGripDisplay.Numeric;
      this.ZoomSlider.GripEdgeColour = SystemColors.ControlText;
      this.ZoomSlider.GripTopColour = SystemColors.Window;
      this.ZoomSlider.Location = new Point(84, 24);
      this.ZoomSlider.Margin = new Padding(0);
      this.ZoomSlider.Maximum = new Decimal(10);
      this.ZoomSlider.Minimum = new Decimal(1);
      this.ZoomSlider.Name = "ZoomSlider";
      this.ZoomSlider.Padding = new Padding(0, 0, 1, 1);
      this.ZoomSlider.RailBrightColour = SystemColors.ControlLightLight;
      this.ZoomSlider.RailDarkColour = SystemColors.ControlDark;
      this.ZoomSlider.RailDisplay = Grasshopper.GUI.Base.GH_SliderRailDisplay.Simple;
      this.ZoomSlider.RailEmptyColour = SystemColors.Control;
      this.ZoomSlider.RailFullColour = SystemColors.Highlight;
      this.ZoomSlider.ShadowSize = new Padding(5, 5, 0, 0);
      this.ZoomSlider.Size = new Size(237, 20);
      this.ZoomSlider.TabIndex = 8;
      this.ZoomSlider.TextColour = SystemColors.ControlText;
      this.ZoomSlider.TickDisplay = Grasshopper.GUI.Base.GH_SliderTickDisplay.Simple;
      this.ZoomSlider.TickCount = 10;
      this.ZoomSlider.Type = Grasshopper.GUI.Base.GH_SliderAccuracy.Float;
      this.ZoomSlider.Value = new Decimal(2);
      this.Padding = 3;
      this.Title = "Image Export Options";
      this.DefaultButton = btnOK;
      this.AbortButton = btnCancel;
      this.Content = new Eto.Forms.StackLayout() { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Items = {
          new Eto.Forms.TableLayout() {Rows = {
              new Eto.Forms.TableRow(new Eto.Forms.TableCell[]{this.lblPath, this.pthFile}),
              new Eto.Forms.TableRow(new Eto.Forms.TableCell[]{this.lblZoomFactor, ZoomSlider.ToEto()}),
              new Eto.Forms.TableRow(new Eto.Forms.TableCell[]{this.lblBackground, ColourPicker.ToEto()}) }},
          Eto.Forms.WidgetExtensions.With(Eto.Forms.TableLayout.Horizontal(null, this.btnOK, this.btnCancel), r => r.Spacing = new Eto.Drawing.Size(2, 2))
        }
      };

    }

    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.Button btnCancel;
    internal Eto.Forms.Label lblPath;
    internal Eto.Forms.Label lblZoomFactor;
    internal Eto.Forms.Label lblBackground;
    internal GH_ColourPicker ColourPicker;
    internal GH_Slider ZoomSlider;


  }
}
