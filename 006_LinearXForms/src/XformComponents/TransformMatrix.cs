/*
 * Defines a Grasshopper parameter that carries 4x4 transforms and is drawn on the canvas as a
 * matrix grid by TransformMatrixAttributes. With no sources it outputs one stored transform at
 * path {0}. With sources it merges incoming transforms unchanged and turns each branch of exactly
 * 16 numbers into one transform. The Digits setting is shared with the attributes, which use it to
 * format values and size columns. Digits is picked from the context menu, recorded for undo and
 * saved with the document.
 */
using System;
using System.Windows.Forms;
using XformComponents.Properties;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;

namespace XformComponents
{
  public class TransformMatrix : GH_Param<GH_Transform>
  {
    /// <summary>
    /// Value output when nothing is wired in; it starts as identity.
    /// </summary>
    private Transform m_customTransform;
    /// <summary>
    /// Number of decimal places shown per cell; the attributes read it through Digits to build the
    /// number format and measure column widths.
    /// </summary>
    private int m_digits = 3;

    public TransformMatrix()
      : base(new GH_InstanceDescription("Transform Matrix", "Matrix", "A 4x4 Transformation matrix", "Transform", "Util"), GH_ParamAccess.item)
    {
      m_customTransform = Transform.Identity;
    }

    public override void CreateAttributes()
    {
      m_attributes = new TransformMatrixAttributes(this);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{93C24899-F456-4785-84F2-314958B9347B}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden | GH_Exposure.secondary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.MatrixDisplay_24x24; }
    }

    public int Digits
    {
      get { return m_digits; }
      set 
      { 
        // Clamped to 2..10, so setting 12 stores 10 and setting 0 stores 2.
        m_digits = value;
        m_digits = Math.Min(m_digits, 10);
        m_digits = Math.Max(m_digits, 2);
      }
    }

    protected override void CollectVolatileData_Custom()
    {
      // Output is one item at {0}[0], replacing whatever was there before.
      VolatileData.Clear();
      AddVolatileData(new GH_Path(0), 0, new GH_Transform(m_customTransform));
    }

    protected override void CollectVolatileData_FromSources()
    {
      VolatileData.Clear();
      // With no sources the output stays empty.
      if (SourceCount == 0) return;

      var all_xforms = new GH_Structure<GH_Transform>();
      var all_numbers = new GH_Structure<GH_Number>();
      foreach (var param in Sources)
      {
        param.CollectData();
        // Sources that did not reach the collected or computed phase are skipped, and the merge
        // continues with the rest.
        if (param.Phase != GH_SolutionPhase.Collected && param.Phase != GH_SolutionPhase.Computed)
          continue;

        if (param is Param_Transform)
        {
          all_xforms.MergeStructure((GH_Structure<GH_Transform>)param.VolatileData);
        }
        else
        {
          // Non-transform sources are read branch by branch, and each branch keeps its path, which
          // becomes the path of the resulting transform.
          for (int i = 0; i < param.VolatileData.PathCount; i++)
          {
            var path = param.VolatileData.Path(i);
            var list = param.VolatileData.Branch(i);
            if (list.Count == 0)
            {
              // An empty branch is kept as an empty path so the output tree keeps the same shape.
              all_numbers.EnsurePath(path);
              continue;
            }

            for (int j = 0; j < list.Count; j++)
            {
              if (list[j] is GH_Number)
                all_numbers.Append(list[j] as GH_Number, path);
              else
              {
                // Items that are not numbers are converted when possible and otherwise dropped,
                // which lowers that branch's count.
                var number = new GH_Number();
                if (number.CastFrom(list[j])) all_numbers.Append(number, path);
              }
            }
          }
        }
      }

      for (int i = 0; i < all_numbers.PathCount; i++)
      {
        var path = all_numbers.Paths[i];
        var list = all_numbers.Branch(i) as System.Collections.Generic.List<GH_Number>;

        // Each number branch is judged by its count: an empty branch keeps an empty path, 16
        // numbers make one transform, and any other count adds an error and contributes nothing
        // for that path.
        if (list.Count == 0)
        {
          all_xforms.EnsurePath(path);
        }
        else if (list.Count != 16)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A Transformation Matrix requires a list of exactly 16 numbers");
        }
        else
        {
          // Numbers fill the matrix row by row: items 0-3 are row 0 and items 4-7 are row 1, so
          // item 4 goes to M10 and item 15 goes to M33.
          var xform = Transform.Identity;
          xform.M00 = list[0].Value;
          xform.M01 = list[1].Value;
          xform.M02 = list[2].Value;
          xform.M03 = list[3].Value;
          xform.M10 = list[4].Value;
          xform.M11 = list[5].Value;
          xform.M12 = list[6].Value;
          xform.M13 = list[7].Value;
          xform.M20 = list[8].Value;
          xform.M21 = list[9].Value;
          xform.M22 = list[10].Value;
          xform.M23 = list[11].Value;
          xform.M30 = list[12].Value;
          xform.M31 = list[13].Value;
          xform.M32 = list[14].Value;
          xform.M33 = list[15].Value;
          // If a transform source already used this path, the new transform is appended to that
          // branch.
          all_xforms.Append(new GH_Transform(xform), path);
        }
      }

      all_xforms.TrimExcess();
      m_data.MergeStructure(all_xforms);
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);

      Menu_AppendSeparator(menu);

      // The menu offers 2 to 8 digits although the setter accepts up to 10; the item matching the
      // current value is shown checked.
      Menu_AppendItem(menu, "2 digits", Menu_DigitsClicked, true, m_digits == 2);
      Menu_AppendItem(menu, "3 digits", Menu_DigitsClicked, true, m_digits == 3);
      Menu_AppendItem(menu, "4 digits", Menu_DigitsClicked, true, m_digits == 4);
      Menu_AppendItem(menu, "5 digits", Menu_DigitsClicked, true, m_digits == 5);
      Menu_AppendItem(menu, "6 digits", Menu_DigitsClicked, true, m_digits == 6);
      Menu_AppendItem(menu, "7 digits", Menu_DigitsClicked, true, m_digits == 7);
      Menu_AppendItem(menu, "8 digits", Menu_DigitsClicked, true, m_digits == 8);

      Menu_AppendSeparator(menu);
    }

    private void Menu_DigitsClicked(object sender, EventArgs e)
    {
      var toolstrip_item = sender as ToolStripMenuItem;
      if (toolstrip_item == null) return;

      // The digit count is read from the item text: "5 digits" splits into "5" and "digits" and
      // parses to 5, so the text must stay a number followed by one word.
      var split = toolstrip_item.Text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      if (split.Length != 2) return;

      int digits = 0;
      if (!int.TryParse(split[0], out digits)) return;

      if (m_digits == digits)
        return;

      // Undo is recorded before the field changes so that undoing restores the old count; the
      // layout is expired because column widths depend on the formatted numbers.
      RecordUndoEvent("Matrix Digits");
      m_digits = digits;
      Attributes.ExpireLayout();
      Instances.InvalidateCanvas();
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetInt32("Digits", m_digits);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reset first so a file without a "Digits" entry loads as 3 instead of keeping the current
      // value; the value read here does not pass through the Digits clamp.
      m_digits = 3;
      reader.TryGetInt32("Digits", ref m_digits);
      return base.Read(reader);
    }
  }
}
