/*
 * Holds one boolean that becomes this parameter's only output item. The value is set through
 * Value, saved in files under the "ToggleValue" key, and exchanged as the text "True"/"False"
 * through SaveState and LoadState. A nested proxy shows the value as a checkbox on a remote panel
 * and flips it when clicked. CollectVolatileData_Custom copies the field into the output data, so
 * a new value reaches downstream objects only after the solution expires. LoadState and the proxy
 * click expire it, but the Value setter does not.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Display;
using GH_IO.Serialization;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.GUI.RemotePanel;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Grasshopper boolean toggle. This class derives from the GH_Param&lt;T&gt; class
  /// and stores a single boolean value.
  /// </summary>
  public class GH_BooleanToggle : GH_Param<GH_Boolean>, IGH_StateAwareObject, IRcpAwareObject
  {
    /// <summary>
    /// Backing field for Value, read by CollectVolatileData_Custom, SaveState and the proxy's
    /// Render.
    /// </summary>
    private bool m_value;

    /// <summary>
    /// Initializes a new instance of the GH_BooleanToggle class.
    /// </summary>
    public GH_BooleanToggle()
      : base(new GH_InstanceDescription("Boolean Toggle", "Toggle", "Boolean (true/false) toggle", "Params", "Input"))
    {
    }

    /// <summary>
    /// Create a Component Manager compatible set of attributes.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_BooleanToggleAttributes(this);
    }

    /// <summary>
    /// Gets or sets the value (constant) stored by this GH_BooleanToggle parameter.
    /// </summary>
    public bool Value
    {
      get { return m_value; }
      set { m_value = value; }
    }

    /// <summary>
    /// Collects data from the value stored in this parameter. As a GH_Param derived class, 
    /// this should only care about the m_data field (do not set any other fields/variables).
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      // Clearing first keeps exactly one item, so a true value yields a single GH_Boolean(true) in
      // branch {0}.
      m_data.Clear();
      m_data.Append(new GH_Boolean(m_value), new GH_Path(0));
    }

    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }

    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_BooleanToggle2_24x24; }
    }

    /// <summary>
    /// Gets the data type of this parameter.
    /// </summary>
    public override GH_ParamData DataType
    {
      get { return GH_ParamData.local; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    /// <summary>
    /// Gets the Guid for this IGH_Component
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{2E78987B-9DFB-42a2-8B76-3923AC8BD91A}"); }
    }

    public override bool IconCapableUI
    {
      get
      {
        return false;
      }
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      return;
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Read looks up the same key, so the key must stay identical in both methods.
      writer.SetBoolean("ToggleValue", Value);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      Value = reader.GetBoolean("ToggleValue");
      return base.Read(reader);
    }

    public string SaveState()
    {
      if (m_value)
        return "True"; 
      else 
        return "False";
    }

    public void LoadState(string state)
    {
      // Any other text, such as "yes" or "1", sets false; a null state throws at Equals.
      if (state.Equals("True", StringComparison.OrdinalIgnoreCase))
        m_value = true;
      else 
        m_value = false;
      // Passing false expires the solution without asking for an immediate recompute, unlike the
      // click handler's true.
      ExpireSolution(false);
    }

    public IRcpItem PublishRcpItem()
    {
      return new GH_BooleanTogglePublishProxy(this);
    }

    public class GH_BooleanTogglePublishProxy : RcpDocumentObjectItem<GH_BooleanToggle>
    {
      public GH_BooleanTogglePublishProxy(GH_BooleanToggle owner) : base(owner) { }

      public override int DesiredHeight { get { return 16; } }

      private Rectangle CheckBounds
      {
        get
        {
          // Makes a square with side equal to the client height at the left edge; a 200x16 client
          // gives a 16x16 box.
          Rectangle b = ClientBounds;
          b.Width = b.Height;
          return b;
        }
      }

      private Rectangle NameBounds
      {
        get
        {
          Rectangle b = ClientBounds;
          // Places the name after the square plus a 10 pixel gap; a 200x16 client gives X+26 and
          // width 174.
          b.X += b.Height + 10;
          b.Width -= b.Height + 10;
          return b;
        }
      }

      public override void Render(Graphics G)
      {
        // Smoothing is turned off so the rectangles draw with crisp pixel edges; HighQuality is
        // set on exit whatever the mode was before.
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None; 
        if (this.Owner == null)
        {
          Rectangle cb = CheckBounds;
          Pen pen = new Pen(ErrorColor, 2f);
          SolidBrush brush = new SolidBrush(ErrorColor);
          G.DrawRectangle(pen, cb);
          G.DrawString("Toggle missing", GH_FontServer.StandardBold, brush, NameBounds, GH_TextRenderingConstants.NearCenter);
          pen.Dispose();
          brush.Dispose();
        }
        else
        {
          Pen pen = new Pen(EdgeColor, 2f);
          G.DrawRectangle(pen, CheckBounds);
          pen.Dispose();
          if (this.Owner.Value != false)
          {
            Rectangle ib = CheckBounds;
            // A true value fills the square inset by 3 pixels on each side, so 16x16 becomes a
            // 10x10 fill.
            ib.Inflate(-3, -3);
            SolidBrush brush = new SolidBrush(ActiveColor);
            G.FillRectangle(brush, ib);
            brush.Dispose();
          }

          SolidBrush text = new SolidBrush(EdgeColor);
          G.DrawString(this.Owner.NickName, GH_FontServer.StandardBold, text, NameBounds, GH_TextRenderingConstants.NearCenter);
          text.Dispose();
        }
        G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality; 
      }

      public override GH_ObjectResponse MouseClick(MouseEventArgs e)
      {
        if (e.Button == MouseButtons.Left)
        {
          Rectangle bounds = this.Bounds;
          // A click on the outermost 1 pixel ring of the bounds does not toggle and goes to the
          // base handler.
          bounds.Inflate(-1, -1);
          if (bounds.Contains(e.Location))
          {
            // Toggle!!!
            if (this.Owner != null)
            {
              // Flips the value, then ExpireSolution(true) recomputes so the new output flows
              // downstream right away.
              Owner.Value = Owner.Value == false;
              Owner.ExpireSolution(true);
              return GH_ObjectResponse.Handled;
            }
          }
        }

        // Reached for non-left buttons, clicks outside the shrunk bounds, or a missing owner.
        return base.MouseClick(e);
      }

      public override GH_ObjectResponse MouseDoubleClick(MouseEventArgs e)
      {
        // A double-click is handled the same as a single left click.
        return MouseClick(e);
      }
    }
  }
}
