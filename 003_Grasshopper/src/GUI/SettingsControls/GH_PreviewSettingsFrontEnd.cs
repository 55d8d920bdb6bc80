/*
 * Keeps a settings panel in step with two pieces of state: the global gumball preview flag in
 * CentralSettings and the preview mesh type of whichever document the active canvas shows. On Load
 * the controls are filled from that state first, then the panel subscribes to change events from
 * the settings, the canvas and the current document, and only then is m_active set so that user
 * clicks start writing back. When the canvas switches documents, the settings subscription moves
 * from the old document to the new one and the radios are enabled or disabled. The property
 * setters at the end attach each control's CheckedChanged handler as soon as InitializeComponent
 * assigns the control, and UnLoad removes the outside subscriptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_PreviewSettingsFrontEnd : Eto.Forms.StackLayout
    {
        /// <summary>
        /// False until Load has filled the controls, and false again after UnLoad, so the Checked
        /// assignments made while syncing do not write back into the settings or the document.
        /// </summary>
        bool m_active;
        public GH_PreviewSettingsFrontEnd()
        {
            UnLoad += GH_PreviewSettingsFrontEnd_HandleDestroyed;
            Load += GH_PreviewSettingsFrontEnd_Load;
            // The handlers are already attached here through the property setters, but m_active is
            // still false, so building the controls changes no settings.
            InitializeComponent();
        }

        /// <summary>
        /// Filling the controls comes before subscribing and before m_active is set, so the initial
        /// sync is never treated as a user choice.
        /// </summary>
        void GH_PreviewSettingsFrontEnd_Load(object sender, EventArgs e)
        {
            PreviewGumballsChanged();
            DocumentSettingsChanged(null, null);
            CentralSettings.PreviewGumballsChanged += PreviewGumballsChanged;
            Instances.ActiveCanvas.DocumentChanged += CanvasDocumentChanged;
            if (Instances.ActiveCanvas.IsDocument)
            {
                // Only the document shown at Load time is subscribed here; later documents are
                // picked up by CanvasDocumentChanged.
                Instances.ActiveCanvas.Document.SettingsChanged += DocumentSettingsChanged;
            }
            m_active = true;
        }
        /// <summary>
        /// Mirrors Load: m_active is cleared first so no handler writes while the panel is being
        /// torn down, and the settings subscription is removed from whatever document is current at
        /// that moment.
        /// </summary>
        void GH_PreviewSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            m_active = false;
            CentralSettings.PreviewGumballsChanged -= PreviewGumballsChanged;
            Instances.ActiveCanvas.DocumentChanged -= CanvasDocumentChanged;
            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.SettingsChanged -= DocumentSettingsChanged;
            }
        }

        void PreviewGumballsChanged()
        {
            GumballCheck.Checked = CentralSettings.PreviewGumballs;
        }

        /// <summary>
        /// Moves the SettingsChanged subscription from the old document to the new one, so at most
        /// the shown document notifies this panel.
        /// </summary>
        void CanvasDocumentChanged(object sender, GH_CanvasDocumentChangedEventArgs e)
        {
            if (e.OldDocument != null)
            {
                e.OldDocument.SettingsChanged -= DocumentSettingsChanged;
            }
            if (e.NewDocument != null)
            {
                e.NewDocument.SettingsChanged += DocumentSettingsChanged;
            }

            // With no document there is no mesh type to edit, so all five radios are disabled;
            // they are enabled again once a document appears.
            NoMeshRadio.Enabled = Instances.ActiveCanvas.IsDocument;
            CoarseMeshRadio.Enabled = Instances.ActiveCanvas.IsDocument;
            SmoothMeshRadio.Enabled = Instances.ActiveCanvas.IsDocument;
            RhinoMeshRadio.Enabled = Instances.ActiveCanvas.IsDocument;
            CustomMeshRadio.Enabled = Instances.ActiveCanvas.IsDocument;

            // Refreshes the radios from the new document; with no document this returns at once
            // and the radios keep their last state.
            DocumentSettingsChanged(null, null);
        }
        /// <summary>
        /// Ignores its arguments and reads the mesh type from the active document, which is why
        /// Load and CanvasDocumentChanged can call it with nulls.
        /// </summary>
        void DocumentSettingsChanged(object sender, GH_DocSettingsEventArgs e)
        {
            if (!Instances.ActiveCanvas.IsDocument)
            {
                return;
            }

            // All five radios share one group, so checking one unchecks the rest; a mesh type
            // outside these five cases leaves the current selection unchanged.
            switch (Instances.ActiveCanvas.Document.PreviewMeshType)
            {
                case GH_PreviewMesh.None:
                    NoMeshRadio.Checked = true;
                    break;
                case GH_PreviewMesh.LowQuality:
                    CoarseMeshRadio.Checked = true;
                    break;
                case GH_PreviewMesh.HighQuality:
                    SmoothMeshRadio.Checked = true;
                    break;
                case GH_PreviewMesh.Document:
                    RhinoMeshRadio.Checked = true;
                    break;
                case GH_PreviewMesh.Custom:
                    CustomMeshRadio.Checked = true;
                    break;
            }
        }

        void GumballCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            // Checked is a nullable bool, so comparing with true turns an indeterminate state into
            // false.
            CentralSettings.PreviewGumballs = GumballCheck.Checked == true;
            Instances.RedrawAll();
        }

        void NoMeshRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            // A radio group raises CheckedChanged on the button that loses the check as well as on
            // the one that gains it; only the newly checked button goes on, so the document is
            // written once per change.
            if (!NoMeshRadio.Checked)
            {
                return;
            }

            // FixCanvasToolbarState runs after the document value changes so the canvas toolbar
            // shows the new mesh type before everything is redrawn.
            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.PreviewMeshType = GH_PreviewMesh.None;
                Instances.DocumentEditor.FixCanvasToolbarState();
                Instances.RedrawAll();
            }
        }
        /// <summary>
        /// Same pattern as NoMeshRadio_CheckedChanged, writing LowQuality.
        /// </summary>
        void CoarseMeshRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            if (!CoarseMeshRadio.Checked)
            {
                return;
            }

            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.PreviewMeshType = GH_PreviewMesh.LowQuality;
                Instances.DocumentEditor.FixCanvasToolbarState();
                Instances.RedrawAll();
            }
        }
        /// <summary>
        /// Same pattern as NoMeshRadio_CheckedChanged, writing HighQuality.
        /// </summary>
        void SmoothMeshRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            if (!SmoothMeshRadio.Checked)
            {
                return;
            }

            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.PreviewMeshType = GH_PreviewMesh.HighQuality;
                Instances.DocumentEditor.FixCanvasToolbarState();
                Instances.RedrawAll();
            }
        }
        /// <summary>
        /// Same pattern as NoMeshRadio_CheckedChanged, writing Document.
        /// </summary>
        void RhinoMeshRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            if (!RhinoMeshRadio.Checked)
            {
                return;
            }

            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.PreviewMeshType = GH_PreviewMesh.Document;
                Instances.DocumentEditor.FixCanvasToolbarState();
                Instances.RedrawAll();
            }
        }
        /// <summary>
        /// Same pattern as NoMeshRadio_CheckedChanged, writing Custom.
        /// </summary>
        void CustomMeshRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_active)
            {
                return;
            }

            if (!CustomMeshRadio.Checked)
            {
                return;
            }

            if (Instances.ActiveCanvas.IsDocument)
            {
                Instances.ActiveCanvas.Document.PreviewMeshType = GH_PreviewMesh.Custom;
                Instances.DocumentEditor.FixCanvasToolbarState();
                Instances.RedrawAll();
            }
        }

        /// <summary>
        /// CustomMeshRadio is created first because each other radio is built with it as its group
        /// controller. The layout is a gumball row, a separator converted with ToEto, then five
        /// icon-and-radio rows.
        /// </summary>
        void InitializeComponent()
        {
            CustomMeshRadio = new Eto.Forms.RadioButton() { Text = "Custom preview meshes" };
            CustomMeshRadio.ToolTip = "Use custom meshing settings for all preview geometry";
            Panel4 = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_PreviewMeshCustom_24x24 };
            RhinoMeshRadio = new Eto.Forms.RadioButton(CustomMeshRadio) { Text = "Rhino preview meshes" };
            RhinoMeshRadio.ToolTip = "Use Rhino meshing settings for all preview geometry";
            Panel3 = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_PreviewMeshDocument_24x24 };
            SmoothMeshRadio = new Eto.Forms.RadioButton(CustomMeshRadio) { Text = "Smooth preview meshes" };
            SmoothMeshRadio.ToolTip = "Use high quality meshing for all preview geometry";
            Panel2 = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_PreviewMeshSmooth_24x24 };
            CoarseMeshRadio = new Eto.Forms.RadioButton(CustomMeshRadio) { Text = "Coarse preview meshes" };
            CoarseMeshRadio.ToolTip = "Use low quality meshing for all preview geometry";
            Panel1 = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_PreviewMeshCoarse_24x24 };
            PanelNoMeshIcon = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_PreviewMeshNone_24x24 };
            GumballIconPanel = new Eto.Forms.ImageView() { Image = Grasshopper.EtoResources.Res_CanvasToolbar.Preview_Gumballs_24x24 };
            Separator1 = new GH_HorizontalSeparator();
            Separator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
            Separator1.Dock = DockStyle.Fill;
            Separator1.Location = new Point(0, 28);
            Separator1.Margin = new Padding(0);
            Separator1.Name = "Separator1";
            Separator1.Size = new Size(219, 10);
            Separator1.TabIndex = 1;
            GumballCheck = new Eto.Forms.CheckBox() { Text = "Display Gumballs" };
            GumballCheck.ToolTip = "Draw Gumballs for local data in selected Point and Rectangle parameters";
            NoMeshRadio = new Eto.Forms.RadioButton(CustomMeshRadio) { Text = "No preview meshes" };
            NoMeshRadio.ToolTip = "Disable meshing for all preview geometry";

            Items.Add(
                new Eto.Forms.TableLayout()
                {
                    Spacing = new Eto.Drawing.Size(4, 4),
                    Rows =
                    {
                        new Eto.Forms.TableRow(GumballIconPanel, GumballCheck),
                    }

                }
            );
            Items.Add(Separator1.ToEto());
            Items.Add(
                new Eto.Forms.TableLayout()
                {
                    Spacing = new Eto.Drawing.Size(4, 4),
                    Rows =
                    {
                        new Eto.Forms.TableRow(PanelNoMeshIcon, NoMeshRadio),
                        new Eto.Forms.TableRow(Panel1, CoarseMeshRadio),
                        new Eto.Forms.TableRow(Panel2, SmoothMeshRadio),
                        new Eto.Forms.TableRow(Panel3, RhinoMeshRadio),
                        new Eto.Forms.TableRow(Panel4, CustomMeshRadio),
                    }

                }
            );
        }

        Eto.Forms.CheckBox m_gumballCheck;
        /// <summary>
        /// Setting this property detaches the handler from the previous checkbox and attaches it to
        /// the new one, so whichever control is assigned is always wired to
        /// GumballCheck_CheckedChanged.
        /// </summary>
        internal Eto.Forms.CheckBox GumballCheck
        {
            get { return m_gumballCheck; }
            set
            {
                if (m_gumballCheck != null)
                {
                    m_gumballCheck.CheckedChanged -= GumballCheck_CheckedChanged;
                }
                m_gumballCheck = value;
                if (m_gumballCheck != null)
                {
                    m_gumballCheck.CheckedChanged += GumballCheck_CheckedChanged;
                }
            }
        }
        Eto.Forms.RadioButton m_noMeshRadio;
        /// <summary>
        /// Same detach-then-attach wiring as GumballCheck, for NoMeshRadio_CheckedChanged.
        /// </summary>
        internal Eto.Forms.RadioButton NoMeshRadio
        {
            get { return m_noMeshRadio; }
            set
            {
                if (m_noMeshRadio != null)
                {
                    m_noMeshRadio.CheckedChanged -= NoMeshRadio_CheckedChanged;
                }
                m_noMeshRadio = value;
                if (m_noMeshRadio != null)
                {
                    m_noMeshRadio.CheckedChanged += NoMeshRadio_CheckedChanged;
                }
            }
        }
        Eto.Forms.RadioButton m_smoothMeshRadio;
        internal Eto.Forms.RadioButton SmoothMeshRadio
        {
            get { return m_smoothMeshRadio; }
            set
            {
                if (m_smoothMeshRadio != null)
                {
                    m_smoothMeshRadio.CheckedChanged -= SmoothMeshRadio_CheckedChanged;
                }
                m_smoothMeshRadio = value;
                if (m_smoothMeshRadio != null)
                {
                    m_smoothMeshRadio.CheckedChanged += SmoothMeshRadio_CheckedChanged;
                }
            }
        }
        Eto.Forms.RadioButton m_coarseMeshRadio;
        internal Eto.Forms.RadioButton CoarseMeshRadio
        {
            get { return m_coarseMeshRadio; }
            set
            {
                if (m_coarseMeshRadio != null)
                {
                    m_coarseMeshRadio.CheckedChanged -= CoarseMeshRadio_CheckedChanged;
                }
                m_coarseMeshRadio = value;
                if (m_coarseMeshRadio != null)
                {
                    m_coarseMeshRadio.CheckedChanged += CoarseMeshRadio_CheckedChanged;
                }
            }
        }
        Eto.Forms.RadioButton m_rhinoMeshRadio;
        internal Eto.Forms.RadioButton RhinoMeshRadio
        {
            get { return m_rhinoMeshRadio; }
            set
            {
                if (m_rhinoMeshRadio != null)
                {
                    m_rhinoMeshRadio.CheckedChanged -= RhinoMeshRadio_CheckedChanged;
                }
                m_rhinoMeshRadio = value;
                if (m_rhinoMeshRadio != null)
                {
                    m_rhinoMeshRadio.CheckedChanged += RhinoMeshRadio_CheckedChanged;
                }
            }
        }
        Eto.Forms.RadioButton m_customMeshRadio;
        internal Eto.Forms.RadioButton CustomMeshRadio
        {
            get { return m_customMeshRadio; }
            set
            {
                if (m_customMeshRadio != null)
                {
                    m_customMeshRadio.CheckedChanged -= CustomMeshRadio_CheckedChanged;
                }
                m_customMeshRadio = value;
                if (m_customMeshRadio != null)
                {
                    m_customMeshRadio.CheckedChanged += CustomMeshRadio_CheckedChanged;
                }
            }
        }
        /// <summary>
        /// Icon views and the separator raise no events this class handles, so they are plain
        /// fields.
        /// </summary>
        internal Eto.Forms.ImageView GumballIconPanel;
        internal GH_HorizontalSeparator Separator1;
        internal Eto.Forms.ImageView PanelNoMeshIcon;
        internal Eto.Forms.ImageView Panel2;
        internal Eto.Forms.ImageView Panel1;
        internal Eto.Forms.ImageView Panel4;
        internal Eto.Forms.ImageView Panel3;
    }
}
