/*
 * Shows a modal Eto dialog asking whether a User Object should be deleted, and returns true only
 * when Yes is clicked. No, Cancel and the abort key all return false. The caller builds the
 * dialog, calls SetMessage with the object's name, then shows it and can read chkDisable for the
 * opt-out choice.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Size = Eto.Drawing.Size;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a window for UserObject deletion confirmation.
  /// </summary>
  public class GH_UserObjectDeleteConfirmationDialog : Dialog<bool>
  {
    #region Editor generated code - do not modify the inside of this function here!
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Places the icon and message on one row, with the checkbox and three buttons right-aligned
    /// below; AbortButton routes dismissal through Cancel, so that also yields false.
    /// </summary>
    private void InitializeComponent()
    {
      btnCancel = new Eto.Forms.Button();
      btnCancel.Click += delegate
      {
        this.Close(false);
      };
      btnCancel.Text = "Cancel";
      btnNo = new Eto.Forms.Button();
      btnNo.Click += delegate
      {
        this.Close(false);
      };
      btnNo.Text = "No";
      btnYes = new Eto.Forms.Button();
      btnYes.Click += delegate
      {
        this.Close(true);
      };

      btnYes.Text = "Yes";
      chkDisable = new Eto.Forms.CheckBox();
      chkDisable.Text = "Yeah yeah, delete...undo...bin. I get it.";
      chkDisable.ToolTip = "Check this box to disable this warning";
      pnlIcon = new Eto.Forms.ImageView();
      pnlIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.Info_40x40;
      pnlIcon.Size = new Size(50, 55);
      lblMessage = new Eto.Forms.Label();
      lblMessage.Size = new Size(403, 55);
      lblMessage.Text = "<message>";
      lblMessage.VerticalAlignment = VerticalAlignment.Top;

      this.Padding = 3;
      Title = "Delete User Object Confirmation";
      AbortButton = btnCancel;
      Content = new StackLayout {
          HorizontalContentAlignment = HorizontalAlignment.Stretch,
          Spacing = 4,
          Items = {
               TableLayout.Horizontal(40, pnlIcon, lblMessage),
               new StackLayoutItem(new StackLayout
               {
                 Orientation = Orientation.Horizontal,
                 VerticalContentAlignment = VerticalAlignment.Top,
                 Items = { chkDisable, btnYes, btnNo, btnCancel }
               }, HorizontalAlignment.Right, false)
        }
      };
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.Close(false);
    }
    private void btnNo_Click(object sender, System.EventArgs e)
    {
      this.Close(false);
    }
    private void btnYes_Click(object sender, System.EventArgs e)
    {
      this.Close(true);
    }

    internal Eto.Forms.Button btnCancel;
    internal Eto.Forms.Button btnNo;
    internal Eto.Forms.Button btnYes;
    internal Eto.Forms.ImageView pnlIcon;
    internal Eto.Forms.Label lblMessage;
    internal Eto.Forms.CheckBox chkDisable; 
    #endregion

    /// <summary>
    /// Initializes a new instance of the GH_UserObjectDeleteConfirmationDialog class.
    /// </summary>
    public GH_UserObjectDeleteConfirmationDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Sets the confirmation message to display on the window.
    /// </summary>
    /// <param name="objectName">Name of the object to delete.</param>
    public void SetMessage(string objectName)
    {
      // The name is inserted verbatim inside quotes; until this runs the label shows the
      // placeholder set in InitializeComponent.
      string message = "Are you sure you want to delete the \"" + objectName + "\" User Object? " + Environment.NewLine +
        "In order to undo this, you'll need to manually retrieve the object from the Recycle Bin.";

      lblMessage.Text = message;
    }
  }
}
