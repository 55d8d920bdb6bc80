/*
 * Holds a fixed-length decimal number as a list of digits plus an optional radix position, for a
 * scroller that changes one digit place at a time. Value converts between the digit lists and a
 * decimal by formatting and parsing invariant-culture text. AssignOffset moves the number by a
 * possibly fractional count of steps at one digit place. Whole steps land in the primary digits,
 * the secondary digits hold the value one step further, and Offset keeps the fraction between
 * them. Round then commits one of the two and clamps to the range the digit count and
 * Minimum/Maximum allow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Base
{
  /// <summary>
  /// Provides data for events concerning a single <see cref="Grasshopper.GUI.Base.GH_DigitScrollerBase"/>.
  /// </summary>
  public class GH_DigitScrollerEventArgs : EventArgs
  {
    private GH_DigitScrollerBase m_scroller;
    private decimal m_value;
    private bool m_intermediate;
    internal GH_DigitScrollerEventArgs(GH_DigitScrollerBase scroller, decimal value, bool intermediate)
    {
      m_scroller = scroller;
      m_value = value;
      m_intermediate = intermediate;
    }
    /// <summary>
    /// Gets a reference to the <see cref="Grasshopper.GUI.Base.GH_DigitScrollerBase"/> that raised the event.
    /// </summary>
    public GH_DigitScrollerBase Scroller
    {
      get { return m_scroller; }
    }
    /// <summary>
    /// Gets the current value of the <see cref="Grasshopper.GUI.Base.GH_DigitScrollerBase"/>.
    /// </summary>
    public decimal Value
    {
      get { return m_value; }
    }
    /// <summary>
    /// If <see langword="true"/>, the <see cref="Grasshopper.GUI.Base.GH_DigitScrollerBase"/> is in an intermediate phase.
    /// </summary>
    public bool Intermediate
    {
      get { return m_intermediate; }
    }
  }

  /// <summary>
  /// Class representing a number.
  /// This number can have a number of significant digits, and a single radix position.
  /// </summary>
  public class GH_DigitNumber
  {

    /// <summary>
    /// Primary digits, most significant first. The secondary list m_digit1 always has the same
    /// length, since every constructor builds both together and no member adds or removes entries.
    /// </summary>
    List<int> m_digit0;
    List<int> m_digit1;
    bool m_pos0 = true;
    bool m_pos1 = true;
    /// <summary>
    /// -1 means there is no radix point and every digit is an integer place; otherwise it is the
    /// index of the first fractional digit.
    /// </summary>
    int m_radix = -1;
    /// <summary>
    /// Fraction of a step left over from AssignOffset: in [0, 1) after an upward offset and in (-1,
    /// 0] after a downward one.
    /// </summary>
    decimal m_offset = 0;
    /// <summary>
    /// User limits; the effective range also stops at what the digits can show, see LogicalMinimum
    /// and LogicalMaximum.
    /// </summary>
    decimal m_min = decimal.MinValue;
    decimal m_max = decimal.MaxValue;

    /// <summary>
    /// Sixteen integer and sixteen fractional places, so for magnitudes below 10^16 the '.' always
    /// sits at text index 16.
    /// </summary>
    private string static_Value_format = "0000000000000000.0000000000000000";

    public GH_DigitNumber(int decimalPlaces) : this(decimalPlaces, -1)
    {
    }
    public GH_DigitNumber(int decimalPlaces, int radixPosition)
    {
      if (decimalPlaces <= 0)
        throw new InvalidOperationException("decimalPlaces must be at least one");

      m_digit0 = new List<int>(decimalPlaces);
      m_digit1 = new List<int>(decimalPlaces);
      m_offset = 0;
      for (int i = 0; i <= decimalPlaces - 1; i++)
      {
        m_digit0.Add(0);
        m_digit1.Add(0);
      }

      // Set after the digit lists are filled, because the Radix setter clamps against DigitCount.
      Radix = radixPosition;
    }

    /// <summary>
    /// Copies the digits into new lists, so changing the copy leaves this instance untouched;
    /// AssignOffset relies on this for its scratch copy.
    /// </summary>
    public GH_DigitNumber(GH_DigitNumber other)
    {
      m_digit0 = new List<int>(other.m_digit0);
      m_digit1 = new List<int>(other.m_digit1);
      m_offset = other.m_offset;
      m_radix = other.m_radix;
      m_pos0 = other.m_pos0;
      m_pos1 = other.m_pos1;
      m_min = other.m_min;
      m_max = other.m_max;
    }

    public decimal Value
    {
      get
      {
        // Reads back through the text form: with radix 3 the digits 0,1,2,3,4 read as 012.34 =
        // 12.34, and with no radix 0,0,0,4,2 read as 42.
        return decimal.Parse(ToString(), System.Globalization.CultureInfo.InvariantCulture);
      }
      set
      {
        if (value == Value)
          return;

        m_pos0 = (value >= 0);
        m_pos1 = m_pos0;
        value = Math.Abs(value);

        // Only the magnitude is written out; for example 12.345 becomes
        // 0000000000000012.3450000000000000.
        string text = value.ToString(static_Value_format, System.Globalization.CultureInfo.InvariantCulture);

        int index = text.IndexOf(".");
        if (index < 0)
        {
          Tracing.Assert(new System.Guid("{76EC1DC3-F101-4a7b-AB76-91322262E45B}"), "Invalid parsing operation in GH_DigitNumber.Value");
          return;
        }

        int radixIndex = RadixIndex;
        try
        {
          // Walks left from the '.': place RadixIndex-1 takes the character just before it, and so
          // on until either side runs out. With five digits and radix 3, 12.345 fills places 0..2
          // with 0, 1, 2.
          for (int i = 0; i <= 100; i++)
          {
            int k = radixIndex - (i + 1);
            if (k < 0)
              break;
            if (index - (i + 1) < 0)
              break;

            m_digit0[k] = int.Parse(text[index - (i + 1)].ToString());
            m_digit1[k] = m_digit0[k];
          }
        }
        catch (Exception)
        {
        }
        try
        {
          // Walks right from the '.' filling the fractional places. Extra fractional characters
          // are dropped, not rounded, so 12.345 in the same example stores 3 and 4 and reads
          // 012.34.
          for (int i = 0; i <= 100; i++)
          {
            int k = radixIndex + i;
            if (k >= DigitCount)
              break;
            if (index + i >= text.Length)
              break;

            m_digit0[k] = int.Parse(text[index + (i + 1)].ToString());
            m_digit1[k] = m_digit0[k];
          }
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Value of one unit in the last place: five digits with radix 3 build 000.01 = 0.01, and with
    /// no radix 00001 = 1.
    /// </summary>
    public decimal Epsilon
    {
      get
      {
        string text = string.Empty;
        for (int i = 0; i <= m_digit0.Count - 2; i++)
        {
          if (i == Radix)
            text += ".";
          text += "0";
        }
        text += "1";
        return decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
      }
    }

    public override string ToString()
    {
      // Writes the sign, then each digit, inserting '.' before index RadixIndex. With no radix,
      // RadixIndex equals DigitCount and no point is written.
      string text = Utility.TernaryIf<string>(PrimaryPositive, string.Empty, "-");
      int radixIndex = RadixIndex;
      for (int i = 0; i <= m_digit0.Count - 1; i++)
      {
        if (i == radixIndex)
          text += ".";
        text += m_digit0[i].ToString();
      }
      return text;
    }

    public int DigitCount
    {
      get
      {
        return m_digit0.Count;
      }
    }
    public int Radix
    {
      get
      {
        return m_radix;
      }
      set
      {
        // Negative means no radix point. Otherwise the position is clamped to 1..DigitCount-1 so
        // at least one digit stays on each side: with five digits, 0 becomes 1 and 9 becomes 4.
        if (value < 0)
        {
          m_radix = -1;
        }
        else
        {
          m_radix = value;
          m_radix = Math.Min(m_radix, DigitCount - 1);
          m_radix = Math.Max(m_radix, 1);
        }
      }
    }
    public int RadixIndex
    {
      get
      {
        // DigitCount when there is no radix, so every digit then counts as an integer place.
        if (m_radix < 0)
          return DigitCount;
        return m_radix;
      }
    }

    public bool PrimaryPositive
    {
      get
      {
        return m_pos0;
      }
      set
      {
        m_pos0 = value;
      }
    }
    public bool SecondaryPositive
    {
      get { return m_pos1; }
    }
    public decimal Offset
    {
      get { return m_offset; }
    }

    public IList<int> PrimaryDigits
    {
      get { return m_digit0; }
    }
    public IList<int> SecondaryDigits
    {
      get { return m_digit1; }
    }

    private decimal LogicalMaximum
    {
      get
      {
        // Largest number the digits can show, e.g. 999.99 for five digits with radix 3, lowered to
        // Maximum when that is smaller.
        string text = string.Empty;
        for (int i = 0; i <= DigitCount - 1; i++)
        {
          if (i == Radix)
            text += ".";
          text += "9";
        }
        decimal val1 = decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        return Math.Min(val1, m_max);
      }
    }

    private decimal LogicalMinimum
    {
      get
      {
        // Mirror of LogicalMaximum: -999.99 in the same example, raised to Minimum when that is
        // higher.
        string text = "-";
        for (int i = 0; i <= DigitCount - 1; i++)
        {
          if (i == Radix)
            text += ".";
          text += "9";
        }
        decimal val1 = decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        return Math.Max(val1, m_min);
      }
    }

    public decimal Maximum
    {
      get { return m_max; }
      set { m_max = value; }
    }
    public decimal Minimum
    {
      get { return m_min; }
      set { m_min = value; }
    }  

    /// <summary>
    /// A digit is significant when it is non-zero, is the units digit or a fractional digit, or has
    /// a non-zero digit to its left. For 007.25 with radix 3 the two leading zeros are not
    /// significant.
    /// </summary>
    public bool IsPrimaryDigitSignificant(int index)
    {
      if (PrimaryDigits[index] != 0)
        return true;

      int radIndex = RadixIndex;
      if (index >= radIndex - 1)
        return true;

      for (int i = 0; i <= index - 1; i++)
      {
        if (PrimaryDigits[i] != 0)
          return true;
      }
      return false;
    }
    public bool IsSecondaryDigitSignificant(int index)
    {
      if (SecondaryDigits[index] != 0)
        return true;

      int radIndex = RadixIndex;
      if (index >= radIndex - 1)
        return true;

      for (int i = 0; i <= index - 1; i++)
      {
        if (SecondaryDigits[i] != 0)
          return true;
      }
      return false;
    }

    public void Reset()
    {
      for (int i = 0; i <= DigitCount - 1; i++)
      {
        m_digit0[i] = 0;
        m_digit1[i] = 0;
      }
      m_offset = 0;
      m_pos0 = true;
      m_pos1 = true;
    }

    /// <summary>
    /// Integer place values indexed by distance left of RadixIndex; entry 0 is never read because
    /// an integer place is at least one position away.
    /// </summary>
    private static decimal[] m_integer_factors = new decimal[]{
               0.0M,
               1.0M,
               10.0M,
               100.0M,
               1000.0M,
               10000.0M,
               100000.0M,
               1000000.0M,
               10000000.0M,
               100000000.0M,
               1000000000.0M,
               10000000000.0M,
               100000000000.0M,
               1000000000000.0M,
               10000000000000.0M,
               100000000000000.0M,
               1000000000000000.0M,
               10000000000000000.0M};

    private static decimal[] m_decimal_factors = new decimal[]{
               0.1M,
               0.01M,
               0.001M,
               0.0001M,
               0.00001M,
               0.000001M,
               0.0000001M,
               0.00000001M,
               0.000000001M,
               0.0000000001M,
               0.00000000001M,
               0.000000000001M,
               0.0000000000001M,
               0.00000000000001M,
               0.000000000000001M,
               0.0000000000000001M,
               0.00000000000000001M};

    /// <summary>
    /// Place value of the digit at index: with RadixIndex 3, index 0 gives 100, index 2 gives 1 and
    /// index 4 gives 0.01. More than 17 places on either side runs past the tables and throws.
    /// </summary>
    private decimal Factor(int index)
    {
      int radix = RadixIndex;
      if (index < radix)
      {
        int position = radix - index;
        return m_integer_factors[position];
      }
      else
      {
        int position = index - radix;
        return m_decimal_factors[position];
      }
    }

    /// <summary>
    /// Moves the number by offset steps of the digit at index, always measured from the primary
    /// digits. The secondary state is reset first, so repeated calls do not accumulate, and zero
    /// performs only that reset. Every path returns true.
    /// </summary>
    public bool AssignOffset(int index, decimal offset)
    {
      if (index < 0)
        throw new IndexOutOfRangeException("index");
      if (index >= DigitCount)
        throw new IndexOutOfRangeException("index");

      m_offset = 0;
      m_pos1 = m_pos0;
      for (int i = 0; i <= DigitCount - 1; i++)
        m_digit1[i] = m_digit0[i];

      if (offset == 0)
        return true;

      if (offset > 0)
        return AssignOffset_Upwards(index, offset);
      else
        return AssignOffset_Downwards(index, offset);
    }
    /// <summary>
    /// Example with value 5, factor 1 and offset 2.3: d_i = 2 and d_o = 0.3, so the primary becomes
    /// 7, the secondary 8 and Offset 0.3.
    /// </summary>
    private bool AssignOffset_Upwards(int index, decimal offset)
    {
      decimal d_i = Math.Floor(offset);
      decimal d_o = offset - d_i;
      decimal val1 = Value;
      decimal factor = Factor(index);

      if (d_i != 0)
      {
        if (PrimaryPositive)
        {
          val1 += d_i * factor;
        }
        else
        {
          // Negative numbers move one step at a time so that a step crossing zero can jump to the
          // positive side: -0.5 with factor 1 becomes 1.5.
          for (int i = 1; i <= Convert.ToInt32(d_i); i++)
          {
            //if accross zero, scoot across
            if (val1 < 0 && val1 + factor > 0)
              val1 = Math.Abs(val1) + factor;
            else
              val1 += factor;
          }
        }
        // Clamped before assignment so the primary never exceeds what the digits or Maximum allow.
        val1 = Math.Min(val1, LogicalMaximum);
        Value = val1;
      }

      m_offset = d_o;
      if (d_o == 0)
      {
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit1[i] = m_digit0[i];
      }
      else
      {
        // The secondary value is one more step up, using the same zero-crossing rule and clamp.
        if (val1 < 0 && val1 + factor > 0)
          val1 = Math.Abs(val1) + factor;
        else
          val1 += factor;
        val1 = Math.Min(val1, LogicalMaximum);

        // Computed in a copy because the Value setter overwrites both digit lists and both signs;
        // only the copy's primary digits and sign are taken.
        GH_DigitNumber temp = new GH_DigitNumber(this);
        temp.Value = val1;
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit1[i] = temp.m_digit0[i];
        m_pos1 = temp.m_pos0;
      }

      return true;
    }
    private bool AssignOffset_Downwards(int index, decimal offset)
    {
      // Ceiling keeps both parts non-positive: -2.3 gives d_i = -2 and d_o = -0.3, so the primary
      // moves two steps down and the secondary three.
      decimal d_i = Math.Ceiling(offset);
      decimal d_o = offset - d_i;
      decimal val1 = Value;
      decimal factor = Factor(index);

      if (d_i != 0)
      {
        if (!PrimaryPositive)
        {
          val1 += d_i * factor;
        }
        else
        {
          // Positive numbers step singly so that crossing zero mirrors the upward case: 0.5 with
          // factor 1 becomes -1.5.
          for (int i = 1; i <= Math.Abs(Convert.ToInt32(d_i)); i++)
          {
            //if accross zero, scoot across
            if (val1 > 0 && val1 - factor < 0)
              val1 = -val1 - factor;
            else
              val1 -= factor;
          }
        }
        val1 = Math.Max(val1, LogicalMinimum);
        Value = val1;
      }

      m_offset = d_o;
      if (d_o == 0)
      {
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit1[i] = m_digit0[i];
      }
      else
      {
        if (val1 > 0 && val1 - factor < 0)
          val1 = -val1 - factor;
        else
          val1 -= factor;
        val1 = Math.Max(val1, LogicalMinimum);

        GH_DigitNumber temp = new GH_DigitNumber(this);
        temp.Value = val1;
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit1[i] = temp.m_digit0[i];
        m_pos1 = temp.m_pos0;
      }

      return true;
    }
    /// <summary>
    /// Commits the secondary state when more than half a step remains in either direction,
    /// otherwise discards it. Exactly ±0.5 keeps the primary. Offset is then cleared and the result
    /// clamped.
    /// </summary>
    public void Round()
    {
      if (Offset < -0.5M || Offset > 0.5M)
      {
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit0[i] = m_digit1[i];
        m_pos0 = m_pos1;
      }
      else
      {
        for (int i = 0; i <= DigitCount - 1; i++)
          m_digit1[i] = m_digit0[i];
        m_pos1 = m_pos0;
      }
      m_offset = 0;
      LimitValue();
    }

    /// <summary>
    /// Clamps the primary value into LogicalMinimum..LogicalMaximum through the Value setter, which
    /// also rewrites the secondary digits.
    /// </summary>
    public void LimitValue()
    {
      decimal val = Value;
      decimal min = LogicalMinimum;
      if (val < min)
      {
        Value = min;
        return;
      }

      decimal max = LogicalMaximum;
      if (val > max)
      {
        Value = max;
        return;
      }
    }
  }

}
