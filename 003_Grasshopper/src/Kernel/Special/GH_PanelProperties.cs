/*
 * Holds the display settings of a panel object: alignment, wrapping and multiline flags, path and
 * index drawing, streaming, colours and font. It provides a copy constructor and serialization
 * through GH_IO. Setting the background Colour also derives the selected background and both text
 * colours, which the Inferred properties expose. The object owns its Font: the setter disposes any
 * font it replaces, and a null font falls back to a shared console font. Reading restores defaults
 * first, then applies what the PanelProperties chunk holds, or uses the flat layout handled by
 * ReadLegacy when that chunk is missing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System.IO;
using Grasshopper.GUI.Script;
using System.Windows.Forms.VisualStyles;
using System.Text;

namespace Grasshopper.Kernel.Special
{
  public class GH_PanelProperties : GH_ISerializable
  {

    #region member variables
    GH_Panel.Alignment m_alignment;
    bool m_wrap;
    bool m_multiline;
    bool m_specialCodes;
    bool m_drawPaths;
    bool m_drawIndices;
    bool m_streamContents;
    string m_streamPath;
    Color m_backColour;
    Color m_foreColour;
    Color m_backColourSelected;
    Color m_foreColourSelected;
    /// <summary>
    /// Null means "use the fallback font". A non-null font belongs to this object and is disposed
    /// when it is replaced.
    /// </summary>
    Font m_font;
    #endregion
    #region creator / copier
    public GH_PanelProperties() { ResetToDefault(); }
    /// <summary>
    /// Starts from defaults, so a null source yields a default instance. Derived colours are copied
    /// directly rather than recomputed through Colour. The font is cloned so that each instance
    /// disposes only its own.
    /// </summary>
    public GH_PanelProperties(GH_PanelProperties other)
    {
      ResetToDefault();
      if (other == null) return;

      m_alignment = other.m_alignment;
      m_multiline = other.m_multiline;
      m_wrap = other.m_wrap;
      m_drawIndices = other.m_drawIndices;
      m_drawPaths = other.m_drawPaths;
      m_specialCodes = other.m_specialCodes;
      m_streamContents = other.m_streamContents;
      m_streamPath = other.m_streamPath;

      m_backColour = other.m_backColour;
      m_backColourSelected = other.m_backColourSelected;
      m_foreColour = other.m_foreColour;
      m_foreColourSelected = other.m_foreColourSelected;

      if (other.m_font != null)
        m_font = (Font)other.m_font.Clone();
    }
    #endregion

    #region public properties
    /// <summary>
    /// Colour is assigned through its setter so the three derived colours are filled in too. Font =
    /// null disposes any custom font currently held.
    /// </summary>
    public void ResetToDefault()
    {
      Alignment = GH_Panel.Alignment.Default;
      Wrap = true;
      Multiline = true;
      SpecialCodes = false;
      DrawPaths = true;
      DrawIndices = true;
      Colour = GH_Skin.panel_back;
      Font = null;
      StreamContents = false;
      StreamPath = null;
    }
    public GH_Panel.Alignment Alignment
    {
      get { return m_alignment; }
      set { m_alignment = value; }
    }
    public bool Wrap
    {
      get { return m_wrap; }
      set { m_wrap = value; }
    }
    public bool Multiline
    {
      get { return m_multiline; }
      set { m_multiline = value; }
    }
    public bool SpecialCodes
    {
      get { return m_specialCodes; }
      set { m_specialCodes = value; }
    }
    public bool DrawPaths
    {
      get { return m_drawPaths; }
      set { m_drawPaths = value; }
    }
    public bool DrawIndices
    {
      get { return m_drawIndices; }
      set { m_drawIndices = value; }

    }
    public bool StreamContents
    {
      get { return m_streamContents; }
      set { m_streamContents = value; }
    }
    public string StreamPath
    {
      get { return m_streamPath; }
      set { m_streamPath = value; }
    }
    public Color Colour
    {
      get { return m_backColour; }
      set
      {
        m_backColour = value;
        // The selected background is the chosen colour blended toward pure green by a factor of
        // 0.4.
        m_backColourSelected = GH_GraphicsUtil.BlendColour(value, Color.FromArgb(0, 255, 0), 0.4);
        // Text colour follows the background's lightness. For example, white has brightness 1.0
        // and gets black text, while (50, 50, 50) has brightness of about 0.196 and gets white
        // text.
        if (m_backColour.GetBrightness() > 0.3)
        {
          m_foreColour = Color.FromArgb(0, 0, 0);
          m_foreColourSelected = Color.FromArgb(0, 50, 0);
        }
        else
        {
          m_foreColour = Color.FromArgb(255, 255, 255);
          m_foreColourSelected = Color.FromArgb(140, 250, 120);
        }
      }
    }
    public Color InferredBackColour { get { return m_backColour; } }
    public Color InferredForeColour { get { return m_foreColour; } }
    public Color InferredBackColourSelected { get { return m_backColourSelected; } }
    public Color InferredForeColourSelected { get { return m_foreColourSelected; } }
    public Font Font
    {
      get
      {
        // The fallback is returned without being stored, so this object never disposes it.
        if (m_font == null) return GH_FontServer.ConsoleSmall;
        return m_font;
      }
      set
      {
        // Disposes the replaced font before keeping the new one, so the passed value becomes owned
        // by this object.
        if (m_font != null)
        {
          m_font.Dispose();
          m_font = null;
        }
        m_font = value;
      }
    }
    /// <summary>
    /// Grows the size by 25% rounded to one decimal; for example, 10 pt becomes 12.5 pt. If
    /// rounding leaves the size unchanged, it steps up by a whole point instead. Returns false,
    /// keeping the current font, when no new font could be made.
    /// </summary>
    public bool IncreaseFont()
    {
      Font t = this.Font;
      float oldsize = t.SizeInPoints;

      float newsize = Convert.ToSingle(Math.Round((double)(oldsize * 1.25f), 1));
      if (newsize == oldsize) { newsize += 1.0f; }

      Font f = GH_FontServer.NewFont(t, newsize);
      if (f == null) { return false; }
      this.Font = f;
      return true;
    }
    /// <summary>
    /// Shrinks the size by 20% rounded to one decimal; for example, 10 pt becomes 8 pt. It steps
    /// down a whole point when rounding would not change the size. Sizes at or below 1 pt are
    /// refused with false.
    /// </summary>
    public bool DecreaseFont()
    {
      Font t = this.Font;
      if (t.SizeInPoints <= 1f) { return false; }
      float oldsize = t.SizeInPoints;

      float newsize = Convert.ToSingle(Math.Round((double)(oldsize * 0.8f), 1));
      if (newsize == oldsize) { newsize -= 1.0f; }

      Font f = GH_FontServer.NewFont(t, newsize);
      if (f == null) { return false; }
      this.Font = f;
      return true;
    }
    #endregion

    #region I/O Methods
    /// <summary>
    /// Writes a single PanelProperties chunk. Alignment, StreamPath and the Font sub-chunk are
    /// written only when they differ from their defaults, so Read treats each of them as optional.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      GH_IWriter chunk = writer.CreateChunk("PanelProperties");
      chunk.SetBoolean("Multiline", this.Multiline);
      chunk.SetBoolean("Wrap", this.Wrap);
      chunk.SetBoolean("DrawIndices", this.DrawIndices);
      chunk.SetBoolean("DrawPaths", this.DrawPaths);
      chunk.SetDrawingColor("Colour", this.Colour);

      if (this.Alignment != GH_Panel.Alignment.Default)
        chunk.SetInt32("Alignment", ((int)this.Alignment));

      chunk.SetBoolean("Stream", this.StreamContents);
      if (!string.IsNullOrEmpty(this.StreamPath))
        chunk.SetString("StreamPath", this.StreamPath);

      // Only a custom font is saved; the fallback returned by the Font getter is not. Bold and
      // Italic are written only when true.
      if (m_font != null)
      {
        GH_IWriter fontChunk = chunk.CreateChunk("Font");
        fontChunk.SetString("Family", m_font.FontFamily.Name);
        fontChunk.SetSingle("Size", m_font.SizeInPoints);
        if (m_font.Bold) fontChunk.SetBoolean("Bold", m_font.Bold);
        if (m_font.Italic) fontChunk.SetBoolean("Italic", m_font.Italic);
      }

      return true;
    }
    public bool Read(GH_IReader reader)
    {
      // Resetting first means that any item missing from the file keeps its default value.
      ResetToDefault();

      GH_IReader chunk = reader.FindChunk("PanelProperties");
      // When there is no PanelProperties chunk, the settings are read from the top level of the
      // same reader.
      if (chunk == null) { return ReadLegacy(reader); }

      chunk.TryGetBoolean("Multiline", ref m_multiline);
      chunk.TryGetBoolean("Wrap", ref m_wrap);
      chunk.TryGetBoolean("DrawIndices", ref m_drawIndices);
      chunk.TryGetBoolean("DrawPaths", ref m_drawPaths);

      if (chunk.ItemExists("Alignment"))
        this.Alignment = (GH_Panel.Alignment)chunk.GetInt32("Alignment");
      // Read through the Colour setter so that the selected and text colours are recomputed rather
      // than loaded.
      if (chunk.ItemExists("Colour"))
        this.Colour = chunk.GetDrawingColor("Colour");

      chunk.TryGetBoolean("Stream", ref m_streamContents);
      if (chunk.ItemExists("StreamPath"))
        this.StreamPath = chunk.GetString("StreamPath");

      GH_IReader fontChunk = chunk.FindChunk("Font");
      // A Font chunk that sits beside PanelProperties is also accepted when none is found inside
      // it.
      if (fontChunk == null) fontChunk = reader.FindChunk("Font");
      if (fontChunk != null)
      {
        string family = fontChunk.GetString("Family");
        float size = fontChunk.GetSingle("Size");
        bool bold = false, italic = false;
        // Both flags start false and are changed only when present, which matches Write omitting
        // them when false.
        fontChunk.TryGetBoolean("Bold", ref bold);
        fontChunk.TryGetBoolean("Italic", ref italic);

        FontStyle style = FontStyle.Regular;
        if (bold) style |= FontStyle.Bold;
        if (italic) style |= FontStyle.Italic;

        this.Font = GH_FontServer.NewFont(family, size, style);
      }

      return true;
    }
    private bool ReadLegacy(GH_IReader reader)
    {
      //  These items do not need to handle chunks.
      reader.TryGetBoolean("EntryNumbers", ref m_drawIndices);
      reader.TryGetBoolean("DrawPaths", ref m_drawPaths);
      reader.TryGetBoolean("MultilineData", ref m_multiline);
      reader.TryGetBoolean("WrapItems", ref m_wrap);
      // This alignment is read as a StringAlignment value: Near maps to Left, Center to Default
      // and Far to Right, and any other number keeps the reset default. ContentAlign is read only
      // when Alignment is absent.
      if (reader.ItemExists("Alignment"))
      {
        int item = (int)StringAlignment.Center;
        reader.TryGetInt32("Alignment", ref item);
        switch ((StringAlignment)item)
        {
          case StringAlignment.Near:
            this.Alignment = GH_Panel.Alignment.Left; 
            break;
          case StringAlignment.Center:
            this.Alignment = GH_Panel.Alignment.Default; 
            break;
          case StringAlignment.Far: 
            this.Alignment = GH_Panel.Alignment.Right; 
            break;
        }
      }
      else if (reader.ItemExists("ContentAlign"))
        this.Alignment = (GH_Panel.Alignment)reader.GetInt32("ContentAlign");

      GH_IReader fontChunk = reader.FindChunk("Font");
      if (fontChunk != null)
      {
        string family = fontChunk.GetString("Family");
        float size = fontChunk.GetSingle("Size");
        bool bold = fontChunk.GetBoolean("Bold");
        bool italic = fontChunk.GetBoolean("Italic");

        FontStyle style = FontStyle.Regular;
        if (bold) style |= FontStyle.Bold;
        if (italic) style |= FontStyle.Italic;

        this.Font = GH_FontServer.NewFont(family, size, style);
      }


      // The background colour is taken from an Attributes chunk, and setting it through Colour
      // also recomputes the derived colours.
      GH_IReader atts = reader.FindChunk("Attributes");
      if (atts != null && atts.ItemExists("CustomBackColour"))
        this.Colour = atts.GetDrawingColor("CustomBackColour");

      return true;
    }
    #endregion
  }
}
