/*
 * Draws digits, dashes, semicolons and curly brackets as tiny hand-built vector glyphs instead of
 * using a text font. Each CharX getter builds a new GraphicsPath in a cell about 3 units wide, and
 * each digit glyph spans y from -3 to +3 around the drawing position. The DrawX methods translate
 * that path to the position, stroke it with a 1-pixel pen and dispose it. DrawPath and DrawNumber
 * walk a string character by character, draw any glyph they know, and advance X by a per-pair
 * spacing looked up in a lazily built kerning table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel.Data;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Static class used to render geometric data.
  /// </summary>
  public sealed class GH_GeometricFont
  {
    /// <summary>
    /// Glyph cell size; also the X advance used for spaces and for characters that have no glyph.
    /// </summary>
    private const int diameter = 3;
    /// <summary>
    /// Built on the first call to KernTable() and reused for every later lookup.
    /// </summary>
    private static GH_KernTable m_table;

    /// <summary>
    /// Every member is static, so the private constructor keeps the class from being instantiated.
    /// </summary>
    private GH_GeometricFont()
    {
    }

    #region methods to create building-blocks (paths)
    /// <summary>
    /// Tall oval: 3 wide, 6 high, centred on y = 0.
    /// </summary>
    public static GraphicsPath Char0
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // Top half of the upper circle; GDI+ angles run clockwise with y pointing down, so 180 to
        // 360 passes through the top.
        path.AddArc(0, -diameter, diameter, diameter, 180.0f, 180.0f);
        // Bottom half of the lower circle; GraphicsPath joins it to the previous arc's end with a
        // straight segment, which forms the right side, and CloseFigure adds the left side.
        path.AddArc(0, 0, diameter, diameter, 0.0f, 180.0f);
        path.CloseFigure();
        return path;
      }
    }

    /// <summary>
    /// Each access returns a new path, which DrawX disposes after drawing.
    /// </summary>
    public static GraphicsPath Char1
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // Flag and stem as one polyline, from (0,-2) up to (1,-3) and down to (1,3).
        path.AddLines(new Point[] 
        {
          new Point(0, -2),
          new Point(1, -3),
          new Point(1, diameter), 
        });
        // Starts a separate figure so the foot is not joined to the bottom of the stem.
        path.StartFigure();
        path.AddLine(0, diameter, 2, diameter);
        return path;
      }
    }

    /// <summary>
    /// Sweeps 225 degrees
    /// </summary>
    public static GraphicsPath Char2
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // The sweep ends at 405 degrees (45 degrees), the lower right of the upper circle.
        path.AddArc(0, -3, diameter, diameter, 180.0f, 225.0f);
        // The path adds a straight segment from the arc's end to (0,3), which forms the diagonal,
        // before the base line.
        path.AddLine(0, diameter, diameter, diameter);
        return path;
      }
    }

    public static GraphicsPath Char3
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // Sweeps 180 to 450 degrees and ends at the bottom of the upper circle, (1.5, 0).
        path.AddArc(0, -diameter, diameter, diameter, 180.0f, 270.0f);
        // Starts at the top of the lower circle, the same point (1.5, 0), so both bowls meet in
        // the middle.
        path.AddArc(0, 0, diameter, diameter, 270.0f, 270.0f);
        return path;
      }
    }

    public static GraphicsPath Char4
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new Point[] 
        {
          new Point(3, diameter),
          new Point(3, -3), 
          new Point(0, 1), 
          new Point(4, 1) 
        });

        return path;
      }
    }

    public static GraphicsPath Char5
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new Point[] 
        {
          new Point(diameter, -diameter), 
          new Point(0, -diameter),
          new Point(0, 0) 
        });
        // The upper arc's rectangle starts at y = -1, so the bowl of the 5 overlaps the lower
        // circle's top.
        path.AddArc(0, -1, diameter, diameter, 180 + 15.0f, 165.0f);
        path.AddArc(0, 0, diameter, diameter, 0.0f, 165.0f);

        return path;
      }
    }

    public static GraphicsPath Char6
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddEllipse(0, 0, diameter, diameter);
        // Separates the circle from the stroke; without it the Bezier would be joined to the
        // ellipse's end point.
        path.StartFigure();
        // Rises from the circle's left side at (0, 1.5) to (2, -3).
        path.AddBezier(0, 1.5f, 0, -0.5f, 0.5f, -2.0f, 2.0f, -3.0f);

        return path;
      }
    }

    public static GraphicsPath Char7
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new PointF[] 
        {
          new PointF(0, -diameter),
          new PointF(diameter, -diameter), 
          new PointF(1, diameter)
        });

        return path;
      }
    }

    public static GraphicsPath Char8
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddEllipse(0, -diameter, diameter, diameter);
        path.StartFigure();
        path.AddEllipse(0, 0, diameter, diameter);

        return path;
      }
    }

    public static GraphicsPath Char9
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddEllipse(0, -diameter, diameter, diameter);
        path.StartFigure();
        // Drops from the upper circle's right side at (3, -1.5) to (1, 3).
        path.AddBezier(3, -1.5f, 3, 0.5f, 2.5f, 2.0f, 1, 3);

        return path;
      }
    }

    public static GraphicsPath CharDash
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLine(0, 0, 2, 0);

        return path;
      }
    }

    public static GraphicsPath CharSemiColon
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // A 0.05-unit segment that the round caps used by DrawX render as a dot.
        path.AddLine(1.0f, -1.0f, 1.0f, -0.95f);
        path.StartFigure();
        path.AddLine(1.0f, 2.0f, 1.0f, 3.0f);
        // Quarter arc from (1,3) to (0,4), which curls the tail to the left.
        path.AddArc(-1.0f, 2.0f, 2.0f, 2.0f, 0.0f, 90.0f);
        return path;
      }
    }

    public static GraphicsPath CharBracketOpen
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // Four quarter arcs of radius 1.5, spanning y from -4 to 4; a negative sweep draws
        // counter-clockwise.
        path.AddArc(1.0f, -4.0f, 3.0f, 3.0f, 270.0f, -90.0f);
        path.AddArc(-2.0f, -3.0f, 3.0f, 3.0f, 0.0f, 90.0f);
        path.AddArc(-2.0f, 0.0f, 3.0f, 3.0f, 270.0f, 90.0f);
        path.AddArc(1.0f, 1.0f, 3.0f, 3.0f, 180.0f, -90.0f);
        return path;
      }
    }

    public static GraphicsPath CharBracketClose
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddArc(-2.0f, -4.0f, 3.0f, 3.0f, 270.0f, 90.0f);
        path.AddArc(1.0f, -3.0f, 3.0f, 3.0f, 180.0f, -90.0f);
        path.AddArc(1.0f, 0.0f, 3.0f, 3.0f, 270.0f, -90.0f);
        path.AddArc(-2.0f, 1.0f, 3.0f, 3.0f, 0.0f, 90.0f);
        return path;
      }
    }
    #endregion

    #region methods to draw building-blocks
    public static void Draw0(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char0, position);
    }

    public static void Draw1(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char1, position);
    }

    public static void Draw2(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char2, position);
    }

    public static void Draw3(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char3, position);
    }

    public static void Draw4(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char4, position);
    }

    public static void Draw5(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char5, position);
    }

    public static void Draw6(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char6, position);
    }

    public static void Draw7(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char7, position);
    }

    public static void Draw8(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char8, position);
    }

    public static void Draw9(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, Char9, position);
    }

    public static void DrawSemiColon(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, CharSemiColon, position);
    }

    public static void DrawDash(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, CharDash, position);
    }

    public static void DrawBracketOpen(Graphics graphics, Color colour, PointF position)
    {
      // Brackets use flat caps and bevel joins; every other glyph gets round caps and joins
      // through the shorter DrawX.
      DrawX(graphics, colour, LineCap.Flat, LineJoin.Bevel, CharBracketOpen, position);
    }

    public static void DrawBracketClose(Graphics graphics, Color colour, PointF position)
    {
      DrawX(graphics, colour, LineCap.Flat, LineJoin.Bevel, CharBracketClose, position);
    }

    private static void DrawX(Graphics graphics, Color colour, GraphicsPath path, PointF position)
    {
      DrawX(graphics, colour, LineCap.Round, LineJoin.Round, path, position);
    }
    /// <summary>
    /// The path passed in is transformed in place and disposed, so it must be a fresh path, as the
    /// CharX getters return.
    /// </summary>
    private static void DrawX(Graphics graphics, Color colour, LineCap cap, LineJoin join, GraphicsPath path, PointF position)
    {
      Pen pen = new Pen(colour, 1.0f);
      pen.LineJoin = join;
      pen.StartCap = cap;
      pen.EndCap = cap;

      // Translating the path itself means the glyph coordinates become offsets from the position.
      Matrix transform = new Matrix();
      transform.Translate(position.X, position.Y);
      path.Transform(transform);
      transform.Dispose();

      graphics.DrawPath(pen, path);

      path.Dispose();
      pen.Dispose();
    }
    #endregion

    #region text rendering
    /// <summary>
    /// Draws a path representation on either a regular <see cref="Graphics"/> object or GDI+ cached graphics.
    /// </summary>
    /// <param name="graphics">Graphics to draw on.</param>
    /// <param name="path">Path to draw.</param>
    /// <param name="colour">Colour of path.</param>
    /// <param name="position">Top left corner of path.</param>
    public static void DrawPath(Graphics graphics, GH_Path path, Color colour, PointF position)
    {
      // A null path or a fully transparent colour draws nothing; a null Graphics throws.
      if (graphics == null)
        throw (new ArgumentNullException("graphics"));
      if (path == null)
        return;
      if (colour.A == 0)
        return;

      // position is a struct copy, so advancing position.X below does not change the caller's
      // value.
      char[] chars = path.ToString(true).ToCharArray();

      for (int i = 0; i <= chars.Length - 1; i++)
      {
        char c0 = chars[i];
        char c1 = ' ';
        // The last character is paired with a space, which matches no kerning entry, so it
        // advances by the table's default of 5.
        if (i < chars.Length - 1)
          c1 = chars[i + 1];

        switch (c0)
        {
          // Spaces and unknown characters advance by 3 and skip the kerning lookup.
          case ' ':
            position.X += diameter;
            continue;

          case '{':
            DrawBracketOpen(graphics, colour, position);
            break;

          case '}':
            DrawBracketClose(graphics, colour, position);
            break;

          case '-':
            DrawDash(graphics, colour, position);
            break;

          case ';':
            DrawSemiColon(graphics, colour, position);
            break;

          case '0':
            Draw0(graphics, colour, position);
            break;

          case '1':
            Draw1(graphics, colour, position);
            break;

          case '2':
            Draw2(graphics, colour, position);
            break;

          case '3':
            Draw3(graphics, colour, position);
            break;

          case '4':
            Draw4(graphics, colour, position);
            break;

          case '5':
            Draw5(graphics, colour, position);
            break;

          case '6':
            Draw6(graphics, colour, position);
            break;

          case '7':
            Draw7(graphics, colour, position);
            break;

          case '8':
            Draw8(graphics, colour, position);
            break;

          case '9':
            Draw9(graphics, colour, position);
            break;

          default:
            position.X += diameter;
            continue;
        }

        // Example: for "14", '1' followed by '4' gives 3, then '4' as the last character gives the
        // default 5.
        position.X += KernTable().GetKerning(c0, c1);
      }
    }

    /// <summary>
    /// The integer overloads format the number with ToString and share the string overload below.
    /// </summary>
    public static void DrawNumber(Graphics graphics, int number, Color colour, PointF position)
    {
      DrawNumber(graphics, number.ToString(), colour, position);
    }
    public static void DrawNumber(Graphics graphics, uint number, Color colour, PointF position)
    {
      DrawNumber(graphics, number.ToString(), colour, position);
    }
    public static void DrawNumber(Graphics graphics, long number, Color colour, PointF position)
    {
      DrawNumber(graphics, number.ToString(), colour, position);
    }
    public static void DrawNumber(Graphics graphics, ulong number, Color colour, PointF position)
    {
      DrawNumber(graphics, number.ToString(), colour, position);
    }

    /// <summary>
    /// Only '-' and the digits have glyphs here; any other character is skipped with a 3-unit
    /// advance.
    /// </summary>
    private static void DrawNumber(Graphics graphics, string number, Color colour, PointF position)
    {
      if (graphics == null)
        throw (new ArgumentNullException("graphics"));
      if (colour.A == 0)
        return;

      char[] chars = number.ToCharArray();

      for (int i = 0; i <= chars.Length - 1; i++)
      {
        char c0 = chars[i];
        char c1 = ' ';
        if (i < chars.Length - 1)
          c1 = chars[i + 1];

        switch (c0)
        {
          case '-':
            DrawDash(graphics, colour, position);
            break;

          case '0':
            Draw0(graphics, colour, position);
            break;

          case '1':
            Draw1(graphics, colour, position);
            break;

          case '2':
            Draw2(graphics, colour, position);
            break;

          case '3':
            Draw3(graphics, colour, position);
            break;

          case '4':
            Draw4(graphics, colour, position);
            break;

          case '5':
            Draw5(graphics, colour, position);
            break;

          case '6':
            Draw6(graphics, colour, position);
            break;

          case '7':
            Draw7(graphics, colour, position);
            break;

          case '8':
            Draw8(graphics, colour, position);
            break;

          case '9':
            Draw9(graphics, colour, position);
            break;

          default:
            position.X += diameter;
            continue;
        }

        position.X += KernTable().GetKerning(c0, c1);
      }
    }

    /// <summary>
    /// Holds the spacing used when Symbol follows the character whose list holds this entry.
    /// </summary>
    private struct GH_KernEntry
    {
      public char Symbol;
      public int Offset;
    }

    /// <summary>
    /// Maps a leading character to its list of following-character entries, with one default for
    /// every pair not listed.
    /// </summary>
    private class GH_KernTable
    {
      private readonly int m_default;
      private readonly SortedDictionary<char, List<GH_KernEntry>> m_table = new SortedDictionary<char, List<GH_KernEntry>>();

      public GH_KernTable(int defaultKerning)
      {
        m_default = defaultKerning;
      }

      /// <summary>
      /// Each character in cNext gets its own entry with the same offset; calling again with the
      /// same c0 adds to that character's list.
      /// </summary>
      public void AddKerning(char c0, int offset, string cNext)
      {
        List<GH_KernEntry> entries = new List<GH_KernEntry>(cNext.Length);
        foreach (char c in cNext)
        {
          GH_KernEntry entry = new GH_KernEntry();
          entry.Symbol = c;
          entry.Offset = offset;
          entries.Add(entry);
        }

        if (m_table.ContainsKey(c0))
          m_table[c0].AddRange(entries);
        else
          m_table.Add(c0, entries);
      }

      /// <summary>
      /// Searches the entry list in order and returns the first match, so for a pair added twice
      /// the earlier offset wins.
      /// </summary>
      public int GetKerning(char c0, char c1)
      {
        List<GH_KernEntry> entries = null;
        if (!m_table.TryGetValue(c0, out entries))
          return m_default;
        if (entries == null)
          return m_default;

        foreach (GH_KernEntry entry in entries)
        {
          if (entry.Symbol == c1)
            return entry.Offset;
        }

        return m_default;
      }
    }

    /// <summary>
    /// Example lookups: '4' then '3' gives 6, '}' then '}' gives 3, and '2' then '0' gives the
    /// default 5 because '0' is not in its list.
    /// </summary>
    private static GH_KernTable KernTable()
    {
      if (m_table == null)
      {
        m_table = new GH_KernTable(5);
        m_table.AddKerning('{', 3, "034689-{");
        m_table.AddKerning('{', 4, "1257};");

        m_table.AddKerning('}', 4, "0123456789-{;");
        m_table.AddKerning('}', 3, "}");

        m_table.AddKerning(';', 4, "0123456789{};");

        m_table.AddKerning('-', 3, "12347");
        m_table.AddKerning('-', 4, "05689{};");

        m_table.AddKerning('1', 3, "03456789{-");
        m_table.AddKerning('1', 4, "12};");

        m_table.AddKerning('2', 4, "467");

        m_table.AddKerning('3', 4, "7}");

        m_table.AddKerning('4', 6, "3568{-");

        m_table.AddKerning('6', 4, "179};");

        m_table.AddKerning('7', 4, "46{;");

        m_table.AddKerning('8', 4, "};");

        m_table.AddKerning('9', 4, "47};");
      }

      return m_table;
    }
    #endregion
  }
}
