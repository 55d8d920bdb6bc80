/*
 * An Eto form edits Galapagos solver settings and runs either the evolutionary or the annealing
 * solver against the owner's Grasshopper document. SetOwner loads a copy of the owner's settings,
 * the Options tab edits that copy, and OK writes it back. Starting a run builds a fitness delegate
 * from the owner's output parameter and its slider or gene-list inputs, builds that solver's
 * feedback controls, then loops the solver and yields after each generation or track so clicks can
 * still be handled. During a run, toolbar clicks only set the flags m_abort, m_mutate and
 * m_nextTrack, which AbortDelegate and the loops read. GenomeSolved throttles feedback and decides
 * when the Rhino viewport redraws, and each run ends by evaluating its fittest genome and
 * returning to editor mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IO = System.IO;

using Grasshopper;
using Galapagos.Solvers;
using Galapagos.Solvers.Evolution;
using Galapagos.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;

using Eto.Drawing;
using Eto.Forms;
using Grasshopper.GUI.Gradient;

namespace GalapagosComponents
{
    public partial class GalapagosEditor : Eto.Forms.Form
    {
        /// <summary>
        /// Supplies the settings, the output parameter id and the input ids. It may be null after
        /// SetOwner(null), in which case OK and Stop skip their owner work.
        /// </summary>
        GalapagosObject m_owner;                            // The owner of this dialog
        /// <summary>
        /// A copy made by LoadSettings, so edits and solver-button clicks reach the owner only when
        /// OK is pressed.
        /// </summary>
        GP_SolverSettings m_settings;                       // The settings we are currently using


        /// <summary>
        /// Rebuilt by CreateFitnessDelegate before every run and every reinstate. It is left null
        /// when the document, the phenotype parameter or every input gene is missing, and callers
        /// test for that.
        /// </summary>
        GalapagosFitnessDelegate m_delegate;                // The fitness delegate we are currently using
        /// <summary>
        /// Starts at Always, the enum's first member. The Load handler switches it to Improvement,
        /// which the setter accepts because the value differs.
        /// </summary>
        DisplayUpdateMode m_displayMode;                    // The display mode we are currently using

        GP_GenomeMap m_GA_GenomeMap;                        // The GenomeMap shown in our GA UI
        GP_GenomeGraph m_GA_GenomeGraph;                    // The GenomeGraph shown in our GA UI
        GP_GenomeList m_GA_GenomeList;                      // The List used in our GA UI
        GP_SpeciesStatistics m_GA_Species;                  // The SpeciesStatistics display shown in our GA UI

        GP_TemperatureStatistics m_SA_Temperature;          // The TemperatureDisplay shown in our SA UI
        GP_GenomeList m_SA_GenomeList;                      // The List used in our SA_UI
        GP_AnnealingTrackDisplay m_SA_TrackDisplay;         // The TrackDisplay shown in our SA UI

        /// <summary>
        /// Kept between 1 and 100 by GenomeDisplayFactor.
        /// </summary>
        int m_genomedisplay = 100;                          // The percent of genomes to display (relatively best)
        /// <summary>
        /// Each Mutate click adds 0.1, capped at 0.8. The GA loop hands it to one Evolve call and
        /// then resets it to zero.
        /// </summary>
        double m_mutate;                                    // The percent of additional mutations to introduce

        /// <summary>
        /// The best mapped fitness drawn so far in Improvement mode. Resetting it to
        /// double.MinValue makes the next solved genome count as an improvement.
        /// </summary>
        double m_fitness = double.MinValue;                 // The best fitness found
        /// <summary>
        /// Set at the start of each run; TimeLimitAbort measures elapsed time from here.
        /// </summary>
        DateTime m_start = DateTime.Now;                    // The current timer
        /// <summary>
        /// Set by NextTrack and cleared before each annealing track. While it is set in annealing
        /// mode, AbortDelegate returns true so the current track ends.
        /// </summary>
        bool m_nextTrack = false;                           // Whether we wish to go directly to the next annealing track or not
        bool m_running = false;                             // Whether a solver is already running or not

        /// <summary>
        /// Set by Stop, by closing the form and by an expired runtime limit. It is cleared only
        /// when a run starts.
        /// </summary>
        bool m_abort = false;                               // Whether we should abort this run or not

        internal Eto.Forms.Button DialogOK;
        internal Eto.Forms.Button DialogCancel;
        internal Eto.Forms.TabControl tabPages;
        internal Eto.Forms.TabPage tabOptions;
        internal Eto.Forms.TabPage tabSolvers;
        internal System.Windows.Forms.ToolStrip tlbSolverControls;
        internal System.Windows.Forms.ToolStripButton SolverStop;
        internal System.Windows.Forms.ToolStripButton btnAbout;
        internal Eto.Forms.TabPage tabRecord;
        internal Eto.Forms.TextArea txtRecord;
        internal Eto.Forms.Scrollable GenomeListContainer;
        internal System.Windows.Forms.ToolStrip tlbDisplaySettings;
        internal System.Windows.Forms.ToolStripButton Display100Button;
        internal System.Windows.Forms.ToolStripButton Display50Button;
        internal System.Windows.Forms.ToolStripButton Display25Button;
        internal System.Windows.Forms.ToolStripButton Display10Button;
        internal System.Windows.Forms.ToolStripButton ReinstateButton;
        internal Galapagos_NumericSettingsUI SolverSettings;
        internal System.Windows.Forms.ToolStripSplitButton StartSolver;
        internal System.Windows.Forms.ToolStripMenuItem mnuStartFromSlider;
        internal System.Windows.Forms.ToolStripMenuItem mnuStartFromGenome;
        internal System.Windows.Forms.ToolStripButton DisplayAll;
        internal System.Windows.Forms.ToolStripButton DisplayNone;
        internal System.Windows.Forms.ToolStripButton DisplayImprovement;
        internal System.Windows.Forms.ToolStripButton GA_SolverButton;
        internal System.Windows.Forms.ToolStripButton SA_SolverButton;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal Eto.Forms.Panel BrowserPanel;
        internal Eto.Forms.WebView BlogBrowser;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
        internal System.Windows.Forms.ToolStripLabel DisplayLabel;
        internal System.Windows.Forms.ToolStripSeparator GA_Separator1;
        internal System.Windows.Forms.ToolStripButton MutateButton;
        internal System.Windows.Forms.ToolStripButton NextTrackButton;
        private Eto.Forms.Panel FeedbackTable;
        private Eto.Forms.Panel DisplayPanel;


        /// <summary>
        /// Always leaves viewport drawing on. Improvement redraws only when a genome beats
        /// m_fitness. Never keeps drawing off for the whole run.
        /// </summary>
        private enum DisplayUpdateMode
        {
            Always, Improvement, Never
        }

        /// <summary>
        /// Load and UnLoad are subscribed here but fire only later, when the form is shown or
        /// closed, so every control from InitializeComponent exists by then.
        /// </summary>
        public GalapagosEditor() : base()
        {
            UnLoad += GalapagosEditor_FormClosing;

            Load += GalapagosEditor_Load;
            
            InitializeComponent();
        }

        /// <summary>
        /// Builds three tabs. Options holds a splitter with the numeric settings editor and the
        /// HTML link panel. Solvers stacks the solver toolbar, the display panel, the
        /// display-settings toolbar and the feedback table. Record is read-only text. The toolbars
        /// are Windows Forms ToolStrips wrapped with ToEto. The defaults set here are shown only
        /// until SetOwner calls LoadSettings.
        /// </summary>
        private void InitializeComponent()
        {
            GP_SolverSettings defaultSettings = new GP_SolverSettings();
            SolverSettings = new Galapagos_NumericSettingsUI();
            BrowserPanel = new Eto.Forms.Panel();
            BlogBrowser = new Eto.Forms.WebView();
            GenomeListContainer = new Eto.Forms.Scrollable();
            tlbDisplaySettings = new System.Windows.Forms.ToolStrip();
            DisplayLabel = new System.Windows.Forms.ToolStripLabel();
            Display100Button = new System.Windows.Forms.ToolStripButton();
            Display50Button = new System.Windows.Forms.ToolStripButton();
            Display25Button = new System.Windows.Forms.ToolStripButton();
            Display10Button = new System.Windows.Forms.ToolStripButton();
            ReinstateButton = new System.Windows.Forms.ToolStripButton();
            GA_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            MutateButton = new System.Windows.Forms.ToolStripButton();
            tlbSolverControls = new System.Windows.Forms.ToolStrip();
            GA_SolverButton = new System.Windows.Forms.ToolStripButton();
            SA_SolverButton = new System.Windows.Forms.ToolStripButton();
            ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            StartSolver = new System.Windows.Forms.ToolStripSplitButton();
            mnuStartFromSlider = new System.Windows.Forms.ToolStripMenuItem();
            mnuStartFromGenome = new System.Windows.Forms.ToolStripMenuItem();
            SolverStop = new System.Windows.Forms.ToolStripButton();
            btnAbout = new System.Windows.Forms.ToolStripButton();
            ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            DisplayNone = new System.Windows.Forms.ToolStripButton();
            DisplayImprovement = new System.Windows.Forms.ToolStripButton();
            DisplayAll = new System.Windows.Forms.ToolStripButton();
            DialogOK = new Eto.Forms.Button();
            DialogCancel = new Eto.Forms.Button();
            tabPages = new Eto.Forms.TabControl();
            tabOptions = new Eto.Forms.TabPage();
            tabSolvers = new Eto.Forms.TabPage();
            tabRecord = new Eto.Forms.TabPage();
            txtRecord = new Eto.Forms.TextArea();
            NextTrackButton = new System.Windows.Forms.ToolStripButton();

            BlogBrowser.DocumentLoading += BlogBrowser_Navigating;
            Display100Button.Click += Display100Button_Click;
            Display50Button.Click += Display50Button_Click;
            Display25Button.Click += Display25Button_Click;
            Display10Button.Click += Display10Button_Click;
            ReinstateButton.Click += ReinstateButton_Click;
            MutateButton.Click += MutateButton_Click;
            GA_SolverButton.Click += GA_SolverButton_Click;
            SA_SolverButton.Click += SA_SolverButton_Click;
            StartSolver.DropDownOpening += btnStart_DropDownOpening;
            StartSolver.ButtonClick += btnStart_ButtonClick;
            mnuStartFromSlider.Click += mnuStartFromSlider_Click;
            mnuStartFromGenome.Click += mnuStartFromGenome_Click;
            SolverStop.Click += btnStop_Click;
            btnAbout.Click += btnAbout_Click;
            DisplayNone.Click += DisplayNone_Click;
            DisplayImprovement.Click += DisplayImprovement_Click;
            DisplayAll.Click += DisplayAll_Click;
            DialogOK.Click += btnOK_Click;
            DialogCancel.Click += btnCancel_Click;
            NextTrackButton.Click += NextTrackButton_Click;

            Eto.Forms.Splitter splitter = new Eto.Forms.Splitter();
            splitter.Panel1 = SolverSettings;
            splitter.Panel2 = BrowserPanel;
            splitter.Size = new Eto.Drawing.Size(675, 505);
            splitter.Position = 265;

            defaultSettings.GA_FruitlessLimit = 50;
            defaultSettings.GA_InbreedingFactor = 75;
            defaultSettings.GA_InitialBoost = 1;
            defaultSettings.GA_InitialSize = 50;
            defaultSettings.GA_MaintainPercentage = 5;
            defaultSettings.GA_MinimumSize = 20;
            defaultSettings.RuntimeLimit = TimeSpan.FromHours(12);
            defaultSettings.SA_DriftRate = 25;
            defaultSettings.SA_EnergyDecay = 0.01;
            defaultSettings.SA_InitialEnergy = 100;
            defaultSettings.Solver = GP_SolverType.Evolutionary;
            defaultSettings.Target = double.PositiveInfinity;
            defaultSettings.Threshold = double.NaN;
            defaultSettings.UseRuntimeLimit = false;
            SolverSettings.Solversettings = defaultSettings;

            BrowserPanel.Content = BlogBrowser;
            BrowserPanel.Size = new Eto.Drawing.Size(406, 505);
            BlogBrowser.Size = new Eto.Drawing.Size(402, 501);
            BlogBrowser.BrowserContextMenuEnabled = false;

            FeedbackTable = new Eto.Forms.Panel();
            GenomeListContainer.Size = new Eto.Drawing.Size(223, 216);

            tlbDisplaySettings.Dock = DockStyle.Fill;
            tlbDisplaySettings.GripStyle = ToolStripGripStyle.Hidden;
            tlbDisplaySettings.Items.AddRange(new ToolStripItem[] { DisplayLabel, Display100Button, Display50Button, Display25Button, Display10Button, ReinstateButton, GA_Separator1, MutateButton, NextTrackButton });
            tlbDisplaySettings.Location = new System.Drawing.Point(1, 217);
            tlbDisplaySettings.Name = "tlbDisplaySettings";
            tlbDisplaySettings.Size = new System.Drawing.Size(667, 32);
            tlbDisplaySettings.TabIndex = 21;
            tlbDisplaySettings.Text = "Display Options";

            DisplayLabel.Name = "DisplayLabel";
            DisplayLabel.Size = new System.Drawing.Size(45, 29);
            DisplayLabel.Text = "Display";

            Display100Button.Checked = true;
            Display100Button.CheckState = CheckState.Checked;
            Display100Button.Image = Resources.GenomeDisplay_100;
            Display100Button.ImageScaling = ToolStripItemImageScaling.None;
            Display100Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            Display100Button.Name = "Display100Button";
            Display100Button.ToolTipText = "Display All Genomes";

            Display50Button.Image = Resources.GenomeDisplay_50;
            Display50Button.ImageScaling = ToolStripItemImageScaling.None;
            Display50Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            Display50Button.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            Display50Button.Name = "Display50Button";
            Display50Button.ToolTipText = "Display the top 50% of Genomes";

            Display25Button.Image = Resources.GenomeDisplay_25;
            Display25Button.ImageScaling = ToolStripItemImageScaling.None;
            Display25Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            Display25Button.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            Display25Button.Name = "Display25Button";
            Display25Button.ToolTipText = "Display the top 25% of Genomes";

            Display10Button.Image = Resources.GenomeDisplay_10;
            Display10Button.ImageScaling = ToolStripItemImageScaling.None;
            Display10Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            Display10Button.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            Display10Button.Name = "Display10Button";
            Display10Button.ToolTipText = "Display the top 10% of Genomes";

            ReinstateButton.Alignment = ToolStripItemAlignment.Right;
            ReinstateButton.Image = Resources.ReinstateGenome;
            ReinstateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ReinstateButton.ImageScaling = ToolStripItemImageScaling.None;
            ReinstateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            ReinstateButton.Name = "ReinstateButton";
            ReinstateButton.Text = "Reinstate";
            ReinstateButton.ToolTipText = "Reinstate Selected Genome in Grasshopper";

            GA_Separator1.Name = "GA_Separator1";

            MutateButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            MutateButton.Image = Resources.Mutate_24x24;
            MutateButton.ImageScaling = ToolStripItemImageScaling.None;
            MutateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            MutateButton.Name = "MutateButton";
            MutateButton.ToolTipText = "Add additional mutations to the population";

            tlbSolverControls.Dock = DockStyle.Fill;
            tlbSolverControls.GripStyle = ToolStripGripStyle.Hidden;
            tlbSolverControls.Items.AddRange(new ToolStripItem[] { GA_SolverButton, SA_SolverButton, ToolStripSeparator1, StartSolver, SolverStop, btnAbout, ToolStripSeparator2, DisplayNone, DisplayImprovement, DisplayAll });
            tlbSolverControls.Location = new System.Drawing.Point(0, 0);
            tlbSolverControls.Name = "tlbSolverControls";
            tlbSolverControls.Size = new System.Drawing.Size(675, 32);
            tlbSolverControls.TabIndex = 0;
            tlbSolverControls.Text = "SolverTools";

            GA_SolverButton.Checked = true;
            GA_SolverButton.CheckState = CheckState.Checked;
            GA_SolverButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            GA_SolverButton.Image = Resources.GA_Solver;
            GA_SolverButton.ImageScaling = ToolStripItemImageScaling.None;
            GA_SolverButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            GA_SolverButton.Margin = new System.Windows.Forms.Padding(0, 1, 2, 2);
            GA_SolverButton.Name = "GA_SolverButton";
            GA_SolverButton.Text = "Evolutionary Solver";
            GA_SolverButton.ToolTipText = "Use the Evolutionary Solver";

            SA_SolverButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            SA_SolverButton.Image = Resources.SA_Solver;
            SA_SolverButton.ImageScaling = ToolStripItemImageScaling.None;
            SA_SolverButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            SA_SolverButton.Name = "SA_SolverButton";
            SA_SolverButton.Text = "Annealing Solver";
            SA_SolverButton.ToolTipText = "Use the Simulated Annealing Solver";

            ToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            ToolStripSeparator1.Name = "ToolStripSeparator1";

            StartSolver.DropDownItems.AddRange(new ToolStripItem[] { mnuStartFromSlider, mnuStartFromGenome });
            StartSolver.Image = Resources.StartSolver;
            StartSolver.ImageScaling = ToolStripItemImageScaling.None;
            StartSolver.ImageTransparentColor = System.Drawing.Color.Magenta;
            StartSolver.Name = "StartSolver";
            StartSolver.Text = "Start Solver";

            mnuStartFromSlider.Image = Resources.StartFromSliders;
            mnuStartFromSlider.ImageScaling = ToolStripItemImageScaling.None;
            mnuStartFromSlider.Name = "mnuStartFromSlider";
            mnuStartFromSlider.Text = "Start From Slider Setup";
            mnuStartFromSlider.ToolTipText = "Start the solver based on the current slider values";

            mnuStartFromGenome.Image = Resources.StartFromGenome;
            mnuStartFromGenome.ImageScaling = ToolStripItemImageScaling.None;
            mnuStartFromGenome.Name = "mnuStartFromGenome";
            mnuStartFromGenome.Text = "Start From Selected Genome";
            mnuStartFromGenome.ToolTipText = "Start the solver based on the current Genome";

            SolverStop.Image = Resources.StopSolver;
            SolverStop.ImageScaling = ToolStripItemImageScaling.None;
            SolverStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            SolverStop.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            SolverStop.Name = "SolverStop";
            SolverStop.Text = "Stop Solver";

            btnAbout.Alignment = ToolStripItemAlignment.Right;
            btnAbout.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAbout.Image = Resources.AboutGalapagos;
            btnAbout.ImageScaling = ToolStripItemImageScaling.None;
            btnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAbout.Name = "btnAbout";
            btnAbout.Text = "About...";

            ToolStripSeparator2.Alignment = ToolStripItemAlignment.Right;
            ToolStripSeparator2.Name = "ToolStripSeparator2";

            DisplayNone.Alignment = ToolStripItemAlignment.Right;
            DisplayNone.DisplayStyle = ToolStripItemDisplayStyle.Image;
            DisplayNone.Image = Resources.Speed02;
            DisplayNone.ImageScaling = ToolStripItemImageScaling.None;
            DisplayNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            DisplayNone.Name = "DisplayNone";
            DisplayNone.Text = "Preview Off";
            DisplayNone.ToolTipText = "Do not display any genomes in the Rhino viewport";

            DisplayImprovement.Alignment = ToolStripItemAlignment.Right;
            DisplayImprovement.DisplayStyle = ToolStripItemDisplayStyle.Image;
            DisplayImprovement.Image = Resources.Speed01;
            DisplayImprovement.ImageScaling = ToolStripItemImageScaling.None;
            DisplayImprovement.ImageTransparentColor = System.Drawing.Color.Magenta;
            DisplayImprovement.Name = "DisplayImprovement";
            DisplayImprovement.Text = "Preview Best Genomes";
            DisplayImprovement.ToolTipText = "Only display better genomes in the Rhino viewport";

            DisplayAll.Alignment = ToolStripItemAlignment.Right;
            DisplayAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            DisplayAll.Image = Resources.Speed00;
            DisplayAll.ImageScaling = ToolStripItemImageScaling.None;
            DisplayAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            DisplayAll.Name = "DisplayAll";
            DisplayAll.Text = "Preview All Genomes";
            DisplayAll.ToolTipText = "Display all genomes in the Rhino viewport";

            StackLayout dialogButtons = new StackLayout
            {
                Orientation = Eto.Forms.Orientation.Horizontal,
                Items = { null, DialogOK, DialogCancel }
            };

            DialogOK.Click += (sender, e) => { this.Close(); };
            DialogOK.Text = "OK";
            DialogCancel.Click += (sender, e) => { this.Close(); };
            DialogCancel.Text = "Cancel";

            tabPages.Pages.Add(tabOptions);
            tabPages.Pages.Add(tabSolvers);
            tabPages.Pages.Add(tabRecord);
            tabPages.SelectedIndex = 0;
            tabPages.Size = new Eto.Drawing.Size(689, 537);

            tabOptions.Content = splitter;
            tabOptions.Text = "Options";

            DisplayPanel = new Eto.Forms.Panel();
            tabSolvers.Content = new StackLayout
            {
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Items =
                {
                    tlbSolverControls.ToEto(),
                    new StackLayoutItem(DisplayPanel, true),
                    tlbDisplaySettings.ToEto(),
                    new StackLayoutItem(FeedbackTable, true)
                }
            };
            tabSolvers.Text = "Solvers";

            tabRecord.Content = txtRecord;
            tabRecord.Text = "Record";
            txtRecord.ReadOnly = true;
            txtRecord.Text = "Galapagos Species Record";

            NextTrackButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            NextTrackButton.Image = Resources.NextTrack_24x24;
            NextTrackButton.ImageScaling = ToolStripItemImageScaling.None;
            NextTrackButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            NextTrackButton.Name = "NextTrackButton";
            NextTrackButton.ToolTipText = "Skip to the next Annealing Track";

            ClientSize = new Eto.Drawing.Size(695, 575);
            Content = new StackLayout
            {
                Spacing = 8,
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Items = { new StackLayoutItem(tabPages, true), dialogButtons }
            };
            MinimumSize = new Eto.Drawing.Size(450, 250);
            Padding = new Eto.Drawing.Padding(3);
            Title = "Galapagos Editor";
            Resizable = true;
        }

        private void GalapagosEditor_Load(object sender, EventArgs e)
        {
            tlbSolverControls.Visible = true;
            tlbDisplaySettings.Visible = true;

            // Going through the property also checks the matching toolbar button and resets
            // m_fitness.
            DisplayUpdate = DisplayUpdateMode.Improvement;
            // Enables the editing controls, disables Stop and turns viewport drawing back on.
            EnableEditorMode();
            SetBlogPostField();
            // Must follow EnableEditorMode, which enables Reinstate. It stays off until a genome
            // list or graph reports a selection.
            ReinstateButton.Enabled = false;
            // Hides the display and mutate/next-track items; CreateEvolutionUI or
            // CreateAnnealingUI shows them again when a run starts.
            ClearSolverSpecificUI();

            // The handler is called once directly so the GA button image matches the current level
            // before any change event arrives.
            Grasshopper.CentralSettings.PruderyLevelChanged += PruderyLevelChanged;
            PruderyLevelChanged();
        }

        private void GalapagosEditor_FormClosing(object sender, EventArgs e)
        {
            // Setting m_abort lets a running loop stop at its next AbortDelegate poll. Removing
            // the handler from the static CentralSettings event drops its reference to this form.
            EnableEditorMode();
            m_abort = true;
            Grasshopper.CentralSettings.PruderyLevelChanged -= PruderyLevelChanged;
        }

        private void PruderyLevelChanged()
        {
            // The filter levels None and Low keep the standard GA image; every other level
            // switches to the alternate image.
            switch (Grasshopper.CentralSettings.PruderyLevel)
            {
                case Grasshopper.GUI.GH_PruderyFilter.None:
                case Grasshopper.GUI.GH_PruderyFilter.Low:
                    GA_SolverButton.Image = Resources.GA_Solver;
                    break;
                default:
                    GA_SolverButton.Image = Resources.GA_Solver_Safe_;
                    break;
            }
        }

        /// <summary>
        /// A null owner falls back to the default settings through LoadSettings.
        /// </summary>
        public void SetOwner(GalapagosObject gp_object)
        {
            m_owner = gp_object;
            if (m_owner == null)
            {
                LoadSettings(null);
            }
            else
            {
                LoadSettings(m_owner.Settings);
            }
        }

        /// <summary>
        /// Builds a small HTML page with GH_HtmlWriter: a heading block, then a gradient bar from
        /// the background colour darkened by 50-alpha black to the plain background. After that
        /// comes one content block per link. The page is loaded into BlogBrowser, whose navigation
        /// handler sends link clicks elsewhere.
        /// </summary>
        private void SetBlogPostField()
        {
            GH_HtmlWriter Writer = new GH_HtmlWriter();
            GH_CssConstants css = new GH_CssConstants();

            Writer.Title = "Galapagos Blog Posts";

            Writer.WriteDivStart(css.BlockChapter);
            Writer.WriteText("Blog posts on 'Evolution Notes'", css.TextSection);
            Writer.WriteDivEnd();
            System.Drawing.Color First = GH_GraphicsUtil.BlendColour(css.ColourBackground, System.Drawing.Color.FromArgb(50, System.Drawing.Color.Black));
            System.Drawing.Color Second = css.ColourBackground;
            Writer.WriteHorizontalGradient(First, Second, 10, 1);

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/04/epatps01/", "Evolutionary Principles applied to Problem Solving", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/04/fitness-functions/", "Evolutionary Solvers: Fitness Functions", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/04/selection-mechanisms/", "Evolutionary Solvers: Selection", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/04/coupling-algorithms/", "Evolutionary Solvers: Coupling", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/05/evolutionary-solver-coalescence-algorithms/", "Evolutionary Solvers: Coalescence", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/05/evolutionary-solver-mutations/", "Evolutionary Solvers: Mutations", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/07/define-fitness/", "Define \"Fitness\"....", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/03/09/fitness-pressure/", "Fitness Pressure", new string[0]);
            Writer.WriteDivEnd();

            Writer.WriteDivStart(css.BlockContent, css.Text);
            Writer.WriteLink("http://blog.example/2011/07/31/on-getting-lucky-in-higher-dimensions/", "On getting lucky in higher dimensions", new string[0]);
            Writer.WriteDivEnd();

            BlogBrowser.LoadHtml(Writer.ComposeHTMLDocument(css.Default), null);
        }

        /// <summary>
        /// The copy constructor isolates edits from the owner's object until OK assigns m_settings
        /// back.
        /// </summary>
        private void LoadSettings(GP_SolverSettings settings)
        {
            if (settings == null)
            {
                m_settings = GP_SolverSettings.Default;
            }
            else
            {
                m_settings = new GP_SolverSettings(settings);
            }
            SolverSettings.Solversettings = m_settings;


            // Only Annealing checks the SA button; every other solver type falls to the
            // evolutionary button.
            switch (m_settings.Solver)
            {
                case GP_SolverType.Annealing:
                    SA_SolverButton.Checked = true;
                    GA_SolverButton.Checked = false;
                    break;
                default:
                    GA_SolverButton.Checked = true;
                    SA_SolverButton.Checked = false;
                    break;
            }
        }

        private void BlogBrowser_Navigating(object sender, WebViewLoadingEventArgs e)
        {
            // The page loaded from a string reports about:blank, and it must be allowed through or
            // the link list never appears.
            if (e.Uri.OriginalString.Equals("about:blank", StringComparison.OrdinalIgnoreCase)) { return; }
            try
            {
                // Any other address is handed to the operating system and the embedded view is
                // told not to follow it. If Process.Start throws, the exception is swallowed and
                // Cancel stays false.
                Process.Start(e.Uri.OriginalString);
                e.Cancel = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The GA list wins when present. ClearSolverSpecificUI removes both solvers' controls
        /// before either set is built, so at most one list exists. It returns null before any run
        /// has built its UI.
        /// </summary>
        private GP_Genome SelectedGenome
        {
            get
            {
                if (m_GA_GenomeList != null) { return m_GA_GenomeList.SelectedGenome; }
                else if (m_SA_GenomeList != null) { return m_SA_GenomeList.SelectedGenome; }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Only changes the check marks and the solver type in the settings copy. StartUtil reads
        /// the check marks to pick the solver, and that solver's UI is built when it starts.
        /// </summary>
        private void GA_SolverButton_Click(object sender, EventArgs e)
        {
            GA_SolverButton.Checked = true; SA_SolverButton.Checked = false;

            m_settings.Solver = GP_SolverType.Evolutionary;
        }

        private void SA_SolverButton_Click(object sender, EventArgs e)
        {
            GA_SolverButton.Checked = false; SA_SolverButton.Checked = true;

            m_settings.Solver = GP_SolverType.Annealing;

        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            // ToSwf gives the banner a Windows Forms owner for this Eto form.
            Galapagos.GP_Galapagos.DisplayBanner(this.ToSwf());
        }

        private void btnStart_DropDownOpening(object sender, EventArgs e)
        {
            // Starting from a genome is offered only while a list currently has a selection.
            mnuStartFromGenome.Enabled = (SelectedGenome != null);
        }

        private async void btnStart_ButtonClick(object sender, EventArgs e)
        {
            // Deviation 1.0 makes the GA founders come from a density search over the whole gene
            // space, instead of small offsets around the slider genome.
            await StartUtil(null, 1.000);
        }

        private async void mnuStartFromSlider_Click(object sender, EventArgs e)
        {
            // Deviation 0.05 scatters the GA founders closely around the genome built from the
            // current slider values.
            await StartUtil(null, 0.05);
        }

        private async void mnuStartFromGenome_Click(object sender, EventArgs e)
        {
            // The selected genome seeds the run. The GA jitters around it by 0.05, and annealing
            // starts its first track from it.
            GP_Genome adam = SelectedGenome;
            await StartUtil(adam, 0.05);
        }

        private async Task StartUtil(GP_Genome adam, double deviation)
        {
            // The editing controls are disabled first, and DoEvents lets that state paint before
            // the first, possibly long, evaluation.
            EnableSolverMode();
            System.Windows.Forms.Application.DoEvents();

            // The two buttons are kept mutually exclusive by their click handlers, so normally
            // only one of these two branches runs.
            if (GA_SolverButton.Checked) { await StartGASolver(adam, deviation); }
            if (SA_SolverButton.Checked) { await StartSASolver(adam); }
        }

        private async Task StartGASolver(GP_Genome adam, double deviation)
        {
            CreateFitnessDelegate();
            // When no delegate can be built, the disabled controls are restored and no solver UI
            // is created.
            if (m_delegate == null) { EnableEditorMode(); return; }
            // Reuses the existing GA controls when all four are present; otherwise it tears down
            // the annealing controls first.
            CreateEvolutionUI();
            // Clears any stop request, pending mutation or timer left over from an earlier run.
            m_abort = false; m_mutate = 0.0; m_start = DateTime.Now;
            SetViewportDisplay();

            // The founder generation: GA_InitialBoost times the population size (at least GA_MinimumSize),
            // spread around the start genome; deviation 1.0 spreads it over the whole space.
            if (adam == null) { adam = m_delegate.CreateGenome(); }
            GP_Species species = new GP_Species();
            GP_Population founder = new GP_Population(species);
            // Example: with the defaults, InitialSize 50 × InitialBoost 1 = 50, and Math.Max(50,
            // MinimumSize 20) = 50 founders. A boost of 2 gives 100.
            int size = Math.Max(m_settings.GA_InitialSize * m_settings.GA_InitialBoost, m_settings.GA_MinimumSize);
            GP_DensitySearch search = new GP_DensitySearch(adam.Count);
            // The search needs as many dimensions as the start genome and that genome's bounds, so
            // the isolated genomes it proposes fit the same genes.
            search.SetMinMaxFromGenome(adam);
            // An unmodified copy of the start genome is always the first founder.
            founder.Add(new GP_Genome(adam));
            while (founder.Count < size)
            {
                GP_Genome genome;
                // Each isolated genome is registered with the search so that the next pick moves
                // away from it too.
                if (deviation >= 1.0) { genome = search.FindIsolatedGenome(GP_DensitySearchMethod.NearestNeighbour); search.AddGenome(genome); }
                else
                {
                    genome = new GP_Genome(adam);
                    // Every gene's normalised value receives its own random offset. With deviation
                    // 0.05, a gene at 0.5 gets an offset from RandomValue(-0.05, 0.05).
                    for (int i = 0; i < genome.Count; i++) { genome[i].NormalisedValue += Galapagos.GP_Galapagos.RandomValue(-deviation, deviation); }
                }
                founder.Add(genome);
            }
            // The handler is attached only while the founders are scored, so their evaluations
            // feed the viewport logic. The solver gets its own subscription below.
            founder.GenomeSolved += GenomeSolved;
            founder.ComputeFitness(m_delegate.ComputeFitness, AbortDelegate, m_settings);
            founder.GenomeSolved -= GenomeSolved;
            // The scored founders become generation 0 of the species the solver evolves.
            species.Populations.Add(founder);

            GP_Solver solver = new GP_Solver();
            solver.Species = species;
            solver.Settings = m_settings;
            solver.FitnessDelegate = m_delegate.ComputeFitness;
            solver.AbortDelegate = AbortDelegate;
            solver.GenomeSolved += GenomeSolved;

            GP_SolverInstruction instruction = GP_SolverInstruction.@continue;
            // AbortDelegate is also polled here, so a stop request or an expired time limit ends
            // the loop between generations even if Evolve keeps returning continue.
            while (instruction == GP_SolverInstruction.@continue && !AbortDelegate())
            {
                // Taking and zeroing the pending mutation means each Mutate click affects only the
                // next generation.
                double noise = m_mutate; m_mutate = 0.0;
                instruction = solver.Evolve(noise);
                m_GA_Species.SetStatistics(species.Populations);
                // The text is replaced rather than appended, so it shows only the latest
                // generation. The index is Count - 1 because the founders are generation 0, and
                // the fitness prints empty when no fittest genome exists.
                txtRecord.Text = string.Format("Galapagos Species Record{0}Generation {1}: best fitness {2}", Environment.NewLine,
                    species.Populations.Count - 1, species.Populations.MostRecent.FittestGenome?.Fitness);
                // Yields to the UI so queued clicks such as Stop, Mutate or the display modes run
                // before the next generation.
                await Task.Yield();
            }
            solver.GenomeSolved -= GenomeSolved;

            // Leave the model at the fittest genome found.
            GP_Genome best = species.Populations.MostRecent.FittestGenome;
            // Evaluating the best genome again is the step that leaves the model at that genome.
            if (best != null) { m_delegate.ComputeFitness(best); }
            ResetViewportDisplay();
            EnableEditorMode();
        }

        private async Task StartSASolver(GP_Genome adam)
        {
            CreateFitnessDelegate();
            if (m_delegate == null) { EnableEditorMode(); return; }
            CreateAnnealingUI();
            m_abort = false; m_start = DateTime.Now;
            SetViewportDisplay();

            Galapagos.Solvers.Annealing.GP_Solver solver = new Galapagos.Solvers.Annealing.GP_Solver();
            solver.Settings = m_settings;
            solver.FitnessDelegate = m_delegate.ComputeFitness;
            solver.AbortDelegate = AbortDelegate;
            solver.GenomeSolved += GenomeSolved;
            // The track display draws straight from the solver's history object, which grows as
            // tracks run.
            m_SA_TrackDisplay.History = solver.History;

            // One track per call; NextTrack ends a track early (AbortDelegate), Stop ends the run.
            GP_Genome start = adam ?? m_delegate.CreateGenome();
            GP_SolverInstruction instruction = GP_SolverInstruction.@continue;
            // The loop ends on Stop, on an expired time limit (AbortDelegate sets m_abort) or when
            // the solver reports complete. A NextTrack abort only ends the current Anneal call.
            while (!m_abort && instruction != GP_SolverInstruction.complete)
            {
                // Must be cleared before each track, or AbortDelegate would end every following
                // track at once.
                m_nextTrack = false;
                // Each new track starts from the best genome found so far; only the first track
                // uses the start genome.
                instruction = solver.Anneal(solver.FittestGenome ?? start);
                await Task.Yield();
            }
            solver.GenomeSolved -= GenomeSolved;

            // As in the GA run, evaluating the fittest genome leaves the model at it.
            if (solver.FittestGenome != null) { m_delegate.ComputeFitness(solver.FittestGenome); }
            ResetViewportDisplay();
            EnableEditorMode();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Besides flagging the loops, the owner's document is asked to abort its current
            // solution, so a running fitness evaluation can end early. DoEvents then processes
            // pending messages.
            m_abort = true;
            if (m_owner != null)
            {
                GH_Document doc = m_owner.OnPingDocument();
                if (doc != null) { doc.RequestAbortSolution(); }
            }
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// The three preview buttons only change the mode. The viewport drawing state follows on
        /// the next throttled GenomeSolved update, not immediately.
        /// </summary>
        private void DisplayAll_Click(object sender, EventArgs e)
        {
            DisplayUpdate = DisplayUpdateMode.Always;
        }

        private void DisplayImprovement_Click(object sender, EventArgs e)
        {
            DisplayUpdate = DisplayUpdateMode.Improvement;
        }

        private void DisplayNone_Click(object sender, EventArgs e)
        {
            DisplayUpdate = DisplayUpdateMode.Never;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Writes the edited copy back to the owner; without an owner the form just closes.
            if (m_owner != null){if (m_settings != null) { m_owner.Settings = m_settings; }}
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void GenomeListContainer_Scroll(object sender, Eto.Forms.ScrollEventArgs e)
        {
            Rhino.RhinoApp.WriteLine("Genome List Container Scroll!");
        }

        private void Display100Button_Click(object sender, EventArgs e)
        {
            // All four display buttons go through GenomeDisplayFactor, which clamps the value,
            // updates the check marks and refilters the GA views.
            GenomeDisplayFactor = 100;
        }

        private void Display50Button_Click(object sender, EventArgs e)
        {
            GenomeDisplayFactor = 50;
        }

        private void Display25Button_Click(object sender, EventArgs e)
        {
            GenomeDisplayFactor = 25;
        }

        private void Display10Button_Click(object sender, EventArgs e)
        {
            GenomeDisplayFactor = 10;
        }

        private void MutateButton_Click(object sender, EventArgs e)
        {
            // Example: three clicks before the next generation give 0.3; eight or more give the
            // 0.8 cap.
            m_mutate += 0.1;
            m_mutate = Math.Min(m_mutate, 0.8);
        }

        private void NextTrackButton_Click(object sender, EventArgs e)
        {
            // Read by AbortDelegate only when the annealing solver is selected.
            m_nextTrack = true;
        }

        public int GenomeDisplayFactor
        {
            get { return m_genomedisplay; }
            set
            {
                // Example: 0 becomes 1 and 150 becomes 100. An unchanged value returns before any
                // UI work.
                value = Math.Max(value, 1);
                value = Math.Min(value, 100);
                if (m_genomedisplay == value) { return; }
                m_genomedisplay = value;
                FixGenomeDisplayButtons();
            }
        }

        /// <summary>
        /// A factor other than 100, 50, 25 or 10 leaves all four buttons unchecked. Replaying the
        /// species selection with its current indices refilters the map, list and graph for the new
        /// percentage.
        /// </summary>
        private void FixGenomeDisplayButtons()
        {
            Display100Button.Checked = (GenomeDisplayFactor == 100);
            Display50Button.Checked = (GenomeDisplayFactor == 50);
            Display25Button.Checked = (GenomeDisplayFactor == 25);
            Display10Button.Checked = (GenomeDisplayFactor == 10);
            if (m_GA_Species != null)
            {
                GP_SelectedIndexEventArgs args = new GP_SelectedIndexEventArgs(m_GA_Species.SelectedIndex0, m_GA_Species.SelectedIndex1);
                GA_Species_SelectedIndexChanged(m_GA_Species, args);
            }
        }

        /// <summary>
        /// The setter is a no-op for an unchanged mode. Otherwise it syncs the three buttons.
        /// </summary>
        private DisplayUpdateMode DisplayUpdate
        {
            get { return m_displayMode; }
            set
            {
                if (m_displayMode == value) { return; }
                m_displayMode = value;
                DisplayAll.Checked = (m_displayMode == DisplayUpdateMode.Always);
                DisplayImprovement.Checked = (m_displayMode == DisplayUpdateMode.Improvement);
                DisplayNone.Checked = (m_displayMode == DisplayUpdateMode.Never);
                m_fitness = double.MinValue; // This forces the display manager to flip back in time during processing.
            }
        }

        private void SetViewportDisplay()
        {
            // Improvement and Never both start the run with drawing off. In Improvement mode only
            // GenomeSolved switches it on briefly to redraw a better genome.
            switch (m_displayMode)
            {
                case DisplayUpdateMode.Always:
                    Rhino.Display.RhinoView.EnableDrawing = true;
                    break;
                case DisplayUpdateMode.Improvement:
                case DisplayUpdateMode.Never:
                    m_fitness = double.MinValue;
                    Rhino.Display.RhinoView.EnableDrawing = false;
                    break;
            }
        }

        private void ResetViewportDisplay()
        {
            // Called when each run ends so the viewport is never left frozen.
            Rhino.Display.RhinoView.EnableDrawing = true;
        }

        private bool TimeLimitAbort
        {
            get
            {
                // Example: with the 12-hour limit from the defaults, this turns true once more
                // than 12 hours have passed since m_start. AbortDelegate consults it only when
                // UseRuntimeLimit is set.
                if ((m_settings.RuntimeLimit) < (DateTime.Now - m_start)) { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Polled by the solver to decide whether to stop. When the runtime limit is on and has
        /// been exceeded, m_abort is set; a stop request already in m_abort is never cleared here.
        /// m_nextTrack ends the current call only for the annealing solver and is not reset here.
        /// </summary>
        private bool AbortDelegate()
        {
            if (m_settings.UseRuntimeLimit && TimeLimitAbort) { m_abort = true; }
            // In GA mode the flag is ignored, so only m_abort can end a generation early.
            if (m_nextTrack) { if (SA_SolverButton.Checked) return true; }
            return m_abort;
        }

        private void CreateFitnessDelegate()
        {
            // Reset first so that every early return leaves null, which is the failure signal
            // callers check.
            m_delegate = null;
            GH_Document doc = m_owner.OnPingDocument();
            if (doc == null) { return; }
            m_delegate = new GalapagosFitnessDelegate();

            // The owner stores the phenotype parameter by id. If it cannot be found, a trace
            // assertion fires and the run is refused.
            IGH_Param param = doc.FindParameter(m_owner.Output);
            if (param == null)
            {
                Grasshopper.Tracing.Assert(new Guid("{8F18B8C3-E29A-4a87-AB52-57859986BC25}"), "Phenotype parameter could not be found");
                m_delegate = null;
                return;
            }
            else
            {
                m_delegate.PhenoType = param;
            }

            // Ids that no longer resolve, or that resolve to anything other than a number slider
            // or a gene list, are skipped silently.
            foreach (Guid id in m_owner.Inputs)
            {
                IGH_DocumentObject genome = doc.FindObject(id, true);
                if (genome == null) { continue; }

                GH_NumberSlider slider = genome as GH_NumberSlider;
                if (slider != null) { m_delegate.AddGene(slider); continue; }

                GalapagosGeneListObject list = genome as GalapagosGeneListObject;
                if (list != null) { m_delegate.AddGene(list); continue; }
            }

            // Even with the phenotype found, a run needs at least one gene to vary.
            if (m_delegate.GenoType.Count == 0)
            {
                Grasshopper.Tracing.Assert(new Guid("{8F18B8C3-E29A-4a87-AB52-57859986BC25}"), "Insufficient input genes could be found");
                m_delegate = null;
                return;
            }
        }

        // These variables are used as placeholders for genome solving in Annealing mode because we need an atomic reference to them
        bool clearGenomes = false;
        List<GP_Genome> genomes = null;

        /// <summary>
        /// The earliest time the next UI update may happen; null before the first genome is solved.
        /// </summary>
        private DateTime? next = null;
        private void GenomeSolved(object sender, GP_GenomeSolvedEventArgs e)
        {
            Galapagos.Solvers.Annealing.GP_Solver annealingSolver = e.Solver as Galapagos.Solvers.Annealing.GP_Solver;
            if (annealingSolver != null)
            {
                // Annealing genomes are buffered on every call, including throttled ones, so none
                // are lost before the next flush. Creating the buffer also sets clearGenomes, so
                // the first flush empties the list before appending.
                if (genomes == null) { clearGenomes = true; genomes = new List<GP_Genome>(); }
                genomes.Add(e.Genome);
            }

            DateTime now = DateTime.Now;
            if (next != null)
            {
                // Example: after an update at t = 0 s, callbacks at 0.2 s and 0.4 s return here. A
                // callback at 0.6 s updates and sets next to 1.1 s. The viewport logic below also
                // runs only on these throttled calls.
                if (now < next.Value) { return; }
            }
            next = now.AddSeconds(0.5);
            // Marshals the UI work onto the Eto UI thread and waits for it to finish.
            Eto.Forms.Application.Instance.Invoke(() =>
            {
                if (annealingSolver != null)
                {
                    if (m_SA_GenomeList != null)
                    {
                        if (clearGenomes) { m_SA_GenomeList.Clear(); }
                        m_SA_GenomeList.AddGenome(genomes);
                        clearGenomes = false;
                        genomes.Clear();
                    }
                    if (m_SA_Temperature != null) { m_SA_Temperature.Temperature = annealingSolver.CurrentTemperature; }
                    if (m_SA_TrackDisplay != null) { m_SA_TrackDisplay.Invalidate(); }
                }

                switch (DisplayUpdate)
                {
                    case DisplayUpdateMode.Always:
                        Rhino.Display.RhinoView.EnableDrawing = true;
                        break;
                    case DisplayUpdateMode.Improvement:
                        // Example: with m_fitness at 3.2, a genome mapped to 3.5 is drawn and
                        // recorded. A later 3.4 is not drawn. Drawing is switched on only around
                        // the Redraw call.
                        if (m_fitness < e.MappedFitness)
                        {
                            m_fitness = e.MappedFitness;
                            Rhino.Display.RhinoView.EnableDrawing = true;
                            Instances.ActiveRhinoDoc.Views.Redraw();
                            Rhino.Display.RhinoView.EnableDrawing = false;
                        }
                        break;
                    case DisplayUpdateMode.Never:
                        Rhino.Display.RhinoView.EnableDrawing = false;
                        break;
                }
            });
        }


        private void EnableEditorMode()
        {
            // Drawing is forced back on and the views redrawn, so the model shows whatever genome
            // was last evaluated.
            EnableMode(true);
            Rhino.Display.RhinoView.EnableDrawing = true;
            Grasshopper.Instances.ActiveRhinoDoc.Views.Redraw();
        }

        private void EnableSolverMode()
        {
            EnableMode(false);
        }

        /// <summary>
        /// True is editor mode and false is solver mode. Stop is always the opposite of the editing
        /// controls, so it can be used only during a run.
        /// </summary>
        private void EnableMode(bool flag)
        {
            DialogOK.Enabled = flag;
            DialogCancel.Enabled = flag;
            StartSolver.Enabled = flag;
            SolverSettings.Enabled = flag;
            ReinstateButton.Enabled = flag;
            SolverStop.Enabled = !flag;
        }

        /// <summary>
        /// Hides both solvers' toolbar items and empties the containers. For each control that
        /// exists, it unsubscribes the handlers, empties the control, disposes it and sets its
        /// field to null, so the Create methods see nulls and rebuild.
        /// </summary>
        private void ClearSolverSpecificUI()
        {
            DisplayLabel.Visible = false;
            Display100Button.Visible = false;
            Display50Button.Visible = false;
            Display25Button.Visible = false;
            Display10Button.Visible = false;
            GA_Separator1.Visible = false;
            MutateButton.Visible = false;
            NextTrackButton.Visible = false;

            FeedbackTable.Content = null;
            GenomeListContainer.Content = null;

            if (m_GA_GenomeMap != null) { m_GA_GenomeMap.SetGenomes(null); m_GA_GenomeMap.Dispose(); m_GA_GenomeMap = null; }
            if (m_GA_GenomeGraph != null) { m_GA_GenomeGraph.SelectionChanged -= GA_GenomeGraph_SelectionChanged; m_GA_GenomeGraph.Genomes.Clear(); m_GA_GenomeGraph.Dispose(); m_GA_GenomeGraph = null; }
            if (m_GA_GenomeList != null) { m_GA_GenomeList.SelectionChanged -= GA_GenomeList_SelectionChanged; m_GA_GenomeList.Genomes.Clear(); m_GA_GenomeList.Dispose(); m_GA_GenomeList = null; }
            if (m_GA_Species != null) { m_GA_Species.SelectedIndexChanged -= GA_Species_SelectedIndexChanged; m_GA_Species.SetStatistics(new List<IGP_FitnessStatistics>()); m_GA_Species.Dispose(); m_GA_Species = null; }

            if (m_SA_Temperature != null) { m_SA_Temperature.Dispose(); m_SA_Temperature = null; }
            if (m_SA_GenomeList != null) { m_SA_GenomeList.SelectionChanged -= SA_GenomeList_SelectionChanged; m_SA_GenomeList.Genomes.Clear(); m_SA_GenomeList.Dispose(); m_SA_GenomeList = null; }
            if (m_SA_TrackDisplay != null) { m_SA_TrackDisplay.History = null; m_SA_TrackDisplay.Dispose(); m_SA_TrackDisplay = null; }
        }

        private void CreateEvolutionUI()
        {
            // When all four GA controls already exist, they are kept, so a repeated GA run reuses
            // the same views.
            if ((m_GA_Species != null) && (m_GA_GenomeMap != null) && (m_GA_GenomeList != null) && (m_GA_GenomeGraph != null))
            {
                return;
            }

            ClearSolverSpecificUI();
            DisplayLabel.Visible = true;
            Display100Button.Visible = true;
            Display50Button.Visible = true;
            Display25Button.Visible = true;
            Display10Button.Visible = true;
            GA_Separator1.Visible = true;
            MutateButton.Visible = true;

            m_GA_GenomeMap = new GP_GenomeMap();
            m_GA_GenomeMap.Dock = DockStyle.Fill;
            m_GA_GenomeMap.BorderStyle = BorderStyle.Fixed3D;
            m_GA_GenomeMap.Padding = new System.Windows.Forms.Padding(5);
            m_GA_GenomeMap.Margin = new System.Windows.Forms.Padding(0);
            // Layout parameters of the genome map control: distance weight, dot radius and
            // iteration count.
            m_GA_GenomeMap.DistanceWeight = 0.005;
            m_GA_GenomeMap.GenomeRadius = 3;
            m_GA_GenomeMap.Iterations = 2000;

            m_GA_GenomeGraph = new GP_GenomeGraph();
            m_GA_GenomeGraph.Dock = DockStyle.Fill;
            m_GA_GenomeGraph.BorderStyle = BorderStyle.Fixed3D;
            m_GA_GenomeGraph.Padding = new System.Windows.Forms.Padding(5);
            m_GA_GenomeGraph.Margin = new System.Windows.Forms.Padding(0);
            m_GA_GenomeGraph.PopulationLimitEdge = System.Drawing.Color.FromArgb(000, 000, 100);
            m_GA_GenomeGraph.PopulationLimitFill = System.Drawing.Color.FromArgb(125, 130, 230);
            m_GA_GenomeGraph.SelectedGraph = System.Drawing.Color.FromArgb(150, 000, 000);
            m_GA_GenomeGraph.SelectedBlur = System.Drawing.Color.FromArgb(255, 220, 060);
            m_GA_GenomeGraph.SelectionChanged += GA_GenomeGraph_SelectionChanged;

            m_GA_GenomeList = new GP_GenomeList();
            m_GA_GenomeList.Dock = DockStyle.Top;
            m_GA_GenomeList.BorderStyle = BorderStyle.None;
            m_GA_GenomeList.Padding = new System.Windows.Forms.Padding(0);
            m_GA_GenomeList.Margin = new System.Windows.Forms.Padding(0);
            m_GA_GenomeList.SelectionChanged += GA_GenomeList_SelectionChanged;

            m_GA_Species = new GP_SpeciesStatistics();
            m_GA_Species.Dock = DockStyle.Fill;
            m_GA_Species.BorderStyle = BorderStyle.None;
            m_GA_Species.Padding = new System.Windows.Forms.Padding(0);
            m_GA_Species.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_GA_Species.Font = Grasshopper.Kernel.GH_FontServer.NewFont(System.Drawing.SystemFonts.DefaultFont.FontFamily, 7, System.Drawing.FontStyle.Regular);
            m_GA_Species.FirstGeneration = 0;
            m_GA_Species.LogScale = 1.0;
            m_GA_Species.PanOffset = 0;
            // An index of -1 means no species generation is selected yet.
            m_GA_Species.SelectedIndex0 = -1;
            m_GA_Species.SelectedIndex1 = -1;
            m_GA_Species.SelectedIndexChanged += GA_Species_SelectedIndexChanged;
            m_GA_Species.Focus();

            // The GA list is placed inside the scrollable container, which then shares the
            // feedback row with the map and the graph.
            GenomeListContainer.Content = m_GA_GenomeList.ToEto();

            // The three GA feedback views sit side by side; the species statistics fill the upper
            // display panel.
            FeedbackTable.Content = TableLayout.HorizontalScaled(m_GA_GenomeMap.ToEto(), m_GA_GenomeGraph.ToEto(), GenomeListContainer);
            DisplayPanel.Content = m_GA_Species.ToEto();
        }

        private void CreateAnnealingUI()
        {
            // When all three annealing controls already exist, they are kept and the same views
            // are reused.
            if ((m_SA_GenomeList != null) && (m_SA_Temperature != null) && (m_SA_TrackDisplay != null))
            {
                return;
            }

            ClearSolverSpecificUI();
            NextTrackButton.Visible = true;

            m_SA_Temperature = new GP_TemperatureStatistics();
            m_SA_Temperature.Dock = DockStyle.Fill;
            m_SA_Temperature.BorderStyle = BorderStyle.Fixed3D;
            m_SA_Temperature.Padding = new System.Windows.Forms.Padding(0);
            m_SA_Temperature.Margin = new System.Windows.Forms.Padding(0);
            m_SA_Temperature.BackColor = System.Drawing.SystemColors.Window;

            m_SA_GenomeList = new GP_GenomeList();
            m_SA_GenomeList.Dock = DockStyle.Top;
            m_SA_GenomeList.BorderStyle = BorderStyle.None;
            m_SA_GenomeList.Padding = new System.Windows.Forms.Padding(0);
            m_SA_GenomeList.Margin = new System.Windows.Forms.Padding(0);
            // The annealing list holds at most 25 genomes, however many the buffered flushes add.
            m_SA_GenomeList.MaxCount = 25;
            m_SA_GenomeList.SelectionChanged += SA_GenomeList_SelectionChanged;

            m_SA_TrackDisplay = new GP_AnnealingTrackDisplay();
            m_SA_TrackDisplay.Dock = DockStyle.Fill;
            m_SA_TrackDisplay.BorderStyle = BorderStyle.None;
            m_SA_TrackDisplay.Padding = new System.Windows.Forms.Padding(0);
            m_SA_TrackDisplay.Margin = new System.Windows.Forms.Padding(0);
            // The history is assigned when a run starts, in StartSASolver.
            m_SA_TrackDisplay.History = null;

            GenomeListContainer.Content = m_SA_GenomeList.ToEto();

            FeedbackTable.Content = TableLayout.HorizontalScaled(m_SA_Temperature.ToEto(), GenomeListContainer);
            DisplayPanel.Content = m_SA_TrackDisplay.ToEto();
        }

        private void GA_Species_SelectedIndexChanged(object sender, GP_SelectedIndexEventArgs e)
        {

            // All three views are cleared first, so an empty or cleared selection leaves them
            // empty.
            if (m_GA_GenomeMap != null) { m_GA_GenomeMap.Clear(); }
            if (m_GA_GenomeList != null) { m_GA_GenomeList.Clear(); }
            if (m_GA_GenomeGraph != null) { m_GA_GenomeGraph.Clear(); }

            GP_SpeciesStatistics stats = (GP_SpeciesStatistics)sender;
            if (e.IsSelection)
            {
                // The two selected ends may come in either order; the range is inclusive of both
                // generations.
                int min_index = Math.Min(e.SelectedIndex0, e.SelectedIndex1);
                int max_index = Math.Max(e.SelectedIndex0, e.SelectedIndex1);
                List<GP_Genome> genomes = new List<GP_Genome>();
                // Every genome of every population in the range is gathered before filtering.
                for (int i = min_index; i <= max_index; i++) { genomes.AddRange(stats.GetStatistics()[i].Population); }
                if (genomes.Count == 0) { return; }

                if (GenomeDisplayFactor < 100)
                {
                    // Sorting and reversing puts the genomes in descending order of GP_Genome's
                    // own comparison before the front is kept.
                    genomes.Sort();
                    genomes.Reverse();
                    // Example: 37 genomes at 25% gives Convert.ToInt32(9.25) = 9 kept. 4 genomes
                    // at 10% rounds 0.4 to 0, which Math.Max raises to 1.
                    int count = Convert.ToInt32((0.01 * genomes.Count) * GenomeDisplayFactor);
                    count = Math.Max(count, 1);
                    if (count < genomes.Count) { genomes.RemoveRange(count, genomes.Count - count); }
                }

                if (m_GA_GenomeMap != null) { m_GA_GenomeMap.SetGenomes(genomes); }
                if (m_GA_GenomeList != null) { m_GA_GenomeList.AddGenome(genomes); }
                if (m_GA_GenomeGraph != null) { m_GA_GenomeGraph.AddGenome(genomes); }
            }
        }

        private void GA_GenomeGraph_SelectionChanged(object sender, GP_GenomeEventArgs e)
        {
            // Selecting in the graph enables Reinstate and mirrors the selection into the list,
            // which is where SelectedGenome reads from.
            ReinstateButton.Enabled = (e.SelectedGenome != null);
            if (m_GA_GenomeList != null) { m_GA_GenomeList.SelectedGenome = e.SelectedGenome; }
        }

        private void GA_GenomeList_SelectionChanged(object sender, GP_GenomeEventArgs e)
        {
            ReinstateButton.Enabled = (e.SelectedGenome != null);
            // Selecting in the list enables Reinstate and mirrors the selection into the graph.
            if (m_GA_GenomeGraph != null) { m_GA_GenomeGraph.SelectedGenome = e.SelectedGenome; }
        }

        private void SA_GenomeList_SelectionChanged(object sender, GP_GenomeEventArgs e)
        {
            ReinstateButton.Enabled = (e.SelectedGenome != null);
        }

        private void ReinstateButton_Click(object sender, EventArgs e)
        {
            // Reinstate is disabled again if the selection vanished after the button was enabled.
            GP_Genome adam = SelectedGenome;
            if (adam == null)
            {
                ReinstateButton.Enabled = false;
                return;
            }

            // The delegate is rebuilt from the current document, so inputs added or removed since
            // the run are honoured.
            CreateFitnessDelegate();
            if (m_delegate == null)
            {
                ReinstateButton.Enabled = false;
                return;
            }

            // The selected genome goes through the same delegate evaluation the runs use to leave
            // the model at their fittest genome.
            m_delegate.ComputeFitness(adam);
        }

    }
}
