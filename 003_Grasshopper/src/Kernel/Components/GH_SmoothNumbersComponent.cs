/*
 * Eases the output number tree from the values last shown toward each new input tree over a
 * user-chosen delay. Two cached trees hold the start (_data0) and target (_data1) of the current
 * transition, and _time0 and _time1 bound it in UTC time. SolveInstance checks new input against
 * these caches, blends them linearly by elapsed time in InterpolateNumbers, and while the
 * transition is unfinished schedules a solution whose callback expires this component, so it
 * solves again until the end time passes. The delay comes from the context menu, is recorded for
 * undo, and is stored under "SmoothDelay".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Properties;
using Rhino;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Smoothened numbers over time
  /// </summary>
  public class GH_SmoothNumbersComponent : GH_Component
  {
    #region Private Members
    /// <summary>
    /// Start tree of the current transition; it is filled together with _data1 so both keep the
    /// same paths and branch sizes.
    /// </summary>
    private readonly GH_Structure<GH_Number> _data0 = new GH_Structure<GH_Number>();
    private readonly GH_Structure<GH_Number> _data1 = new GH_Structure<GH_Number>();
    /// <summary>
    /// When _time0 equals _time1 there is no transition, and interpolation returns the target at
    /// once.
    /// </summary>
    private DateTime _time0, _time1;
    /// <summary>
    /// Transition length in milliseconds.
    /// </summary>
    private int _delay = 2000;
    #endregion

    /// <summary>
    /// Initializes a new instance of the GH_SmoothNumbersComponent class.
    /// </summary>
    public GH_SmoothNumbersComponent()
      : base("Smooth Numbers", "Smooth", "Smooth out changing numbers over time", "Maths", "Util")
    {
    }

    protected override Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Obj_SmoothNumbers_24x24;
      }
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary | GH_Exposure.dropdown;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{5B424E1C-D061-43cd-8C20-DB84564B0502}");
      }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Numbers", "N", "Changing numbers", GH_ParamAccess.tree);
      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Numbers", "N", "Smoothened numbers", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var A = (GH_Structure<GH_Number>)Params.Input[0].VolatileData;

      // An empty input, or one whose structure differs from the cached start, can't be blended by
      // index. Both caches are reset to it and it passes through unchanged.
      if (A.DataCount == 0 || !SimilarTrees(_data0, A))
      {
        _data0.Clear();
        _data1.Clear();
        _data0.MergeStructure(A);
        _data1.MergeStructure(A);

        _time0 = DateTime.UtcNow;
        _time1 = _time0;
        DA.SetDataTree(0, A);
        return;
      }

      // Input equal to the current target is not a new change, so easing continues along the same
      // transition.
      if (SimilarData(A, _data1))
      {
        var data = InterpolateNumbers(_data0, _data1, _time0, _time1);
        DA.SetDataTree(0, data);
      }
      else
      {
        // InterpolateNumbers may return _data1 itself, which is cleared just below, hence the
        // duplicate. The blended state becomes the new start, so the output continues from where
        // it was instead of jumping.
        var data = InterpolateNumbers(_data0, _data1, _time0, _time1);
        data = data.Duplicate();

        _data0.Clear();
        _data1.Clear();
        _data0.MergeStructure(data);
        _data1.MergeStructure(A);

        _time0 = DateTime.UtcNow;
        // With _delay 2000, the end time is 20,000,000 ticks, or two seconds, from now.
        _time1 = _time0 + new TimeSpan(TimeSpan.TicksPerMillisecond * _delay);
        DA.SetDataTree(0, data);
      }

      // Once the end time has passed, nothing more is scheduled and the output rests on the
      // target.
      if (DateTime.UtcNow >= _time1)
        return;

      var doc = OnPingDocument();
      if (doc != null)
        doc.ScheduleSolution(2, ExpireCallback);
    }

    private void ExpireCallback(GH_Document doc)
    {
      // Passing false skips an immediate recompute, because the scheduled solution performs it.
      ExpireSolution(false);
    }

    private static GH_Structure<GH_Number> InterpolateNumbers(GH_Structure<GH_Number> A, GH_Structure<GH_Number> B, DateTime time0, DateTime time1)
    {
      var now = DateTime.UtcNow;
      if (now >= time1)
        return B;

      // Elapsed fraction of the transition. For example, 500 ms into a 2000 ms delay gives 0.25.
      var factor = Convert.ToDouble((now - time0).Ticks) / (time1 - time0).Ticks;
      var rc = new GH_Structure<GH_Number>();

      // Branches and items are paired by index, which relies on B matching A's structure, as
      // SimilarTrees ensured.
      for (var i = 0; i <= A.PathCount - 1; i += 1)
      {
        var path = A.Path(i);
        var a = A.Branches[i];
        var b = B.Branches[i];

        var r = rc.EnsurePath(path);
        r.Capacity = a.Count;

        for (var j = 0; j <= a.Count - 1; j += 1)
          r.Add(SmoothNumbers(a[j], b[j], factor));
      }

      return rc;
    }

    /// <summary>
    /// Compares structure only, meaning path count and, at each index, the path and branch length.
    /// Values are ignored.
    /// </summary>
    private bool SimilarTrees(IGH_Structure A, IGH_Structure B)
    {
      if (A.PathCount != B.PathCount)
        return false;

      for (var i = 0; i <= A.PathCount - 1; i += 1)
      {
        var a = A.Branch(i);
        var b = B.Branch(i);

        if (a.Count != b.Count)
          return false;
        if (A.Path(i) != B.Path(i))
          return false;
      }

      return true;
    }
    /// <summary>
    /// Compares values by index and assumes the structures already match.
    /// </summary>
    private bool SimilarData(GH_Structure<GH_Number> A, GH_Structure<GH_Number> B)
    {
      for (var i = 0; i <= A.PathCount - 1; i += 1)
      {
        var a = A.Branches[i];
        var b = B.Branches[i];

        for (var j = 0; j <= a.Count - 1; j += 1)
        {
          var aa = a[j];
          var bb = b[j];
          if (aa == null)
          {
            if (bb != null)
              return false;
          }
          else
          {
            if (bb == null)
              return false;

            // Two invalid doubles, such as NaN, count as equal. NaN never equals NaN, so without
            // this each solve would start a new transition.
            if (!RhinoMath.IsValidDouble(aa.Value) && !RhinoMath.IsValidDouble(bb.Value))
              continue;

            if (aa.Value != bb.Value)
              return false;
          }
        }

      }

      return true;
    }

    /// <summary>
    /// Linear blend where factor 0 gives A and factor 1 gives B. For example, A 10, B 20 and factor
    /// 0.25 give 12.5. A null target stays null, and a null start snaps to the target.
    /// </summary>
    private static GH_Number SmoothNumbers(GH_Number A, GH_Number B, double factor)
    {
      if (B == null)
        return null;
      if (A == null)
        return B;

      return new GH_Number(A.Value + factor * (B.Value - A.Value));
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // The last argument checks the item matching the current delay.
      Menu_AppendItem(menu, "Half second delay", Menu_HalfSecondClicked, true, _delay == 500);
      Menu_AppendItem(menu, "One second delay", Menu_OneSecondClicked, true, _delay == 1000);
      Menu_AppendItem(menu, "Two second delay", Menu_TwoSecondClicked, true, _delay == 2000);
      Menu_AppendItem(menu, "Three second delay", Menu_ThreeSecondClicked, true, _delay == 3000);
      Menu_AppendItem(menu, "Four second delay", Menu_FourSecondClicked, true, _delay == 4000);
      Menu_AppendItem(menu, "Five second delay", Menu_FiveSecondClicked, true, _delay == 5000);
      Menu_AppendItem(menu, "Ten second delay", Menu_TenSecondClicked, true, _delay == 10000);
    }
    private void Menu_HalfSecondClicked(object sender, EventArgs e)
    {
      // Choosing the delay already set records no undo event.
      if (_delay == 500)
        return;
      RecordUndoEvent("Half second delay");
      _delay = 500;
    }
    private void Menu_OneSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 1000)
        return;
      RecordUndoEvent("One second delay");
      _delay = 1000;
    }
    private void Menu_TwoSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 2000)
        return;
      RecordUndoEvent("Two second delay");
      _delay = 2000;
    }
    private void Menu_ThreeSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 3000)
        return;
      RecordUndoEvent("Three second delay");
      _delay = 3000;
    }
    private void Menu_FourSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 4000)
        return;
      RecordUndoEvent("Four second delay");
      _delay = 4000;
    }
    private void Menu_FiveSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 5000)
        return;
      RecordUndoEvent("Five second delay");
      _delay = 5000;
    }
    private void Menu_TenSecondClicked(object sender, EventArgs e)
    {
      if (_delay == 10000)
        return;
      RecordUndoEvent("Ten second delay");
      _delay = 10000;
    }

    public override bool Write(GH_IWriter writer)
    {
      writer.SetInt32("SmoothDelay", _delay);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Files without the key fall back to 2000 ms, and a negative stored value is clamped to 0.
      if (reader.ItemExists("SmoothDelay"))
        _delay = Math.Max(0, reader.GetInt32("SmoothDelay"));
      else
        _delay = 2000;
      return base.Read(reader);
    }
  }
}
