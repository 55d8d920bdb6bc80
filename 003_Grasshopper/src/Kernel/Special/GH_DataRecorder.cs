using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Grasshopper.GUI.Gradient;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
	/// <summary>
	/// A Data Recorder in an generic, advanced parameter that can record volatile data and 
	/// make it available to the rest of Grasshopper.
	/// </summary>
	public class GH_DataRecorder : GH_Param<IGH_Goo>, IGH_PreviewObject
	{
		bool m_skipNext;
		bool m_hidden = false;

		/// <summary>
		/// The sign carries the on/off state and the size the remembered limit: -10 means off, and
		/// enabling gives 10.
		/// </summary>
		int m_dataLimit = -10;
		bool m_recordData = true;
		GH_Structure<IGH_Goo> m_record = new GH_Structure<IGH_Goo>();

		/// <summary>
		/// Initializes a new instance of the GH_DataRecorder class.
		/// </summary>
		public GH_DataRecorder() : base(new GH_InstanceDescription("Data Recorder", "Rec", "Records data over time", "Params", "Util"))
		{
			// Do nothing.
		}

		/// <summary>
		/// Creates an Attributes object that denotes the layout of the parameter.
		/// </summary>
		public override void CreateAttributes()
		{
			if (m_attributes == null)
				m_attributes = new GH_DataRecorderAttributes(this);
		}

		/// <summary>
		/// Gets the icon used onscreen.
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
        return Grasshopper.Resources.Res_ObjectIcons.Obj_DataRecorder_24x24;
			}
		}

		/// <summary>
		/// Gets the exposure of the component. Secondary and dropdown.
		/// </summary>
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.secondary | GH_Exposure.dropdown;
			}
		}

		/// <summary>
		/// Gets the ID that is used for SDK mapping.
		/// </summary>
		public override Guid ComponentGuid
		{
			get { return new Guid("{401AA475-997A-4139-991D-F980FFDCF908}"); }
		}

		/// <summary>
		/// Instantiates a new DataType of type <see cref="IGH_Goo"/>.
		/// </summary>
		/// <returns>A valid <see cref="IGH_Goo"/> instance.</returns>
		protected override IGH_Goo InstantiateT()
		{
      return new GH_ObjectWrapper();
		}

		/// <summary>
		/// Collect data outside the standard (guarded) SolveInstance loop.
		/// </summary>
		protected override void OnVolatileDataCollected()
		{
			// After a clear, one collection is thrown away so data that was just wiped is not
			// merged straight back into the record.
			if (m_skipNext)
			{
				m_data.Clear();
				m_skipNext = false;
			}
			else
			{
				// When recording is off, incoming data is dropped, yet the stored record is still
				// trimmed and output.
				if (m_recordData)
					m_record.MergeStructure(m_data);

				if (m_dataLimit > 0)
				{
					// Each branch keeps only its newest DataLimit items; with a limit of 10 and 13
					// items, the oldest 3 are removed from the front.
					for (int p = 0; p <= m_record.PathCount - 1; p++)
					{
						List<IGH_Goo> list = m_record.Branches[p];
						if (list == null) continue;
						if (list.Count < m_dataLimit) continue;
						list.RemoveRange(0, list.Count - m_dataLimit);
					}
				}

				// The output always shows the whole record, not just the latest input.
				m_data = m_record.ShallowDuplicate();
			}
		}

		/// <summary>
		/// The data limit is an integer. 
		/// If positive, then data limiting is active. 
		/// If zero or negative, then no data limiting will take place.
		/// </summary>
		public int DataLimit
		{
			get { return m_dataLimit; }
			set { m_dataLimit = value; }
		}

		/// <summary>
		/// Recording enables Data Recorder to keep records, next to the latest.
		/// </summary>
		public bool RecordData
		{
			get { return m_recordData; }
			set { m_recordData = value; }
		}

		/// <summary>
		/// Erase all data, without recording it.
		/// </summary>
		public void DestroyRecordedData()
		{
			m_record.Clear();
			// The record is cleared at once, and the next incoming data is then discarded as well.
			m_skipNext = true;
		}

		/// <summary>
		/// Add extra items to the context menu.
		/// </summary>
		/// <param name="menu">Menu to fill.</param>
		public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
		{

			Menu_AppendItem(menu, "Record Data", Menu_RecordData, true, this.RecordData);
			var limit_menu = Menu_AppendItem(menu, "Record Limit");
			Menu_AppendItem(limit_menu.DropDown, "Enable data limit", Menu_EnableDataLimit, true, DataLimit > 0);
			// The text box shows the size without the sign, so a turned-off limit still displays
			// its value.
			Menu_AppendTextItem(limit_menu.DropDown, Math.Abs(DataLimit).ToString(), Menu_DataLimitKeyDown, Menu_DataLimitTextChanged, true);
			Menu_AppendSeparator(menu);
			base.AppendAdditionalMenuItems(menu);
		}

		private void Menu_RecordData(object sender, EventArgs e)
		{
			if (this.RecordData == true)
			{
				this.RecordUndoEvent("Stop Recording", new GH_DataRecorderRecordSettingUndoAction(this));
				this.RecordData = false;
				this.OnDisplayExpired(false);
			}
			else
			{
				this.RecordUndoEvent("Start Recording", new GH_DataRecorderRecordSettingUndoAction(this));
				this.RecordData = true;
				this.OnDisplayExpired(false);
			}
		}
		private void Menu_EnableDataLimit(object sender, EventArgs e)
		{
			if (this.DataLimit > 0)
			{
				this.RecordUndoEvent("Disable Data Limit");
				// Negating switches the limit on or off and keeps its size.
				this.DataLimit = -DataLimit;
			}
			else
			{
				this.RecordUndoEvent("Enable Data Limit");
				this.DataLimit = -DataLimit;
			}
			this.ExpireSolution(true);
		}
		private void Menu_DataLimitKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				int point_count = 0;
				if (GH_Convert.ToInt32(sender.Text, ref point_count, GH_Conversion.Both))
				{
					// An entered value of zero or below turns the limit off; an unchanged value
					// records no undo step.
					if (this.DataLimit != point_count)
					{
						this.RecordUndoEvent("Data Limit Change");
						this.DataLimit = point_count;
						this.ExpireSolution(true);
					}
				}
			}
		}
		private void Menu_DataLimitTextChanged(GH_MenuTextBox sender, string text)
		{
			int count = 0;
			if (GH_Convert.ToInt32(text, ref count, GH_Conversion.Both))
			{
				// The text turns red while it cannot be read as an integer, though nothing is
				// applied until Return is pressed.
				sender.TextBoxItem.ForeColor = SystemColors.WindowText;
			}
			else
			{
				sender.TextBoxItem.ForeColor = Color.Red;
			}
		}

		#region IGH_PreviewObject

		public bool IsPreviewCapable
		{
			get { return true; }
		}

		/// <summary>
		/// Get the clipping box for all geometry that needs to be rendered in the viewports.
		/// </summary>
		public BoundingBox ClippingBox
		{
			get
			{
				return Preview_ComputeClippingBox();
			}
		}

		/// <summary>
		/// Draws the meshes of parameter geometry.
		/// </summary>
		/// <param name="args">Preview layer.</param>
		public void DrawViewportMeshes(IGH_PreviewArgs args)
		{
			Preview_DrawMeshes(args);
		}

		/// <summary>
		/// Draws the wires of parameter geometry.
		/// </summary>
		/// <param name="args">Preview Layer.</param>
		public void DrawViewportWires(IGH_PreviewArgs args)
		{
			Preview_DrawWires(args);
		}

		public bool Hidden { get { return m_hidden; } set { m_hidden = value; } }

		#endregion

		/// <summary>
		/// Serialization routines.
		/// </summary>
		/// <param name="writer">Writer to store data in.</param>
		public override bool Write(GH_IWriter writer)
		{
			writer.SetBoolean("RecordData", this.RecordData);
			writer.SetInt32("DataLimit", this.DataLimit);
			return base.Write(writer);
		}

		public override bool Read(GH_IReader reader)
		{
			// Missing keys leave the current fields unchanged, so older files keep the defaults.
			reader.TryGetBoolean("RecordData", ref m_recordData);
			reader.TryGetInt32("DataLimit", ref m_dataLimit);
			return base.Read(reader);
		}
	}
}
