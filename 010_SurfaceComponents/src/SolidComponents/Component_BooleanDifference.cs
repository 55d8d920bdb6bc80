/*
 * Subtracts every Brep of the second input set from every Brep of the first and outputs the
 * leftover pieces. SolveInstance unwraps both lists, drops null entries and stops with a warning
 * if either set is empty. It then seeds a SolidDifferenceManager with set A and passes it set B,
 * and each cutter acts on the pieces left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BooleanDifference : GH_Component
  {
    public Component_BooleanDifference()
      : base("Solid Difference", "SDiff", "Perform a solid difference on two Brep sets.", "Intersect", "Shape")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps A", "A", "First Brep set", GH_ParamAccess.list);
      pManager.AddBrepParameter("Breps B", "B", "Second Brep set", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Result", "R", "Difference result", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Brep> _boundaryA = new List<GH_Brep>();
      List<GH_Brep> _boundaryB = new List<GH_Brep>();

      if (!DA.GetDataList(0, _boundaryA))
        return;

      if (!DA.GetDataList(1, _boundaryB))
        return;

      // Null goo entries are skipped, so a list holding only nulls ends up empty and is caught by
      // the count checks below.
      List<Brep> boundaryA = new List<Brep>(_boundaryA.Count);
      foreach (var item in _boundaryA)
      {
        if (item == null) { continue; }
        boundaryA.Add(item.Value);
      }

      List<Brep> boundaryB = new List<Brep>(_boundaryB.Count);
      foreach (var item in _boundaryB)
      {
        if (item == null) { continue; }
        boundaryB.Add(item.Value);
      }

      if (boundaryA.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "First Brep set is empty");
        return;
      }
      if (boundaryB.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Second Brep set is empty");
        return;
      }

      var man = new SolidDifferenceManager(boundaryA);
      man.PerformDifference(boundaryB);
      // This is only a warning: the empty list is still written to the output afterwards.
      if (man.m_breps == null || man.m_breps.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boolean Difference set is empty");
      }

      DA.SetDataList(0, man.m_breps);
    }

    
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FAB11C30-2D9C-4d15-AB3C-2289F1AE5C21}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BooleanDifference_24x24; }
    }

    /// <summary>
    /// SolveInstance reads m_breps as the result, so after every completed pass it holds the
    /// current set of pieces.
    /// </summary>
    protected class SolidDifferenceManager
    {
      public List<Brep> m_breps = new List<Brep>();

      public SolidDifferenceManager() { }

      public SolidDifferenceManager(Brep shape)
      {
        m_breps.Add(shape);
      }

      public SolidDifferenceManager(IEnumerable<Brep> shape)
      {
        m_breps.AddRange(shape);
      }

      public void PerformDifference(Brep cutter)
      {
        // Results collect in a fresh list that replaces m_breps only after every piece is handled,
        // so the loop never changes the list it walks. One piece can yield several results, e.g. a
        // bar cut through its middle gives two.
        var newBreps = new List<Brep>();
        foreach (var IntBrep in m_breps)
        {
          var results = Brep.CreateBooleanDifference(new[] { IntBrep }, new[] { cutter }, GH_Component.DocumentTolerance());
          // An empty boolean result can mean the two are disjoint or the piece lies wholly inside
          // the cutter. A piece inside the cutter is removed; any other is kept as it was.
          if (results == null || results.Length == 0)
          {
            // Points on the cutter's surface count as inside because strictlyIn is false. A piece
            // with no vertices cannot be tested and is kept.
            if (IntBrep.Vertices.Count == 0 || !IntBrep.Vertices.All(v => cutter.IsPointInside(v.Location, 0.001, false)))
              newBreps.Add(IntBrep);
          }
          else
          {
            newBreps.AddRange(results);
          }
        }
        m_breps = newBreps;
      }

      /// <summary>
      /// Example: with A = {a1, a2} and cutters {b1, b2}, b1 is applied to a1 and a2, then b2 is
      /// applied to whatever pieces that pass produced.
      /// </summary>
      public void PerformDifference(IEnumerable<Brep> cutters)
      {
        foreach (var curCutter in cutters)
        {
          PerformDifference(curCutter);
        }
      }
    }
  }
}
