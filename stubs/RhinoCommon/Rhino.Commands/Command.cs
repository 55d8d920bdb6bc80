// Plain stand-in of the host's API (RhinoCommon), written from its callers: a typed command. Each command
// created is kept in one list; the host example and RhinoApp.RunScript run them from it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Commands
{
  public abstract class Command
  {
    static readonly List<Command> g_commands = new List<Command>();
    static readonly List<Command> g_stack = new List<Command>();

    public static event EventHandler<CommandEventArgs> BeginCommand;
    public static event EventHandler<CommandEventArgs> EndCommand;
    public static event EventHandler<UndoRedoEventArgs> UndoRedo;

    protected Command()
    {
      PlugIn = Rhino.PlugIns.PlugIn.FindForAssembly(GetType().Assembly);
      Register(this);
    }

    public abstract string EnglishName { get; }
    public virtual Guid Id { get { return GetType().GUID; } }
    public Rhino.PlugIns.PlugIn PlugIn { get; internal set; }
    public PersistentSettings Settings
    {
      get
      {
        if (m_settings == null) m_settings = PlugIn != null ? PlugIn.Settings.GetChild(EnglishName) : new PersistentSettings();
        return m_settings;
      }
    }
    PersistentSettings m_settings;

    protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

    public static Result LastCommandResult { get; private set; } = Result.Nothing;
    public static bool InCommand() { return g_stack.Count > 0; }
    public static Guid[] GetCommandStack() { return g_stack.Select(c => c.Id).ToArray(); }
    public static bool IsValidCommandName(string name)
    {
      return !string.IsNullOrEmpty(name) && name.All(c => char.IsLetterOrDigit(c) || c == '_') && !char.IsDigit(name[0]);
    }
    public static void DisplayHelp(Guid commandId) { RhinoApp.WriteLine("No help for command " + commandId); }

    internal static void Register(Command command)
    {
      if (!g_commands.Contains(command)) g_commands.Add(command);
    }

    /// <summary>The registered command of that English name (case does not matter), or null.</summary>
    internal static Command Find(string englishName)
    {
      return g_commands.FirstOrDefault(c => string.Equals(c.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Runs one typed line: the first word names the command ("-" before it: scripted; "_" and "!"
    /// are dropped, a lone "!" before it too), the rest answers its prompts. An unknown name is
    /// reported; a command that throws is reported and Failure returned.
    /// </summary>
    internal static Result RunLine(string line)
    {
      var words = Rhino.Input.RhinoGet.SplitWords(line);
      if (words.Count > 0 && words[0] == "!") words.RemoveAt(0);
      if (words.Count == 0) return Result.Nothing;
      string name = words[0];
      var mode = RunMode.Interactive;
      name = name.TrimStart('!', ' ');
      if (name.StartsWith("-")) { mode = RunMode.Scripted; name = name.Substring(1); }
      name = name.TrimStart('_');
      if (name.StartsWith("-")) { mode = RunMode.Scripted; name = name.Substring(1); }
      var command = Find(name);
      if (command == null)
      {
        RhinoApp.WriteLine("Unknown command: " + name);
        return Result.UnknownCommand;
      }
      // A script run from inside a command keeps the answers left for the outer command.
      var outer = Rhino.Input.RhinoGet.SwapAnswers(words.Skip(1));
      try { return command.Run(mode); }
      finally { Rhino.Input.RhinoGet.SwapAnswers(outer); }
    }

    Result Run(RunMode mode)
    {
      var doc = RhinoDoc.ActiveDoc;
      Result result;
      if (PlugIn != null && !PlugIn.EnsureLoaded()) return LastCommandResult = Result.Failure;
      g_stack.Add(this);
      BeginCommand?.Invoke(this, new CommandEventArgs(this, Result.Nothing, doc));
      try
      {
        result = RunCommand(doc, mode);
      }
      catch (Exception ex)
      {
        RhinoApp.WriteLine("Command " + EnglishName + " failed: " + ex.GetType().FullName + ": " + ex.Message);
        result = Result.Failure;
      }
      LastCommandResult = result;
      // The end of a command closes its undo record; the stack still holds it while EndCommand runs.
      UndoRedo?.Invoke(null, new UndoRedoEventArgs(true));
      EndCommand?.Invoke(this, new CommandEventArgs(this, result, doc));
      g_stack.Remove(this);
      return result;
    }
  }
}
