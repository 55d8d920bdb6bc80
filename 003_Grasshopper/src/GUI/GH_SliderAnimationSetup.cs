using System;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.Kernel.Special;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Edits the settings of a slider animation: target folder, file name template, frame count,
  /// frame size and the optional tag drawn on each frame. OK writes them back to the animator and
  /// returns true, but only when the file name template is valid.
  /// </summary>
  public class GH_SliderAnimationSetup : Dialog<bool>
  {
    private GH_SliderAnimator m_animator;
    private readonly TextBox m_folder = new TextBox();
    private readonly TextBox m_fileTemplate = new TextBox();
    private readonly NumericStepper m_frames = new NumericStepper { MinValue = 1, MaxValue = 100000, DecimalPlaces = 0 };
    private readonly NumericStepper m_width = new NumericStepper { MinValue = 1, MaxValue = 10000, DecimalPlaces = 0 };
    private readonly NumericStepper m_height = new NumericStepper { MinValue = 1, MaxValue = 10000, DecimalPlaces = 0 };
    private readonly CheckBox m_drawTag = new CheckBox { Text = "Draw a tag on every frame" };
    private readonly TextBox m_tagTemplate = new TextBox();
    private readonly Label m_message = new Label();

    public GH_SliderAnimationSetup()
    {
      Title = "Animation Setup";
      Resizable = false;

      var browse = new Button { Text = "..." };
      browse.Click += BrowseClick;
      var ok = new Button { Text = "OK" };
      var cancel = new Button { Text = "Cancel" };
      ok.Click += OkClick;
      cancel.Click += (sender, e) => Close(false);
      DefaultButton = ok;
      AbortButton = cancel;

      Content = new TableLayout
      {
        Padding = 10,
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow("Folder", new TableLayout(new TableRow(new TableCell(m_folder, true), browse))),
          new TableRow("File name", m_fileTemplate),
          new TableRow("Frames", m_frames),
          new TableRow("Width", m_width),
          new TableRow("Height", m_height),
          new TableRow(null, m_drawTag),
          new TableRow("Tag", m_tagTemplate),
          new TableRow(null, m_message),
          new TableRow(null, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 5, Items = { ok, cancel } })
        }
      };
    }

    /// <summary>
    /// Shows the settings of this animator; OK writes the edits back into it.
    /// </summary>
    public void RegisterAnimator(GH_SliderAnimator animator)
    {
      m_animator = animator;
      // A null animator leaves the fields as they were, and OK then closes with false.
      if (animator == null) return;
      m_folder.Text = animator.Folder ?? string.Empty;
      m_fileTemplate.Text = animator.FileTemplate ?? string.Empty;
      m_frames.Value = animator.FrameCount;
      m_width.Value = animator.Width;
      m_height.Value = animator.Height;
      m_drawTag.Checked = animator.DrawTag;
      m_tagTemplate.Text = animator.TagTemplate ?? string.Empty;
    }

    private void BrowseClick(object sender, EventArgs e)
    {
      // Browsing starts from whatever folder text is typed in.
      var dialog = new SelectFolderDialog { Directory = m_folder.Text };
      if (dialog.ShowDialog(this) == DialogResult.Ok)
        m_folder.Text = dialog.Directory;
    }

    private void OkClick(object sender, EventArgs e)
    {
      // Without an animator there is nothing to write to, so OK behaves like Cancel.
      if (m_animator == null)
      {
        Close(false);
        return;
      }

      // IsValidFileTemplate checks the animator's own template, so the new text is set first. On
      // failure the old template is restored and the dialog stays open with the reason shown. The
      // other settings are written only after the check passes.
      string template = m_animator.FileTemplate;
      m_animator.FileTemplate = m_fileTemplate.Text;
      string reason = null;
      if (!m_animator.IsValidFileTemplate(ref reason))
      {
        m_animator.FileTemplate = template;
        m_message.Text = reason;
        return;
      }
      m_animator.Folder = m_folder.Text;
      // The steppers allow no decimals and are bounded, so these casts give 1 to 100000 frames and
      // 1 to 10000 pixels.
      m_animator.FrameCount = (int)m_frames.Value;
      m_animator.Width = (int)m_width.Value;
      m_animator.Height = (int)m_height.Value;
      // Checked is a nullable bool. Only true turns the tag on; null counts as false.
      m_animator.DrawTag = m_drawTag.Checked == true;
      m_animator.TagTemplate = m_tagTemplate.Text;
      Close(true);
    }
  }
}
