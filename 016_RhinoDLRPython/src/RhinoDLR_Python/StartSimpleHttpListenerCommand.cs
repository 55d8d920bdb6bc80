/*
 * Three Rhino commands start an HTTP listener, stop it, and set its port. Start stores the
 * listener in a static property that Stop reads, so Stop does nothing until Start has run in the
 * same session. The listener gets the plug-in's port and search paths through delegates, and it
 * writes changed search paths back through the last delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino;
using RhinoPythonHost;
using Rhino.Runtime;
using Rhino.Input;

namespace RhinoDLR_Python
{
  [System.Runtime.InteropServices.Guid("8bea96f3-b636-4f28-ac40-bd7c89d966b5")]
  [CommandStyle(Style.ScriptRunner)]
  public class StopHttpListenerCommand : Command
  {
    public StopHttpListenerCommand()
    {
    }

    public override string EnglishName
    {
      get { return Rhino.UI.LOC.COMMANDNAME("StopAtomEditorListener"); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (StartHttpListenerCommand.RhinoHttpListener != null)
        StartHttpListenerCommand.RhinoHttpListener.Stop();
      return Result.Success;
    }
  }

  [System.Runtime.InteropServices.Guid("79f278d4-5bd6-4bca-bc60-ad7cc4176bc0")]
  [CommandStyle(Style.ScriptRunner)]
  public class StartHttpListenerCommand : Command
  {
    public StartHttpListenerCommand()
    {
    }
    /// <summary>
    /// Set by StartHttpListenerCommand and read by StopHttpListenerCommand; null until the first
    /// Start.
    /// </summary>
    public static RhinoHttpListener RhinoHttpListener { get; set; }

    public override string EnglishName
    {
      get { return Rhino.UI.LOC.COMMANDNAME("StartAtomEditorListener"); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Each delegate reads the plug-in whenever the listener calls it, copying the arrays into
      // fresh lists, so changes reach the plug-in only through the setter delegate.
      RhinoHttpListener = RhinoHttpListener.GetInstance(
        () => IronPythonPlugIn.thePlugIn.HttpPort,
        () => new List<string>(IronPythonPlugIn.thePlugIn.SearchPaths),
        () => new List<string>(IronPythonPlugIn.thePlugIn.DefaultSearchPaths),
        (sp) => { IronPythonPlugIn.thePlugIn.SearchPaths = sp.ToArray(); });
      
      try
      {
        RhinoHttpListener.Start();
      }
      catch (Exception ex)
      {
        // A failed start is reported by matching the exception message text, and the command still
        // returns Success.
        if (ex.Message == "Address already in use")
          RhinoApp.WriteLine(string.Format("Port number {0} is already in use by another process.  Run the 'SetAtomEditorListenerPort' command and choose another port", IronPythonPlugIn.thePlugIn.HttpPort));
        else
          RhinoApp.WriteLine(string.Format("{0}.  You probably need to run the 'SetAtomEditorListenerPort' command to use a different port number than {1}", ex.Message, IronPythonPlugIn.thePlugIn.HttpPort));
      }
      return Result.Success;
    }
  }

  [System.Runtime.InteropServices.Guid("C26C0506-76E6-4887-A426-ADB6A2612CE9")]
  [CommandStyle(Style.ScriptRunner)]
  public class SetHttpListenerPortCommand : Command
  {
    public SetHttpListenerPortCommand()
    {
    }

    public override string EnglishName
    {
      get { return Rhino.UI.LOC.COMMANDNAME("SetAtomEditorListenerPort"); }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var plugin = IronPythonPlugIn.thePlugIn;
      int port = plugin.HttpPort;
      // port starts as the current setting, so that value is kept when the user accepts the
      // default.
      var res = Rhino.Input.RhinoGet.GetInteger(string.Format("HttpPost <{0}>", plugin.HttpPort), true, ref port);
      // Values outside 1 to 65535, including 0, fail the command without saving.
      if( port < 1 || port > 65535 )
      {
        Rhino.RhinoApp.Write(string.Format("{0} is an invalid port number", port));
        return Rhino.Commands.Result.Failure;
      }
      RhinoApp.WriteLine(res.ToString());
      // Only a changed value is written back to the plug-in.
      if (port != plugin.HttpPort)
      {
        plugin.HttpPort = port;
      }
      return Rhino.Commands.Result.Success;
    }
  }
}
