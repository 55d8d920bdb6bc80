/*
 * Supplies the string expression functions for case conversion, substrings, replacement and
 * searching. Each Run validates the argument count and types through the GH_ParserFunction
 * helpers. It then checks or clamps the index and length values against the string before calling
 * the matching .NET string method.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Expressions.Functions
{
  class Function_StringLowerCase : GH_ParserFunction
  {
    public Function_StringLowerCase() : base("LCase", "LCase(s)", "Converts all characters in a string to their lower case equivalent")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_ParamType(args[0], GH_VariantType.@string);

      // The invariant culture makes the result independent of the machine's regional settings.
      return new GH_Variant(args[0]._String.ToLowerInvariant());
    }
  }
  class Function_StringUpperCase : GH_ParserFunction
  {
    public Function_StringUpperCase() : base("UCase", "UCase(s)", "Converts all characters in a string to their upper case equivalent")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_ParamType(args[0], GH_VariantType.@string);

      return new GH_Variant(args[0]._String.ToUpperInvariant());
    }
  }

  class Function_StringSubString : GH_ParserFunction
  {
    public Function_StringSubString() : base("SubString", "SubString(s, i[, l])", "Returns a substring based on start char index and length")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2, 3);
      Test_NumericParam(args[1]);

      if (args.Count == 3)
        Test_NumericParam(args[2]);

      string _str = args[0]._String;
      int _idx = args[1]._Int;
      // A length of -1 means read to the end of the string when no third argument is given.
      int _len = -1;

      if (args.Count == 3) _len = args[2]._Int;

      // The start index must point at an existing character, so any call on an empty string
      // throws.
      if (_idx < 0 || _idx >= _str.Length)
        throw new GH_SolverException(string.Format("Function {0} has invalid parameter values", this.FriendlyName));

      if (_len == 0)
        return new GH_Variant(string.Empty);

      // Any negative length, given or defaulted, takes the rest of the string. A positive one is
      // clamped to what remains, so SubString("hello", 1, 10) gives "ello".
      if (_len < 0)
        return new GH_Variant(_str.Substring(_idx));
      else
        return new GH_Variant(_str.Substring(_idx, Math.Min(_len, _str.Length - _idx)));
    }
  }
  class Function_StringLeft : GH_ParserFunction
  {
    public Function_StringLeft() : base("Left", "Left(s, i)", "Returns the [i] characters on the left hand side of the string")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2);
      Test_ParamType(args[0], GH_VariantType.@string);
      Test_NumericParam(args[1]);

      string _str = args[0]._String;
      int _len = args[1]._Int;

      // The empty-string check runs first, so even Left("", 0) throws.
      if (_str.Length == 0)
        throw new GH_SolverException(string.Format("Function {0} not defined for zero-length strings", this.FriendlyName));

      if (_len < 0)
        throw new GH_SolverException(string.Format("Function {0} not defined for smaller than zero parameters", this.FriendlyName));

      if (_len == 0)
        return new GH_Variant(string.Empty);

      // Counts past the end are clamped: Left("abc", 5) returns "abc".
      _len = Math.Min(_len, _str.Length);
      return new GH_Variant(_str.Substring(0, _len));
    }
  }
  class Function_StringRight : GH_ParserFunction
  {
    public Function_StringRight() : base("Right", "Right(s, i)", "Returns the [i] characters on the right hand side of the string")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2);
      Test_ParamType(args[0], GH_VariantType.@string);
      Test_NumericParam(args[1]);

      string _str = args[0]._String;
      int _len = args[1]._Int;

      if (_str.Length == 0)
        throw new GH_SolverException(string.Format("Function {0} not defined for zero-length strings", this.FriendlyName));

      if (_len < 0)
        throw new GH_SolverException(string.Format("Function {0} not defined for smaller than zero parameters", this.FriendlyName));

      if (_len == 0)
        return new GH_Variant(string.Empty);

      // A count at or above the string length returns the whole string unchanged.
      if (_len >= _str.Length)
        return new GH_Variant(_str);

      // The start is counted back from the end, so Right("hello", 2) starts at index 3 and gives
      // "lo".
      return new GH_Variant(_str.Substring(_str.Length - _len));
    }
  }

  class Function_StringReplace : GH_ParserFunction
  {
    public Function_StringReplace() : base("Replace", "Replace(s, a, b)", "Replaces all occurrences of [a] in [s], with [b]")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 3);
      Test_ParamType(args[0], GH_VariantType.@string);
      Test_ParamType(args[1], GH_VariantType.@string);
      Test_ParamType(args[2], GH_VariantType.@string);

      string _str = args[0]._String;
      // String.Replace swaps every occurrence using ordinal comparison, and throws
      // ArgumentException when the search string is empty.
      _str = _str.Replace(args[1]._String, args[2]._String);

      return new GH_Variant(_str);
    }
  }

  class Function_StringIndexOf : GH_ParserFunction
  {
    public Function_StringIndexOf() : base("IndexOf", "IndexOf(s, a[, i])", "Find the first character position of [a] within [s], starting the search at index [i]")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2, 3);
      Test_ParamType(args[0], GH_VariantType.@string);
      Test_ParamType(args[1], GH_VariantType.@string);

      int idx = 0;
      if (args.Count == 3)
      {
        if (!args[2].IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} cannot be called with a non-numeric index indicator", this.FriendlyName));

        idx = args[2]._Int;
        if (idx < 0)
          throw new GH_SolverException(string.Format("Function {0} has an invalid index parameter", this.FriendlyName));

        // A start index past the end is pulled back to the last character rather than rejected.
        idx = Math.Min(idx, args[0]._String.Length-1);
      }

      // Gives the zero-based position of the first match at or after the start index, or -1 if
      // there is none: IndexOf("banana", "an", 2) gives 3.
      return new GH_Variant(args[0]._String.IndexOf(args[1]._String, idx));
    }
  }
}
