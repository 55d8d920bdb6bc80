/*
 * Shows a topmost dialog that lists unsaved Grasshopper documents, one entry control per document
 * added through AddDocument. Each entry raises DocumentSaved when its document is saved. The
 * dialog then checks every entry and closes itself once all of them report saved.
 */
using System;
using System.Linq;
using System.Drawing;
using Eto.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.GUI.Base;
using Rhino;
using Rhino.UI;

namespace Grasshopper.GUI
{
  public class GH_MultiDocSave : Dialog
  {
    private StackLayout docPanel;
    internal Button CloseButton;

    public GH_MultiDocSave()
    {
      // This must run before the layout is built, because the layout places CloseButton, which is
      // null until InitializeComponent creates it.
      InitializeComponent();

      docPanel = new StackLayout()
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch
      };

      var layout = new StackLayout
      {
        Spacing = 5,
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Items =
        {
          new Label { Text = "You have unsaved documents. This is your last chance to save changes.", Width = 200},
          new StackLayoutItem(new Scrollable {Content = docPanel, Size = new Eto.Drawing.Size(410,178)},true),
          new StackLayoutItem(CloseButton, HorizontalAlignment.Right)
        }
      };

      Content = layout;
    }

    public void AddDocument(GH_Document doc)
    {
      var entry = new GH_MultiSaveDocumentEntry();
      entry.Document = doc;
      entry.DocumentSaved += DocumentSaved;
      docPanel.Items.Add(entry);
    }

    private void DocumentSaved(object sender, EventArgs e)
    {
      // Returns at the first entry still unsaved and skips controls that are not entries, so the
      // close click happens only after every entry reports IsSaved.
      foreach (var item in docPanel.Items.Select(r => r.Control))
      {
        if (item is GH_MultiSaveDocumentEntry)
        {
          if (!((GH_MultiSaveDocumentEntry)item).IsSaved)
            return;
        }
        else continue;
      }
      CloseButton.PerformClick();
    }

    private void InitializeComponent()
    {
      this.CloseButton = new Button();
      this.CloseButton.Text = "Close";
      this.CloseButton.Click += (sender, e) => this.Close();
      this.Padding = new Eto.Drawing.Padding(3);
      this.Title = "Grasshopper multi-save";
      this.Topmost = true;
    }
  }
}
