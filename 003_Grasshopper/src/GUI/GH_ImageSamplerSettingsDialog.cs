/*
 * Edits an image sampler's settings and previews its image with a grid and domain tags. Setting
 * Sampler copies the sampler's state into the controls, a working bitmap and an interval, and
 * archives the sampler into m_backup. Domain text edits reparse into m_interval and repaint, and
 * path changes reload the preview bitmap. ApplySettings, called by Preview or by the caller,
 * writes the controls back to the sampler and expires its solution. RevertSettings restores the
 * archive, but only after an apply. The chosen channel is marked by a non-null Tag on its
 * ImageView.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Rhino.Geometry;
using Point = System.Drawing.Point;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Modal dialog whose bool result is true when closed with OK and false with Cancel.
  /// </summary>
  public class GH_ImageSamplerSettingsDialog : Eto.Forms.Dialog<bool>
  {
    public GH_ImageSamplerSettingsDialog()
      : base()
    {
      // Load fires only when the dialog is shown, after InitializeComponent, so the filter set in
      // the Load handler replaces the null filter assigned during layout.
      this.Load += this.GH_ImageSamplerSettingsDialog_Load;
      this.InitializeComponent();
    }

    void GH_ImageSamplerSettingsDialog_Load(object sender, EventArgs e)
    {
      // Entries come in description|patterns pairs, and the first entry accepts all five
      // extensions at once.
      this.brwPath.Filter =
        "All image formats|*.bmp;*.png;*.gif;*.jpg;*.jpeg" +
        "|Windows Bitmap (*.bmp)|*.bmp" +
        "|JPEG images (*.jpg; *.jpeg)|*.jpg;*.jpeg" +
        "|Portable Network Graphics (*.png)|*.png" +
        "|Graphics Interchange Format (*.gif)|*.gif";
    }

    #region layout
    /// <summary>
    /// Creates and wires the controls, then lays them out: a splitter with the preview panel on the
    /// left and the settings stack on the right, above a row of Preview, OK and Cancel buttons.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnPreview = new Eto.Forms.Button();
      this.btnOK = new Eto.Forms.Button();
      this.btnCancel = new Eto.Forms.Button();
      this.pnlImage = new GH_DoubleBufferedPanel();
      this.GH_HorizontalSeparator2 = new GH_HorizontalSeparator();
      this.chkSaveInFile = new Eto.Forms.CheckBox();
      this.lblChannel = new Eto.Forms.Label();
      this.lblPath = new Eto.Forms.Label();
      this.chkAutoUpdate = new Eto.Forms.CheckBox();
      this.lblWrap = new Eto.Forms.Label();
      this.txtYDomain = new Eto.Forms.TextBox();
      this.lblYDomain = new Eto.Forms.Label();
      this.lblXDomain = new Eto.Forms.Label();
      this.txtXDomain = new Eto.Forms.TextBox();
      this.cmbTiling = new Eto.Forms.DropDown();
      this.chkInterpolate = new Eto.Forms.CheckBox();
      this.brwPath = new GH_FolderPathBrowser();
      this.lblFilterVal = new Eto.Forms.ImageView();
      this.lblFilterSat = new Eto.Forms.ImageView();
      this.lblFilterHue = new Eto.Forms.ImageView();
      this.lblFilterAlpha = new Eto.Forms.ImageView();
      this.lblFilterBlue = new Eto.Forms.ImageView();
      this.lblFilterGreen = new Eto.Forms.ImageView();
      this.lblFilterRed = new Eto.Forms.ImageView();
      this.lblFilterCol = new Eto.Forms.ImageView();
      this.btnPixelDims = new Eto.Forms.Button();
      this.GH_HorizontalSeparator1 = new GH_HorizontalSeparator();

      // Event wiring.
      this.btnPreview.Click += this.btnPreview_Click;
      this.pnlImage.Paint += this.pnlImage_Paint;
      this.txtYDomain.TextChanged += this.txtYDomain_TextChanged;
      this.txtXDomain.TextChanged += this.txtXDomain_TextChanged;
      this.brwPath.PathChanged += this.brwPath_PathChanged;
      this.lblFilterVal.MouseDown += this.lblFilter_Click;
      this.lblFilterSat.MouseDown += this.lblFilter_Click;
      this.lblFilterHue.MouseDown += this.lblFilter_Click;
      this.lblFilterAlpha.MouseDown += this.lblFilter_Click;
      this.lblFilterBlue.MouseDown += this.lblFilter_Click;
      this.lblFilterGreen.MouseDown += this.lblFilter_Click;
      this.lblFilterRed.MouseDown += this.lblFilter_Click;
      this.lblFilterCol.MouseDown += this.lblFilter_Click;
      this.btnPixelDims.Click += this.btnPixelDims_Click;

      // Buttons.
      this.btnPreview.Text = "Preview";
      this.btnOK.Click += this.btnOK_Click;
      this.btnOK.Text = "OK";
      this.btnCancel.Click += this.btnCancel_Click;
      this.btnCancel.Text = "Cancel";

      // Image panel.
      this.pnlImage.BorderStyle = BorderStyle.FixedSingle;
      this.pnlImage.Dock = DockStyle.Fill;
      this.pnlImage.Location = new Point(0, 0);
      this.pnlImage.Name = "pnlImage";
      this.pnlImage.Size = new Size(225, 234);
      this.pnlImage.TabIndex = 2;

      this.GH_HorizontalSeparator2.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.GH_HorizontalSeparator2.Dock = DockStyle.Fill;
      this.GH_HorizontalSeparator2.Location = new Point(0, 66);
      this.GH_HorizontalSeparator2.Margin = new Padding(0);
      this.GH_HorizontalSeparator2.Name = "GH_HorizontalSeparator2";
      this.GH_HorizontalSeparator2.Size = new Size(245, 10);
      this.GH_HorizontalSeparator2.TabIndex = 16;

      this.chkSaveInFile.Text = "Save in file";
      this.chkSaveInFile.ToolTip = "If checked, the image data will be stored in the ghx file";

      this.lblChannel.Text = "Channel";
      this.lblChannel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.lblPath.Text = "File path";
      this.lblPath.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.chkAutoUpdate.Text = "Auto update";
      this.chkAutoUpdate.ToolTip = "If checked, the Sampler will update when a change is made to the linked image file";

      this.lblWrap.Text = "Tiling";
      this.lblWrap.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.lblYDomain.Text = "Y Domain";
      this.lblYDomain.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.lblXDomain.Text = "X Domain";
      this.lblXDomain.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.cmbTiling.Items.AddRange(new Eto.Forms.ListItem[] { "Clamp", "Tile", "Flip" });

      this.chkInterpolate.Text = "Interpolate";
      this.chkInterpolate.ToolTip = "If checked, samples in between exact pixels will be blended";

      // Path browser.
      Control browserHost = EtoExtensions.ToSwf(this.brwPath, false);
      browserHost.BackColor = System.Drawing.SystemColors.Window;
      this.brwPath.BrowseText = "Set an image file path";
      browserHost.Dock = DockStyle.Fill;
      this.brwPath.Filter = null;
      browserHost.Location = new Point(70, 130);
      browserHost.Margin = new Padding(0);
      browserHost.Name = "brwPath";
      this.brwPath.Path = string.Empty;
      this.brwPath.RequireExisting = true;
      browserHost.Size = new Size(175, 22);
      browserHost.TabIndex = 9;

      // Channel filters.
      this.lblFilterVal.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterVal.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Luminance_16x16;
      this.lblFilterVal.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterVal.ToolTip = "Colour brightness";

      this.lblFilterSat.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterSat.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Saturation_16x16;
      this.lblFilterSat.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterSat.ToolTip = "Colour saturation";

      this.lblFilterHue.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterHue.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Hue_16x16;
      this.lblFilterHue.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterHue.ToolTip = "Colour hue";

      this.lblFilterAlpha.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterAlpha.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Alpha_16x16;
      this.lblFilterAlpha.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterAlpha.ToolTip = "Alpha channel";

      this.lblFilterBlue.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterBlue.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Blue_16x16;
      this.lblFilterBlue.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterBlue.ToolTip = "Blue channel";

      this.lblFilterGreen.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterGreen.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Green_16x16;
      this.lblFilterGreen.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterGreen.ToolTip = "Green channel";

      this.lblFilterRed.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterRed.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Red_16x16;
      this.lblFilterRed.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterRed.ToolTip = "Red channel";

      this.lblFilterCol.BackgroundColor = Eto.Drawing.SystemColors.Highlight;
      this.lblFilterCol.Cursor = Eto.Forms.Cursors.Pointer;
      this.lblFilterCol.Image = Grasshopper.EtoResources.Res_ContextMenus.Sample_Channel_Colour_16x16;
      this.lblFilterCol.Size = new Eto.Drawing.Size(20, 20);
      this.lblFilterCol.ToolTip = "RGBA Colours";

      this.btnPixelDims.Image = Grasshopper.EtoResources.Res_GuiIcons.Bitmap_Dimensions_24x24;
      this.btnPixelDims.ToolTip = "Use image pixel dimensions";
      this.btnPixelDims.MinimumSize = new Eto.Drawing.Size(42, 42);
      this.btnPixelDims.ImagePosition = Eto.Forms.ButtonImagePosition.Overlay;

      this.GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.GH_HorizontalSeparator1.Dock = DockStyle.Fill;
      this.GH_HorizontalSeparator1.Location = new Point(0, 120);
      this.GH_HorizontalSeparator1.Margin = new Padding(0);
      this.GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
      this.GH_HorizontalSeparator1.Size = new Size(245, 10);
      this.GH_HorizontalSeparator1.TabIndex = 13;

      // Dialog.
      this.MinimumSize = new Eto.Drawing.Size(500, 310);
      this.Padding = 5;
      this.Title = "Image Sampler Settings";

      Eto.Forms.StackLayout root = new Eto.Forms.StackLayout();
      root.HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch;
      root.Spacing = 2;

      Eto.Forms.Splitter splitter = new Eto.Forms.Splitter();
      splitter.Panel1 = EtoExtensions.ToEto(this.pnlImage);

      Eto.Forms.StackLayout settings = new Eto.Forms.StackLayout();
      settings.HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch;
      settings.Spacing = 2;

      // Domain and tiling.
      Eto.Forms.StackLayout domainRow = new Eto.Forms.StackLayout();
      domainRow.Orientation = Eto.Forms.Orientation.Horizontal;
      domainRow.Spacing = 2;

      Eto.Forms.TableLayout table = new Eto.Forms.TableLayout();
      table.Spacing = new Eto.Drawing.Size(2, 2);
      table.Rows.Add(new Eto.Forms.TableRow(this.lblXDomain, this.txtXDomain));
      table.Rows.Add(new Eto.Forms.TableRow(this.lblYDomain, this.txtYDomain));
      table.Rows.Add(new Eto.Forms.TableRow(this.lblWrap, this.cmbTiling));
      domainRow.Items.Add(new Eto.Forms.StackLayoutItem(table, true));
      domainRow.Items.Add(this.btnPixelDims);
      settings.Items.Add(domainRow);

      settings.Items.Add(EtoExtensions.ToEto(this.GH_HorizontalSeparator1));

      // Channel and interpolation.
      table = new Eto.Forms.TableLayout();
      table.Spacing = new Eto.Drawing.Size(2, 2);
      Eto.Forms.StackLayout channels = new Eto.Forms.StackLayout();
      channels.Orientation = Eto.Forms.Orientation.Horizontal;
      channels.Items.Add(this.lblFilterCol);
      channels.Items.Add(this.lblFilterRed);
      channels.Items.Add(this.lblFilterGreen);
      channels.Items.Add(this.lblFilterBlue);
      channels.Items.Add(this.lblFilterAlpha);
      channels.Items.Add(this.lblFilterHue);
      channels.Items.Add(this.lblFilterSat);
      channels.Items.Add(this.lblFilterVal);
      table.Rows.Add(new Eto.Forms.TableRow(this.lblChannel, channels));
      table.Rows.Add(new Eto.Forms.TableRow(new Eto.Forms.TableCell(), this.chkInterpolate));
      settings.Items.Add(table);

      settings.Items.Add(EtoExtensions.ToEto(this.GH_HorizontalSeparator2));

      // File settings.
      table = new Eto.Forms.TableLayout();
      table.Spacing = new Eto.Drawing.Size(2, 2);
      table.Rows.Add(new Eto.Forms.TableRow(this.lblPath, this.brwPath));
      table.Rows.Add(new Eto.Forms.TableRow(new Eto.Forms.TableCell(), this.chkAutoUpdate));
      table.Rows.Add(new Eto.Forms.TableRow(new Eto.Forms.TableCell(), this.chkSaveInFile));
      settings.Items.Add(table);

      splitter.Panel2 = settings;
      root.Items.Add(new Eto.Forms.StackLayoutItem(splitter, true));

      // Dialog buttons.
      Eto.Forms.StackLayout buttons = new Eto.Forms.StackLayout();
      buttons.Orientation = Eto.Forms.Orientation.Horizontal;
      buttons.Spacing = 2;
      buttons.Items.Add(this.btnPreview);
      buttons.Items.Add(null);
      buttons.Items.Add(this.btnOK);
      buttons.Items.Add(this.btnCancel);
      root.Items.Add(buttons);

      this.Content = root;
      this.DefaultButton = this.btnOK;
      this.AbortButton = this.btnCancel;
      this.Resizable = true;
    }
    #endregion layout

    #region properties
    public GH_ImageSampler Sampler
    {
      get { return m_sampler; }
      set
      {
        m_sampler = value;
        // A null sampler resets the dialog to defaults: both domains 0 to 1, Clamp tiling, the
        // RGBA colour channel, no interpolation, and auto update and save-in-file on.
        if (m_sampler == null)
        {
          m_image = null;
          m_backup = null;
          m_interval.U = new Interval(0, 1);
          m_interval.V = new Interval(0, 1);

          this.txtXDomain.Text = GH_Format.FormatInterval(0, 1);
          this.txtYDomain.Text = GH_Format.FormatInterval(0, 1);
          this.cmbTiling.SelectedIndex = 0;

          this.chkInterpolate.Checked = false;
          this.chkAutoUpdate.Checked = true;
          this.chkSaveInFile.Checked = true;

          this.brwPath.Path = string.Empty;
          this.SelectFilter(this.lblFilterCol);
        }
        else
        {
          // A clone is used because the path handler disposes m_image, which must not dispose the
          // sampler's own bitmap.
          if (m_sampler.Image != null) { m_image = m_sampler.Image.Clone() as Bitmap; }
          m_interval = m_sampler.SamplerDomain;
          // Snapshot of the sampler as it was before editing, which RevertSettings reads back.
          m_backup = new GH_Archive();
          m_backup.AppendObject(m_sampler, "sampler");

          this.txtXDomain.Text = GH_Format.FormatInterval(m_sampler.SamplerDomain.U);
          this.txtYDomain.Text = GH_Format.FormatInterval(m_sampler.SamplerDomain.V);
          // Any wrap mode other than Clamp or Tile shows as Flip (index 2), and ApplySettings maps
          // index 2 back to TileFlipXY.
          switch (m_sampler.SamplerWrapMode)
          {
            case WrapMode.Clamp:
              this.cmbTiling.SelectedIndex = 0;
              break;

            case WrapMode.Tile:
              this.cmbTiling.SelectedIndex = 1;
              break;

            default:
              this.cmbTiling.SelectedIndex = 2;
              break;
          }

          // A filter value with no case here leaves the channel selection unchanged.
          switch (m_sampler.SamplerFilter)
          {
            case GH_SamplingFilter.col: this.SelectFilter(this.lblFilterCol); break; 
            case GH_SamplingFilter.R: this.SelectFilter(this.lblFilterRed); break;
            case GH_SamplingFilter.G: this.SelectFilter(this.lblFilterGreen); break;
            case GH_SamplingFilter.B: this.SelectFilter(this.lblFilterBlue); break;
            case GH_SamplingFilter.A: this.SelectFilter(this.lblFilterAlpha); break;
            case GH_SamplingFilter.hue: this.SelectFilter(this.lblFilterHue); break;
            case GH_SamplingFilter.sat: this.SelectFilter(this.lblFilterSat); break;
            case GH_SamplingFilter.val: this.SelectFilter(this.lblFilterVal); break;
          }

          this.chkInterpolate.Checked = m_sampler.SamplerInterpolate;
          this.chkAutoUpdate.Checked = m_sampler.ImageAutoUpdate;
          this.chkSaveInFile.Checked = m_sampler.ImageSaveInFile;
          this.brwPath.Path = m_sampler.ImageFilePath;
        }
      }
    }
    #endregion properties

    #region event handlers
    /// <summary>
    /// Layers are painted in order, each over the last: checker background, stretched image, grid,
    /// shadow edges, then domain tags.
    /// </summary>
    private void pnlImage_Paint(object sender, PaintEventArgs e)
    {
      this.DrawBackGround(e);
      if (m_image != null)
      {
        e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

        // Growing the rectangle by one pixel on each side makes the image overrun every edge; a
        // 225x234 clip at 0,0 becomes 227x236 at -1,-1.
        Rectangle clip = e.ClipRectangle;
        clip.Inflate(1, 1);
        e.Graphics.DrawImage(m_image, clip);
        this.DrawGrid(e);
      }
      this.DrawShadowEdges(e);
      this.DrawDomainTags(e);
    }

    private void DrawBackGround(PaintEventArgs e)
    {
      // Tiled checker pattern that shows through transparent pixels; the brush is disposed right
      // after the fill.
      TextureBrush back = new TextureBrush(Grasshopper.Resources.Res_GUI.Alpha_Background_20x20, WrapMode.Tile);
      e.Graphics.FillRectangle(back, e.ClipRectangle);
      back.Dispose();
    }

    private void DrawGrid(PaintEventArgs e)
    {
      e.Graphics.SmoothingMode = SmoothingMode.None;
      int x = 0;
      int y = 0;
      int w = this.pnlImage.Width;
      int h = this.pnlImage.Height;
      // Draws nine vertical and nine horizontal lines at tenths of the panel, the middle one (i =
      // 5) brighter at alpha 150 against 60. For width 225 and i = 3, 0.3 * 225 = 67.5, which
      // Convert.ToInt32 rounds to 68.
      for (int i = 1; i <= 9; i++)
      {
        Pen p = null;
        if (i == 5)
        {
          p = new Pen(Color.FromArgb(150, Color.White));
        }
        else
        {
          p = new Pen(Color.FromArgb(60, Color.White));
        }
        double dx = i * 0.1;
        x = Convert.ToInt32(dx * w);
        y = Convert.ToInt32(dx * h);
        e.Graphics.DrawLine(p, x, 0, x, h);
        e.Graphics.DrawLine(p, 0, y, w, y);
        p.Dispose();
      }
    }

    private void DrawShadowEdges(PaintEventArgs e)
    {
      GH_GraphicsUtil.ShadowRectangle(e.Graphics, e.ClipRectangle, 15, 50);
    }

    /// <summary>
    /// Places U min on the left, U max on the right, V min at the bottom and V max at the top. An
    /// invalid axis shows "?" at both ends, and "0.0###" prints 2 as "2.0" and 0.123456 as
    /// "0.1235".
    /// </summary>
    private void DrawDomainTags(PaintEventArgs e)
    {
      if (m_image == null) { return; }

      // Moves the rectangle one pixel up and left and grows it by one, so 0,0,225,234 becomes
      // -1,-1,226,235.
      Rectangle clip = e.ClipRectangle;
      clip.X--;
      clip.Y--;
      clip.Width++;
      clip.Height++;

      Color Text = Color.White;
      Color Back = Color.Black;
      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      Font f = SystemFonts.DefaultFont;
      if (m_interval.U.IsValid == false)
      {
        GH_GraphicsUtil.RenderTag(e.Graphics, "?", f, Text, Back, clip, StringAlignment.Near, StringAlignment.Center);
        GH_GraphicsUtil.RenderTag(e.Graphics, "?", f, Text, Back, clip, StringAlignment.Far, StringAlignment.Center);
      }
      else
      {
        GH_GraphicsUtil.RenderTag(e.Graphics, string.Format("{0:0.0###}", m_interval.U.Min), f, Text, Back, clip, StringAlignment.Near, StringAlignment.Center);
        GH_GraphicsUtil.RenderTag(e.Graphics, string.Format("{0:0.0###}", m_interval.U.Max), f, Text, Back, clip, StringAlignment.Far, StringAlignment.Center);
      }

      if (m_interval.V.IsValid == false)
      {
        GH_GraphicsUtil.RenderTag(e.Graphics, "?", f, Text, Back, clip, StringAlignment.Center, StringAlignment.Far);
        GH_GraphicsUtil.RenderTag(e.Graphics, "?", f, Text, Back, clip, StringAlignment.Center, StringAlignment.Near);
      }
      else
      {
        GH_GraphicsUtil.RenderTag(e.Graphics, string.Format("{0:0.0###}", m_interval.V.Min), f, Text, Back, clip, StringAlignment.Center, StringAlignment.Far);
        GH_GraphicsUtil.RenderTag(e.Graphics, string.Format("{0:0.0###}", m_interval.V.Max), f, Text, Back, clip, StringAlignment.Center, StringAlignment.Near);
      }
    }

    private void txtXDomain_TextChanged(object sender, EventArgs e)
    {
      GH_Interval I = null;
      // On a failed parse the text turns red and U becomes Unset, so the tags show "?" and
      // ApplySettings leaves the sampler's U unchanged.
      if (GH_Convert.ToGHInterval(txtXDomain.Text, GH_Conversion.Both, ref I) == false)
      {
        txtXDomain.TextColor = Eto.Drawing.Colors.Red;
        m_interval.U = Interval.Unset;
      }
      else
      {
        txtXDomain.TextColor = Eto.Drawing.SystemColors.ControlText;
        m_interval.U = I.Value;
      }
      pnlImage.Refresh();
    }

    private void txtYDomain_TextChanged(object sender, EventArgs e)
    {
      GH_Interval I = null;
      // Same as the X handler, applied to the V axis.
      if (GH_Convert.ToGHInterval(txtYDomain.Text, GH_Conversion.Both, ref I) == false)
      {
        txtYDomain.TextColor = Eto.Drawing.Colors.Red;
        m_interval.V = Interval.Unset;
      }
      else
      {
        txtYDomain.TextColor = Eto.Drawing.SystemColors.ControlText;
        m_interval.V = I.Value;
      }
      pnlImage.Refresh();
    }

    private void brwPath_PathChanged(GH_FolderPathBrowser sender, string path)
    {
      // The old preview is disposed before any reload, so a missing or unreadable file leaves
      // m_image null.
      if (m_image != null)
      {
        m_image.Dispose();
        m_image = null;
      }

      if (File.Exists(path))
      {
        try
        {
          // If the load throws, the exception is swallowed and the preview stays empty.
          m_image = new Bitmap(path);
        }
        catch (Exception)
        {
        }

        this.pnlImage.Refresh();
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      this.Close(true);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close(false);
    }
    #endregion event handlers

    #region methods
    public void ApplySettings()
    {
      // Checked is a nullable bool, so comparing it with true turns an indeterminate state into
      // false.
      const bool yes = true;

      if (m_sampler == null) { return; }

      // The flag is set after the null check, so RevertSettings has a backup to restore.
      this.b_applied = true;

      // Apply general settings.
      m_sampler.SamplerInterpolate = this.chkInterpolate.Checked == yes;
      m_sampler.ImageAutoUpdate = this.chkAutoUpdate.Checked == yes;
      m_sampler.ImageSaveInFile = this.chkSaveInFile.Checked == yes;
      // Each axis is written only when valid. The current domain is read, one axis is replaced and
      // the domain is assigned back, so the other axis keeps its value.
      if (m_interval.U.IsValid)
      {
        UVInterval domain = m_sampler.SamplerDomain;
        domain.U = m_interval.U;
        m_sampler.SamplerDomain = domain;
      }
      if (m_interval.V.IsValid)
      {
        UVInterval domain = m_sampler.SamplerDomain;
        domain.V = m_interval.V;
        m_sampler.SamplerDomain = domain;
      }

      // Apply tiling mode.
      switch (this.cmbTiling.SelectedIndex)
      {
        // Index 2, or any other index such as -1 for no selection, falls to TileFlipXY.
        case 0: m_sampler.SamplerWrapMode = WrapMode.Clamp; break;
        case 1: m_sampler.SamplerWrapMode = WrapMode.Tile; break;
        default: m_sampler.SamplerWrapMode = WrapMode.TileFlipXY; break;
      }

      // Apply filter modes.
      if ((this.lblFilterCol).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.col; }
      // Each check overwrites the filter, so if several tags were set the last match wins.
      // SelectFilter keeps only one set.
      if ((this.lblFilterRed).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.R; }
      if ((this.lblFilterGreen).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.G; }
      if ((this.lblFilterBlue).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.B; }
      if ((this.lblFilterAlpha).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.A; }
      if ((this.lblFilterHue).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.hue; }
      if ((this.lblFilterSat).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.sat; }
      if ((this.lblFilterVal).Tag != null) { m_sampler.SamplerFilter = GH_SamplingFilter.val; }

      // Apply image path.
      if (string.IsNullOrEmpty(m_sampler.ImageFilePath) == true)
      {
        m_sampler.ImageFilePath = this.brwPath.Path;
      }
      else
      {
        m_sampler.ImageFilePath = this.brwPath.Path;
      }

      // Runs after every field has been assigned, so the reload and the expiry both see the new
      // path and settings.
      m_sampler.ReloadImage();
      m_sampler.ExpireSolution(true);
    }

    /// <summary>
    /// Does nothing unless ApplySettings ran since the last revert. It then restores the archived
    /// state into the sampler and clears the flag, so a second call is a no-op.
    /// </summary>
    public void RevertSettings()
    {
      if (this.b_applied == false) { return; }

      this.b_applied = false;
      this.m_backup.ExtractObject(m_sampler, "sampler");
      this.m_sampler.ExpireSolution(true);
    }

    /// <summary>
    /// Only sets the text boxes; their TextChanged handlers parse it into m_interval. A 640x480
    /// image gives "1 To 640" and "1 To 480", and with no image both revert to 0 to 1.
    /// </summary>
    private void btnPixelDims_Click(object sender, EventArgs e)
    {
      if (m_image == null)
      {
        this.txtXDomain.Text = "0.0 To 1.0";
        this.txtYDomain.Text = "0.0 To 1.0";
      }
      else
      {
        this.txtXDomain.Text = string.Format("1 To {0}", m_image.Width);
        this.txtYDomain.Text = string.Format("1 To {0}", m_image.Height);
      }
    }

    private void lblFilter_Click(object sender, EventArgs e)
    {
      this.SelectFilter((Eto.Forms.ImageView)sender);
    }

    /// <summary>
    /// Clears every channel Tag, marks the chosen one and recolours all eight, so just one is
    /// highlighted.
    /// </summary>
    private void SelectFilter(Eto.Forms.ImageView lblFilter)
    {
      this.WipeFilterList();
      lblFilter.Tag = true;
      this.RefreshFilterList();
    }

    private void WipeFilterList()
    {
      this.lblFilterAlpha.Tag = null;
      this.lblFilterBlue.Tag = null;
      this.lblFilterCol.Tag = null;
      this.lblFilterGreen.Tag = null;
      this.lblFilterHue.Tag = null;
      this.lblFilterRed.Tag = null;
      this.lblFilterSat.Tag = null;
      this.lblFilterVal.Tag = null;
    }

    private void RefreshFilterList()
    {
      this.RefreshFilterItem(this.lblFilterAlpha);
      this.RefreshFilterItem(this.lblFilterBlue);
      this.RefreshFilterItem(this.lblFilterCol);
      this.RefreshFilterItem(this.lblFilterGreen);
      this.RefreshFilterItem(this.lblFilterHue);
      this.RefreshFilterItem(this.lblFilterRed);
      this.RefreshFilterItem(this.lblFilterSat);
      this.RefreshFilterItem(this.lblFilterVal);
    }

    /// <summary>
    /// Tag is the selection flag: null means unselected and transparent, anything else means
    /// selected and highlighted.
    /// </summary>
    private void RefreshFilterItem(Eto.Forms.ImageView lbl)
    {
      if (lbl.Tag == null)
        lbl.BackgroundColor = Eto.Drawing.Colors.Transparent;
      else
        lbl.BackgroundColor = Eto.Drawing.SystemColors.Highlight;
    }

    /// <summary>
    /// Pushes the settings to the sampler without closing the dialog, so the result can be
    /// inspected before choosing OK or Cancel.
    /// </summary>
    private void btnPreview_Click(object sender, EventArgs e)
    {
      this.ApplySettings();
    }
    #endregion methods

    #region fields
    private GH_ImageSampler m_sampler = null;

    /// <summary>
    /// Working copy of the image for the preview, owned and disposed by this dialog.
    /// </summary>
    private Bitmap m_image = null;
    /// <summary>
    /// Edited domain, whose U or V may be Interval.Unset while the matching text box holds
    /// unparsable text.
    /// </summary>
    private UVInterval m_interval;
    private GH_Archive m_backup = null;
    /// <summary>
    /// Set by ApplySettings and cleared by RevertSettings; it gates whether a restore is needed.
    /// </summary>
    private bool b_applied = false;

    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.Button btnCancel;
    internal GH_DoubleBufferedPanel pnlImage;
    internal Eto.Forms.Label lblXDomain;
    internal Eto.Forms.Label lblYDomain;
    internal Eto.Forms.TextBox txtXDomain;
    internal Eto.Forms.TextBox txtYDomain;
    internal Eto.Forms.Label lblWrap;
    internal Eto.Forms.DropDown cmbTiling;
    internal Eto.Forms.CheckBox chkInterpolate;
    internal Eto.Forms.CheckBox chkAutoUpdate;
    internal Eto.Forms.Label lblPath;
    internal GH_FolderPathBrowser brwPath;
    internal Eto.Forms.Button btnPreview;
    internal Eto.Forms.Label lblChannel;
    internal Eto.Forms.ImageView lblFilterCol;
    internal Eto.Forms.ImageView lblFilterGreen;
    internal Eto.Forms.ImageView lblFilterRed;
    internal Eto.Forms.ImageView lblFilterAlpha;
    internal Eto.Forms.ImageView lblFilterBlue;
    internal Eto.Forms.ImageView lblFilterVal;
    internal Eto.Forms.ImageView lblFilterSat;
    internal Eto.Forms.ImageView lblFilterHue;
    internal Eto.Forms.Button btnPixelDims;
    internal GH_HorizontalSeparator GH_HorizontalSeparator1;
    internal Eto.Forms.CheckBox chkSaveInFile;
    internal GH_HorizontalSeparator GH_HorizontalSeparator2;
    #endregion fields
  }
}
