/*
 * Variant kinds with power-of-two values; unknown is -1 and @null is implicitly 0.
 */
namespace Grasshopper.Kernel.Expressions
{
	public enum GH_VariantType
	{
		unknown = -1,
		@null,
		@bool = 1,
		@int = 2,
		@double = 4,
		@string = 8,
		point = 16,
		plane = 32,
		complex = 64
	}
}
