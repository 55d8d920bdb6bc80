/*
 * A floating parameter that outputs a single user-chosen colour. On each solution,
 * CollectVolatileData_Custom replaces the data with one GH_Colour built from m_SwatchColour. The
 * colour is saved to and loaded from files under the "SwatchColor" key, exposed as a state string
 * through SaveState and LoadState, and published to a remote panel through a nested proxy. That
 * proxy draws the colour as a bar and opens a colour picker when clicked. Setting SwatchColour
 * only stores the value, so LoadState and the proxy expire the solution themselves to push the
 * change downstream.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Resources;
using Rhino.Geometry;
using Rhino;

using Grasshopper.GUI.RemotePanel;
using Grasshopper.GUI.Script;

namespace Grasshopper.Kernel.Special
{
  public class GH_ColourSwatch : GH_Param<GH_Colour>, IGH_StateAwareObject, IRcpAwareObject
  {
    /// <summary>
    /// Defaults to white until it is set, read from a file, or loaded from a state string.
    /// </summary>
    protected Color m_SwatchColour = Color.White;

    #region Constructors
    public GH_ColourSwatch()
      : base(new GH_InstanceDescription("Colour Swatch", "Swatch", "Colour (palette) swatch", "Params", "Input"))
    {
    }
    #endregion

    #region IGH_InstanceDescription
    public override void CreateAttributes()
    {
      m_attributes = new GH_ColourSwatchAttributes(this);
    }
    #endregion

    #region IGH_Param
    protected override void CollectVolatileData_Custom()
    {
      // Clearing first ensures the output always holds exactly one item, whatever earlier
      // solutions left behind.
      m_data.Clear();
      m_data.Append(new GH_Colour(m_SwatchColour));
    }
    #endregion

    #region Properties
    public override GH_ParamKind Kind { get { return GH_ParamKind.floating; } }
    public override GH_ParamData DataType { get { return GH_ParamData.local; } }
    /// <summary>
    /// The setter does not expire the solution; callers must call ExpireSolution for the new colour
    /// to reach the output.
    /// </summary>
    public Color SwatchColour { get { return m_SwatchColour; } set { m_SwatchColour = value; } }
    #endregion

    #region HTML help
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Colour swatch";
      html.Description = "A swatch is a special interface object that allows for quick setting of individual colour values. You can change the colour of a swatch through the context menu.";
      html.ContactURI = "help@colourtools.example";

      html.AddRemark("Swatched are still an early concept. The UI will be expanded in future versions of Grasshopper.",
        GH_HtmlFormatterPalette.Red,
        GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion

    #region Menu
    public override bool IconCapableUI { get { return false; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.dropdown; } }

    protected override Bitmap Icon { get { return Resources.Res_ObjectIcons.Obj_ColourSwatch_24x24; } }
    public override Guid ComponentGuid { get { return new Guid("{9C53BAC0-BA66-40bd-8154-CE9829B9DB1A}"); } }
    #endregion

    #region (de)Serialization
    public override bool Write(GH_IWriter writer)
    {
      // The colour is written before the base data, and Read must use the same key.
      writer.SetDrawingColor("SwatchColor", m_SwatchColour);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      m_SwatchColour = reader.GetDrawingColor("SwatchColor");
      return base.Read(reader);
    }
    #endregion

    #region IGH_StateAwareObject Members

    public string SaveState()
    {
      // Produces the text that LoadState parses back through GH_Convert.ToColor_Secondary.
      return GH_Format.FormatColour(m_SwatchColour);
    }

    public void LoadState(string state)
    {
      Color col = default(Color);
      // If parsing fails, the current colour is kept, but the solution is still expired below.
      if (GH_Convert.ToColor_Secondary(state, ref col))
        m_SwatchColour = col;
      // Passes false, so no recompute is requested here; the proxy's picker callback passes true
      // instead.
      this.ExpireSolution(false);
    }

    #endregion

    public IRcpItem PublishRcpItem()
    {
      return new GH_ColourSwatchPublishProxy(this);
    }

    /// <summary>
    /// Remote-panel item bound to a swatch; Owner may be null, and both Render and MouseClick check
    /// for that.
    /// </summary>
    public class GH_ColourSwatchPublishProxy : RcpDocumentObjectItem<GH_ColourSwatch>
    {
      public GH_ColourSwatchPublishProxy(GH_ColourSwatch owner) : base(owner) { }
      /// <summary>
      /// Fixed row height, in pixels, for this item in the panel.
      /// </summary>
      public override int DesiredHeight { get { return 20; } }

      public override void Render(Graphics G)
      {
        G.SmoothingMode = SmoothingMode.None; // Optimization only! DO NOT COPY!

        // With no owner, only a red-style error frame and a "Swatch missing" label are drawn.
        if (Owner == null)
        {
          Pen penMissingEdge = new Pen(ErrorColor, 2);
          G.DrawRectangle(penMissingEdge, ClientBounds);
          penMissingEdge.Dispose();

          SolidBrush brushMissingCore = new SolidBrush(ErrorColor);
          G.DrawString("Swatch missing", GH_FontServer.StandardBold, brushMissingCore, TextBounds, GH_TextRenderingConstants.NearCenter);
          brushMissingCore.Dispose();
        }
        else
        {
          // For translucent colours, a checkerboard is drawn first so the transparency shows
          // through the fill.
          if (Owner.SwatchColour.A < 255)
          {
            HatchBrush hatch = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);
            // Anchors the hatch pattern to the bar's corner so the checkerboard lines up with the
            // swatch.
            G.RenderingOrigin = ClientBounds.Location;
            G.FillRectangle(hatch, ClientBounds);
            hatch.Dispose();
          }

          SolidBrush fill = new SolidBrush(Owner.SwatchColour);
          G.FillRectangle(fill, ClientBounds);
          fill.Dispose();

          // The nickname is drawn only when it has visible characters.
          if (!string.IsNullOrWhiteSpace(Owner.NickName))
          {
            // The label colour is derived from the swatch colour at full alpha so the text stays
            // readable on the fill.
            SolidBrush brushText = new SolidBrush(GH_GraphicsUtil.ForegroundColour(Owner.SwatchColour, 255));
            G.DrawString(Owner.NickName, GH_FontServer.StandardBold, brushText, TextBounds, GH_TextRenderingConstants.NearCenter);
            brushText.Dispose();
          }

          Pen edge = new Pen(EdgeColor, 2);
          G.DrawRectangle(edge, ClientBounds);
          edge.Dispose();
        }

        G.SmoothingMode = SmoothingMode.HighQuality; // Restore graph
      }

      public override GH_ObjectResponse MouseClick(MouseEventArgs e)
      {
        // Only left or right clicks inside the bar, with an owner present, open the picker; all
        // other clicks fall through to the base handler.
        if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
        {
          if (ClientBounds.Contains(e.Location))
          {
            if (Owner != null)
            {
              ToolStripDropDownMenu menu = new ToolStripDropDownMenu();

              GH_DocumentObject.Menu_AppendColourPicker(menu, Owner.SwatchColour, ColourPickerChanged);

              // Shown at the screen cursor position because there is no control to anchor the menu
              // to.
              menu.Show(Cursor.Position);

              return GH_ObjectResponse.Handled;
            }
          }
        }

        return base.MouseClick(e);
      }
      private void ColourPickerChanged(GH_ColourPicker sender, Grasshopper.GUI.Base.GH_ColourPickerEventArgs e)
      {
        if (Owner == null)
          return;

        // Unlike LoadState, this requests an immediate recompute so the new colour flows
        // downstream at once.
        Owner.SwatchColour = e.Colour;
        Owner.ExpireSolution(true);
      }
    }
  }
}
