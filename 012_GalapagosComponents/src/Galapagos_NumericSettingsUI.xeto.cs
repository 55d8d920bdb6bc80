/*
 * Edits a solver settings object through a panel of text boxes, a checkbox and digit scrollers,
 * grouped into generic, evolutionary and annealing options. The Solversettings setter copies
 * values into the controls while the stored object is null, and only then stores it. After that,
 * each control's change handler writes its value straight back into that same object. Controls are
 * assigned through properties whose setters attach the change handlers, so InitializeComponent
 * both builds the layout and wires the events. Load adds gradients, presets and prudery-dependent
 * wording, and subscribes to the global prudery change, which UnLoad removes again.
 */
#pragma warning disable 1591

using System;

using System.ComponentModel;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper;
using Grasshopper.Kernel;

using Eto.Forms;

namespace GalapagosComponents
{
	/// <summary>
	/// Eto panel that keeps one GP_SolverSettings instance in step with its controls. Reading
	/// Solversettings returns that instance with every edit already applied, and there is no
	/// separate commit step.
	/// </summary>
	public class Galapagos_NumericSettingsUI : Panel
	{
		
		/// <summary>
		/// Container that owns the WinForms tooltip created in InitializeComponent.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// WinForms tooltip provider used for the Grasshopper digit scrollers. The Eto controls set
		/// their own ToolTip text instead.
		/// </summary>
		internal System.Windows.Forms.ToolTip ToolTip;
		/// <summary>
		/// Backing fields for the event-wired properties at the end of the class. Assign through
		/// those properties, not these fields, or the change handlers are not attached or detached.
		/// </summary>
		private Eto.Forms.TextBox withEventsField_ThresholdValue;
		private Eto.Forms.ImageView withEventsField_MinimizeFitness;
		private Eto.Forms.ImageView withEventsField_MaximizeFitness;
		private Eto.Forms.TextBox withEventsField_TargetFitness;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_RuntimeHours;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_RuntimeMinutes;
		private Eto.Forms.CheckBox withEventsField_RuntimeLimit;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_GA_StagnantIterations;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_GA_PopulationBoost;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_GA_PopulationSize;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_GA_Maintain;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_GA_Inbreeding;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_SA_Decay;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_SA_DriftRate;
		private Grasshopper.GUI.GH_DigitScroller withEventsField_SA_Energy;
		/// <summary>
		/// Object that every change handler writes into. It is null only while the Solversettings
		/// setter fills the controls, which is how the handlers tell programmatic updates from user
		/// edits.
		/// </summary>
		private Galapagos.Solvers.GP_SolverSettings m_settings = Galapagos.Solvers.GP_SolverSettings.Default;

		/// <summary>
		/// Panel-level events are hooked before InitializeComponent. Control events are hooked by
		/// the property setters as InitializeComponent assigns each control.
		/// </summary>
		public Galapagos_NumericSettingsUI()
		{
			this.EnabledChanged += Galapagos_NumericSettingsUI_EnabledChanged;
			this.UnLoad += Galapagos_NumericSettingsUI_HandleDestroyed;
			this.Load += Galapagos_NumericSettingsUI_Load;
			this.InitializeComponent();
		}

		/// <summary>
		/// Gradients and presets are added when the panel loads. The label is set immediately and
		/// then kept current through the global event.
		/// </summary>
		private void Galapagos_NumericSettingsUI_Load(object sender, EventArgs e)
		{
			this.AssignGradients();
			this.AssignPresets();
			this.PruderyLevelChanged();
			// The global event is static, so it holds a reference to this panel until
			// HandleDestroyed removes it on UnLoad.
			Grasshopper.CentralSettings.PruderyLevelChanged += this.PruderyLevelChanged;
		}


		/// <summary>
		/// Runs on UnLoad despite its name. Pairing it with the subscription in Load stops the
		/// static event from calling into an unloaded panel.
		/// </summary>
		private void Galapagos_NumericSettingsUI_HandleDestroyed(object sender, EventArgs e)
		{
			Grasshopper.CentralSettings.PruderyLevelChanged -= this.PruderyLevelChanged;
		}

		/// <summary>
		/// Only the label text follows later prudery changes. The inbreeding presets keep the
		/// wording that AssignPresets picked at load.
		/// </summary>
		private void PruderyLevelChanged()
		{
			// None and Low keep the literal wording; every stricter level switches to the neutral
			// term.
			switch ((int)Grasshopper.CentralSettings.PruderyLevel)
			{
				case (int)GH_PruderyFilter.None:
				case (int)GH_PruderyFilter.Low:
					InbreedingLabel.Text = "Inbreeding";
					break;
				default:
					InbreedingLabel.Text = "Gene blending";
					break;
			}
		}

		/// <summary>
		/// The getter returns the live object, including all edits made since it was assigned. A
		/// null assignment falls back to GP_SolverSettings.Default, so the getter does not return
		/// null after the setter finishes.
		/// </summary>
		public Galapagos.Solvers.GP_SolverSettings Solversettings
		{
			get
			{

				return m_settings;
			}
			set
			{
				// Clearing the field first makes every change handler fired by the assignments
				// below skip its write. Populating the controls therefore cannot alter the old
				// object or the incoming one before the incoming one is fully shown.
				this.m_settings = null;
				if (value == null)
				{
					value = Galapagos.Solvers.GP_SolverSettings.Default;
				}
				// Infinite targets are shown as keywords, and Double.MinValue and MaxValue count
				// as the same extremes. Setting TargetFitness.Text fires ReevaluateTarget, which,
				// with the field null, only updates colours and the threshold box's enabled state.
				if (value.InfiniteTarget)
				{

					if (double.IsNegativeInfinity(value.Target) || value.Target == double.MinValue)
					{
						TargetFitness.Text = "Minimize";
					}
					if (double.IsPositiveInfinity(value.Target) || value.Target == double.MaxValue)
					{
						TargetFitness.Text = "Maximize";
					}
				}
				else
				{
					// A finite target is shown as its number; through ReevaluateTarget this also
					// disables the threshold box.
					TargetFitness.Text = value.Target.ToString();
				}

				// NaN means no threshold and maps to an empty box, the same encoding
				// ThresholdValue_TextChanged writes back for blank input.
				if (double.IsNaN(value.Threshold))
				{
					ThresholdValue.Text = string.Empty;
				}
				else
				{
					ThresholdValue.Text = value.Threshold.ToString();
				}

				this.RuntimeLimit.Checked = value.UseRuntimeLimit;
				// Days are folded into hours because there is no day field. A limit of 1 day, 3
				// hours and 20 minutes shows as 27 hours and 20 minutes; seconds are dropped.
				this.RuntimeHours.Value = value.RuntimeLimit.Hours + (value.RuntimeLimit.Days * 24);
				this.RuntimeMinutes.Value = value.RuntimeLimit.Minutes;

				this.GA_StagnantIterations.Value = value.GA_FruitlessLimit;
				this.GA_PopulationBoost.Value = value.GA_InitialBoost;
				this.GA_PopulationSize.Value = value.GA_InitialSize;
				this.GA_Maintain.Value = value.GA_MaintainPercentage;
				this.GA_Inbreeding.Value = value.GA_InbreedingFactor;

				this.SA_DriftRate.Value = value.SA_DriftRate;
				this.SA_Energy.Value = value.SA_InitialEnergy;
				// The scroller value is decimal while the setting is double; SA_Decay_ValueChanged
				// casts it back.
				this.SA_Decay.Value = Convert.ToDecimal(value.SA_EnergyDecay);

				// Stored last, so the handlers resume writing into this object only after every
				// control reflects it.
				this.m_settings = value;
			}
		}

