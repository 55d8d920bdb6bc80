namespace Galapagos.GUI
{
	/// <summary>
	/// Shared switches for the solver controls.
	/// </summary>
	public static class GP_GUI
	{
		/// <summary>
		/// Gets or sets whether new controls fill themselves with sample data, so they show
		/// something when no solver feeds them (design time).
		/// </summary>
		public static bool UseBogusDataInGUI { get; set; }
	}
}
