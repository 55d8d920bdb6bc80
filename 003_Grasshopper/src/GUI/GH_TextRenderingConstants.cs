/*
 * Supplies shared text-rendering settings for System.Drawing output: two rendering hints read
 * lazily from application settings, and a cache of nine single-line StringFormat objects, one for
 * each pairing of horizontal and vertical alignment. Every member is static and is built on first
 * use, so later calls return the stored value. The CenterCenter, NearCenter and FarCenter
 * shortcuts go through the StringFormat method, so they hand out the same instances that method
 * caches. Because one object is shared by every caller, a change made to a returned StringFormat
 * is seen everywhere it is used.
 */
using System;
using System.Drawing.Text;
using System.Drawing;

namespace Grasshopper.GUI
{
  public static class GH_TextRenderingConstants
  {
    /// <summary>
    /// SystemDefault doubles as the "not loaded yet" marker for both hint fields. If the stored
    /// setting is itself SystemDefault, the getter reads the setting again on each access instead
    /// of keeping it.
    /// </summary>
    static TextRenderingHint m_crisp = TextRenderingHint.SystemDefault;
    static TextRenderingHint m_smooth = TextRenderingHint.SystemDefault;

    /// <summary>
    /// Reads the "TextRenderingHintCrisp" setting as an integer the first time it is needed and
    /// keeps the result. ClearTypeGridFit is the default value handed to the settings lookup.
    /// </summary>
    public static TextRenderingHint GH_CrispText
    {
      get
      {
        if (m_crisp == TextRenderingHint.SystemDefault)
        {
          int s = Instances.Settings.GetValue("TextRenderingHintCrisp", (int)TextRenderingHint.ClearTypeGridFit);
          try
          {
            m_crisp = (TextRenderingHint)s;
          }
          catch (Exception)
          {
            m_crisp = TextRenderingHint.ClearTypeGridFit;
          }
        }
        return m_crisp;
      }
    }
    /// <summary>
    /// Works the same way as GH_CrispText, but uses the "TextRenderingHintSmooth" setting with
    /// AntiAlias as its default.
    /// </summary>
    public static TextRenderingHint GH_SmoothText
    {
      get
      {
        if (m_smooth == TextRenderingHint.SystemDefault)
        {
          int s = Instances.Settings.GetValue("TextRenderingHintSmooth", (int)TextRenderingHint.AntiAlias);
          try
          {
            m_smooth = (TextRenderingHint)s;
          }
          catch (Exception)
          {
            m_smooth = TextRenderingHint.AntiAlias;
          }
        }
        return m_smooth;
      }
    }

    #region StringFormat shortcuts

    /// <summary>
    /// These are the backing fields for the three shortcuts. Each one ends up holding the same
    /// object as the matching slot in the creator cache below.
    /// </summary>
    static StringFormat static_CenterCenter_format;
    static StringFormat static_NearCenter_format;
    static StringFormat static_FarCenter_format;

    /// <summary>
    /// Gives the same instance as StringFormat(Center, Center), so it shares NoWrap and ellipsis
    /// trimming with every other cached format.
    /// </summary>
    public static StringFormat CenterCenter
    {
      get { if (static_CenterCenter_format == null) { static_CenterCenter_format = StringFormat(StringAlignment.Center, StringAlignment.Center); } return static_CenterCenter_format; }
    }
    public static StringFormat NearCenter
    {
      get { if (static_NearCenter_format == null) { static_NearCenter_format = StringFormat(StringAlignment.Near, StringAlignment.Center); } return static_NearCenter_format; }
    }
    public static StringFormat FarCenter
    {
      get { if (static_FarCenter_format == null) { static_FarCenter_format = StringFormat(StringAlignment.Far, StringAlignment.Center); } return static_FarCenter_format; }
    }
    #endregion

