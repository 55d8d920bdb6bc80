/*
 * Lays out square boxes in a grid and keeps in m_index, for each step of a filling order, the box
 * index used at that step. The default constructor fixes a 17×6 grid of 28-pixel boxes with a set
 * order. The sized constructor builds any grid row by row and orders it along anti-diagonals with
 * the ColumnRow walker.
 */
using System;
using System.Drawing;

namespace Grasshopper.GUI
{
  internal class GH_BannerIconGrid
  {
    internal Rectangle[] m_boxes;
    internal int[] m_index;

    // Default constructor
    internal GH_BannerIconGrid()
    {
      // Boxes are stored column by column, so box i sits in column i / 6 and row i % 6.
      m_boxes = new Rectangle[17 * 6];
      m_index = new int[17 * 6];
      var i = -1;
      for (var c = 0; c <= 16; c++)
      {
        for (var r = 0; r <= 5; r++)
        {
          var region = new Rectangle(10 + c*28, 10 + r*28, 28 , 28);
          i += 1;
          m_boxes[i] = region;
        }
      }

      // Every value is an index into m_boxes.
      m_index = new int[]
        {
          0, 6, 01, 12, 07, 02,
          18, 13, 08, 03, 24, 19,
          25, 30, 31, 26, 32, 27, 
          33, 28, 
          34, 
          36, 37, 38, 39, 40, 
          29, 
          35, 
          41, 
          
          44, 45, 46, 47,
          50, 51, 52, 53,
          56, 57, 58, 59,
          62, 63, 64, 65,
          68, 69, 70, 71,

          76, 77,
          82, 83,
          88, 89,
          94, 95,
          100, 101,

          75, 42, 43, 49, 55, 61, 67, 73, 79, 85, 91, 97, 48, 54, 60, 66, 72, 78, 84, 90, 96,

          4, 5, 11, 17, 23, 22, 14, 9, 20, 15, 10, 21, 16, 74, 80, 86, 92, 98, 81, 87, 93, 99
        };
    }

    internal GH_BannerIconGrid(Point offset, Size size, int columns, int rows)
    {
      if (columns <= 0)
        throw new InvalidOperationException("Columns must be larger than zero");
      if (rows <= 0)
        throw new InvalidOperationException("Rows must be larger than zero");

      var maxI = columns*rows - 1;
      m_boxes = new Rectangle[maxI + 1];
      m_index = new int[maxI + 1];

      #region Instantiate
      var i = -1;
      for (var r = 0; r <= rows - 1; r++)
      {
        for (var c = 0; c <= columns - 1; c++)
        {
          // Box index is r * columns + c, the same value that ColumnRow converts to.
          var region = new Rectangle(offset.X + (c*size.Width), offset.Y + (r*size.Height), size.Width, size.Height);
          i += 1;
          m_boxes[i] = region;
          m_index[i] = -1;
        }
      }
      #endregion

      #region Fill
      var ij = new int[maxI + 1];
      var t = new ColumnRow(columns, rows);
      i = 0;
      while (true)
      {
        // Records at each box the step at which the walk reached it; for 3 columns and 2 rows the
        // walk visits boxes 0, 1, 3, 2, 4, 5.
        ij[t] = i;
        if (!t.Increment())
          break;
        i += 1;
      }

      i = 0;
      while (i <= ij.Length - 1)
      {
        // Inverts that record, so m_index[k] is the box reached at step k.
        m_index[i] = Array.IndexOf(ij, i);
        i += 1;
      }
      #endregion
    }

    private struct ColumnRow
    {
      private int columns;
      private int rows;
      private int c;
      private int r;

      public ColumnRow(int colCount, int rowCount)
      {
        columns = colCount;
        rows = rowCount;
        c = 0;
        r = 0;
      }

      public static implicit operator int(ColumnRow cr)
      {
        return cr.r*cr.columns + cr.c;
      }

      /// <summary>
      /// Steps down-left along the current anti-diagonal. Once off the grid it starts the next
      /// diagonal at row 0, then walks down-left for up to max(columns, rows)+1 cells looking for
      /// one on the grid, and returns false if none is found.
      /// </summary>
      public bool Increment()
      {
        JumpToNextCell();
        if (OnGrid())
          return true;

        JumpToNextDiagonal();
        if (OnGrid())
          return true;

        for (var i = 0; i <= Math.Max(columns, rows); i++)
        {
          JumpToNextCell();
          if (OnGrid())
            return true;
        }

        return false;
      }

      private void JumpToNextDiagonal()
      {
        c = c + r + 1;
        r = 0;
      }

      private void JumpToNextCell()
      {
        c -= 1;
        r += 1;
      }

      private bool OnGrid()
      {
        if (c < 0) return false;
        if (r < 0) return false;
        if (c >= columns) return false;
        if (r >= rows) return false;
        return true;
      }
    }
  }
}
