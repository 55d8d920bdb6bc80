/*
 * Obsolete alias for GH_StringPattern. Each constructor maps to the matching base constructor and
 * adds no behaviour of its own.
 */
using System;

namespace Grasshopper.Kernel
{
  [Obsolete("This class is obsolete, please use GH_StringPattern")]
  public class GH_CharPatternParamNameConstructor : GH_StringPattern
  {
    public GH_CharPatternParamNameConstructor() { }

    public GH_CharPatternParamNameConstructor(string char_pool) : base(char_pool)
    {
    }

    public GH_CharPatternParamNameConstructor(string char_pool, int depth) : base(char_pool, depth)
    {
    }
  }
}
