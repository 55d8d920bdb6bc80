/*
 * Rewrites the paths of a data tree. Each input branch is tested against a list of parsed search
 * masks, and the first mask that matches moves the branch's items to the replacement path at the
 * same list position. Branches that no mask matches keep their own path. GetMasksAndPaths reads
 * and parses the mask text and the replacement paths before SolveInstance walks the tree, and the
 * two lists must be equally long because they are paired by index. HelpDescription builds the HTML
 * help text that explains the mask syntax.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Data;

using Rh = Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Geometry;
using System.Collections.Generic;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Replaces sections of GH_Paths that match a search mask with a new value.
  /// </summary>
  public class GH_ReplacePathComponent : GH_Component
  {
    /// <summary>
    /// Creates a new instance of the path search and replace component.
    /// </summary>
    public GH_ReplacePathComponent()
      : base("Replace Paths", "Replace", "Find & replace paths in a data tree", "Sets", "Tree")
    { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data stream to process", GH_ParamAccess.tree);
      // Search defaults to a single "*" mask, which the help text describes as a wildcard for any
      // amount of digits.
      pManager.AddTextParameter("Search", "S", "Search masks", GH_ParamAccess.list, "*");
      // Replace has no default value, and its entries pair with the Search masks by list index.
      pManager.AddPathParameter("Replace", "R", "Respective replacement paths", GH_ParamAccess.list);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Processed tree data", GH_ParamAccess.tree);
    }

    protected override string HelpDescription
    {
      get
      {
        // The help is HTML: prose with <BR> breaks, plus two tables rendered by
        // GH_HtmlTable.FormatHtml and wrapped in a size-2 font tag.
        string txt = base.HelpDescription + ". This component support Path Masks, which are lines of text that represent allowed and disallowed path indices. Masks can support both single digits, " + Environment.NewLine + "digit ranges, digits groups and wildcards. Masks consists of alternating index qualifiers and index separators. Separators must be commas or semi-colons.<BR><BR>" + Environment.NewLine + "Index qualifiers denote which digits are allowed or disallowed at each index in the path. There are several kinds of qualifiers: <BR><BR>";

        // Six rows by three columns: one header row, then one row for each qualifier kind
        // (wildcard, placeholder, digit, range, group).
        var dt = new GH_HtmlTable(6, 3, true);

        dt.Border = 1;
        dt.SetAllTextSizes(2);
        dt.SetColumnWidth(0, 20);
        dt.SetColumnWidth(1, 40);
        dt.SetColumnWidth(2, 40);

        dt.SetContent(0, 0, "Qualifier");
        dt.SetContent(0, 1, "Symbol");
        dt.SetContent(0, 2, "Meaning");

        dt.SetContent(1, 0, "Wildcard");
        dt.SetContent(1, 1, "* (Asterisk)");
        dt.SetContent(1, 2, "Represents any amount of allowed digits");

        dt.SetContent(2, 0, "Placeholder");
        dt.SetContent(2, 1, "? (Question mark)");
        dt.SetContent(2, 2, "Represents any single digit");

        dt.SetContent(3, 0, "Digit");
        dt.SetContent(3, 1, "N (Integer)");
        dt.SetContent(3, 2, "Represents a specific single digit");

        dt.SetContent(4, 0, "Range");
        dt.SetContent(4, 1, "[A-B] (Brackets)");
        dt.SetContent(4, 2, "Represents a specific digit range between two extremes.");

        dt.SetContent(5, 0, "Group");
        dt.SetContent(5, 1, "[A,B,C,D] (Brackets)");
        dt.SetContent(5, 2, "Represents a specific set of (dis)allowed digits.");

        txt += "<font size=2><BR>" + dt.FormatHtml() + "</font><BR><BR>" + Environment.NewLine;

        txt += "You can prepend equality operators (<, >, <=, >=) to Digit masks." + Environment.NewLine + "In addition, you can also prepend an exclamation mark to negate the matching. <BR><BR>" + Environment.NewLine;
        txt += "For example, let's assume we have a Tree with the following paths: <BR>" + Environment.NewLine + "A) {0;0;0;0} <BR>" + Environment.NewLine + "B) {0;0;0;1} <BR>" + Environment.NewLine + "C) {0;0;1;0} <BR>" + Environment.NewLine + "D) {0;0;1;1} <BR>" + Environment.NewLine + "E) {0;0;1;2} <BR><BR>" + Environment.NewLine + "If we process this tree with the following Mask/Path combo:<BR>" + Environment.NewLine + "Mask = \"{0:0:1:?}\" <BR>" + Environment.NewLine + "Path = {0;0;1;0} <BR><BR>" + Environment.NewLine + "We'll merge branches C, D and E into a single branch with a similar path to C. Or, if we use the following two Mask/Paths combos:<BR>" + Environment.NewLine + "Mask 1 = \"{0:0:0:?}\" <BR>" + Environment.NewLine + "Path 1 = {0} <BR>" + Environment.NewLine + "Mask 2 = \"{0:0:1:?}\" <BR>" + Environment.NewLine + "Path 2 = {1} <BR><BR>" + Environment.NewLine + "We'll merge branches A and B into a new branch with path {0}, and branches C, D and E will be merged into a new branch with path {1}. <BR><BR>Given the following Mask: <BR><BR>" + Environment.NewLine + "{[0-3];>=4;![0,2,5];?} <BR><BR>" + Environment.NewLine + "the individual mask elements are explained by:" + Environment.NewLine;

        // Five rows by two columns: one header row, then one row for each of the four elements of
        // the sample mask {[0-3];>=4;![0,2,5];?}.
        dt = new GH_HtmlTable(5, 2, true);

        dt.Border = 1;
        dt.SetAllTextSizes(2);
        dt.SetColumnWidth(0, 30);
        dt.SetColumnWidth(1, 70);

        dt.SetContent(0, 0, "Element");
        dt.SetContent(0, 1, "Meaning");

        dt.SetContent(1, 0, "[0-3]");
        dt.SetContent(1, 1, "Any number between and including zero and three.");

        dt.SetContent(2, 0, ">=4");
        dt.SetContent(2, 1, "Any number larger than or equal to four.");

        dt.SetContent(3, 0, "![0,2,5]");
        dt.SetContent(3, 1, "Any number not equal to zero, two or five.");

        dt.SetContent(4, 0, "?");
        dt.SetContent(4, 1, "Any single number");

        txt += "<font size=2><BR>" + dt.FormatHtml() + "</font><BR><BR>";

        return txt;
      }
    }

    /// <summary>
    /// Reads the Search strings (input 1) and the Replace paths (input 2) into two parallel lists.
    /// It returns false if either input can't be fetched or if any mask fails to parse. Both ref
    /// lists are replaced with new instances, so whatever the caller passed in is discarded.
    /// </summary>
    protected bool GetMasksAndPaths(IGH_DataAccess DA, ref List<GH_TreeRules> masks, ref List<GH_Path> paths)
    {
      //Getting Data is a bit awkward, that's why we use this method to clean things up.

      //Get Data.
      List<GH_String> _masks = new List<GH_String>();
      if (!DA.GetDataList(1, _masks)) { return false; }

      List<GH_StructurePath> _paths = new List<GH_StructurePath>();
      if (!DA.GetDataList(2, _paths)) { return false; }

      //Prepare containers.
      masks = new List<GH_TreeRules>();
      paths = new List<GH_Path>();

      //Build Masks.
      for (int i = 0; i < _masks.Count; i++)
      {
        // Null masks are skipped, which shifts the pairing of later masks with their paths. For
        // example, masks [A, null, C] with paths [P0, P1, P2] give two masks and three paths, so
        // SolveInstance reports the count mismatch.
        if (_masks[i] == null) { continue; }

        string feedback = null;
        GH_TreeRules fragment = GH_TreeRules.FromString(_masks[i].Value, ref feedback);
        // Parser feedback is reported as an error whenever it is set, even if a fragment was still
        // returned and is kept.
        if (feedback != null) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, feedback); }
        // A single unparsable mask aborts the whole fetch, so the solution stops without producing
        // output.
        if (fragment == null) { return false; }

        masks.Add(fragment);
      }

      for (int i = 0; i < _paths.Count; i++)
      {
        // Null paths are dropped the same way, so they also affect the count comparison made by
        // the caller.
        if (_paths[i] == null) { continue; }
        paths.Add(_paths[i].Value);
      }

      //Done!
      return true;
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object is used to retrieve from inputs and store in outputs.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //Fetch Masks & Paths
      List<GH_TreeRules> masks = null;
      List<GH_Path> paths = null;
      if (!GetMasksAndPaths(DA, ref masks, ref paths)) { return; }
      // The mismatch is reported and the solution stops there.
      if (masks.Count != paths.Count) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Path search/replace requires equal numbers of search masks and paths."); return; }

      DA.DisableGapLogic();
      // The input tree is read straight from the parameter's volatile data. Results are written
      // straight into the output parameter's volatile data rather than passed through DA.
      GH_Structure<IGH_Goo> tree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      GH_Structure<IGH_Goo> ztree = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      
      // The output is cleared first because AppendRange adds to existing branches, and data from
      // an earlier solution would otherwise remain.
      ztree.Clear();
      for (int i = 0; i < tree.PathCount; i++)
      {
        GH_Path path = tree.Path(i);
        List<IGH_Goo> data = tree.Branches[i];

        bool found = false;
        // Masks are tried in list order and the first match wins. If masks 0 and 1 both match
        // {0;1}, that branch goes only to paths[0].
        for (int j = 0; j < masks.Count; j++)
        {
          if (masks[j].Apply(path))
          {
            // AppendRange adds to any branch already stored at that path, so several source
            // branches mapped to one replacement path merge in tree order. In the help example,
            // {0;0;1;0}, {0;0;1;1} and {0;0;1;2} all end up in {1}.
            ztree.AppendRange(data, paths[j]);
            found = true;
            break;
          }
        }

        // An unmatched branch keeps its original path. It can still merge with another branch that
        // a mask redirected onto that same path.
        if (!found)
        {
          ztree.AppendRange(data, path);
        }
      }
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.septenary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the user interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_FindReplacePath_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{BFAAF799-77DC-4f31-9AD8-2F7D1A80AEB0}"); }
    }
  }
}
