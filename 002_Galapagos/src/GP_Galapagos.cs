using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galapagos
{
	/// <summary>
	/// Library-wide services: the one random number source all solvers draw from, and the banner.
	/// </summary>
	public static class GP_Galapagos
	{
		private static readonly Random m_random = new Random();
		private static readonly object m_lock = new object();

		/// <summary>
		/// Gets a random value in the range [0.0, 1.0).
		/// </summary>
		public static double RandomValue()
		{
			lock (m_lock)
			{
				return m_random.NextDouble();
			}
		}
		/// <summary>
		/// Gets a random integer in the range [min, max). If max is not larger than min, min is returned.
		/// </summary>
		public static int RandomValue(int min, int max)
		{
			if (max <= min) return min;
			lock (m_lock)
			{
				return m_random.Next(min, max);
			}
		}
		/// <summary>
		/// Gets a random value in the range [min, max).
		/// </summary>
		public static double RandomValue(double min, double max)
		{
			return min + RandomValue() * (max - min);
		}
		/// <summary>
		/// Gets a random value in the range [min, max], rounded to the given number of decimals.
		/// </summary>
		public static double RandomValue(double min, double max, int decimals)
		{
			return Math.Round(RandomValue(min, max), decimals);
		}

		/// <summary>
		/// Displays the about banner of the solver library as a modal dialog.
		/// </summary>
		/// <param name="owner">Window that owns the banner, may be null.</param>
		public static void DisplayBanner(IWin32Window owner)
		{
			using (Form banner = new Form())
			{
				banner.Text = "About Galapagos";
				banner.FormBorderStyle = FormBorderStyle.FixedDialog;
				banner.StartPosition = FormStartPosition.CenterParent;
				banner.ClientSize = new Size(360, 120);
				banner.MinimizeBox = false;
				banner.MaximizeBox = false;
				banner.ShowInTaskbar = false;

				Label text = new Label();
				text.Dock = DockStyle.Fill;
				text.TextAlign = ContentAlignment.MiddleCenter;
				text.Text = "Galapagos" + Environment.NewLine +
				            "Evolutionary and simulated annealing solvers" + Environment.NewLine +
				            "Version " + typeof(GP_Galapagos).Assembly.GetName().Version;
				banner.Controls.Add(text);

				banner.ShowDialog(owner);
			}
		}
	}

	/// <summary>
	/// Exception thrown by the solvers when they are used in an invalid state.
	/// </summary>
	public class GP_Exception : Exception
	{
		public GP_Exception(string message)
			: base(message)
		{
		}
	}
}
