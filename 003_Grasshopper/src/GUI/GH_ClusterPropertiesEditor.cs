using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Edits the name, nickname, description, icon and author details of a cluster. OK keeps the
  /// edits.
  /// </summary>
  public class GH_ClusterPropertiesEditor : Form
  {
    internal TextBox txtName;
    internal TextBox txtNickName;
    internal TextBox txtDescription;
    internal GH_IconPicker iconPicker;
    internal TextBox txtAuthor;
    internal TextBox txtCompany;
    internal TextBox txtAddress;
    internal TextBox txtCopyright;

    public GH_ClusterPropertiesEditor()
    {
      Text = "Cluster Properties";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(420, 420);

      // Cells fill left to right, so each label must be added right before its editor; the label
      // column is fixed at 90 px.
      var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
      table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
      table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

      txtName = AddRow(table, "Name");
      txtNickName = AddRow(table, "Nickname");
      txtDescription = AddRow(table, "Description");
      txtDescription.Multiline = true;
      txtDescription.Height = 60;

      iconPicker = new GH_IconPicker();
      // Built by hand in the same label-then-control order that AddRow uses.
      table.Controls.Add(new Label { Text = "Icon", AutoSize = true });
      table.Controls.Add(iconPicker);

      txtAuthor = AddRow(table, "Author");
      txtCompany = AddRow(table, "Company");
      txtAddress = AddRow(table, "Contact");
      txtCopyright = AddRow(table, "Copyright");

      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
      // The flow runs right to left, so Cancel ends up rightmost with OK to its left.
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);

      Controls.Add(table);
      // Added after the table, so the button strip docks to the bottom first and the table fills
      // what is left.
      Controls.Add(buttons);
      // Enter triggers OK and Escape Cancel, and each closes a modal dialog with its DialogResult.
      AcceptButton = ok;
      CancelButton = cancel;
    }

    private static TextBox AddRow(TableLayoutPanel table, string label)
    {
      var box = new TextBox { Dock = DockStyle.Fill };
      table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
      table.Controls.Add(box);
      return box;
    }
  }
}
