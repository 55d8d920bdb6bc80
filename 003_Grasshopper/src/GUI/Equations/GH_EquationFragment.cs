/*
 * Equation fragments are measured, placed and drawn in that order. Layout sets m_size from a font,
 * Position sets m_pivot from a location, and Render draws inside Bounds, the rectangle built from
 * Pivot and Size. GH_TextFragment holds one string, while GH_SequenceFragment holds child
 * fragments and sizes itself from theirs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.GUI.Equations
{
  public abstract class GH_EquationFragment : IGH_EquationFragment
  {
    /// <summary>
    /// Subclasses set these in Layout and Position, so Bounds means something only after both have
    /// run.
    /// </summary>
    protected SizeF m_size;
    protected PointF m_pivot;

    public abstract string Name { get; }
    public abstract string Description { get; }

    public abstract bool Layout(Font font);
    public abstract bool Position(PointF location);
    public abstract void Render(Graphics graphics, Font font, Color colour);
    public abstract string ToExpression();


    protected GH_EquationFragment()
    { }

    public virtual Bitmap Icon
    {
      get { return null; }
    }
    public virtual PointF Pivot
    {
      get { return m_pivot; } 
      set { m_pivot = value; }
    }
    public virtual SizeF Size
    {
      get { return m_size; }
    }
    public RectangleF Bounds
    {
      get { return new RectangleF(Pivot, Size); }
    }
  }

  public class GH_TextFragment : GH_EquationFragment
  {
    private string m_text;

    public GH_TextFragment()
    { }

    public override string Name
    {
      get { return "Block"; }
    }
    public override string Description
    {
      get { return "A single text block in an equation"; }
    }

    public string Text
    {
      get { return m_text; }
      set { m_text = value; }
    }

    public override bool Layout(Font font)
    {
      if (string.IsNullOrEmpty(m_text))
      {
        // Empty or null text still reserves a square of twice the font size in points, so a 10 pt
        // font gives 20×20 and the fragment keeps room in a layout.
        m_size = new SizeF(font.SizeInPoints * 2, font.SizeInPoints * 2);
      }
      else
      {
        m_size = Kernel.GH_FontServer.MeasureString(m_text, font);
      }
      return true;
    }
    public override bool Position(PointF location)
    {
      m_pivot.X = location.X;
      // location is the bottom-left of the fragment, so the pivot is moved up by its height. For
      // example, location (0,40) with height 12 gives pivot (0,28).
      m_pivot.Y = location.Y - m_size.Height;
      return true;
    }
    public override void Render(Graphics graphics, Font font, Color colour)
    {
      if (!string.IsNullOrEmpty(m_text))
      {
        SolidBrush bText = new SolidBrush(colour);

        // Text is centred in Bounds, so Layout and Position must have run first.
        graphics.DrawString(m_text, font, bText, Bounds, GH_TextRenderingConstants.CenterCenter);

        bText.Dispose();
      }
    }
    public override string ToExpression()
    {
      // Null text yields an empty expression rather than null.
      if (m_text == null)
        return string.Empty;
      return m_text;
    }
  }

  public class GH_SequenceFragment : GH_EquationFragment
  {
    List<IGH_EquationFragment> m_fragments = new List<IGH_EquationFragment>();
    public GH_SequenceFragment()
    { }

    public override string Name
    {
      get { return "Sequence"; }
    }
    public override string Description
    {
      get { return "A generic sequence of equation fragments"; }
    }

    public List<IGH_EquationFragment> Fragments
    {
      get { return m_fragments; }
    }

    public override bool Layout(Font font)
    {
      // Children are laid out first so that their sizes are current.
      foreach (var fragment in Fragments)
      {
        fragment.Layout(font);
      }

      if (Fragments.Count == 0)
      {
        m_size = new SizeF(10.0f, 10.0f);
      }
      else
      {
        // Fragments are laid out as a row: widths add up and the height is that of the tallest
        // child, so 30×12 and 20×16 give 50×16. An empty sequence gets 10×10.
        m_size = Fragments[0].Size;
        for (int i = 1; i < Fragments.Count; i++)
        {
          m_size.Width += Fragments[i].Size.Width;
          m_size.Height = Math.Max(m_size.Height, Fragments[i].Size.Height);
        }
      }
      return true;
    }
    public override bool Position(PointF location)
    {
      return true;
    }
    public override void Render(Graphics graphics, Font font, Color colour)
    {
      return;
    }
    public override string ToExpression()
    {
      return null;
    }
  }
}
