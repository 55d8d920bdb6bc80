/*
 * Names all sixteen four-bit values, 0 through 15; each member's name spells its value in binary,
 * so _0101 is 5.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;


namespace GH_Util.MetaBall
{
  public enum GH_Mask 
    : int
  {
    _0000 = 0,
    _0001 = 1, 
    _0010 = 2, 
    _0011 = 3, 
    _0100 = 4, 
    _0101 = 5, 
    _0110 = 6, 
    _0111 = 7, 
    _1000 = 8,
    _1001 = 9,
    _1010 = 10,
    _1011 = 11,
    _1100 = 12,
    _1101 = 13,
    _1110 = 14,
    _1111 = 15
  }
}
