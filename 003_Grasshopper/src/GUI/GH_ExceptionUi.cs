/*
 * Collapsible error rows and the dialog that lists them. GH_LoadingExceptionBrowser.LoadErrors
 * keeps a copy of the GH_LoadingException list and builds one GH_LoadingError row plus a thin
 * separator per entry in a scrolling panel. Each row shows a title line and hides its message
 * until the fold icon or title is clicked. The same stored list feeds the plain-text export to a
 * file and to the clipboard, so the text output matches what was loaded.
 */
namespace Grasshopper.GUI
{
    using Grasshopper.Kernel;
    using Grasshopper.Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// A two-row table: a fold icon and a title share the first 20-pixel row, and an italic message
    /// label spans both columns below. The control's own Height is grown or shrunk to show or hide
    /// that message.
    /// </summary>
    public class GH_LoadingError : UserControl
    {
        /// <summary>
        /// Starts true even though the designer size still includes the message row. The height
        /// only shrinks when Folded is assigned, which GH_LoadingExceptionBrowser.AddError does
        /// right after creating the row.
        /// </summary>
        private bool m_folded = true;
        private IContainer components;
        private TableLayoutPanel tblLayout;
        private Label withEventsField_lblFold;
        private Label withEventsField_lblTitle;
        private Label lblMessage;

        public GH_LoadingError()
        {
            // Subscribed before InitializeComponent, so the handler is in place however the child
            // controls are built.
            this.Load += new EventHandler(this.GH_LoadingError_Load);
            this.InitializeComponent();
        }

