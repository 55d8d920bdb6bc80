namespace Grasshopper.Kernel.Types
{
	/// <summary>
	/// Native kind reported by QC_Type, used to pick the matching QC_ accessor.
	/// </summary>
	public enum GH_QuickCastType
	{
		@bool,
		@int,
		num,
		text,
		col,
		pt,
		vec,
		complex,
		interval,
		matrix,
		/// <summary>
		/// No kind yet (for example before the first value is seen).
		/// </summary>
		unset
	}
}
