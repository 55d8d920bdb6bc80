/*
 * Type hint with a name and ID whose Cast returns a bool and yields the converted object.
 */
using System;

namespace Grasshopper.Kernel.Parameters
{
	public interface IGH_TypeHint
	{
		string TypeName { get; }

		Guid HintID { get; }

		bool Cast(object data, out object target);
	}
}
