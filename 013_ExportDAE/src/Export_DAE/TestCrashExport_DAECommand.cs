/*
 * Registers a hidden, transparent Rhino command whose run step always throws an
 * ApplicationException instead of returning a Result, so running it raises an exception from
 * inside command execution.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Rhino.FileIO;
using Rhino.UI;

using Export_DAE;

namespace Export_DAE
{
	/// <summary>
  /// TestCrash command
  /// </summary>
  [Rhino.Commands.CommandStyle(Style.Hidden | Style.Transparent)]
  [System.Runtime.InteropServices.Guid("8614169c-9701-4542-85c7-93201fc304a3")]
	public class TestCrashExport_DAECommand : Rhino.Commands.Command
	{
		public TestCrashExport_DAECommand()
		{
    }

		/// <summary>
		/// The name typed at the command line to run this command.
		/// </summary>
		public override string EnglishName { get { return "TestCrashExport_DAE"; } }

		protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
		{
      // Thrown before doc or mode is used, so no Result is returned.
      throw new System.ApplicationException("Yuk");
    }
  }
}
