using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Diagnostics;
using Eto.Forms;
using Eto.Drawing;


namespace Grasshopper.GUI.SettingsControls
{
  public partial class GH_DefaultPreviewColourSettingsFrontEnd : Eto.Forms.Panel
  {
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Grasshopper.GUI.SettingsControls.GH_DefaultPreviewColourSettingsFrontEnd));
      this.TemplateWarningLabelLabel = new Eto.Forms.Label();
      this.TemplateWarningLabelImage = new Eto.Forms.ImageView();
      this.LabelSelected = new Eto.Forms.Label();
      this.SelectedPreview = new Grasshopper.GUI.GH_MaterialPreviewControl();
      this.NormalPreview = new Grasshopper.GUI.GH_MaterialPreviewControl();
      this.LabelNormal = new Eto.Forms.Label();
      this.ToolTip = new System.Windows.Forms.ToolTip();
      this.GHTooltip = new Grasshopper.GUI.GH_TooltipComponent();
      this.TemplateWarningLabelLabel.TextColor = Eto.Drawing.Colors.Red;
      this.TemplateWarningLabelImage.Image = new Eto.Drawing.Icon(0, Grasshopper.EtoResources.Res_SignalIcons.Warning_16x16);
      this.TemplateWarningLabelLabel.Text = "Template file warning";
      this.TemplateWarningLabelLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.TemplateWarningLabelLabel.TextAlignment = TextAlignment.Center;
      this.TemplateWarningLabel = Eto.Forms.TableLayout.Horizontal(this.TemplateWarningLabelImage, this.TemplateWarningLabelLabel);
      //
      //LabelSelected
      //
      this.LabelSelected.Text = "Selected";
      this.LabelSelected.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.LabelSelected.TextAlignment = TextAlignment.Center;
      //
      //SelectedPreview
      //
      this.SelectedPreview.AllowDrop = true;
      this.SelectedPreview.BackColor = System.Drawing.Color.White;
      this.SelectedPreview.BackgroundImage = (System.Drawing.Image)(resources.GetObject("SelectedPreview.BackgroundImage"));
      this.SelectedPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.SelectedPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.SelectedPreview.Colour = System.Drawing.Color.LimeGreen;
      this.SelectedPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SelectedPreview.Location = new System.Drawing.Point(166, 22);
      this.SelectedPreview.Margin = new System.Windows.Forms.Padding(0);
      this.SelectedPreview.Name = "SelectedPreview";
      this.SelectedPreview.Selected = false;
      this.SelectedPreview.SelectOnClick = false;
      this.SelectedPreview.Size = new System.Drawing.Size(100, 100);
      this.SelectedPreview.TabIndex = 1;
      this.ToolTip.SetToolTip(this.SelectedPreview, "Right click to adjust the document template colour of selected preview geometry");
      //
      //NormalPreview
      //
      this.NormalPreview.AllowDrop = true;
      this.NormalPreview.BackColor = System.Drawing.Color.White;
      this.NormalPreview.BackgroundImage = (System.Drawing.Image)(resources.GetObject("NormalPreview.BackgroundImage"));
      this.NormalPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.NormalPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.NormalPreview.Colour = System.Drawing.Color.Plum;
      this.NormalPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.NormalPreview.Location = new System.Drawing.Point(36, 22);
      this.NormalPreview.Margin = new System.Windows.Forms.Padding(0);
      this.NormalPreview.Name = "NormalPreview";
      this.NormalPreview.Selected = false;
      this.NormalPreview.SelectOnClick = false;
      this.NormalPreview.Size = new System.Drawing.Size(100, 100);
      this.NormalPreview.TabIndex = 0;
      this.ToolTip.SetToolTip(this.NormalPreview, "Right click to adjust the document template colour of unselected preview geometry");
      //
      //LabelNormal
      //
      this.LabelNormal.Text = "Normal";
      this.LabelNormal.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.LabelNormal.TextAlignment = TextAlignment.Center;
      //
      //ToolTip
      //
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //
      //GHTooltip
      //
      this.GHTooltip.Tag = null;
      this.GHTooltip.Target = this.TemplateWarningLabel.ToSwf();
      //
      //GH_DefaultPreviewColourSettingsFrontEnd
      //
      this.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center,
        Spacing = 2,
        Items =
        {
          new Eto.Forms.TableLayout
          {
            Padding = 5,
            Spacing =new Size(20,2),
            Rows =
            {
              new Eto.Forms.TableRow(
                this.LabelNormal,
                this.LabelSelected
              ),
              new Eto.Forms.TableRow(
                this.NormalPreview.ToEto(),
                this.SelectedPreview.ToEto()
              ),
            }
          },
          this.TemplateWarningLabel
        }
      };
      
    }
    internal GH_MaterialPreviewControl SelectedPreview
    {
      [DebuggerNonUserCode()]
      get
      {
        return withEventsField_SelectedPreview;
      }
      [DebuggerNonUserCode()]
      set
      {
        if (withEventsField_SelectedPreview != null)
        {
          withEventsField_SelectedPreview.MouseDown -= SelectedPreview_MouseDown;
          withEventsField_SelectedPreview.ColourChanged -= SelectedPreview_ColourChanged;
        }
        withEventsField_SelectedPreview = value;
        if (withEventsField_SelectedPreview != null)
        {
          withEventsField_SelectedPreview.MouseDown += SelectedPreview_MouseDown;
          withEventsField_SelectedPreview.ColourChanged += SelectedPreview_ColourChanged;
        }
      }
    }
    private GH_MaterialPreviewControl withEventsField_SelectedPreview;
    internal GH_MaterialPreviewControl NormalPreview
    {
      [DebuggerNonUserCode()]
      get
      {
        return withEventsField_NormalPreview;
      }
      [DebuggerNonUserCode()]
      set
      {
        if (withEventsField_NormalPreview != null)
        {
          withEventsField_NormalPreview.MouseDown -= NormalPreview_MouseDown;
          withEventsField_NormalPreview.ColourChanged -= NormalPreview_ColourChanged;
        }
        withEventsField_NormalPreview = value;
        if (withEventsField_NormalPreview != null)
        {
          withEventsField_NormalPreview.MouseDown += NormalPreview_MouseDown;
          withEventsField_NormalPreview.ColourChanged += NormalPreview_ColourChanged;
        }
      }
    }
    private GH_MaterialPreviewControl withEventsField_NormalPreview;
    internal System.Windows.Forms.ToolTip ToolTip;
    internal Eto.Forms.Label LabelNormal;
    internal Eto.Forms.Label LabelSelected;

    internal Eto.Forms.Label TemplateWarningLabelLabel;
    internal Eto.Forms.ImageView TemplateWarningLabelImage;
    internal Eto.Forms.TableLayout TemplateWarningLabel;

    internal GH_TooltipComponent GHTooltip
    {
      [DebuggerNonUserCode()]
      get
      {
        return withEventsField_GHTooltip;
      }
      [DebuggerNonUserCode()]
      set
      {
        if (withEventsField_GHTooltip != null)
        {
          withEventsField_GHTooltip.PopulateTooltip -= GHTooltip_PopulateTooltip;
        }
        withEventsField_GHTooltip = value;
        if (withEventsField_GHTooltip != null)
        {
          withEventsField_GHTooltip.PopulateTooltip += GHTooltip_PopulateTooltip;
        }
      }
    }
    private GH_TooltipComponent withEventsField_GHTooltip;
  }
}
