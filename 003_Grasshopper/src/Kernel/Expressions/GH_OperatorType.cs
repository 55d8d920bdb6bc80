/*
 * Where an operator's operand sits: left unary, right unary or binary.
 */
namespace Grasshopper.Kernel.Expressions
{
	public enum GH_OperatorType
	{
		UnaryOnLeft,
		UnaryOnRight,
		Binary
	}
}
