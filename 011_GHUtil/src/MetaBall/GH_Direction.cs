/*
 * Names four directions as Int32 values, with invalid as the zero default.
 */
using System;

namespace GH_Util.MetaBall
{
  public enum GH_Direction
    : Int32
  {
    invalid = 0, 
    left = 1,
    right = 2,
    down = 3,
    up = 4,
  };
}
