/*
 * Token classes numbered from 1, so the default zero names no class.
 */
namespace Grasshopper.Kernel.Expressions
{
    public enum GH_ParserTokenClass
    {
        Keyword = 1,
        Identifier,
        Numeric,
        Literal,
        Operator,
        Punctuation
    }
}
