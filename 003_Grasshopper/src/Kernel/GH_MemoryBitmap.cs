using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Locks the pixels of a Bitmap into memory (32 bit ARGB, stored B,G,R,A per pixel) for fast
    /// sampling and filtering. Release writes the changed pixels back (when asked to) and unlocks
    /// the bitmap. Channel amounts are fractions (0.0 to 1.0) unless stated otherwise.
    /// </summary>
    public class GH_MemoryBitmap
    {
        private Bitmap m_bitmap;
        private BitmapData m_data;
        /// <summary>
        /// The pixel block, one row of Stride bytes after the other.
        /// </summary>
        internal byte[] m_block;
        private readonly int m_width;
        private readonly int m_height;
        private readonly int m_stride;
        private readonly bool m_alpha;
        private readonly WrapMode m_wrap;

        public GH_MemoryBitmap(Image bitmap)
          : this(bitmap, WrapMode.Clamp)
        {
        }
        /// <summary>
        /// The wrap mode decides what sampling outside the bitmap returns; Clamp fails there.
        /// </summary>
        public GH_MemoryBitmap(Image bitmap, WrapMode wrap)
        {
            m_bitmap = (Bitmap)bitmap;
            m_wrap = wrap;
            m_width = bitmap.Width;
            m_height = bitmap.Height;
            m_alpha = Image.IsAlphaPixelFormat(bitmap.PixelFormat);
            m_data = m_bitmap.LockBits(new Rectangle(0, 0, m_width, m_height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            m_stride = m_data.Stride;
            m_block = new byte[m_stride * m_height];
            Marshal.Copy(m_data.Scan0, m_block, 0, m_block.Length);
        }

        public int Width { get { return m_width; } }
        public int Height { get { return m_height; } }
        /// <summary>
        /// Gets whether the source bitmap has an alpha channel of its own.
        /// </summary>
        public bool HasAlphaChannel { get { return m_alpha; } }

        /// <summary>
        /// Unlocks the bitmap; with apply the changed pixels are written into it first.
        /// </summary>
        public void Release(bool apply)
        {
            if (m_data == null) return;
            if (apply) Marshal.Copy(m_block, 0, m_data.Scan0, m_block.Length);
            m_bitmap.UnlockBits(m_data);
            m_data = null;
            m_bitmap = null;
        }

        #region pixel access
        private int Index(int x, int y)
        {
            return y * m_stride + 4 * x;
        }
        private static int Offset(GH_BitmapChannel channel)
        {
            switch (channel)
            {
                case GH_BitmapChannel.B: return 0;
                case GH_BitmapChannel.G: return 1;
                case GH_BitmapChannel.R: return 2;
                default: return 3;
            }
        }
        private static readonly GH_BitmapChannel[] SingleChannels = { GH_BitmapChannel.A, GH_BitmapChannel.R, GH_BitmapChannel.G, GH_BitmapChannel.B };
        private static byte ToByte(double v)
        {
            if (v <= 0.0) return 0;
            if (v >= 255.0) return 255;
            return (byte)Math.Round(v);
        }
        private static int Clamp(int v)
        {
            return v < 0 ? 0 : (v > 255 ? 255 : v);
        }

        /// <summary>
        /// The colour of the pixel at x,y (transparent outside the bitmap).
        /// </summary>
        public Color Colour(int x, int y)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return Color.Transparent;
            int i = Index(x, y);
            return Color.FromArgb(m_block[i + 3], m_block[i + 2], m_block[i + 1], m_block[i]);
        }
        #endregion

        #region sampling
        private bool Wrap(ref int x, ref int y)
        {
            switch (m_wrap)
            {
                case WrapMode.Clamp:
                    return x >= 0 && y >= 0 && x < m_width && y < m_height;
                case WrapMode.Tile:
                    x = Mod(x, m_width); y = Mod(y, m_height);
                    return true;
                case WrapMode.TileFlipX:
                    x = Flip(x, m_width); y = Mod(y, m_height);
                    return true;
                case WrapMode.TileFlipY:
                    x = Mod(x, m_width); y = Flip(y, m_height);
                    return true;
                default:
                    x = Flip(x, m_width); y = Flip(y, m_height);
                    return true;
            }
        }
        private static int Mod(int a, int n)
        {
            int r = a % n;
            return r < 0 ? r + n : r;
        }
        private static int Flip(int a, int n)
        {
            int r = Mod(a, 2 * n);
            return r < n ? r : 2 * n - 1 - r;
        }

        /// <summary>
        /// The colour of the pixel at x,y; false where the wrap mode gives no pixel.
        /// </summary>
        public bool Sample(int x, int y, ref Color colour)
        {
            if (!Wrap(ref x, ref y)) return false;
            colour = Colour(x, y);
            return true;
        }
        /// <summary>
        /// The colour at a fractional pixel location, blended from the four pixels around it.
        /// </summary>
        public bool Sample(double x, double y, ref Color colour)
        {
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y)) return false;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            double fx = x - x0, fy = y - y0;

            Color c00 = Color.Transparent, c10 = Color.Transparent, c01 = Color.Transparent, c11 = Color.Transparent;
            bool b00 = Sample(x0, y0, ref c00), b10 = Sample(x0 + 1, y0, ref c10);
            bool b01 = Sample(x0, y0 + 1, ref c01), b11 = Sample(x0 + 1, y0 + 1, ref c11);
            if (!(b00 || b10 || b01 || b11)) return false;

            double w00 = (1 - fx) * (1 - fy), w10 = fx * (1 - fy), w01 = (1 - fx) * fy, w11 = fx * fy;
            Func<Func<Color, int>, byte> blend = ch => ToByte(ch(c00) * w00 + ch(c10) * w10 + ch(c01) * w01 + ch(c11) * w11);
            colour = Color.FromArgb(blend(c => c.A), blend(c => c.R), blend(c => c.G), blend(c => c.B));
            return true;
        }
        #endregion

        #region channel filters
        /// <summary>
        /// Sets one or more channels of every pixel to the given value (0 to 255).
        /// </summary>
        public void Filter_Equalize(GH_BitmapChannel channel, int value)
        {
            Filter_Map(channel, v => Clamp(value));
        }
        /// <summary>
        /// Multiplies one or more channels of every pixel by the factor.
        /// </summary>
        public void Filter_Multiply(GH_BitmapChannel channel, double factor)
        {
            Filter_Map(channel, v => ToByte(v * factor));
        }
        /// <summary>
        /// Multiplies one or more channels of every pixel by the factor, limiting the result to the
        /// maximum value.
        /// </summary>
        public void Filter_Multiply(GH_BitmapChannel channel, double factor, int maximum)
        {
            Filter_Map(channel, v => Math.Min(Clamp(maximum), ToByte(v * factor)));
        }
        /// <summary>
        /// Scales the distance of one or more channels from mid grey by the factor (below 1.0 lowers
        /// the contrast).
        /// </summary>
        public void Filter_Contrast(GH_BitmapChannel channel, double factor)
        {
            Filter_Map(channel, v => ToByte(127.5 + (v - 127.5) * factor));
        }
        /// <summary>
        /// Copies the values of one channel into another.
        /// </summary>
        public void CopyChannel(GH_BitmapChannel source, GH_BitmapChannel target)
        {
            int s = Offset(source), t = Offset(target);
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    m_block[i + t] = m_block[i + s];
                }
        }
        private void Filter_Map(GH_BitmapChannel channel, Func<int, int> map)
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    foreach (GH_BitmapChannel single in SingleChannels)
                        if ((channel & single) != 0)
                        {
                            int o = Offset(single);
                            m_block[i + o] = (byte)Clamp(map(m_block[i + o]));
                        }
                }
        }
        #endregion

        #region colour filters
        /// <summary>
        /// Replaces the colour of every pixel with its brightness; alpha stays.
        /// </summary>
        public void Filter_GreyScale()
        {
            Filter_GreyScale(1.0);
        }
        /// <summary>
        /// Moves the colour of every pixel towards its brightness by the given amount (1.0 is fully grey).
        /// </summary>
        public void Filter_GreyScale(double amount)
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    double g = 0.114 * m_block[i] + 0.587 * m_block[i + 1] + 0.299 * m_block[i + 2];
                    for (int c = 0; c < 3; c++)
                        m_block[i + c] = ToByte(m_block[i + c] + (g - m_block[i + c]) * amount);
                }
        }
        /// <summary>
        /// Halves the contrast by moving every colour channel half way towards mid grey, and halves alpha.
        /// </summary>
        public void Filter_Dullify()
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    for (int c = 0; c < 3; c++)
                        m_block[i + c] = (byte)((m_block[i + c] + 128) / 2);
                    m_block[i + 3] = (byte)(m_block[i + 3] / 2);
                }
        }
        /// <summary>
        /// Blends the colour of every pixel towards the tint by the amount, then adds the offset to
        /// each colour channel.
        /// </summary>
        public void Filter_Tint(Color tint, double amount, int offset)
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    m_block[i] = ToByte(m_block[i] + (tint.B - m_block[i]) * amount + offset);
                    m_block[i + 1] = ToByte(m_block[i + 1] + (tint.G - m_block[i + 1]) * amount + offset);
                    m_block[i + 2] = ToByte(m_block[i + 2] + (tint.R - m_block[i + 2]) * amount + offset);
                }
        }
        /// <summary>
        /// Shows the hue of every pixel as a fully saturated, fully bright colour.
        /// </summary>
        public void Filter_SpectrumScale()
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    Color c = Color.FromArgb(m_block[i + 2], m_block[i + 1], m_block[i]);
                    double h = c.GetHue() / 60.0;
                    double f = h - Math.Floor(h);
                    byte q = ToByte(255 * (1 - f)), t = ToByte(255 * f);
                    byte r, g, b;
                    switch ((int)Math.Floor(h) % 6)
                    {
                        case 0: r = 255; g = t; b = 0; break;
                        case 1: r = q; g = 255; b = 0; break;
                        case 2: r = 0; g = 255; b = t; break;
                        case 3: r = 0; g = q; b = 255; break;
                        case 4: r = t; g = 0; b = 255; break;
                        default: r = 255; g = 0; b = q; break;
                    }
                    m_block[i] = b; m_block[i + 1] = g; m_block[i + 2] = r;
                }
        }
        /// <summary>
        /// Shows the saturation of every pixel as a grey level (white is fully saturated).
        /// </summary>
        public void Filter_SatScale()
        {
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int i = Index(x, y);
                    Color c = Color.FromArgb(m_block[i + 2], m_block[i + 1], m_block[i]);
                    byte s = ToByte(255.0 * c.GetSaturation());
                    m_block[i] = s; m_block[i + 1] = s; m_block[i + 2] = s;
                }
        }
        #endregion

        #region area filters
        /// <summary>
        /// Box blur over the direct neighbours.
        /// </summary>
        public void Filter_Blur()
        {
            Filter_Blur(1, 1, 1);
        }
        /// <summary>
        /// Box blur with the given radius (in pixels).
        /// </summary>
        public void Filter_Blur(int radius)
        {
            Filter_Blur(radius, 1, 1);
        }
        /// <summary>
        /// Blur with the given radius in which the pixel itself counts with the centre weight and
        /// its neighbours once.
        /// </summary>
        public void Filter_Blur(int radius, int centreWeight)
        {
            Filter_Blur(radius, centreWeight, 1);
        }
        /// <summary>
        /// Weighted blur with the given radius: the pixel itself counts with the centre weight, its
        /// neighbours with the edge weight.
        /// </summary>
        public void Filter_Blur(int radius, int centreWeight, int edgeWeight)
        {
            if (radius < 1) return;
            byte[] source = (byte[])m_block.Clone();
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    long s0 = 0, s1 = 0, s2 = 0, s3 = 0, n = 0;
                    for (int dy = -radius; dy <= radius; dy++)
                    {
                        int yy = y + dy;
                        if (yy < 0 || yy >= m_height) continue;
                        for (int dx = -radius; dx <= radius; dx++)
                        {
                            int xx = x + dx;
                            if (xx < 0 || xx >= m_width) continue;
                            int w = (dx == 0 && dy == 0) ? centreWeight : edgeWeight;
                            int j = Index(xx, yy);
                            s0 += w * source[j]; s1 += w * source[j + 1]; s2 += w * source[j + 2]; s3 += w * source[j + 3];
                            n += w;
                        }
                    }
                    if (n <= 0) continue;
                    int i = Index(x, y);
                    m_block[i] = (byte)(s0 / n); m_block[i + 1] = (byte)(s1 / n); m_block[i + 2] = (byte)(s2 / n); m_block[i + 3] = (byte)(s3 / n);
                }
        }
        /// <summary>
        /// Puts a black shadow of the opaque parts behind the image, moved by the offset, blurred by
        /// the radius and with the given opacity.
        /// </summary>
        public void Filter_DropShadow(Size offset, int radius, double opacity)
        {
            byte[] shadow = new byte[m_width * m_height];
            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    int sx = x - offset.Width, sy = y - offset.Height;
                    if (sx < 0 || sy < 0 || sx >= m_width || sy >= m_height) continue;
                    shadow[y * m_width + x] = m_block[Index(sx, sy) + 3];
                }

            for (int y = 0; y < m_height; y++)
                for (int x = 0; x < m_width; x++)
                {
                    long sum = 0, n = 0;
                    for (int dy = -radius; dy <= radius; dy++)
                        for (int dx = -radius; dx <= radius; dx++)
                        {
                            int xx = x + dx, yy = y + dy;
                            if (xx < 0 || yy < 0 || xx >= m_width || yy >= m_height) continue;
                            sum += shadow[yy * m_width + xx];
                            n++;
                        }
                    double sa = opacity * sum / Math.Max(1, n) / 255.0;
                    int i = Index(x, y);
                    double a = m_block[i + 3] / 255.0;
                    double outA = a + sa * (1.0 - a);
                    if (outA <= 0.0) continue;
                    // The shadow is black, so it only darkens what shows through it.
                    for (int c = 0; c < 3; c++)
                        m_block[i + c] = ToByte(m_block[i + c] * a / outA);
                    m_block[i + 3] = ToByte(255.0 * outA);
                }
        }
        #endregion

        #region bitmap utilities
        /// <summary>
        /// A new bitmap with the padding added around the image, filled with the colour.
        /// </summary>
        public static Bitmap PadBitmap(Bitmap bitmap, Padding padding, Color fill)
        {
            if (bitmap == null) return null;
            Bitmap result = new Bitmap(bitmap.Width + padding.Horizontal, bitmap.Height + padding.Vertical, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(fill);
                g.DrawImage(bitmap, new Rectangle(padding.Left, padding.Top, bitmap.Width, bitmap.Height));
            }
            return result;
        }
        /// <summary>
        /// A new bitmap at half the size, every pixel the average of a 2x2 block. Null for a bitmap
        /// smaller than 2x2.
        /// </summary>
        public static Bitmap ShrinkBitmap(Bitmap bitmap)
        {
            if (bitmap == null || bitmap.Width < 2 || bitmap.Height < 2) return null;
            Bitmap result = new Bitmap(bitmap.Width / 2, bitmap.Height / 2, PixelFormat.Format32bppArgb);
            GH_MemoryBitmap src = new GH_MemoryBitmap(bitmap);
            GH_MemoryBitmap dst = new GH_MemoryBitmap(result);
            for (int y = 0; y < dst.m_height; y++)
                for (int x = 0; x < dst.m_width; x++)
                {
                    int o = dst.Index(x, y);
                    for (int c = 0; c < 4; c++)
                    {
                        int sum = src.m_block[src.Index(2 * x, 2 * y) + c] + src.m_block[src.Index(2 * x + 1, 2 * y) + c]
                                + src.m_block[src.Index(2 * x, 2 * y + 1) + c] + src.m_block[src.Index(2 * x + 1, 2 * y + 1) + c];
                        dst.m_block[o + c] = (byte)(sum / 4);
                    }
                }
            src.Release(false);
            dst.Release(true);
            return result;
        }
        #endregion
    }
}
