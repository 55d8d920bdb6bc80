using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;

namespace Grasshopper.GUI.Canvas.TagArtists
{
  /// <summary>
  /// Base class for canvas tag artists.
  /// </summary>
  public abstract class GH_TagArtist : IGH_TagArtist
  {
    /// <summary>
    /// Set once in the constructor and exposed through ID.
    /// </summary>
    private Guid m_id;

    /// <summary>
    /// Paint this tag artist. Always check whether the
    /// channel in question is the one you'd like to paint to.
    /// </summary>
    /// <param name="canvas">Canvas to draw to.</param>
    /// <param name="channel">The channel being drawn at the moment.</param>
    public abstract void Paint(GH_Canvas canvas, GH_CanvasChannel channel);

    /// <summary>
    /// Initializes a new instance of the GH_TagArtist class.
    /// </summary>
    protected GH_TagArtist(Guid id)
    {
      m_id = id;
    }

    /// <summary>
    /// Gets the ID of this tag artist.
    /// This ID is used in auxiliary canvas triggers.
    /// </summary>
    public Guid ID
    {
      get { return m_id; }
    }
  }

  /// <summary>
  /// Special TagArtist subclass used to transfer colour information from components
  /// to the canvas instance.
  /// </summary>
  public class GH_TagArtist_WirePainter : GH_TagArtist
  {
    /// <summary>
    /// Source of wire color message.
    /// </summary>
    private IGH_Param m_source;

    /// <summary>
    /// Target of wire color message.
    /// </summary>
    private IGH_Param m_target;

    /// <summary>
    /// Colour to paint this wire with.
    /// </summary>
    private Color m_colour;

    /// <summary>
    /// Width of wire override.
    /// </summary>
    private int m_width;

    /// <summary>
    /// Every wire painter shares WirePainter_ID, so triggers identify the kind of artist rather
    /// than a single instance.
    /// </summary>
    private GH_TagArtist_WirePainter() : base(WirePainter_ID) { }

    /// <summary>
    /// Initializes a new instance of the GH_TagArtist_WirePainter class.
    /// </summary>
    /// <param name="source">Source parameter, or wire start.</param>
    /// <param name="target">Target parameter, or wire end.</param>
    /// <param name="colour">Color to use for this wire.</param>
    /// <param name="width">Width of the wire.</param>
    public GH_TagArtist_WirePainter(IGH_Param source, IGH_Param target, Color colour, int width) : base(WirePainter_ID)
    {
      m_source = source;
      m_target = target;
      m_colour = colour;
      m_width = width;
    }

    /// <summary>
    /// A new Guid instance is built on each access, but the value is always the same.
    /// </summary>
    public static Guid WirePainter_ID
    {
      get
      {
        return new Guid("{B835019C-6939-438f-A743-D8818D27A223}");
      }
    }

    public override void Paint(GH_Canvas canvas, GH_CanvasChannel channel)
    {
      // Painting on any other channel is skipped, as the base class contract requires.
      if (channel == GH_CanvasChannel.Wires)
      {
        Pen width = new Pen(m_colour, m_width);
        // The wire runs from the source's output grip, leaving rightward, to the target's input
        // grip, entering from the left.
        GraphicsPath gp = GH_Painter.ConnectionPath(m_source.Attributes.OutputGrip, m_target.Attributes.InputGrip, GH_WireDirection.right, GH_WireDirection.left);

        canvas.Graphics.DrawPath(width, gp);

        // The path and pen are GDI+ resources and are released on every paint call.
        gp.Dispose();
        width.Dispose();
      }
    }
  }
}
