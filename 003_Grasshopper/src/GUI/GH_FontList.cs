using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// A list of the installed font families, filtered by name, each drawn in its own family with the
  /// display text (or its name when there is no display text). The selected family together with
  /// FontSize and FontStyle make up the current font, which is also the Font of this control, so
  /// FontChanged fires whenever the selection, size or style changes.
  /// </summary>
  public class GH_FontList : ListBox
  {
    private FontFamily m_family = FontFamily.GenericSansSerif;
    private float m_size = 8.25f;
    private FontStyle m_style = FontStyle.Regular;
    private string m_filter = string.Empty;
    private string m_display = string.Empty;
    private bool m_filling;

    public GH_FontList()
    {
      DrawMode = DrawMode.OwnerDrawFixed;
      ItemHeight = 20;
      IntegralHeight = false;
      RecreateFontList();
    }

    /// <summary>Text drawn for every family; the family name when empty.</summary>
    public string DisplayText
    {
      get { return m_display; }
      set { m_display = value ?? string.Empty; }
    }
    /// <summary>Only families whose name contains this text (ignoring case) are listed.</summary>
    public string Filter
    {
      get { return m_filter; }
      set { m_filter = value ?? string.Empty; }
    }
    public FontFamily FontFamily
    {
      get { return m_family; }
      set
      {
        if (value == null) return;
        m_family = value;
        SelectFamily();
        UpdateFont();
      }
    }
    public float FontSize
    {
      get { return m_size; }
      set
      {
        if (value <= 0) return;
        m_size = value;
        UpdateFont();
      }
    }
    public FontStyle FontStyle
    {
      get { return m_style; }
      set
      {
        m_style = value;
        UpdateFont();
      }
    }

    /// <summary>
    /// A new font of the current family, size and style; styles the family lacks fall back to its
    /// regular style.
    /// </summary>
    public Font CreateFont()
    {
      try
      {
        if (m_family.IsStyleAvailable(m_style))
          return new Font(m_family, m_size, m_style);
        return new Font(m_family, m_size, FontStyle.Regular);
      }
      catch (ArgumentException)
      {
        return new Font(FontFamily.GenericSansSerif, m_size, m_style);
      }
    }
    private void UpdateFont()
    {
      Font = CreateFont();
      Invalidate();
    }

    /// <summary>
    /// Refills the list with the installed families that pass the filter.
    /// </summary>
    public void RecreateFontList()
    {
      m_filling = true;
      BeginUpdate();
      Items.Clear();
      foreach (FontFamily family in FontFamily.Families)
      {
        if (m_filter.Length > 0 && family.Name.IndexOf(m_filter, StringComparison.OrdinalIgnoreCase) < 0)
          continue;
        Items.Add(family.Name);
      }
      EndUpdate();
      SelectFamily();
      m_filling = false;
    }
    private void SelectFamily()
    {
      int index = Items.IndexOf(m_family.Name);
      if (index != SelectedIndex)
        SelectedIndex = index;
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
      if (m_filling || SelectedIndex < 0) return;
      string name = (string)Items[SelectedIndex];
      if (name == m_family.Name) return;
      m_family = new FontFamily(name);
      UpdateFont();
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      e.DrawBackground();
      if (e.Index < 0 || e.Index >= Items.Count) return;
      string name = (string)Items[e.Index];
      string text = m_display.Length == 0 ? name : m_display;

      Font font;
      try
      {
        FontFamily family = new FontFamily(name);
        font = new Font(family, Math.Min(m_size, 12f), family.IsStyleAvailable(m_style) ? m_style : FontStyle.Regular);
      }
      catch (ArgumentException)
      {
        font = new Font(base.Font, FontStyle.Regular);
      }

      using (font)
      using (SolidBrush brush = new SolidBrush(e.ForeColor))
        e.Graphics.DrawString(text, font, brush, e.Bounds);
      e.DrawFocusRectangle();
    }
  }
}
