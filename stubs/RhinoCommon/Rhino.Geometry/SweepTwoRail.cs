// Plain stand-in of the host's API type Rhino.Geometry.SweepTwoRail, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>Settings of a two-rail sweep. Sweeping needs the host's kernel: it yields no Breps here.</summary>
public class SweepTwoRail
{
  public bool ClosedSweep { get; set; }
  public double SweepTolerance { get; set; }
  public double AngleToleranceRadians { get; set; }
  public bool MaintainHeight { get; set; }

  public Brep[] PerformSweep(Curve rail1, Curve rail2, IEnumerable<Curve> crossSections) { return new Brep[0]; }
  public Brep[] PerformSweepRefit(Curve rail1, Curve rail2, IEnumerable<Curve> crossSections, double refitTolerance) { return new Brep[0]; }
  public Brep[] PerformSweepRebuild(Curve rail1, Curve rail2, IEnumerable<Curve> crossSections, int rebuildCount) { return new Brep[0]; }
}
