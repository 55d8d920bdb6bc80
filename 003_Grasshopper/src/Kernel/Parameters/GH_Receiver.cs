/*
 * A floating parameter that gathers the data of every wired source and draws its wires according
 * to a selectable mode. During a solution, CollectVolatileData_FromSources makes each source
 * collect its data, then merges or copies that source's tree into this parameter's data. Two
 * display settings, the wire mode and the tag flag, are changed through the context menu and read
 * by GH_ReceiverAttributes when rendering; Write and Read save and restore them. The menu also
 * offers a Go to entry that moves the canvas view to a chosen source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Rhino.Display;
using Rhino.Runtime;
using Rhino.Collections;

using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.SettingsControls;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Undo;

namespace Grasshopper.Kernel.Parameters
{
  public class GH_Receiver : GH_Param<IGH_Goo>
  {
    #region Members
    // ReSharper disable InconsistentNaming
    protected GH_WireAppearance m_appearance = GH_WireAppearance.selected;
    /// <summary>
    /// Whether the source count tag is drawn when no wire is visible; on by default.
    /// </summary>
    protected bool m_drawtag = true;

    #endregion

    #region Constructors

    public GH_Receiver()
      : base(new GH_InstanceDescription("Receiver", "Receiver",
      "A data receiver object.", "Params", "Primitive"))
    {
    }
    #endregion

    #region Methods
    public override void CreateAttributes()
    {
      m_attributes = new GH_ReceiverAttributes(this);
    }
    protected override IGH_Goo InstantiateT()
    {
      return new GH_ObjectWrapper();
    }
    protected override void CollectVolatileData_FromSources()
    {
      // Data is rebuilt from scratch on every collection, so with no sources the receiver is left
      // empty.
      VolatileData.Clear();
      if (SourceCount == 0) return;

      foreach (var S in Sources)
      {
        S.CollectData();
        // A source that has not reached the Collected or Computed phase after CollectData is
        // skipped and contributes nothing.
        if (S.Phase != GH_SolutionPhase.Collected && S.Phase != GH_SolutionPhase.Computed) continue;

        if (S is Param_GenericObject)
        {
          // A generic object source already holds IGH_Goo items, so its whole tree is merged in
          // one step.
          m_data.MergeStructure((GH_Structure<IGH_Goo>)S.VolatileData);
        }
        else
        {
          // Other sources are copied branch by branch at the same paths. An empty branch still
          // creates its path, so a source with {0} holding 3 items and {1} empty yields both paths
          // here. Branches from several sources that share a path are appended one after another,
          // in source order.
          for (int j = 0; j < S.VolatileData.PathCount; j++)
          {
            var P = S.VolatileData.Path(j);
            var B = S.VolatileData.Branch(j);

            if (B.Count == 0)
            {
              m_data.EnsurePath(P);
              continue;
            }

            // Items are copied into a list typed as IGH_Goo so they can be appended to this
            // parameter's IGH_Goo tree.
            var lst = new List<IGH_Goo>(B.Count);
            foreach (IGH_Goo item in B) lst.Add(item);

            m_data.AppendRange(lst, P);
          }
        }
      }

      // Excess capacity left behind by the appends is released only after all sources have been
      // merged.
      m_data.TrimExcess();
    }
    #endregion

    /// <summary>
    /// never draws no wires and always draws every source wire. selected draws them when the
    /// receiver is selected, or draws just the wires whose source has a selected top-level object.
    /// </summary>
    public enum GH_WireAppearance
    {
      never,
      selected,
      always
    }

    #region Properties
    public GH_WireAppearance WireAppearance
    {
      get { return m_appearance; }
      set { m_appearance = value; }
    }
    public bool DrawTag
    {
      get { return m_drawtag; }
      set { m_drawtag = value; }
    }
    #endregion
    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }
    /// <summary>
    /// Relay the description string. The string will depend on the number of objects wired to this receiver
    /// upstream and the number of data fragments that are available.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        int fragments = VolatileDataCount;
        int sources = SourceCount;

        // The text depends on the source count; for example, 2 sources delivering 10 values give
        // "10 values received from 2 emitters…" followed by the data description.
        switch (sources)
        {
          case 0:
            return string.Format("Empty Receiver", TypeName);
          case 1:
            return String.Format("{0} values received from 1 emitter…", fragments) +
              Environment.NewLine +
              VolatileDataDescription();
          default:
            return String.Format("{0} values received from {1} emitters…", fragments, sources) +
              Environment.NewLine +
              VolatileDataDescription();
        }
      }
    }
    public override System.Boolean AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      Menu_AppendObjectNameEx(menu);
      GH_DocumentObject.Menu_AppendSeparator(menu);

      //Add other view appearance options.
      ToolStripMenuItem tab = GH_DocumentObject.Menu_AppendItem(menu, "Wire Display");
      // Each mode item is checked when it matches the current WireAppearance, so the menu shows
      // the active mode.
      GH_DocumentObject.Menu_AppendItem(tab.DropDown, "Selected", Menu_DrawSelectedClicked, true, this.WireAppearance == GH_WireAppearance.selected);
      GH_DocumentObject.Menu_AppendItem(tab.DropDown, "Always", Menu_DrawAlwaysClicked, true, this.WireAppearance == GH_WireAppearance.always);
      GH_DocumentObject.Menu_AppendItem(tab.DropDown, "Never", Menu_DrawNeverClicked, true, this.WireAppearance == GH_WireAppearance.never);

      GH_DocumentObject.Menu_AppendItem(menu, "Draw Tag", Menu_DrawTagClicked, true, this.DrawTag);

      GH_DocumentObject.Menu_AppendSeparator(menu);

      //Add the go to widget.
      Menu_AppendGotoSources(menu);

      //Add the wire commands (same as params).
      GH_DocumentObject.Menu_AppendSeparator(menu);
      Menu_AppendDisconnectWires(menu);

      GH_DocumentObject.Menu_AppendSeparator(menu);
      Menu_AppendObjectHelp(menu);

      return true;
    }
    private void Menu_DrawNeverClicked(Object sender, EventArgs e)
    {
      this.WireAppearance = GH_Receiver.GH_WireAppearance.never;
      Instances.RedrawCanvas();
    }
    private void Menu_DrawSelectedClicked(Object sender, EventArgs e)
    {
      this.WireAppearance = GH_Receiver.GH_WireAppearance.selected;
      Instances.RedrawCanvas();
    }
    private void Menu_DrawAlwaysClicked(Object sender, EventArgs e)
    {
      this.WireAppearance = GH_Receiver.GH_WireAppearance.always;
      Instances.RedrawCanvas();
    }
    private void Menu_DrawTagClicked(Object sender, EventArgs e)
    {
      this.DrawTag = !this.DrawTag;
      Instances.RedrawCanvas();
    }
    protected void Menu_AppendGotoSources(ToolStripDropDown menu)
    {
      // With no sources the Go to item is added disabled. Otherwise one sub-item per source is
      // added, labelled with that source's path name and tagged with the source itself.
      if (SourceCount == 0)
      {
        GH_DocumentObject.Menu_AppendItem(menu, "Go to…", null, false);
      }
      else
      {
        ToolStripMenuItem goto_tab = GH_DocumentObject.Menu_AppendItem(menu, "Go to…");
        foreach (IGH_Param source in Sources)
        {
          ToolStripMenuItem tsi = GH_DocumentObject.Menu_AppendItem(goto_tab.DropDown, source.Attributes.PathName, Menu_GoToSourceClicked, source.Icon_24x24);
          tsi.Tag = source;
        }
      }
    }
    private void Menu_GoToSourceClicked(Object sender, System.EventArgs e)
    {
      ToolStripMenuItem tsi = (ToolStripMenuItem)sender;

      // The tagged source is matched by reference against the current Sources, so a source that is
      // no longer wired is ignored.
      foreach (IGH_Param Source in Sources)
      {
        if (object.ReferenceEquals(Source, tsi.Tag))
        {
          var VP = Instances.ActiveCanvas.Viewport;
          var SourceBounds = Source.Attributes.Bounds;
          // The target is the centre of the source's bounds; for example, left 100, top 50, width
          // 40 and height 20 give (120, 60).
          var WorldTarget = new PointF(SourceBounds.Left, SourceBounds.Top);
          WorldTarget.X += 0.5f * SourceBounds.Width;
          WorldTarget.Y += 0.5f * SourceBounds.Height;

          // A target-type named view at zoom 1 is applied to the active canvas.
          var V = new GH_NamedView(string.Empty, WorldTarget, 1.0f, GH_NamedViewType.target);
          V.SetToViewport(Instances.ActiveCanvas, 500);
          return;
        }
      }
    }
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter Source = new GH_HtmlFormatter(this);
      Source.Title = "Data Receiver";
      Source.Description = "A Data receiver object allows you to transmit data across a Grasshopper network without a visible connection wire. " +
        "This is useful in cases where the complexity of a network erodes the readability. " +
        "<BR><BR> By default receiver wires are only drawn when the Object is selected, but you can disable them entirely via the menu.";
      Source.ContactURI = "contact@example.com";

      Source.AddRemark("When the wire is not shown, the Receiver object will have a little floating number in front of it " +
        "which represents the number of sources it is receiving data from.",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      return Source.HtmlFormat();
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{F19B8C33-DFF2-4cc2-B95B-B4005FF3C10C}"); }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Param_Receiver_24x24; }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("DrawTag", this.DrawTag);
      // Wire modes are stored as the integers 0, 1 and 2 for never, selected and always.
      switch (this.WireAppearance)
      {
        case GH_Receiver.GH_WireAppearance.never:
          writer.SetInt32("DrawWires", 0);
          break;
        case GH_Receiver.GH_WireAppearance.selected:
          writer.SetInt32("DrawWires", 1);
          break;
        case GH_Receiver.GH_WireAppearance.always:
          writer.SetInt32("DrawWires", 2);
          break;
      }

      // The base parameter state is written after the receiver's own settings.
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      this.DrawTag = reader.GetBoolean("DrawTag");
      // Any stored value other than 0 or 2 reads back as selected, which is also the default mode.
      switch (reader.GetInt32("DrawWires"))
      {
        case 0:
          this.WireAppearance = GH_Receiver.GH_WireAppearance.never;
          break;
        case 2:
          this.WireAppearance = GH_Receiver.GH_WireAppearance.always;
          break;
        default:
          this.WireAppearance = GH_Receiver.GH_WireAppearance.selected;
          break;
      }

      return base.Read(reader);
    }



    // ReSharper restore InconsistentNaming
  }
}
