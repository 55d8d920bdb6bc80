/*
 * Records timed snapshots of the numbers that flow through a floating parameter, for display over
 * a sliding time window. On each data collection, every item across all branches is flattened into
 * one array, stamped with the current time and appended to a VT_Recording. Samples older than the
 * period are then trimmed. The recording restarts whenever the number of values per sample
 * changes. Period, update rate, domain and colour are set from the context menu and are stored in,
 * and restored from, the archive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GH_IO.Serialization;

using Rhino.Geometry;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
	public class GH_ValueTracker : GH_Param<GH_Number>
	{
		internal Color m_graphcolour = Color.FromArgb(255, 155, 0);
		internal bool m_autodomain = true;
		internal Interval m_domain = new Interval(0.0, 1.0);
		/// <summary>
		/// Window length in seconds; CleanRecording multiplies it by TimeSpan.TicksPerSecond.
		/// </summary>
		internal int m_period = 10;
		/// <summary>
		/// Update interval in milliseconds, as carried by the menu Tags; zero or less shows as "No
		/// updates".
		/// </summary>
		internal int m_update = 25;
		/// <summary>
		/// Null until the first collection, and dropped again when the sample width changes.
		/// </summary>
		VT_Recording m_recording;

		public override void CreateAttributes()
		{
			m_attributes = new GH_ValueTrackerAttributes(this);
		}

		/// <summary>
		/// Create a new GH_ValueTracker
		/// </summary>
		public GH_ValueTracker() :
		  base(new GH_InstanceDescription("Value Tracker", "Tracker", "Track a collection of numeric values over time", "Display", "Graphs"))
		{
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			get { return new Guid("{615367B4-C9D0-4cb7-986C-CB861226136F}"); }
		}
		protected override Bitmap Icon
		{
			get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ValueTracker_24x24; }
		}

		/// <summary>
		/// This parameter registers itself as a 'floating' type.
		/// </summary>
		public override GH_ParamKind Kind
		{
			get { return GH_ParamKind.floating; }
		}
		public override string TypeName
		{
			get { return "Timed numbers"; }
		}
		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
		}

		/// <summary>
		/// Gets or sets the period length.
		/// </summary>
		public int Period
		{
			get { return m_period; }
			set { m_period = value; }
		}
		/// <summary>
		/// Gets or sets the update frequency.
		/// </summary>
		public int UpdateFrequency
		{
			get { return m_update; }
			set { m_update = value; }
		}
		/// <summary>
		/// Gets or sets the graph domain. If auto-domain is enabled, this
		/// parameter will not be used.
		/// </summary>
		public Interval Domain
		{
			get { return m_domain; }
			set { m_domain = value; }
		}
		/// <summary>
		/// Gets or sets the auto-domain setting.
		/// </summary>
		public bool AutoDomain
		{
			get { return m_autodomain; }
			set { m_autodomain = value; }
		}
		/// <summary>
		/// Gets or sets the graph colour.
		/// </summary>
		public Color GraphColour
		{
			get { return m_graphcolour; }
			set { m_graphcolour = value; }
		}

		public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
		{
			base.AppendAdditionalMenuItems(menu);

			ToolStripMenuItem PeriodMenu = Menu_AppendItem(menu, "Period");
			// Each Tag holds the period in seconds, which PeriodItemClicked copies into m_period;
			// the last argument is true only for the preset that equals m_period.
			ToolStripMenuItem P001 = Menu_AppendItem(PeriodMenu.DropDown, "1 second", PeriodItemClicked, true, m_period == 1); P001.Tag = 1;
			ToolStripMenuItem P005 = Menu_AppendItem(PeriodMenu.DropDown, "5 seconds", PeriodItemClicked, true, m_period == 5); P005.Tag = 5;
			ToolStripMenuItem P010 = Menu_AppendItem(PeriodMenu.DropDown, "10 seconds", PeriodItemClicked, true, m_period == 10); P010.Tag = 10;
			ToolStripMenuItem P030 = Menu_AppendItem(PeriodMenu.DropDown, "30 seconds", PeriodItemClicked, true, m_period == 30); P030.Tag = 30;
			ToolStripMenuItem P060 = Menu_AppendItem(PeriodMenu.DropDown, "1 minute", PeriodItemClicked, true, m_period == 60); P060.Tag = 60;
			ToolStripMenuItem P120 = Menu_AppendItem(PeriodMenu.DropDown, "2 minutes", PeriodItemClicked, true, m_period == 120); P120.Tag = 120;
			ToolStripMenuItem P300 = Menu_AppendItem(PeriodMenu.DropDown, "5 minutes", PeriodItemClicked, true, m_period == 300); P300.Tag = 300;
			ToolStripMenuItem P600 = Menu_AppendItem(PeriodMenu.DropDown, "10 minutes", PeriodItemClicked, true, m_period == 600); P600.Tag = 600;
			ToolStripMenuItem P1800 = Menu_AppendItem(PeriodMenu.DropDown, "30 minutes", PeriodItemClicked, true, m_period == 1800); P1800.Tag = 1800;
			ToolStripMenuItem P3600 = Menu_AppendItem(PeriodMenu.DropDown, "1 hour", PeriodItemClicked, true, m_period == 3600); P3600.Tag = 3600;

			ToolStripMenuItem UpdateMenu = Menu_AppendItem(menu, "Update");
			// These Tags are milliseconds, and any value at or below zero marks "No updates".
			ToolStripMenuItem U000 = Menu_AppendItem(UpdateMenu.DropDown, "No updates", UpdateItemClicked, true, m_update <= 0); U000.Tag = 0;
			ToolStripMenuItem U010 = Menu_AppendItem(UpdateMenu.DropDown, "Excruciating (10 s.)", UpdateItemClicked, true, m_update == 10000); U010.Tag = 10000;
			ToolStripMenuItem U100 = Menu_AppendItem(UpdateMenu.DropDown, "Slow (1 s.)", UpdateItemClicked, true, m_update == 1000); U100.Tag = 1000;
			ToolStripMenuItem U500 = Menu_AppendItem(UpdateMenu.DropDown, "Jagged (100 ms.)", UpdateItemClicked, true, m_update == 100); U500.Tag = 100;
			ToolStripMenuItem U950 = Menu_AppendItem(UpdateMenu.DropDown, "Smooth (25 ms.)", UpdateItemClicked, true, m_update == 25); U950.Tag = 25;

			Menu_AppendSeparator(menu);
			ToolStripMenuItem DomainMenu = Menu_AppendItem(menu, "Domain");
			Menu_AppendItem(DomainMenu.DropDown, "Automatic Domain", AutoDomainClicked, true, m_autodomain);
			// Pre-filled with the current domain even while auto-domain is on.
			Menu_AppendTextItem(DomainMenu.DropDown, GH_Format.FormatInterval(m_domain), DomainKeyDown, DomainTextChanged, true);

			ToolStripMenuItem ColourMenu = Menu_AppendItem(menu, "Graph Colour");
			Menu_AppendColourPicker(ColourMenu.DropDown, m_graphcolour, ColourPickerChanged);
		}

		private void PeriodItemClicked(object sender, EventArgs e)
		{
			try
			{
				// Tag is the boxed int set in the menu builder; the empty catch ignores a cast
				// that fails.
				var item = (ToolStripMenuItem)sender;
				m_period = (int)(item.Tag);
				Instances.RedrawCanvas();
			}
			catch (Exception)
			{
			}
		}
		private void UpdateItemClicked(object sender, EventArgs e)
		{
			try
			{
				var item = (ToolStripMenuItem)sender;
				m_update = (int)(item.Tag);
				Instances.RedrawCanvas();
			}
            catch (Exception)
			{
			}
		}
		private void AutoDomainClicked(object sender, EventArgs e)
		{
			m_autodomain = !m_autodomain;
			// Trims old samples right after the toggle.
			CleanRecording();
		}
		private void DomainKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
				case Keys.Cancel:
					sender.CloseEntireMenuStructure();
					break;

				// Only text that parses as an interval is committed, and committing also turns
				// auto-domain off; the menu closes either way, so unparseable text is dropped.
				case Keys.Return:
					Interval q = new Interval();
					if (GH_Convert.ToInterval(sender.Text, ref q, GH_Conversion.Both))
					{
						m_domain = q;
						m_autodomain = false;
					}
					sender.CloseEntireMenuStructure();
					break;
			}
		}
		private void DomainTextChanged(GH_MenuTextBox sender, string nText)
		{
			Interval q = new Interval();
			// Turns the text red while it cannot be parsed as an interval.
			if (GH_Convert.ToInterval(sender.Text, ref q, GH_Conversion.Both))
				sender.TextBoxItem.ForeColor = SystemColors.WindowText;
			else
				sender.TextBoxItem.ForeColor = Color.Red;
		}
		private void ColourPickerChanged(GH_ColourPicker sender, GH_ColourPickerEventArgs e)
		{
			m_graphcolour = e.Colour;
		}

		public VT_Recording Recording
		{
			get { return m_recording; }
		}

		public void CleanRecording()
		{
			if (m_recording == null) return;
			// Cutoff in ticks: with m_period = 10, anything stamped more than 10 seconds ago
			// counts as old.
			long tr = DateTime.Now.Ticks - (m_period * TimeSpan.TicksPerSecond);

			// Finds the first sample at or after the cutoff. If that is i = 5, then r = 4 removes
			// indices 0 to 3, leaving one sample just older than the window. Removal happens only
			// when r exceeds 2, and nothing is removed when every sample is old, because the loop
			// never breaks.
			for (int i = 0; i < m_recording.Count; i++)
			{
				if (m_recording[i].m_time >= tr)
				{
					int r = i - 1;
					if (r > 2)
					{
						// RemoveOldestItems recomputes the minimum and maximum over what remains.
						m_recording.RemoveOldestItems(r);
					}
					break;
				}
			}
		}
		protected override void OnVolatileDataCollected()
		{
			// Items go into one flat list in branch order, and null or invalid items become NaN,
			// so each position keeps its meaning from sample to sample.
			var numbers = new List<double>(1000);
			foreach (var branch in m_data.Branches)
			{
				foreach (var item in branch)
				{
					if (item == null)
						numbers.Add(double.NaN);
					else if (item.IsValid)
						numbers.Add(item.Value);
					else
						numbers.Add(double.NaN);
				}
			}

			// History is kept only if it has samples and its first sample holds as many values as
			// this one; a tree going from 3 to 4 items, for example, starts a fresh recording.
			if (m_recording != null)
			{
				if (m_recording.Count == 0)
				{
					m_recording = null;
				}
				else
				{
					if (m_recording[0].m_data.Length != numbers.Count)
					{
						m_recording = null;
					}
				}
			}

			if (m_recording == null)
			{
				m_recording = new VT_Recording();
			}

			m_recording.Add(numbers.ToArray());
			// Trimming after every add keeps the recording within the period.
			CleanRecording();
		}

		#region (De)serialization
		public override bool Write(GH_IWriter writer)
		{
			writer.SetInt32("TrackerPeriod", m_period);
			writer.SetInt32("TrackerUpdate", m_update);
			writer.SetBoolean("TrackerAutoDomain", m_autodomain);
			// The domain is written as two indexed values under one key, which the indexed reads
			// in Read match.
			writer.SetDouble("TrackerDomain", 0, m_domain.T0);
			writer.SetDouble("TrackerDomain", 1, m_domain.T1);
			writer.SetDrawingColor("TrackerColour", m_graphcolour);

			return base.Write(writer);
		}
		public override bool Read(GH_IReader reader)
		{
			// Each field is set to a default before its Try read, so a key missing from the
			// archive leaves that default rather than the previous value; the update rate defaults
			// to 0 ("No updates") here, not the initializer's 25.
			m_period = 10;
			reader.TryGetInt32("TrackerPeriod", ref m_period);
			m_update = 0;
			reader.TryGetInt32("TrackerUpdate", ref m_update);
			m_autodomain = true;
			reader.TryGetBoolean("TrackerAutoDomain", ref m_autodomain);
			var t0 = 0.0; var t1 = 1.0;
			reader.TryGetDouble("TrackerDomain", 0, ref t0);
			reader.TryGetDouble("TrackerDomain", 1, ref t1);
			m_domain = new Interval(t0, t1);
			m_graphcolour = Color.FromArgb(255, 155, 0);
			reader.TryGetDrawingColor("TrackerColour", ref m_graphcolour);

			return base.Read(reader);
		}
		#endregion
		#region interface classes
		/// <summary>
		/// Timestamped samples in insertion order, oldest first, with a minimum and maximum taken
		/// across every value of every sample.
		/// </summary>
		public class VT_Recording
		{
			List<VT_DataPoint> m_data = new List<VT_DataPoint>();
			double m_min, m_max;

			public VT_Recording()
			{
				ResetLimits();
			}
			/// <summary>
			/// Widens the limits incrementally; a full recompute is needed only after removal,
			/// because removing samples can narrow them.
			/// </summary>
			public void Add(double[] values)
			{
				var p = new VT_DataPoint();
				p.m_time = DateTime.Now.Ticks;
				p.m_data = values;
				m_data.Add(p);

				for (int i = 0; i < values.Length; i++)
				{
					m_min = Math.Min(m_min, values[i]);
					m_max = Math.Max(m_max, values[i]);
				}
			}
			public int Count
			{
				get { return m_data.Count; }
			}
			public VT_DataPoint this[int index]
			{
				get { return m_data[index]; }
			}
			public void RemoveOldestItems(int N)
			{
				m_data.RemoveRange(0, N);
				ResetLimits();
			}
			private void ResetLimits()
			{
				// Starts inverted so that the first value replaces both limits.
				m_min = Double.MaxValue;
				m_max = Double.MinValue;
				for (int i = 0; i < m_data.Count; i++)
				{
					for (int j = 0; j < m_data[i].m_data.Length; j++)
					{
						m_min = Math.Min(m_min, m_data[i].m_data[j]);
						m_max = Math.Max(m_max, m_data[i].m_data[j]);
					}
				}
			}
			public double MinimumValue
			{
				// An empty recording reports 0 instead of the inverted starting values.
				get { if (m_data.Count == 0) return 0.0; return m_min; }
			}
			public double MaximumValue
			{
				get { if (m_data.Count == 0) return 0.0; return m_max; }
			}
		}
		public struct VT_DataPoint
		{
			/// <summary>
			/// DateTime.Now ticks at the moment the sample was added.
			/// </summary>
			public long m_time;
			/// <summary>
			/// One value per flattened input item, NaN where the item was null or invalid.
			/// </summary>
			public double[] m_data;
		}
		#endregion
	}
}
