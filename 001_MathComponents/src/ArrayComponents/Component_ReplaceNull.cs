/*
 * Replaces null entries of a list, and optionally invalid ones, with items taken in order from a
 * second list, and outputs how many were replaced. A menu toggle flips m_replaceInvalids, records
 * an undo step, refreshes the canvas message and re-solves. The flag is written to the document
 * only when it is on, and Read resets it to false before reading, so an absent entry means off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using System.Windows.Forms;

namespace MathComponents.ArrayComponents
{
  public class Component_ReplaceNull : GH_Component
  {
    private bool         m_replaceInvalids;

    public Component_ReplaceNull()
      : base("Replace Nulls", "NullRep", "Replace nulls or invalid data with other data", "Sets", "List")
    {
      // Hidden turns the component's preview off by default.
      this.Hidden = true;
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Items", "I", "Items to test for null", GH_ParamAccess.list);
      pManager.AddGenericParameter("Replacements", "R", "Items to replace nulls with", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Items", "I", "List without any nulls", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Count", "N", "Number of items replaced", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> X = new List<IGH_Goo>();
      List<IGH_Goo> R = new List<IGH_Goo>();
      // The GetDataList results are ignored, so a missing input leaves that list empty.
      DA.GetDataList(0, X);
      DA.GetDataList(1, R);

      // rn starts at -1 so that the first replacement takes R[0]; once R runs out, its last item
      // is reused. With R = {a, b} and three nulls, the nulls become a, b and b.
      int rn = -1;
      int count = 0;
      for (int i = 0; i < X.Count; i++)
      {
        if (null == X[i])
        {
          ++rn;
          if (rn >= R.Count) rn = R.Count - 1;
          X[i] = R[rn];
          ++count;
        }
        else if (m_replaceInvalids && !X[i].IsValid)
        {
          ++rn;
          if (rn >= R.Count) rn = R.Count - 1;
          X[i] = R[rn];
          ++count;
        }
      }

      DA.SetDataList(0, X);
      DA.SetData(1, count);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.obscure;
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.ReplaceNulls_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F3230ECB-3631-4d6f-86F2-EF4B2ED37F45}"); }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Replace Invalid Data", MenuReplaceInvalidsClicked, true, m_replaceInvalids);
      item.ToolTipText = "If checked, invalid data is also replaced";
    }

    void MenuReplaceInvalidsClicked(object sender, EventArgs e)
    {
      // The undo event is recorded before the flag flips, so that undoing restores the earlier
      // setting.
      RecordUndoEvent("Replace Invalid");
      m_replaceInvalids = !m_replaceInvalids;
      UpdateMessage();
      // Expiring the solution recomputes the list with the new setting.
      this.ExpireSolution(true);
    }

    void UpdateMessage()
    {
      if (m_replaceInvalids)
        Message = "Invalids";
      else
        Message = null;
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Only a true value is stored; Read treats a missing entry as false.
      if (m_replaceInvalids)
        writer.SetBoolean("ReplaceInvalids", m_replaceInvalids);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The flag is reset first so that a document without the entry reads as off rather than
      // keeping the current value.
      m_replaceInvalids = false;
      reader.TryGetBoolean("ReplaceInvalids", ref m_replaceInvalids);
      // The message is refreshed so the canvas shows the loaded setting.
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
