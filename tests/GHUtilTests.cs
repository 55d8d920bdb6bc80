using System.Collections.Generic;
using System.Linq;
using GH_Util;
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
}
