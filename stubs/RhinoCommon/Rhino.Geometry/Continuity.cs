// Plain stand-in of the host's API type Rhino.Geometry.Continuity, written from the callers.
namespace Rhino.Geometry;

public enum Continuity
{
  None,
  C0,
  C1,
  C2,
  G1,
  G2,
  C0_locus_continuous,
  C1_locus_continuous,
  C2_locus_continuous,
  G1_locus_continuous,
  G2_locus_continuous,
  Cinfinity,
  C1_continuous,
  G1_continuous,
  Cinfinity_continuous,
}
