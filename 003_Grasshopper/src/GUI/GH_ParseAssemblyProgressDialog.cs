/*
 * Shows a borderless 26-pixel-high progress strip while a caller works through steps on the UI
 * thread. The caller sets the step count with SetMaxSteps and then calls SetStep once per step.
 * The first SetStep shows the form, and each call repaints the bar and pumps pending window
 * messages so the strip updates during the caller's loop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Rhino;
using Grasshopper.Resources;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public class GH_ParseAssemblyProgressDialog : System.Windows.Forms.Form
  {
    private IContainer components;
    internal GH_ProgressBar barProgress;

    public GH_ParseAssemblyProgressDialog()
    {
      this.Load += new EventHandler(GH_ParseAssemblyProgressDialog_Load);
      this.InitializeComponent();
    }

    private void GH_ParseAssemblyProgressDialog_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
      // Pins the client height to the bar's 26 pixels while keeping whatever width the form
      // already has.
      ClientSize = new System.Drawing.Size(ClientSize.Width, 26);
    }

    public void SetMaxSteps(int steps)
    {
      this.barProgress.SetMaxSteps(steps);
    }

    public void SetStep(string text)
    {
      this.barProgress.SetStep(this.barProgress.CurrentStep + 1, text);
      this.barProgress.Refresh();

      if (!this.Visible)
      {
        this.Show();
        RhinoApp.Wait();
      }
      System.Windows.Forms.Application.DoEvents();
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && this.components != null)
          this.components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof (GH_ParseAssemblyProgressDialog));
      barProgress = new GH_ProgressBar();
      SuspendLayout();
      barProgress.BackColor = System.Drawing.Color.FromArgb(Convert.ToInt32(Convert.ToByte(230)), Convert.ToInt32(Convert.ToByte(230)), Convert.ToInt32(Convert.ToByte(235)));
      barProgress.BorderStyle = BorderStyle.FixedSingle;
      barProgress.Dock = DockStyle.Fill;
      barProgress.DrawPercentage = true;
      barProgress.DrawSteps = false;
      barProgress.ForeColor = System.Drawing.Color.Black;
      barProgress.Location = new System.Drawing.Point(0, 0);
      barProgress.Message = "Test message Test message Test message Test message";
      barProgress.Name = "barProgress";
      barProgress.Progress = 0.43;
      barProgress.Size = new System.Drawing.Size(500, 26);
      barProgress.TabIndex = 0;
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(500, 26);
      ControlBox = false;
      Controls.Add(barProgress);
      FormBorderStyle = FormBorderStyle.None;
      Icon = (System.Drawing.Icon)resourceManager.GetObject("$this.Icon");
      MaximizeBox = false;
      MinimizeBox = false;
      Name = nameof (GH_ParseAssemblyProgressDialog);
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.Manual;
      ResumeLayout(false);
    }
  }
}
