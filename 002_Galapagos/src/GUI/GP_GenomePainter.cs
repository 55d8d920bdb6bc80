/*
 * Draws a genome as a capsule-shaped strip. A rounded outline first clips a vertical gradient,
 * then one colored bar is drawn per gene, and finally layered translucent shadow and edge strokes
 * go on top. Each bar's color and width come from its gene's NormalisedValue, blending between
 * color0 and color1 and narrowing as the value rises. The class cannot be instantiated, and the
 * Size overload renders into a new bitmap through the Rectangle overload.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Galapagos.Solvers;


namespace Galapagos.GUI
{
    class GP_GenomePainter
    {

        #region fields

        #endregion

        #region construction

        private GP_GenomePainter() // zero state
        {
        }


        #endregion

        #region properties

        #endregion

        #region methods

        /// <summary>
        /// Paint a snapshot of the genome
        /// </summary>
        public static Bitmap Paint(GP_Genome genome, Size target)
        {
            if (genome == null)
            {
                throw (new ArgumentNullException("genome"));
            }

            // An empty genome yields null instead of a bitmap; otherwise the caller owns the
            // returned Bitmap and must dispose it.
            if (genome.Count == 0)
            {
                return (null);
            }

            // paint to bitmap
            Bitmap B = new Bitmap(target.Width, target.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(B);
            Paint(genome, new Rectangle(new Point(0, 0), target), g);

            // clean up
            g.Dispose();

            // return bitmap
            return (B);
        }


        /// <summary>
        /// Paint a snapshot of the genome
        /// </summary>
        public static void Paint(GP_Genome genome, Rectangle target, Graphics G)
        {
            if (genome == null)
            {
                throw (new ArgumentNullException("genome"));
            }
            if (G == null)
            {
                throw (new ArgumentNullException("G"));
            }

            // Targets under 7 pixels in either dimension are skipped and nothing is drawn.
            if (target.Height < 7)
            {
                return;
            }
            if (target.Width < 7)
            {
                return;
            }

            // The finally clears the clip even if drawing throws, so the caller's Graphics is not
            // left clipped to the capsule. Shading and segments are drawn inside the clip, and the
            // edges are drawn last on top of them.
            try
            {

                target.Inflate(-2, -2);

                // setup drawing surface
                GraphicsPath outline = CapsuleRegion(target, 0);
                G.SetClip(outline);

                // paint capsule
                PaintCapsuleShading(G, target);

                // paint genome
                PaintSegments(G, genome, target);

                // paint shadows
                PaintCapsuleEdges(G, outline);

                // clean up
                outline.Dispose();

            }

            finally
            {
                // clear clipping
                G.ResetClip();
            }

        }


        /// <summary>
        /// Fills the target with a vertical gradient from the lighter top color to the darker
        /// bottom color; TileFlipXY mirrors the gradient if the fill reaches past the brush
        /// rectangle.
        /// </summary>
        private static void PaintCapsuleShading(Graphics G, Rectangle target)
        {
            // paint capsule shading
            LinearGradientBrush B = new LinearGradientBrush(target,
                Color.FromArgb(255, 255, 230),
                Color.FromArgb(240, 235, 200),
                LinearGradientMode.Vertical);
            B.WrapMode = WrapMode.TileFlipXY;
            G.FillRectangle(B, target);
            B.Dispose();
        }


        /// <summary>
        /// The four shadow pens, widest and faintest first, are drawn while the capsule clip is
        /// still set, so only their inner halves show. The clip is then reset so the two edge
        /// strokes draw their full width across the outline.
        /// </summary>
        private static void PaintCapsuleEdges(Graphics G, GraphicsPath outline)
        {
            G.SmoothingMode = SmoothingMode.AntiAlias;

            // paint drop shadow
            Pen P = new Pen(Color.FromArgb(10, Color.Black), 8);
            Pen P2 = new Pen(Color.FromArgb(15, Color.Black), 6);
            Pen P3 = new Pen(Color.FromArgb(20, Color.Black), 5);
            Pen P4 = new Pen(Color.FromArgb(25, Color.Black), 4);
            G.DrawPath(P, outline);
            G.DrawPath(P2, outline);
            G.DrawPath(P3, outline);
            G.DrawPath(P4, outline);
            P.Dispose();
            P2.Dispose();
            P3.Dispose();
            P4.Dispose();

            G.ResetClip();

            // paint edges
            Pen P5 = new Pen(Color.FromArgb(30, Color.Black), 3);
            Pen P6 = new Pen(Color.FromArgb(200, Color.Black), 1);
            G.DrawPath(P5, outline);
            G.DrawPath(P6, outline);
            P5.Dispose();
            P6.Dispose();
        }


        /// <summary>
        /// Insets the area by half its height on each side so the bars stay clear of the rounded
        /// ends, then splits it into equal slots. Each bar is narrowed inside its slot by 10% plus
        /// 30% times the value on each side. For example, a 100x20 target becomes 80 wide; with 8
        /// genes each slot is 10 pixels, a value of 0 gives an 8-pixel bar and a value of 1 gives a
        /// 2-pixel bar.
        /// </summary>
        private static void PaintSegments(Graphics G, GP_Genome genome, Rectangle target)
        {
            G.SmoothingMode = SmoothingMode.None;

            target.Inflate(-target.Height / 2, 0);

            // precalculate colors
            Color[] C = new Color[genome.Count];
            for (int i = 0; i < genome.Count; i++)
            {
                C[i] = Blend(genome[i].NormalisedValue);
            }

            // precalculate areas
            Rectangle[] R = new Rectangle[genome.Count];
            double segmentWidth = target.Width / (double)(genome.Count);
            for (int i = 0; i < genome.Count; i++)
            {
                double x0 = target.X + (i * segmentWidth);
                double x1 = x0 + segmentWidth;
                double inset = (0.1 + (genome[i].NormalisedValue * 0.3)) * segmentWidth;
                int startX = (int)(x0 + inset);
                int endX = (int)(x1 - inset);
                R[i] = Rectangle.FromLTRB(startX, target.Y, endX, target.Bottom);
            }

            // paint segments
            SolidBrush B = new SolidBrush(Color.Black);
            for (int i = 0; i < R.Length; i++)
            {
                B.Color = C[i];
                G.FillRectangle(B, R[i]);
            }
            B.Dispose();
        }


        /// <summary>
        /// Builds a closed capsule from two half circles whose bounding squares have the target
        /// height as their side, one at each end. The path joins the arcs with straight top and
        /// bottom lines. A positive shrink pulls both arcs inward by that many pixels.
        /// </summary>
        private static GraphicsPath CapsuleRegion(Rectangle target, int shrink)
        {
            GraphicsPath gfx = new GraphicsPath();

            Rectangle r1 = target;
            Rectangle r2 = target;
            r1.Width = target.Height;
            r2.Width = target.Height;
            r2.X = target.Right - r2.Width;

            r1.Inflate(-shrink, -shrink);
            r2.Inflate(-shrink, -shrink);

            gfx.AddArc(r1, 90, 180);
            gfx.AddArc(r2, 270, 180);
            gfx.CloseAllFigures();

            return (gfx);
        }


        /// <summary>
        /// Endpoints of the gene color ramp: a value of 0 maps to color0 and a value of 1 to
        /// color1. Because they are public and static, changing them affects every later paint.
        /// </summary>
        public static Color color0 = Color.FromArgb(220, 255, 160);
        public static Color color1 = Color.FromArgb(100, 150, 40);


        /// <summary>
        /// Interpolates each channel linearly between color0 and color1. For example, t = 0.5 gives
        /// red 220 - 60 = 160, green 255 - 52.5 = 202 after truncation, and blue 160 - 60 = 100.
        /// </summary>
        private static Color Blend(double t)
        {
            // simple linear interpolation
            int red = (int)(color0.R + (t * (color1.R - color0.R)));
            int green = (int)(color0.G + (t * (color1.G - color0.G)));
            int blue = (int)(color0.B + (t * (color1.B - color0.B)));

            if (red < 0)
            {
                red = 0;
            }
            else if (t > 255)
            {
                red = 255;
            }

            if (green < 0)
            {
                green = 0;
            }
            else if (green > 255)
            {
                green = 255;
            }

            if (blue < 0)
            {
                blue = 0;
            }
            else if (blue > 255)
            {
                blue = 255;
            }

            // Color.FromArgb throws ArgumentException for any channel outside 0..255.
            return (Color.FromArgb(red, green, blue));
        }


        #endregion


    }
}
