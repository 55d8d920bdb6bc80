/*
 * Answers HTTP requests from a local editor on localhost, at a port read from a callback. Each
 * request goes to a handler picked by the end of its URL path; the handler reads a JSON body and
 * writes a UTF-8 reply. Start turns the listener's repeated asynchronous waits into one shared
 * observable with one subscription per route, and Stop disposes them. Search paths are not stored
 * here: the getter, default-getter and setter callbacks from GetInstance are called on each
 * request.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Rhino;
using System.IO;
using System.Text;
using RhinoDLR_Python;
using System.Reflection;
using System.Xml.Serialization;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rhino.Commands;

namespace RhinoPythonHost
{
  public class RhinoHttpListener
  {

    readonly HttpListener m_listener;
    /// <summary>
    /// Holds one subscription per route so Stop can dispose them all and a later Start can add
    /// fresh ones.
    /// </summary>
    readonly List<IDisposable> m_subscriptions = new List<IDisposable>();
    Func<List<string>> m_get_search_paths;
    Func<List<string>> m_get_default_search_paths;
    Action<List<string>> m_set_search_paths;
    Func<int> m_get_port_number;

    RhinoHttpListener(Func<int> getPortNumber, Func<List<string>> getSearchPaths, Func<List<string>> getDefaultSearchPaths, Action<List<string>> setSearchPaths)
    {
      m_listener = new HttpListener();
      m_get_search_paths = getSearchPaths;
      m_get_default_search_paths = getDefaultSearchPaths;
      m_set_search_paths = setSearchPaths;
      m_get_port_number = getPortNumber;
    }

    static RhinoHttpListener m_instance;
    /// <summary>
    /// Only the first call's callbacks are kept; later calls return the existing instance and
    /// ignore their arguments.
    /// </summary>
    public static RhinoHttpListener GetInstance(Func<int> getPortNumber, Func<List<string>> getSearchPaths, Func<List<string>> getDefaultSearchPaths, Action<List<string>> setSearchPaths)
    {
      if (m_instance == null)
        m_instance = new RhinoHttpListener(getPortNumber, getSearchPaths, getDefaultSearchPaths, setSearchPaths);
      return m_instance;
    }

    public void Start()
    {
      if (!m_listener.IsListening)
      {
        // The port callback is read on each start, so a changed port takes effect after Stop and
        // then Start.
        var httpAddress = string.Format("http://localhost:{0}/", m_get_port_number());
        m_listener.Prefixes.Clear();
        m_listener.Prefixes.Add(httpAddress);
        m_listener.Start();

        // Each run awaits one incoming context. Repeat begins the next wait once one arrives, and
        // Retry resubscribes after an error. Publish with RefCount lets every route subscription
        // share a single wait rather than each starting its own.
        var listener = Observable.FromAsync(
          () => Task.Factory.FromAsync(new Func<AsyncCallback, object, IAsyncResult>(m_listener.BeginGetContext), new Func<IAsyncResult, HttpListenerContext>(m_listener.EndGetContext), null)
        ).Repeat()
         .Retry()
         .Publish()
         .RefCount();

        // Routes match by suffix, so a path such as /a/getcompletiondata reaches the same handler
        // as /getcompletiondata.
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("getcompletiondata")).Subscribe(ctx =>
        {
          CompletionDataResponse(ctx);
        }));
        // Script runs are moved to the synchronization context that was current when Start ran;
        // the other routes run on whatever thread delivered the context.
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("runpythonscriptfile")).ObserveOn(SynchronizationContext.Current).Subscribe(ctx =>
        {
          RunPythonScriptResponse(ctx);
        }));
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("ping")).Subscribe(ctx =>
        {
          IsListeningResponse(ctx);
        }));
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("getdocstring")).Subscribe(ctx =>
        {
          DocStringResponse(ctx);
        }));
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("getpythonsearchpaths")).Subscribe(ctx =>
        {
          GetPythonSearchPathsResponse(ctx);
        }));
        m_subscriptions.Add(listener.Where(ctx => ctx.Request.Url.AbsolutePath.EndsWith("setpythonsearchpaths")).Subscribe(ctx =>
        {
          SetPythonSearchPathsResponse(ctx);
        }));

        RhinoApp.WriteLine("Listening for Atom editor requests on port {0} ...", m_get_port_number());
      }
      else
        RhinoApp.WriteLine("This instance of Rhino is already listening for Atom editor requests.  No action taken.");
    }

    public void IsListeningResponse(HttpListenerContext context)
    {
      // The assembly path is searched for an app bundle name, with the WIP name tested first. Body
      // is cut just after that name, so /Applications/RhinoWIP.app/Contents/x gives
      // /Applications/RhinoWIP.app.
      const string release_app_folder = "Rhinoceros.app";
      const string wip_app_folder = "RhinoWIP.app";

      var isListeningData = new { Body = "Talk to me" , Source = String.Empty};

      string path = Assembly.GetAssembly(this.GetType()).Location;

      var appFolder = string.Empty;
      if (path.Contains(wip_app_folder)) appFolder = wip_app_folder;
      else if (path.Contains(release_app_folder)) appFolder = release_app_folder;

      if (appFolder != String.Empty) isListeningData = new { Body = path.Substring(0, path.IndexOf(appFolder) + appFolder.Length), Source = "Assembly path" };
      else
      {
        // With no bundle in the path, a Debug build under Xcode's DerivedData is used only if
        // exactly one MacRhino-* folder exists and its Debug app folder exists. Otherwise the
        // reply stays "Talk to me" with an empty Source.
        var homeFolder = Environment.GetEnvironmentVariable("HOME");
        if (!string.IsNullOrEmpty(homeFolder))
        {
          var systemLibraryDerivedDataFolder = Path.Combine(homeFolder, @"Library/Developer/Xcode/DerivedData");
          if (Directory.Exists(systemLibraryDerivedDataFolder) && Directory.GetDirectories(systemLibraryDerivedDataFolder, "MacRhino-*").Length == 1)
          {
            systemLibraryDerivedDataFolder = Path.Combine(systemLibraryDerivedDataFolder, Directory.GetDirectories(systemLibraryDerivedDataFolder, "MacRhino-*").First(), @"Build/Products/Debug/Rhinoceros.app");

            if (Directory.Exists(systemLibraryDerivedDataFolder))
            {
              isListeningData = new{Body = systemLibraryDerivedDataFolder, Source = "Hard coded path"};
            }
          }
        }
      }

      writeJsonResponse(context.Response, JsonConvert.SerializeObject(isListeningData));
    }

    public void RunPythonScriptResponse(HttpListenerContext context)
    {
      var returnValue = "Problem running python script file";
      try
      {
        var body = readRequestAsString(context.Request);
        var filePathData = JsonConvert.DeserializeObject<PythonFilePath>(body);
        // Names containing a double quote or a line break are refused because the name is placed
        // inside a quoted command string; a refused or missing name keeps the failure message.
        if (filePathData != null && (filePathData.FileName ?? string.Empty).IndexOfAny(new[] { '"', '\r', '\n' }) < 0)
        {
          RhinoApp.RunScript(string.Format("-_RunPythonScript \"{0}\"", filePathData.FileName), false);
          // Success is read from the last command's result after RunScript returns.
          if (Command.LastCommandResult == Result.Success) returnValue = "Successfully ran script";
        }
      }
      catch (Exception e)
      {
        // Exceptions, such as those from malformed JSON, are added to the failure message, so the
        // caller still gets a reply.
        returnValue = string.Format("{0}: {1}", returnValue,e.Message);
      }

      writeJsonResponse(context.Response, JsonConvert.SerializeObject(new { ReturnValue = returnValue }));

    }

    public void CompletionDataResponse(HttpListenerContext context)
    {
      // The fallback is a bare string, not JSON; completion data is serialized only when the list
      // has entries.
      var completionStr = "no completion data";
      var body = readRequestAsString(context.Request);
      var codeCompleteData = JsonConvert.DeserializeObject<CodeCompleteRequest>(body);
      if (codeCompleteData != null)
      {
        var completionData = CodeComplete.GetCompletionData(m_get_search_paths().ToArray(), codeCompleteData.Lines, codeCompleteData.CaretColumn, codeCompleteData.FileName);
        if (completionData != null && completionData.Count > 0)
          completionStr = JsonConvert.SerializeObject(completionData);
      }
      writeJsonResponse(context.Response, completionStr);
    }

    public void DocStringResponse(HttpListenerContext context)
    {
      // Uses the same request shape as completion but does not pass FileName; a non-empty
      // docstring is wrapped in a Body object.
      var doc_str = "no completion data";
      var body = readRequestAsString(context.Request);
      var codeCompleteData = JsonConvert.DeserializeObject<CodeCompleteRequest>(body);
      if (codeCompleteData != null)
      {
        var docstr = CodeComplete.GetDocString(m_get_search_paths().ToArray(), codeCompleteData.Lines, codeCompleteData.CaretColumn);
        if (!string.IsNullOrEmpty(docstr))
          doc_str = JsonConvert.SerializeObject(new { Body = docstr });
      }
      writeJsonResponse(context.Response, doc_str);
    }

    public void GetPythonSearchPathsResponse(HttpListenerContext context)
    {
      var str = "no python search paths";
      // System entries are the defaults; user entries are current paths that are not defaults. For
      // example, current [a, b, c] with defaults [a] gives a/system, b/user, c/user.
      var paths = m_get_default_search_paths().Select(p => new { Path = p, Source = "system" }).Concat(m_get_search_paths().Except(m_get_default_search_paths()).Select(p => new { Path = p, Source = "user" }));
      str = JsonConvert.SerializeObject(new
      {
        Paths = paths
      });

      writeJsonResponse(context.Response, str);
    }

    public void SetPythonSearchPathsResponse(HttpListenerContext context)
    {
      var str = "python search paths not set";

      var body = readRequestAsString(context.Request);
      var searchPaths = JsonConvert.DeserializeObject<SetPythonSearchPathsRequest>(body);
      if (searchPaths != null)
      {
        // The requested list is compared in order with the full current list, defaults included.
        // When they differ, the stored list becomes the defaults followed by the requested paths,
        // and the Python host is shut down.
        var isNew = !searchPaths.Paths.SequenceEqual(m_get_search_paths());

        if (isNew)
        {
          var paths = m_get_default_search_paths().Concat(searchPaths.Paths).ToList();
          m_set_search_paths(paths);

          RhinoPython.Host.ShutDown();

          str = "ok";
        }
      }
      writeJsonResponse(context.Response, str);
    }

    private string readRequestAsString(HttpListenerRequest request)
    {
      var sb = "";
      // Decodes the body with the encoding the request declares and reads all of it.
      using (var reader = new System.IO.StreamReader(request.InputStream, request.ContentEncoding)) 
        sb = reader.ReadToEnd();
      return sb;
    }

    private void writeJsonResponse(HttpListenerResponse response, string jsonStr)
    {
      byte[] bufferBytes = Encoding.UTF8.GetBytes(jsonStr);
      // Content length is the UTF-8 byte count, which differs from the string length for non-ASCII
      // text; closing the output stream completes the response.
      response.ContentLength64 = bufferBytes.Length;
      System.IO.Stream outputStream = response.OutputStream;
      outputStream.Write(bufferBytes, 0, bufferBytes.Length);
      outputStream.Close();
    }

    public void Stop()
    {
      if (m_listener.IsListening)
      {
        // Disposing every route subscription brings the shared observable's reference count to
        // zero, which ends the repeated waits before the listener stops.
        foreach (var subscription in m_subscriptions) subscription.Dispose();
        m_subscriptions.Clear();
        m_listener.Stop();
        // clear prefixes so that we're running on the current port, regardless if the user changed the port number
        m_listener.Prefixes.Clear();
        RhinoApp.WriteLine("Stopped listening for Atom editor requests ...");
      }
      else
        RhinoApp.WriteLine("Atom editor listener was already stopped.  No action taken ...");
    }

  }

  class PythonFilePath
  {
    public string FileName { get; set; }
  }

  /// <summary>
  /// Body for both completion and docstring requests: the source lines and the caret column.
  /// </summary>
  class CodeCompleteRequest
  {
    public List<string> Lines { get; set; }
    public int CaretColumn { get; set; }
    public string FileName { get; set; }
  }
  class SetPythonSearchPathsRequest
  {
    public List<string> Paths { get; set; }
    public bool RestartScriptEngine { get; set; }
  }

}
