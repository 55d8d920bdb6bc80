/*
 * Turns integer inputs into colour palettes. Palette style and grip positions live in a
 * GH_ColourWheelState that is shared with GH_ColourWheelAttributes, which draws the wheel and lets
 * the user drag its grips. Context menu items switch the style. Style switches and grip drags
 * record an undo step and expire the solution, and CollectVolatileData_FromSources then rebuilds
 * the colours from the sources. The state is written and read alongside the base parameter data,
 * and can also be saved and loaded as an XML string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
  public class GH_ColourWheel : GH_Param<GH_Colour>, IGH_StateAwareObject
  {
    // Private Properties
    private GH_ColourWheelState m_grips = new GH_ColourWheelState();

    // Constructors
    public GH_ColourWheel()
      : base(new GH_InstanceDescription("Colour Wheel", "Wheel", "Creates a palette of related colours", "Params", "Input"))
    {
      // New instances start from Triad defaults, the same defaults Read applies before loading.
      m_grips.SetDefault(GH_ColourWheelStyle.Triad);
    }

    public override void CreateAttributes()
    {
      // Custom attributes replace the standard parameter capsule, so the wheel itself is drawn and
      // its grips can be dragged.
      m_attributes = new GH_ColourWheelAttributes(this);
    }

    // Properties
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Obj_ColourWheel_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{51A2EDE9-8F8C-4fdf-A375-999C2062EAB7}"); }
    }

    public GH_ColourWheelState State
    {
      get { return m_grips; }
      set
      {
        // Null is replaced by a fresh state, so the getter used by the attributes never returns
        // null.
        if (value == null)
          value = new GH_ColourWheelState();

        m_grips = value;
      }
    }

    // Methods
    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);
      GH_DocumentObject.Menu_AppendSeparator(menu);
      Menu_AppendFlattenParameter(menu);
      Menu_AppendGraftParameter(menu);
      Menu_AppendSimplifyParameter(menu);
      GH_DocumentObject.Menu_AppendSeparator(menu);
      ToolStripMenuItem tsm1 = GH_DocumentObject.Menu_AppendItem(menu, "Monochromatic", Menu_MonochromaticClicked, Res_ContextMenu.ColourWheelMonochromatic);
      ToolStripMenuItem tsm2 = GH_DocumentObject.Menu_AppendItem(menu, "Bichromatic", Menu_BichromaticClicked, Res_ContextMenu.ColourWheelBichromatic);
      ToolStripMenuItem tsm3 = GH_DocumentObject.Menu_AppendItem(menu, "Trichromatic", Menu_TrichromaticClicked, Res_ContextMenu.ColourWheelTrichromatic);
      ToolStripMenuItem tsm4 = GH_DocumentObject.Menu_AppendItem(menu, "Tetrachromatic", Menu_TetrachromaticClicked, Res_ContextMenu.ColourWheelTetrachromatic);
      GH_DocumentObject.Menu_AppendSeparator(menu);
      ToolStripMenuItem tsm5 = GH_DocumentObject.Menu_AppendItem(menu, "Complementary", Menu_ComplementaryClicked, Res_ContextMenu.ColourWheelComplementary);
      ToolStripMenuItem tsm6 = GH_DocumentObject.Menu_AppendItem(menu, "Triad", Menu_TriadClicked, Res_ContextMenu.ColourWheelTriad);
      ToolStripMenuItem tsm7 = GH_DocumentObject.Menu_AppendItem(menu, "Tetrad", Menu_TetradClicked, Res_ContextMenu.ColourWheelTetrad);
      GH_DocumentObject.Menu_AppendSeparator(menu);

      tsm1.ToolTipText = "A single continuous range of colours.";
      tsm2.ToolTipText = "Two separate colour ranges.";
      tsm3.ToolTipText = "Three separate colour ranges.";
      tsm4.ToolTipText = "Four separate colour ranges.";
      tsm5.ToolTipText = "Two complementary colour ranges.";
      tsm6.ToolTipText = "Three distributed colour ranges.";
      tsm7.ToolTipText = "Four distributed colour ranges.";

      Menu_AppendObjectHelp(menu);
      return true;
    }

    /// <summary>
    /// Every style handler follows this pattern. It does nothing when the style is already active,
    /// so no empty undo step appears. Otherwise it records undo before the change, switches style
    /// and expires the solution to rebuild the palette.
    /// </summary>
    private void Menu_MonochromaticClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Monochromatic)
        return;

      RecordUndoEvent("Monochromatic");
      State.Style = GH_ColourWheelStyle.Monochromatic;
      // Gives the lowest-index grip its own current value again, so that grip is reapplied under
      // the newly set style.
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_BichromaticClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Bichromatic)
        return;

      RecordUndoEvent("Bichromatic");
      State.Style = GH_ColourWheelStyle.Bichromatic;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_TrichromaticClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Trichromatic)
        return;

      RecordUndoEvent("Trichromatic");
      State.Style = GH_ColourWheelStyle.Trichromatic;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_TetrachromaticClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Tetrachromatic)
        return;

      RecordUndoEvent("Tetrachromatic");
      State.Style = GH_ColourWheelStyle.Tetrachromatic;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_ComplementaryClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Complementary)
        return;

      RecordUndoEvent("Complementary");
      State.Style = GH_ColourWheelStyle.Complementary;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_TriadClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Triad)
        return;

      RecordUndoEvent("Triad");
      State.Style = GH_ColourWheelStyle.Triad;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }
    private void Menu_TetradClicked(object sender, EventArgs e)
    {
      if (State.Style == GH_ColourWheelStyle.Tetrad)
        return;

      RecordUndoEvent("Tetrad");
      State.Style = GH_ColourWheelStyle.Tetrad;
      State.SetGrip(GH_ColourWheelGrip.LowestIndex, State.GetGrip(GH_ColourWheelGrip.LowestIndex));
      ExpireSolution(true);
    }

    /// <summary>
    /// Integers are gathered from every source path by path, grafted so each value sits on its own
    /// branch, and every resulting branch is filled with a generated palette.
    /// </summary>
    protected override void CollectVolatileData_FromSources()
    {
      VolatileData.Clear();
      // With no sources the output stays empty.
      if (SourceCount == 0)
        return;

      DataTree<int> ints = new DataTree<int>();

      foreach (var source in Sources)
      {
        source.CollectData();
        // Sources that did not reach the Collected or Computed phase contribute nothing.
        if (source.Phase != GH_SolutionPhase.Collected && source.Phase != GH_SolutionPhase.Computed)
          continue;

        for (int i = 0; i <= source.VolatileData.PathCount - 1; i++)
        {
          GH_Path path = source.VolatileData.Path(i);
          var list = source.VolatileData.Branch(i);
          if (list.Count == 0)
          {
            // Empty branches still register their path in the integer tree.
            ints.EnsurePath(path);
            continue;
          }

          foreach (var goo in list)
          {
            if (goo == null)
              ints.Add(0, path);
            else
            {
              int value = 0;
              if (GH_Convert.ToInt32(goo, ref value, GH_Conversion.Both))
                ints.Add(value, path);
              else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The colour wheel must be supplied with integers");
            }
          }

        }
      }

      // Grafting gives every integer its own branch, so one palette is generated per input value.
      ints.Graft(false);

      int size = 0;
      for (int i = 0; i <= ints.BranchCount - 1; i++)
      {
        // size grows by 3 per branch, so branches 0, 1 and 2 get 3, 6 and 9. It is passed together
        // with the branch's first integer to CreatePalette.
        size += 3;
        GH_Path path = ints.Path(i);
        var list = State.CreatePalette(size, ints.Branch(path)[0]);
        var gh = new List<GH_Colour>();
        foreach (var cl in list)
          gh.Add(new GH_Colour(cl));

        // The colours are wrapped as GH_Colour and appended under the grafted path.
        m_data.AppendRange(gh, path);
      }

      m_data.TrimExcess();
    }

    public override bool Write(GH_IWriter writer)
    {
      // The wheel state is written into the same writer before the base parameter data, and Read
      // consumes it in the same order.
      State.Write(writer);
      return base.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
      // Starts from the constructor's Triad defaults before reading the stored state.
      State.SetDefault(GH_ColourWheelStyle.Triad);
      State.Read(reader);
      return base.Read(reader);
    }

    public string SaveState()
    {
      // Only the wheel state is captured, serialized as XML inside a chunk named Wheel. LoadState
      // reads it back through a chunk of the same name.
      GH_LooseChunk chunk = new GH_LooseChunk("Wheel");
      State.Write(chunk);
      return chunk.Serialize_Xml();
    }

    public void LoadState(string state)
    {
      GH_LooseChunk chunk = new GH_LooseChunk("Wheel");
      chunk.Deserialize_Xml(state);
      State.Read(chunk);
    }
  }
}
