/*
 * Modal prompt warning that another copy of Rhino will open to edit a linked block, with a
 * checkbox to stop asking.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino.Commands;
using Rhino.UI;
using Rhino.UI.Forms;

namespace BlockEdit.UI
{
  class PromptShellExecuteForm : CommandDialog
  {
    private PromptShellExecuteForm()
    {
      InitializeComponent();
    }
    
    public static Result ShowForm(Window parent, out bool dontAskAgain)
    {
      using (var dlg = new PromptShellExecuteForm())
      {
        Result rc = dlg.ShowModal(parent ?? RhinoEtoApp.MainWindow);
        dontAskAgain = dlg.DontAskAgain;
        return rc;
      }
    }

    /// <summary>
    /// Set from the checkbox when the dialog closes, with an indeterminate state counted as false;
    /// ShowForm returns it whatever the dialog result was.
    /// </summary>
    public bool DontAskAgain { get; private set; }

    private void InitializeComponent()
    {
      Title = Rhino.UI.LOC.STR("Edit Linked Block", this);

      Resizable = false;

      QuestionImage = BlockEditPlugIn.GetImage("BlockEdit.resources.question.png");
      QuestionImageView = new ImageView { Image = QuestionImage };

      MessageLabel = new Label
      {
        Text = Rhino.UI.LOC.STR("Another copy of Rhino will be opened to edit this linked block.", this),
        VerticalAlignment = VerticalAlignment.Top,
      };
      DontAskCheckBox = new CheckBox { Text = Rhino.UI.LOC.STR("Don't ask this question again, just launch Rhino and edit the block", this) };


      MainLayout = new TableLayout
      {
        Spacing = new Size(5, 5),
        Rows = {
            new TableRow(QuestionImageView, MessageLabel),
            new TableRow(null, DontAskCheckBox)
          }
      };
      ContentPanel = new Panel
      {
        Padding = new Padding(10),
        Content = MainLayout
      };


      Content = ContentPanel;

      Closing += (sender, args) =>
      {
        DontAskAgain = DontAskCheckBox.Checked == true;
      };
    }

    public Panel ContentPanel { get; private set; }

    public TableLayout MainLayout { get; private set; }

    public Image QuestionImage { get; private set; }
    public ImageView QuestionImageView { get; private set; }
    public Label MessageLabel { get; private set; }
    public CheckBox DontAskCheckBox { get; private set; }
  }
}
