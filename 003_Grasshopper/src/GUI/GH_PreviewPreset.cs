/*
 * Shows a colour swatch as a square material thumbnail that the user can select and drag between
 * swatches. A left click selects the swatch and raises SelectedChanged. A left-button drag packs
 * the colour and the window handle into an XML chunk and sends it as text. A drop that carries
 * such a chunk with a "Colour" item takes that colour. Setting Colour throws away the cached
 * thumbnail, and OnPaintBackground rebuilds it lazily on the next paint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    public class GH_PreviewPreset : UserControl
    {

        #region events
        /// <summary>
        /// Signature of the SelectedChanged handlers. It is raised only from a left mouse-down on a
        /// swatch that was not already selected, never from the Selected setter.
        /// </summary>
        public delegate void SelectedChangedEventHandler(Object sender, EventArgs e);
        public event SelectedChangedEventHandler SelectedChanged;
        #endregion

        #region private
        /// <summary>
        /// Holds the actual colour; the Colour property reads and writes through it and it renders
        /// the thumbnail bitmap.
        /// </summary>
        private GH_MaterialPreview m_color = new GH_MaterialPreview();
        private Boolean m_selected = false;
        /// <summary>
        /// Cached thumbnail. It is null until the first background paint and again after every
        /// Colour change, so it is rebuilt at most once per colour.
        /// </summary>
        private Bitmap m_thumb = null;
        private System.ComponentModel.IContainer components = null;
        #endregion private

        #region constructor
        public GH_PreviewPreset()
        {
            // Handlers are wired before InitializeComponent. InitializeComponent sets AllowDrop to
            // true, and without that the drag events would never fire.
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.GH_MaterialPreviewControl_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.GH_MaterialPreviewControl_DragEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GH_PreviewPreset_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GH_PreviewPreset_MouseDown);
            InitializeComponent();
            // Together with the empty OnPaint these styles make painting double-buffered and done
            // only in OnPaintBackground. ResizeRedraw repaints the frame whenever the size
            // changes.
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            // Going through the property also clears the cache and invalidates, so the first paint
            // shows crimson.
            this.Colour = Color.Crimson;
        }

        #endregion

        private void GH_PreviewPreset_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click on a swatch that is already selected does nothing and raises no event.
                // Deselecting has to come from outside by setting Selected to false.
                if (m_selected) return;

                this.Selected = true;
                if (SelectedChanged != null)
                    SelectedChanged(this, new EventArgs());
            }
        }
        private void GH_PreviewPreset_MouseMove(object sender, MouseEventArgs e)
        {
            // This runs on every move while the left button is held, so a click followed by a
            // small drag starts a drag-and-drop right after MouseDown has selected the swatch.
            if (e.Button == MouseButtons.Left)
            {
                var xml = new GH_IO.Serialization.GH_LooseChunk("DragDropData");
                xml.SetDrawingColor("Colour", this.Colour);
                xml.SetInt64("Handle", this.Handle.ToInt64());
                // The payload is plain XML text, so any target that accepts text can receive it.
                // DoDragDrop only returns once the drag has ended.
                this.DoDragDrop(xml.Serialize_Xml(), DragDropEffects.Copy);
            }
        }
        private void GH_MaterialPreviewControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // When the data is not text, Effect is left as it came, so the drop is not accepted
            // here.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
            {
                try
                {
                    var text = (String)e.Data.GetData(DataFormats.Text);
                    var xml = new GH_IO.Serialization.GH_LooseChunk("DragDropData");
                    // Text that is not a valid chunk throws. The catch below turns that into a
                    // refused drop instead of an error.
                    xml.Deserialize_Xml(text);

                    if (xml.ItemExists("Colour"))
                        e.Effect = DragDropEffects.Copy;
                    else
                        e.Effect = DragDropEffects.None;
                }
                catch (Exception)
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        /// <summary>
        /// Uses the same checks as DragEnter, but fails silently: bad text or a missing "Colour"
        /// item leaves the colour unchanged.
        /// </summary>
        private void GH_MaterialPreviewControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
            {
                try
                {
                    var text = (String)e.Data.GetData(DataFormats.Text);
                    var xml = new GH_IO.Serialization.GH_LooseChunk("DragDropData");
                    xml.Deserialize_Xml(text);

                    if (xml.ItemExists("Colour"))
                        this.Colour = xml.GetDrawingColor("Colour");
                }
                catch (Exception)
                {
                }
            }
        }

        #region properties
        public Color Colour
        {
            get { return m_color.Colour; }
            set
            {
                // Disposes the old bitmap before dropping the reference, so a new colour never
                // reuses the stale thumbnail.
                if (m_thumb != null) { m_thumb.Dispose(); m_thumb = null; }
                m_color.Colour = value;
                this.Invalidate();
            }
        }
        public Boolean Selected
        {
            get { return m_selected; }
            set
            {
                // Writing the same value again costs nothing and does not repaint.
                if (m_selected == value) return;
                m_selected = value;
                this.Invalidate();
            }
        }
        #endregion

        #region drawing
        /// <summary>
        /// Left empty on purpose; all drawing is done in OnPaintBackground.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);

            if (m_thumb == null)
                m_thumb = m_color.Thumbnail(Math.Min(this.Width, this.Height));

            e.Graphics.DrawImage(m_thumb, new RectangleF(0, 0, m_thumb.Width, m_thumb.Height));
            if (m_selected)
            {
                // Selected swatches get a 5 px highlight frame. Because the pen is centred on the
                // rectangle, only part of its width shows inside the bounds.
                Pen pp = new Pen(System.Drawing.SystemColors.Highlight, 5.0f);
                e.Graphics.DrawRectangle(pp, 0, 0, this.Width - 1, this.Height - 1);
                pp.Dispose();
            }
            else
            {
                // Unselected swatches get a 1 px white inner frame inside a 1 px black outer
                // frame.
                e.Graphics.DrawRectangle(Pens.White, 1, 1, Width - 3, Height - 3);
                e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
            }
        }
        #endregion

        #region designer



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs in finally, so the control is always released even if disposing
            // the container throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GH_PreviewPreset
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GH_PreviewPreset";
            this.Size = new System.Drawing.Size(42, 42);
            this.ResumeLayout(false);
        }


        #endregion

        #endregion

    }
}
