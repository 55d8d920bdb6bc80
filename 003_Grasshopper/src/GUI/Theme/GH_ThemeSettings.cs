/*
 * Holds the colour and style values for drawing the canvas, split into five plain setting groups:
 * background, page, wires, objects and palettes. Each group has an internal constructor, so only
 * this assembly can create one. GH_Theme creates exactly one of each group in readonly fields and
 * exposes them through get-only properties, so callers change values in place rather than
 * replacing a group. GH_Theme also implements GH_ISerializable, so it can take part in Grasshopper
 * file reading and writing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Color = System.Drawing.Color;

namespace Grasshopper.GUI.Theme
{
    public class GH_BackgroundSettings
    {
        internal GH_BackgroundSettings() { }

        public GH_BackgroundStyle Style { get; set; }
        public HatchStyle Hatch { get; set; }
        public Color Colour1 { get; set; }
        public Color Colour2 { get; set; }
    }
    public class GH_PageSettings
    {
        internal GH_PageSettings() { }

        public bool DrawPage { get; set; }
        public bool DrawShadow { get; set; }
        public bool DrawGrid { get; set; }
        public Color EdgeColour { get; set; }
        public Color FillColour { get; set; }
        public Color ShadowColour { get; set; }
        public int ShadowSize { get; set; }
        public Color GridColour { get; set; }
        public int GridWidth { get; set; }
        public int GridHeight { get; set; }
        public float[] GridPattern { get; set; }
    }
    public class GH_WireSettings
    {
        internal GH_WireSettings() { }

        public Color DefaultColour { get; set; }
        public Color EmptyColour { get; set; }
        public Color SelectedColour0 { get; set; }
        public Color SelectedColour1 { get; set; }
    }
    public class GH_ObjectSettings
    {
        internal GH_ObjectSettings() { }

        public Color GroupColour { get; set; }
        public Color PanelColour { get; set; }
        public Color ZuiFillColour { get; set; }
        public Color ZuiEdgeColour { get; set; }
    }
    /// <summary>
    /// Holds a standard and a selected palette style for each of five object states: normal,
    /// hidden, locked, warning and error.
    /// </summary>
    public class GH_PaletteSettings
    {
        internal GH_PaletteSettings() { }

        public GH_PaletteStyle NormalStandard { get; set; }
        public GH_PaletteStyle NormalSelected { get; set; }

        public GH_PaletteStyle HiddenStandard { get; set; }
        public GH_PaletteStyle HiddenSelected { get; set; }

        public GH_PaletteStyle LockedStandard { get; set; }
        public GH_PaletteStyle LockedSelected { get; set; }

        public GH_PaletteStyle WarningStandard { get; set; }
        public GH_PaletteStyle WarningSelected { get; set; }

        public GH_PaletteStyle ErrorStandard { get; set; }
        public GH_PaletteStyle ErrorSelected { get; set; }
    }

    public class GH_Theme : GH_ISerializable
    {
        private readonly GH_BackgroundSettings m_background = new GH_BackgroundSettings();
        private readonly GH_PageSettings m_page = new GH_PageSettings();
        private readonly GH_WireSettings m_wires = new GH_WireSettings();
        private readonly GH_ObjectSettings m_objects = new GH_ObjectSettings();
        private readonly GH_PaletteSettings m_palettes = new GH_PaletteSettings();

        // ReSharper disable once UnusedParameter.Local
        private GH_Theme(bool blockInit)
        {
        }
        /// <summary>
        /// Chains to the copy constructor with DefaultTheme, so each parameterless construction
        /// reads that property. DefaultTheme builds its own instance with the private bool
        /// constructor, which chains nowhere, so the two never recurse into each other.
        /// </summary>
        public GH_Theme()
            : this(DefaultTheme)
        {
        }
        /// <summary>
        /// Throws ArgumentNullException for a null source before any other step.
        /// </summary>
        public GH_Theme(GH_Theme other)
        {
            if (other == null) throw new ArgumentNullException("other");
        }


        /// <summary>
        /// Shorthand for Color.FromArgb at full opacity; as with FromArgb, a component outside 0 to
        /// 255 raises ArgumentException.
        /// </summary>
        private static Color RGB(int R, int G, int B)
        {
            return Color.FromArgb(R, G, B);
        }
        /// <summary>
        /// Alpha comes first, matching Color.FromArgb, so RGB(128, 255, 0, 0) gives a roughly
        /// half-transparent red.
        /// </summary>
        private static Color RGB(int A, int R, int G, int B)
        {
            return Color.FromArgb(A, R, G, B);
        }

        /// <summary>
        /// Keeps the red, green and blue of color and replaces only its alpha.
        /// </summary>
        private static Color RGB(int A, Color color)
        {
            return Color.FromArgb(A, color);
        }
        public static GH_Theme DefaultTheme
        {
            get
            {
                // Uses the non-chaining private constructor, because new GH_Theme() here would
                // re-enter this getter without end.
                var gh = new GH_Theme(true);

                gh.BackGround.Style = GH_BackgroundStyle.Hatch;
                gh.BackGround.Hatch = HatchStyle.DarkUpwardDiagonal;
                throw new GhNotImplementedException();
            }
        }

        public GH_BackgroundSettings BackGround { get { return m_background; } }
        public GH_PageSettings Page { get { return m_page; } }
        public GH_WireSettings Wires { get { return m_wires; } }
        public GH_ObjectSettings Objects { get { return m_objects; } }
        public GH_PaletteSettings Palettes { get { return m_palettes; } }

        public void LoadTheme()
        {
        }
        public void SaveTheme()
        {

        }

        public bool Write(GH_IWriter writer)
        {
            return true;
        }

        public bool Read(GH_IReader reader)
        {
            return true;
        }
    }
}
