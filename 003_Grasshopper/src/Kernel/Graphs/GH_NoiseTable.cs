using System;

namespace Grasshopper.Kernel.Graphs
{
  /// <summary>
  /// A fixed table of pseudo random values in [0,1), indexed by any integer (the index wraps around
  /// the table). The same index always gives the same value, so noise curves are repeatable.
  /// </summary>
  public static class GH_NoiseTable
  {
    private const int TableSize = 1024;
    private static readonly double[] m_table = CreateTable();

    private static double[] CreateTable()
    {
      Random random = new Random(1234567);
      double[] table = new double[TableSize];
      for (int i = 0; i < TableSize; i++)
        table[i] = random.NextDouble();
      return table;
    }

    /// <summary>
    /// Gets the value at a lattice index.
    /// </summary>
    public static double Sample(int index)
    {
      int i = index % TableSize;
      if (i < 0) i += TableSize;
      return m_table[i];
    }
  }
}
