/*
 * Lets a persistent parameter carry a per-item expression over the variable x, which rewrites its
 * collected data before use. After data collection, each non-null item is converted to a variant,
 * evaluated and converted back, and failures are reported as runtime messages. The expression is
 * edited through a context-menu text box or the expression editor; each change first records a
 * GH_ExpressionUndoAction holding the previous text, then autosaves and expires the solution. It
 * is stored under one key, and two older keys are still read, with their nickname-based variable
 * renamed to x by ReplaceExpressionVariable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Grasshopper.Resources;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Undo record that holds one expression and swaps it with the parameter's current one. Because a
  /// swap undoes itself, redo is the same operation.
  /// </summary>
  public class GH_ExpressionUndoAction : GH_ObjectUndoAction
  {
    private string m_expression;

    public GH_ExpressionUndoAction(IGH_DocumentObject obj, string expression) : base(obj.InstanceGuid)
    {
      m_expression = expression;
    }

    public override bool ExpiresSolution
    {
      get { return true; }
    }

    protected override void Object_Undo(GH_Document doc, IGH_DocumentObject obj)
    {
      // Throws GH_UndoException when the target isn't an expression parameter.
      if (!(obj is IGH_ExpressionParameter)) throw new GH_UndoException("Object doesn't implement IGH_ExpressionParameter");
      var par = (IGH_ExpressionParameter)obj;

      var temp = par.Expression;
      par.Expression = m_expression;
      obj.ExpireSolution(false);
      // Keeping the replaced text means the next call restores it.
      m_expression = temp;
    }

    protected override void Object_Redo(GH_Document doc, IGH_DocumentObject obj)
    {
      Object_Undo(doc, obj);
    }
  }

  public abstract class GH_ExpressionParam<T> : GH_PersistentParam<T>, IGH_ExpressionParameter where T : class, IGH_Goo
  {
    protected string m_expression;

    protected GH_ExpressionParam(string name, string abbreviation,
            string description, string category, string subcategory)
      : base(new GH_InstanceDescription(name, abbreviation, description, category, subcategory))
    { }
    /// <summary>
    /// Converters between T and the parser's variant. A null from ConvertVar2T marks a result that
    /// can't become a T.
    /// </summary>
    protected abstract T ConvertVar2T(GH_Variant var);
    protected abstract GH_Variant ConvertT2Var(T t);
    protected override void OnVolatileDataCollected()
    {
      // With no expression set, the collected data is left untouched.
      if (!string.IsNullOrEmpty(m_expression))
      {
        var doc = OnPingDocument();
        if (doc == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Owner document could not be found");
          return;
        }

        try
        {
          // The stored text may be in display form with symbols such as ∑, so it is rewritten for
          // the parser, and its symbols are cached once for all items.
          var sScript = GH_ExpressionSyntaxWriter.RewriteForEvaluator(Expression);

          GH_ExpressionParser pScript = doc.CreateExpressionParser();
          pScript.CacheSymbols(sScript);

          foreach (var Entry in m_data.Branches)
          {
            for (var j = 0; j <= Entry.Count - 1; j++)
            {
              if (Entry[j] == null) continue;

              // Variables are cleared for each item so that only this item's value is bound to x.
              pScript.ClearVariables();
              pScript.AddVariableEx("x", ConvertT2Var(Entry[j]));
              GH_Variant result = pScript.Evaluate();

              var val = ConvertVar2T(result);
              if (val != null) Entry[j] = val;
              else
              {
                // A null conversion sets the item to null with a warning. Entry[j] is formatted
                // into the message before it is cleared, so the warning shows the original value.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Expression did not return a valid value for: {0}", Entry[j]));
                Entry[j] = null;
              }
            }
          }
        }
        catch (Exception ex)
        {
          // One exception ends the whole pass: items already evaluated keep their new values, and
          // the rest stay as collected.
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error: {0}", ex.Message));
        }
      }
    }
    public override void RemoveEffects()
    {
      base.RemoveEffects();
      m_expression = null;
    }
    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList val = base.StateTags;
        // Only a non-empty expression adds a state tag.
        if (m_expression != null && m_expression.Length > 0)
          val.Add(new GH_StateTag_Expression(m_expression));
        return val;
      }
    }


    public string Expression
    {
      get { return m_expression; }
      set { m_expression = value; }
    }
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);
      Menu_AppendExpression(menu);
    }
    protected void Menu_AppendExpression(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendSeparator(menu);

      var expression = m_expression;
      // A null expression shows as an empty text box.
      if (expression == null)
        expression = string.Empty;

      var item = Menu_AppendItem(menu, "Expression", null, Resources.Res_ContextMenu.Modifier_Expression_16x16);
      Menu_AppendItem(item.DropDown, "Expression Editor", Menu_ExpressionEditorClick, null, true, false);
      Menu_AppendTextItem(item.DropDown, expression, Menu_ExpressionItemKeyDown, null, true, 200, true);

      Menu_MoveItem(item, "Simplify", "Graft", "Flatten", "Reverse");
    }
    protected void Menu_ExpressionItemKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Enter:
          // The undo record is made before m_expression changes, so it holds the previous text.
          RecordUndoEvent("Expression", new GH_ExpressionUndoAction(this, Expression));
          e.Handled = true;
          var newExpression = sender.Text;
          if (newExpression.Length == 0) m_expression = null;
          else m_expression = newExpression;

          //Check the expression and see if we need to decorate it for the UI
          string decorated = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(m_expression);
          // For empty input, RewriteForGraphicInterface(null) returns an empty string equal to the
          // typed text, so m_expression stays null. Typing a<=b instead gives a≤b, which is
          // written back to both the box and the field.
          if (decorated != newExpression)
          {
            sender.Text = decorated;
            m_expression = decorated;
          }

          TriggerAutoSave();
          if (Kind == GH_ParamKind.output) ExpireOwner();
          ExpireSolution(true);
          break;
        case Keys.Escape:
          sender.CloseEntireMenuStructure();
          break;
      }
    }
    protected void Menu_ExpressionEditorClick(object sender, EventArgs e)
    {
      var form = new GH_ExpressionEditor();
      form.PreviewDelegate += ExpressionEditorPreviewButtonClicked;
      form.Expression = m_expression;
      // Preview value for x: the first item from the data if there is one, otherwise a fresh T
      // from InstantiateT.
      var test = ConvertT2Var(InstantiateT());

      var item = m_data.FirstItem(true);
      if (item != null)
        test = ConvertT2Var(item);

      form.Variables.Add("x", test);
      GH_EtoUtil.CenterFormOnCursor(form, true);

      if (form.ShowModal(Instances.DocumentEditor.ToEto()))
      {
        // Undo is recorded only on OK with changed text. The editor's text is stored as typed,
        // without the display rewrite that the menu box applies.
        if (Expression != form.txtExpression.Text)
        {
          //Only record an undo event IF something has changed.
          RecordUndoEvent("Expression", new GH_ExpressionUndoAction(this, Expression));

          m_expression = form.txtExpression.Text;
          if (m_expression.Length == 0)
            m_expression = null;
        }
      }
      // Autosave and expiry run whether or not the dialog was confirmed.
      TriggerAutoSave();
      if (Kind == GH_ParamKind.output) ExpireOwner();
      ExpireSolution(true);
    }
    protected void ExpressionEditorPreviewButtonClicked(string sExpression)
    {
      var temp = m_expression;  //Cache the main expression because we're going to override it.
      m_expression = sExpression;
      // An empty preview means no expression. Autosave and expiry then run with the preview text
      // in place, before the stored text is put back.
      if (m_expression.Length == 0) m_expression = null;
      TriggerAutoSave();
      if (Kind == GH_ParamKind.output) ExpireOwner();
      ExpireSolution(true);

      m_expression = temp;  //Restore the main expression to original.
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // An empty expression writes no key, and Read then restores it as null.
      if (!(string.IsNullOrEmpty(m_expression)))
      {
        writer.SetString("InternalExpression", m_expression);
      }

      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      var result = base.Read(reader);
      // Reset first, so an expression held before the read never survives reading a file that has
      // none.
      m_expression = null;

      if (reader.ItemExists("InternalExpression"))
      {
        m_expression = reader.GetString("InternalExpression");
      }
      else
      {
        // Legacy keys referred to the input by the parameter's NickName, and that name is
        // rewritten to x. When both legacy keys exist, ParamExpression wins because it is read
        // last.
        if (reader.ItemExists("ParameterExpression"))
        {
          m_expression = reader.GetString("ParameterExpression");
          m_expression = ReplaceExpressionVariable(m_expression, NickName, "x");
        }

        if (reader.ItemExists("ParamExpression"))
        {
          m_expression = reader.GetString("ParamExpression");
          m_expression = ReplaceExpressionVariable(m_expression, NickName, "x");
        }
      }

      if (string.IsNullOrEmpty(m_expression))
        m_expression = null;

      return result;
    }

    /// <summary>
    /// Replaces whole-token occurrences of oldName with newName outside double quotes, ignoring case.
    /// Null or empty input, an empty name, identical names, or an oldName with spaces returns the
    /// expression unchanged; spaces are stripped from newName.
    /// </summary>
    public static string ReplaceExpressionVariable(string expression, string oldName, string newName)
    {
      if (expression == null) return null;
      if (expression.Length == 0) return string.Empty;
      if (string.IsNullOrEmpty(oldName)) return expression;
      if (string.IsNullOrEmpty(newName)) return expression;
      // Ordinal comparison, so an oldName of A and a newName of a still run the replacement.
      if (oldName.Equals(newName, StringComparison.Ordinal)) return expression;
      if (oldName.Contains(" ")) return expression;

      newName = newName.Replace(" ", string.Empty);

      //Find all single-length variables in the expression.
      expression = " " + expression + " ";
      // The one-space padding gives every match a neighbour on each side, so SmartReplace can read
      // mask[idx-1] and mask[idx+oldName.Length] at the text's ends. Since oldName has no spaces,
      // a match can't start on the first pad or run into the last. For example, a+b with a and x
      // is padded to " a+b ", masked F,T,F,T,F, and ends as x+b.
      List<bool> mask = SmartReplaceMask(expression);
      SmartReplace(ref expression, mask, oldName, newName);
      expression = expression.Substring(1, expression.Length - 2);  //Remove padding
      return expression;
    }
    /// <summary>
    /// Marks each character that can belong to a variable name: letters, plus digits or underscores
    /// that follow a marked character. Text inside double quotes, a letter directly after a dot,
    /// and a name directly followed by '(' stay unmarked.
    /// </summary>
    private static List<bool> SmartReplaceMask(string expression)
    {
      const bool expects_token = true;
      bool? prev_good = null;

      var results = new List<bool>(expression.Length);
      for (int i = 0; i <= expression.Length - 1; i++)
        results.Add(false);

      var doubleQuotes = false;
      for (int i = 0; i <= expression.Length - 1; i++)
      {
        char c = expression[i];
        // The opening quote turns the flag on and is unmarked here. The closing quote turns it off
        // and is unmarked by the default case below.
        if (c == '\"') doubleQuotes = !doubleQuotes;
        if (doubleQuotes)
        {
          results[i] = false;
          prev_good = false;
          continue;
        }

        if (char.IsLetter(c))
        {
          char ch_prev = '\0';
          if (i > 0) ch_prev = expression[i - 1];

          // A letter right after a dot is an accessor such as .x, not a variable.
          if (ch_prev == '.')
          {
            results[i] = false;
            prev_good = false;
            continue;
          }

          char ch_next = '\0';
          if (i < expression.Length - 1) ch_next = expression[i + 1];

          if (ch_next == '(')
          {
            //Upcoming function name.  Not ok.
            results[i] = false;
            prev_good = false;

            //Clear the rest of the function name.
            for (int j = i - 1; j >= 0; j += -1)
            {
              if (!results[j]) break;
              results[j] = false;
            }
          }
          else
          {
            results[i] = true;
            prev_good = true;
          }

          continue;
        }

        if (c == '_')
        {
          // Equivalent to prev_good == true: a digit or underscore continues a name but can't
          // start one, so in x1 both characters are marked and in 1x only the x is.
          if (prev_good.GetValueOrDefault() == expects_token && prev_good.HasValue)
          {
            results[i] = true;
            prev_good = true;
          }
          else
          {
            results[i] = false;
            prev_good = false;
          }

          continue;
        }

        if (char.IsDigit(c))
        {
          if (prev_good.GetValueOrDefault() == expects_token && prev_good.HasValue)
          {
            results[i] = true;
            prev_good = true;
          }
          else
          {
            results[i] = false;
            prev_good = false;
          }

          continue;
        }

        //Default, non-acceptable character.  Move along.
        results[i] = false;
        prev_good = false;
      }
      return results;
    }
    /// <summary>
    /// Replaces the first occurrence of oldName that is fully masked and has unmasked neighbours, then
    /// recurses on the edited string. The mask entries for newName are set to false so the replacement
    /// is never matched again. For example, "a+ab" with oldName "a" and newName "x" becomes "x+ab".
    /// </summary>
    private static bool SmartReplace(ref string expression, List<bool> mask, string oldName, string newName)
    {
      int idx = -1;
      while (true)
      {
        // The case-insensitive search resumes one past the last rejected match.
        idx = expression.IndexOf(oldName, idx + 1, StringComparison.OrdinalIgnoreCase);
        if (idx < 0) return false;  //Nothing found, bail.
        var isToken = true;
        for (int i = idx; i <= idx + (oldName.Length - 1); i++)
        {
          if (!mask[i])
          {
            isToken = false;
            break;
          }
        }
        if (!isToken)
          continue; //Move on to next match.

        // Unmarked characters on both sides mean the match is a whole name, so an a inside ab or
        // ba is skipped.
        if (!mask[idx - 1])
        {
          //Previous character may NOT be a math symbol...
          if (!mask[idx + oldName.Length])
          {
            // Found a match
            break;
          }
        }
      }

      //We found a match!  WOOHOO!  Let's clean up the string.
      var prev = expression.Substring(0, idx);
      var next = expression.Substring(idx + oldName.Length);
      expression = prev + newName + next;

      // Keeps the mask aligned with the edited string by swapping oldName's entries for
      // newName.Length unmarked ones.
      mask.RemoveRange(idx, oldName.Length);
      for (int k = 1; k <= newName.Length; k++)
        mask.Insert(idx, false); //Fill empty spaces with false.

      // Each call restarts the search from the beginning, so the recursion depth equals the number
      // of replacements.
      SmartReplace(ref expression, mask, oldName, newName);  //Remove more matches, recursively.
      return true; //Done.
    }
  }
}
