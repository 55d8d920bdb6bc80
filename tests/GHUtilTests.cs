using System.Collections.Generic;
using System.Linq;
using GH_Util;
using GH_Util.MetaBall;
using Xunit;

namespace Tests;

public class GHUtilTests
{
  [Fact]
  public void NaturalComparerSortsNumbersByValueAndNullsFirst()
  {
    var names = new List<string> { "Slider 10", "Slider 2", null, "slider 1", "Slider 2a" };
    var sorted = new SortedList<string, int>(new GH_NaturalComparer());
    foreach (var name in names.Where(n => n != null))
      sorted.Add(name, 0);
    Assert.Equal(new[] { "slider 1", "Slider 2", "Slider 2a", "Slider 10" }, sorted.Keys.ToArray());
    IComparer<string> cmp = new GH_NaturalComparer();
    Assert.True(cmp.Compare(null, "a") < 0);
    Assert.Equal(0, cmp.Compare(null, null));
  }

  [Fact]
  public void MetaballsTraceEachOutlineOnceAndSmoothEveryVertex()
  {
    // A blob of radius 2 round the origin, and an uncharged particle in a cell its outline crosses.
    var context = new GH_Context();
    context.AddParticle(0, 0);
    context.AddParticle(1.5, 1.5, 0, 1);
    Assert.Single(context.SolveIsoSurfaces(0.25));

    // A small blob left of and below the origin is found from the cell that holds its particle.
    var small = new GH_Context();
    small.AddParticle(-0.9, -0.9);
    Assert.Single(small.SolveIsoSurfaces(5));

    // Every vertex of a closed outline is averaged with its neighbours.
    var square = new GH_IsoSurface { new GH_Vertex(0, 0), new GH_Vertex(4, 0), new GH_Vertex(4, 4), new GH_Vertex(0, 4), new GH_Vertex(0, 0) };
    square.Smooth();
    Assert.Equal(new[] { 1.0, 3, 3, 1, 1 }, square.Select(v => v.X));
    Assert.Equal(new[] { 1.0, 1, 3, 3, 1 }, square.Select(v => v.Y));
  }
}
