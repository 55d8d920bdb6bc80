/*
 * Stores matrix data as a Grasshopper parameter and has DisplayMatrixAttributes draw the first
 * matrix as a grid of numbers on the canvas. The number of decimal places comes from Digits and is
 * chosen from the context menu. Picking a new value records an undo step, clears the cached layout
 * and redraws the canvas. Digits is written to the file only when it differs from the default of
 * 3, and Read falls back to 3 when the key is absent.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace XformComponents
{
  public class DisplayMatrix : GH_Param<GH_Matrix>
  {
    public DisplayMatrix()
      : base(new GH_InstanceDescription("Display Matrix", "Matrix", "Display a matrix", "Maths", "Matrix"))
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new DisplayMatrixAttributes(this);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{B6D27AA4-A61F-4d08-B76E-1105FEF0E9E4}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return XformComponents.Properties.Resources.DisplayMatrix_24x24;
      }
    }

    /// <summary>
    /// Decimal places for each cell; the default of 3 must match the checks in Write and Read.
    /// </summary>
    int m_digits = 3;

    public int Digits
    {
      get { return m_digits; }
      // Clamps to 0..10, so 12 becomes 10 and -1 becomes 0; the menu itself offers only 0 to 8.
      set
      {
        m_digits = value;
        m_digits = Math.Min(m_digits, 10);
        m_digits = Math.Max(m_digits, 0);
      }
    }

    public Rhino.Geometry.Matrix CurrentMatrix
    {
      get
      {
        // Returns null when there is no data or the first item is null, so callers must handle a
        // missing matrix.
        if (m_data.IsEmpty)
          return null;
        GH_Matrix firstItem = m_data.FirstItem(true);
        if (firstItem == null)
          return null;
        return firstItem.Value;
      }
    }

    public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "No digits", Menu_DigitsClicked, true, m_digits == 0);
      Menu_AppendItem(menu, "1 digit", Menu_DigitsClicked, true, m_digits == 1);
      Menu_AppendItem(menu, "2 digits", Menu_DigitsClicked, true, m_digits == 2);
      Menu_AppendItem(menu, "3 digits", Menu_DigitsClicked, true, m_digits == 3);
      Menu_AppendItem(menu, "4 digits", Menu_DigitsClicked, true, m_digits == 4);
      Menu_AppendItem(menu, "5 digits", Menu_DigitsClicked, true, m_digits == 5);
      Menu_AppendItem(menu, "6 digits", Menu_DigitsClicked, true, m_digits == 6);
      Menu_AppendItem(menu, "7 digits", Menu_DigitsClicked, true, m_digits == 7);
      Menu_AppendItem(menu, "8 digits", Menu_DigitsClicked, true, m_digits == 8);
      Menu_AppendSeparator(menu);
    }

    /// <summary>
    /// Reads the digit count from the clicked item's text: "No digits" gives 0 and "5 digits" gives
    /// 5; text that does not split into two words, or whose first word is not a number, is ignored.
    /// </summary>
    void Menu_DigitsClicked(object sender, EventArgs e)
    {
      System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = sender as System.Windows.Forms.ToolStripMenuItem;
      if (toolStripMenuItem == null)
        return;
      string[] split = toolStripMenuItem.Text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      if (split.Length != 2)
        return;

      int digitSetting;
      if (split[0].Equals("No", StringComparison.OrdinalIgnoreCase))
        digitSetting = 0;
      else if (!int.TryParse(split[0], out digitSetting))
        return;

      // An unchanged setting returns before the undo record, so no empty undo step is added.
      if (m_digits == digitSetting)
        return;

      // The undo record is taken before Digits changes so that undo restores the old count.
      RecordUndoEvent("Matrix Digits");
      Digits = digitSetting;
      // Drops the cached cell strings, which hold the old number format, so the next render lays
      // them out again.
      Attributes.ExpireLayout();
      Instances.InvalidateCanvas();
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      if (m_digits != 3)
        writer.SetInt32("Digits", m_digits);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Resets to the default first, because Write leaves out the key when the value is 3.
      m_digits = 3;
      reader.TryGetInt32("Digits", ref m_digits);
      return base.Read(reader);
    }
  }
}
