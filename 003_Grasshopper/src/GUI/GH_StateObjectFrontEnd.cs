/*
 * A one-row WinForms control that shows a document object's icon, nick name and name beside an
 * include checkbox. SetupObject binds the object, then reads its current canvas selection to
 * pre-check the box and tint the row. The create-state dialog later reads Target and Include from
 * each row to decide which objects go into a state, so SetupObject must run before those are read.
 */
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
    public class GH_StateObjectFrontEnd : UserControl
    {
        IGH_DocumentObject m_obj;

        #region form designer code and properties
        public GH_StateObjectFrontEnd()
        {
            InitializeComponent();
        }
        public void SetupObject(IGH_DocumentObject obj)
        {
            // The field is assigned first because Selected reads this object's attributes.
            m_obj = obj;
            lblIcon.Image = obj.Icon_24x24;
            lblName.Text = obj.NickName;
            lblType.Text = obj.Name;

            // Selected objects start included on a highlighted row and others start excluded on
            // white, so the checkbox first mirrors the canvas selection at setup time.
            if (Selected)
            {
                tblContent.BackColor = System.Drawing.Color.FromArgb(175, 230, 110);
                Include = true;
            }
            else
            {
                tblContent.BackColor = System.Drawing.Color.White;
                Include = false;
            }
        }

        public IGH_DocumentObject Target
        {
            get { return m_obj; }
        }
        public bool Selected
        {
            get
            {
                // Before SetupObject runs there is no object, so the row reports not selected.
                if (m_obj == null) return false;
                return m_obj.Attributes.Selected;
            }
        }
        public bool Include
        {
            // Include is backed by the checkbox, so user clicks and SetupObject change the same
            // value.
            get { return chkInclude.Checked; }
            set { chkInclude.Checked = value; }
        }
        #endregion

        #region windows form designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        private System.ComponentModel.IContainer components;

        internal TableLayoutPanel tblContent;
        internal CheckBox chkInclude;
        internal Label lblIcon;
        internal Label lblName;
        internal Label lblType;
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.tblContent = new System.Windows.Forms.TableLayoutPanel();
            this.lblType = new System.Windows.Forms.Label();
            this.chkInclude = new System.Windows.Forms.CheckBox();
            this.lblIcon = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.tblContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblContent
            // 
            this.tblContent.BackColor = System.Drawing.SystemColors.Window;
            this.tblContent.ColumnCount = 4;
            this.tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblContent.Controls.Add(this.lblType, 3, 0);
            this.tblContent.Controls.Add(this.chkInclude, 1, 0);
            this.tblContent.Controls.Add(this.lblIcon, 0, 0);
            this.tblContent.Controls.Add(this.lblName, 2, 0);
            this.tblContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblContent.Location = new System.Drawing.Point(0, 0);
            this.tblContent.Name = "tblContent";
            this.tblContent.RowCount = 1;
            this.tblContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblContent.Size = new System.Drawing.Size(335, 27);
            this.tblContent.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.lblType.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblType.Location = new System.Drawing.Point(199, 2);
            this.lblType.Margin = new System.Windows.Forms.Padding(2);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(134, 23);
            this.lblType.TabIndex = 3;
            this.lblType.Text = "<type>";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkInclude
            // 
            this.chkInclude.AutoSize = true;
            this.chkInclude.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkInclude.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkInclude.Location = new System.Drawing.Point(35, 3);
            this.chkInclude.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.chkInclude.Name = "chkInclude";
            this.chkInclude.Size = new System.Drawing.Size(22, 21);
            this.chkInclude.TabIndex = 0;
            this.chkInclude.UseVisualStyleBackColor = true;
            // 
            // lblIcon
            // 
            this.lblIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIcon.Location = new System.Drawing.Point(0, 0);
            this.lblIcon.Margin = new System.Windows.Forms.Padding(0);
            this.lblIcon.Name = "lblIcon";
            this.lblIcon.Size = new System.Drawing.Size(30, 27);
            this.lblIcon.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName.Location = new System.Drawing.Point(62, 2);
            this.lblName.Margin = new System.Windows.Forms.Padding(2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(133, 23);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "<name>";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GH_StateObjectFrontEnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.tblContent);
            this.Name = "GH_StateObjectFrontEnd";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.Size = new System.Drawing.Size(335, 28);
            this.tblContent.ResumeLayout(false);
            this.tblContent.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
