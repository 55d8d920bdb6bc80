using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// This class performs simple lexical analysis on 'fuzzy' structure references such as '{0;1}(0)'
  /// It is a glorified string parser.
  /// </summary>
  public class GH_Lexer
  {
    #region members
    private string m_mask;

    private List<string> m_path;
    private string m_item;
    #endregion

    #region constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public GH_Lexer()
    {

    }
    /// <summary>
    /// String constructor. The string is stored without initializing.
    /// </summary>
    /// <param name="M">Structure mask</param>
    public GH_Lexer(string M)
    {
      m_mask = M;
    }
    #endregion

    #region parsing
    /// <summary>
    /// Performs lexical analysis on the mask string that was provided to the GH_Lexer.
    /// </summary>
    private void ParseMask()
    {
      // Both fields are cleared first, so a failed parse leaves them null. The lazy getters then
      // try again on the next access.
      m_path = null;
      m_item = null;
      if (m_mask == null) return;

      string Lexically = m_mask;
      Lexically = Lexically.Trim();
      Lexically = Lexically.Replace(" ", string.Empty);
      Lexically = Lexically.Replace("\t", string.Empty);
      // Fewer than two characters cannot hold the outer braces.
      if (Lexically.Length < 2) return;

      // Eat away the initial opening brace and the closing brace
      Lexically = Lexically.Substring(1, Lexically.Length - 2);
     
      if (Lexically.Length == 0)
        return;
      
      String[] path_parts = null;

      // "{0;1}(i)" is now "0;1}(i", and becomes "0;1|i". A "|" already in the mask is split on in
      // the same way.
      Lexically = Lexically.Replace("}(", "|");
      
      if (Lexically.Contains('|'))
      {
        // Empty halves are removed, so "{}(i)" leaves a single half and parses to nothing. A
        // second "}(" also fails.
        String[] halves = Lexically.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (halves == null) return;
        if (halves.Length != 2) return;

        // Item is simple
        m_item = halves[1];

        // Path is slightly more complicated. It should be an expression.
        path_parts = halves[0].Split(new Char[] { ';' });
      }
      else
      {
        // "{A;B}" becomes ["A","B"]. A non-empty string always splits into at least one part.
        path_parts = Lexically.Split(new Char[] { ';' });
      }

      if (path_parts == null) return;
      if (path_parts.Length == 0) return;

      m_path = new List<string>(path_parts.Length);
      m_path.AddRange(path_parts);
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets the original structure mask.
    /// </summary>
    public string Mask
    {
      get { return m_mask; }
    }
    /// <summary>
    /// Gets the item mask
    /// </summary>
    public string Item
    {
      // For a mask with no item part, m_item stays null, so every access parses again.
      get { if (m_item == null) ParseMask(); return m_item; }
    }
    /// <summary>
    /// Gets the path components mask
    /// </summary>
    public List<string> Path
    {
      get { if (m_path == null) ParseMask(); return m_path; }
    }

    public bool IsItem
    {
      get { if (m_item == null) return false; if (m_item.Length == 0) return false; return true; }
    }
    public bool IsPath
    {
      get { if (m_path == null) return false; if (m_path.Count == 0) return false; return true; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Perform regular expression analysis on the path and item expressions. Extract
    /// synthesized integer values
    /// </summary>
    /// <param name="evaluator">GH_ExpressionParser with the correct variables</param>
    /// <param name="path">Target for synthesized path</param>
    /// <param name="index">Target for synthesized item</param>
    /// <returns></returns>
    public bool EvaluatePath(GH_ExpressionParser evaluator, ref GH_Path path, ref int index)
    {
      try
      {
        // If parsing yields no path, m_path.Count throws below and the catch turns it into false.
        if (m_path == null) ParseMask();

        GH_Variant result;

        // Without an item part, index keeps whatever value the caller passed in.
        if (IsItem)
        {
          result = evaluator.Evaluate(m_item);
          if (result.Type == GH_VariantType.@null) return false;

          // Convert.ToInt32 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. Bools map to 1
          // or 0, strings must parse, and other types fail.
          if (result.Type == GH_VariantType.@int)
            index = result._Int;
          else if (result.Type == GH_VariantType.@double)
            index = System.Convert.ToInt32(result._Double);
          else if (result.Type == GH_VariantType.@bool)
          {
            if (result._Bool)
              index = 1;
            else
              index = 0;
          }
          else if (result.Type == GH_VariantType.@string)
          {
            if (!GH_Convert.ToInt32_Secondary(result._String, ref index)) return false;
          }
          else
            return false;
        }

        int[] path_struct = new int[m_path.Count];
        for (int i = 0; i <= m_path.Count - 1; i++)
        {
          result = evaluator.Evaluate(m_path[i]);
          if (result.Type == GH_VariantType.@null) return false;

          if (result.Type == GH_VariantType.@int)
            path_struct[i] = result._Int;
          else if (result.Type == GH_VariantType.@double)
            path_struct[i] = System.Convert.ToInt32(result._Double);
          else if (result.Type == GH_VariantType.@bool)
          {
            if (result._Bool)
              path_struct[i] = 1;
            else
              path_struct[i] = 0;
          }
          else if (result.Type == GH_VariantType.@string)
          {
            int converter = 0;
            if (!GH_Convert.ToInt32_Secondary(result._String, ref converter)) return false;
            path_struct[i] = converter;
          }
          else
            return false;
        }

        // Only assigned on success, so on failure path keeps the caller's value.
        path = new GH_Path(path_struct);
        return true;
      }
      catch (Exception)
      {
        // Any evaluator or parse exception becomes a false result.
        return false;
      }
    }

    /// <summary>
    /// Performs a lexical path replacement operation.
    /// </summary>
    public static void PerformLexicalReplace<T>(GH_Lexer source, GH_Lexer target, IGH_Structure structure_in, GH_Structure<T> structure_out) where T : IGH_Goo
    {
      //assertions
      if (source.Path == null || source.Path.Count == 0) return;
      if (target.Path == null || target.Path.Count == 0) return;
      
      // Most simple procedure.
      // Simple path, simple target that does not require consolidation and so do not require expression parsing.
      if (!source.IsItem && !target.IsItem)
      {
        // Branch mode: each whole branch is appended under its evaluated target path. Source
        // components act as variable names, so source "{A;B}" on path {2;5} binds A=2 and B=5.
        for (int loop_index = 0; loop_index <= structure_in.PathCount - 1; loop_index++)
        {
          GH_Path current_path = structure_in.Path(loop_index);
          
          //we can only operate on data trees if the child structures have matching lengths
          if (current_path.Length != source.Path.Count) continue;
          
          System.Collections.IList branch = structure_in.Branch(loop_index);

          //prepare parser
          GH_ExpressionParser parser = new GH_ExpressionParser();
          for (int comp = 0; comp <= current_path.Length - 1; comp++)
          {
            parser.AddVariable(source.m_path[comp], current_path[comp]);
          }
          parser.AddVariable("path_index", loop_index);
          parser.AddVariable("path_count", structure_in.PathCount);
          parser.AddVariable("item_count", branch.Count);

          GH_Path target_path = null;
          int target_index = 0;
          
          if (!target.EvaluatePath(parser, ref target_path, ref target_index)) continue;
          if (target_path == null || target_path.Length == 0) continue;
          
          // AppendRange adds to any branch already at target_path, so several sources can merge
          // into one.
          structure_out.AppendRange(ToListOfT<T>(branch), target_path);
          
        }

      }
      else //path has items.
      {
        // Item mode: entered when either mask has an item part, and maps each item separately.
        for (int loop_index = 0; loop_index <= structure_in.PathCount - 1; loop_index++)
        {
          // Create path and structure information

          GH_Path current_path = structure_in.Path(loop_index);
          
          //we can only operate on data trees if the child structures have matching lengths
          if (current_path.Length != source.Path.Count) continue;
          
          List<T> current_items = ToListOfT<T>(structure_in.Branch(loop_index));

          //prepare parser
          GH_ExpressionParser parser = new GH_ExpressionParser();
          for (int comp = 0; comp <= current_path.Length - 1; comp++)
          {
            parser.AddVariable(source.m_path[comp], current_path[comp]);
          }
          parser.AddVariable("path_index", loop_index);
          parser.AddVariable("path_count", structure_in.PathCount);
          parser.AddVariable("item_count", current_items.Count);

         
          // An empty branch still produces an empty target branch, evaluated with the source item
          // variable bound to 0.
          if (current_items.Count == 0)
          {
            // There are no items that need to be rerouted.
            // We will simply build an empty path at the location specified.

            // Attempt to evaluate target path
            GH_Path target_path = null;
            if (source.IsItem)
              parser.AddVariable(source.m_item, 0);
            int tmp_index = -1;
            if (!target.EvaluatePath(parser, ref target_path, ref tmp_index)) continue;
            if (target_path == null) continue;
            if (target_path.Length == 0) continue;

            // Create path in target
            structure_out.EnsurePath(target_path);

          }
          else
          {
            // Add items to the target.
            for (int item_index = 0; item_index <= current_items.Count - 1; item_index++)
            {
              if (source.IsItem)
                parser.AddVariable(source.m_item, item_index);

              // Attempt to evaluate target path and index
              GH_Path target_path = null;
              // Only read when the target has an item part. Otherwise it stays int.MaxValue and
              // the item is appended.
              int target_index = int.MaxValue;
              if (!target.EvaluatePath(parser, ref target_path, ref target_index)) continue;

              // Make sure outputs are valid
              if (target_path == null) continue;
              if (target_path.Length == 0) continue;
              // Negative indices are skipped, but indices past the end are left to Insert.
              if (target_index < 0) continue;

              if (target.IsItem)
                structure_out.Insert(current_items[item_index], target_path, target_index);
              else
                structure_out.Append(current_items[item_index], target_path);
            }
          }

        }
      }
    }

    /// <summary>
    /// Generic conversion method for a list.
    /// </summary>
    private static List<T> ToListOfT<T>(System.Collections.IList list) where T : IGH_Goo
    {
      // Always returns one entry per input element, with default(T) where conversion fails. This
      // keeps item indices aligned with the source branch.
      List<T> output = new List<T>();

      // Use convert if available
      if (list is IEnumerable<T>)
      {
        // A new list either way, so the caller never holds the input list itself.
        output.AddRange(list as IEnumerable<T>);
        return output;
      }

      // If not, loop over elements and attempt to convert each item individually
      foreach (Object element in list)
      {
        if (element == null)
        {
          output.Add(default(T));
          continue;
        }
        else if (element is T)
        {
          output.Add((T)element);
          continue;
        }

        T new_instance = default(T);

        // attempt to cast from doppelgänger
        if (element is IGH_Goo)
        {
          IGH_Goo current_goo = element as IGH_Goo;
          if (current_goo.CastTo<T>(out new_instance))
          {
            output.Add(new_instance);
            continue;
          }
        }

        //OK, we're getting desperate here.
        new_instance = (T)System.Activator.CreateInstance(typeof(T));
        
        if (new_instance.CastFrom(element))
        {
          output.Add(new_instance);
          continue;
        }

        // Out of options, return default object.
        output.Add(default(T));
      }

      return output;
    }
    #endregion
  }
}
