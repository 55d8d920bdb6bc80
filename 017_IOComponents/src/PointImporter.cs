/*
 * Grasshopper component that turns a delimited text file into a list of points. SolveInstance
 * gathers the inputs, reads all lines at once, then for each line skips blanks, comment lines and
 * lines without the separator, splits the rest and picks the X, Y and Z fragments by the given
 * column indices. Columns that are missing read as 0, so every accepted line yields exactly one
 * point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using IOComponents.Properties;

namespace IOComponents
{
  /// <summary>
  /// Represents basic number group file parsing Rhino component
  /// </summary>
  public class PointImporter : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the PointImporter class.
    /// </summary>
    public PointImporter()
      : base("Import Coordinates", "Coords", "Import point coordinates from generic text files.", "Params", "Input")
    {
    }

    protected override Bitmap Icon
    {
      get
      {
        return Resources.ImportXYZ_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.quarternary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{B8A66384-FC66-4574-A8A9-AD18E610D623}");
      }
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      Param_FilePath res = new Param_FilePath();
      res.FileFilter = "All files|*.*|Text files (*.txt)|*.txt";
      res.ExpireOnFileEvent = true;

      pManager.AddParameter(res, "File", "F", "Location of point text file", GH_ParamAccess.item);
      // Defaults to a comma; the separator is matched as a whole string, so a multi-character
      // separator splits as one unit.
      pManager.AddTextParameter("Separator", "S", "Coordinate fragment separator", GH_ParamAccess.item, ",");
      pManager.AddTextParameter("Comment", "C", "Optional comment line start", GH_ParamAccess.item);
      pManager.AddIntegerParameter("X Index", "X", "Index of point X coordinate", GH_ParamAccess.item, 0);
      pManager.AddIntegerParameter("Y Index", "Y", "Index of point Y coordinate", GH_ParamAccess.item, 1);
      pManager.AddIntegerParameter("Z Index", "Z", "Index of point Z coordinate", GH_ParamAccess.item, 2);
      // Only the comment input is optional; when it is absent the unchecked GetData leaves
      // commentIdent empty and no line is treated as a comment.
      pManager[2].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Imported points", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      #region Immediate Input Retrieval
      string fileName = null;
      string separator = string.Empty;
      string commentIdent = string.Empty;
      int xIndex = -1;
      int yIndex = -1;
      int zIndex = -1;
      if (!DA.GetData(0, ref fileName))
        return;
      if (!DA.GetData(1, ref separator))
        return;
      DA.GetData(2, ref commentIdent);
      if (!DA.GetData(3, ref xIndex))
        return;
      if (!DA.GetData(4, ref yIndex))
        return;
      if (!DA.GetData(5, ref zIndex))
        return;

      if(string.IsNullOrEmpty(separator))
      {
        // An empty separator is refused with an error before the file is opened, so no points are
        // produced.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Separator may not be zero-length");
        return;
      }

      if (string.IsNullOrEmpty(commentIdent))
        commentIdent = string.Empty;
      #endregion

      #region Read All lines of file
      string[] text = null;
      try
      {
        text = File.ReadAllLines(fileName);
      }
      catch (Exception e)
      {
        // The exception text is reported, text stays null and the method returns with no output.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error while parsing file: " + e.Message);
      }

      if (text == null) //file not found, not readable or some other error
        return;
      #endregion

      #region parse all points
      List<GH_Point> points = new List<GH_Point>();
      string[] splitter = new string[] { separator };

      foreach (string line in text)
      {
        //filter empty lines 
        if (string.IsNullOrWhiteSpace(line))
          continue;

        // Leading whitespace is trimmed before the ordinal, case-sensitive prefix test, so "  #
        // note" is skipped when the comment start is "#".
        if (commentIdent.Length > 0 && line.Trim().StartsWith(commentIdent, StringComparison.Ordinal))
          continue;

        // A line without the separator, such as a lone number, is dropped rather than read as a
        // point.
        if (!line.Contains(separator))
          continue;

        // StringSplitOptions.None keeps empty fragments so column positions stay fixed: "1,,3"
        // splits into "1", "" and "3", and the empty Y fragment reads as 0.
        string[] fragments = line.Split(splitter, StringSplitOptions.None);
        if (fragments == null)
          continue;
        if (fragments.Length == 0)
          continue;

        string fragX = "0.0";
        string fragY = "0.0";
        string fragZ = "0.0";

        // A negative or too-large index keeps the "0.0" default: with separator ";" and default
        // indices, "1;2" gives the point (1, 2, 0).
        if (xIndex >= 0 && xIndex < fragments.Length)
          fragX = fragments[xIndex];
        if (yIndex >= 0 && yIndex < fragments.Length)
          fragY = fragments[yIndex];
        if (zIndex >= 0 && zIndex < fragments.Length)
          fragZ = fragments[zIndex];
        double x, y, z;
        // Ignoring TryParse's result makes unparseable text read as 0, and parsing uses the
        // invariant culture's number format.
        double.TryParse(fragX, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x);
        // AllowThousands with the invariant culture reads commas as group separators, so with a
        // non-comma separator "1,000" becomes 1000.
        double.TryParse(fragY, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y);
        double.TryParse(fragZ, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out z);
        points.Add(new GH_Point(new Point3d(x, y, z)));
      }
      #endregion

      DA.SetDataList(0, points);
    }
  }
}
