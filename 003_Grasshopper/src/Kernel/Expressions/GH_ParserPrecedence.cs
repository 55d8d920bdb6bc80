/*
 * Precedence levels: Invalid -1, None 0, and Level0 to Level5 valued 1 to 6.
 */
namespace Grasshopper.Kernel.Expressions
{
    public enum GH_ParserPrecedence
    {
        Invalid = -1,
        None = 0,
        Level0 = 1,
        Level1 = 2,
        Level2 = 3,
        Level3 = 4,
        Level4 = 5,
        Level5 = 6
    }
}
