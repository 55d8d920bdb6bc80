/*
 * Draws the colour wheel parameter on the canvas as a 200 by 200 square centred on its pivot, with
 * the wheel inside. Mouse handlers pass grip drags to the owner's shared GH_ColourWheelState. They
 * record one undo step per drag and expire the solution whenever a grip actually moves. Rendering
 * stores the current wheel circle on the state, and the pick tests measure against that circle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using GH_IO.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
	public class GH_ColourWheelAttributes : GH_Attributes<GH_ColourWheel>
	{
		/// <summary>
		/// Set when a grip drag starts and cleared on the first move. Each drag therefore records a
		/// single undo event, and a click without movement records none.
		/// </summary>
		private bool m_recordUndo;

		public GH_ColourWheelAttributes(GH_ColourWheel owner)
		  : base(owner)
		{
			Pivot = new System.Drawing.Point(0, 0);
			Bounds = new Rectangle(-100, -100, 200, 200);
		}

		protected override void Layout()
		{
			base.Layout();
			// Converts the pivot to whole-number coordinates before the square is placed around
			// it.
			Pivot = GH_Convert.ToPoint(Pivot);
			// The square stays centred on the pivot, reaching 100 units each way.
			Bounds = new RectangleF(Pivot.X - 100f, Pivot.Y - 100f, 200f, 200f);
		}

		public override bool AllowMessageBalloon
		{
			get { return false; }
		}

		public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			// Captures the mouse only when the left button hits a grip; anything else goes to the
			// base handler.
			if (e.Button == MouseButtons.Left && Owner.State.BeginGripDrag(e.CanvasLocation))
			{
				m_recordUndo = true;
				return GH_ObjectResponse.Capture;
			}

			return base.RespondToMouseDown(sender, e);
		}

		public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			if (Owner.State.Dragging)
			{
				if (m_recordUndo)
				{
					m_recordUndo = false;
					Owner.RecordUndoEvent("Wheel Change");
				}

				// The solution is expired only when ContinueGripDrag reports true; otherwise the
				// move falls through to the base handler.
				if (Owner.State.ContinueGripDrag(e.CanvasLocation))
				{
					Owner.ExpireSolution(true);
					return GH_ObjectResponse.Handled;
				}
			}

			return base.RespondToMouseMove(sender, e);
		}

		public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			if (Owner.State.Dragging)
			{
				Owner.State.EndGripDrag();
				return GH_ObjectResponse.Release;
			}

			return base.RespondToMouseUp(sender, e);
		}

		public override bool IsPickRegion(PointF point)
		{
			// Pick Region is inside the white box ONLY.
			if (!Bounds.Contains(point))
			{
				return false;
			}

			// But only if it's hitting the tiNy colour wheel area
			double distance = Owner.State.Wheel.Center.DistanceTo(new Rhino.Geometry.Point3d(point.X, point.Y, 0));
			// Inside the square, a point counts only if it lies closer to the centre than the
			// wheel radius plus 2, so clicks in the corners of the square miss the object.
			return distance < Owner.State.Wheel.Radius + 2;
		}

		public override bool IsPickRegion(RectangleF box, GH_PickBox method)
		{
			switch (method)
			{
				case GH_PickBox.Window:
					return base.IsPickRegion(box, method);

				case GH_PickBox.Crossing:
					Circle wheel = Owner.State.Wheel;
					// A crossing box hits when its point nearest the wheel centre lies within the
					// radius plus 2, meaning the box touches the wheel.
					PointF loc = GH_GraphicsUtil.BoxClosestPoint(new PointF(Convert.ToSingle(wheel.Center.X), Convert.ToSingle(wheel.Center.Y)), box);
					double distance = wheel.Center.DistanceTo(new Rhino.Geometry.Point3d(loc.X, loc.Y, 0));
					return distance < wheel.Radius + 2;

				default:
					// Any other pick method never selects the wheel.
					return false;
			}
		}

		public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
		{
			e.Title = "Colour Wheel";
			e.Text = Owner.Description;
			e.Description = "The input for the Colour Wheel consists of an integer indicating how many colours to generate in a single palette.";
			e.Icon = Owner.Icon_24x24;
		}

		protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
		{
			switch (channel)
			{
				case GH_CanvasChannel.Wires:
					RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
					break;

				case GH_CanvasChannel.Objects:
					RectangleF rec = Bounds;
					// Drawing is skipped when the square is off screen.
					if (!canvas.Viewport.IsVisible(ref rec, 0f))
						return;

					GH_CapsuleRenderEngine.RenderInputGrip(graphics, canvas.Viewport.Zoom, InputGrip, true);
					GH_CapsuleRenderEngine.RenderOutputGrip(graphics, canvas.Viewport.Zoom, OutputGrip, true);

					Circle wheel = new Circle(new Point3d(Pivot.X, Pivot.Y, 0), 100);
					// Stores the freshly built circle on the state, so later hit tests and grip
					// drags use the wheel as last drawn. Before the first render they use whatever
					// circle the state already holds.
					Owner.State.Wheel = wheel;
					// ZoomFadeMedium is divided by 255, so a value of 255 would pass 1.0.
					Owner.State.RenderWheel(graphics, GH_Canvas.ZoomFadeMedium / 255.0, Selected);

					break;

				default:
					return;
			}
		}
	}
}
