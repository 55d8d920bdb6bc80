/*
 * Evaluates a user-typed expression against a fixed set of named variables supplied by subclasses.
 * RegisterInputParams builds a Function input at index 0, followed by one optional variant input
 * per name from InputVariableNames. SolveInstance reads the expression, pairs each variant input's
 * nickname with its value, and evaluates. The expression is parsed only when its text differs from
 * the previous solve; the resulting symbol queue is kept in fields and reused. Evaluation problems
 * become warnings or errors on the component instead of output.
 */
using Grasshopper.Kernel.Expressions;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using MathComponents.ExpressionComponents;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.ExpressionComponentsObsolete
{
  public abstract class Component_AbstractFunction_OBSOLETE : GH_Component
  {

    protected Component_AbstractFunction_OBSOLETE(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, "Maths", "Script") { }
    /// <summary>
    /// Raw text of the last parsed expression, stored before rewriting, so the comparison in
    /// SolveInstance is against what the user typed.
    /// </summary>
    protected string m_CachedExpression;
    /// <summary>
    /// Symbols parsed from the rewritten form of m_CachedExpression; every later solve reuses them
    /// until the text changes.
    /// </summary>
    protected Queue<GH_ParserSymbol> m_CachedQueue;
    /// <summary>
    /// The order of the names sets the order of the inputs after Function; null yields only the
    /// Function input.
    /// </summary>
    protected abstract string[] InputVariableNames { get; }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      ExpressionParameter expressionParameter = new ExpressionParameter();
      pManager.AddParameter(expressionParameter, "Function", "F", "Expression to solve", GH_ParamAccess.item);
      string[] inputVariableNames = this.InputVariableNames;
      if (inputVariableNames != null)
      {
        // Counted from 1 and used only in descriptions, so the second name gets "Variable #2".
        int variableNumber = 0;
        foreach (string variableName in inputVariableNames)
        {
          ++variableNumber;
          VariantParameter variantParameter = new VariantParameter();
          variantParameter.Optional = true;
          pManager.AddParameter(variantParameter, variableName, variableName, "Variable #" + variableNumber, GH_ParamAccess.item);
        }
      }
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Result", "r", "Expression result", GH_ParamAccess.item);
    }
    public override void CreateAttributes()
    {
      this.m_attributes = new AbstractFunctionComponentAttributes(this);
    }
    protected abstract override Bitmap Icon { get; }

    public abstract override Guid ComponentGuid { get; }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_String goo = null;
      // No data, null or empty text ends the solve with no output and no message.
      if (!DA.GetData<GH_String>(0, ref goo) || goo == null || !(goo.Value.Length > 0))
        return;
      foreach (IGH_Param param in this.Params.Input)
      {
        VariantParameter variantParameter = param as VariantParameter;
        // This only reports, and the solve goes on; the nickname, not the registered name, is what
        // gets bound as the variable below.
        if (variantParameter != null && !GH_ExpressionParser.IsValidVariableName(variantParameter.NickName))
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Parameter name {0} is not a valid expression syntax variable name", variantParameter.NickName));
      }
      List<string> variableNames = new List<string>();
      List<GH_Variant> variableValues = new List<GH_Variant>();
      // Loops by input index so GetData reads the matching position; the Function input fails the
      // type test, which keeps names and values paired index for index.
      for (int index = 0; index <= this.Params.Input.Count - 1; ++index)
      {
        if (this.Params.Input[index] is VariantParameter)
        {
          GH_Variant ghVariant = null;
          variableNames.Add(this.Params.Input[index].NickName);
          DA.GetData(index, ref ghVariant);
          // An input with no data still gets its name bound, holding an empty variant.
          if (ghVariant == null)
            ghVariant = new GH_Variant();
          variableValues.Add(ghVariant);
        }
      }
      GH_ExpressionParser ghExpressionParser = new GH_ExpressionParser();
      if (!goo.Value.Equals(this.m_CachedExpression))
      {
        this.m_CachedExpression = goo.Value;
        goo = new GH_String(GH_ExpressionSyntaxWriter.RewriteAll(goo.Value));
        ghExpressionParser.CacheSymbols(goo.Value);
        this.m_CachedQueue = ghExpressionParser.CachedSymbols();
      }
      try
      {
        for (int index = 0; index <= variableNames.Count - 1; ++index)
        {
          ghExpressionParser.AddVariableEx(variableNames[index], variableValues[index]);
        }
        // Uses the queue even when this solve did not parse, since an unchanged text means the
        // queue from an earlier solve still applies.
        GH_Variant ghVariant = ghExpressionParser.Evaluate(this.m_CachedQueue);
        // Lists the values with a leading space and no trailing comma, e.g. values 1 and 2 give "
        // 1, 2".
        if (ghVariant.Type == GH_VariantType.@null)
        {
          string text = string.Empty;
          foreach (GH_Variant variableValue in variableValues)
            text = text + string.Format(" {0},", variableValue.ToString());
          text = text.TrimEnd(",".ToCharArray());
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Equation failed to return a value for: {0}", text));
        }
        else
          DA.SetData(0, ghVariant.ToGoo());
      }
      catch (Exception ex)
      {
        string text = string.Empty;
        foreach (GH_Variant variableValue in variableValues)
          text = text + string.Format(" {0},", variableValue.ToString());
        text = text.TrimEnd(",".ToCharArray());
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error for ({0}): {1}", text, ex.Message));
      }
    }
  }
}
