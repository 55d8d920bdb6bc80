/*
 * Base for expression-parser functions: it holds the name, signature, description and display
 * name, and leaves the computation to Run in subclasses. Callers go through TryRun, which turns a
 * null result or any exception into an empty GH_Variant and records exception messages instead of
 * letting them escape. The protected Test helpers let Run reject wrong argument counts or types by
 * throwing GH_SyntaxException, which TryRun then reports like any other exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;
using Grasshopper;

namespace Grasshopper.Kernel.Expressions
{
  abstract class GH_ParserFunction : IGH_ParserFunction
  {
    protected string m_name;
    protected string m_signature;
    protected string m_description;
    protected string m_friendlyName;

    protected GH_ParserFunction(string name, string signature, string description, string friendlyName = null)
    {
      m_name = name;
      m_signature = signature;
      m_description = description;
      // A null or empty display name falls back to the internal name.
      if (string.IsNullOrEmpty(friendlyName))
        m_friendlyName = name;
      else
        m_friendlyName = friendlyName;
    }

    public virtual string Name
    {
      get { return m_name; }
    }

    public virtual string Signature
    {
      get { return m_signature; }
    }

    public virtual string FriendlyName
    {
      get { return m_friendlyName; }
    }

    public virtual string Description
    {
      get { return m_description; }
    }

    public GH_Variant TryRun(List<GH_Variant> args, List<string> messages)
    {
      // Choke on exceptions since this is user land;
      try
      {
        GH_Variant res = Run(args);
        if (res == null)
          res = new GH_Variant();
        return res;
      }
      catch (Exception e)
      {
        // Walks the inner-exception chain from outermost to innermost, adding one message per
        // level; messages must not be null when an exception occurs.
        for (var exc = e; exc != null; exc = exc.InnerException)
          messages.Add(exc.Message);
        return new GH_Variant();
      }
    }

    public abstract GH_Variant Run(List<GH_Variant> args);

    protected void Test_ParamCount(IList args, int arg_count)
    {
      if (args.Count == arg_count) return;
      throw new GH_SyntaxException(string.Format("Wrong number of arguments for Function {0}", FriendlyName));
    }

    /// <summary>
    /// Passes if the count equals any listed value; with no values listed it always throws.
    /// </summary>
    protected void Test_ParamCount(IList args, params int[] arg_count)
    {
      for (int i = 0; i < arg_count.Length; i++)
        if (args.Count == arg_count[i])
          return;
      throw new GH_SyntaxException(string.Format("Wrong number of arguments for Function {0}", FriendlyName));
    }

    protected void Test_ParamType(GH_Variant param, GH_VariantType param_type)
    {
      if (param.Type != param_type)
        throw new GH_SyntaxException(string.Format("Wrong type of arguments for Function {0}", FriendlyName));
    }

    protected void Test_ParamType(GH_Variant param, params GH_VariantType[] param_type)
    {
      for (int i = 0; i < param_type.Length; i++)
        if (param.Type == param_type[i])
          return;
      throw new GH_SyntaxException(string.Format("Wrong type of arguments for Function {0}", FriendlyName));
    }

    protected void Test_NumericParam(GH_Variant param)
    {
      Test_NumericParam(param, false);
    }

    /// <summary>
    /// Coerces the variant in place rather than only checking it. True becomes int 1 and false int
    /// 0, and a complex value becomes its real part as a double unless complex is allowed. A string
    /// is evaluated and then checked again, and any other non-numeric type throws.
    /// </summary>
    protected void Test_NumericParam(GH_Variant param, bool allowComplex)
    {
      if (param.IsNumeric)
        return;

      switch (param.Type)
      {
        case GH_VariantType.@bool:
          param._data = Grasshopper.Utility.TernaryIf(param._Bool, 1, 0);
          param._type = GH_VariantType.@int;
          break;

        case GH_VariantType.complex:
          if (allowComplex)
            break;
          param._data = param._Complex.Real;
          param._type = GH_VariantType.@double;
          break;

        case GH_VariantType.@string:
          param.Evaluate();
          if (param.Type == GH_VariantType.@string)
            throw new GH_SyntaxException(string.Format("Function {0} can only be called with a numeric parameter", FriendlyName));
          // The recursive call returns at once for a numeric result, or applies the bool or
          // complex rule to whatever the string evaluated to.
          Test_NumericParam(param, allowComplex);
          break;

        default:
          throw new GH_SyntaxException(string.Format("Function {0} can only be called with a numeric parameter", FriendlyName));
      }
    }
  }
}
