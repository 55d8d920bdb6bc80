using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.Xml.Serialization;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// GH_FontServer defines default GUI fonts, provides mechanism for alternate font names
  /// and provides string measuring methods.
  /// </summary>
  public sealed class GH_FontServer
  {
    #region events
    /// <summary>
    /// This delegate is used by the ScriptFamilyChanged event.
    /// </summary>
    public delegate void ScriptFamilyChangedEventHandler();
    /// <summary>
    /// This delegate is used by the StandardFamilyChanged event.
    /// </summary>
    public delegate void StandardFamilyChangedEventHandler();
    /// <summary>
    /// This delegate is used by the ConsoleFamilyChanged event.
    /// </summary>
    public delegate void ConsoleFamilyChangedEventHandler();

    /// <summary>
    /// The Script family has been redefined.
    /// </summary>
    public static event ScriptFamilyChangedEventHandler ScriptFamilyChanged;
    /// <summary>
    /// The Standard family has been redefined.
    /// </summary>
    public static event StandardFamilyChangedEventHandler StandardFamilyChanged;
    /// <summary>
    /// The Console family has been redefined.
    /// </summary>
    public static event ConsoleFamilyChangedEventHandler ConsoleFamilyChanged;
    #endregion

    #region statics
    /// <summary>
    /// Each family is read from user settings and falls back to GenericSerif when the stored name
    /// is not installed. A missing font therefore never raises the mapping dialog during static
    /// initialisation.
    /// </summary>
    static FontFamily m_scriptFamily = CreateFamily(Instances.Settings.GetValue("Font:Script", FontFamily.GenericSansSerif.Name));
    static FontFamily m_standardFamily = CreateFamily(Instances.Settings.GetValue("Font:Standard", SystemFonts.CaptionFont.FontFamily.Name));
    static FontFamily m_consoleFamily = CreateFamily(Instances.Settings.GetValue("Font:Console", FontFamily.GenericMonospace.Name));

    /// <summary>
    /// Static initialisers run in textual order, so the family fields above must stay declared
    /// before these fonts that read them.
    /// </summary>
    static Font m_script0 = NewFont(m_scriptFamily, 8.0f, FontStyle.Italic);
    static Font m_script1 = NewFont(m_scriptFamily, 10.0f, FontStyle.Italic);
    static Font m_standard0 = NewFont(m_standardFamily, 6.0f, FontStyle.Regular);
    static Font m_standard1 = NewFont(m_standardFamily, 8.0f, FontStyle.Regular);
    static Font m_standard2 = NewFont(m_standardFamily, 10.0f, FontStyle.Bold);
    static Font m_standardB = NewFont(m_standardFamily, 8.0f, FontStyle.Bold);
    static Font m_standardI = NewFont(m_standardFamily, 8.0f, FontStyle.Italic);
    static Font m_console0 = NewFont(m_consoleFamily, 8.0f, FontStyle.Regular);
    static Font m_console1 = NewFont(m_consoleFamily, 10.0f, FontStyle.Regular);

    /// <summary>
    /// A 1x1 bitmap exists only to give a Graphics for measuring text. It is shared by every
    /// MeasureString and StringWidth call for the life of the process.
    /// </summary>
    static Graphics m_graphics = Graphics.FromImage(new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb));
    #endregion

    private GH_FontServer() { }

    #region static
    /// <summary>
    /// Creates a new font with a specified family, size and style.
    /// </summary>
    /// <param name="family">Family for the new font.</param>
    /// <param name="size">Size for the new font.</param>
    /// <param name="style">Style for the new font.</param>
    public static Font NewFont(string family, float size, FontStyle style)
    {
      // Any failure, including one from the mapping dialog, ends in a clone of the default control
      // font. Callers therefore always get a font object of their own and never the shared
      // Control.DefaultFont instance.
      try
      {
        // Any installed font?
        foreach (FontFamily f in new InstalledFontCollection().Families)
        {
          // Family names match regardless of case, so "arial" finds "Arial".
          if (f.Name.Equals(family, StringComparison.OrdinalIgnoreCase))
            return NewFont(f, size, style);
        }

        // Any known substitution?
        Font subst = GetFontSubstitution(family, size, style);
        if (subst != null)
          return subst;

        // Failed all over!
        return NewFont(Control.DefaultFont.FontFamily, size, style);
      }
      catch (Exception)
      {
        return (Font)Control.DefaultFont.Clone();
      }
    }
    /// <summary>
    /// This may show a modal dialog. The choice is written to the "grasshopper_fontmap" settings
    /// under "Family:&lt;name&gt;", so the user is asked once per missing family.
    /// </summary>
    static private Font GetFontSubstitution(string family, float size, FontStyle style)
    {
      GH_SettingsServer fontMap = new GH_SettingsServer("grasshopper_fontmap");

      string key = @"Family:" + family;
      if (fontMap.ConstainsEntry(key))
      {
        string sub = fontMap.GetValue(key, string.Empty);
        // The stored substitute name goes back through NewFont(string, ...), so it is matched
        // against installed fonts the same way as the original name.
        return NewFont(sub, size, style);
      }

      GH_FontMappingDialog dlg = new GH_FontMappingDialog();
      dlg.OriginalFont = family;
      // The dialog starts with the default control font family as its proposed substitution.
      dlg.Substitution = Control.DefaultFont.FontFamily.Name;
      GH_WindowsFormUtil.CenterFormOnCursor(dlg, true);

      IWin32Window owner = Instances.DocumentEditor;
      // Without an open document editor, the main Rhino window owns the dialog.
      if (owner == null) owner = Win32.MainRhinoWindow();

      if (dlg.ShowDialog(owner) == DialogResult.OK)
      {
        // The dialog is hidden and pending messages are pumped before the font is built and
        // settings are written, so the dialog is gone from the screen first.
        dlg.Hide();
        Application.DoEvents();
        fontMap.SetValue(key, dlg.Substitution);
        fontMap.WritePersistentSettings();
        return NewFont(dlg.Substitution, size, style);
      }

      // A cancelled dialog stores nothing, so the same family raises the dialog again on its next
      // request.
      dlg.Hide();
      Application.DoEvents();
      return NewFont(Control.DefaultFont.FontFamily, size, style);
    }
    /// <summary>
    /// Creates a font with the properties of another font.
    /// </summary>
    /// <param name="font"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static Font NewFont(Font font, float size)
    {
      // The source font keeps its style; only the size changes.
      return NewFont(font, size, font.Style);
    }
    /// <summary>
    /// Creates a font with the properties of another font.
    /// </summary>
    /// <param name="font"></param>
    /// <param name="style"></param>
    /// <returns></returns>
    public static Font NewFont(Font font, FontStyle style)
    {
      // SizeInPoints is used because every font made here is in points. A font defined in pixels
      // keeps its visual size this way.
      return NewFont(font, font.SizeInPoints, style);
    }
    /// <summary>
    /// Creates a font with the properties of another font.
    /// </summary>
    /// <param name="font"></param>
    /// <param name="size"></param>
    /// <param name="style"></param>
    /// <returns></returns>
    public static Font NewFont(Font font, float size, FontStyle style)
    {
      return NewFont(font.FontFamily, size, style);
    }
    /// <summary>
    /// Creates a font with the properties of another font.
    /// </summary>
    /// <param name="family"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static Font NewFont(FontFamily family, float size)
    {
      return NewFont(family, size, FontStyle.Regular);
    }
    /// <summary>
    /// Creates a font with a specified family, size and style.
    /// </summary>
    /// <param name="family"></param>
    /// <param name="size"></param>
    /// <param name="style"></param>
    /// <returns></returns>
    public static Font NewFont(FontFamily family, float size, FontStyle style)
    {
      if (family == null) throw new ArgumentNullException("family");
      // Zero and negative sizes are rejected before GDI+ is asked for a font.
      if (size <= 0.0f) throw new ArgumentException("size must be a positive value");

      // When the requested style is not available, the first available style is taken in this
      // order: Regular, Bold, Italic, Bold|Italic, Underline, Strikeout. The requested style is
      // then lost.
      if (family.IsStyleAvailable(style))
        return new Font(family, size, style, GraphicsUnit.Point);

      FontStyle[] styles = new FontStyle[] { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic, FontStyle.Underline, FontStyle.Strikeout };
      foreach (FontStyle styleTry in styles)
      {
        if (family.IsStyleAvailable(styleTry))
          return new Font(family, size, styleTry, GraphicsUnit.Point);
      }
      // As a last resort the menu font's family and style are used, while the requested size is
      // kept.
      return new Font(SystemFonts.MenuFont.FontFamily, size, SystemFonts.MenuFont.Style, GraphicsUnit.Point);
    }

    /// <summary>
    /// Converts a font object to a readable string.
    /// </summary>
    /// <param name="font">Font to convert.</param>
    /// <returns>Readable string representation of font.</returns>
    public static string FontToString(Font font)
    {
      if (font == null) throw new ArgumentNullException("font");

      string family = font.FontFamily.Name;
      string size = string.Format("{0}pt", font.SizeInPoints);
      string unit = string.Empty;
      string skew = string.Empty;

      if (font.Bold)
        unit = " Bold";
      if (font.Italic)
        skew = " Italic";

      // For example, a bold italic 8pt Arial gives "Arial: 8pt Bold Italic". StringToFont reads
      // this form back.
      return string.Format("{0}: {1}{2}{3}", font.FontFamily.Name, size, unit, skew);
    }
    /// <summary>
    /// Converts a readable font text back to a font.
    /// </summary>
    /// <param name="text">Font text to convert.</param>
    /// <returns>A valid font object on success, null on failure.</returns>
    public static Font StringToFont(string text)
    {
      if (string.IsNullOrWhiteSpace(text)) return null;   // Catch null or empty string.

      // Parse the left side to a font name.
      int colonIndex = text.LastIndexOf(':');
      if (colonIndex < 0) return null;                    // This is not parseable.
      if (colonIndex >= text.Length - 1) return null;     // This is missing things to the right.

      string family = null;
      // Text such as ":10pt" has no family name and takes the family of the Standard font.
      if (colonIndex == 0)
        family = Standard.FontFamily.Name;
      else
        family = text.Substring(0, colonIndex);

      // Parse the right side.
      // This might just be a size.
      // Or it might be more.
      string rightSide = text.Substring(colonIndex + 1);
      FontStyle style = FontStyle.Regular;
      // "Bold" and "Italic" are removed before the size is parsed. For example, " 8pt Bold Italic"
      // becomes "8" and is read as 8.0 with Bold|Italic.
      if (rightSide.Contains("Bold"))
      {
        rightSide = rightSide.Replace("Bold", string.Empty);
        style |= FontStyle.Bold;
      }
      if (rightSide.Contains("Italic"))
      {
        rightSide = rightSide.Replace("Italic", string.Empty);
        style |= FontStyle.Italic;
      }
      rightSide = rightSide.Replace("pt", string.Empty);
      rightSide = rightSide.Trim();

      float sizeInPoints = -1.0f;
      // Text with no parseable size, such as "Arial: Bold", takes the Standard font's size of 8pt.
      if (!float.TryParse(rightSide, out sizeInPoints))
        sizeInPoints = Standard.SizeInPoints;

      // Create and return a valid font.
      return NewFont(family, sizeInPoints, style);
    }

    static System.Drawing.FontFamily CreateFamily(string name)
    {
      // Try locate font family by name.
      // If we can't locate the font family by name, use GDI+'s GenericSerif.

      if (name == null || name == string.Empty)
      {
        return System.Drawing.FontFamily.GenericSerif;
      }

      foreach (System.Drawing.FontFamily fam in new System.Drawing.Text.InstalledFontCollection().Families)
      {
        if (fam.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          return fam;
      }
      return System.Drawing.FontFamily.GenericSerif;
    }
    #endregion

    #region properties

    /// <summary>
    /// Defines the currently active FontFamily for Script text.
    /// Setting this property to null will have GDI+'s GenericSansSerif used.
    /// </summary>
    public static FontFamily FamilyScript
    {
      get { return m_scriptFamily; }
      set
      {
        if (value == null)
        {
          value = FontFamily.GenericSansSerif;
        }

        // This is an ordinal, case-sensitive name comparison. When the name is unchanged, nothing
        // is rebuilt or stored and no event is raised.
        if ((value.Name.Equals(m_scriptFamily.Name)))
          return;

        m_scriptFamily = value;
        // Each font is rebuilt with its current size and style, so only the family changes. The
        // 8pt and 10pt italic pair is kept.
        m_script0 = NewFont(m_scriptFamily, m_script0.SizeInPoints, m_script0.Style);
        m_script1 = NewFont(m_scriptFamily, m_script1.SizeInPoints, m_script1.Style);

        // The setting is stored before handlers run, so handlers that read settings see the new
        // family.
        Instances.Settings.SetValue("Font:Script", m_scriptFamily.Name);

        if (ScriptFamilyChanged != null)
          ScriptFamilyChanged();
      }
    }
    /// <summary>
    /// Defines the currently active FontFamily for Standard text.
    /// Setting this property to null will have the system's Caption font used.
    /// </summary>
    public static FontFamily FamilyStandard
    {
      get { return m_standardFamily; }
      set
      {
        if (value == null)
        {
          value = SystemFonts.CaptionFont.FontFamily;
        }

        // This is an ordinal, case-sensitive comparison. A same-named family causes no rebuild, no
        // settings write and no event.
        if ((value.Name.Equals(m_standardFamily.Name)))
          return;

        m_standardFamily = value;
        // All five Standard variants keep their sizes and styles (6 regular, 8 regular, 10 bold, 8
        // bold, 8 italic).
        m_standard0 = NewFont(m_standardFamily, m_standard0.SizeInPoints, m_standard0.Style);
        m_standard1 = NewFont(m_standardFamily, m_standard1.SizeInPoints, m_standard1.Style);
        m_standard2 = NewFont(m_standardFamily, m_standard2.SizeInPoints, m_standard2.Style);
        m_standardB = NewFont(m_standardFamily, m_standardB.SizeInPoints, m_standardB.Style);
        m_standardI = NewFont(m_standardFamily, m_standardI.SizeInPoints, m_standardI.Style);

        Instances.Settings.SetValue("Font:Standard", m_standardFamily.Name);

        if (StandardFamilyChanged != null)
          StandardFamilyChanged();
      }
    }
    /// <summary>
    /// Defines the currently active FontFamily for Console text.
    /// Setting this property to null will have GDI+'s GenericMonospace used.
    /// </summary>
    public static FontFamily FamilyConsole
    {
      get { return m_consoleFamily; }
      set
      {
        if (value == null)
        {
          value = FontFamily.GenericMonospace;
        }

        // This is an ordinal, case-sensitive comparison. A same-named family causes no rebuild, no
        // settings write and no event.
        if ((value.Name.Equals(m_consoleFamily.Name)))
          return;

        m_consoleFamily = value;
        // Both Console fonts keep their 8pt and 10pt regular settings.
        m_console0 = NewFont(m_consoleFamily, m_console0.SizeInPoints, m_console0.Style);
        m_console1 = NewFont(m_consoleFamily, m_console1.SizeInPoints, m_console1.Style);

        Instances.Settings.SetValue("Font:Console", m_consoleFamily.Name);

        if (ConsoleFamilyChanged != null)
          ConsoleFamilyChanged();
      }
    }
    #endregion

    #region fonts
    /// <summary>
    /// Script font, italic.
    /// </summary>
    public static Font Script
    {
      get { return m_script1; }
    }
    /// <summary>
    /// Small Script font, italic.
    /// </summary>
    public static Font ScriptSmall
    {
      get { return m_script0; }
    }
    /// <summary>
    /// Medium Console font.
    /// It is highly recommended that you use this font to render code and data structures.
    /// </summary>
    public static Font Console
    {
      get { return m_console1; }
    }
    /// <summary>
    /// Small Console font.
    /// It is highly recommended that you use this font to render code and data structures.
    /// </summary>
    public static Font ConsoleSmall
    {
      get { return m_console0; }
    }
    /// <summary>
    /// Microscopically small Standard-like font.
    /// Running out of pixels? Use this font.
    /// </summary>
    public static Font Small
    {
      get { return m_standard0; }
    }
    /// <summary>
    /// Standard GUI font. It is recommended that you use this font for most of your GUI needs.
    /// </summary>
    public static Font Standard
    {
      get { return m_standard1; }
    }
    /// <summary>
    /// Standard GUI font, bold.
    /// </summary>
    public static Font StandardBold
    {
      get { return m_standardB; }
    }
    /// <summary>
    /// Standard GUI font, italic.
    /// </summary>
    public static Font StandardItalic
    {
      get { return m_standardI; }
    }
    /// <summary>
    /// Standard GUI font, large and bold.
    /// </summary>
    public static Font Large
    {
      get { return m_standard2; }
    }
    #endregion

    #region String Measurement
    public static Size MeasureString(string text, Font font)
    {
      if (text == null)
        return Size.Empty;
      if (font == null)
        return Size.Empty;

      try
      {
        // A null text or font and any GDI+ failure all give Size.Empty, so callers must treat zero
        // size as "could not measure".
        return GH_Convert.ToSize(m_graphics.MeasureString(text, font));
      }
      catch (Exception)
      {
        return Size.Empty;
      }
    }
    public static Size MeasureString(string text, Font font, float maxwidth)
    {
      if (text == null)
        return Size.Empty;
      if (font == null)
        return Size.Empty;

      try
      {
        // The maximum width is rounded to a whole number before wrapping. For example, 100.6
        // becomes 101.
        return GH_Convert.ToSize(m_graphics.MeasureString(text, font, Convert.ToInt32(maxwidth)));
      }
      catch (Exception)
      {
        return Size.Empty;
      }
    }
    public static Size MeasureString(string text, Font font, SizeF iLayout)
    {
      if (text == null)
        return Size.Empty;
      if (font == null)
        return Size.Empty;

      try
      {
        return GH_Convert.ToSize(m_graphics.MeasureString(text, font, iLayout));
      }
      catch (Exception)
      {
        return Size.Empty;
      }
    }
    public static int StringWidth(string text, Font font)
    {
      if (text == null)
        return 0;
      if (font == null)
        return 0;

      try
      {
        var sz = m_graphics.MeasureString(text, font);
        // The width is rounded up, so 10.2 becomes 11 and the text is never clipped.
        return Convert.ToInt32(Math.Ceiling(sz.Width));
      }
      catch (Exception)
      {
        return 0;
      }
    }
    public static int StringWidth(IEnumerable<string> text, Font font)
    {
      // A null list gives 0, and null entries inside the list are skipped.
      if (text == null)
        return 0;
      if (font == null)
        return 0;

      try
      {
        float max = 0.0f;
        foreach (var set in text)
        {
          if (set == null)
            continue;

          // This calls the Size-returning overload above, so each width is already a whole number
          // before the maximum is taken. An entry that fails to measure counts as 0 wide.
          SizeF sz = MeasureString(set, font);
          max = Math.Max(max, sz.Width);
        }

        return Convert.ToInt32(Math.Ceiling(max));
      }
      catch (Exception)
      {
        return 0;
      }
    }
    #endregion

  }
}
