/*
 * Outputs, for each Brep of the first set, the part it shares with every Brep of the second set.
 * SolveInstance unwraps both lists, drops nulls and stops with a warning if either set is empty.
 * It then seeds a SolidIntersectionManager with set A and applies set B one cutter at a time. Each
 * pass replaces m_breps with the overlap of every current piece and that cutter, so a piece
 * dropped by one cutter never returns.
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
  public class Component_BooleanIntersection : GH_Component
  {
    public Component_BooleanIntersection()
      : base("Solid Intersection", "SInt", "Perform a solid intersection on two Brep sets.", "Intersect", "Shape")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps A", "A", "First Brep set", GH_ParamAccess.list);
      pManager.AddBrepParameter("Breps B", "B", "Second Brep set", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Result", "R", "Intersection result", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Brep> _boundaryA = new List<GH_Brep>();
      List<GH_Brep> _boundaryB = new List<GH_Brep>();

      if (!DA.GetDataList(0, _boundaryA))
        return;

      if (!DA.GetDataList(1, _boundaryB))
        return;

      // Null goo entries are skipped; a set holding only nulls ends up empty and triggers the
      // warning below.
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

      var man = new SolidIntersectionManager(boundaryA);
      man.PerformIntersection(boundaryB);
      if (man.m_breps == null || man.m_breps.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boolean Intersection set is empty");
      }

      DA.SetDataList(0, man.m_breps);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5723C845-CAFC-442d-A667-8C76532845E6}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BooleanIntersection_24x24; }
    }

    protected class SolidIntersectionManager
    {
      public List<Brep> m_breps = new List<Brep>();

      public SolidIntersectionManager() { }

      public SolidIntersectionManager(Brep shape)
      {
        m_breps.Add(shape);
      }

      public SolidIntersectionManager(IEnumerable<Brep> shape)
      {
        m_breps.AddRange(shape);
      }

      public void PerformIntersection(Brep cutter)
      {
        var newBreps = new List<Brep>();
        foreach (var IntBrep in m_breps)
        {
          var results = Brep.CreateBooleanIntersection(new[] { IntBrep }, new[] { cutter }, GH_Component.DocumentTolerance());
          // An empty result also occurs when neither Brep's surface crosses the other. Testing
          // only the first vertex of each, strictly inside, tells nested shapes apart from
          // disjoint ones.
          if (results == null || results.Length == 0)
          {
            //figure out if one Brep contains the other
            if (cutter.IsPointInside(IntBrep.Vertices[0].Location, 0.001, true))
            {
              results = new[] { IntBrep };
            }
            else if (IntBrep.IsPointInside(cutter.Vertices[0].Location, 0.001, true))
            {
              // Here the cutter's first vertex lies inside the piece, so the whole cutter is the
              // overlap and takes the piece's place.
              results = new[] { cutter };
            }
          }

          // When neither containment test passes, results stays null or empty, so the piece
          // contributes nothing and drops out of the set.
          if (results != null)
          {
            newBreps.AddRange(results);
          }
        }
        m_breps = newBreps;
      }

      /// <summary>
      /// Example: with A = {a} and cutters {b1, b2}, the first pass yields a∩b1 and the second
      /// intersects those pieces with b2. If the first pass leaves nothing, the second has nothing
      /// to process.
      /// </summary>
      public void PerformIntersection(IEnumerable<Brep> cutters)
      {
        foreach (var curCutter in cutters)
        {
          PerformIntersection(curCutter);
        }
      }
    }
  }
}
