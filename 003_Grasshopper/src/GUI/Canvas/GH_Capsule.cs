/*
 * GH_Capsule holds the geometry and appearance of one rounded box drawn on the canvas: its bounds,
 * four corner radii, the height of a highlight bar, a palette, optional text with a font and
 * orientation, and lists of input and output grip points. Instances come only from the static
 * CreateCapsule and CreateTextCapsule overloads, which funnel into two core factories that check
 * and clamp the inputs. The outline and highlight GraphicsPaths are built lazily by static
 * GH_CapsuleRenderEngine helpers and cached, and SetJaggedEdges and Dispose release those caches.
 * Render turns a selection state, colour or style into a GH_PaletteStyle and then calls the engine
 * instance in a fixed order: grips, background, highlight, outlines, then icon or text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing.Imaging;

using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
    /// <summary>
    /// GH_Capsule 
    /// 
    /// Geometrical representation of a capsule on the selection canvas.
    /// Capsules can contain text and symbols, they are built for standardisation throughout
    /// the Grasshopper user interface.
    /// </summary>
    public class GH_Capsule : IDisposable
    {

        #region constructors
        /// <summary>
        /// Private, so every capsule goes through the factories that fill in the box, radii and
        /// palette; the render engine receives a reference to this capsule when it is created.
        /// </summary>
        private GH_Capsule()
        {
            m_engine = new GH_CapsuleRenderEngine(this);
        }
        #endregion
        #region properties
        /// <summary>
        /// The outline shape for this capsule (or null if no shape is available)
        /// </summary>
        public GraphicsPath OutlineShape
        {
          get
          {
              // The path is built on first access and reused afterwards. An empty box returns null
              // without caching anything, so the check runs again on the next access.
              if (cache_outline == null)
              {
                  if (m_box.IsEmpty)
                      return null;
                  // The cached path stays valid until SetJaggedEdges changes a flag or Dispose
                  // runs, because nothing else clears cache_outline.
                  cache_outline = GH_CapsuleRenderEngine.CreateJaggedRectangle(m_box, m_radius0, m_radius1, m_radius2, m_radius3, JaggedLeft, JaggedRight);
              }
            return cache_outline;
          }
        }
        /// <summary>
        /// The highlight shape for this capsule (or null if no shape is available)
        /// </summary>
        public GraphicsPath HighlightShape
        {
          get
          {
            // The highlight path is only built when m_highlight is positive; with a highlight of
            // zero the getter returns null on every call. Only the first two radii shape the bar.
            if (cache_highlight == null)
              if (m_highlight > 0)
                  cache_highlight = GH_CapsuleRenderEngine.CreateHighlightBar(m_box, m_radius0, m_radius1, m_highlight, JaggedLeft, JaggedRight);
            return cache_highlight;
        }
      }
        #endregion
        #region static constructors
        /// <summary>
        /// Create a capsule.
        /// </summary>
        /// <param name="box">The outer bounds of the capsule.</param>
        /// <param name="palette">The target palette.</param>
        public static GH_Capsule CreateCapsule(Rectangle box, GH_Palette palette)
        {
          // Fills in DefaultRadius (3) and DefaultHighlight (8).
          return CreateCapsule(box, palette, GH_Capsule.DefaultRadius, GH_Capsule.DefaultHighlight);
        }
        /// <summary>
        /// Create a capsule.
        /// </summary>
        /// <param name="box">The outer bounds of the capsule.</param>
        /// <param name="palette">The target palette.</param>
        /// <param name="radius">The radius of all corners in the shape.</param>
        /// <param name="highlight">The height of the highlight bar in the shape.</param>
        public static GH_Capsule CreateCapsule(Rectangle box, GH_Palette palette, int radius, int highlight)
        {
            // Copies the single radius into all four corners, so {3,3,3,3} for the default.
            return CreateCapsule(box, palette, new int[]{radius, radius, radius, radius}, highlight);
        }
        public static GH_Capsule CreateCapsule(Rectangle box, GH_Palette palette, int[] radii, int highlight)
        {
            // Arrays with more than four entries are accepted, and only the first four are read.
            if (radii == null)
                throw new ArgumentNullException("radii");
            if (radii.Length < 4)
                throw new IndexOutOfRangeException("radii must contain at least 4 integers");

            GH_Capsule capsule = new GH_Capsule();
            // Boxes narrower or lower than 2 pixels are grown by one pixel on each side. For
            // example, width 1 at X=10 becomes width 3 at X=9, so the outline never collapses to a
            // line.
            if (box.Width < 2) box.Inflate(1, 0);
            if (box.Height < 2) box.Inflate(0, 1);

            capsule.m_box = box;
            // The content box defaults to the whole box, and the text factories overwrite it. The
            // inflation above is applied before this copy, so both start out equal.
            capsule.m_boxText = box;
            capsule.m_palette = palette;
            // Negative highlight heights and radii are clamped to zero; a highlight of zero
            // disables HighlightShape.
            capsule.m_highlight = Math.Max(highlight, 0);
            capsule.m_radius0 = Math.Max(radii[0], 0);
            capsule.m_radius1 = Math.Max(radii[1], 0);
            capsule.m_radius2 = Math.Max(radii[2], 0);
            capsule.m_radius3 = Math.Max(radii[3], 0);
            return capsule;
        }
        /// <summary>
        /// Create a capsule.
        /// </summary>
        /// <param name="box">The outer bounds of the capsule.</param>
        /// <param name="palette">The target palette.</param>
        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette)
        {
          // The float box is converted by GH_Convert.ToRectangle before the integer overload does
          // the validation and clamping.
          return CreateCapsule(GH_Convert.ToRectangle(box), palette);
        }
        /// <summary>
        /// Create a capsule.
        /// </summary>
        /// <param name="box">The outer bounds of the capsule.</param>
        /// <param name="palette">The target palette.</param>
        /// <param name="radius">The radius of all corners in the shape.</param>
        /// <param name="highlight">The height of the highlight bar in the shape.</param>
        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette, int radius, int highlight)
        {
          return CreateCapsule(GH_Convert.ToRectangle(box), palette, radius, highlight);
        }
        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette, int[] radii, int highlight)
        {
            return CreateCapsule(GH_Convert.ToRectangle(box), palette, radii, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text)
        {
            // Uses GH_FontServer.Standard as the font when none is given.
            return CreateTextCapsule(box, textbox, palette, text, GH_FontServer.Standard);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, int radius, int highlight)
        {
          return CreateTextCapsule(box, textbox, palette, text, GH_FontServer.Standard, radius, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, int[] radii, int highlight)
        {
            return CreateTextCapsule(box, textbox, palette, text, GH_FontServer.Standard, radii, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font)
        {
          // Without an explicit orientation, text is centred horizontally.
          return CreateTextCapsule(box, textbox, palette, text, font, GH_Orientation.horizontal_center, GH_Capsule.DefaultRadius, GH_Capsule.DefaultHighlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font, int radius, int highlight)
        {
          return CreateTextCapsule(box, textbox, palette, text, font, GH_Orientation.horizontal_center, radius, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font, int[] radii, int highlight)
        {
            return CreateTextCapsule(box, textbox, palette, text, font, GH_Orientation.horizontal_center, radii, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation)
        {
          return CreateTextCapsule(box, textbox, palette, text, font, orientation, GH_Capsule.DefaultRadius, GH_Capsule.DefaultHighlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation, int radius, int highlight)
        {
            // Spreads the single radius over all four corners, as the plain capsule overload does.
            return CreateTextCapsule(box, textbox, palette, text, font, orientation, new int[]{radius, radius, radius, radius}, highlight);
        }
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation, int[] radii, int highlight)
        {
            // The shape is built and validated first, so a bad radii array throws before the text
            // arguments are looked at.
            GH_Capsule capsule = CreateCapsule(box, palette, radii, highlight);

            // Null text is stored as an empty string, but a null font throws, because Render needs
            // a font to draw any text.
            if (text == null) text = String.Empty;
            if (font == null) throw new ArgumentNullException("font");

            capsule.m_orientation = orientation;
            // The caller's text box replaces the default copy of the outer box. Unlike the outer
            // box, it is neither inflated nor checked.
            capsule.m_boxText = textbox;
            capsule.m_text = text;
            capsule.m_font = font;
            return capsule;
            }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, int radius, int highlight)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, radius, highlight);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, int[] radii, int highlight)
        {
            return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, radii, highlight);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, int radius, int highlight)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font, radius, highlight);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, int[] radii, int highlight)
        {
            return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font, radii, highlight);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font, orientation);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation, int radius, int highlight)
        {
          return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font, orientation, radius, highlight);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, Font font, GH_Orientation orientation, int[] radii, int highlight)
        {
            // Every RectangleF overload converts both rectangles and forwards to the matching
            // Rectangle overload.
            return CreateTextCapsule(GH_Convert.ToRectangle(box), GH_Convert.ToRectangle(textbox), palette, text, font, orientation, radii, highlight);
        }
        #endregion
        #region IDISPOSE
        private bool m_disposed;
        /// <summary>
        /// Only the two cached paths are released; the font and the engine are left alone.
        /// m_disposed is set even when disposing is false, and a second call does nothing. The
        /// shape getters do not read m_disposed, so accessing a shape after disposal builds a new
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if ((!m_disposed) && disposing)
            {
                if (cache_outline != null)
                {
                    cache_outline.Dispose();
                    cache_outline = null;
                }
                if (cache_highlight != null)
                {
                    cache_highlight.Dispose();
                    cache_highlight = null;
                }
            }
            m_disposed = true;
        }

        /// <summary>
        /// Basic implementation of Dispose according to Microsoft's suggested pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true); // True indicates that this is a purposeful disposal.
            GC.SuppressFinalize(this);
        }

        #endregion


        #region geometry


        /// <summary>
        /// The four corner radii, read by index 0 to 3 through Radius(index). These field defaults
        /// are overwritten by the factories.
        /// </summary>
        internal int m_radius0 = GH_Capsule.DefaultRadius;
        internal int m_radius1 = GH_Capsule.DefaultRadius;
        internal int m_radius2 = GH_Capsule.DefaultRadius;
        internal int m_radius3 = GH_Capsule.DefaultRadius;
        internal int m_highlight = GH_Capsule.DefaultHighlight;
        /// <summary>
        /// Render(G, icon, selected, locked, hidden) combines this palette with the state flags to
        /// choose a style.
        /// </summary>
        internal GH_Palette m_palette = GH_Palette.White;

        /// <summary>
        /// Grip points in canvas pixels, filled through AddInputGrip and AddOutputGrip and drawn by
        /// the engine at the start of Render.
        /// </summary>
        internal System.Collections.Generic.List<Point> m_grips_in = new System.Collections.Generic.List<Point>(1);
        internal System.Collections.Generic.List<Point> m_grips_out = new System.Collections.Generic.List<Point>(1);

        /// <summary>
        /// Outer bounds, used for the outline, hit testing and the default grip X positions. No
        /// setter changes it after creation.
        /// </summary>
        internal Rectangle m_box;
        internal Rectangle m_boxText;

        internal bool m_jaggedLeft;
        internal bool m_jaggedRight;

        internal Font m_font;
        internal string m_text;
        internal GH_Orientation m_orientation;

        /// <summary>
        /// Lazily built paths owned by this capsule. Any code that changes the box, radii or jagged
        /// flags has to dispose them and set them to null, as SetJaggedEdges does.
        /// </summary>
        internal GraphicsPath cache_outline;
        internal GraphicsPath cache_highlight;

        private GH_CapsuleRenderEngine m_engine;

        /// <summary>
        /// Used as the defaults in the shorter factory overloads and as the initial field values.
        /// </summary>
        public const int DefaultHighlight = 8;
        public const int DefaultRadius = 3;

        /// <summary>
        /// Returns the live list, not a copy, so callers that add or remove points change what gets
        /// rendered.
        /// </summary>
        public List<System.Drawing.Point> InputGrips
        {
          get
          {
            return m_grips_in;
          }
        }
        public List<System.Drawing.Point> OutputGrips
        {
          get
          {
            return m_grips_out;
          }
        }

        /// <summary>
        /// Puts the grip on the left edge of the box. Convert.ToInt32 rounds to the nearest integer
        /// and sends ties to the even one, so 12.5 becomes 12 and 13.5 becomes 14.
        /// </summary>
        public void AddInputGrip(float Y)
        {
          this.AddInputGrip(new System.Drawing.Point(m_box.Left, System.Convert.ToInt32(Y)));
        }
        /// <summary>
        /// Both coordinates are rounded the same way as in the Y-only overload.
        /// </summary>
        public void AddInputGrip(float X, float Y)
        {
          this.AddInputGrip(new System.Drawing.Point(System.Convert.ToInt32(X), System.Convert.ToInt32(Y)));
        }
        public void AddInputGrip(System.Drawing.Point P)
        {
          m_grips_in.Add(P);
        }
        public void AddInputGrip(System.Drawing.PointF P)
        {
          m_grips_in.Add(GH_Convert.ToPoint(P));
        }

        /// <summary>
        /// Puts the grip on Box.Right, which is X + Width, so a box at X=10 with width 50 gets
        /// grips at X=60.
        /// </summary>
        public void AddOutputGrip(float Y)
        {
          AddOutputGrip(new System.Drawing.Point(m_box.Right, System.Convert.ToInt32(Y)));
        }
        public void AddOutputGrip(float X, float Y)
        {
          AddOutputGrip(new System.Drawing.Point(System.Convert.ToInt32(X), System.Convert.ToInt32(Y)));
        }
        public void AddOutputGrip(System.Drawing.Point P)
        {
          m_grips_out.Add(P);
        }
        public void AddOutputGrip(System.Drawing.PointF P)
        {
          m_grips_out.Add(GH_Convert.ToPoint(P));
        }

        public Rectangle Box
        {
          get { return m_box; }
        }
        /// <summary>
        /// The area given for text or content; it equals Box unless a text factory supplied another
        /// rectangle.
        /// </summary>
        public Rectangle Box_Content
        {
          get { return m_boxText; }
        }
        public int Highlight
        {
          get { return m_highlight; }
        }
        public bool JaggedLeft
        {
            get { return m_jaggedLeft; }
        }
        public bool JaggedRight
        {
            get { return m_jaggedRight; }
        }
        /// <summary>
        /// The caches are only thrown away when a flag actually changes, so repeating the current
        /// values keeps the cached paths. Both the outline and the highlight depend on these flags.
        /// </summary>
        public void SetJaggedEdges(bool left, bool right)
        {
            if ((m_jaggedLeft != left) || (m_jaggedRight != right))
            {
                m_jaggedLeft = left;
                m_jaggedRight = right;

                if (cache_outline != null)
                { cache_outline.Dispose(); cache_outline = null; }
                if (cache_highlight != null)
                { cache_highlight.Dispose(); cache_highlight = null; }
            }
        }
        /// <summary>
        /// Indices 0 to 3 map to m_radius0 to m_radius3 in the same order as the radii array passed
        /// to the factories; any other index throws.
        /// </summary>
        public int Radius(int index)
        {
          switch (index)
          {
            case 0:
              return m_radius0;
            case 1:
              return m_radius1;
            case 2:
              return m_radius2;
            case 3:
              return m_radius3;
            default:
		  throw new ArgumentOutOfRangeException("index must be larger than or equal to zero and smaller than four");
        }
      }
        public int MaxRadius
        {
            // For radii {2,5,0,3} this returns 5.
            get { return Math.Max(m_radius0, Math.Max(m_radius1, Math.Max(m_radius2, m_radius3))); }
        }
        public Font Font
        {
          get { return m_font; }
          // Unlike the text factories, this setter accepts null. Render then skips the text.
          set { m_font = value; }
        }
        public string Text
        {
          get { return m_text; }
          set { m_text = value; }
        }
        public GH_Orientation TextOrientation
        {
          get { return m_orientation; }
          set { m_orientation = value; }
        }
        public GH_Palette Palette
        {
          get { return m_palette; }
          set { m_palette = value; }
        }
        /// <summary>
        /// Rejects points quickly with a box grown by one pixel on every side, then tests the point
        /// exactly against the outline path. For a box (0,0,10,10), the point (10.5,5) passes the
        /// first test and is then tested against the path.
        /// </summary>
        public bool Contains(PointF pt)
        {
          RectangleF box = m_box;
          box.Inflate(1, 1);
          if (!box.Contains(pt))
            return false;

            // Reading OutlineShape here builds and caches the path if it does not exist yet. The
            // rectangle fallback rounds the point to integers first.
            if (OutlineShape == null)
                return m_box.Contains(GH_Convert.ToPoint(pt));
            else
                return this.OutlineShape.IsVisible(pt);            
        }

      #endregion

        /// <summary>
        /// Gets the rendering engine of this capsule.
        /// </summary>
        public GH_CapsuleRenderEngine RenderEngine
        {
            get { return m_engine; }
        }

        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="selected">State of the object. True if the object is selected.</param>
        /// <param name="locked">State of the object. True if the object is locked.</param>
        /// <param name="hidden">State of the object. True if the object is hidden.</param>
        public void Render(Graphics G, bool selected, bool locked, bool hidden)
        {
            // Renders without an icon, so text is drawn if there is any.
            Render(G, null, selected, locked, hidden);
        }
        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="colour">The customized background colour.</param>
        public void Render(Graphics G, Color colour)
        {
            Render(G, null, colour);
        }
        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="style">The palette style.</param>
        public void Render(Graphics G, GH_PaletteStyle style)
        {
            Render(G, null, style);
        }
        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="selected">State of the object. True if the object is selected.</param>
        /// <param name="locked">State of the object. True if the object is locked.</param>
        /// <param name="hidden">State of the object. True if the object is hidden.</param>
        public void Render(Graphics G, Image icon, bool selected, bool locked, bool hidden)
        {
            // The style comes from the palette combined with the selected, locked and hidden
            // flags.
            var style = GH_CapsuleRenderEngine.GetImpliedStyle(m_palette, selected, locked, hidden);
            Render(G, icon, style);
        }
        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="colour">The customized background colour.</param>
        public void Render(Graphics G, Image icon, Color colour)
        {
            // Builds a style from a single custom colour instead of a palette.
            var style = new GH_PaletteStyle(colour);
            Render(G, icon, style);
        }
        /// <summary>
        /// Renders the capsule to the screen.
        /// </summary>
        /// <param name="G">The canvas Graphics object.</param>
        /// <param name="style">The palette style.</param>
        public void Render(Graphics G, Image icon, GH_PaletteStyle style)
        {
            // Elements[0] is the M11 entry of the matrix, which is the horizontal scale when the
            // transform has no rotation or shear. Background and outlines receive it, while grips,
            // highlight and text are drawn without it.
            float zoom = G.Transform.Elements[0];

            // A fill that is not fully opaque switches to the alternative grip renderer. Grips are
            // drawn before the background, so the body paints over any part of them that overlaps
            // the box.
            if (style.Fill.A < 255)
                m_engine.RenderGrips_Alternative(G);
            else
                m_engine.RenderGrips(G);

            // The background, then the highlight bar, then the outlines, so the outline lies on
            // top of both fills.
            m_engine.RenderBackground(G, zoom, style);
            m_engine.RenderHighlight(G);
            m_engine.RenderOutlines(G, zoom, style);

            // An icon takes the place of text: when an icon is given, the text is never drawn,
            // even if it is set.
            if (icon != null)
            {
                m_engine.RenderIcon(G, icon, 0, 0);
            }
            else
                if ((m_text != null) && (m_font != null))
                {
                    m_engine.RenderText(G, style.Text);
                }
        }
    }
}
