/*
 * Draws a receiver on the canvas. On the wire channel it draws concentric circles around the input
 * grip, then wires from the sources according to the receiver's WireAppearance. When no wire was
 * drawn and the tag is enabled, it also draws a source count beside the grip. The object channel
 * is left to the base floating parameter drawing, and other channels draw nothing.
 */
using System.Drawing;

using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Parameters
{
  public class GH_ReceiverAttributes : GH_FloatingParamAttributes
  {
    private GH_Receiver m_receiver;

    public GH_ReceiverAttributes(GH_Receiver owner)
      : base(owner)
    {
      m_receiver = owner;
    }
    private void DrawReceiverWire(GUI.Canvas.GH_Painter G, IGH_Param source)
    {
      // The wire is a wireless-type connection from the source's output grip, leaving rightward,
      // to this input grip, entering from the left.
      G.DrawConnection(source.Attributes.OutputGrip, this.InputGrip,
        GH_WireDirection.right, GH_WireDirection.left, source.Attributes.Selected, this.Selected,
        GH_WireType.wireless);
    }
    protected override void Render(GUI.Canvas.GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          // Seven circles with radii 6, 9, up to 24 are centred on the input grip. Each circle's
          // alpha is taken from BlendInteger over the radius, and its pen is disposed after use.
          for (int i = 6; i <= 24; i += 3)
          {
            int A = GUI.GH_GraphicsUtil.BlendInteger(6, 24, 100, 10, i);
            var P = new Pen(Color.FromArgb(A, Color.Black), 1.5f);

            // The bounding square is 2i wide and placed at X - i, Y - i, so radius 9 gives an 18
            // by 18 box centred on the grip.
            int Width = 2 * i;
            int Height = 2 * i;

            graphics.DrawEllipse(P, InputGrip.X - i, InputGrip.Y - i, Width, Height);
            P.Dispose();
          }

          //Draw wires depending on what the user wants.
          //We assume that the input grip is correct, so just draw from there...
          int ConnectionCount = 0;
          switch (m_receiver.WireAppearance)
          {
            case GH_Receiver.GH_WireAppearance.always:
              foreach (IGH_Param Source in Owner.Sources)
              {
                ConnectionCount++;
                DrawReceiverWire(canvas.Painter, Source);
              }
              break;
            case GH_Receiver.GH_WireAppearance.selected:
              if (Selected)
              {
                foreach (IGH_Param Source in Owner.Sources)
                {
                  ConnectionCount++;
                  DrawReceiverWire(canvas.Painter, Source);
                }
              }
              else
              {
                // An unselected receiver still shows the wires to sources whose top-level object
                // is selected.
                foreach (IGH_Param Source in Owner.Sources)
                {
                  if (Source.Attributes.GetTopLevel.Selected)
                  {
                    ConnectionCount++;
                    DrawReceiverWire(canvas.Painter, Source);
                  }
                }
              }
              break;
          }
          // The number of drawn wires decides whether the tag appears. With none drawn, as in
          // never mode, a label such as "3►" is drawn to the left of the grip with a 3 pixel gap
          // and centred vertically on it.
          if (ConnectionCount == 0 && m_receiver.DrawTag)
          {
            string Watermark = m_receiver.SourceCount.ToString() + "►";
            Font WatermarkFont = GH_FontServer.Large;
            SizeF WatermarkSize = GH_FontServer.MeasureString(Watermark, WatermarkFont);
            graphics.DrawString(Watermark, WatermarkFont, Brushes.Black, InputGrip.X - (WatermarkSize.Width + 3), InputGrip.Y - 0.5f * WatermarkSize.Height);
          }
          break;
        case GH_CanvasChannel.Objects:
          base.Render(canvas, graphics, channel);
          break;
      }
      return;
    }
  }
}
