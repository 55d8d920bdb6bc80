// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of the prompts. Get reads
// answers from the command line (RhinoGet.ReadAnswer): an option's name (a prefix will do, or
// Name=Value), then what the prompt accepts (a number, a point x,y,z, a string, object ids); an
// empty answer is Enter, the end of input cancels.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.UI;

namespace Rhino.Input.Custom
{
  public abstract class GetBaseClass : IDisposable
  {
    readonly List<CommandLineOption> m_options = new List<CommandLineOption>();
    CommandLineOption m_option;
    bool m_accept_nothing, m_accept_number, m_accept_string, m_accept_point;
    double m_number = RhinoMath.UnsetValue;
    Point3d m_point = Point3d.Unset;
    string m_string;
    string m_prompt = "";
    string m_default_text;
    GetResult m_result = GetResult.NoResult;

    public void Dispose() { }

    public void SetCommandPrompt(string prompt) { m_prompt = prompt; }
    /// <summary>Only shown: Enter still answers Nothing (the callers keep their value then).</summary>
    public void SetCommandPromptDefault(string defaultValue) { m_prompt_default = defaultValue; }
    string m_prompt_default;
    public void AcceptNothing(bool enable) { m_accept_nothing = enable; }
    public void AcceptNumber(bool enable, bool acceptZero) { m_accept_number = enable; }
    public void AcceptString(bool enable) { m_accept_string = enable; }
    internal void AcceptPoint(bool enable) { m_accept_point = enable; }
    public void SetDefaultNumber(double defaultNumber) { m_default_text = defaultNumber.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    public void SetDefaultString(string defaultValue) { m_default_text = defaultValue; }
    public void ClearCommandOptions() { m_options.Clear(); }

    int Add(CommandLineOption option) { m_options.Add(option); option.Index = m_options.Count; return option.Index; }
    public int AddOption(string englishOption) { return Add(new CommandLineOption(englishOption)); }
    public int AddOption(string englishOption, string englishOptionValue) { return Add(new CommandLineOption(englishOption) { StringOptionValue = englishOptionValue }); }
    public int AddOptionToggle(string englishName, ref OptionToggle toggleValue) { return Add(new CommandLineOption(englishName) { Toggle = toggleValue }); }
    public int AddOptionDouble(string englishName, ref OptionDouble numberValue) { return Add(new CommandLineOption(englishName) { Double = numberValue }); }
    public int AddOptionDouble(string englishName, ref OptionDouble numberValue, string prompt) { return AddOptionDouble(englishName, ref numberValue); }
    public int AddOptionInteger(string englishName, ref OptionInteger intValue) { return Add(new CommandLineOption(englishName) { Integer = intValue }); }
    public int AddOptionInteger(string englishName, ref OptionInteger intValue, string prompt) { return AddOptionInteger(englishName, ref intValue); }
    public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex)
    {
      return Add(new CommandLineOption(englishOptionName) { ListValues = listValues.ToArray(), CurrentListOptionIndex = listCurrentIndex });
    }
    public int AddOptionList(string englishOptionName, IEnumerable<LocalizeStringPair> listValues, int listCurrentIndex)
    {
      return AddOptionList(englishOptionName, listValues.Select(v => v.English), listCurrentIndex);
    }

    public CommandLineOption Option() { return m_option; }
    public int OptionIndex() { return m_option == null ? -1 : m_option.Index; }
    public double Number() { return m_number; }
    public Point3d Point() { return m_point; }
    public string StringResult() { return m_string; }
    public GetResult Result() { return m_result; }
    internal GetResult SetResult(GetResult result) { return m_result = result; }
    public Rhino.Commands.Result CommandResult()
    {
      switch (m_result)
      {
        case GetResult.Cancel: return Rhino.Commands.Result.Cancel;
        // Enter where nothing is accepted is a good answer: the callers test for GetResult.Nothing after a Success.
        case GetResult.NoResult: return Rhino.Commands.Result.Failure;
        default: return Rhino.Commands.Result.Success;
      }
    }

    /// <summary>What a kind of prompt makes of an answer that is no option: false when it can't use it.</summary>
    internal virtual bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      if (m_accept_number && RhinoGet.TryParseNumber(answer, out var number)) { m_number = number; result = GetResult.Number; return true; }
      if (m_accept_point && RhinoGet.TryParsePoint(answer, out var point)) { m_point = point; result = GetResult.Point; return true; }
      if (m_accept_string) { m_string = answer; result = GetResult.String; return true; }
      return false;
    }
    internal void SetNumber(double number) { m_number = number; }
    internal void SetPoint(Point3d point) { m_point = point; }

    /// <summary>Reads one answer as it is typed: the whole line, empty or not, is the string.</summary>
    internal GetResult AskLiteral()
    {
      var answer = RhinoGet.ReadAnswer(m_prompt);
      if (answer == null) return m_result = GetResult.Cancel;
      m_string = answer;
      return m_result = GetResult.String;
    }

    /// <summary>Reads answers until one is usable: the result of this prompt.</summary>
    internal GetResult Ask()
    {
      m_option = null;
      while (true)
      {
        string prompt = m_prompt;
        string shown = string.IsNullOrEmpty(m_default_text) ? m_prompt_default : m_default_text;
        if (!string.IsNullOrEmpty(shown)) prompt += " <" + shown + ">";
        if (m_options.Count > 0) prompt += " ( " + string.Join(" ", m_options.Select(o => o.Describe())) + " )";
        var answer = RhinoGet.ReadAnswer(prompt);
        if (answer == null) return m_result = GetResult.Cancel;
        if (answer.Length == 0)
        {
          if (!string.IsNullOrEmpty(m_default_text) && TryAnswer(m_default_text, out var dr)) return m_result = dr;
          return m_result = m_accept_nothing ? GetResult.Nothing : GetResult.Cancel;
        }
        var option = FindOption(answer, out var value);
        if (option != null)
        {
          if (option.Choose(value)) { m_option = option; return m_result = GetResult.Option; }
          continue;
        }
        if (TryAnswer(answer, out var result)) return m_result = result;
        RhinoApp.WriteLine("Unknown command option or value: " + answer);
      }
    }

    CommandLineOption FindOption(string answer, out string value)
    {
      value = null;
      string name = answer;
      int eq = answer.IndexOf('=');
      if (eq > 0) { name = answer.Substring(0, eq); value = answer.Substring(eq + 1); }
      var exact = m_options.FirstOrDefault(o => string.Equals(o.EnglishName, name, StringComparison.OrdinalIgnoreCase));
      if (exact != null) return exact;
      var starts = m_options.Where(o => o.EnglishName.StartsWith(name, StringComparison.OrdinalIgnoreCase)).ToList();
      return starts.Count == 1 ? starts[0] : null;
    }
  }
}
