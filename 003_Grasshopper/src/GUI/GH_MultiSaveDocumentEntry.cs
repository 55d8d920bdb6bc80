/*
 * Shows one document as a row in an Eto panel: a status icon, a thumbnail, the document's path or
 * display name, and a save button. Assigning Document fills the row. The button saves through
 * GH_DocumentIO and raises DocumentSaved once the document is no longer modified. The path is
 * drawn by hand on a WinForms panel, and dragging it with the left or right mouse button scrolls a
 * path that is wider than the panel. The paint, mouse and resize handlers share the m_filepath
 * fields, and LimitOffset keeps the scroll within the text's width.
 */
using System;
using Eto.Forms;
using System.Drawing;
using Eto;
using Eto.Drawing;
using Rhino.UI;

using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.GUI
{
    public class GH_MultiSaveDocumentEntry : Panel
    {
        #region Members

        private GH_Document m_document = null;
        /// <summary>
        /// Measured text width in pixels plus 10 of slack; -1 means not measured yet, and the first
        /// paint fills it in.
        /// </summary>
        private int m_filepathWidth = -1;
        /// <summary>
        /// Pixels the text is shifted left when it is wider than the panel, kept between 0 and that
        /// excess by LimitOffset.
        /// </summary>
        private int m_filepathOffset = 0;
        private bool m_filepathDrag = false;
        /// <summary>
        /// Mouse X at press and the offset at that moment, which FilePath_MouseMove uses to turn
        /// drag distance into a new offset.
        /// </summary>
        private int m_filepathDown = 0;
        private int m_filepathInit = 0;

        internal ImageView lblIcon;
        internal Button btnSave;
        internal Panel Panel1;
        internal ImageView picThumb;
        internal GH_DoubleBufferedPanel FilePath;

        #endregion

        #region Properties
        /// <summary>
        /// Document currently being saved.
        /// </summary>
        public GH_Document Document
        {
            get => m_document;
            set
            {
                // The value must not be null, because it is read straight away. A modified
                // document shows the error icon with an enabled button, and an unmodified one
                // shows the OK icon with a disabled button.
                m_document = value;

                if (m_document.IsModified)
                {
                    lblIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.Error_16x16;
                    this.btnSave.Enabled = true;
                }
                else
                {
                    lblIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.OK_16x16;
                    this.btnSave.Enabled = false;
                }

                if (m_document.IsFilePathDefined) this.FilePath.Text = m_document.FilePath;
                else this.FilePath.Text = m_document.DisplayName;

                if (m_document.Thumbnail == null) picThumb.Visible = false;
                else picThumb.Image = m_document.Thumbnail.ToEto();
            }
        }
        /// <summary>
        /// Whether or not the document is saved.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                // With no document nothing is pending, so the entry counts as saved.
                if (m_document == null) return true;
                else return !m_document.IsModified;
            }
        }
        #endregion

        #region Constructor
        public GH_MultiSaveDocumentEntry() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// FilePath is a WinForms panel wrapped by ToEto and given the stretching slot of the row;
        /// Panel1, one pixel high, is the separator line under the row.
        /// </summary>
        private void InitializeComponent()
        {
            Panel1 = new Panel();
            FilePath = new GH_DoubleBufferedPanel();
            picThumb = new ImageView();
            lblIcon = new ImageView();
            btnSave = new Button();

            FilePath.Dock = System.Windows.Forms.DockStyle.Fill;
            FilePath.Location = new System.Drawing.Point(38, 0);
            FilePath.Name = "FilePath";
            FilePath.Size = new System.Drawing.Size(10, 27);
            FilePath.TabIndex = 2;
            FilePath.Paint += new System.Windows.Forms.PaintEventHandler(FilePath_Paint);
            FilePath.MouseDown += new System.Windows.Forms.MouseEventHandler(FilePath_MouseDown);
            FilePath.MouseMove += new System.Windows.Forms.MouseEventHandler(FilePath_MouseMove);
            FilePath.MouseUp += new System.Windows.Forms.MouseEventHandler(FilePath_MouseUp);
            FilePath.SizeChanged += new EventHandler(FilePath_SizeChanged);

            picThumb.Size = new Eto.Drawing.Size(70, 27);

            lblIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.Error_16x16;

            btnSave.Image = Grasshopper.EtoResources.Res_MainMenu.Save_20x20;
            btnSave.MinimumSize = Eto.Drawing.Size.Empty;
            btnSave.Click += btnSave_Click;

            Panel1.BackgroundColor = Colors.DarkGray;
            Panel1.Height = 1;

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Padding = new Eto.Drawing.Padding(5),
                        Spacing = 4,
                        Items =
                        {
                            lblIcon,
                            picThumb,
                            new StackLayoutItem(FilePath.ToEto(), true),
                            btnSave
                        }
                    },
                    Panel1
                }
            };
        }
        #endregion

        #region Events
        public delegate void DocumentSavedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Triggered when the document is saved. Use this to determine
        /// whether or not to enable/disable the "Save All" button.
        /// </summary>
        public event DocumentSavedEventHandler DocumentSaved;
        #endregion

        #region Handlers

        private void btnSave_Click(object sender, EventArgs e)
        {
	        if (Document.IsModified)
	        {
		        GH_DocumentIO io = new GH_DocumentIO(m_document);
		        io.Save();
	        }

            // IsModified is read again after saving, so a save that leaves the document modified
            // keeps the button enabled and raises no DocumentSaved.
            if (m_document.IsModified)
            {
                this.btnSave.Enabled = true;
                lblIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.Error_16x16;
            }
            else
            {
                this.btnSave.Enabled = false;
                lblIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.OK_16x16;
                if (DocumentSaved != null)
		            this.DocumentSaved(this, new EventArgs());
            }

            // Refreshed because saving may give a document a file path it did not have before.
            if (m_document.IsFilePathDefined) this.FilePath.Text = m_document.FilePath;
            else this.FilePath.Text = m_document.DisplayName;
        }

        private void FilePath_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
          if (Rhino.Runtime.HostUtils.RunningOnWindows)
            e.Graphics.Clear(FilePath.BackColor);

          if (m_filepathWidth < 0)
            m_filepathWidth = GH_FontServer.StringWidth(FilePath.Text, FilePath.Font) + 10;

          var pn_fore = new System.Drawing.SolidBrush(FilePath.ForeColor);
          var rec = FilePath.ClientRectangle;

          // Only text wider than the panel is shifted: the rectangle moves left by the offset and
          // widens so its right edge stays at the panel's right.
          if (m_filepathWidth > FilePath.ClientSize.Width)
          {
            rec.X -= m_filepathOffset;
            rec.Width = FilePath.ClientRectangle.Right - rec.X;
          }

          e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
          e.Graphics.DrawString(FilePath.Text, FilePath.Font, pn_fore, rec, GH_TextRenderingConstants.NearCenter);

          pn_fore.Dispose();
        }
        private void FilePath_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
          {
            m_filepathDrag = true;
            m_filepathDown = e.X;
            m_filepathInit = m_filepathOffset;
          }
        }
        private void FilePath_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          if (m_filepathDrag)
          {
            if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
            {
              // Example: press at X 100 with an offset of 0, then move to X 60; pos is 40 and the
              // offset becomes 40, shifting the text 40 pixels left before clamping.
              int pos = m_filepathDown - e.X;
              m_filepathOffset = pos - m_filepathInit;
              LimitOffset();
              FilePath.Refresh();
            }
          }
        }
        private void FilePath_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          m_filepathDrag = false;
        }
        private void FilePath_SizeChanged(object sender, EventArgs e)
        {
          LimitOffset();
          FilePath.Invalidate();
        }
        private void LimitOffset()
        {
          if (m_filepathOffset <= 0)
          {
            m_filepathOffset = 0;
            return;
          }

          // Example: text 300 wide in a 200 wide panel gives 100 movable, so an offset of 150
          // becomes 100; while the width is still -1, movable is negative and the offset resets to
          // 0.
          int movable = m_filepathWidth - FilePath.ClientSize.Width;

          if (movable <= 0)
          {
            m_filepathOffset = 0;
            return;
          }

          m_filepathOffset = Math.Min(m_filepathOffset, movable);
        }

        #endregion
    }
}
