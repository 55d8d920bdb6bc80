/*
 * Shows a modal last-chance dialog when the file being opened has an autosaved recovery file. The
 * dialog offers to open, save aside or discard the recovery file. Each button stores its choice in
 * m_action and closes the dialog with a true result, so callers read RecoveryAction afterwards.
 * The Enable Solver checkbox mirrors the global GH_Document.EnableSolutions flag in both
 * directions. It subscribes to that flag's change event on Load and unsubscribes on UnLoad.
 */
#region Using Statements

using System;
using Grasshopper.Kernel;

using Eto.Forms;
using Eto.Drawing;

#endregion

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a dialog form to perform last chance recovery options on.
  /// </summary>
  public class GH_AutoSaveLastChanceForm : Dialog<bool>
  {
    /// <summary>
    /// Stays at the enum default until a button is pressed.
    /// </summary>
    private GH_FileRecoveryAction m_action;

    #region interface initialization

    private ImageView EnableSolverImage;
    internal GH_VerticalSeparator Seperator;
    internal Label MessageLabel;

    public GH_AutoSaveLastChanceForm()
    {
      UnLoad += GH_AutoSaveLastChanceForm_HandleDestroyed;
      Load += GH_AutoSaveLastChanceForm_Load;
      InitializeComponent();
    }

    private void GH_AutoSaveLastChanceForm_Load(object sender, EventArgs e)
    {
      EnableSolver.Checked = GH_Document.EnableSolutions;
      // Must be paired with the removal in the UnLoad handler, or the static event would keep this
      // dialog alive and keep updating it.
      GH_Document.EnableSolutionsChanged += this.EnableSolutionsChanged;
    }

    private void GH_AutoSaveLastChanceForm_HandleDestroyed(object sender, EventArgs e)
    {
      GH_Document.EnableSolutionsChanged -= this.EnableSolutionsChanged;
    }

    private void EnableSolutionsChanged(bool state)
    {
      // Keeps the checkbox in step when the solver flag is changed elsewhere while the dialog is
      // open.
      EnableSolver.Checked = state;
    }

    #endregion

    #region public API

    /// <summary>
    /// Gets the recovery action chosen by the user.
    /// </summary>
    public GH_FileRecoveryAction RecoveryAction => m_action;
    #endregion

    #region event handlers

    private void ButtonOpenRecovery_Click(object sender, EventArgs e)
    {
      this.m_action = GH_FileRecoveryAction.OpenRecoveryFile;
      Close(true);
    }
    private void ButtonSaveRecovery_Click(object sender, EventArgs e)
    {
      this.m_action = GH_FileRecoveryAction.SaveRecoveryFile;
      Close(true);
    }
    private void ButtonIgnoreRecovery_Click(object sender, EventArgs e)
    {
      this.m_action = GH_FileRecoveryAction.DeleteRecoveryFile;
      Close(true);
    }
    private void ButtonCompareFiles_Click(object sender, EventArgs e)
    {
      this.m_action = GH_FileRecoveryAction.None;
      Close(true);
    }
    private void EnableSolver_CheckedChanged(object sender, EventArgs e)
    {
      // Checked is nullable, so an indeterminate state counts as unchecked: it shows the locked
      // icon and disables solutions.
      if (EnableSolver.Checked == true)
        EnableSolverImage.Image = EtoResources.Res_GuiIcons.Unlocked_20x20;
      else
        EnableSolverImage.Image = EtoResources.Res_GuiIcons.Locked_20x20;

      // Writes the global solver flag immediately, not when the dialog closes.
      GH_Document.EnableSolutions = EnableSolver.Checked == true ? true : false;
    }

    #endregion

    private void InitializeComponent()
    {
      this.Seperator = new Grasshopper.GUI.GH_VerticalSeparator();
      this.MessageLabel = new Label { Size = new Size(196, 97), Text = "The file you're opening is associated with an autosaved recovery file. This is your last chance to rescue that data." + '\r' + '\n' + '\r' + '\n' + "What do you want to do?", VerticalAlignment = VerticalAlignment.Center };
      this.ButtonIgnoreRecovery = new Button { Image = EtoResources.Res_SignalIcons.Warning_16x16, Text = "Ignore Recovery File", ToolTip = "Open the file you saved yourself and discard the recovery file. " + Environment.NewLine + "The recovery  file is now lost to Grasshopper, however it will be " + '\r' + '\n' + "placed in the Windows Recycle Bin so you can retrieve it later." };
      this.ButtonSaveRecovery = new Button { Text = "Save Recovery File", ToolTip = "Save the recovery file under a different name, then open the file you saved last. " + Environment.NewLine + "This way all data is retained and you can peruse both files at leisure." };
      this.ButtonOpenRecovery = new Button { Text = "Open Recovery File", ToolTip = "Open the recovery file instead of the one you saved yourself. " + Environment.NewLine + "When you save this file the original file will be overwritten." };
      this.EnableSolver = new CheckBox { Text = "Enable Solver" };
      this.EnableSolverImage = new ImageView { Image = EtoResources.Res_GuiIcons.Unlocked_20x20 };

      this.Seperator.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Seperator.Location = new System.Drawing.Point(206, 0);
      this.Seperator.Margin = new System.Windows.Forms.Padding(0);
      this.Seperator.Name = "Seperator";
      this.Seperator.Size = new System.Drawing.Size(20, 182);
      this.Seperator.TabIndex = 0;

      this.Maximizable = false;
      this.Minimizable = false;
      this.ShowInTaskbar = false;
      this.Title = "Last Chance Recovery";

      ImageView image = new ImageView() { Image = EtoResources.Res_GuiIcons.AutosaveWarning };

      this.Content = new Eto.Forms.StackLayout
      {
        Orientation = Orientation.Horizontal,
        VerticalContentAlignment = VerticalAlignment.Stretch,
        Items =
        {
          new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout
          {
            Padding = new Eto.Drawing.Padding(10),
            Spacing = 5,
            Items =
            {
              new Eto.Forms.StackLayoutItem(image, HorizontalAlignment.Center, false),
              new Eto.Forms.StackLayoutItem(this.MessageLabel, true)
            }
          }),
          Seperator.ToEto(),
          new Eto.Forms.StackLayout
          {
            Padding = new Eto.Drawing.Padding(10),
            Spacing = 2,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Items =
            {
              ButtonOpenRecovery,
              ButtonSaveRecovery,
              ButtonIgnoreRecovery,
              null, // flexble
              new StackLayout
              {
                Orientation = Orientation.Horizontal,
                Items =
                {
                  new StackLayoutItem(EnableSolver, true),
                  EnableSolverImage
                }
              }
              
            }
          }
        }
      };
    }

    internal Button ButtonOpenRecovery
    {
      get => withEventsField_ButtonOpenRecovery;
      // Moves the Click handler from any previous button to the new one, so the assignments in
      // InitializeComponent are what wire up the events.
      set
      {
        if (withEventsField_ButtonOpenRecovery != null)
        {
          withEventsField_ButtonOpenRecovery.Click -= ButtonOpenRecovery_Click;
        }

        withEventsField_ButtonOpenRecovery = value;
        if (withEventsField_ButtonOpenRecovery != null)
        {
          withEventsField_ButtonOpenRecovery.Click += ButtonOpenRecovery_Click;
        }
      }
    }

    private Button withEventsField_ButtonOpenRecovery;
    internal Button ButtonSaveRecovery
    {
      get => withEventsField_ButtonSaveRecovery;
      set
      {
        if (withEventsField_ButtonSaveRecovery != null)
        {
          withEventsField_ButtonSaveRecovery.Click -= ButtonSaveRecovery_Click;
        }

        withEventsField_ButtonSaveRecovery = value;
        if (withEventsField_ButtonSaveRecovery != null)
        {
          withEventsField_ButtonSaveRecovery.Click += ButtonSaveRecovery_Click;
        }
      }
    }

    private Button withEventsField_ButtonSaveRecovery;
    internal Button ButtonIgnoreRecovery
    {
      get => withEventsField_ButtonIgnoreRecovery;
      set
      {
        if (withEventsField_ButtonIgnoreRecovery != null)
        {
          withEventsField_ButtonIgnoreRecovery.Click -= ButtonIgnoreRecovery_Click;
        }

        withEventsField_ButtonIgnoreRecovery = value;
        if (withEventsField_ButtonIgnoreRecovery != null)
        {
          withEventsField_ButtonIgnoreRecovery.Click += ButtonIgnoreRecovery_Click;
        }
      }
    }

    private Button withEventsField_ButtonIgnoreRecovery;
    /// <summary>
    /// Follows the same swap pattern, but for CheckedChanged instead of Click.
    /// </summary>
    internal CheckBox EnableSolver
    {
      get => withEventsField_EnableSolver;
      set
      {
        if (withEventsField_EnableSolver != null)
        {
          withEventsField_EnableSolver.CheckedChanged -= EnableSolver_CheckedChanged;
        }

        withEventsField_EnableSolver = value;
        if (withEventsField_EnableSolver != null)
        {
          withEventsField_EnableSolver.CheckedChanged += EnableSolver_CheckedChanged;
        }
      }
    }

    private CheckBox withEventsField_EnableSolver;
  }
}
