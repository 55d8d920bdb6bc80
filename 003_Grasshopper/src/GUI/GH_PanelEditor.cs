/*
 * An Eto dialog that returns true from OK and false from Cancel. It hosts a GH_PanelEditorControl
 * that starts with empty content and default panel properties.
 */
using System;
using Eto.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace Grasshopper.GUI
{
    public class GH_PanelEditor : Dialog<bool>
    {
        public GH_PanelEditor()
        {
            this.Load += GH_NotesEditor_Load;
            InitializeComponent();
        }

        private void GH_NotesEditor_Load(object sender, EventArgs e)
        {
            // Focus is put in the content box on load so that typing can start at once.
            PanelEditor.ContentBox.Select();
            PanelEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        internal Button btnOK;
        internal Button btnCancel;
        internal GH_PanelEditorControl PanelEditor;

        private void InitializeComponent()
        {
            GH_PanelProperties panelProperties1 = new GH_PanelProperties();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.PanelEditor = new GH_PanelEditorControl();

            this.btnOK.Click += (object sender, EventArgs e) => this.Close(true);
            this.btnOK.Text = "OK";
            this.btnCancel.Click += (object sender, EventArgs e) => this.Close(false);
            this.btnCancel.Text = "Cancel";

            this.PanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEditor.Location = new System.Drawing.Point(2, 2);
            this.PanelEditor.Name = "PanelEditor";
            this.PanelEditor.Padding = new System.Windows.Forms.Padding(32);
            this.PanelEditor.PanelContent = string.Empty;
            panelProperties1.Alignment = GH_Panel.Alignment.Default;
            panelProperties1.Colour = System.Drawing.Color.Empty;
            panelProperties1.DrawIndices = true;
            panelProperties1.DrawPaths = true;
            panelProperties1.Font = new System.Drawing.Font("Lucida Console", 8f);
            panelProperties1.Multiline = true;
            panelProperties1.SpecialCodes = false;
            panelProperties1.StreamContents = false;
            panelProperties1.StreamPath = null;
            panelProperties1.Wrap = true;
            this.PanelEditor.PanelProperties = panelProperties1;
            this.PanelEditor.Size = new System.Drawing.Size(349, 284);
            this.PanelEditor.TabIndex = 2;

            this.DefaultButton = this.btnOK;
            this.AbortButton = this.btnCancel;
            this.ClientSize = new Eto.Drawing.Size(353, 316);
            this.MinimumSize = new Eto.Drawing.Size(350, 350);
            this.Padding = new Eto.Drawing.Padding(2);
            this.Title = "Panel Properties";
            this.Resizable = true;
            this.Content = new StackLayout()
            {
                Items =
                {
                    new StackLayoutItem(PanelEditor.ToEto(), true),
                    // All buttons together
                    TableLayout.Horizontal(null, this.btnOK, this.btnCancel).With(r =>
                    {
                        r.Spacing = new Eto.Drawing.Size(2, 2);
                    }),
                },
                Spacing = 2,
                HorizontalContentAlignment = HorizontalAlignment.Stretch
            };
        }
    }
}
