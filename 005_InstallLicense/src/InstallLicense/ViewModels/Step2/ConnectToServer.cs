///////////////////////////////////////////////////////////////////////////////
// ConnectToServer.cs
///////////////////////////////////////////////////////////////////////////////
using Eto.Forms;
using InstallLicense.ViewModels.Step3;
using Newtonsoft.Json;
using Rhino;
using Rhino.UI;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace InstallLicense.ViewModels.Step2
{
  /// <summary>
  /// A WebClient whose requests each get a timeout in milliseconds, 30000 by default, set in
  /// GetWebRequest before the request is returned.
  /// </summary>
  public class TimedWebClient : WebClient
  {
    public TimedWebClient()
    {
      this.Timeout = 30000;
    }

    public TimedWebClient(int timeoutMilliseconds)
    {
      this.Timeout = timeoutMilliseconds;
    }

    public int Timeout { get; set; }

    protected override WebRequest GetWebRequest(Uri address)
    {
      WebRequest request = base.GetWebRequest(address);
      request.Timeout = this.Timeout;
      return request;
    }
  }

  public class ConnectToServer : BaseValidationStep
  {
    public ConnectToServer(ValidateData data)
      : base(data)
    {
      Title = Localization.LocalizeString("Connecting to Validation Server", 27);
      Text = Localization.LocalizeString("Please wait...", 28);
    }

    /// <summary>
    /// Sends a HEAD request and returns true only for a 200 response. Other status codes, timeouts
    /// and connection errors all return false.
    /// </summary>
    async Task<bool> IsServerReachable(string url, HttpClient client)
    {
      HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Head, url);
      try
      {
        var response = await client.SendAsync(message);
        if (response.StatusCode == HttpStatusCode.OK)
        {
          return true;
        }
      }
      catch { }

      return false;
    }

    /// <summary>
    /// Starts all four probes at once on one client with a 10-second timeout, so the total wait is
    /// about one timeout and not four. It returns a validation server base URL, the marker "online"
    /// when only a public site answered, or null when nothing answered.
    /// </summary>
    async Task<string> HitServers()
    {
      using (HttpClient client = new HttpClient())
      {
        client.Timeout = new TimeSpan(0, 0, 10);
        Task<bool> task1 = IsServerReachable("http://www.google.com", client);
        Task<bool> task2 = IsServerReachable("http://www.baidu.com", client);
        Task<bool> task3 = IsServerReachable("https://api.validation.example/ping", client);
        Task<bool> task4 = IsServerReachable("http://api.validation.example/ping", client);

        bool googleOnline = await task1;
        bool baiduOnline = await task2;
        bool secureServerResponded = await task3;
        bool serverResponded = await task4;

        // Order of logic is important here. We want to use the secure server if it was reachable.
        // Then we want to use the non-secure server if it was reachble.
        // If neither of the validation servers were reachable, then test to see if the client was able
        // to get to the public Internet via Google or via Baidu.
        if (secureServerResponded)
          {
          return "https://api.validation.example";
          }
        else if (serverResponded)
          {
          return "http://api.validation.example";
          }
        else if(googleOnline)
          {
          return "online";
          }
        else if (baiduOnline)
          {
          return "online";
          }

        // We cannot talk to the server
        return null;
      }
    }

    /// <summary>
    /// The method is async void, so navigation happens after the probes finish, without blocking
    /// the UI thread. The result chooses the next step: no connection, validation server down, or a
    /// server URL to store.
    /// </summary>
    public async override void OnShown()
    {
      string url = await HitServers();
      if (string.IsNullOrEmpty(url))
      {
        Controller.Push(new ServerNotFoundStep(Data));
        return;
      }
      if (url == "online")
      {
        // The stored ValidationServer is left as it was, because neither validation server
        // answered.
        Controller.Push(new ValidationServerDown(Data, Data.ValidationServer));
        return;
      }
      Data.ValidationServer = url;
      // A license that needs an upgrade key asks for it before registration continues.
      if(Data.RequireUpgradeKey)
      {
        Controller.Push(new EnterUpgradeKey(Data));
      }
      else
      {
        Controller.Push(new Registration1(Data));
      }
    }

    public override Control GetMainContent()
    {
      // The null row sits between the label and the indeterminate progress bar and acts as an
      // empty spacer row.
      TableLayout layout = new TableLayout(
        new Label { Text = Text },
        null,
        new ProgressBar { Indeterminate = true });
      return layout;
    }

    public override BaseValidationStep GetNextStep()
    {
      return new EnterEmail(Data);
    }
  }
}
