/*
 * Three settings panels keep application state and the user interface in step.
 * GH_DocumentPreviewColourSettingsFrontEnd is an Eto panel with two material previews bound to the
 * preview colours of whichever document the canvas shows. Edits flow from a right-click colour
 * menu, to the preview control, to the document, and then to a redraw.
 * GH_FontFamilySettingsFrontEnd is a WinForms font picker that must be assigned one font kind
 * before it loads. It then mirrors that family between the picker and GH_FontServer in both
 * directions. GH_GenericCapsulePaletteSettings edits a shared GH_PaletteStyle through three colour
 * swatches and paints a sample capsule using those colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

using Grasshopper.Kernel.Parameters.Hints;

namespace Grasshopper.GUI.SettingsControls
{
    /// <summary>
    /// Custom control that represents a Material Preview colour chooser suitable for a UserDocument
    /// </summary>
    public class GH_DocumentPreviewColourSettingsFrontEnd : Eto.Forms.Panel
    {
        /// <summary>
        /// Constructs a new control that represents a Material Preview colour chooser suitable for a UserDocument
        /// </summary>
        public GH_DocumentPreviewColourSettingsFrontEnd()
        {
            // The UnLoad handler undoes the canvas subscription made on Load, so the canvas stops
            // calling into this panel once it is unloaded.
            UnLoad += GH_DocumentPreviewColourSettingsFrontEnd_HandleDestroyed;
            Load += GH_PreviewColourSettingsFrontEnd_Load;
            InitializeComponent();
        }

        /// <summary>
        /// With no document editor, both previews are hidden and no subscription is made. Otherwise
        /// the panel follows the canvas's document switches and binds the document shown now.
        /// </summary>
        void GH_PreviewColourSettingsFrontEnd_Load(object sender, EventArgs e)
        {
            if (Instances.DocumentEditor == null)
            {
                NormalPreview.Visible = false;
                SelectedPreview.Visible = false;
                return;
            }
            var canvas = Instances.DocumentEditor.Canvas;
            canvas.DocumentChanged += CanvasDocumentChanged;
            SetActiveDocument(canvas.Document);
        }
        /// <summary>
        /// Looks up the canvas through Instances.DocumentEditor again at unload time, and does
        /// nothing if there is no editor by then.
        /// </summary>
        void GH_DocumentPreviewColourSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            if (Instances.DocumentEditor == null)
                return;

            var canvas = Instances.DocumentEditor.Canvas;
            canvas.DocumentChanged -= CanvasDocumentChanged;
        }

        /// <summary>
        /// A document switch on the canvas rebinds both previews to the new document, which may be
        /// null.
        /// </summary>
        void CanvasDocumentChanged(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e)
        {
            SetActiveDocument(e.NewDocument);
        }

        /// <summary>
        /// The document whose preview colours are shown and edited. Null means no document, and
        /// every write-back handler checks it first.
        /// </summary>
        GH_Document m_document;

        /// <summary>
        /// Detaches from the previous document before rebinding, so its settings events no longer
        /// touch this panel. m_document is assigned before the colours are set, so the grey
        /// placeholder colours reach no document through the ColourChanged handlers.
        /// </summary>
        void SetActiveDocument(GH_Document doc)
        {
            if (m_document != null)
                m_document.SettingsChanged -= DocumentSettingsChanged;

            m_document = doc;
            if (m_document == null)
            {

                // With no document, the previews show grey and are disabled.
                // Preview_MaterialImagePostPaint also blurs them while m_document is null.
                NormalPreview.Colour = Color.Gray;
                SelectedPreview.Colour = Color.Gray;
                NormalPreview.Enabled = false;
                SelectedPreview.Enabled = false;

            }
            else
            {
                // Loads the document's current colours before subscribing. Later changes made
                // elsewhere arrive through DocumentSettingsChanged.
                NormalPreview.Colour = m_document.PreviewColour;
                SelectedPreview.Colour = m_document.PreviewColourSelected;
                NormalPreview.Enabled = true;
                SelectedPreview.Enabled = true;
                m_document.SettingsChanged += DocumentSettingsChanged;
            }
        }

        /// <summary>
        /// Refreshes only for the Preview kind of settings change, and reads the colours from
        /// e.Document rather than m_document.
        /// </summary>
        void DocumentSettingsChanged(object sender, GH_DocSettingsEventArgs e)
        {
            if (e.Kind == GH_DocumentSettings.Preview)
            {
                NormalPreview.Colour = e.Document.PreviewColour;
                SelectedPreview.Colour = e.Document.PreviewColourSelected;
            }
        }

        void Preview_MaterialImagePostPaint(System.Drawing.Bitmap image)
        {
            // Disabled colour is blurred so you cant really read the colour
            if (m_document == null)
            {
                // Both previews share this handler, so they are blurred together, decided only by
                // whether a document is bound. The blur radius is 3.
                var bmp = new GH_MemoryBitmap(image);
                bmp.Filter_Blur(3);
                bmp.Release(true);
            }
        }

        /// <summary>
        /// Reacts to the right button only, and only while a document is bound. A new drop-down is
        /// built on each click: a caption item, then a colour picker seeded with the document's
        /// current colour. Picks go to Menu_NormalColourChanged, and the menu opens at the click
        /// point.
        /// </summary>
        void NormalPreview_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (m_document == null)
                    return;
            
                ToolStripDropDown menu = new ToolStripDropDown();
                GH_DocumentObject.Menu_AppendItem(menu,"Unselected Geometry");
                GH_DocumentObject.Menu_AppendColourPicker(menu, m_document.PreviewColour, Menu_NormalColourChanged);
                menu.Show(NormalPreview, e.Location);
            }
        }

        /// <summary>
        /// Same flow as NormalPreview_MouseDown, using the selected-geometry colour and
        /// Menu_SelectedColourChanged.
        /// </summary>
        void SelectedPreview_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                 if (m_document == null)
                    return;
            
                ToolStripDropDown menu = new ToolStripDropDown();
                GH_DocumentObject.Menu_AppendItem(menu,"Selected Geometry");
                GH_DocumentObject.Menu_AppendColourPicker(menu, m_document.PreviewColourSelected, Menu_SelectedColourChanged);
                menu.Show(SelectedPreview, e.Location);
            }
        }

        /// <summary>
        /// Only updates the preview. Setting Colour raises the preview's ColourChanged, which
        /// NormalPreview_ColourChanged turns into the write to the document.
        /// </summary>
        void Menu_NormalColourChanged(GH_ColourPicker sender, System.EventArgs e)
        {
            NormalPreview.Colour = sender.Colour;
        }

		void Menu_SelectedColourChanged(GH_ColourPicker sender, System.EventArgs e)
		{
			SelectedPreview.Colour = sender.Colour;
		}

        /// <summary>
        /// Final step of the edit chain: stores the colour on the document and redraws everything
        /// so viewports show the new preview colour. It returns early while no document is bound.
        /// </summary>
        private void NormalPreview_ColourChanged(object sender, EventArgs e)
        {
            if (m_document == null)
                return;

             m_document.PreviewColour = NormalPreview.Colour;
            Instances.RedrawAll();
        }

        /// <summary>
        /// Counterpart of NormalPreview_ColourChanged for the selected-geometry colour.
        /// </summary>
        private void SelectedPreview_ColourChanged(object sender, EventArgs e)
        {
            if (m_document == null)
                return;
            
            m_document.PreviewColourSelected = SelectedPreview.Colour;
            Instances.RedrawAll();
        }

        #region Component Designer generated code
        internal Eto.Forms.Label LabelSelected;
        internal Eto.Forms.Label LabelNormal;
        internal System.Windows.Forms.ToolTip ToolTip;

		GH_MaterialPreviewControl withEventsField_SelectedPreview;
		/// <summary>
		/// The setter moves all three event handlers from the old control to the new one.
		/// InitializeComponent assigns through this property, which is what attaches the handlers.
		/// </summary>
		internal GH_MaterialPreviewControl SelectedPreview {
			get { return withEventsField_SelectedPreview; }
			set {
				if (withEventsField_SelectedPreview != null) {
					withEventsField_SelectedPreview.MaterialImagePostPaint -= Preview_MaterialImagePostPaint;
					withEventsField_SelectedPreview.MouseDown -= SelectedPreview_MouseDown;
					withEventsField_SelectedPreview.ColourChanged -= SelectedPreview_ColourChanged;
				}
				withEventsField_SelectedPreview = value;
				if (withEventsField_SelectedPreview != null) {
					withEventsField_SelectedPreview.MaterialImagePostPaint += Preview_MaterialImagePostPaint;
					withEventsField_SelectedPreview.MouseDown += SelectedPreview_MouseDown;
					withEventsField_SelectedPreview.ColourChanged += SelectedPreview_ColourChanged;
				}
			}
		}

		GH_MaterialPreviewControl withEventsField_NormalPreview;
		/// <summary>
		/// Same rewiring pattern as SelectedPreview, with the handlers for unselected geometry.
		/// </summary>
		internal GH_MaterialPreviewControl NormalPreview {
			get { return withEventsField_NormalPreview; }
			set {
				if (withEventsField_NormalPreview != null) {
					withEventsField_NormalPreview.MaterialImagePostPaint -= Preview_MaterialImagePostPaint;
					withEventsField_NormalPreview.MouseDown -= NormalPreview_MouseDown;
					withEventsField_NormalPreview.ColourChanged -= NormalPreview_ColourChanged;
				}
				withEventsField_NormalPreview = value;
				if (withEventsField_NormalPreview != null) {
					withEventsField_NormalPreview.MaterialImagePostPaint += Preview_MaterialImagePostPaint;
					withEventsField_NormalPreview.MouseDown += NormalPreview_MouseDown;
					withEventsField_NormalPreview.ColourChanged += NormalPreview_ColourChanged;
				}
			}
		}

        /// <summary>
        /// Builds the labels, the two previews and the tooltip, then a two-row table of captions
        /// over previews. The HotPink and Crimson starting colours are replaced on Load when a
        /// document is bound. Setting them here reaches no document, because m_document is still
        /// null.
        /// </summary>
        private void InitializeComponent()
        {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(GH_DocumentPreviewColourSettingsFrontEnd));
			this.LabelSelected = new Eto.Forms.Label();
            this.SelectedPreview = new Grasshopper.GUI.GH_MaterialPreviewControl();
            this.NormalPreview = new Grasshopper.GUI.GH_MaterialPreviewControl();
			this.LabelNormal = new Eto.Forms.Label();
            this.ToolTip = new System.Windows.Forms.ToolTip();

			LabelSelected.Text = "Selected";
            LabelSelected.TextAlignment = Eto.Forms.TextAlignment.Center;
			this.SelectedPreview.AllowDrop = true;
            this.SelectedPreview.BackColor = System.Drawing.Color.White;
            this.SelectedPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SelectedPreview.BackgroundImage")));
            this.SelectedPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.SelectedPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SelectedPreview.Colour = System.Drawing.Color.HotPink;
            this.SelectedPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SelectedPreview.Location = new System.Drawing.Point(178, 22);
            this.SelectedPreview.Margin = new System.Windows.Forms.Padding(0);
            this.SelectedPreview.Name = "SelectedPreview";
            this.SelectedPreview.Selected = false;
            this.SelectedPreview.SelectOnClick = false;
            this.SelectedPreview.Size = new System.Drawing.Size(100, 100);
            this.SelectedPreview.TabIndex = 1;
            this.ToolTip.SetToolTip(this.SelectedPreview, "Right click to adjust the colour of selected preview geometry of the current docu" +
        "ment");
			this.NormalPreview.AllowDrop = true;
            this.NormalPreview.BackColor = System.Drawing.Color.White;
            this.NormalPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("NormalPreview.BackgroundImage")));
            this.NormalPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.NormalPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NormalPreview.Colour = System.Drawing.Color.Crimson;
            this.NormalPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NormalPreview.Location = new System.Drawing.Point(48, 22);
            this.NormalPreview.Margin = new System.Windows.Forms.Padding(0);
            this.NormalPreview.Name = "NormalPreview";
            this.NormalPreview.Selected = false;
            this.NormalPreview.SelectOnClick = false;
            this.NormalPreview.Size = new System.Drawing.Size(100, 100);
            this.NormalPreview.TabIndex = 0;
            this.ToolTip.SetToolTip(this.NormalPreview, "Right click to adjust the colour of unselected preview geometry of the current do" +
        "cument");
			LabelNormal.Text = "Normal";
            LabelNormal.TextAlignment = Eto.Forms.TextAlignment.Center;
            this.ToolTip.AutoPopDelay = 32000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 100;

			this.Content = new Eto.Forms.StackLayout {
				HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center,
				Spacing = 2,
				Items =
					{
						new Eto.Forms.TableLayout {
							Padding = 5,
							Spacing = new Eto.Drawing.Size(20, 2),
							Rows = {
								new Eto.Forms.TableRow(LabelNormal, LabelSelected),
								new Eto.Forms.TableRow(NormalPreview.ToEto(), SelectedPreview.ToEto())
							}
						}
					}
			};
        }
        #endregion Component Designer generated code
    }

    /// <summary>
    /// User interface control to configure Font Family settings.
    /// </summary>
    public class GH_FontFamilySettingsFrontEnd : UserControl
    {
        /// <summary>
        /// Constructs a new control that represents font family configuration.
        /// </summary>
        public GH_FontFamilySettingsFrontEnd()
        {
            // The handle-destroyed handler drops the font server subscriptions taken on Load.
            HandleDestroyed += GH_FontFamilySettingsFrontEnd_HandleDestroyed;
            Load += GH_FontFamilySettingsFrontEnd_Load;
            InitializeComponent();
        }

        /// <summary>
        /// Adds a Reset button docked inside the picker's label, subscribes to the font server
        /// event matching m_kind, then pulls the current family into the picker. Because the kind
        /// is read here, one of the Represents methods must be called before Load. With
        /// FontKind.None no event is subscribed and the sync does nothing.
        /// </summary>
        void GH_FontFamilySettingsFrontEnd_Load(object sender, EventArgs e)
        {
            Button btnReset = new Button();
            btnReset.Click += ResetClicked;
            btnReset.Text = "Reset";
            btnReset.Width = 60;
            btnReset.Dock = DockStyle.Right;
            FontPicker.FontLabel.Controls.Add(btnReset);
            
            switch (m_kind)
            {
                case FontKind.Standard:
                    GH_FontServer.StandardFamilyChanged += FontFamilyChanged;
                    break;
                case FontKind.Script:
                    GH_FontServer.ScriptFamilyChanged += FontFamilyChanged;
                    break;
                case FontKind.Console:
                    GH_FontServer.ConsoleFamilyChanged += FontFamilyChanged;
                    break;
            }

          
            FontFamilyChanged();
            GH_WindowsControlUtil.FixTextRenderingDefault(Controls);
        }
        /// <summary>
        /// Removes the handler from all three events whatever the kind. Removing a delegate that
        /// was never added leaves a .NET event unchanged.
        /// </summary>
        void GH_FontFamilySettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            GH_FontServer.StandardFamilyChanged -= FontFamilyChanged;
            GH_FontServer.ScriptFamilyChanged -= FontFamilyChanged;
            GH_FontServer.ConsoleFamilyChanged -= FontFamilyChanged;
        }

        /// <summary>
        /// Defines this control as a Family selection interface for Standard fonts.
        /// </summary>
        public void RepresentsStandardFamily()
        {
            // The kind can be set only once. Later calls to any Represents method are ignored.
            if (m_kind != FontKind.None) return;
            m_kind = FontKind.Standard;
        }
        /// <summary>
        /// Defines this control as a Family selection interface for Script fonts.
        /// </summary>
        public void RepresentsScriptFamily()
        {
            if (m_kind != FontKind.None) return;
            m_kind = FontKind.Script;
        }
        /// <summary>
        /// Defines this control as a Family selection interface for Console fonts.
        /// </summary>
        public void RepresentsConsoleFamily()
        {
            if (m_kind != FontKind.None) return;
            m_kind = FontKind.Console;
        }

        /// <summary>
        /// Restores the default family for this kind: the system caption font's family for
        /// Standard, generic sans-serif for Script, generic monospace for Console. Nothing happens
        /// for FontKind.None.
        /// </summary>
        void ResetClicked(object sender, EventArgs e)
        {
            switch (m_kind)
            {
                case FontKind.Standard:
                    GH_FontServer.FamilyStandard = SystemFonts.CaptionFont.FontFamily;
                    break;
                case FontKind.Script:
                    GH_FontServer.FamilyScript = FontFamily.GenericSansSerif;
                    break;
                case FontKind.Console:
                    GH_FontServer.FamilyConsole = FontFamily.GenericMonospace;
                    break;
            }
            // Trick: This will expire the currently selected item in the font list.
            // Since the font is registered again in the GH_FontServer, the list item's
            // text will change, thus confirming that the font has been reset correctly.
            FontPicker.FontScroller.Select();
        }
        /// <summary>
        /// Copies the server's family into the picker at PreviewSize. The guard returns when both
        /// the family name and the point size already match. Example: server Standard is Arial and
        /// the picker shows Arial at 18 points, so it returns; if the picker shows Arial at 12
        /// points, a new 18-point font is assigned.
        /// </summary>
        void FontFamilyChanged()
        {
            switch (m_kind)
            {
                case FontKind.Standard:
                    if (FontPicker.Font.FontFamily.Name == GH_FontServer.FamilyStandard.Name && FontPicker.Font.SizeInPoints==PreviewSize) return;
                    FontPicker.Font = GH_FontServer.NewFont(GH_FontServer.FamilyStandard, PreviewSize);
                    break;
                case FontKind.Script:
                    if (FontPicker.Font.FontFamily.Name == GH_FontServer.FamilyScript.Name && FontPicker.Font.SizeInPoints == PreviewSize) return;
                    FontPicker.Font = GH_FontServer.NewFont(GH_FontServer.FamilyScript, PreviewSize);
                    break;
                case FontKind.Console:
                    if (FontPicker.Font.FontFamily.Name == GH_FontServer.FamilyConsole.Name && FontPicker.Font.SizeInPoints == PreviewSize) return;
                    FontPicker.Font = GH_FontServer.NewFont(GH_FontServer.FamilyConsole, PreviewSize);
                    break;
            }
        }

        /// <summary>
        /// Writes the picker's family to the server only when the names differ, then re-lays out
        /// the canvas. The name check stops a font pushed in by FontFamilyChanged from being
        /// written straight back.
        /// </summary>
        void FontPicker_FontChanged(object sender, EventArgs e)
        {
            switch (m_kind)
            {
                case FontKind.Standard:
                    if (GH_FontServer.FamilyStandard.Name == FontPicker.Font.FontFamily.Name) return;

                    GH_FontServer.FamilyStandard = FontPicker.Font.FontFamily;
                    ExpireUIElements();
                    break;
                case FontKind.Script:
                    if (GH_FontServer.FamilyScript.Name == FontPicker.Font.FontFamily.Name) return;

                    GH_FontServer.FamilyScript = FontPicker.Font.FontFamily;
                    ExpireUIElements();
                    break;
                case FontKind.Console:
                    if (GH_FontServer.FamilyConsole.Name == FontPicker.Font.FontFamily.Name) return;

                    GH_FontServer.FamilyConsole = FontPicker.Font.FontFamily;
                    ExpireUIElements();
                    break;
            }
        }

        /// <summary>
        /// Expires the layout of every attribute in the active canvas's document and invalidates
        /// the canvas, so objects are re-measured with the new font. Nothing happens without an
        /// active canvas showing a document.
        /// </summary>
        void ExpireUIElements()
        {
            if ((Instances.ActiveCanvas != null) && (Instances.ActiveCanvas.IsDocument))
            {
                foreach (IGH_Attributes att in Instances.ActiveCanvas.Document.Attributes)
                    att.ExpireLayout();
                Instances.ActiveCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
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

        #region Custom Properties
        /// <summary>
        /// None means no kind has been chosen yet. Standard, Script and Console map one-to-one onto
        /// GH_FontServer's three families.
        /// </summary>
        private enum FontKind
        {
            None,
            Standard,
            Script,
            Console
        }

        private FontKind m_kind = FontKind.None;
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Point size of the sample font. It is used both to build the font and in
        /// FontFamilyChanged's equality check.
        /// </summary>
        private const float PreviewSize = 18f;

		GH_FontControl withEventsField_FontPicker;
		/// <summary>
		/// The setter moves the FontChanged handler from the old picker to the new one.
		/// InitializeComponent assigns through it.
		/// </summary>
		internal GH_FontControl FontPicker {
			get { return withEventsField_FontPicker; }
			set {
				if (withEventsField_FontPicker != null) {
					withEventsField_FontPicker.FontChanged -= FontPicker_FontChanged;
				}
				withEventsField_FontPicker = value;
				if (withEventsField_FontPicker != null) {
					withEventsField_FontPicker.FontChanged += FontPicker_FontChanged;
				}
			}
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.FontPicker = new GH_FontControl();
            this.SuspendLayout();
            // 
            // FontPicker
            // 
            this.FontPicker.AllowFamilyOverride = true;
            this.FontPicker.AllowSizeOverride = false;
            this.FontPicker.AllowStyleOverride = false;
            this.FontPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FontPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FontPicker.Location = new System.Drawing.Point(0, 0);
            this.FontPicker.Margin = new System.Windows.Forms.Padding(0);
            this.FontPicker.Name = "FontPicker";
            this.FontPicker.Size = new System.Drawing.Size(320, 93);
            this.FontPicker.TabIndex = 0;
            // 
            // GH_FontFamilySettingsFrontEnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.FontPicker);
            this.Name = "GH_FontFamilySettingsFrontEnd";
            this.Size = new System.Drawing.Size(320, 93);
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Control that acts like a 'capsule palette'.
    /// </summary>
    public class GH_GenericCapsulePaletteSettings : UserControl
    {
        /// <summary>
        /// Constructs a new control that acts like a 'capsule palette' mini-painter.
        /// </summary>
        public GH_GenericCapsulePaletteSettings()
        {
            // Paint draws the sample capsule and the swatch captions. Load turns on the
            // repaint-related styles.
            Paint += GH_GenericCapsulePaletteSettings_Paint;
            Load += GH_GenericCapsulePaletteSettings_Load;
            InitializeComponent();
        }
        /// <summary>
        /// Turns on repaint on resize and double-buffered painting, so the centred capsule is
        /// redrawn cleanly when the control is resized.
        /// </summary>
        void GH_GenericCapsulePaletteSettings_Load(object sender, EventArgs e)
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// The sample uses the swatch colours, not m_palette, so it also updates when no palette is
        /// assigned. The capsule shows the control's Text with one input and one output grip at its
        /// vertical middle. Any exception while drawing is caught and ignored, leaving the cleared
        /// background.
        /// </summary>
        private void GH_GenericCapsulePaletteSettings_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            try
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

                Rectangle rCapsule = ClientRectangle;
                // Example at the designer size 293 by 58: Inflate gives X 65, Y 6, width 163,
                // height 46. Width is capped to 120, and X becomes 95, so the capsule spans x 95
                // to 215 with its grips at y 29.
                rCapsule.Inflate(-65, -6);
                rCapsule.Width = Math.Min(rCapsule.Width, 120);
                rCapsule.X += 30;
                var capsule = GH_Capsule.CreateTextCapsule(rCapsule, rCapsule, GH_Palette.Transparent, Text);
                capsule.AddInputGrip(rCapsule.Y + (0.5f * rCapsule.Height));
                capsule.AddOutputGrip(rCapsule.Y + (0.5f * rCapsule.Height));

                var style = new GH_PaletteStyle(swatchFill.Colour, swatchEdge.Colour, swatchText.Colour);
                capsule.Font = GH_FontServer.Large;
                capsule.Render(e.Graphics, style);
                capsule.Dispose();

                // Captions use ForeColor at alpha 100. Each sits 2 pixels right of its swatch, in
                // a 200-pixel-wide box the height of the swatch, vertically centred.
                SolidBrush b = new SolidBrush(Color.FromArgb(100, ForeColor));
                e.Graphics.DrawString("Edge", Font, b, new Rectangle(swatchEdge.Right + 2, swatchEdge.Top, 200, swatchEdge.Height), GH_TextRenderingConstants.NearCenter);
                e.Graphics.DrawString("Fill", Font, b, new Rectangle(swatchFill.Right + 2, swatchFill.Top, 200, swatchFill.Height), GH_TextRenderingConstants.NearCenter);
                e.Graphics.DrawString("Text", Font, b, new Rectangle(swatchText.Right + 2, swatchText.Top, 200, swatchText.Height), GH_TextRenderingConstants.NearCenter);
                b.Dispose();
            }
            catch (Exception)
            {
            }
        }

        #region properties
        /// <summary>
        /// The style being edited is held by reference. Swatch changes write into this same object,
        /// so whoever passed it in sees each change immediately.
        /// </summary>
        private GH_PaletteStyle m_palette;
        /// <summary>
        /// Get or set the current pallette style.
        /// </summary>
        public GH_PaletteStyle Palette
        {
            get { return m_palette; }
            // The value must not be null, because its Edge, Fill and Text are read straight away
            // to seed the swatches before repainting.
            set
            {
                m_palette = value;
                swatchEdge.Colour = m_palette.Edge;
                swatchFill.Colour = m_palette.Fill;
                swatchText.Colour = m_palette.Text;
                Invalidate();
            }
        }
        #endregion

        #region change handlers
        /// <summary>
        /// Writes the edge colour into the shared palette when one is assigned, then repaints both
        /// this sample and the canvas that uses the palette.
        /// </summary>
        private void swatchEdge_ColourChanged(object sender, GH_ColourSwatchEventArgs e)
        {
            if (m_palette != null)
                m_palette.Edge = e.Colour;

            Invalidate();
            Instances.InvalidateCanvas();
        }

        /// <summary>
        /// Same pattern as swatchEdge_ColourChanged, for the fill colour.
        /// </summary>
        private void swatchFill_ColourChanged(object sender, GH_ColourSwatchEventArgs e)
        {
            if (m_palette != null)
                m_palette.Fill = e.Colour;

            Invalidate();
            Instances.InvalidateCanvas();
        }

        /// <summary>
        /// Same pattern as swatchEdge_ColourChanged, for the text colour.
        /// </summary>
        private void swatchText_ColourChanged(object sender, GH_ColourSwatchEventArgs e)
        {
            if (m_palette != null)
                m_palette.Text = e.Colour;

            Invalidate();
            Instances.InvalidateCanvas();
        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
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

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ToolTip ToolTip;

		GH_ColourSwatchControl withEventsField_swatchEdge;
		/// <summary>
		/// The setter moves the ColourChanged handler from the old swatch to the new one. The
		/// swatchFill and swatchText properties below use the same pattern.
		/// </summary>
		internal GH_ColourSwatchControl swatchEdge {
			get { return withEventsField_swatchEdge; }
			set {
				if (withEventsField_swatchEdge != null) {
					withEventsField_swatchEdge.ColourChanged -= swatchEdge_ColourChanged;
				}
				withEventsField_swatchEdge = value;
				if (withEventsField_swatchEdge != null) {
					withEventsField_swatchEdge.ColourChanged += swatchEdge_ColourChanged;
				}
			}
		}

		GH_ColourSwatchControl withEventsField_swatchFill;
		internal GH_ColourSwatchControl swatchFill {
			get { return withEventsField_swatchFill; }
			set {
				if (withEventsField_swatchFill != null) {
					withEventsField_swatchFill.ColourChanged -= swatchFill_ColourChanged;
				}
				withEventsField_swatchFill = value;
				if (withEventsField_swatchFill != null) {
					withEventsField_swatchFill.ColourChanged += swatchFill_ColourChanged;
				}
			}
		}

		GH_ColourSwatchControl withEventsField_swatchText;
		internal GH_ColourSwatchControl swatchText {
			get { return withEventsField_swatchText; }
			set {
				if (withEventsField_swatchText != null) {
					withEventsField_swatchText.ColourChanged -= swatchText_ColourChanged;
				}
				withEventsField_swatchText = value;
				if (withEventsField_swatchText != null) {
					withEventsField_swatchText.ColourChanged += swatchText_ColourChanged;
				}
			}
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.swatchEdge = new GH_ColourSwatchControl();
            this.swatchFill = new GH_ColourSwatchControl();
            this.swatchText = new GH_ColourSwatchControl();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // swatchEdge
            // 
            this.swatchEdge.AllowDrop = true;
            this.swatchEdge.Colour = System.Drawing.Color.Purple;
            this.swatchEdge.Location = new System.Drawing.Point(0, 0);
            this.swatchEdge.Name = "swatchEdge";
            this.swatchEdge.Size = new System.Drawing.Size(20, 20);
            this.swatchEdge.TabIndex = 0;
            this.ToolTip.SetToolTip(this.swatchEdge, "Set the colour used to draw Edges");
            // 
            // swatchFill
            // 
            this.swatchFill.AllowDrop = true;
            this.swatchFill.Colour = System.Drawing.Color.Thistle;
            this.swatchFill.Location = new System.Drawing.Point(0, 19);
            this.swatchFill.Name = "swatchFill";
            this.swatchFill.Size = new System.Drawing.Size(20, 20);
            this.swatchFill.TabIndex = 1;
            this.ToolTip.SetToolTip(this.swatchFill, "Set the colour used to draw fills");
            // 
            // swatchText
            // 
            this.swatchText.AllowDrop = true;
            this.swatchText.Colour = System.Drawing.Color.DarkMagenta;
            this.swatchText.Location = new System.Drawing.Point(0, 38);
            this.swatchText.Name = "swatchText";
            this.swatchText.Size = new System.Drawing.Size(20, 20);
            this.swatchText.TabIndex = 2;
            this.ToolTip.SetToolTip(this.swatchText, "Set the colour used to draw text");
            // 
            // ToolTip
            // 
            this.ToolTip.AutoPopDelay = 32000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 100;
            // 
            // GH_GenericCapsulePaletteSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.swatchText);
            this.Controls.Add(this.swatchFill);
            this.Controls.Add(this.swatchEdge);
            this.Name = "GH_GenericCapsulePaletteSettings";
            this.Size = new System.Drawing.Size(293, 58);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
