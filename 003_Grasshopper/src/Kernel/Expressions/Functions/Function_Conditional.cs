/*
 * Implements the If function, which uses the base-class test helpers to require three arguments
 * with a boolean first one, then returns the second or third argument itself.
 */
using System.Collections.Generic;

namespace Grasshopper.Kernel.Expressions.Functions
{
  class Function_Conditional : GH_ParserFunction
  {
    public Function_Conditional() : base("If", "If(test, A, B)", "Returns A if test is True, B if test is false")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 3);
      Test_ParamType(args[0], GH_VariantType.@bool);

      if (args[0]._Bool)
        return args[1];
      else
        return args[2];
    }
  } 
}
