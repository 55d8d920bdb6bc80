/*
 * Stores an annotation text and the id of another document object that it points at, saves and
 * loads both through the GH_IO writer and reader, and hands all layout, hit-testing and drawing to
 * the GH_TextBalloonAttributes instance made in CreateAttributes. Those attributes look the anchor
 * id up in the owning document to place the balloon relative to that object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using GH_IO.Serialization;

using Rhino.Geometry;
using Rhino.Collections;
using System.Dynamic;

namespace Grasshopper.Kernel.Special
{
  public class GH_TextBalloon : GH_DocumentObject
  {
    #region fields

    /// <summary>
    /// Id of the object the balloon points at; when the attributes find no object for it in the
    /// document, the balloon keeps its own pivot.
    /// </summary>
    private Guid m_anchor = Guid.Empty;
    private string m_text = "Some random text that" + System.Environment.NewLine + "serves as an explanation" + System.Environment.NewLine + "or documentation";
    #endregion

    #region constructors

    public GH_TextBalloon()
      : base("Text Balloon", "Balloon", "A thought balloon for annotation", "Params", "Util")
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new GH_TextBalloonAttributes(this);
    }
    #endregion

    #region properties
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Obj_TextBalloon_24x24;
      }
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{5DCAD41A-2CC6-4f24-A0E2-FBE949E0A7EE}"); }
    }

    public Font BalloonFont
    {
      // The font always comes from the shared font server, so layout measurement and text drawing
      // use the same font.
      get { return GH_FontServer.Standard; }
      set { }
    }
    public string BalloonText
    {
      get { return m_text; }
      set { m_text = value; }
    }
    public Guid BalloonAnchor
    {
      get { return m_anchor; }
      set { m_anchor = value; }
    }
    #endregion

    #region I/O

    /// <summary>
    /// Balloon keys are written before the base object fields, under the same names Read looks for.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetString("BalloonText", m_text);
      writer.SetGuid("BalloonAnchor", m_anchor);

      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Defaults are set before reading so that a file without these keys yields placeholder text
      // and no anchor instead of the values held before the read.
      m_text = "<content>";
      m_anchor = Guid.Empty;

      reader.TryGetString("BalloonText", ref m_text);
      reader.TryGetGuid("BalloonAnchor", ref m_anchor);

      return base.Read(reader);
    }
    #endregion
  }
}
