using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// A scribble is a piece of free text drawn straight onto the canvas, without a capsule.
  /// </summary>
  public class GH_Scribble : GH_DocumentObject, IGH_InitCodeAware
  {
    private string m_text = "Scribble";
    private Font m_font = GH_FontServer.Large;

    public GH_Scribble()
      : base("Scribble", "Scribble", "A text scribble on the canvas", "Params", "Util")
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new GH_ScribbleAttributes(this);
    }

    protected override Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Obj_Scribble_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{7F5C6C55-F846-4A08-9C9A-CFDC285CC6FE}"); }
    }

    /// <summary>Text of the scribble.</summary>
    public string Text
    {
      get { return m_text; }
      set
      {
        m_text = value ?? string.Empty;
        if (m_attributes != null) m_attributes.ExpireLayout();
      }
    }
    /// <summary>Font the text is drawn with.</summary>
    public Font Font
    {
      get { return m_font; }
      set
      {
        if (value == null) return;
        m_font = value;
        if (m_attributes != null) m_attributes.ExpireLayout();
      }
    }

    /// <summary>
    /// The search box creates scribbles with "~text"; the text after the tilde becomes the text.
    /// </summary>
    public void SetInitCode(string code)
    {
      Text = code;
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetString("Text", m_text);
      writer.SetString("Font", GH_FontServer.FontToString(m_font));
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_text = "Scribble";
      reader.TryGetString("Text", ref m_text);
      string font = null;
      if (reader.TryGetString("Font", ref font))
        m_font = GH_FontServer.StringToFont(font) ?? GH_FontServer.Large;
      return base.Read(reader);
    }
  }

  /// <summary>
  /// Attributes of a scribble: the text turned into a path at the pivot; the bounds wrap the path.
  /// </summary>
  public class GH_ScribbleAttributes : GH_Attributes<GH_Scribble>
  {
    private GraphicsPath m_path;

    public GH_ScribbleAttributes(GH_Scribble owner) : base(owner)
    {
    }

    public override bool HasInputGrip
    {
      get { return false; }
    }
    public override bool HasOutputGrip
    {
      get { return false; }
    }

    /// <summary>Outline of the scribble text in canvas units.</summary>
    public GraphicsPath ScribblePath
    {
      get { return m_path; }
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();
      if (m_path != null) m_path.Dispose();
      m_path = null;
    }

    protected override void Layout()
    {
      if (m_path != null) m_path.Dispose();
      m_path = new GraphicsPath();
      Font font = Owner.Font;
      m_path.AddString(Owner.Text, font.FontFamily, (int)font.Style, font.Size, Pivot, StringFormat.GenericTypographic);
      RectangleF bounds = m_path.GetBounds();
      if (bounds.Width <= 0 || bounds.Height <= 0)
        bounds = new RectangleF(Pivot, new SizeF(20, font.Size));
      bounds.Inflate(2, 2);
      Bounds = bounds;
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects) return;
      if (m_path == null) return;
      if (Selected)
      {
        using (SolidBrush back = new SolidBrush(Color.FromArgb(60, GH_Skin.wire_selected_a)))
          graphics.FillRectangle(back, Bounds);
      }
      using (SolidBrush fill = new SolidBrush(Color.Black))
        graphics.FillPath(fill, m_path);
    }
  }
}
