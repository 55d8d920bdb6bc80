#pragma warning disable 1591

using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GH_IO;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Plugin;
using Grasshopper.GUI.MRU;
using Grasshopper.GUI.Script;
using Rhino.UI;
using Rhino.UI.Controls;
using Rhino.Runtime;
using Eto.Drawing;
using Eto.Forms;

namespace Grasshopper.GUI.Script
{
  /// <summary>
  /// Provides access to the form which allows editors to quickly script Grasshopper components.
  /// </summary>
  partial class GH_ScriptEditor
  {
    internal System.Windows.Forms.ToolTip ToolTip;

    private TextArea CodeEditor;
    private TextArea CodeEditor2;

    private Eto.Forms.Button withEventsField_OKButton;
    internal Eto.Forms.Button OKButton
    {
      get { return this.withEventsField_OKButton; }
      set
      {
        if (this.withEventsField_OKButton != null)
        {
          this.withEventsField_OKButton.Click -= OKButton_Click;
        }
        this.withEventsField_OKButton = value;
        if (this.withEventsField_OKButton != null)
        {
          this.withEventsField_OKButton.Click += OKButton_Click;
        }
      }
    }

    private GH_DoubleBufferedPanel withEventsField_ToolPanel;
    internal GH_DoubleBufferedPanel ToolPanel
    {
      get { return this.withEventsField_ToolPanel; }
      set
      {
        if (this.withEventsField_ToolPanel != null)
        {
          this.withEventsField_ToolPanel.SizeChanged -= ToolPanel_SizeChanged;
          this.withEventsField_ToolPanel.MouseDown -= ToolPanel_MouseDown;
          this.withEventsField_ToolPanel.MouseMove -= ToolPanel_MouseMove;
          this.withEventsField_ToolPanel.MouseLeave -= ToolPanel_MouseLeave;
          this.withEventsField_ToolPanel.Paint -= ToolPanel_Paint;
        }
        this.withEventsField_ToolPanel = value;
        if (this.withEventsField_ToolPanel != null)
        {
          this.withEventsField_ToolPanel.SizeChanged += ToolPanel_SizeChanged;
          this.withEventsField_ToolPanel.MouseDown += ToolPanel_MouseDown;
          this.withEventsField_ToolPanel.MouseMove += ToolPanel_MouseMove;
          this.withEventsField_ToolPanel.MouseLeave += ToolPanel_MouseLeave;
          this.withEventsField_ToolPanel.Paint += ToolPanel_Paint;
        }
      }
    }

    private Eto.Forms.Button withEventsField_CacheButton;
    internal Eto.Forms.Button CacheButton
    {
      get { return this.withEventsField_CacheButton; }
      set
      {
        if (this.withEventsField_CacheButton != null)
        {
          this.withEventsField_CacheButton.Click -= CacheButton_Click;
        }
        this.withEventsField_CacheButton = value;
        if (this.withEventsField_CacheButton != null)
        {
          this.withEventsField_CacheButton.Click += CacheButton_Click;
        }
      }
    }

    private LinkButton withEventsField_RestoreCacheLabel;
    internal LinkButton RestoreCacheLabel
    {
      get { return this.withEventsField_RestoreCacheLabel; }
      set
      {
        if (this.withEventsField_RestoreCacheLabel != null)
        {
          this.withEventsField_RestoreCacheLabel.Click -= RestoreCacheLabel_LinkClicked;
        }
        this.withEventsField_RestoreCacheLabel = value;
        if (this.withEventsField_RestoreCacheLabel != null)
        {
          this.withEventsField_RestoreCacheLabel.Click += RestoreCacheLabel_LinkClicked;
        }
      }
    }

    private GH_TooltipComponent withEventsField_GH_Tooltip;
    internal GH_TooltipComponent GH_Tooltip
    {
      get { return this.withEventsField_GH_Tooltip; }
      set
      {
        if (this.withEventsField_GH_Tooltip != null)
        {
          this.withEventsField_GH_Tooltip.PopulateTooltip -= GH_Tooltip_PopulateTooltip;
        }
        this.withEventsField_GH_Tooltip = value;
        if (this.withEventsField_GH_Tooltip != null)
        {
          this.withEventsField_GH_Tooltip.PopulateTooltip += GH_Tooltip_PopulateTooltip;
        }
      }
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GH_ScriptEditor));
      this.RestoreCacheLabel = new LinkButton();
      this.CacheButton = new Eto.Forms.Button();
      this.OKButton = new Eto.Forms.Button();
      this.ToolTip = new System.Windows.Forms.ToolTip();
      this.ToolPanel = new GH_DoubleBufferedPanel();
      this.GH_Tooltip = new GH_TooltipComponent();
      this.CodeEditor = new TextArea();
      this.CodeEditor2 = new TextArea();
      //
      // RestoreCacheLabel
      //
      this.RestoreCacheLabel.Text = "Recover from cache";
      this.RestoreCacheLabel.ToolTip = "Recover a script from the cache";
      //
      // CacheButton
      //
      this.CacheButton.Text = "Cache";
      this.CacheButton.ToolTip = "Store the current script in the cache";
      //
      // OKButton
      //
      this.OKButton.Text = "OK";
      this.OKButton.ToolTip = "Assign the current script to the component";
      //
      // ToolTip
      //
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //
      // ToolPanel
      //
      this.ToolPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ToolPanel.Location = new System.Drawing.Point(0, 0);
      this.ToolPanel.Name = "ToolPanel";
      this.ToolPanel.Size = new System.Drawing.Size(829, 32);
      this.ToolPanel.TabIndex = 3;
      //
      // GH_Tooltip
      //
      this.GH_Tooltip.Tag = null;
      this.GH_Tooltip.Target = this.ToolPanel;
      //
      // CodeEditor
      //
      this.CodeEditor.Size = new Eto.Drawing.Size(829, 534);
      this.CodeEditor.TextReplacements = TextReplacements.None;
      this.CodeEditor.Wrap = false;
      this.CodeEditor.Font = Fonts.Monospace(10f, Eto.Drawing.FontStyle.None, FontDecoration.None);
      //
      // CodeEditor2
      //
      this.CodeEditor2.Size = new Eto.Drawing.Size(829, 534);
      this.CodeEditor2.TextReplacements = TextReplacements.None;
      this.CodeEditor2.Wrap = false;
      this.CodeEditor2.Font = Fonts.Monospace(10f, Eto.Drawing.FontStyle.None, FontDecoration.None);
      //
      // GH_ScriptEditor
      //
      this.MinimumSize = new Eto.Drawing.Size(320, 200);
      this.ClientSize = new Eto.Drawing.Size(829, 598);
      this.Content = new StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Items =
        {
          this.ToolPanel.ToEto(),
          "Script",
          new StackLayoutItem(this.CodeEditor, true),
          "Overrides",
          new StackLayoutItem(this.CodeEditor2, true),
          new StackLayout
          {
            Orientation = Eto.Forms.Orientation.Horizontal,
            Items =
            {
              this.CacheButton,
              this.RestoreCacheLabel,
              null,
              this.OKButton
            }
          }
        }
      };
      this.Title = "Script Editor";
    }
  }

}
