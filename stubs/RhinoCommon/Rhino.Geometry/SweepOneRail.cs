// Plain stand-in of the host's API type Rhino.Geometry.SweepOneRail, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>Settings of a one-rail sweep. Sweeping needs the host's kernel: it yields no Breps here.</summary>
public class SweepOneRail
{
  public bool ClosedSweep { get; set; }
  public double SweepTolerance { get; set; }
  public double AngleToleranceRadians { get; set; }
  public int MiterType { get; set; }

  public Brep[] PerformSweep(Curve rail, IEnumerable<Curve> crossSections) { return new Brep[0]; }
  public Brep[] PerformSweepRefit(Curve rail, IEnumerable<Curve> crossSections, double refitTolerance) { return new Brep[0]; }
  public Brep[] PerformSweepRebuild(Curve rail, IEnumerable<Curve> crossSections, int rebuildCount) { return new Brep[0]; }
}
