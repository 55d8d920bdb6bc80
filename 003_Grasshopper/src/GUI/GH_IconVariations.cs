/*
 * Builds forty variants of one source icon, along with a matching list of forty labels.
 * CreateIconVariationTexts and CreateIconVariations are parallel lists: the label at index i names
 * the bitmap at index i, so both must be edited together. Each variant method works on its own
 * clone or on a new bitmap, which leaves the source icon untouched. Overlay and background
 * variants composite images with GDI+. Greyscale, saturation, shadow and tint variants wrap the
 * clone in a GH_MemoryBitmap, run one filter, release the wrapper and return the clone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;

using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public sealed class GH_IconVariations
  {
    #region Constructors

    /// <summary>
    /// The private constructor stops the class from being instantiated; every member is static.
    /// </summary>
    private GH_IconVariations() { }

    #endregion

    /// <summary>
    /// Returns a new list on each call, so callers may change it freely. Its order must stay in
    /// step with CreateIconVariations, entry for entry.
    /// </summary>
    public static List<string> CreateIconVariationTexts()
    {
      return new List<string>()
      {
        "Original", "White Grid Background", "New Tag (Top)", "New Tag (Bottom)",
        "White Extra (top left)", "White Extra (top right)", "White Extra (lower right)", "White Extra (lower left)",
        "Black Extra (top left)", "Black Extra (top right)", "Black Extra (lower right)", "Black Extra (lower left)",
        "Greyscale (25%)", "Greyscale (50%)", "Greyscale (75%)", "Greyscale (100%)",
        "Saturation (25%)", "Saturation (50%)", "Saturation (75%)", "Saturation (100%)",
        "Drop Shadow (Small Glow)", "Drop Shadow (Big Glow)", "Drop Shadow (Light Drop)", "Drop Shadow (Heavy Drop)",
        "Tint (Radish Red)", "Tint (Litigious Rooibos)", "Tint (Yummy Yolk)", "Tint (Tax-Return Yellow)",
        "Tint (Mouldy Lemon)", "Tint (Carsick Green)", "Tint (AstroTurf™)", "Tint (Cyanophytus)",
        "Tint (Frozen Cyanide)", "Tint (Breakfast At Tiffany's)", "Tint (Smurf Soda)", "Tint (Partial To Periwinkle)",
        "Tint (Blue In The Face)", "Tint (Prune Juice)", "Tint (Start Wearing Purple!)", "Tint (Colour By Mattel™)"
      };
    }
    /// <summary>
    /// Each call allocates forty new bitmaps that the caller owns. The first is a clone rather than
    /// the input itself, so disposing the whole list never disposes the caller's icon.
    /// </summary>
    public static List<Bitmap> CreateIconVariations(Bitmap icon)
    {
      // A null icon fails here with the argument named, before any variant is built.
      if (icon == null)
        throw new ArgumentNullException("icon");

      // The greyscale entries are called as 0,1,2,3 because _IconGreyScale3 is the full greyscale.
      // That puts them in the order of the 25%…100% labels. The saturation entries run 0..3, from
      // -0.25 to -1.00.
      return new List<Bitmap>()
      {
        (Bitmap)icon.Clone(), _IconWhiteGridBackground(icon), _IconBlackNewTopOverlay(icon), _IconBlackNewBottomOverlay(icon),
        _IconWhiteAdditionTL(icon), _IconWhiteAdditionTR(icon), _IconWhiteAdditionLR(icon), _IconWhiteAdditionLL(icon),
        _IconBlackAdditionTL(icon), _IconBlackAdditionTR(icon), _IconBlackAdditionLR(icon), _IconBlackAdditionLL(icon),
        _IconGreyScale0(icon), _IconGreyScale1(icon), _IconGreyScale2(icon), _IconGreyScale3(icon),
        _IconSatScale0(icon), _IconSatScale1(icon), _IconSatScale2(icon), _IconSatScale3(icon),
        _IconDropShadow0(icon), _IconDropShadow1(icon), _IconDropShadow2(icon), _IconDropShadow3(icon),
        _TintCustomColour(icon, Color.FromArgb(255, 0, 20)), _TintCustomColour(icon, Color.FromArgb(255, 65, 0)),
        _TintCustomColour(icon, Color.FromArgb(255, 145, 0)), _TintCustomColour(icon, Color.FromArgb(255, 210, 0)),
        _TintCustomColour(icon, Color.FromArgb(255, 255, 0)), _TintCustomColour(icon, Color.FromArgb(205, 255, 0)),
        _TintCustomColour(icon, Color.FromArgb(50, 255, 0)), _TintCustomColour(icon, Color.FromArgb(0, 255, 130)),
        _TintCustomColour(icon, Color.FromArgb(0, 255, 225)), _TintCustomColour(icon, Color.FromArgb(0, 220, 255)),
        _TintCustomColour(icon, Color.FromArgb(0, 165, 255)), _TintCustomColour(icon, Color.FromArgb(0, 70, 255)),
        _TintCustomColour(icon, Color.FromArgb(35, 20, 225)), _TintCustomColour(icon, Color.FromArgb(90, 20, 255)),
        _TintCustomColour(icon, Color.FromArgb(150, 20, 255)), _TintCustomColour(icon, Color.FromArgb(245, 20, 255))
      };
    }
    /// <summary>
    /// Draws the overlay horizontally centred along the top edge of a clone. For a 24-pixel-wide
    /// icon and an 18-pixel-wide overlay, x = 12 - 9 = 3. Convert.ToInt32 rounds half values to
    /// even, so a 25-pixel icon gives 3.5 and the overlay lands at 4.
    /// </summary>
    public static Bitmap _IconBlackNewTopOverlay(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      // Drawing straight onto the clone keeps the icon's pixel format. Graphics.FromImage throws
      // for indexed formats, so the clone-based overlay variants need a non-indexed icon.
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        // The overlay is disposed as soon as it has been drawn.
        using (Bitmap overlay = Res_Overlay.New_Black_18x7)
        {
          render_target.DrawImage(overlay, Convert.ToInt32((0.5 * rs.Width) - (0.5 * overlay.Width)), 0, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    /// <summary>
    /// Centred the same way as the top variant, but the overlay's bottom edge sits on the icon's
    /// bottom edge: a 24-pixel-high icon and a 7-pixel-high overlay give y = 17.
    /// </summary>
    public static Bitmap _IconBlackNewBottomOverlay(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.New_Black_18x7)
        {
          render_target.DrawImage(overlay, Convert.ToInt32((0.5 * rs.Width) - (0.5 * overlay.Width)), icon.Height - overlay.Height, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    
    /// <summary>
    /// Unlike the clone-based variants, this builds a fresh 32-bit ARGB bitmap, so it works
    /// whatever the source's pixel format.
    /// </summary>
    public static Bitmap _IconWhiteBoxBackground(Bitmap icon)
    {
      Bitmap rs = new Bitmap(icon.Width, icon.Height, PixelFormat.Format32bppArgb);
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        // The background is stretched to the icon's size and drawn first, then the icon goes over
        // it, so the icon's transparent pixels show the background.
        render_target.DrawImage(Res_ObjectIcons.Icon_White_24x24, 0, 0, icon.Width, icon.Height);
        render_target.DrawImage(icon, 0, 0, icon.Width, icon.Height);
      }
      return rs;
    }
    /// <summary>
    /// Layered the same way as _IconWhiteBoxBackground, with a grid image at the bottom; this is
    /// the method the grid entry of the variation list uses.
    /// </summary>
    public static Bitmap _IconWhiteGridBackground(Bitmap icon)
    {
      Bitmap rs = new Bitmap(icon.Width, icon.Height, PixelFormat.Format32bppArgb);
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        render_target.DrawImage(Res_Overlay.Grid_White_24x24, 0, 0, icon.Width, icon.Height);
        render_target.DrawImage(icon, 0, 0, icon.Width, icon.Height);
      }
      return rs;
    }
    /// <summary>
    /// The corner methods differ only in overlay and origin. Left corners use x = 0 and right
    /// corners x = width - overlay width; top corners use y = 0 and lower corners y = height -
    /// overlay height. A 24x24 icon with a 7x7 overlay puts the lower-right copy at (17, 17).
    /// </summary>
    public static Bitmap _IconWhiteAdditionLL(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_White_7x7)
        {
          render_target.DrawImage(overlay, 0, icon.Height - overlay.Height, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconWhiteAdditionLR(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_White_7x7)
        {
          // Both offsets are measured from the far edges, so the overlay stays in the corner for
          // any icon size.
          render_target.DrawImage(overlay, icon.Width - overlay.Width, icon.Height - overlay.Height, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconWhiteAdditionTL(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_White_7x7)
        {
          render_target.DrawImage(overlay, 0, 0, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconWhiteAdditionTR(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_White_7x7)
        {
          render_target.DrawImage(overlay, icon.Width - overlay.Width, 0, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    /// <summary>
    /// The black corner methods mirror the white ones with a black overlay; positions are computed
    /// the same way.
    /// </summary>
    public static Bitmap _IconBlackAdditionLL(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_Black_7x7)
        {
          render_target.DrawImage(overlay, 0, icon.Height - overlay.Height, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconBlackAdditionLR(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_Black_7x7)
        {
          render_target.DrawImage(overlay, icon.Width - overlay.Width, icon.Height - overlay.Height, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconBlackAdditionTL(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_Black_7x7)
        {
          render_target.DrawImage(overlay, 0, 0, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    public static Bitmap _IconBlackAdditionTR(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      using (Graphics render_target = Graphics.FromImage(rs))
      {
        using (Bitmap overlay = Res_Overlay.Plus_Black_7x7)
        {
          render_target.DrawImage(overlay, icon.Width - overlay.Width, 0, overlay.Width, overlay.Height);
        }
      }
      return rs;
    }
    /// <summary>
    /// Each greyscale and saturation variant takes the same steps: clone, wrap the clone, apply one
    /// filter amount, release with true, then return the clone rather than the wrapper.
    /// </summary>
    public static Bitmap _IconGreyScale0(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(0.25);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconGreyScale1(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(0.50);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconGreyScale2(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(0.75);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconGreyScale3(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      // No amount is passed here; this overload produces the 100% greyscale entry.
      membitmap.Filter_GreyScale();
      membitmap.Release(true);
      return rs;
    }
    /// <summary>
    /// Only the sign of the amount separates these four from the greyscale ones. Flipping it would
    /// change which labels they match.
    /// </summary>
    public static Bitmap _IconSatScale0(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(-0.25);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconSatScale1(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(-0.50);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconSatScale2(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(-0.75);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconSatScale3(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_GreyScale(-1.00);
      membitmap.Release(true);
      return rs;
    }

    /// <summary>
    /// The four shadow variants differ only in their arguments. The two glow entries use a zero
    /// offset with 1 and 3. The two drop entries use a (1, 1) offset with 2, and either 0.4 for
    /// light or 0.7 for heavy.
    /// </summary>
    public static Bitmap _IconDropShadow0(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_DropShadow(new Size(0, 0), 1, 0.7);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconDropShadow1(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_DropShadow(new Size(0, 0), 3, 0.7);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconDropShadow2(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_DropShadow(new Size(1, 1), 2, 0.4);
      membitmap.Release(true);
      return rs;
    }
    public static Bitmap _IconDropShadow3(Bitmap icon)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_DropShadow(new Size(1, 1), 2, 0.7);
      membitmap.Release(true);
      return rs;
    }

    /// <summary>
    /// Every tint entry calls this with the same 0.5 and 0; only the colour changes. In
    /// CreateIconVariations the sixteen colours run in label order from red (255, 0, 20) through
    /// yellow, green, cyan and blue to magenta (245, 20, 255).
    /// </summary>
    public static Bitmap _TintCustomColour(Bitmap icon, Color tint)
    {
      Bitmap rs = (Bitmap)icon.Clone();
      GH_MemoryBitmap membitmap = new GH_MemoryBitmap(rs);
      membitmap.Filter_Tint(tint, 0.5, 0);
      membitmap.Release(true);
      return rs;
    }
  }
}
