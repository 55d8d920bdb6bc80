/*
 * Byte-backed character classes for the expression parser, banded by value: punctuation from 0,
 * operators and brackets 20 to 24, string parts 50 to 52, comment parts 60 to 62.
 */
namespace Grasshopper.Kernel.Expressions
{
	public enum GH_CharType : byte
	{
		undefined,
		whitespace,
		dot,
		comma,
		colon,
		semicolon,
		continuation,
		newline,
		@operator = 20, 
		parenthesis_open = 21,
		parenthesis_close = 22,
		bracket_open = 23,
		bracket_close = 24,
		stringstart = 50,
		stringend = 51,
		stringbody = 52,
		commentstart = 60,
		commentend = 61,
		commentbody = 62
	}
}
