/*
 * Rewrites the branch paths, and optionally the item indices, of incoming data trees using an
 * ordered list of source/target mask pairs. During collection, an empty list falls back to
 * ordinary parameter collection; otherwise every non-empty source tree is run through each pair
 * with GH_Lexer.PerformLexicalReplace, and the results accumulate in m_data. Template methods
 * build pairs from the distinct path lengths found in the sources' current volatile data, each
 * replacing the whole list. Menu handlers record an undo event, call a template and expire the
 * solution. The pairs are stored only as mask strings in a "lexers" chunk and rebuilt from those
 * strings on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using GH_IO.Serialization;

using Grasshopper.Kernel.Data;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Represents a parameter which performs lexical mappings on data tree paths.
  /// </summary>
  public class GH_PathMapper : GH_Param<IGH_Goo>
  {
    /// <summary>
    /// Ordered mask pairs applied during collection. DisplayLexerEditor and Read assign a new list
    /// here, so a reference taken earlier through Lexers then points at the old list.
    /// </summary>
    List<GH_LexerCombo> m_lexers;

    /// <summary>
    /// Initializes a new instance of the GH_PathMapper class.
    /// </summary>
    public GH_PathMapper()
      : base(new GH_InstanceDescription(
               "Path Mapper",
               "Path Mapper",
               "Perform lexical operations on data trees.",
               "Sets", "Tree"))
    {
      // Tree access lets collection see whole trees, which path rewriting needs because a pair can
      // move items between branches.
      Access = GH_ParamAccess.tree;
      m_lexers = new List<GH_LexerCombo>();
      Optional = true;
    }

    /// <summary>
    /// Creates the custom attributes for this parameter.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_PathMapperAttributes(this);
    }

    /// <summary>
    /// An object wrapper can hold a value of any goo type, so the mapper never has to convert what
    /// it passes on.
    /// </summary>
    protected override IGH_Goo InstantiateT()
    {
      return new GH_ObjectWrapper();
    }

    /// <summary>
    /// Gets the exposure property. Depicts where this parameter should be placed.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    /// <summary>
    /// Gets an icon for the Path Mapper parameter.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Obj_PathLexer_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this parameter.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F9B89A46-BC5D-4f7a-9A6F-134F93AC3AF9}"); }
    }

    /// <summary>
    /// Gets the mapping set that defines the lexical conversions.
    /// </summary>
    public List<GH_LexerCombo> Lexers
    {
      // Returns the live list rather than a copy, so edits made through it change the next
      // solution directly.
      get { return m_lexers; }
    }

    public override string InstanceDescription
    {
      // Shows the mask pairs, one per line, as the instance description, or null when there are
      // none.
      get { return VolatileDataDescription(); }
    }

    public override GH_ParamKind Kind => GH_ParamKind.floating;


    /// <summary>
    /// Gets unique web help content for this parameter
    /// </summary>
    /// <returns>Returns HTML content</returns>
    protected internal override String HtmlHelp_Source()
    {
      // Builds the help page as one HTML string. Row 0 of each table holds its title and rows 1 to
      // 3 hold the examples.
      string desc = Description + " ";
      desc += "Lexical operations are logical mappings between data paths and indices which are defined by textual (lexical) masks and patterns. ";
      desc += "For example, you could define a lexical rule like \"Take the original path but ignore the last index\" using the English language. ";
      desc += "This would be very readable to human beings, but not so for computers. Since we're the intelligent ones, it's only fair that we adapt. <BR><BR>" + Environment.NewLine;
      desc += "Lexical rules must adhere to very specific syntax restrictions:<BR>" + Environment.NewLine;
      desc += "<ol>" + Environment.NewLine;
      desc += "<li>The mask must contain one (and only one) path segment.</li>" + Environment.NewLine;
      desc += "<li>The path segment must consist of <i>at least</i> one element.</li>" + Environment.NewLine;
      desc += "<li>The mask can contain at most one item segment.</li>" + Environment.NewLine;
      desc += "<li>The item segment must consist of <i>exactly</i> one element.</li>" + Environment.NewLine;
      desc += "<li>The path segment items must be semi-colon separated.</li>" + Environment.NewLine;
      desc += "<li>The path segment items must be encapsulated with curly brackets.</li>" + Environment.NewLine;
      desc += "<li>The item segment must be encapsulated with round brackets.</li>" + Environment.NewLine;
      desc += "<li>Any placeholder variables may only be defined once.</li>" + Environment.NewLine;
      desc += "</ol>" + Environment.NewLine + Environment.NewLine;
      desc += "Furthermore, whether or not a Lexical Mask is considered valid depends on where it is used. If the mask is used to create a lexical pattern, (i.e. a source mask), you are only allowed to use placeholders for path and item indices. ";
      desc += "If however the mask is used to mutate a lexical pattern, (i.e. a target mask) then every element can be written in the form of a constant number, a placeholder or an expression.<BR><BR>" + Environment.NewLine;
      desc += "The following are all valid source masks:<BR>" + Environment.NewLine;

      GH_HtmlTable tbl = new GH_HtmlTable(4, 1, true);
      tbl.Row[0].Content[0] = "Valid Source Masks";
      tbl.Row[1].Content[0] = "{A}";
      tbl.Row[2].Content[0] = "{A;B}(i)";
      tbl.Row[3].Content[0] = "{first;second}(index)";

      desc += tbl.FormatHtml() + "<BR></BR>" + Environment.NewLine;

      desc += "In the table above, \"A\", \"B\", \"i\", \"first\", \"second\" and \"index\" are all <i>placeholders</i>. ";
      desc += "Placeholders are names we define when writing the pattern. Placeholder names must adhere to the same rules as variable names in Grasshopper expressions. ";
      desc += "When an item segment is omitted (such as in the first example), all the items in the respective branches are appended to the output.<BR><BR>" + Environment.NewLine;

      tbl = new GH_HtmlTable(4, 1, true);
      tbl.Row[0].Content[0] = "Invalid Source Masks";
      tbl.Row[1].Content[0] = "{}(i)";
      tbl.Row[2].Content[0] = "{A;}(i)";
      tbl.Row[3].Content[0] = "{first;second}{i}";

      desc += tbl.FormatHtml() + "<BR><BR>" + Environment.NewLine;
      desc += "The first mask is invalid because is does not define any path elements, the second mask is invalid because if has a rogue semi-colon and the third mask is invalid because it uses curly brackets fo the item segment instead of parenthesis.<BR><BR>" + Environment.NewLine;

      desc += "Target Masks are more flexible, since they are evaluated rather than declarative. Given the above three valid Source Masks, these would all be valid Target Masks:<BR>" + Environment.NewLine;

      tbl = new GH_HtmlTable(4, 1, true);
      tbl.Row[0].Content[0] = "Target Masks";
      tbl.Row[1].Content[0] = "{0}";
      tbl.Row[2].Content[0] = "{i}(B)";
      tbl.Row[3].Content[0] = "{10*first+second}(index)";

      desc += tbl.FormatHtml() + "<BR><BR>" + Environment.NewLine;
      desc += "When used in conjunction, the first Source and the first Target mask will collect all branches in a data tree which have only a single index and flatten them into a single branch with path {0}.<BR><BR>";
      desc += "The second Source and Target masks combine two operations, namely stripping the first part of the path (\"A\" is not present in the Target mask, thus it disappears), ";
      desc += "<i>and</i> inverting the item and path indices. ";
      desc += "This mask combination will 'flip' a data matrix along the diagonal.<BR><BR>";

      // The formatter wraps the page body and adds a remark on the extra target placeholders
      // path_index, path_count and item_count.
      GH_HtmlFormatter tips = new GH_HtmlFormatter(this, Name, desc);
      tips.AddRemark("There are additional placeholders available for target masks which allow you to track your overall progress in the data tree iteration.<BR>" + Environment.NewLine +
                     "The \"path_index\" placeholder is an integer which is incremented for every new data tree branch that gets loaded. " +
                     "For example the \"{path_index}\" target mask would simplify all branches in the entire tree, while keeping all branches separate.<BR>" +
                     "The \"path_count\" placeholder represents the total number of branches in the current tree.<BR>" + Environment.NewLine +
                     "The \"item_count\" placeholder represents the total number of items in the current branch.",
                     GH_HtmlFormatterPalette.Black,
                     GH_HtmlFormatterPalette.White);

      return tips.HtmlFormat();
    }

    /// <summary>
    /// Merges the paths of every source's current volatile data, without triggering collection. The
    /// sorted list's keys give GH_Path ordering and, through the ContainsKey check, drop
    /// duplicates; the bool values are never read. With no sources, or only empty ones, the result
    /// is empty.
    /// </summary>
    private List<GH_Path> GetSourcePaths()
    {
      SortedList<GH_Path, bool> listPaths = new SortedList<GH_Path, bool>();

      // Gather paths from all sources.
      foreach (var param in Sources)
      foreach (var path in param.VolatileData.Paths)
      {
        if (listPaths.ContainsKey(path)) continue;
        listPaths.Add(path, true);
      }

      return new List<GH_Path>(listPaths.Keys);
    }
    /// <summary>
    /// Produces one source mask per distinct path length, in the order each length first appears in
    /// the sorted path list. For example, paths {0;1}, {0;2} and {3} have lengths 2, 2 and 1, so
    /// there are two masks: one with two placeholder labels and one with one. An item segment "(i)"
    /// is appended to every mask when includeItemIndices is true.
    /// </summary>
    private List<String> GetInputMapping(bool includeItemIndices)
    {
      List<String> masks = new List<String>();
      List<GH_Path> paths = GetSourcePaths();

      if (paths.Count == 0)
        return masks;

      GH_StringPattern pathLabelPattern = new GH_StringPattern("ABCDEFGHJKLMNOPQRSTUVWXYZ", 3);
      List<int> alreadyFound = new List<int>();

      foreach (GH_Path pth in paths)
      {
        if (alreadyFound.Contains(pth.Length))
          continue; // We've already seen this path length.

        alreadyFound.Add(pth.Length);
        // Restarting the pattern makes every mask draw its labels from the start of the same
        // sequence.
        pathLabelPattern.Reset();

        List<String> things = new List<string>();
        
        for (int i = 1; i <= pth.Length; i++)
          things.Add(pathLabelPattern.Next());

        #region build a mask that captures this path
        // Labels are joined with semicolons inside curly brackets, the path-segment syntax set out
        // in the help text.
        string mask = "{" + string.Join(";", things) + "}";

        if (includeItemIndices)
          mask += "(i)";
        #endregion

        masks.Add(mask);
      }

      return masks;
    }
    /// <summary>
    /// Source and target masks are identical, so every branch keeps its path. The list is cleared
    /// before the early return, so with no source paths the mapper falls back to plain collection.
    /// </summary>
    public void CreateDefaultMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;      

      foreach (string mask in masks)
        m_lexers.Add(new GH_LexerCombo(mask, mask));
    }
    /// <summary>
    /// Every path length maps to the constant path {0}, so all branches merge into one.
    /// </summary>
    public void CreateFlattenMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;

      foreach (string mask in masks)
        m_lexers.Add(new GH_LexerCombo(mask, "{0}"));
    }
    /// <summary>
    /// The source gains an item segment and the target appends i as a final path element, so each
    /// item gets its own branch. For a mask {X;Y}, the pair is {X;Y}(i) → {X;Y;i}.
    /// </summary>
    public void CreateGraftMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;

      foreach (string mask in masks)
        m_lexers.Add(new GH_LexerCombo(mask + "(i)", mask.Replace("}", ";i}")));
    }
    /// <summary>
    /// Each item index i is remapped to item_count - 1 - i within its branch. With 5 items, i = 0
    /// goes to 4 and i = 4 goes to 0.
    /// </summary>
    public void CreateReverseMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;

      foreach (string mask in masks)
        m_lexers.Add(new GH_LexerCombo(mask + "(i)", mask + "(item_count - 1 - i)"));
    }
    /// <summary>
    /// Each branch goes to a path made only of the path_index placeholder, discarding the original
    /// path elements.
    /// </summary>
    public void CreateRenumberMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;

      foreach (string mask in masks)
        m_lexers.Add(new GH_LexerCombo(mask, "{path_index}"));
    }
    /// <summary>
    /// Removes the last placeholder from each mask's path segment. For example, {X;Y;Z} gives the
    /// target {X;Y}.
    /// </summary>
    public void CreateTrimMapping()
    {
      m_lexers.Clear();

      List<String> masks = GetInputMapping(false);

      if (masks.Count == 0) return;

      foreach (string mask in masks)
      {
        string trimmedMask = mask;

        trimmedMask = trimmedMask.Replace("{", string.Empty);
        trimmedMask = trimmedMask.Replace("}", String.Empty);

        // RemoveEmptyEntries keeps an empty label from being counted as a path element.
        string[] things = trimmedMask.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        // Masks with a single label are skipped, so branches whose path has one element get no
        // pair under this template.
        if (things.Length < 2)
          continue;

        // Shrinking the array by one drops its last label.
        Array.Resize(ref things, things.Length - 1);

        trimmedMask = "{" + string.Join(";", things) + "}";

        m_lexers.Add(new GH_LexerCombo(mask, trimmedMask));
      }
    }
    public void CreateSimplifyMapping()
    {
      m_lexers.Clear();

      List<GH_Path> paths = GetSourcePaths();
      List<String> masks = new List<string>();

      if (paths.Count == 0)
        return;
    }

    /// <summary>
    /// With no pairs, data is collected as an ordinary parameter. Otherwise the output is cleared
    /// first, because the replace calls write into m_data and several sources and pairs all add to
    /// the same tree. A source that has not yet reached the Collected phase is made to collect
    /// first. The phase is then set to Collected by hand, because this path does not go through the
    /// base collection.
    /// </summary>
    protected override void CollectVolatileData_FromSources()
    {
      Optional = true;

      if (m_lexers.Count == 0)
      {
        base.CollectVolatileData_FromSources();
        return;
      }

      VolatileData.Clear();
      foreach (var param in Sources)
      {
        if (param.Phase < GH_SolutionPhase.Collected)
          param.CollectData();

        if (param.VolatileData.IsEmpty)
          continue;

        foreach (GH_LexerCombo lexer in m_lexers)
          GH_Lexer.PerformLexicalReplace(lexer.Source, lexer.Target, param.VolatileData, m_data);
      }

      Phase = GH_SolutionPhase.Collected;
      return;
    }

    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      // Mapping editor.
      var menu_mapping_editor = Menu_AppendItem(menu, "Mapping Editor...", Menu_MappingEditorClicked);
      menu_mapping_editor.ToolTipText = "Open the mapping editor";
      menu_mapping_editor.Font = GH_FontServer.NewFont(menu_mapping_editor.Font, FontStyle.Bold);

      // Mapping templates
      bool paramsExist = (GetSourcePaths().Count > 0);

      var menu_default = Menu_AppendItem(menu, "Create Null Mapping", Menu_CreateDefaultClicked, paramsExist);
      var menu_flatten = Menu_AppendItem(menu, "Create Flatten Mapping", Menu_CreateFlattenClicked, paramsExist);
      var menu_graft = Menu_AppendItem(menu, "Create Graft Mapping", Menu_CreateGraftClicked, paramsExist);
      var menu_trim = Menu_AppendItem(menu, "Create Trim Mapping", Menu_CreateTrimClicked, paramsExist);
      var menu_reverse = Menu_AppendItem(menu, "Create Reverse Mapping", Menu_CreateReverseClicked, paramsExist);
      var menu_renumber = Menu_AppendItem(menu, "Create Renumber Mapping", Menu_CreateRenumberClicked, paramsExist);
      menu_default.ToolTipText = "Create a mapping which doesn't change the tree";
      menu_flatten.ToolTipText = "Create a mapping which flattens the entire tree";
      menu_graft.ToolTipText = "Create a mapping which grafts all the items in the tree";
      menu_trim.ToolTipText = "Create a mapping which trims the last elements in all paths";
      menu_reverse.ToolTipText = "Create a mapping which reverses the item order in all branches";
      menu_renumber.ToolTipText = "Create a mapping which renumbers all branches";

      Menu_AppendSeparator(menu);

      // Enabled.
      Menu_AppendEnableItem(menu);

      Menu_AppendSeparator(menu);

      Menu_AppendRuntimeMessages(menu);

      Menu_AppendSeparator(menu);
      Menu_AppendObjectHelp(menu);

      return true;
    }

    private void Menu_MappingEditorClicked(object sender, EventArgs e)
    {
      DisplayLexerEditor();
    }
    private void Menu_CreateDefaultClicked(object sender, EventArgs e)
    {
      // Undo is recorded before the list is replaced. Expiring the solution then recomputes the
      // mapper with the new pairs.
      RecordUndoEvent("Default Mapping");
      CreateDefaultMapping();
      ExpireSolution(true);
    }
    private void Menu_CreateFlattenClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Flatten Mapping");
      CreateFlattenMapping();
      ExpireSolution(true);
    }
    private void Menu_CreateGraftClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Graft Mapping");
      CreateGraftMapping();
      ExpireSolution(true);
    }
    private void Menu_CreateTrimClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Trim Mapping");
      CreateTrimMapping();
      ExpireSolution(true);
    }
    private void Menu_CreateReverseClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Reverse Mapping");
      CreateReverseMapping();
      ExpireSolution(true);
    }
    private void Menu_CreateRenumberClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Renumber Mapping");
      CreateRenumberMapping();
      ExpireSolution(true);
    }

    /// <summary>
    /// The editor is given the current list. Cancelling changes nothing; confirming triggers an
    /// autosave, records undo, takes the editor's list and expires the solution.
    /// </summary>
    public void DisplayLexerEditor()
    {
      var editor = new GH_LexerComboEditor();
      GH_EtoUtil.CenterFormOnCursor(editor, true);
      editor.Lexers = this.Lexers;

      if (editor.ShowModal(Instances.EtoDocumentEditor))
      {
        this.TriggerAutoSave();
        this.RecordUndoEvent("Lexical Change");

        // A failure while reading the editor's list is only traced, so the solution still expires,
        // using whichever list is then in m_lexers.
        try
        {
          m_lexers = editor.Lexers;
        }
        catch (Exception ex)
        {
          Tracing.Assert(new Guid("{D3C8329D-5B71-452a-B557-483E47F0214D}"), 
                         "Lexers could not be parsed", ex);
        }

        ExpireSolution(true);
      }
    }

    /// <summary>
    /// Formats each pair as "source → target" on its own line. Returning null for a null or empty
    /// list makes the instance description null.
    /// </summary>
    protected override string VolatileDataDescription()
    {
      if (m_lexers == null) return null;
      if (m_lexers.Count == 0) return null;

      StringBuilder sb = new StringBuilder();
      foreach (GH_LexerCombo combo in m_lexers)
        sb.AppendLine(string.Format("{0} → {1}", combo.Source.Mask, combo.Target.Mask));

      return sb.ToString();
    }
    /// <summary>
    /// Writes the pair count and the source and target mask strings at matching indices, then lets
    /// the base class write its own data. Nothing but the mask text is persisted.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      GH_IWriter chunk = writer.CreateChunk("lexers");
      chunk.SetInt32("lexer_count", m_lexers.Count);
      for (int i = 0; i <= Lexers.Count - 1; i++)
      {
        chunk.SetString("source", i, m_lexers[i].Source.Mask);
        chunk.SetString("target", i, m_lexers[i].Target.Mask);
      }
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // A fresh list is created on every read, so a file with no "lexers" chunk loads with no
      // pairs.
      m_lexers = new List<GH_LexerCombo>();

      GH_IReader chunk = reader.FindChunk("lexers");

      // Deserialise lexers.
      if (chunk != null)
      {
        int lexerCount = chunk.GetInt32("lexer_count");

        // Index i reads the same source/target slot that Write filled, and each pair is rebuilt by
        // parsing its mask strings through the GH_LexerCombo constructor.
        for (int i = 0; i <= lexerCount - 1; i++)
        {
          string src = chunk.GetString("source", i);
          string tgt = chunk.GetString("target", i);
          m_lexers.Add(new GH_LexerCombo(src, tgt));
        }
      }

      return base.Read(reader);
    }
  }
}