		/// <summary>
		/// Each scroller gets background colours keyed to values. The i-th number in the first
		/// array pairs with the i-th colour, so both arrays must have the same length. Spans in the
		/// system colour are neutral; gold and red mark increasingly extreme values.
		/// </summary>
		private void AssignGradients()
		{
			Color gold = Color.FromArgb(255, 155, 0);
			Color red = Color.FromArgb(240, 0, 0);
			Color sys = SystemColors.Control;


			// Two-sided scale: red at 10, gold at 25, neutral from 50 to 100, then gold at 200 and
			// red at 500.
			GA_StagnantIterations.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 10, 25, 50, 100, 200, 500 },
				new Color[] { red, gold, sys, sys, gold, red }
			);

			GA_PopulationSize.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 5, 10, 20, 100, 200, 500 },
				new Color[] { red, gold, sys, sys, gold, red }
			);

			// One-sided scale that only warns toward high values: 20 is neutral, 35 gold and 50
			// red.
			GA_Maintain.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 20, 35, 50 },
				new Color[] { sys, gold, red }
			);

			GA_PopulationBoost.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 5, 20, 100 },
				new Color[] { sys, gold, red }
			);

			// The stops reach down to -100, matching the negative end of the inbreeding scroller's
			// range.
			GA_Inbreeding.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { -100, 0, 50, 80, 95, 100 },
				new Color[] { red, gold, sys, sys, gold, red }
			);

			SA_Decay.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 0.6, 0.75, 0.8, 0.98, 0.99, 1 },
				new Color[] { red, gold, sys, sys, gold, red }
			);

			// Energy only warns toward low values: 0 is red, 15 gold, and 30 and above neutral.
			SA_Energy.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 000, 15, 30 },
				new Color[] { red, gold, sys }
			);

			SA_DriftRate.DigitScroller.BackgroundGradient = new Grasshopper.GUI.Gradient.GH_Gradient(
				new double[] { 0, 10, 20, 80, 90, 100 },
				new Color[] { red, gold, sys, sys, gold, red }
			);
		}

		/// <summary>
		/// Adds named values with descriptions to each scroller's preset list. Decay, energy and
		/// drift use double literals; the evolutionary scrollers use decimal literals. Called from
		/// Load after AssignGradients.
		/// </summary>
		private void AssignPresets()
		{
			SA_Decay.Presets.AddPreset("Torpid", 0.990d, "Use in cases of low initial energy or difficult problems");
			SA_Decay.Presets.AddPreset("Vapid", 0.980d, "Use in cases of low initial energy or difficult problems");
			SA_Decay.Presets.AddPreset("Tepid", 0.950d, "This is a good default for average problems");
			SA_Decay.Presets.AddPreset("Languid", 0.900d, "This is a good default for simple problems");
			SA_Decay.Presets.AddPreset("Avid", 0.850d, "Use in cases of few possible maxima");
			SA_Decay.Presets.AddPreset("Fervid", 0.800d, "Fast cooling, you're better off using a slower schedule");
			SA_Decay.Presets.AddPreset("Rapid", 0.700d, "Very fast cooling, this is probably too low a value");

			SA_Energy.Presets.AddPreset("Searing", 100.000d, "Highest possible starting temperature, this is the recommended default");
			SA_Energy.Presets.AddPreset("Sizzling", 50.000d, "Use in cases of few possible maxima");
			SA_Energy.Presets.AddPreset("Sultry", 25.000d, "Use in cases of few possible maxima");
			SA_Energy.Presets.AddPreset("Stuffy", 10.000d, "Low temperature, use to find local solutions only");
			SA_Energy.Presets.AddPreset("Siberian", 5.0000d, "Very low temperature, use to find local solutions only");

			SA_DriftRate.Presets.AddPreset("Shatter", 100.00d, "Every gene will be shuffled every time, you probably don't want this");
			SA_DriftRate.Presets.AddPreset("Shake", 75.00d, "Whole lotta shaking going on");
			SA_DriftRate.Presets.AddPreset("Shamble", 50.00d, "Use in cases where genes are closely related");
			SA_DriftRate.Presets.AddPreset("Shuffle", 25.00d, "Use in cases where genes somewhat depend on each other");
			SA_DriftRate.Presets.AddPreset("Subdue", 0.000d, "Use in cases where genes are unrelated");

			GA_StagnantIterations.Presets.AddPreset("The Dude", 200m, "Use in cases of unpredictable solution attraction basins");
			GA_StagnantIterations.Presets.AddPreset("Relaxed", 100m, "Use in cases of lots of local maxima");
			GA_StagnantIterations.Presets.AddPreset("Calm", 050m, "Sensible default, good things take time");
			GA_StagnantIterations.Presets.AddPreset("Antsy", 020m, "Use in cases of few local maxima");
			GA_StagnantIterations.Presets.AddPreset("Fidgety", 010m, "Use in cases of obvious solutions");
			GA_StagnantIterations.Presets.AddPreset("Jittery", 005m, "Seriously, sit down and relax, it'll take longer than this to find a good solution");

			GA_PopulationSize.Presets.AddPreset("XS", 10m, "Use in cases of obvious solutions and no local maxima");
			GA_PopulationSize.Presets.AddPreset("S", 20m, "Use in cases of simple solutions and few local maxima");
			GA_PopulationSize.Presets.AddPreset("M", 35m, "Use this sensible default if you're confused");
			GA_PopulationSize.Presets.AddPreset("L", 50m, "Use in cases of multiple maxima");
			GA_PopulationSize.Presets.AddPreset("XL", 100m, "Use in cases of similar local maxima");
			GA_PopulationSize.Presets.AddPreset("Mississippi", 200m, "Use in cases of many similar local maxima");

			GA_PopulationBoost.Presets.AddPreset("Ginormous", 50m, "Use in cases of many and similar local maxima");
			GA_PopulationBoost.Presets.AddPreset("Humongous", 20m, "Use in cases of many and similar local maxima");
			GA_PopulationBoost.Presets.AddPreset("Massive", 10m, "Use in cases of similar local maxima");
			GA_PopulationBoost.Presets.AddPreset("Large", 05m, "Use when there's a few local maxima");
			GA_PopulationBoost.Presets.AddPreset("Normal", 02m, "This is a sensible default");
			GA_PopulationBoost.Presets.AddPreset("None", 01m, "Use in cases of obvious solutions");


			// Inbreeding preset names follow the prudery level current at load. The values 90, 75,
			// 50, 0 and -50 are the same in both branches; only the names and descriptions differ.
			switch ((int)Grasshopper.CentralSettings.PruderyLevel)
			{
				case (int)GH_PruderyFilter.None:
				case (int)GH_PruderyFilter.Low:
					GA_Inbreeding.Presets.AddPreset("Incestuous", 90m, "Genomes pick similar mates, incestuous mating might converge too quickly");
					GA_Inbreeding.Presets.AddPreset("Ideal", 75m, "Genomes pick mates that are not too different, not too similar");
					GA_Inbreeding.Presets.AddPreset("Borderline", 50m, "Genomes pick mates that are fairly different, use when the fitness landscape is rough");
					GA_Inbreeding.Presets.AddPreset("Questionable", 00m, "Genomes pick mates on the far end of the spectrum");
					GA_Inbreeding.Presets.AddPreset("Zoophilic", -50m, "Genomes pick very different mates, zoophilic mating will result in long runtimes");
					break;
				default:
					GA_Inbreeding.Presets.AddPreset("Low", 90m, "Genomes pick similar mates, low blending might converge too quickly");
					GA_Inbreeding.Presets.AddPreset("Ideal", 75m, "Genomes pick mates that are not too different, not too similar");
					GA_Inbreeding.Presets.AddPreset("Borderline", 50m, "Genomes pick mates that are fairly different, use when the fitness landscape is rough");
					GA_Inbreeding.Presets.AddPreset("High", 00m, "Genomes pick mates on the far end of the spectrum");
					GA_Inbreeding.Presets.AddPreset("Very high", -50m, "Genomes pick very different mates, high blending will result in long runtimes");
					break;
			}

		}

		/// <summary>
		/// Wired to the image's MouseDown, so pressing the icon acts as the click. The resulting
		/// text change runs ReevaluateTarget, which writes negative infinity into the settings.
		/// </summary>
		private void MinimizeFitness_Click(object sender, EventArgs e)
		{
			this.TargetFitness.Text = "Minimize";
		}

		/// <summary>
		/// Mirror of MinimizeFitness_Click; it leads to a positive infinite target.
		/// </summary>
		private void MaximizeFitness_Click(object sender, EventArgs e)
		{
			this.TargetFitness.Text = "Maximize";
		}

		private void TargetFitness_TextChanged(object sender, EventArgs e)
		{
			this.ReevaluateTarget();
		}

		/// <summary>
		/// Parses the target box into m_settings.Target. Minimize and Maximize, in any case, map to
		/// negative and positive infinity and enable the threshold box. Any other text that parses
		/// as a number sets a finite target and disables the threshold box, so a threshold is only
		/// editable for minimize or maximize.
		/// </summary>
		private void ReevaluateTarget()
		{
			// Empty text is marked red and leaves both Target and the threshold box as they were.
			if (TargetFitness.Text.Length == 0)
			{
				TargetFitness.BackgroundColor = Eto.Drawing.Colors.Red;
				return;
			}

			if (TargetFitness.Text.Equals("Minimize", StringComparison.OrdinalIgnoreCase))
			{
				// Rewrites the text in canonical case, so "minimize" becomes "Minimize", matching
				// what the setter and the icons display.
				TargetFitness.Text = "Minimize";
				TargetFitness.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
				ThresholdValue.Enabled = true;
				if (m_settings != null)
				{
					m_settings.Target = double.NegativeInfinity;
				}
			}
			else if (TargetFitness.Text.Equals("Maximize", StringComparison.OrdinalIgnoreCase))
			{
				TargetFitness.Text = "Maximize";
				TargetFitness.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
				ThresholdValue.Enabled = true;
				if (m_settings != null)
				{
					m_settings.Target = double.PositiveInfinity;
				}
			}
			else
			{
				double d = double.NaN;
				// GH_Convert with Secondary conversion parses the text. On failure the box turns
				// red and Target keeps its last valid value. For example, "0.25" sets Target to
				// 0.25 and disables the threshold box.
				if (GH_Convert.ToDouble(TargetFitness.Text, ref d, GH_Conversion.Secondary))
				{
					TargetFitness.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
					ThresholdValue.Enabled = false;
					if (m_settings != null)
					{
						m_settings.Target = d;
					}
				}
				else
				{
					TargetFitness.BackgroundColor = Eto.Drawing.Colors.Red;
				}
			}
		}

		/// <summary>
		/// Blank text is a valid state meaning no threshold, stored as NaN with the normal
		/// background. Text that does not parse also stores NaN but is marked red, so a bad entry
		/// never leaves an old threshold active.
		/// </summary>
		private void ThresholdValue_TextChanged(object sender, EventArgs e)
		{

			if (ThresholdValue.Text.Length == 0)
			{
				ThresholdValue.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
				if (m_settings != null)
				{
					m_settings.Threshold = double.NaN;
				}
				return;
			}

			double d = Double.NaN;
			if (GH_Convert.ToDouble(ThresholdValue.Text, ref d, GH_Conversion.Secondary))
			{
				ThresholdValue.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
				if (m_settings != null)
				{
					m_settings.Threshold = d;
				}
			}
			else
			{
				ThresholdValue.BackgroundColor = Eto.Drawing.Colors.Red;
				if (m_settings != null)
				{
					m_settings.Threshold = double.NaN;
				}
			}
		}

		/// <summary>
		/// Enables the duration scrollers only while the box is checked. Eto's Checked is nullable,
		/// so comparing with true treats an indeterminate state as off.
		/// </summary>
		private void RuntimeLimit_CheckedChanged(object sender, EventArgs e)
		{
			RuntimeHours.Enabled = RuntimeLimit.Checked == true;
			RuntimeMinutes.Enabled = RuntimeLimit.Checked == true;
			if (m_settings != null)
			{
				m_settings.UseRuntimeLimit = RuntimeLimit.Checked == true;
			}
		}

		/// <summary>
		/// Both runtime handlers rebuild the whole span from both scrollers, so a change to either
		/// keeps hours and minutes consistent. For example, 2 hours and 30 minutes give 2 ×
		/// TicksPerHour + 30 × TicksPerMinute, a TimeSpan of 2:30:00.
		/// </summary>
		private void RuntimeHours_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.RuntimeLimit = new TimeSpan(TimeSpan.TicksPerHour * Convert.ToInt32(RuntimeHours.Value)
					+ TimeSpan.TicksPerMinute * Convert.ToInt32(RuntimeMinutes.Value));
			}
		}

		private void RuntimeMinutes_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.RuntimeLimit = new TimeSpan(TimeSpan.TicksPerHour * Convert.ToInt32(RuntimeHours.Value)
					+ TimeSpan.TicksPerMinute * Convert.ToInt32(RuntimeMinutes.Value));
			}
		}

		/// <summary>
		/// The evolutionary and annealing handlers share one pattern: skip while m_settings is
		/// null, otherwise convert the scroller's decimal to the setting's type. Convert.ToInt32
		/// rounds a decimal to the nearest integer, with halves going to the even neighbour.
		/// </summary>
		private void GA_StagnantIterations_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.GA_FruitlessLimit = Convert.ToInt32(GA_StagnantIterations.Value);
			}
		}

		private void GA_PopulationSize_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.GA_InitialSize = Convert.ToInt32(GA_PopulationSize.Value);
			}
		}

		private void GA_PopulationBoost_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.GA_InitialBoost = Convert.ToInt32(GA_PopulationBoost.Value);
			}
		}

		private void GA_Maintain_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.GA_MaintainPercentage = Convert.ToInt32(GA_Maintain.Value);
			}
		}

		private void GA_Inbreeding_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.GA_InbreedingFactor = Convert.ToInt32(GA_Inbreeding.Value);
			}
		}

		private void SA_Energy_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.SA_InitialEnergy = Convert.ToInt32(SA_Energy.Value);
			}
		}

		private void SA_DriftRate_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.SA_DriftRate = Convert.ToInt32(SA_DriftRate.Value);
			}
		}

		/// <summary>
		/// Decay keeps its fraction, so it is cast to double instead of rounded to an integer.
		/// </summary>
		private void SA_Decay_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
		{
			if (m_settings != null)
			{
				m_settings.SA_EnergyDecay = (double)SA_Decay.Value;
			}
		}

		/// <summary>
		/// Copies the panel's Enabled state onto each control. The duration scrollers also require
		/// the runtime checkbox to be ticked.
		/// </summary>
		private void Galapagos_NumericSettingsUI_EnabledChanged(object sender, EventArgs e)
		{
			this.MinimizeFitness.Enabled = this.Enabled;
			this.MaximizeFitness.Enabled = this.Enabled;
			this.TargetFitness.Enabled = this.Enabled;
			// The threshold box is enabled unconditionally here. ReevaluateTarget below disables
			// it again when the target is a finite number.
			this.ThresholdValue.Enabled = this.Enabled;
			this.RuntimeLimit.Enabled = this.Enabled;
			this.RuntimeHours.Enabled = this.Enabled && RuntimeLimit.Checked == true;
			this.RuntimeMinutes.Enabled = this.Enabled && RuntimeLimit.Checked == true;
			this.GA_StagnantIterations.Enabled = this.Enabled;
			this.GA_PopulationSize.Enabled = this.Enabled;
			this.GA_PopulationBoost.Enabled = this.Enabled;
			this.GA_Maintain.Enabled = this.Enabled;
			this.GA_Inbreeding.Enabled = this.Enabled;
			this.SA_Energy.Enabled = this.Enabled;
			this.SA_Decay.Enabled = this.Enabled;
			this.SA_DriftRate.Enabled = this.Enabled;

			if (this.Enabled)
			{
				this.ReevaluateTarget();
			}
		}
		/// <summary>
		/// Creates every control, assigning the event-wired ones through their properties so their
		/// change handlers are attached. It then sets ranges, defaults, suffixes and tooltips, and
		/// nests three group boxes in stack and table layouts. Grasshopper scrollers and separators
		/// enter the Eto layouts through ToEto(). The label locals are used only by those layouts.
		/// Values set here are defaults that a later Solversettings assignment overwrites.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Label lblSA_Temp = null;
			Label lblSA_Cooling = null;
			Label lblSA_DriftRate = null;
			Label lblGA_StagnantIterations = null;
			Label lblGA_Maintain = null;
			Label lblGA_PopulationBoost = null;
			Label lblGA_PopulationSize = null;
			Label lblGeneric_RuntimeLimit = null;
			Label lblGeneric_MaxDuration = null;
			Label lblGeneric_Target = null;
			Label lblGeneric_Threshold = null;
			this.AnnealingGroup = new Eto.Forms.GroupBox();
			this.GH_HorizontalSeparator3 = new Grasshopper.GUI.GH_HorizontalSeparator();
			this.SA_Energy = new Grasshopper.GUI.GH_DigitScroller();
			this.SA_Decay = new Grasshopper.GUI.GH_DigitScroller();
			this.SA_DriftRate = new Grasshopper.GUI.GH_DigitScroller();
			this.GAGroup = new Eto.Forms.GroupBox();
			this.GA_Inbreeding = new Grasshopper.GUI.GH_DigitScroller();
			this.InbreedingLabel = new Eto.Forms.Label();
			this.GA_Maintain = new Grasshopper.GUI.GH_DigitScroller();
			this.GH_HorizontalSeparator2 = new Grasshopper.GUI.GH_HorizontalSeparator();
			this.GA_PopulationSize = new Grasshopper.GUI.GH_DigitScroller();
			this.GA_StagnantIterations = new Grasshopper.GUI.GH_DigitScroller();
			this.GA_PopulationBoost = new Grasshopper.GUI.GH_DigitScroller();
			this.GenericGroup = new Eto.Forms.GroupBox();
			this.RuntimeMinutes = new Grasshopper.GUI.GH_DigitScroller();
			this.RuntimeHours = new Grasshopper.GUI.GH_DigitScroller();
			this.ThresholdValue = new Eto.Forms.TextBox();
			this.GH_HorizontalSeparator1 = new Grasshopper.GUI.GH_HorizontalSeparator();
			this.RuntimeLimit = new Eto.Forms.CheckBox();
			this.TargetFitness = new Eto.Forms.TextBox();
			this.MaximizeFitness = new Eto.Forms.ImageView();
			this.MinimizeFitness = new Eto.Forms.ImageView();
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			lblSA_Temp = new Eto.Forms.Label();
			lblSA_Cooling = new Eto.Forms.Label();
			lblSA_DriftRate = new Eto.Forms.Label();
			lblGA_StagnantIterations = new Eto.Forms.Label();
			lblGA_Maintain = new Eto.Forms.Label();
			lblGA_PopulationBoost = new Eto.Forms.Label();
			lblGA_PopulationSize = new Eto.Forms.Label();
			lblGeneric_RuntimeLimit = new Eto.Forms.Label();
			lblGeneric_MaxDuration = new Eto.Forms.Label();
			lblGeneric_Target = new Eto.Forms.Label();
			lblGeneric_Threshold = new Eto.Forms.Label();
			this.AnnealingGroup.Padding = 5;
			this.AnnealingGroup.Text = "Annealing Solver";
			this.GH_HorizontalSeparator3.DisplayMode = Grasshopper.GUI.GH_SeparatorDisplay.Etched;
			this.GH_HorizontalSeparator3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GH_HorizontalSeparator3.Location = new System.Drawing.Point(0, 40);
			this.GH_HorizontalSeparator3.Margin = new System.Windows.Forms.Padding(0);
			this.GH_HorizontalSeparator3.Name = "GH_HorizontalSeparator3";
			this.GH_HorizontalSeparator3.Size = new System.Drawing.Size(253, 10);
			this.GH_HorizontalSeparator3.TabIndex = 23;
			this.SA_Energy.AllowRadixDrag = true;
			this.SA_Energy.AllowTextInput = true;
			this.SA_Energy.DecimalPlaces = 0;
			this.SA_Energy.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.SA_Energy.Digits = 3;
			this.SA_Energy.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SA_Energy.Location = new System.Drawing.Point(126, 1);
			this.SA_Energy.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.SA_Energy.MaximumValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.SA_Energy.MinimumValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.SA_Energy.Name = "SA_Energy";
			this.SA_Energy.Prefix = null;
			this.SA_Energy.Radix = -1;
			this.SA_Energy.ShowTextInputOnDoubleClick = true;
			this.SA_Energy.ShowTextInputOnKeyDown = true;
			this.SA_Energy.Size = new System.Drawing.Size(127, 19);
			this.SA_Energy.Suffix = "%";
			this.SA_Energy.TabIndex = 22;
			this.ToolTip.SetToolTip(SA_Energy, "Initial energy state (logarithmic percentage)");
			this.SA_Energy.Value = new decimal(new int[] { 100, 0, 0, 0 });
			lblSA_Temp.Text = "Temperature";
			lblSA_Temp.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			lblSA_Temp.TextAlignment = Eto.Forms.TextAlignment.Right;
			this.SA_Decay.AllowRadixDrag = false;
			this.SA_Decay.AllowTextInput = true;
			this.SA_Decay.DecimalPlaces = 4;
			this.SA_Decay.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.SA_Decay.Digits = 5;
			this.SA_Decay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SA_Decay.Location = new System.Drawing.Point(126, 21);
			this.SA_Decay.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.SA_Decay.MaximumValue = new decimal(new int[] { 9999, 0, 0, 262144 });
			this.SA_Decay.MinimumValue = new decimal(new int[] { 1, 0, 0, 131072 });
			this.SA_Decay.Name = "SA_Decay";
			this.SA_Decay.Prefix = null;
			this.SA_Decay.Radix = 1;
			this.SA_Decay.ShowTextInputOnDoubleClick = true;
			this.SA_Decay.ShowTextInputOnKeyDown = true;
			this.SA_Decay.Size = new System.Drawing.Size(127, 19);
			this.SA_Decay.Suffix = "×";
			this.SA_Decay.TabIndex = 20;
			this.ToolTip.SetToolTip(SA_Decay, "Decay factor for energy at every new jump");
			this.SA_Decay.Value = new decimal(new int[] { 9500, 0, 0, 262144 });
			lblSA_Cooling.Text = "Cooling";
			lblSA_Cooling.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblSA_Cooling.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.SA_DriftRate.AllowRadixDrag = true;
			this.SA_DriftRate.AllowTextInput = true;
			this.SA_DriftRate.DecimalPlaces = 0;
			this.SA_DriftRate.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.SA_DriftRate.Digits = 3;
			this.SA_DriftRate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SA_DriftRate.Location = new System.Drawing.Point(126, 51);
			this.SA_DriftRate.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.SA_DriftRate.MaximumValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.SA_DriftRate.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.SA_DriftRate.Name = "SA_DriftRate";
			this.SA_DriftRate.Prefix = null;
			this.SA_DriftRate.Radix = -1;
			this.SA_DriftRate.ShowTextInputOnDoubleClick = true;
			this.SA_DriftRate.ShowTextInputOnKeyDown = true;
			this.SA_DriftRate.Size = new System.Drawing.Size(127, 19);
			this.SA_DriftRate.Suffix = "%";
			this.SA_DriftRate.TabIndex = 14;
			this.ToolTip.SetToolTip(SA_DriftRate, "Chances that a lattice jump includes an additional dimension");
			this.SA_DriftRate.Value = new decimal(new int[] { 20, 0, 0, 0 });
			lblSA_DriftRate.Text = "Drift Rate";
			lblSA_DriftRate.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblSA_DriftRate.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.GAGroup.Padding = 5;
			this.GAGroup.Text = "Evolutionary Solver";
			this.GA_Inbreeding.AllowRadixDrag = true;
			this.GA_Inbreeding.AllowTextInput = true;
			this.GA_Inbreeding.DecimalPlaces = 0;
			this.GA_Inbreeding.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.GA_Inbreeding.Digits = 3;
			this.GA_Inbreeding.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GA_Inbreeding.Location = new System.Drawing.Point(126, 91);
			this.GA_Inbreeding.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.GA_Inbreeding.MaximumValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.GA_Inbreeding.MinimumValue = new decimal(new int[] { 100, 0, 0, -2147483648 });
			this.GA_Inbreeding.Name = "GA_Inbreeding";
			this.GA_Inbreeding.Prefix = null;
			this.GA_Inbreeding.Radix = -1;
			this.GA_Inbreeding.ShowTextInputOnDoubleClick = true;
			this.GA_Inbreeding.ShowTextInputOnKeyDown = true;
			this.GA_Inbreeding.Size = new System.Drawing.Size(127, 19);
			this.GA_Inbreeding.Suffix = "%";
			this.GA_Inbreeding.TabIndex = 20;
			this.ToolTip.SetToolTip(GA_Inbreeding, "Inbreeding factor (-100% is fully zoo-philic, +100% is fully incestuous)");
			this.GA_Inbreeding.Value = new decimal(new int[] { 75, 0, 0, 0 });
			this.InbreedingLabel.Text = "Inbreeding";
			this.InbreedingLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
			this.InbreedingLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.GA_Maintain.AllowRadixDrag = true;
			this.GA_Maintain.AllowTextInput = true;
			this.GA_Maintain.DecimalPlaces = 0;
			this.GA_Maintain.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.GA_Maintain.Digits = 3;
			this.GA_Maintain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GA_Maintain.Location = new System.Drawing.Point(126, 71);
			this.GA_Maintain.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.GA_Maintain.MaximumValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.GA_Maintain.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.GA_Maintain.Name = "GA_Maintain";
			this.GA_Maintain.Prefix = null;
			this.GA_Maintain.Radix = -1;
			this.GA_Maintain.ShowTextInputOnDoubleClick = true;
			this.GA_Maintain.ShowTextInputOnKeyDown = true;
			this.GA_Maintain.Size = new System.Drawing.Size(127, 19);
			this.GA_Maintain.Suffix = "%";
			this.GA_Maintain.TabIndex = 18;
			this.ToolTip.SetToolTip(GA_Maintain, "Specifies what percentage of individuals can be carried over to a new generation");
			this.GA_Maintain.Value = new decimal(new int[] { 5, 0, 0, 0 });
			lblGA_Maintain.Text = "Maintain";
			lblGA_Maintain.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGA_Maintain.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.GH_HorizontalSeparator2.DisplayMode = Grasshopper.GUI.GH_SeparatorDisplay.Etched;
			this.GH_HorizontalSeparator2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GH_HorizontalSeparator2.Location = new System.Drawing.Point(0, 60);
			this.GH_HorizontalSeparator2.Margin = new System.Windows.Forms.Padding(0);
			this.GH_HorizontalSeparator2.Name = "GH_HorizontalSeparator2";
			this.GH_HorizontalSeparator2.Size = new System.Drawing.Size(253, 10);
			this.GH_HorizontalSeparator2.TabIndex = 16;
			lblGA_PopulationBoost.Text = "Initial Boost";
			lblGA_PopulationBoost.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGA_PopulationBoost.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.GA_PopulationSize.AllowRadixDrag = true;
			this.GA_PopulationSize.AllowTextInput = true;
			this.GA_PopulationSize.DecimalPlaces = 0;
			this.GA_PopulationSize.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.GA_PopulationSize.Digits = 5;
			this.GA_PopulationSize.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GA_PopulationSize.Location = new System.Drawing.Point(126, 21);
			this.GA_PopulationSize.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.GA_PopulationSize.MaximumValue = new decimal(new int[] { 10000, 0, 0, 0 });
			this.GA_PopulationSize.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.GA_PopulationSize.Name = "GA_PopulationSize";
			this.GA_PopulationSize.Prefix = null;
			this.GA_PopulationSize.Radix = -1;
			this.GA_PopulationSize.ShowTextInputOnDoubleClick = true;
			this.GA_PopulationSize.ShowTextInputOnKeyDown = true;
			this.GA_PopulationSize.Size = new System.Drawing.Size(127, 19);
			this.GA_PopulationSize.Suffix = "";
			this.GA_PopulationSize.TabIndex = 14;
			this.ToolTip.SetToolTip(GA_PopulationSize, "Number of individuals per generation");
			this.GA_PopulationSize.Value = new decimal(new int[] { 50, 0, 0, 0 });
			this.GA_StagnantIterations.AllowRadixDrag = true;
			this.GA_StagnantIterations.AllowTextInput = true;
			this.GA_StagnantIterations.DecimalPlaces = 0;
			this.GA_StagnantIterations.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.GA_StagnantIterations.Digits = 5;
			this.GA_StagnantIterations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GA_StagnantIterations.Location = new System.Drawing.Point(126, 1);
			this.GA_StagnantIterations.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.GA_StagnantIterations.MaximumValue = new decimal(new int[] { 10000, 0, 0, 0 });
			this.GA_StagnantIterations.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.GA_StagnantIterations.Name = "GA_StagnantIterations";
			this.GA_StagnantIterations.Prefix = null;
			this.GA_StagnantIterations.Radix = -1;
			this.GA_StagnantIterations.ShowTextInputOnDoubleClick = true;
			this.GA_StagnantIterations.ShowTextInputOnKeyDown = true;
			this.GA_StagnantIterations.Size = new System.Drawing.Size(127, 19);
			this.GA_StagnantIterations.Suffix = "";
			this.GA_StagnantIterations.TabIndex = 1;
			this.ToolTip.SetToolTip(GA_StagnantIterations, "Maximum number of stagnant generations before the solver aborts");
			this.GA_StagnantIterations.Value = new decimal(new int[] { 50, 0, 0, 0 });
			lblGA_StagnantIterations.Text = "Max. Stagnant";
			lblGA_StagnantIterations.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGA_StagnantIterations.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			lblGA_PopulationSize.Text = "Population";
			lblGA_PopulationSize.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGA_PopulationSize.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.GA_PopulationBoost.AllowRadixDrag = true;
			this.GA_PopulationBoost.AllowTextInput = true;
			this.GA_PopulationBoost.DecimalPlaces = 0;
			this.GA_PopulationBoost.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.GA_PopulationBoost.Digits = 5;
			this.GA_PopulationBoost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GA_PopulationBoost.Location = new System.Drawing.Point(126, 41);
			this.GA_PopulationBoost.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.GA_PopulationBoost.MaximumValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.GA_PopulationBoost.MinimumValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.GA_PopulationBoost.Name = "GA_PopulationBoost";
			this.GA_PopulationBoost.Prefix = null;
			this.GA_PopulationBoost.Radix = -1;
			this.GA_PopulationBoost.ShowTextInputOnDoubleClick = true;
			this.GA_PopulationBoost.ShowTextInputOnKeyDown = true;
			this.GA_PopulationBoost.Size = new System.Drawing.Size(127, 19);
			this.GA_PopulationBoost.Suffix = "×";
			this.GA_PopulationBoost.TabIndex = 13;
			this.ToolTip.SetToolTip(GA_PopulationBoost, "Population multiplication factor for first generation");
			this.GA_PopulationBoost.Value = new decimal(new int[] { 2, 0, 0, 0 });
			this.GenericGroup.Padding = 5;
			this.GenericGroup.Text = "Generic";
			lblGeneric_MaxDuration.Text = "Max. Duration";
			lblGeneric_MaxDuration.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGeneric_MaxDuration.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			lblGeneric_RuntimeLimit.Text = "Runtime Limit";
			lblGeneric_RuntimeLimit.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGeneric_RuntimeLimit.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.RuntimeMinutes.AllowRadixDrag = true;
			this.RuntimeMinutes.AllowTextInput = true;
			this.RuntimeMinutes.DecimalPlaces = 0;
			this.RuntimeMinutes.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.RuntimeMinutes.Digits = 2;
			this.RuntimeMinutes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.RuntimeMinutes.Location = new System.Drawing.Point(126, 91);
			this.RuntimeMinutes.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.RuntimeMinutes.MaximumValue = new decimal(new int[] { 59, 0, 0, 0 });
			this.RuntimeMinutes.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.RuntimeMinutes.Name = "RuntimeMinutes";
			this.RuntimeMinutes.Prefix = null;
			this.RuntimeMinutes.Radix = -1;
			this.RuntimeMinutes.ShowTextInputOnDoubleClick = true;
			this.RuntimeMinutes.ShowTextInputOnKeyDown = true;
			this.RuntimeMinutes.Size = new System.Drawing.Size(127, 19);
			this.RuntimeMinutes.Suffix = "Minutes";
			this.RuntimeMinutes.TabIndex = 1;
			this.ToolTip.SetToolTip(RuntimeMinutes, "Specifies the number of minutes of the runtime limit");
			this.RuntimeMinutes.Value = new decimal(new int[] { 0, 0, 0, 0 });
			this.RuntimeHours.AllowRadixDrag = true;
			this.RuntimeHours.AllowTextInput = true;
			this.RuntimeHours.DecimalPlaces = 0;
			this.RuntimeHours.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Left;
			this.RuntimeHours.Digits = 2;
			this.RuntimeHours.Dock = System.Windows.Forms.DockStyle.Fill;
			this.RuntimeHours.Location = new System.Drawing.Point(126, 71);
			this.RuntimeHours.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.RuntimeHours.MaximumValue = new decimal(new int[] { 99, 0, 0, 0 });
			this.RuntimeHours.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
			this.RuntimeHours.Name = "RuntimeHours";
			this.RuntimeHours.Prefix = null;
			this.RuntimeHours.Radix = -1;
			this.RuntimeHours.ShowTextInputOnDoubleClick = true;
			this.RuntimeHours.ShowTextInputOnKeyDown = true;
			this.RuntimeHours.Size = new System.Drawing.Size(127, 19);
			this.RuntimeHours.Suffix = "Hours";
			this.RuntimeHours.TabIndex = 0;
			this.ToolTip.SetToolTip(RuntimeHours, "Specifies the number of hours of the runtime limit");
			this.RuntimeHours.Value = new decimal(new int[] { 24, 0, 0, 0 });
			lblGeneric_Target.Text = "Fitness";
			lblGeneric_Target.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGeneric_Target.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			lblGeneric_Threshold.Text = "Threshold";
			lblGeneric_Threshold.TextAlignment = Eto.Forms.TextAlignment.Right;
			lblGeneric_Threshold.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			this.ThresholdValue.ToolTip = "Acceptable fitness (leave blank to disable)";
			this.GH_HorizontalSeparator1.DisplayMode = Grasshopper.GUI.GH_SeparatorDisplay.Etched;
			this.GH_HorizontalSeparator1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GH_HorizontalSeparator1.Location = new System.Drawing.Point(0, 40);
			this.GH_HorizontalSeparator1.Margin = new System.Windows.Forms.Padding(0);
			this.GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
			this.GH_HorizontalSeparator1.Size = new System.Drawing.Size(253, 10);
			this.GH_HorizontalSeparator1.TabIndex = 12;
			this.RuntimeLimit.Checked = true;
			this.RuntimeLimit.Text = "Enable";
			this.RuntimeLimit.ToolTip = "Abort solutions after the specified time has passed";
			this.TargetFitness.ShowBorder = false;
			this.TargetFitness.Width = 85;
			this.TargetFitness.ToolTip = "Fitness goal value";
			this.MaximizeFitness.Cursor = Eto.Forms.Cursors.Pointer;
			this.MaximizeFitness.Image = EtoResources.Target_Maximize;
			this.MaximizeFitness.Size = new Eto.Drawing.Size(18, 16);
			this.MaximizeFitness.ToolTip = "Maximize fitness";
			this.MinimizeFitness.Cursor = Eto.Forms.Cursors.Pointer;
			this.MinimizeFitness.Image = EtoResources.Target_Minimize;
			this.MinimizeFitness.Size = new Eto.Drawing.Size(18, 16);
			this.MinimizeFitness.ToolTip = "Minimize fitness";
			this.ToolTip.AutoPopDelay = 32000;
			this.ToolTip.InitialDelay = 500;
			this.ToolTip.ReshowDelay = 100;
			this.GenericGroup.Content = new Eto.Forms.StackLayout { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2, Items = { new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGeneric_Target, true), new Eto.Forms.TableCell(Eto.Forms.TableLayout.Horizontal(new Eto.Forms.TableCell(MinimizeFitness), new Eto.Forms.TableCell(TargetFitness, true), new Eto.Forms.TableCell(MaximizeFitness)), true)), new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGeneric_Threshold), new Eto.Forms.TableCell(ThresholdValue)) } }, this.GH_HorizontalSeparator1.ToEto(), new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGeneric_RuntimeLimit, true), new Eto.Forms.TableCell(RuntimeLimit, true)), new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGeneric_MaxDuration), new Eto.Forms.TableCell(new Eto.Forms.TableLayout(true, this.RuntimeHours.ToEto(), this.RuntimeMinutes.ToEto()) { Spacing = new Eto.Drawing.Size(2, 2) })) } }
			}};
			this.GAGroup.Content = new Eto.Forms.StackLayout { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2, Items = { new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGA_StagnantIterations, true), new Eto.Forms.TableCell(this.GA_StagnantIterations.ToEto(), true)), new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGA_PopulationSize), this.GA_PopulationSize.ToEto()), new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGA_PopulationBoost), this.GA_PopulationBoost.ToEto()) } }, this.GH_HorizontalSeparator2.ToEto(), new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblGA_Maintain, true), new Eto.Forms.TableCell(this.GA_Maintain.ToEto(), true)), new Eto.Forms.TableRow(new Eto.Forms.TableCell(this.InbreedingLabel), this.GA_Inbreeding.ToEto()) } }
			}};
			this.AnnealingGroup.Content = new Eto.Forms.StackLayout { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2, Items = { new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblSA_Temp, true), new Eto.Forms.TableCell(this.SA_Energy.ToEto(), true)), new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblSA_Cooling), this.SA_Decay.ToEto()) } }, this.GH_HorizontalSeparator3.ToEto(), new Eto.Forms.TableLayout { Spacing = new Eto.Drawing.Size(2, 2), Rows = { new Eto.Forms.TableRow(new Eto.Forms.TableCell(lblSA_DriftRate, true), new Eto.Forms.TableCell(this.SA_DriftRate.ToEto(), true)) } }
			}};
	this.Content = new Eto.Forms.StackLayout { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 10, Items = { GenericGroup, GAGroup, AnnealingGroup }};
	}internal Eto.Forms.TextBox ThresholdValue {
				get {
					return withEventsField_ThresholdValue;
				}
				// Moves the TextChanged handler from the old box to the new one. Replacing the
				// control therefore never leaves a handler on a detached box, and reassigning the
				// same box leaves exactly one handler.
				set {
					if (withEventsField_ThresholdValue != null)
					{
						withEventsField_ThresholdValue.TextChanged -= ThresholdValue_TextChanged;
					}
					withEventsField_ThresholdValue = value;
					if (withEventsField_ThresholdValue != null)
					{
						withEventsField_ThresholdValue.TextChanged += ThresholdValue_TextChanged;
					}
				}
			}internal Eto.Forms.ImageView MinimizeFitness {
				get {
					return withEventsField_MinimizeFitness;
				}
				// Same detach-then-attach pattern, on MouseDown instead of a click event.
				set {
					if (withEventsField_MinimizeFitness != null)
					{
						withEventsField_MinimizeFitness.MouseDown -= MinimizeFitness_Click;
					}
					withEventsField_MinimizeFitness = value;
					if (withEventsField_MinimizeFitness != null)
					{
						withEventsField_MinimizeFitness.MouseDown += MinimizeFitness_Click;
					}
				}
			}internal Eto.Forms.ImageView MaximizeFitness {
				get {
					return withEventsField_MaximizeFitness;
				}
				set {
					if (withEventsField_MaximizeFitness != null)
					{
						withEventsField_MaximizeFitness.MouseDown -= MaximizeFitness_Click;
					}
					withEventsField_MaximizeFitness = value;
					if (withEventsField_MaximizeFitness != null)
					{
						withEventsField_MaximizeFitness.MouseDown += MaximizeFitness_Click;
					}
				}
			}internal Eto.Forms.TextBox TargetFitness {
				get {
					return withEventsField_TargetFitness;
				}
				set {
					if (withEventsField_TargetFitness != null)
					{
						withEventsField_TargetFitness.TextChanged -= TargetFitness_TextChanged;
					}
					withEventsField_TargetFitness = value;
					if (withEventsField_TargetFitness != null)
					{
						withEventsField_TargetFitness.TextChanged += TargetFitness_TextChanged;
					}
				}
			}internal Eto.Forms.GroupBox GenericGroup;
		/// <summary>
		/// Separators are plain fields because they have no events to wire.
		/// </summary>
		internal Grasshopper.GUI.GH_HorizontalSeparator GH_HorizontalSeparator1;
		internal Grasshopper.GUI.GH_DigitScroller RuntimeHours {
			get {
				return withEventsField_RuntimeHours;
			}
			// Same handler-swapping pattern as the text boxes; every scroller property below
			// follows it with its own ValueChanged handler.
			set {
				if (withEventsField_RuntimeHours != null) {
					withEventsField_RuntimeHours.ValueChanged -= RuntimeHours_ValueChanged;
				}
				withEventsField_RuntimeHours = value;
				if (withEventsField_RuntimeHours != null) {
					withEventsField_RuntimeHours.ValueChanged += RuntimeHours_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller RuntimeMinutes {
			get {
				return withEventsField_RuntimeMinutes;
			}
			set {
				if (withEventsField_RuntimeMinutes != null) {
					withEventsField_RuntimeMinutes.ValueChanged -= RuntimeMinutes_ValueChanged;
				}
				withEventsField_RuntimeMinutes = value;
				if (withEventsField_RuntimeMinutes != null) {
					withEventsField_RuntimeMinutes.ValueChanged += RuntimeMinutes_ValueChanged;
				}
			}
		}internal Eto.Forms.CheckBox RuntimeLimit {
				get {
					return withEventsField_RuntimeLimit;
				}
				// Swaps CheckedChanged in the same way, so RuntimeLimit_CheckedChanged stays
				// attached to whichever checkbox is current.
				set {
					if (withEventsField_RuntimeLimit != null)
					{
						withEventsField_RuntimeLimit.CheckedChanged -= RuntimeLimit_CheckedChanged;
					}
					withEventsField_RuntimeLimit = value;
					if (withEventsField_RuntimeLimit != null)
					{
						withEventsField_RuntimeLimit.CheckedChanged += RuntimeLimit_CheckedChanged;
					}
				}
			}internal Eto.Forms.GroupBox GAGroup;
		internal Grasshopper.GUI.GH_DigitScroller GA_StagnantIterations {
			get {
				return withEventsField_GA_StagnantIterations;
			}
			set {
				if (withEventsField_GA_StagnantIterations != null) {
					withEventsField_GA_StagnantIterations.ValueChanged -= GA_StagnantIterations_ValueChanged;
				}
				withEventsField_GA_StagnantIterations = value;
				if (withEventsField_GA_StagnantIterations != null) {
					withEventsField_GA_StagnantIterations.ValueChanged += GA_StagnantIterations_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller GA_PopulationBoost {
			get {
				return withEventsField_GA_PopulationBoost;
			}
			set {
				if (withEventsField_GA_PopulationBoost != null) {
					withEventsField_GA_PopulationBoost.ValueChanged -= GA_PopulationBoost_ValueChanged;
				}
				withEventsField_GA_PopulationBoost = value;
				if (withEventsField_GA_PopulationBoost != null) {
					withEventsField_GA_PopulationBoost.ValueChanged += GA_PopulationBoost_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller GA_PopulationSize {
			get {
				return withEventsField_GA_PopulationSize;
			}
			set {
				if (withEventsField_GA_PopulationSize != null) {
					withEventsField_GA_PopulationSize.ValueChanged -= GA_PopulationSize_ValueChanged;
				}
				withEventsField_GA_PopulationSize = value;
				if (withEventsField_GA_PopulationSize != null) {
					withEventsField_GA_PopulationSize.ValueChanged += GA_PopulationSize_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller GA_Maintain {
			get {
				return withEventsField_GA_Maintain;
			}
			set {
				if (withEventsField_GA_Maintain != null) {
					withEventsField_GA_Maintain.ValueChanged -= GA_Maintain_ValueChanged;
				}
				withEventsField_GA_Maintain = value;
				if (withEventsField_GA_Maintain != null) {
					withEventsField_GA_Maintain.ValueChanged += GA_Maintain_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_HorizontalSeparator GH_HorizontalSeparator2;
		internal Grasshopper.GUI.GH_DigitScroller GA_Inbreeding {
			get {
				return withEventsField_GA_Inbreeding;
			}
			set {
				if (withEventsField_GA_Inbreeding != null) {
					withEventsField_GA_Inbreeding.ValueChanged -= GA_Inbreeding_ValueChanged;
				}
				withEventsField_GA_Inbreeding = value;
				if (withEventsField_GA_Inbreeding != null) {
					withEventsField_GA_Inbreeding.ValueChanged += GA_Inbreeding_ValueChanged;
				}
			}
		}internal Eto.Forms.GroupBox AnnealingGroup;
		internal Grasshopper.GUI.GH_DigitScroller SA_Decay {
			get {
				return withEventsField_SA_Decay;
			}
			set {
				if (withEventsField_SA_Decay != null) {
					withEventsField_SA_Decay.ValueChanged -= SA_Decay_ValueChanged;
				}
				withEventsField_SA_Decay = value;
				if (withEventsField_SA_Decay != null) {
					withEventsField_SA_Decay.ValueChanged += SA_Decay_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller SA_DriftRate {
			get {
				return withEventsField_SA_DriftRate;
			}
			set {
				if (withEventsField_SA_DriftRate != null) {
					withEventsField_SA_DriftRate.ValueChanged -= SA_DriftRate_ValueChanged;
				}
				withEventsField_SA_DriftRate = value;
				if (withEventsField_SA_DriftRate != null) {
					withEventsField_SA_DriftRate.ValueChanged += SA_DriftRate_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_DigitScroller SA_Energy {
			get {
				return withEventsField_SA_Energy;
			}
			set {
				if (withEventsField_SA_Energy != null) {
					withEventsField_SA_Energy.ValueChanged -= SA_Energy_ValueChanged;
				}
				withEventsField_SA_Energy = value;
				if (withEventsField_SA_Energy != null) {
					withEventsField_SA_Energy.ValueChanged += SA_Energy_ValueChanged;
				}
			}
		}internal Grasshopper.GUI.GH_HorizontalSeparator GH_HorizontalSeparator3;
		/// <summary>
		/// Kept as a field, unlike the other labels, because PruderyLevelChanged rewrites its text
		/// after the layout is built.
		/// </summary>
		internal Eto.Forms.Label InbreedingLabel;
}
}
