/*
 * Splits one list into two by walking it alongside a boolean pattern that repeats whenever it runs
 * out. Items paired with true go to output A and items paired with false go to output B. The
 * pattern cursor wraps independently of the item index, so a short pattern is cycled over a long
 * list. Inside each output the items keep their original relative order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using MathComponents.Properties;

namespace MathComponents.ArrayComponents
{
  public class Component_Dispatch : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_Dispatch class.
    /// </summary>
    public Component_Dispatch()
      : base("Dispatch", "Dispatch", "Dispatch the items in a list into two target lists.", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List to filter", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Dispatch pattern", "P", "Dispatch pattern", GH_ParamAccess.list);

      Param_Boolean param = (Param_Boolean)pManager[1];
      // The default pattern {true, false} sends even positions to A and odd positions to B when
      // nothing is connected to P.
      param.SetPersistentData(new object[] { true, false });

    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("List A", "A", "Dispatch target for True values", GH_ParamAccess.list);
      pManager.AddGenericParameter("List B", "B", "Dispatch target for False values", GH_ParamAccess.list);

    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> data = new List<IGH_Goo>();
      List<bool> p = new List<bool>();

      // If either input fails or arrives empty, the solve ends without setting any output; the
      // empty-pattern check also keeps p[P] below from indexing an empty list.
      if (!DA.GetDataList(0, data)) return;
      if (!DA.GetDataList(1, p)) return;

      if (data.Count == 0 || p.Count == 0)
        return;

      // P is the pattern cursor and starts at the first pattern entry.
      int P = default(int);
      var A = new List<IGH_Goo>();
      var B = new List<IGH_Goo>();
      for (int Ltem = 0; Ltem <= data.Count - 1; Ltem++)
      {
        // With pattern {true, false} and items A to N, positions 0, 2, 4 and so on land in A,
        // giving A, C, E, G, I, K, M.
        if (p[P])
        {
          A.Add(data[Ltem]);
        }
        else
        {
          B.Add(data[Ltem]);
        }

        P += 1;
        // Wrapping here cycles the pattern: with a three-entry pattern and seven items, P runs 0,
        // 1, 2, 0, 1, 2, 0.
        if (P >= p.Count)
          P = 0;
      }

      DA.SetDataList(0, A);
      DA.SetDataList(1, B);

      return;

    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    protected override Bitmap Icon
    {
      get { return Resources.BooleanSplit_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{D8332545-21B2-4716-96E3-8559A9876E17}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " List dispatching is very similar to the [Cull Pattern] component, " +
          "with the exception that both lists are provided as outputs.<BR><BR>\r\n" +
          "Input:<BR><BR>\r\n" +
          "List = {<i>A, B, C, D, E, F, G, H, I, J, K, L, M, N</i>}<BR>\r\n" +
          "Dispatch pattern = {<i>True, False</i>}<BR><BR>\r\n" +
          "Result:<BR><BR>\r\n" +
          "List A = {A, C, E, G, I, K, M</i>}<BR>\r\n" +
          "List B = {B, D, F, H, J, L, N</i>}";
      }
    }
  }
}
