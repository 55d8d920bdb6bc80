using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
	/// <summary>
	/// Provides editing capabilities on the Canvas for the data recorder component.
	/// </summary>
	public class GH_DataRecorderAttributes : GH_Attributes<GH_DataRecorder>
	{
		#region  icons 
		static Bitmap m_iconRecordActive = Grasshopper.Resources.Res_GUI.DataRecorder_RecordActive;
		static Bitmap m_iconRecordInactive = Grasshopper.Resources.Res_GUI.DataRecorder_RecordInactive;
		static Bitmap m_iconClearActive = Grasshopper.Resources.Res_GUI.DataRecorder_ClearActive;
		static Bitmap m_iconClearInactive = Grasshopper.Resources.Res_GUI.DataRecorder_ClearInactive;
		#endregion
		Rectangle m_recordArea;
		Rectangle m_eraseArea;
		Rectangle m_nameArea;

		int m_mouseover = 0;

		/// <summary>
		/// Initializes a new instance of the GH_DataRecorderAttributes class.
		/// </summary>
		/// <param name="owner">The parameter of which to provide editing attributes.</param>
		public GH_DataRecorderAttributes(GH_DataRecorder owner) : base(owner)
		{
		}

    /// <summary>
	  /// Recalculates the layout of the attributes based on the current pivot position and the icon box sizes.
	  /// </summary>
		protected override void Layout()
		{
			int name_size = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.Standard).Width;

			// The three areas sit side by side in a row starting at the pivot: a 24x24 record
			// button, the name strip (text width plus 20 of padding), then a 24x24 clear button.
			m_recordArea = new Rectangle(GH_Convert.ToPoint(Pivot), new Size(24, 24));
			m_nameArea = new Rectangle(m_recordArea.Right, m_recordArea.Top, name_size + 20, m_recordArea.Height);
			m_eraseArea = new Rectangle(m_nameArea.Right, m_nameArea.Top, 24, 24);
			// Bounds is taken before the buttons are shrunk, so the capsule covers the full
			// 24-pixel cells while hit testing and icons use the smaller areas.
			Bounds = Rectangle.Union(m_recordArea, m_eraseArea);

			// Shrinking by 2 on each side leaves a 20x20 button, e.g. a cell at (0,0,24,24)
			// becomes (2,2,20,20).
			m_recordArea.Inflate(-2, -2);
			m_eraseArea.Inflate(-2, -2);
		}

		/// <summary>
		/// Sets up a tooltip for the mouse location.
		/// </summary>
		/// <param name="canvasPoint">The mouse location in canvas coordinates.</param>
		/// <param name="e">The tooltip event in which data resides.</param>
		public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
		{
			// Canvas coordinates are rounded to whole pixels so they can be tested against the
			// integer rectangles.
			Point screen_point = GH_Convert.ToPoint(canvasPoint);

			if (m_recordArea.Contains(screen_point))
			{
				e.Title = "Data Recorder";
				e.Text = "Toggle data recording behaviour.";
				if (Owner.RecordData)
				{
					e.Icon = m_iconRecordActive;
					e.Description = "Recording is currently enabled";
				}
				else
				{
					e.Icon = m_iconRecordInactive;
					e.Description = "Recording is currently disabled";
				}
				return;
			}
			else if (m_eraseArea.Contains(screen_point))
			{
				e.Title = "Data Recorder";
				e.Text = "Destroy all recorded data.";
				e.Icon = m_iconClearActive;
				return;
			}
			else if (m_nameArea.Contains(screen_point))
			{
				// Only the name strip falls back to the default tooltip; points in the 2-pixel
				// border around a button get no tooltip.
				base.SetupTooltip(canvasPoint, e);
				return;
			}
		}

		/// <summary>
		/// Responds to mouse movement on the Grasshopper Canvas.
		/// </summary>
		/// <param name="sender">The Canvas object that is the source of this event.</param>
		/// <param name="e">Event data particular to the mouse.</param>
		/// <returns>An object determining whether this object has 'consumed' the mouse move event.</returns>
		public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			// Hover tracking runs only while no button is held; dragging is left to the base
			// class.
			if (e.Button == MouseButtons.None)
			{
				Point screen_point = GH_Convert.ToPoint(e.CanvasLocation);
				if (m_recordArea.Contains(screen_point))
				{
					// m_mouseover is 0 for none, 1 for the record button, 2 for the clear button;
					// the canvas is repainted only when it changes.
					if (m_mouseover != 1)
					{
						m_mouseover = 1;
						sender.Invalidate();
					}
					// The cursor is captured while over a button so the hover state follows it,
					// and released once it leaves.
					return GH_ObjectResponse.Capture;
				}
				else if (m_eraseArea.Contains(screen_point))
				{
					if (m_mouseover != 2)
					{
						m_mouseover = 2;
						sender.Invalidate();
					}
					return GH_ObjectResponse.Capture;
				}
				else
				{
					if (m_mouseover != 0)
					{
						m_mouseover = 0;
						sender.Invalidate();
					}

					return GH_ObjectResponse.Release;
				}
			}
			else
			{
				return base.RespondToMouseMove(sender, e);
			}
		}

		/// <summary>
		/// Responds to a mouse down event on the Canvas.
		/// </summary>
		/// <param name="sender">The Canvas object that is the source of this event.</param>
		/// <param name="e">Event data particular to the mouse.</param>
		/// <returns>An object determining whether this object has 'consumed' the mouse down event.</returns>
		public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point screen_point = GH_Convert.ToPoint(e.CanvasLocation);
				if (m_recordArea.Contains(screen_point))
				{
					if (Owner.RecordData == true)
					{
						// The undo record is taken before the flag flips so that undo restores the
						// earlier recording state.
						Owner.RecordUndoEvent("Stop recording", new GH_DataRecorderRecordSettingUndoAction(Owner));
						Owner.RecordData = false;
					}
					else
					{
						Owner.RecordUndoEvent("Start recording", new GH_DataRecorderRecordSettingUndoAction(Owner));
						Owner.RecordData = true;
					}

					sender.Invalidate();
					return GH_ObjectResponse.Handled;
				}
				else if (m_eraseArea.Contains(screen_point))
				{
					// Clearing raises the recorder's skip flag, and the expiry then lets it
					// recompute from the emptied record.
					Owner.DestroyRecordedData();
					Owner.ExpireSolution(true);
					return GH_ObjectResponse.Handled;
				}
			}

			return base.RespondToMouseDown(sender, e);
		}

		/// <summary>
		/// Renders the component on the desired channels.
		/// </summary>
		/// <param name="canvas">The canvas object that will call the rendering process.</param>
		/// <param name="graphics">The Graphic interface to render onto. Care should be taken when disposing of this object.</param>
		/// <param name="channel">The channel to render (objects/wires/overlay).</param>
		protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
		{
			if (channel == GH_CanvasChannel.Wires)
			{
				RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
			}
			else if (channel == GH_CanvasChannel.Objects)
			{
				GH_Capsule capsule;
				switch (Owner.RuntimeMessageLevel)
				{
					case GH_RuntimeMessageLevel.Warning:
						capsule = GH_Capsule.CreateCapsule(this.Bounds, GH_Palette.Warning);
						break;
					case GH_RuntimeMessageLevel.Error:
						capsule = GH_Capsule.CreateCapsule(this.Bounds, GH_Palette.Error);
						break;
					default:
						capsule = GH_Capsule.CreateCapsule(this.Bounds, GH_Palette.Normal);
						break;
				}
				capsule.AddInputGrip(InputGrip.Y);
				capsule.AddOutputGrip(OutputGrip.Y);
				capsule.Render(graphics, this.Selected, Owner.Locked, Owner.Hidden);
				capsule.Dispose();

				// Buttons and name are drawn only when the zoom fade allows; at 0 only the capsule
				// shows.
				int alpha = GH_Canvas.ZoomFadeLow;
				if (alpha > 0)
				{
					if (m_mouseover == 1)
						GH_GraphicsUtil.RenderHighlightBox(graphics, m_recordArea, 1);
					if (Owner.RecordData == true)
						GH_GraphicsUtil.RenderCenteredIcon(graphics, m_recordArea, m_iconRecordActive, alpha / 255.0);
					else
						GH_GraphicsUtil.RenderCenteredIcon(graphics, m_recordArea, m_iconRecordInactive, alpha / 255.0);

					if (m_mouseover == 2)
						GH_GraphicsUtil.RenderCenteredIcon(graphics, m_eraseArea, m_iconClearActive, alpha / 255.0);
					else
						GH_GraphicsUtil.RenderCenteredIcon(graphics, m_eraseArea, m_iconClearInactive, alpha / 255.0);

					canvas.SetSmartTextRenderingHint();

					GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, this.Selected, Owner.Locked, Owner.Hidden);
					// The name colour matches the text colour of a normal capsule in its current
					// selected, locked and hidden state.
					SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, style.Text));
					graphics.DrawString(Owner.NickName, GH_FontServer.Standard, brush, m_nameArea, GH_TextRenderingConstants.CenterCenter);
					brush.Dispose();
				}
			}
		}
	}
}
