// Stand-in for Mono's VB compiler command `vbnc` (Debian's Mono has none), which
// Microsoft.VisualBasic.VBCodeProvider runs to compile VB source (the Read File component's line
// parser). It takes the arguments the provider passes (/quiet, /target:, /out:, /r:, options, source
// files), compiles with the Microsoft.CodeAnalysis.VisualBasic package and prints each diagnostic as
// "file (line,column) : Error|Warning id: message", the form the provider reads.
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;

namespace Vbnc
{
  static class Program
  {
    static int Main(string[] args)
    {
      // Like vbnc's own response file, the VB runtime's functions (Left, Mid, Split ...) are imported.
      var parsed = VisualBasicCommandLineParser.Default.Parse(new[] { "/imports:Microsoft.VisualBasic" }.Concat(args), Directory.GetCurrentDirectory(), RuntimeEnvironment.GetRuntimeDirectory());
      var diagnostics = parsed.Errors.ToList();
      if (!parsed.Errors.Any(d => d.Severity == DiagnosticSeverity.Error))
      {
        var references = parsed.ResolveMetadataReferences(new Resolver(parsed.ReferencePaths));
        var trees = parsed.SourceFiles.Select(f => VisualBasicSyntaxTree.ParseText(File.ReadAllText(f.Path), (VisualBasicParseOptions)parsed.ParseOptions, f.Path));
        var compilation = VisualBasicCompilation.Create(Path.GetFileNameWithoutExtension(parsed.OutputFileName), trees, references, (VisualBasicCompilationOptions)parsed.CompilationOptions);
        diagnostics.AddRange(compilation.Emit(Path.Combine(parsed.OutputDirectory, parsed.OutputFileName)).Diagnostics);
      }

      // The provider takes the message from after the last ": ", so a colon within it is kept with a no-break space.
      foreach (var d in diagnostics.Where(d => d.Severity >= DiagnosticSeverity.Warning))
      {
        var span = d.Location.GetMappedLineSpan();
        Console.WriteLine("{0} ({1},{2}) : {3} {4}: {5}", span.IsValid ? span.Path : "vbnc", span.StartLinePosition.Line + 1,
          span.StartLinePosition.Character + 1, d.Severity == DiagnosticSeverity.Error ? "Error" : "Warning", d.Id, d.GetMessage().Replace(": ", ":\u00a0"));
      }
      return diagnostics.Any(d => d.Severity == DiagnosticSeverity.Error) ? 1 : 0;
    }

    /// <summary>Finds a referenced assembly as a path, or by name in the framework and /libpath folders.</summary>
    sealed class Resolver : MetadataReferenceResolver
    {
      readonly ImmutableArray<string> m_folders;

      public Resolver(ImmutableArray<string> folders) { m_folders = folders; }

      public override ImmutableArray<PortableExecutableReference> ResolveReference(string reference, string baseFilePath, MetadataReferenceProperties properties)
      {
        var path = new[] { reference }.Concat(m_folders.Select(f => Path.Combine(f, reference))).FirstOrDefault(File.Exists);
        return path == null ? ImmutableArray<PortableExecutableReference>.Empty : ImmutableArray.Create(MetadataReference.CreateFromFile(path, properties));
      }

      public override bool Equals(object other) { return ReferenceEquals(this, other); }

      public override int GetHashCode() { return 0; }
    }
  }
}
