// Plain stand-in of the host's API type Rhino.Geometry.Matrix (a dense rows x columns matrix), written from the callers.
using System;

namespace Rhino.Geometry;

public class Matrix
{
  private double[,] m_items;

  public Matrix(int rowCount, int columnCount)
  {
    if (rowCount < 1 || columnCount < 1) throw new ArgumentOutOfRangeException("rowCount/columnCount must be positive");
    m_items = new double[rowCount, columnCount];
  }

  public Matrix(Transform xform)
  {
    m_items = new double[4, 4];
    for (int r = 0; r < 4; r++)
      for (int c = 0; c < 4; c++)
        m_items[r, c] = xform[r, c];
  }

  public int RowCount => m_items.GetLength(0);
  public int ColumnCount => m_items.GetLength(1);
  private bool IsSquare => RowCount == ColumnCount;

  public bool IsValid
  {
    get
    {
      foreach (var v in m_items)
        if (!RhinoMath.IsValidDouble(v)) return false;
      return true;
    }
  }

  public double this[int row, int column]
  {
    get => m_items[row, column];
    set => m_items[row, column] = value;
  }

  /// <summary>Transposes in place: a rows x columns matrix becomes columns x rows.</summary>
  /// <summary>Sets every diagonal item to the value (other items are left as they are).</summary>
  public void SetDiagonal(double value)
  {
    // Off-diagonal items keep their values in this stub, unlike RhinoCommon, whose SetDiagonal
    // also sets them to zero.
    int n = Math.Min(RowCount, ColumnCount);
    for (int i = 0; i < n; i++) m_items[i, i] = value;
  }

  public bool Transpose()
  {
    int n = RowCount, m = ColumnCount;
    var t = new double[m, n];
    for (int i = 0; i < n; i++)
      for (int j = 0; j < m; j++)
        t[j, i] = m_items[i, j];
    m_items = t;
    return true;
  }

  public bool SwapRows(int rowA, int rowB)
  {
    if (rowA < 0 || rowB < 0 || rowA >= RowCount || rowB >= RowCount) return false;
    for (int c = 0; c < ColumnCount; c++)
    {
      double t = m_items[rowA, c];
      m_items[rowA, c] = m_items[rowB, c];
      m_items[rowB, c] = t;
    }
    return true;
  }

  public bool SwapColumns(int columnA, int columnB)
  {
    if (columnA < 0 || columnB < 0 || columnA >= ColumnCount || columnB >= ColumnCount) return false;
    for (int r = 0; r < RowCount; r++)
    {
      double t = m_items[r, columnA];
      m_items[r, columnA] = m_items[r, columnB];
      m_items[r, columnB] = t;
    }
    return true;
  }

  /// <summary>Inverts a square matrix in place (Gauss-Jordan); false when a pivot is within the tolerance of zero.</summary>
  public bool Invert(double zeroTolerance)
  {
    if (!IsSquare) return false;
    int n = RowCount;
    var a = new double[n, 2 * n];
    for (int r = 0; r < n; r++)
    {
      for (int c = 0; c < n; c++) a[r, c] = m_items[r, c];
      a[r, n + r] = 1.0;
    }
    for (int col = 0; col < n; col++)
    {
      int piv = col;
      for (int r = col + 1; r < n; r++)
        if (Math.Abs(a[r, col]) > Math.Abs(a[piv, col])) piv = r;
      if (Math.Abs(a[piv, col]) <= zeroTolerance) return false;
      if (piv != col)
        for (int c = 0; c < 2 * n; c++) { double t = a[col, c]; a[col, c] = a[piv, c]; a[piv, c] = t; }
      double d = a[col, col];
      for (int c = 0; c < 2 * n; c++) a[col, c] /= d;
      for (int r = 0; r < n; r++)
      {
        if (r == col) continue;
        double f = a[r, col];
        if (f == 0.0) continue;
        for (int c = 0; c < 2 * n; c++) a[r, c] -= f * a[col, c];
      }
    }
    for (int r = 0; r < n; r++)
      for (int c = 0; c < n; c++)
        m_items[r, c] = a[r, n + c];
    return true;
  }

  public override int GetHashCode()
  {
    int h = RowCount * 31 + ColumnCount;
    foreach (var v in m_items) h = h * 31 + v.GetHashCode();
    return h;
  }
}
