/*
 * Rule exposing its kind and text notation, and testing an integer through Apply.
 */
namespace Grasshopper.Kernel.Data
{
    public interface IGH_Rule
    {
        GH_RuleKind Kind { get; }

        string Notation { get; }

        bool Apply(int number);
    }
}
