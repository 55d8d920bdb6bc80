/*
 * Keeps a list of decimal genes that lie between a minimum and a maximum, and emits them into the
 * solution as numbers rounded to a set number of decimals. Values are stored in absolute units.
 * Every indexed access first calls FixValueList, which trims or pads the list to Count and clamps
 * entries into range, so Count, Minimum and Maximum can change without rewriting values.
 * Normalised (0 to 1) and integer tick accessors read and write the same storage, and
 * RemapToNewLimits and Randomize work through the normalised form. State goes to document files
 * through Write and Read, and to state strings through SaveState and LoadState.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Rhino.Geometry;
using Rhino.Runtime;
using Rhino.Display;
using Rhino.Render;
using Rhino.Geometry.Collections;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;

namespace GalapagosComponents
{
  public class GalapagosGeneListObject : GH_Param<GH_Number>, IGH_StateAwareObject, IGH_InitCodeAware
  {
    /// <summary>
    /// m_min defaults to zero, so a new pool spans 0 to 100; the field setters do not keep min
    /// below max.
    /// </summary>
    decimal m_min;
    decimal m_max = 100;
    int m_count = 10;
    int m_decimals = 2;

    /// <summary>
    /// Absolute gene values; its length can differ from m_count until FixValueList runs, so members
    /// other than Write go through the checked accessors.
    /// </summary>
    List<decimal> m_values = new List<decimal>();


    public GalapagosGeneListObject()
      : base(new GH_InstanceDescription("Gene Pool", "Genes", "Contains a collection of genes (i.e. variables)", "Params", "Util"))
    { }

    public override void CreateAttributes()
    {
      m_attributes = new GalapagosGeneListObjectAttributes(this);
    }

    /// <summary>
    /// Uses the text as Count only if it parses as an integer no greater than 1000; text that does
    /// not parse leaves Count as it was, negative numbers become zero through the Count setter, and
    /// any exception is swallowed.
    /// </summary>
    public void SetInitCode(string code)
    {
      try
      {
        int c = 0;
        if (GH_Convert.ToInt32(code, ref c, GH_Conversion.Both))
        {
          if (c <= 1000)
            Count = c;
        }
      }
      catch (Exception)
      { }
    }

    #region properties
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return GalapagosComponents.Resources.GeneList_24x24;
      }
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.senary;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{21553C44-EA62-475e-A8BB-62B2A3EE5CA5}");
      }
    }

    public decimal Minimum
    {
      get
      {
        return m_min;
      }
      set
      {
        m_min = value;
      }
    }
    public decimal Maximum
    {
      get
      {
        return m_max;
      }
      set
      {
        m_max = value;
      }
    }
    /// <summary>
    /// Negative counts are stored as zero; m_values is resized only on the next indexed access, not
    /// here.
    /// </summary>
    public int Count
    {
      get
      {
        return m_count;
      }
      set
      {
        m_count = Math.Max(value, 0);
      }
    }
    /// <summary>
    /// Clamped to 0..12, so 15 is stored as 12 and -1 as 0.
    /// </summary>
    public int Decimals
    {
      get
      {
        return m_decimals;
      }
      set
      {
        value = Math.Max(value, 0);
        value = Math.Min(value, 12);
        m_decimals = value;
      }
    }
    /// <summary>
    /// Keeps each gene at the same relative position: normalised values are captured under the old
    /// limits before the limits change, then rebuilt under the new ones. For example, 25 in 0..100
    /// (0.25) becomes 2.5 in 0..10.
    /// </summary>
    public void RemapToNewLimits(decimal min, decimal max)
    {
      // Keeps max at least 0.001 above min, so the range used as a divisor is never zero; min 5
      // with max 3 gives max 5.001.
      max = Math.Max(max, min + 0.001M);
      var n_values = new List<decimal>();
      for (int i = 0; i < Count; i++)
        n_values.Add(this.get_NormalisedValue(i));

      Minimum = min;
      Maximum = max;

      for (int i = 0; i < Count; i++)
        this.set_NormalisedValue(i, n_values[i]);
    }
    /// <summary>
    /// Cuts the list down to m_count, or pads it with the range midpoint, for example 50 for
    /// 0..100.
    /// </summary>
    void FixValueList()
    {
      if (m_values.Count > m_count)
        m_values.RemoveRange(m_count, m_values.Count - m_count);
      else if (m_values.Count < Count)
        while (m_values.Count != m_count)
          m_values.Add(0.5M * (Minimum + Maximum));

      // Clamps every entry into [Minimum, Maximum]; because Max is applied last, if Minimum
      // exceeds Maximum every entry ends up equal to Minimum.
      for (int i = 0; i < m_values.Count; i++)
      {
        m_values[i] = Math.Min(m_values[i], Maximum);
        m_values[i] = Math.Max(m_values[i], Minimum);
      }
    }
    public decimal get_NormalisedValue(int index)
    {
      if (index < 0) throw (new IndexOutOfRangeException("index must be larger than or equal to zero"));
      if (index >= Count) throw (new IndexOutOfRangeException("index must be smaller than the size of the collection"));
      FixValueList();

      // Divides by the range, so with Minimum equal to Maximum the decimal division throws
      // DivideByZeroException.
      return (m_values[index] - Minimum) / (Maximum - Minimum);
    }
    public void set_NormalisedValue(int index, decimal value)
    {
      if (index < 0) throw (new IndexOutOfRangeException("index must be larger than or equal to zero"));
      if (index >= Count) throw (new IndexOutOfRangeException("index must be smaller than the size of the collection"));
      FixValueList();

      // No clamping here; a normalised value outside 0..1 is stored out of range and pulled back
      // by the next FixValueList call.
      m_values[index] = Minimum + value * (Maximum - Minimum);
    }
    /// <summary>
    /// The getter rounds to Decimals places while storage keeps full precision; the setter stores
    /// the raw value, which is clamped on the next access.
    /// </summary>
    public decimal this[int index]
    {
      get
      {
        if (index < 0) throw (new IndexOutOfRangeException("index must be larger than or equal to zero"));
        if (index >= Count) throw (new IndexOutOfRangeException("index must be smaller than the size of the collection"));
        FixValueList();

        return Math.Round(m_values[index], Decimals);
      }
      set
      {
        if (index < 0) throw (new IndexOutOfRangeException("index must be larger than or equal to zero"));
        if (index >= Count) throw (new IndexOutOfRangeException("index must be smaller than the size of the collection"));
        FixValueList();

        m_values[index] = value;
      }
    }

    /// <summary>
    /// Number of discrete steps across the range, using at most 5 decimals. A range of 100 with 2
    /// decimals gives 10000. Results of one billion or more are capped at one billion.
    /// Convert.ToInt32 rounds half to even, so a range of 0.5 with 0 decimals gives 0.
    /// </summary>
    public int TickCount
    {
      get
      {
        var maxTickCount = 1000000000;
        decimal requested = 0;
        var range = Maximum - Minimum;
        if (Decimals > 0)
          requested = Convert.ToDecimal(range * (decimal)Math.Pow(10, Math.Min(Decimals, 5)));
        else
          requested = Convert.ToDecimal(range);

        if (requested >= maxTickCount) return maxTickCount;
        return Convert.ToInt32(requested);
      }
    }

    /// <summary>
    /// Scales the normalised value by TickCount and clamps the result to 0..TickCount; 0.25 with
    /// 10000 ticks gives 2500.
    /// </summary>
    public int get_TickValue(int index)
    {
      if (index < 0) throw (new ArgumentOutOfRangeException("index must be larger than or equal to zero"));
      if (index >= Count) throw (new ArgumentOutOfRangeException("index must be smaller than the size of the collection"));

      var normalized = (double)get_NormalisedValue(index);
      var tcount = this.TickCount;
      int value = Convert.ToInt32(normalized * tcount);

      value = Math.Max(value, 0);
      value = Math.Min(value, tcount);
      return value;
    }
    public void set_TickValue(int index, int value)
    {
      if (index < 0) throw (new ArgumentOutOfRangeException("index must be larger than or equal to zero"));
      if (index >= Count) throw (new ArgumentOutOfRangeException("index must be smaller than the size of the collection"));

      var tcount = this.TickCount;
      // When TickCount is zero this decimal division throws.
      var normalized = Convert.ToDecimal(value) / tcount;
      this.set_NormalisedValue(index, normalized);
    }
    #endregion

    #region UI methods
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.Menu_AppendReverseParameter(menu);
      base.Menu_AppendGraftParameter(menu);
      GH_DocumentObject.Menu_AppendSeparator(menu);

      // The editor entry is shown in bold.
      var tsmi = GH_DocumentObject.Menu_AppendItem(menu, "Edit...", Menu_ShowEditorClicked);
      tsmi.Font = GH_FontServer.NewFont(tsmi.Font, FontStyle.Bold);

      GH_DocumentObject.Menu_AppendItem(menu, "Randomize 1%", Menu_RandomizeOnePercent);
      GH_DocumentObject.Menu_AppendItem(menu, "Randomize 10%", Menu_RandomizeTenPercent);
      GH_DocumentObject.Menu_AppendItem(menu, "Randomize 100%", Menu_RandomizeHundredPercent);
    }

    void Menu_ShowEditorClicked(object sender, EventArgs e)
    {
      this.ShowEditor();
    }

    void Menu_RandomizeOnePercent(object sender, EventArgs e)
    {
      this.RecordUndoEvent("Randomize Gene List");
      this.Randomize(0.01);
    }
    void Menu_RandomizeTenPercent(object sender, EventArgs e)
    {
      this.RecordUndoEvent("Randomize Gene List");
      this.Randomize(0.1);
    }
    void Menu_RandomizeHundredPercent(object sender, EventArgs e)
    {
      this.RecordUndoEvent("Randomize Gene List");
      this.Randomize(1.0);
    }

    /// <summary>
    /// Moves each gene to a uniform random normalised position within ±amount of its current one,
    /// clipped to [0, 1]. For example, 0.95 with amount 0.1 picks from 0.85 to 1. An amount above 1
    /// is treated as 1, and zero or a negative amount does nothing. The solution is expired and
    /// recomputed afterwards.
    /// </summary>
    public void Randomize(double amount)
    {
      amount = Math.Min(amount, 1);
      if (amount <= 0.0)
        return;

      decimal factor = Convert.ToDecimal(amount);

      var rand = new Random();
      for (int i = 0; i < this.Count; i++)
      {
        decimal current = this.get_NormalisedValue(i);
        decimal lb = current - Convert.ToDecimal(amount);
        decimal ub = current + Convert.ToDecimal(amount);

        lb = Math.Max(lb, 0M);
        ub = Math.Min(ub, 1M);

        decimal inter = Convert.ToDecimal(rand.NextDouble());
        this.set_NormalisedValue(i, lb + inter * (ub - lb));
      }

      this.ExpireSolution(true);
    }

    /// <summary>
    /// The dialog is preloaded with the current settings, and a confirmed dialog with nothing
    /// changed returns without an undo record. Count and Decimals are set before RemapToNewLimits,
    /// so the remap runs over the new count, with added genes padded to the old midpoint.
    /// </summary>
    public void ShowEditor()
    {
      var dlg = new GalapagosGeneListEditor();
      GH_EtoUtil.CenterFormOnCursor(dlg, true);
      dlg.CountScroller.Value = this.Count;
      dlg.DecimalSlider.Value = this.Decimals;
      dlg.MinimumScroller.Value = this.Minimum;
      dlg.MaximumScroller.Value = this.Maximum;
      if (dlg.ShowModal(Instances.EtoDocumentEditor))
      {
        if (this.Count == dlg.CountScroller.Value &&
          this.Decimals == dlg.DecimalSlider.Value &&
          this.Minimum == dlg.MinimumScroller.Value &&
          this.Maximum == dlg.MaximumScroller.Value)
          return;

        this.RecordUndoEvent("GeneList edit");
        this.Count = Convert.ToInt32(dlg.CountScroller.Value);
        this.Decimals = Convert.ToInt32(dlg.DecimalSlider.Value);
        this.RemapToNewLimits(dlg.MinimumScroller.Value, dlg.MaximumScroller.Value);

        this.ExpireSolution(true);
      }
    }

    /// <summary>
    /// Replaces the parameter data with one number per gene, each rounded to Decimals through the
    /// indexer.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      List<GH_Number> result = new List<GH_Number>();
      for (int i = 0; i < this.Count; i++)
        result.Add(new GH_Number(((double)(this[i]))));

      this.m_data.Clear();
      this.m_data.AppendRange(result);
    }
    #endregion

    #region serialisation

    /// <summary>
    /// Writes the raw, unrounded and unclamped m_values, because FixValueList is not called here;
    /// missing entries are written as the range midpoint, so exactly Count values are always
    /// stored.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      var subchunk = writer.CreateChunk("GeneData");
      subchunk.SetDecimal("Minimum", this.Minimum);
      subchunk.SetDecimal("Maximum", this.Maximum);
      subchunk.SetInt32("Count", this.Count);
      subchunk.SetInt32("Decimals", this.Decimals);

      for (int i = 0; i < this.Count; i++)
      {
        decimal v = 0.5M * (this.Minimum + this.Maximum);
        if (i < this.m_values.Count)
          v = this.m_values[i];
        subchunk.SetDecimal("Value", i, v);
      }

      return base.Write(writer);
    }

    /// <summary>
    /// m_values is cleared first. A file without the chunk falls back to 0..100, ten genes and
    /// three decimals.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      this.m_values.Clear();
      var subchunk = reader.FindChunk("GeneData");
      if (subchunk == null)
      {
        this.Minimum = 0;
        this.Maximum = 100;
        this.Count = 10;
        this.Decimals = 3;
      }
      else
      {
        this.Minimum = subchunk.GetDecimal("Minimum");
        this.Maximum = subchunk.GetDecimal("Maximum");
        this.Count = subchunk.GetInt32("Count");
        this.Decimals = subchunk.GetInt32("Decimals");

        for (int i = 0; i < this.Count; i++)
        {
          var v = 0.5M * (this.Minimum + this.Maximum);
          // A missing value keeps the midpoint assigned just above it.
          subchunk.TryGetDecimal("Value", i, ref v);
          this.m_values.Add(v);
        }
      }
      return base.Read(reader);
    }
    #endregion

    #region IGH_StateAware methods
    /// <summary>
    /// Unlike Write, this stores the rounded values returned by the indexer, under a chunk named
    /// GeneList with items named Item.
    /// </summary>
    public string SaveState()
    {
      var chunk = new GH_IO.Serialization.GH_LooseChunk("GeneList");
      chunk.SetDecimal("Minimum", this.Minimum);
      chunk.SetDecimal("Maximum", this.Maximum);
      chunk.SetInt32("Count", this.Count);
      chunk.SetInt32("Decimals", this.Decimals);

      for (int i = 0; i < this.Count; i++)
        chunk.SetDecimal("Item", i, this[i]);

      return chunk.Serialize_Xml();
    }
    /// <summary>
    /// Items missing from the state keep their current values. An exception stops loading partway,
    /// with earlier fields already applied, and is swallowed. The solution is always expired
    /// without an immediate recompute.
    /// </summary>
    public void LoadState(string state)
    {
      try
      {
        var chunk = new GH_IO.Serialization.GH_LooseChunk("GeneList");
        chunk.Deserialize_Xml(state);

        this.Minimum = chunk.GetDecimal("Minimum");
        this.Maximum = chunk.GetDecimal("Maximum");
        this.Count = chunk.GetInt32("Count");
        this.Decimals = chunk.GetInt32("Decimals");
        for (int i = 0; i < this.Count; i++)
        {
          if (!chunk.ItemExists("Item", i)) continue;
          this[i] = chunk.GetDecimal("Item", i);
        }
      }
      catch(Exception)
      { }
      finally
      {
        this.ExpireSolution(false);
      }
    }
    #endregion
  }
}
