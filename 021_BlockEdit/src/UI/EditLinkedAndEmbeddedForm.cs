/*
 * Modal dialog that lets the user choose between editing a block definition's linked source file
 * in another copy of Rhino and editing the embedded definition, which unlinks it. The constructor
 * works out the message, the file label and whether the linked option is enabled.
 * InitializeComponent then builds the controls from those fields, and ShowForm reports the choice.
 */
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.UI;
using Rhino.UI.Forms;
using System;

namespace BlockEdit.UI
{
  class EditLinkedAndEmbeddedForm : CommandDialog
  {
    readonly string m_linked_text;
    readonly string m_found_source_archive;
    readonly string m_label_file_name;
    readonly bool m_enable_linked;

    private EditLinkedAndEmbeddedForm(RhinoDoc doc, InstanceDefinition definition)
    {
      // A null definition is treated like one with no source archive, which leaves the linked
      // option disabled and the embedded option checked.
      var source_archive = (definition == null) ? string.Empty : definition.SourceArchive.Trim();

      EditLinkedFile = !string.IsNullOrEmpty(source_archive);

      // Should we allow editing the linked file.
      if (EditLinkedFile)
      {
        m_enable_linked = true;

        // Test that the file is valid in the current search path.
        m_found_source_archive = doc.FindFile(source_archive);
        if (!string.IsNullOrEmpty(m_found_source_archive))
        {
          m_linked_text = Rhino.UI.LOC.STR("Edit linked file:");
        }
        else // let the user know they will need to browse to find the file.
        {
          m_linked_text = Rhino.UI.LOC.STR("The linked file cannot be found.  You will be prompted to browse for a file.");
        }
      }
      // Disable linked and set the message do to the fact we do not have a source archive.
      else
      {
        // Source archive name is empty
        m_linked_text = Rhino.UI.LOC.STR("Source file name is empty", this);
        m_enable_linked = false;
      }
      // Shows the path resolved by FindFile when one was found, otherwise the trimmed name as
      // stored in the definition.
      m_label_file_name = string.IsNullOrEmpty(m_found_source_archive) ? source_archive : m_found_source_archive;
      InitializeComponent();
    }

    public static Result ShowForm(Window parent, RhinoDoc doc, InstanceDefinition definition, out bool editLinkedFile)
    {
      using (var dlg = new EditLinkedAndEmbeddedForm(doc, definition))
      {
        Result rc = dlg.ShowModal(parent ?? RhinoEtoApp.MainWindow);
        // A cancelled dialog reports false even if the linked radio button was checked.
        editLinkedFile = (Result.Success == rc) && dlg.EditLinkedFile;
        return rc;
      }
    }


    public bool EditLinkedFile
    {
      get;
      private set;
    }

    /// <summary>
    /// Must run after the constructor has set the text and enable fields. The embedded radio button
    /// takes the linked one as its controller, so the two act as one group. The Closing handler
    /// copies the linked button's state into EditLinkedFile, which ShowForm reads.
    /// </summary>
    void InitializeComponent()
    {
      Title = Rhino.UI.LOC.STR("Edit Linked and Embedded Block", this);

      MinimumSize = new Size(380, 180);

      RadioButtonLinked = new RadioButton
      {
        Text = Rhino.UI.LOC.STR("Launch another copy of Rhino to edit the linked file."),
        Checked = EditLinkedFile,
        Enabled = m_enable_linked
      };
      LableLinked = new Label { Text = m_linked_text ?? string.Empty };
      LableFileName = new Label { Text = m_label_file_name ?? string.Empty };

      RadioButtonEmbedded = new RadioButton(RadioButtonLinked)
      {
        Text = Rhino.UI.LOC.STR("Edit the embedded block definition."),
        Checked = !EditLinkedFile
      };
      LableUnlink = new Label { Text = Rhino.UI.LOC.STR("This will permanently unlink the block definition from the linked file.") };

      LinkedLabelsLayout = new TableLayout
      {
        Padding = new Padding(25, 0, 0, 0),
        Rows = { new TableRow(LableLinked), new TableRow(LableFileName), }
      };
      EmbeddedLabelsLayout = new TableLayout
      {
        Padding = new Padding(25, 0, 0, 0),
        Rows = { new TableRow(LableUnlink), }
      };
      MainLayout = new TableLayout
      {
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(RadioButtonLinked),
          new TableRow(LinkedLabelsLayout),
          new TableRow(RadioButtonEmbedded),
          new TableRow(EmbeddedLabelsLayout),
        }
      };
      ContentPanel = new Panel
      {
        Content = MainLayout
      };

      Content = ContentPanel;

      Closing += (sender, args) =>
      {
        EditLinkedFile = RadioButtonLinked.Checked;
      };
    }

    public Panel ContentPanel { get; private set; }

    public TableLayout LinkedLabelsLayout { get; private set; }
    public TableLayout EmbeddedLabelsLayout { get; private set; }
    public TableLayout MainLayout { get; private set; }

    public RadioButton RadioButtonLinked { get; private set; }
    public Label LableLinked { get; private set; }
    public Label LableFileName { get; private set; }


    public RadioButton RadioButtonEmbedded { get; private set; }
    public Label LableUnlink { get; private set; }
  }
}
