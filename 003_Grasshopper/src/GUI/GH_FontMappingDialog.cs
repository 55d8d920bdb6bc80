using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Asks which installed font family replaces a family that is not installed. OK keeps the choice.
  /// </summary>
  public class GH_FontMappingDialog : Form
  {
    /// <summary>
    /// Rules shown: OriginalFont and Substitution never return null. The list offers only names
    /// from FontFamily.Families.
    /// </summary>
    private readonly Label m_message;
    private readonly ComboBox m_families;
    private string m_original = string.Empty;

    public GH_FontMappingDialog()
    {
      Text = "Missing font";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(400, 120);

      m_message = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(8) };
      // DropDownList stops free typing, so the user can only pick a name from the list.
      m_families = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
      foreach (FontFamily family in FontFamily.Families)
        m_families.Items.Add(family.Name);

      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);

      // Docking runs in reverse of the add order. So m_message, added last, docks first and sits
      // above the combo box.
      Controls.Add(buttons);
      Controls.Add(m_families);
      Controls.Add(m_message);
      AcceptButton = ok;
      CancelButton = cancel;
    }

    /// <summary>Family that is not installed.</summary>
    public string OriginalFont
    {
      get { return m_original; }
      set
      {
        // Null becomes empty, so the getter and the message never hold null.
        m_original = value ?? string.Empty;
        m_message.Text = string.Format("The font \"{0}\" is not installed. Which font should be used instead?", m_original);
      }
    }
    /// <summary>Family chosen to replace it.</summary>
    public string Substitution
    {
      get { return m_families.SelectedItem as string ?? string.Empty; }
      set
      {
        // A name not in the list leaves the current selection as it is. With nothing selected,
        // Substitution stays empty.
        int index = m_families.Items.IndexOf(value);
        if (index >= 0) m_families.SelectedIndex = index;
      }
    }
  }
}
