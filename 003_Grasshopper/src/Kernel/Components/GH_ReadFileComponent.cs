/*
 * Reads the file named by the component's single input and outputs its content, either as one
 * string for the whole file or line by line through a user-editable VB parser that is compiled
 * into a temporary assembly. BeforeSolveInstance clears the file watchers, compiles ParserCode
 * when Parser is null, and reports the compile messages; SolveInstance then watches the file and
 * feeds each line to the parser. Toggling Per Line, editing the parser in the script editor, or
 * any event on a watched file expires the solution, and setting Parser to null forces a recompile
 * on the next run. The user code is kept as a list of lines spliced into a template resource at a
 * marker line, and it is serialized together with the PerLineParse flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Data;

using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Plugin;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Grasshopper.GUI.Script;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Undo;

using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Provides a component that reads the contents of a file.
  /// </summary>
  public class GH_ReadFileComponent : GH_Component
  {
    #region Fields
    /// <summary>
    /// Backing field for PerLineParse; assign through the property so that Message stays in step
    /// with it.
    /// </summary>
    private bool m_perLineParse = true;
    /// <summary>
    /// These two lists are filled only by CompileParser, but BeforeSolveInstance reports them on
    /// every solution, so messages from the last compile repeat until the next recompile.
    /// </summary>
    private readonly List<string> m_compileWarnings = new List<string>();
    private readonly List<string> m_compileErrors = new List<string>();

    /// <summary>
    /// Rebuilt on each solution, with at most one watcher per path when compared
    /// case-insensitively.
    /// </summary>
    private List<GH_FileWatcher> m_watchers = new List<GH_FileWatcher>();
    #endregion

    /// <summary>
    /// Constructs a new ReadFile component.
    /// </summary>
    public GH_ReadFileComponent()
      : base("Read File", "File", "Read the contents of a file", "Params", "Input")
    {
      // Set through the property rather than the field so that the component's Message shows "Per
      // Line" from the start.
      PerLineParse = true;
    }

    /// <summary>
    /// Constructs a new ReadFile component that reads from a pre-determined path.
    /// </summary>
    public GH_ReadFileComponent(string file)
      : this()
    {
      // Input 0 is the File parameter added in RegisterInputParams, so the cast relies on that
      // registration order.
      var param = (Param_FilePath)Params.Input[0];

      // Replaces any persistent data so the component holds exactly one path.
      param.PersistentData.Clear();
      param.PersistentData.Append(new GH_String(file));
    }

    /// <summary>
    /// Creates an attributes container for this component.
    /// Overriding this method allows you to provide your own attributes container with
    /// extended functionality. It is supported behaviour to cast the
    /// <see cref="IGH_DocumentObject.Attributes"/> to IGH_Attributes.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_ReadFileComponentAttributes(this);
    }

    /// <summary>
    /// Determines what the ReadFile component will accept for input files on the drive.
    /// The default implementation reads information from Instances.Settings.GetValue("FileParserFormats", "txt|dat|csv");
    /// </summary>
    /// <param name="filename">The filename to process.</param>
    public static bool IsAcceptableFileFormat(string filename)
    {
      // The setting is a pipe-separated list of filename suffixes.
      var valid_formats = Instances.Settings.GetValue("FileParserFormats", "txt|dat|csv");
      var split = valid_formats.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

      foreach (var filter in split)
      {
        // This is a plain suffix test: "data.CSV" matches "csv", and so does any name ending in
        // those letters without a dot. An empty setting produces no filters, so every name is
        // rejected.
        if (filename.EndsWith(filter, StringComparison.OrdinalIgnoreCase))
        {
          return true;
        }
      }

      return false;
    }

    #region Component details
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      var param = new Param_FilePath();
      // Item access makes SolveInstance run once per incoming path.
      pManager.AddParameter(param, "File", "F", "Uri of file to read", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Per-line mode yields one item per included line; whole-file mode yields a single string.
      pManager.AddGenericParameter("Content", "C", "File content", GH_ParamAccess.list);
    }
    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_ReadFile_24x24;
    public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.dropdown;
    public override Guid ComponentGuid => new Guid("{6587FCBF-E3CF-480a-B2F5-641794474194}");
    #endregion

    #region Solution
    /// <summary>
    /// Runs once before the SolveInstance iterations, so watchers and the parser are prepared once
    /// per solution.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      //Clear watchers before every run.
      ClearWatchers();

      //First make sure a parser is available. If there is none, try to create a default parser.
      if (Parser == null)
      {
        if (ParserCode == null)
        {
          ParserCode = GH_ParserCode.CreateDefaultCode();
        }

        // A failed compile leaves Parser null, so each SolveInstance call reports an error, and
        // compilation is attempted again on the next solution.
        Parser = CompileParser(ParserCode);
      }

      // These are reported even when a cached parser is reused.
      foreach (var str in m_compileErrors)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, str);
      }
      foreach (var str in m_compileWarnings)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, str);
      }
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //Make sure the parser is not NULL.
      if (Parser == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "There is no valid parser available.");
        return;
      }

      //Attempt to read the filename.
      string filename = null;
      // With no path there is no output and no watcher for this iteration.
      if (!DA.GetData(0, ref filename))
      {
        return;
      }

      //Create a watcher before ANY exception handling.
      try
      {
        // The file is watched before it is read, so a later read or parse failure still leaves it
        // watched and a change to it triggers a new solution.
        AddWatcher(filename);
      }
      catch (Exception)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not create a file event watcher for: " + filename);
        return;
      }

      //If we are in per-line parsing, create a List<IGH_Goo> as output.
      if (PerLineParse)
      {
        var goo = new List<IGH_Goo>();
        FileStream fs = null;
        StreamReader sr = null;

        try
        {
          fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
          sr = new StreamReader(fs);

          var abort = false;
          while (!abort)
          {
            // ReadLine returns null only at the end of the stream; an empty line comes back as ""
            // and is still passed to the parser.
            var line = sr.ReadLine();
            if (line == null)
            {
              //End of the file.
              break;
            }

            // The parser can change the action through the ref argument; if it does not, the line
            // is included.
            var action = GH_LineParserAction.Include;
            var goo_inst = Parser.ParseLine(line, ref action);

            switch (action)
            {
              case GH_LineParserAction.Include:
                // A null result is kept as a null item, so included lines keep their positions in
                // the output.
                if (goo_inst == null)
                  goo.Add(null);
                else
                {
                  // Values that GH_Convert cannot turn into goo are wrapped, so any non-null
                  // object can be output.
                  var x = GH_Convert.ToGoo(goo_inst);
                  if (x == null)
                    x = new GH_ObjectWrapper(goo_inst);
                  goo.Add(x);
                }
                break;
              case GH_LineParserAction.Ignore:
                //Do nothing. Continue in while loop
                break;
              // Reading stops, and the lines already collected are still output.
              case GH_LineParserAction.Abort:
                //Break out of while loop.
                abort = true;
                break;
            }
          }
        }
        catch (Exception e)
        {
          // After an exception the list keeps every item gathered before the failure, and that
          // partial list is still output below.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File content parsing failed: " + filename + Environment.NewLine + e.Message);
        }
        finally
        {
          if (fs != null)
          {
            fs.Close();
            fs.Dispose();
            fs = null;
          }
          if (sr != null)
          {
            sr.Close();
            sr.Dispose();
            sr = null;
          }
        }

        DA.SetDataList(0, goo);
      }
      else
      {
        try
        {
          // Whole-file mode never calls the parser, although SolveInstance still needs a non-null
          // Parser to get this far.
          var content = File.ReadAllText(filename);
          DA.SetDataList(0, new[] { content });
        }
        catch (Exception e)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File content parsing failed: " + filename + Environment.NewLine + e.Message);
        }
      }
    }
    #endregion

    #region Custom UI
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // The editor reached here shows the template together with the user lines from ParserCode.
      var item = GH_DocumentObject.Menu_AppendItem(menu, "Parser…", Menu_ParserClicked);
      item.Font = GH_FontServer.NewFont(item.Font, FontStyle.Bold);
      item.ToolTipText = "Write some VB code to parse non-standard files";

      // The checked state mirrors PerLineParse each time the menu is built.
      var perline = GH_DocumentObject.Menu_AppendItem(menu, "Per Line", Menu_PerLineClicked, true, PerLineParse);
      perline.ToolTipText = "When checked, files will be parsed line by line";
    }

    public void Menu_PerLineClicked(Object sender, EventArgs e)
    {
      // The undo event is recorded before the toggle so that undo restores the previous mode.
      RecordUndoEvent("Per Line");
      PerLineParse = !PerLineParse;
      ExpireSolution(true);
    }

    public void Menu_ParserClicked(Object sender, EventArgs e)
    {
      //Launch the parser window with certain settings.
      var editor = new GH_ScriptEditor(GH_ScriptLanguage.VB, this);
      editor.AddButton(new GH_ShrinkEditorButton());
      editor.AddButton(new GH_FontPickButton());

      editor.RegisterAssemblies(null);
      // Passes the template with the user code spliced in, built by GetCodeBlocks.
      editor.SetSourceCode(ParserCode.GetCodeBlocks());
      GH_EtoUtil.CenterFormOnCursor(editor, true);
      // ParserCodeChanged unsubscribes itself on the first change, so later SourceCodeChanged
      // events from this editor window do not reach this component.
      editor.SourceCodeChanged += ParserCodeChanged;
      editor.Owner = Instances.EtoDocumentEditor;
      editor.Show();
    }

    private void ParserCodeChanged(GH_ScriptEditor sender)
    {
      //Unsubscribe, to stop chain reactions.
      sender.SourceCodeChanged -= ParserCodeChanged;

      //Get the code from the script editor.
      var cb = sender.GetSourceCode();

      //Write it back into this component's logic.
      var new_code = new GH_ParserCode();
      // If the blocks cannot be read back, the current code and parser are kept unchanged.
      if (!new_code.SetCodeBlocks(cb))
        return;

      //Record an undo event, swap the new code in.
      RecordUndoEvent("Parser Code");
      ParserCode = new_code;
      // BeforeSolveInstance sees the null and compiles the new code before the next solution.
      Parser = null; // Force the parser to recompile.

      //Make sure we sync up.
      Application.DoEvents();

      //Trigger an autosave.
      TriggerAutoSave(GH_AutoSaveTrigger.undefined);

      // Expiring the solution runs BeforeSolveInstance, which performs the recompile.
      ExpireSolution(true);
    }
    #endregion

    #region properties
    /// <summary>
    /// The setter also sets Message to "Per Line" or "Total File", so the mode shows on the
    /// component.
    /// </summary>
    public bool PerLineParse
    {
      get { return m_perLineParse; }
      set
      {
        m_perLineParse = value;
        if (m_perLineParse)
          Message = "Per Line";
        else
          Message = "Total File";
      }
    }
    /// <summary>
    /// Starts with the default code; Read replaces it with empty code before loading the stored
    /// lines.
    /// </summary>
    private GH_ParserCode ParserCode { get; set; } = GH_ParserCode.CreateDefaultCode();
    /// <summary>
    /// Null means the next BeforeSolveInstance must compile ParserCode.
    /// </summary>
    public GH_LineParser Parser { get; set; }
    #endregion

    #region code compilation
    /// <summary>
    /// Compiles ParserCode's full source with the VB provider and instantiates the first exported
    /// type that derives from GH_LineParser, returning null if compilation fails or no such type
    /// exists.
    /// </summary>
    private GH_LineParser CompileParser(GH_ParserCode code)
    {
      m_compileErrors.Clear();
      m_compileWarnings.Clear();

      //Define build parameters
      var code_params = new CompilerParameters();
      // A new GUID gives each compile its own file name in the temp folder, because the assembly
      // is written to disk rather than built in memory.
      code_params.OutputAssembly = Path.GetTempPath() + Guid.NewGuid().ToString() + ".dll";
      code_params.GenerateExecutable = false;
      code_params.GenerateInMemory = false;
      code_params.IncludeDebugInformation = true;
      code_params.TreatWarningsAsErrors = false;
      code_params.WarningLevel = 4;

      //Core assemblies
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(GH_PluginUtil)).Location);
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(GH_ISerializable)).Location);
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(Rhino.RhinoApp)).Location);

      //.NET 4.0 default assemblies.
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(ConsoleKey)).Location);
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(DriveType)).Location);            //System.IO
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(ConformanceLevel)).Location);     //System.Xml
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(XComment)).Location);             //System.Xml.Linq
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(System.Linq.Queryable)).Location); //System.Linq
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(ConflictOption)).Location);       //System.Data
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(KnownColor)).Location);           //System.Drawing
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(MemberTypes)).Location);          //System.Reflection
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(ArrayList)).Location);            //System.Collections
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(KeyNotFoundException)).Location); //System.Collections.Generic
      code_params.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(Appearance)).Location);          //System.Windows.Forms

      //Compile the code.
      var code_provider = new Microsoft.VisualBasic.VBCodeProvider();
      // The source is the template with the user lines inserted, so the reported line numbers
      // count template lines as well.
      var results = code_provider.CompileAssemblyFromSource(code_params, ParserCode.GetFullSource());

      //Handle errors and warnings.
      if (results.Errors.Count > 0)
      {
        // Each message is sorted by IsWarning and stored as "Line n: text".
        foreach (CompilerError err in results.Errors)
        {
          if (err.IsWarning)
          {
            m_compileWarnings.Add(string.Format("Line {0}: {1}", err.Line, err.ErrorText));
          }
          else
          {
            m_compileErrors.Add(string.Format("Line {0}: {1}", err.Line, err.ErrorText));
          }
        }
      }

      //Attempt to instantiate the compiled type.
      if (results.Errors.HasErrors || results.CompiledAssembly == null)
        return null;

      var parserType = typeof(GH_LineParser);
      // Only the first matching exported type is used; Activator.CreateInstance needs it to have a
      // public parameterless constructor.
      foreach (var objType in results.CompiledAssembly.GetExportedTypes())
      {
        if (parserType.IsAssignableFrom(objType))
        {
          //Found the exported type!
          var item = Activator.CreateInstance(objType);
          return item as GH_LineParser;
        }
      }

      return null;
    }
    #endregion

    #region file watching
    /// <summary>
    /// Each watcher is deactivated before it is disposed, and then the list is emptied so
    /// AddWatcher starts fresh.
    /// </summary>
    private void ClearWatchers()
    {
      foreach (var watcher in m_watchers)
      {
        watcher.Active = false;
        watcher.Dispose();
      }
      m_watchers.Clear();
    }
    private void AddWatcher(string filename)
    {
      foreach (var watcher in m_watchers)
      {
        // A second iteration naming the same file, in any letter case, reuses the existing
        // watcher.
        if (watcher.Path.Equals(filename, StringComparison.OrdinalIgnoreCase))
        {
          return;
        }
      }

      m_watchers.Add(
        GH_FileWatcher.CreateFileWatcher(
          filename,
          GH_FileWatcherEvents.All,
          FileChanged));
    }
    /// <summary>
    /// Every event type on any watched file expires the solution; the path itself is not used.
    /// </summary>
    private void FileChanged(string file_path)
    {
      ExpireSolution(true);
    }
    #endregion

    #region Parser code
    /// <summary>
    /// Holds the user's lines, builds the compilable source and the editor blocks from the template
    /// resource, and serializes those lines.
    /// </summary>
    private class GH_ParserCode : GH_ISerializable
    {
      /// <summary>
      /// Marker strings found in the template: the start and end markers are removed from their
      /// lines, and the whole line holding the content marker is replaced by the user lines.
      /// </summary>
      private const string ParseLineStart = "{5A4F9E75-052F}";
      private const string ParseLineContent = "{661C96CD-DE31}";
      private const string ParseLineEnd = "{A212044D-CBBF}";
      private readonly List<string> m_code = new List<string>();

      public GH_ParserCode() { }

      /// <summary>
      /// Creates a simple parser that returns a string of the line.
      /// </summary>
      public static GH_ParserCode CreateDefaultCode()
      {
        return new GH_ParserCode
        {
          UserCode =
              {
                  "action = GH_LineParserAction.Include",
                  "Return line",
                  string.Empty,
                  "'Parse the line and return some data that represents the line.",
                  "'If the line cannot be parsed, you can return Nothing and",
                  "'assign a different action.",
                  "'The default implementation is to just return the line itself.",
                  "'If you return types that implement IGH_Goo, this component",
                  "'will work substantially faster.",
                  string.Empty
              }
        };
      }

      public List<string> UserCode { get { return m_code; } }

      public string GetFullSource()
      {
        var raw_template = Resources.Res_TextData.LineParserTemplate;
        // Splitting on both characters with StringSplitOptions.None turns each CRLF into an extra
        // empty entry, so "a\r\nb" becomes "a", "", "b".
        var split_template = raw_template.Split(new[] { '\n', '\r' }, StringSplitOptions.None);

        var sb = new StringBuilder();
        foreach (var line in split_template)
        {
          var mod_line = line;
          // Any other text on the marker line is dropped, since the line itself is never appended.
          if (mod_line.Contains(ParseLineContent))
          {
            foreach (var code_line in UserCode)
              sb.AppendLine(code_line);
            continue;
          }

          if (mod_line.Contains(ParseLineStart))
            mod_line = mod_line.Replace(ParseLineStart, string.Empty);

          if (mod_line.Contains(ParseLineEnd))
            mod_line = mod_line.Replace(ParseLineEnd, string.Empty);

          sb.AppendLine(mod_line);
        }

        return sb.ToString();
      }
      public GH_CodeBlocks GetCodeBlocks()
      {
        var raw_template = Resources.Res_TextData.LineParserTemplate;
        var split_template = raw_template.Split(new[] { '\n', '\r' }, StringSplitOptions.None);

        // Template lines are added with true and user lines with false; MergeConsecutiveBlocks
        // then joins neighbouring lines that share a flag into blocks.
        var code = new GH_CodeBlocks();
        foreach (var line in split_template)
        {
          var mod_line = line;
          if (mod_line.Contains(ParseLineContent))
          {
            foreach (var code_line in UserCode)
              code.Add(code_line, false);
            continue;
          }

          if (mod_line.Contains(ParseLineStart))
            mod_line = mod_line.Replace(ParseLineStart, string.Empty);

          if (mod_line.Contains(ParseLineEnd))
            mod_line = mod_line.Replace(ParseLineEnd, string.Empty);

          code.Add(mod_line, true);
        }
        code.MergeConsecutiveBlocks();

        return code;
      }
      /// <summary>
      /// Returns false without touching UserCode when the blocks are null, empty or have no mutable
      /// block at index 0; otherwise UserCode becomes the lines of that first mutable block.
      /// </summary>
      public bool SetCodeBlocks(GH_CodeBlocks code)
      {
        if (code == null)
          return false;
        if (code.Count == 0)
          return false;
        var cb = code.GetMutableCodeBlock(0);
        if (cb == null)
          return false;

        UserCode.Clear();
        foreach (var line in cb.Lines)
          UserCode.Add(line);

        return true;
      }

      public bool Write(GH_IWriter writer)
      {
        // Stores a count plus one indexed "Line" item per entry, the layout that Read expects.
        writer.SetInt32("LineCount", UserCode.Count);
        for (var i = 0; i <= UserCode.Count - 1; i++)
          writer.SetString("Line", i, UserCode[i]);
        return true;
      }
      public bool Read(GH_IReader reader)
      {
        // Clearing happens first, so a false return leaves the lines read so far: a LineCount of 3
        // with only items 0 and 1 stored leaves two lines.
        UserCode.Clear();
        var count = 0;
        if (!reader.TryGetInt32("LineCount", ref count))
          return false;

        for (var i = 0; i <= count - 1; i++)
        {
          if (!reader.ItemExists("Line", i))
            return false;

          UserCode.Add(reader.GetString("Line", i));
        }
        return true;
      }
    }
    #endregion

    #region (de)serialization
    public override bool Write(GH_IWriter writer)
    {
      // The parser code goes into its own chunk, next to the flag, before the base data.
      var chunk = writer.CreateChunk("UserCode");
      ParserCode.Write(chunk);

      writer.SetBoolean("PerLineParse", PerLineParse);

      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      //Delete the current parser.
      Parser = null;
      // Empty rather than default code, so a file without a UserCode chunk compiles the template
      // with no user lines.
      ParserCode = new GH_ParserCode();

      var chunk = reader.FindChunk("UserCode");
      if (chunk != null)
        ParserCode.Read(chunk);

      // Files without the flag load in per-line mode, and assigning through the property also
      // updates Message.
      PerLineParse = true;
      if (reader.ItemExists("PerLineParse"))
        PerLineParse = reader.GetBoolean("PerLineParse");

      return base.Read(reader);
    }
    #endregion
  }
}
