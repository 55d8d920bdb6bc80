/*
 * Internal kinds of index rule, from a single digit to repeating patterns and wildcards.
 */
using System;

namespace Grasshopper.Kernel.Data
{
    internal enum GH_IndexRuleType
    {
        None = 0,
        Digit = 1,
        Range = 2,
        RepeatingDigitPattern = 3,
        RepeatingRangePattern = 4,
        AnyDigit = 5,
        AnyDigits = 6
    }
}
