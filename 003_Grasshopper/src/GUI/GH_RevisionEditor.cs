/*
 * An Eto dialog for editing revision text. OK or Enter closes it with true, and Cancel or Escape
 * closes it with false. The text area's content is selected each time the dialog is shown.
 */
using Eto.Drawing;
using Eto.Forms;
using System;

namespace Grasshopper.GUI
{
    public class GH_RevisionEditor : Dialog<Boolean>
    {
        internal Button btnOK;
        internal Button btnCancel;
        internal Label lblDate;
        internal TextArea txtRevision;

        public GH_RevisionEditor()
        {
            InitializeComponent();
            Shown += (sender, e) => { txtRevision.SelectAll(); };
        }

        private void InitializeComponent()
        {
            this.btnOK = new Eto.Forms.Button();
            this.btnCancel = new Eto.Forms.Button();
            this.lblDate = new Eto.Forms.Label();
            this.txtRevision = new Eto.Forms.TextArea();

            this.btnOK.Click += delegate { Close(true); };
            this.btnOK.Text = "OK";
            this.btnCancel.Click += delegate { Close(false); };
            this.btnCancel.Text = "Cancel";

            this.lblDate.Text = "Revision Date: {0}";
            this.txtRevision.Size = new Size(338, 122);

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 5,
                Padding = 5,
                Items = 
                {
                    this.lblDate,
                    this.txtRevision,
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 2,
                        Items =
                        {
                            null,
                            this.btnOK,
                            this.btnCancel
                        }
                    }
                }
            };
            this.Title = "Revision Editor";
            this.DefaultButton = btnOK;
            this.AbortButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close(true);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close(false);
        }
    }
}
