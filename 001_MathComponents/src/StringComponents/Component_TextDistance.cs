/*
 * Outputs the Levenshtein distance between two texts: the fewest single-character insertions,
 * deletions or substitutions that turn one into the other. Case-insensitive comparison is
 * optional. Empty texts are handled directly, and every other pair is passed to Grasshopper's
 * GH_StringMatcher.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;

namespace MathComponents.StringComponents
{
  public class Component_TextDistance : GH_Component
  {
    public Component_TextDistance()
      : base("Text Distance", "TDist", "Compute the Levenshtein distance between two fragments of text.", "Sets", "Text")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.LehvensteinDistance_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{F7608C4D-836C-4adf-9D1F-3B04E6A2647D}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Text A", "A", "First text fragment", GH_ParamAccess.item);
      pManager.AddTextParameter("Text B", "B", "Second text fragment", GH_ParamAccess.item);
      // Defaults to case-sensitive, so "Abc" and "abc" are at distance 1 unless this input is
      // false.
      pManager.AddBooleanParameter("Case", "C", "Compare using case-sensitive matching", GH_ParamAccess.item, true);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Distance", "D", "Levenshtein distance between the two fragments", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string s1 = null, s2 = null;
      bool caseSensitive = true;

      if (!DA.GetData(0, ref s1)) { return; }
      if (!DA.GetData(1, ref s2)) { return; }
      if (!DA.GetData(2, ref caseSensitive)) { return; }

      // If either text is empty, the distance is the length of the other, e.g. "" and "abc" give
      // 3; the absolute length difference equals that length because one side is zero.
      if (s1.Length == 0)
      {
        if (s2.Length == 0) { DA.SetData(0, 0); }
        else { DA.SetData(0, Math.Abs(s1.Length - s2.Length)); }
      }
      else
      {
        if (s2.Length == 0) { DA.SetData(0, Math.Abs(s1.Length - s2.Length)); }
        else
        {
          // Upper-casing both texts with invariant rules makes "Abc" and "aBC" compare at distance
          // 0.
          if (!caseSensitive)
          {
            s1 = s1.ToUpperInvariant();
            s2 = s2.ToUpperInvariant();
          }

          int distance = Grasshopper.Kernel.GH_StringMatcher.LevenshteinDistance(s1, s2);
          DA.SetData(0, distance);
        }
      }
    }
  }
}
