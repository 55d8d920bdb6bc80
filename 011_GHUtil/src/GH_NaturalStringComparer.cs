using System;

namespace GH_Util
{
	/// <summary>
	/// Supplies properly abstracted members to sort strings like a human expects strings to be, i.e. naturally.
	/// For example, "abc2.txt" should precede "abc10.txt" because 2 comes before 10.
	/// </summary>
	public class GH_NaturalStringComparer
	{
		public GH_NaturalStringComparer() { }

		/// <summary>
		/// Sorts strings in the way that a human being would sort them.
		/// </summary>
		/// <param name="s1">First string instance.</param>
		/// <param name="s2">Second string instance.</param>
		/// <returns>A negative value if s1 precedes s2, zero if they are equal, a positive value otherwise (e.g. 2 comes before 10).</returns>
		public static Int32 Compare(string s1, string s2)
		{
			// Null sorts before empty, and empty before any other text.
			if (s1 == null && s2 == null) return 0;
			if (s1 == null) return -1;
			if (s2 == null) return 1;
			if (s1.Equals(string.Empty) && s2.Equals(string.Empty)) return 0;
			if (s1.Equals(string.Empty)) return -1;
			if (s2.Equals(string.Empty)) return 1;

			// A string starting with a letter or digit sorts after one starting with punctuation
			// or a symbol.
			bool alphanum0 = char.IsLetterOrDigit(s1, 0);
			bool alphanum1 = char.IsLetterOrDigit(s2, 0);
			if (alphanum0 && !alphanum1) return 1;
			if (!alphanum0 && alphanum1) return -1;

			int index0 = 0, index1 = 0;
			Int32 result = 0;

			while (true)
			{
				bool digit0 = char.IsDigit(s1, index0);
				bool digit1 = char.IsDigit(s2, index1);

				// Both are not numbers.
				if (!digit0 && !digit1)
				{
					// Compare the characters.
					bool letter0 = char.IsLetter(s1, index0);
					bool letter1 = char.IsLetter(s2, index1);
					if ((letter0 && letter1) || (!letter0 && !letter1))
					{
						// Both characters are letters or both are not letters.
						// Treat them equivalently.
						if (letter0 && letter1)
						{
							// Letters compare case-insensitively, so "Abc" and "abc" tie here.
							result = char.ToLower(s1[index0]).CompareTo(char.ToLower(s2[index1]));
						}
						else
						{
							result = s1[index0].CompareTo(s2[index1]);
						}

						if (result != 0) return (result);
					}
					else
					{
						// The characters are not equivalent. The letter wins.
						if (!letter0 && letter1) return -1;
						if (letter0 && !letter1) return 1;
					}
				}
				else if (digit0 && digit1)
				{
					// Get the integer value of the numbers.
					result = CompareNum(s1, ref index0, s2, ref index1);
					if (result != 0) return (result);
				}
				else
				{
					// We cannot compare a string and a number.
					if (digit0) return (-1);
					if (digit1) return (1);
				}

				index0++;
				index1++;
				// Once one string is exhausted with all else equal, the shorter one comes first.
				if (index0 >= s1.Length && index1 >= s2.Length) return 0;
				if (index0 >= s1.Length) return -1;
				if (index1 >= s2.Length) return 1;
			}
		}

		/// <summary>
		/// Compare sections of two strings.
		/// </summary>
		/// <param name="text0">First string to compare.</param>
		/// <param name="index0">Index within first string.</param>
		/// <param name="text1">Second string to compare.</param>
		/// <param name="index1">Index within second string.</param>
		private static int CompareNum
		(
			string text0, ref int index0,
			string text1, ref int index1
		)
		{
			// Leading zeroes are skipped, so "007" and "7" first compare by their significant
			// digits.
			int nonzero0 = index0, nonzero1 = index1;
			int end0 = index0, end1 = index1;
			ScanNumEnd(text0, index0, ref end0, ref nonzero0);
			ScanNumEnd(text1, index1, ref end1, ref nonzero1);

			// Both indexes are left on the last digit so the caller's increment moves past the
			// number.
			int start0 = index0; index0 = end0 - 1;
			int start1 = index1; index1 = end1 - 1;

			// A number with more significant digits is larger, e.g. "12" (length 2) beats "9"
			// (length 1).
			int length0 = (end0 - nonzero0);
			int length1 = (end1 - nonzero1);

			if (length0 < length1) return (-1);
			if (length0 > length1) return (1);

			// Equal significant lengths let a plain character comparison decide by digit value.
			for (int j0 = nonzero0, j1 = nonzero1; j0 <= index0; j0++, j1++)
			{
				Int32 diff = text0[j0].CompareTo(text1[j1]);
				if (diff != 0) return diff;
			}

			// Values equal: the form with more leading zeroes sorts first, so "007" precedes "7".
			int full_length0 = (end0 - start0);
			int full_length1 = (end1 - start1);

			if (full_length0 == full_length1) return (0);
			else if (full_length0 > full_length1) return (-1);
			else return (1);
		}

		private static void ScanNumEnd(string text, int start, ref int end, ref int nonzero_start)
		{
			nonzero_start = start;
			end = start;
			bool all_zeroes = true;

			// The loop relies on the caller having seen a digit at start.
			while (char.IsDigit(text, end))
			{
				if (all_zeroes)
				{
					if (text[end].Equals('0'))
						nonzero_start++;
					else
						all_zeroes = false;
				}

				end++;
				// Stopping at the end keeps char.IsDigit from reading past the string.
				if (end >= text.Length) return;
			}
		}
	}
}
