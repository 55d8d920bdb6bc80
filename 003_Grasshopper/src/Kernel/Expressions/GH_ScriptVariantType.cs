/*
 * Script variant kinds in bands: scalars below 10, geometry 10 to 12, object at 20.
 */
namespace Grasshopper.Kernel.Expressions
{
    public enum GH_ScriptVariantType
    {
        nothing = 0,
        boolean = 1,
        integer = 2,
        @double = 3,
        @string = 5,
        datetime = 6,
        point = 10,
        vector = 11,
        plane = 12,
        @object = 20
    }
}
