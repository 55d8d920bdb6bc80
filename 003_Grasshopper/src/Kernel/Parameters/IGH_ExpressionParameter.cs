/*
 * Single read-write expression string exposed by a parameter.
 */
namespace Grasshopper.Kernel.Parameters
{
	public interface IGH_ExpressionParameter
	{
		string Expression { get; set; }
	}
}
