/*
 * Expression-parser functions for string tests and formatting. Each class passes its name, usage
 * and description to the base constructor. Its Run checks the arguments before it builds a
 * GH_Variant result: three of the functions return booleans and Format returns text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Expressions.Functions
{
	class Function_StringStartsWith : GH_ParserFunction
	{
		public Function_StringStartsWith() : base("StartsWith", "StartsWith(s, a)", "Test whether [s] starts with [a]", null) { }
		public override GH_Variant Run(List<GH_Variant> args)
		{
			Test_ParamCount(args, 2);
			Test_ParamType(args[0], GH_VariantType.@string);
			Test_ParamType(args[1], GH_VariantType.@string);

			return new GH_Variant(args[0]._String.StartsWith(args[1]._String));
		}
	}

	class Function_StringEndsWith : GH_ParserFunction
	{
		public Function_StringEndsWith() : base("EndsWith", "EndsWith(s, a)", "Test whether [s] ends with [a]", null) { }
		public override GH_Variant Run(List<GH_Variant> args)
		{
			Test_ParamCount(args, 2);
			Test_ParamType(args[0], GH_VariantType.@string);
			Test_ParamType(args[1], GH_VariantType.@string);

			return new GH_Variant(args[0]._String.EndsWith(args[1]._String));
		}
	}

	class Function_StringConstains : GH_ParserFunction
	{
		public Function_StringConstains() : base("Contains", "Contains(s, p)", "Tests whether [p] occurs within [s]", null) { }
		public override GH_Variant Run(List<GH_Variant> args)
		{
			Test_ParamCount(args, 2);
			Test_ParamType(args[0], GH_VariantType.@string);
			Test_ParamType(args[1], GH_VariantType.@string);

			return new GH_Variant(args[0]._String.Contains(args[1]._String));
		}
	}

	class Function_StringFormat : GH_ParserFunction
	{
		public Function_StringFormat() : base("Format", "Format(s[, a, b, …])", "Replaces each format item in a specified String with the text equivalent of a corresponding value", null) { }

		public override GH_Variant Run(List<GH_Variant> args)
		{
			// Format takes a variable number of arguments, so only an empty list is rejected here,
			// and the first argument must be the format string.
			if (args.Count == 0) { throw new GH_SolverException(string.Format("Function {0} has insufficient parameters", FriendlyName)); }
			Test_ParamType(args[0], GH_VariantType.@string);

			//Special case, s only, no variables
			if (args.Count == 1) { return new GH_Variant(args[0]._String); }

			List<object> parameters = new List<object>();
			// Arguments after the first become the format values, so args[1] fills {0}; for
			// example, Format("{0}-{1}", 3, "a") gives "3-a".
			for (int i = 1; i <= args.Count - 1; i++)
			{
				switch (args[i].Type)
				{
					// A null argument becomes empty text, so its placeholder renders blank.
					case GH_VariantType.@null:
						parameters.Add(string.Empty);
						break;
					case GH_VariantType.@bool:
					case GH_VariantType.@int:
					case GH_VariantType.@double:
					case GH_VariantType.@string:
						// The raw data is passed so specifiers such as {0:F2} apply to numbers.
						parameters.Add(args[i]._data);
						break;
					case GH_VariantType.point:
					case GH_VariantType.plane:
						// Points and planes contribute their text form.
						parameters.Add(args[i]._String);
						break;
				}
			}

			// string.Format throws FormatException when a placeholder index exceeds the number of
			// values supplied.
			return new GH_Variant(string.Format(args[0]._String, parameters.ToArray()));
		}
	}
}
