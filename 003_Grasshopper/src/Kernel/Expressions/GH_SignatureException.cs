/*
 * Builds an exception whose message names a function and the argument types it was called with.
 * The wording depends on the argument count: none (or a null list), one, or several.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Expressions
{
  public class GH_SignatureException : Exception
  {
    readonly string m_message;

    public GH_SignatureException(List<GH_Variant> args, string name)
    {
      if (args == null || args.Count == 0)
      {
        m_message = string.Format("Function {0} cannot be called without parameters.", name);
        return;
      }
      if (args.Count == 1)
      {
        m_message = string.Format("Function {0} is undefined for a parameter of type: {1}", name, args[0].Type);
        return;
      }

      var conc = string.Empty;
      for (var iter = 0; iter <= args.Count - 1; iter++)
      {
        // The first type starts the list, the last is joined with " & ", and the others with ", ".
        // For example, three arguments of types A, B and C give "A, B & C".
        if (iter == 0)
          conc += args[iter].Type.ToString();
        else if (iter == args.Count - 1)
          conc = conc + " & " + args[iter].Type;
        else
          conc = conc + ", " + args[iter].Type;
      }

      m_message = string.Format("Function {0} is undefined for parameters: {1}", name, conc);
    }

    /// <summary>
    /// The message comes from the stored field, because the base constructor is never given one.
    /// </summary>
    public override string Message
    {
      get { return m_message; }
    }
  }
}
