/*
 * Keeps two checkboxes and two global solver settings in step with each other: one for whether
 * documents compute solutions, one for whether solutions record undo. On Load each box is filled
 * from its setting. The control then subscribes to the settings' static change events and runs
 * both handlers once more, so the boxes match the settings at the moment of subscribing.
 * HandleDestroyed removes those subscriptions again. User clicks flow into the settings through
 * the CheckedChanged handlers, and outside changes flow back in through the event handlers.
 */
using System;
using System.Diagnostics;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using Rhino.Runtime;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_SolverSettings_FrontEnd : UserControl
  {

    public GH_SolverSettings_FrontEnd()
    {
      // The static settings events are subscribed only on Load and dropped on HandleDestroyed, so
      // the control listens only while its window exists.
      this.HandleDestroyed += GH_SolverSettings_FrontEnd_HandleDestroyed;
      this.Load += GH_SolverSettings_FrontEnd_Load;
      InitializeComponent();

      // On macOS the background is transparent, so the host panel's background shows through.
      if (HostUtils.RunningOnOSX)
      {
        this.BackColor = Color.Transparent;
      }
    }


    private void GH_SolverSettings_FrontEnd_Load(object sender, EventArgs e)
    {
      checkEnableSolver.Checked = GH_Document.EnableSolutions;
      checkSolverUndo.Checked = CentralSettings.CreateSolutionUndoRecord;

      GH_Document.EnableSolutionsChanged += Document_EnableSolutionsChanged;
      CentralSettings.CreateSolutionUndoRecordChanged += Solver_CreateUndoRecordChanged;

      // Setting Checked to its current value raises no CheckedChanged, so these calls write
      // nothing back to the settings unless a box was out of step.
      Document_EnableSolutionsChanged(GH_Document.EnableSolutions);
      Solver_CreateUndoRecordChanged();
    }

    private void GH_SolverSettings_FrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      // Static events keep a reference to this control; without removing the handlers it would
      // stay reachable and keep updating after its window is gone.
      GH_Document.EnableSolutionsChanged -= Document_EnableSolutionsChanged;
      CentralSettings.CreateSolutionUndoRecordChanged -= Solver_CreateUndoRecordChanged;
    }

    private void checkEnableSolver_CheckedChanged(object sender, EventArgs e)
    {
      // The EnableSolutionsChanged echo sets Checked to the value it already has, which raises no
      // further event, so this round trip does not loop.
      GH_Document.EnableSolutions = checkEnableSolver.Checked;
    }

    private void checkSolverUndo_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.CreateSolutionUndoRecord = checkSolverUndo.Checked;
    }

    private void Document_EnableSolutionsChanged(bool state)
    {
      checkEnableSolver.Checked = state;
    }

    private void Solver_CreateUndoRecordChanged()
    {
      checkSolverUndo.Checked = CentralSettings.CreateSolutionUndoRecord;
    }
    /// <summary>
    /// Disposing the components container also disposes the ToolTip created with it.
    /// </summary>
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;
    internal TableLayoutPanel TableLayout;
    internal Panel IconLock;
    private CheckBox withEventsField_checkEnableSolver;
    /// <summary>
    /// The setter moves the CheckedChanged handler from the old box to the new one, so the
    /// assignment in InitializeComponent is what wires the handler.
    /// </summary>
    internal CheckBox checkEnableSolver
    {
      get { return withEventsField_checkEnableSolver; }
      set
      {
        if (withEventsField_checkEnableSolver != null)
        {
          withEventsField_checkEnableSolver.CheckedChanged -= checkEnableSolver_CheckedChanged;
        }
        withEventsField_checkEnableSolver = value;
        if (withEventsField_checkEnableSolver != null)
        {
          withEventsField_checkEnableSolver.CheckedChanged += checkEnableSolver_CheckedChanged;
        }
      }
    }
    internal GH_HorizontalSeparator Separator;
    internal Panel Panel1;
    private CheckBox withEventsField_checkSolverUndo;
    internal CheckBox checkSolverUndo
    {
      get { return withEventsField_checkSolverUndo; }
      set
      {
        if (withEventsField_checkSolverUndo != null)
        {
          withEventsField_checkSolverUndo.CheckedChanged -= checkSolverUndo_CheckedChanged;
        }
        withEventsField_checkSolverUndo = value;
        if (withEventsField_checkSolverUndo != null)
        {
          withEventsField_checkSolverUndo.CheckedChanged += checkSolverUndo_CheckedChanged;
        }
      }
    }
    internal System.Windows.Forms.ToolTip ToolTip;
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.checkEnableSolver = new System.Windows.Forms.CheckBox();
      this.IconLock = new System.Windows.Forms.Panel();
      this.Separator = new GH_HorizontalSeparator();
      this.Panel1 = new System.Windows.Forms.Panel();
      this.checkSolverUndo = new System.Windows.Forms.CheckBox();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.TableLayout.SuspendLayout();
      this.SuspendLayout();
      //
      //TableLayout
      //
      this.TableLayout.ColumnCount = 2;
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayout.Controls.Add(this.checkSolverUndo, 1, 2);
      this.TableLayout.Controls.Add(this.Panel1, 0, 2);
      this.TableLayout.Controls.Add(this.checkEnableSolver, 1, 0);
      this.TableLayout.Controls.Add(this.IconLock, 0, 0);
      this.TableLayout.Controls.Add(this.Separator, 0, 1);
      this.TableLayout.Dock = DockStyle.Fill;
      this.TableLayout.Location = new System.Drawing.Point(0, 0);
      this.TableLayout.Name = "TableLayout";
      this.TableLayout.RowCount = 4;
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10.0f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
      this.TableLayout.Size = new System.Drawing.Size(292, 71);
      this.TableLayout.TabIndex = 0;
      //
      //checkEnableSolver
      //
      this.checkEnableSolver.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkEnableSolver.Location = new System.Drawing.Point(33, 0);
      this.checkEnableSolver.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      this.checkEnableSolver.Name = "checkEnableSolver";
      this.checkEnableSolver.Size = new System.Drawing.Size(258, 28);
      this.checkEnableSolver.TabIndex = 3;
      this.checkEnableSolver.Text = "Enable Solver";
      this.ToolTip.SetToolTip(this.checkEnableSolver, "Enable/Disable the solver. When the solver is \r\ndisabled new data won\'t be comput" + "ed.");
      this.checkEnableSolver.UseVisualStyleBackColor = true;
      //
      //IconLock
      //
      this.IconLock.BackgroundImage = Resources.Res_WheelMenu.SolverOn_24x24;
      this.IconLock.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.IconLock.Dock = System.Windows.Forms.DockStyle.Fill;
      this.IconLock.Location = new System.Drawing.Point(0, 0);
      this.IconLock.Margin = new System.Windows.Forms.Padding(0);
      this.IconLock.Name = "IconLock";
      this.IconLock.Size = new System.Drawing.Size(28, 28);
      this.IconLock.TabIndex = 0;
      //
      //Separator
      //
      this.TableLayout.SetColumnSpan(this.Separator, 2);
      this.Separator.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.Separator.Dock = DockStyle.Fill;
      this.Separator.Location = new System.Drawing.Point(0, 28);
      this.Separator.Margin = new System.Windows.Forms.Padding(0);
      this.Separator.Name = "Separator";
      this.Separator.Size = new System.Drawing.Size(292, 10);
      this.Separator.TabIndex = 4;
      //
      //Panel1
      //
      this.Panel1.BackgroundImage = Resources.Res_MainMenu.Undo_20x20;
      this.Panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Panel1.Location = new System.Drawing.Point(0, 38);
      this.Panel1.Margin = new System.Windows.Forms.Padding(0);
      this.Panel1.Name = "Panel1";
      this.Panel1.Size = new System.Drawing.Size(28, 28);
      this.Panel1.TabIndex = 5;
      //
      //checkSolverUndo
      //
      this.checkSolverUndo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkSolverUndo.Location = new System.Drawing.Point(33, 38);
      this.checkSolverUndo.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      this.checkSolverUndo.Name = "checkSolverUndo";
      this.checkSolverUndo.Size = new System.Drawing.Size(258, 28);
      this.checkSolverUndo.TabIndex = 6;
      this.checkSolverUndo.Text = "Solver Undo";
      this.ToolTip.SetToolTip(this.checkSolverUndo, "Enable/Disable solver undo. When checked, any geometry added \r\n to the Rhino docu" + "ment during a solution will be undo-able.");
      this.checkSolverUndo.UseVisualStyleBackColor = true;
      //
      //ToolTip
      //
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //
      //GH_SolverSettings_FrontEnd
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TableLayout);
      this.Name = "GH_SolverSettings_FrontEnd";
      this.Size = new System.Drawing.Size(292, 71);
      this.TableLayout.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