    #region StringFormat creators
    /// <summary>
    /// There is one cached format per alignment pair, numbered horizontal-major as index = 3 ×
    /// horizontal + vertical, with Near = 0, Center = 1 and Far = 2. For example, (Far, Near) gives
    /// 3 × 2 + 0 = 6, so it uses format6.
    /// </summary>
    static StringFormat static_StringFormat_format0;
    static StringFormat static_StringFormat_format1;
    static StringFormat static_StringFormat_format2;
    static StringFormat static_StringFormat_format3;
    static StringFormat static_StringFormat_format4;
    static StringFormat static_StringFormat_format5;
    static StringFormat static_StringFormat_format6;
    static StringFormat static_StringFormat_format7;
    static StringFormat static_StringFormat_format8;
    /// <summary>
    /// Returns a lazily created, shared StringFormat with the given alignments. The format never
    /// wraps (NoWrap) and trims overflowing text with an ellipsis character, and repeat calls with
    /// the same pair return the same instance. A value outside Near, Center and Far, which can only
    /// arrive through an integer cast, falls out of the switches and gives null.
    /// </summary>
    public static StringFormat StringFormat(StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
    {
      switch (horizontalAlignment)
      {
        case StringAlignment.Near:
          switch (verticalAlignment)
          {
            case StringAlignment.Near:
              if (static_StringFormat_format0 == null)
              {
                // Each branch builds its format once. The same four settings repeat in all nine
                // branches, so changing the text style means editing every branch.
                static_StringFormat_format0 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format0.Alignment = horizontalAlignment;
                static_StringFormat_format0.LineAlignment = verticalAlignment;
                static_StringFormat_format0.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format0;

            case StringAlignment.Center:
              if (static_StringFormat_format1 == null)
              {
                static_StringFormat_format1 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format1.Alignment = horizontalAlignment;
                static_StringFormat_format1.LineAlignment = verticalAlignment;
                static_StringFormat_format1.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format1;

            case StringAlignment.Far:
              if (static_StringFormat_format2 == null)
              {
                static_StringFormat_format2 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format2.Alignment = horizontalAlignment;
                static_StringFormat_format2.LineAlignment = verticalAlignment;
                static_StringFormat_format2.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format2;

          }
          break;

        case StringAlignment.Center:
          switch (verticalAlignment)
          {
            case StringAlignment.Near:
              if (static_StringFormat_format3 == null)
              {
                static_StringFormat_format3 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format3.Alignment = horizontalAlignment;
                static_StringFormat_format3.LineAlignment = verticalAlignment;
                static_StringFormat_format3.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format3;

            case StringAlignment.Center:
              if (static_StringFormat_format4 == null)
              {
                static_StringFormat_format4 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format4.Alignment = horizontalAlignment;
                static_StringFormat_format4.LineAlignment = verticalAlignment;
                static_StringFormat_format4.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format4;

            case StringAlignment.Far:
              if (static_StringFormat_format5 == null)
              {
                static_StringFormat_format5 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format5.Alignment = horizontalAlignment;
                static_StringFormat_format5.LineAlignment = verticalAlignment;
                static_StringFormat_format5.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format5;

          }
          break;

        case StringAlignment.Far:
          switch (verticalAlignment)
          {
            case StringAlignment.Near:
              if (static_StringFormat_format6 == null)
              {
                static_StringFormat_format6 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format6.Alignment = horizontalAlignment;
                static_StringFormat_format6.LineAlignment = verticalAlignment;
                static_StringFormat_format6.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format6;

            case StringAlignment.Center:
              if (static_StringFormat_format7 == null)
              {
                static_StringFormat_format7 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format7.Alignment = horizontalAlignment;
                static_StringFormat_format7.LineAlignment = verticalAlignment;
                static_StringFormat_format7.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format7;

            case StringAlignment.Far:
              if (static_StringFormat_format8 == null)
              {
                static_StringFormat_format8 = new StringFormat(global::System.Drawing.StringFormatFlags.NoWrap);
                static_StringFormat_format8.Alignment = horizontalAlignment;
                static_StringFormat_format8.LineAlignment = verticalAlignment;
                static_StringFormat_format8.Trimming = StringTrimming.EllipsisCharacter;
              }
              return static_StringFormat_format8;

          }
          break;
      }

      // This line is reached only when an alignment is not one of the three named values.
      return null;
    }
    #endregion
    
  }
}