        [DebuggerStepThrough]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// lblFold and lblTitle are assigned through their properties rather than their fields, and
        /// those setters attach the Click handlers that toggle Folded.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.tblLayout = new TableLayoutPanel();
            this.lblFold = new Label();
            this.lblTitle = new Label();
            this.lblMessage = new Label();
            this.tblLayout.SuspendLayout();
            base.SuspendLayout();
            this.tblLayout.ColumnCount = 2;
            this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tblLayout.Controls.Add(this.lblFold, 0, 0);
            this.tblLayout.Controls.Add(this.lblTitle, 1, 0);
            this.tblLayout.Controls.Add(this.lblMessage, 0, 1);
            this.tblLayout.Dock = DockStyle.Fill;
            this.tblLayout.Location = new Point(0, 0);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 2;
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tblLayout.Size = new Size(0xec, 0x44);
            this.tblLayout.TabIndex = 3;
            this.lblFold.Cursor = Cursors.Hand;
            this.lblFold.Dock = DockStyle.Fill;
            this.lblFold.Image = Res_GUI.Collapsed_11x11;
            this.lblFold.Location = new Point(2, 2);
            this.lblFold.Margin = new Padding(2, 2, 0, 1);
            this.lblFold.Name = "lblFold";
            this.lblFold.Size = new Size(0x12, 0x11);
            this.lblFold.TabIndex = 0;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Cursor = Cursors.Hand;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Location = new Point(20, 1);
            this.lblTitle.Margin = new Padding(0, 1, 1, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0xd7, 0x12);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "<title>";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.tblLayout.SetColumnSpan(this.lblMessage, 2);
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblMessage.Location = new Point(1, 0x15);
            this.lblMessage.Margin = new Padding(1);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(0xea, 0x2e);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "<message>";
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.tblLayout);
            base.Name = "GH_LoadingError";
            base.Padding = new Padding(0, 0, 0, 2);
            base.Size = new Size(0xec, 70);
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            base.ResumeLayout(false);
        }

        private void lblFold_Click(object sender, EventArgs e)
        {
            this.Folded = !this.Folded;
        }

        private void lblTitle_Click(object sender, EventArgs e)
        {
            this.Folded = !this.Folded;
        }

        private void GH_LoadingError_Load(object sender, EventArgs e)
        {
            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
            // The message text colour is derived from its own background scaled by 0.35, so it
            // follows whatever BackColor the host gives the label.
            this.lblMessage.ForeColor = GH_GraphicsUtil.ScaleColour(this.lblMessage.BackColor, 0.35);
        }

        public string ErrorMessage
        {
            get
            {
                return this.lblMessage.Text;
            }
            set
            {
                this.lblMessage.Text = value;
            }
        }

        public string ErrorTitle
        {
            get
            {
                return this.lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }

        /// <summary>
        /// Each assignment changes Height relative to the current height rather than to a fixed
        /// value. Folding subtracts the message label's height. Unfolding adds the wrapped text
        /// height measured at Width - 10, plus 2.
        /// </summary>
        public bool Folded
        {
            get
            {
                return this.m_folded;
            }
            set
            {
                this.m_folded = value;
                if (value)
                {
                    this.Height -= this.lblMessage.Height;
                }
                else
                {
                    // Measuring at 10 pixels narrower than the control leaves room for the label
                    // margins, so long messages wrap to the height actually needed.
                    Size size = GH_FontServer.MeasureString(this.lblMessage.Text, this.lblMessage.Font, base.Width - 10);
                    this.Height += size.Height + 2;
                }
                if (value)
                {
                    this.lblFold.Image = Res_GUI.Collapsed_11x11;
                    this.lblMessage.Visible = false;
                }
                else
                {
                    this.lblFold.Image = Res_GUI.Expanded_11x11;
                    this.lblMessage.Visible = true;
                }
            }
        }


        /// <summary>
        /// The setter moves the Click handler from the old label to the new one. Delegates for the
        /// same instance and method compare equal, so the -= removes the handler that an earlier +=
        /// attached.
        /// </summary>
        private Label lblFold
        {
            get
            {
                return this.withEventsField_lblFold;
            }
            set
            {
                EventHandler handler = new EventHandler(this.lblFold_Click);
                if (this.withEventsField_lblFold != null)
                {
                    this.withEventsField_lblFold.Click -= handler;
                }
                this.withEventsField_lblFold = value;
                if (this.withEventsField_lblFold != null)
                {
                    this.withEventsField_lblFold.Click += handler;
                }
            }
        }

        private Label lblTitle
        {
            get
            {
                return this.withEventsField_lblTitle;
            }
            set
            {
                EventHandler handler = new EventHandler(this.lblTitle_Click);
                if (this.withEventsField_lblTitle != null)
                {
                    this.withEventsField_lblTitle.Click -= handler;
                }
                this.withEventsField_lblTitle = value;
                if (this.withEventsField_lblTitle != null)
                {
                    this.withEventsField_lblTitle.Click += handler;
                }
            }
        }
    }

    /// <summary>
    /// A modal-style list of loading errors with Export, Copy As Text and Close buttons docked
    /// along the bottom.
    /// </summary>
    public class GH_LoadingExceptionBrowser : Form
    {
        /// <summary>
        /// Holds the errors given to LoadErrors, and is the only source ErrorsToText reads.
        /// </summary>
        private List<GH_LoadingException> m_errors = new List<GH_LoadingException>();
        private IContainer components;
        internal Panel pnlButtons;
        private Button withEventsField_ExportText;
        internal Panel Panel1;
        internal Button btnCancel;
        internal Panel pnlExceptions;
        private Button withEventsField_CopyAsText;

        [DebuggerStepThrough]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The Close button carries DialogResult.OK, so clicking it ends a ShowDialog call with OK
        /// without any handler.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.pnlButtons = new Panel();
            this.CopyAsText = new Button();
            this.Panel1 = new Panel();
            this.ExportText = new Button();
            this.btnCancel = new Button();
            this.pnlExceptions = new Panel();
            this.pnlButtons.SuspendLayout();
            base.SuspendLayout();
            this.pnlButtons.Controls.Add(this.CopyAsText);
            this.pnlButtons.Controls.Add(this.Panel1);
            this.pnlButtons.Controls.Add(this.ExportText);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(3, 0x143);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new Padding(0, 4, 0, 0);
            this.pnlButtons.Size = new Size(340, 0x20);
            this.pnlButtons.TabIndex = 0;
            this.CopyAsText.Dock = DockStyle.Left;
            this.CopyAsText.Image = Res_MainMenu.SaveAs_20x20;
            this.CopyAsText.ImageAlign = ContentAlignment.MiddleLeft;
            this.CopyAsText.Location = new Point(0x4f, 4);
            this.CopyAsText.Name = "CopyAsText";
            this.CopyAsText.Size = new Size(100, 0x1c);
            this.CopyAsText.TabIndex = 3;
            this.CopyAsText.Text = "Copy As Text";
            this.CopyAsText.TextAlign = ContentAlignment.MiddleRight;
            this.CopyAsText.UseVisualStyleBackColor = true;
            this.Panel1.Dock = DockStyle.Left;
            this.Panel1.Location = new Point(0x4a, 4);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(5, 0x1c);
            this.Panel1.TabIndex = 2;
            this.ExportText.Dock = DockStyle.Left;
            this.ExportText.Image = Res_MainMenu.Save_20x20;
            this.ExportText.ImageAlign = ContentAlignment.MiddleLeft;
            this.ExportText.Location = new Point(0, 4);
            this.ExportText.Name = "ExportText";
            this.ExportText.Size = new Size(0x4a, 0x1c);
            this.ExportText.TabIndex = 1;
            this.ExportText.Text = "Export…";
            this.ExportText.TextAlign = ContentAlignment.MiddleRight;
            this.ExportText.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = DialogResult.OK;
            this.btnCancel.Dock = DockStyle.Right;
            this.btnCancel.Location = new Point(260, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 0x1c);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.pnlExceptions.AutoScroll = true;
            this.pnlExceptions.BorderStyle = BorderStyle.Fixed3D;
            this.pnlExceptions.Dock = DockStyle.Fill;
            this.pnlExceptions.Location = new Point(3, 3);
            this.pnlExceptions.Name = "pnlExceptions";
            this.pnlExceptions.Size = new Size(340, 320);
            this.pnlExceptions.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x156, 0x166);
            base.Controls.Add(this.pnlExceptions);
            base.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "GH_LoadingExceptionBrowser";
            base.Padding = new Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Grasshopper Loading Errors";
            this.pnlButtons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public GH_LoadingExceptionBrowser()
        {
            this.Load += new EventHandler(this.GH_LoadingExceptionBrowser_Load);
            this.InitializeComponent();
        }

        private void AddError(GH_LoadingException err)
        {
            GH_LoadingError error = new GH_LoadingError();
            error.ErrorTitle = err.Name;
            // The type is wrapped in braces below the message; for a Type of "X" the second line
            // reads "{X}".
            error.ErrorMessage = err.Message + Environment.NewLine + string.Format("{{{0}}}", err.Type);
            error.Dock = DockStyle.Top;
            this.pnlExceptions.Controls.Add(error);
            // Top-docked controls are laid out from the back of the z-order forward. Moving each
            // new control to index 0 therefore places it below the ones added earlier, so rows
            // appear in list order, top to bottom.
            this.pnlExceptions.Controls.SetChildIndex(error, 0);
            // Collapses the freshly added row, shrinking it by the message label's height so only
            // the title line shows.
            error.Folded = true;
        }

        private void AddSeparator()
        {
            // A 4-pixel divider, moved to index 0 like the rows so it lands directly under the row
            // added just before it.
            GH_HorizontalSeparator control = new GH_HorizontalSeparator();
            control.Height = 4;
            control.Dock = DockStyle.Top;
            this.pnlExceptions.Controls.Add(control);
            this.pnlExceptions.Controls.SetChildIndex(control, 0);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Grasshopper Loading Exceptions Export";
            dialog.Filter = "Text files (*.txt)|*.txt";
            dialog.FileName = "GH_Load_Ex.txt";
            // An exception thrown while showing the dialog or writing the file is caught and
            // dropped, so the browser stays open with no message.
            try
            {
                if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    File.WriteAllText(dialog.FileName, this.ErrorsToText());
                }
            }
            catch (Exception)
            {
            }
        }

        private void CopyAsText_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the Eto clipboard. As with export, any exception here is caught and
                // discarded.
                new Eto.Forms.Clipboard().Text = this.ErrorsToText();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each error becomes a block: the name, an opening brace, the message and the type each
        /// indented two spaces, a closing brace, then a blank line. Two errors give twelve lines.
        /// </summary>
        private string ErrorsToText()
        {
            StringBuilder builder = new StringBuilder();
            foreach (GH_LoadingException exception in this.m_errors)
            {
                builder.AppendLine(exception.Name);
                builder.AppendLine("{");
                builder.AppendLine("  " + exception.Message);
                builder.AppendLine("  " + exception.Type);
                builder.AppendLine("}");
                builder.AppendLine();
            }
            return builder.ToString();
        }

        private void GH_LoadingExceptionBrowser_Load(object sender, EventArgs e)
        {
            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
        }

        /// <summary>
        /// m_errors is cleared and refilled, so the text output reflects only this call. Rows and
        /// separators are appended to pnlExceptions, one pair per error.
        /// </summary>
        public void LoadErrors(List<GH_LoadingException> errors)
        {
            this.m_errors.Clear();
            this.m_errors.AddRange(errors);
            foreach (GH_LoadingException exception in errors)
            {
                this.AddError(exception);
                this.AddSeparator();
            }
        }

        internal Button ExportText
        {
            get
            {
                return this.withEventsField_ExportText;
            }
            set
            {
                // Same handler swap as the label properties. Assigning the button in
                // InitializeComponent is what connects it to btnSave_Click.
                EventHandler handler = new EventHandler(this.btnSave_Click);
                if (this.withEventsField_ExportText != null)
                {
                    this.withEventsField_ExportText.Click -= handler;
                }
                this.withEventsField_ExportText = value;
                if (this.withEventsField_ExportText != null)
                {
                    this.withEventsField_ExportText.Click += handler;
                }
            }
        }

        internal Button CopyAsText
        {
            get
            {
                return this.withEventsField_CopyAsText;
            }
            set
            {
                EventHandler handler = new EventHandler(this.CopyAsText_Click);
                if (this.withEventsField_CopyAsText != null)
                {
                    this.withEventsField_CopyAsText.Click -= handler;
                }
                this.withEventsField_CopyAsText = value;
                if (this.withEventsField_CopyAsText != null)
                {
                    this.withEventsField_CopyAsText.Click += handler;
                }
            }
        }
    }
}
