/*
 * Byte-backed rule kinds that IGH_Rule.Kind reports, numbered zero through seven.
 */
namespace Grasshopper.Kernel.Data
{
    public enum GH_RuleKind : byte
    {
        None = 0,
        AnyNumber = 0x1,
        AnyNumbers = 0x2,
        Number = 0x3,
        Group = 0x4,
        Range = 0x5,
        Sequence = 0x6,
        Complex = 0x7
    }
}
