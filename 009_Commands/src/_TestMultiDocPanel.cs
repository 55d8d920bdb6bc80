/*
 * A hidden test command that opens a panel built for a document serial number. The command
 * registers MultiDocPanel once, then opens it by the GUID declared on the class. Each panel
 * creates its own MulitDocPanelModel and binds two text boxes and a message label to it. Rhino's
 * shown, hidden and closing calls each post a numbered message through that model.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace Commands
{
  [CommandStyle(Style.Hidden)]
  public class TestMultiDocPanel : Rhino.Commands.Command
  {
    /// <summary>
    /// Static, so the panel is registered only once however many times the command runs.
    /// </summary>
    static bool g_panel_registered;
    public TestMultiDocPanel()
    {
    }

    public override string EnglishName
    {
      get { return "TestMultiDocPanel"; }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      RegisterPanel();
      // The Guid attribute on MultiDocPanel supplies this id, so it names the type registered just
      // above.
      Guid panel_id = typeof(MultiDocPanel).GUID;
      Panels.OpenPanel(panel_id);
      return Result.Success;
    }

    void RegisterPanel()
    {
      if (g_panel_registered)
        return;

      Panels.RegisterPanel(PlugIn, typeof(MultiDocPanel), "TestMultiDocPanel", null);
      g_panel_registered = true;
    }
  }

  public class MulitDocPanelModel : ViewModel
  {
    /// <summary>
    /// Shared by every model, so message numbers keep rising across panels. If one panel's message
    /// is numbered 1, the next message in any panel is 2.
    /// </summary>
    static int m_message_count;
    string m_text1 = string.Empty;
    string m_text2 = string.Empty;
    string m_message = string.Empty;

    public MulitDocPanelModel(uint documentSerailNumber)
    {
      SerialNumber = documentSerailNumber;
    }

    /// <summary>
    /// Copies only the two texts; the serial number and message stay this model's own.
    /// </summary>
    public void From(MulitDocPanelModel source)
    {
      Text1 = source.Text1;
      Text2 = source.Text2;
    }

    /// <summary>
    /// Raises change events for both texts without altering them, so bound text boxes read their
    /// values again.
    /// </summary>
    public void Refresh()
    {
      RaisePropertyChanged(() => Text1);
      RaisePropertyChanged(() => Text2);
    }

    public string Text1
    {
      get { return m_text1; }
      set { SetProperty(value, ref m_text1, "Text1"); }
    }

    public string Text2
    {
      get { return m_text2; }
      set { SetProperty(value, ref m_text2, "Text2"); }
    }

    public string Message
    {
      get { return m_message; }
      set
      {
        // A null value is treated as empty, and the label shows a numbered text such as
        // "3::PanelShown(...)". Blank values still advance the count but are not written to the
        // command line.
        string message = string.Format("{0}::{1}", ++m_message_count, value ?? string.Empty);
        SetProperty(message, ref m_message, "Message");
        if (!string.IsNullOrWhiteSpace(value))
          RhinoApp.WriteLine(string.Format("{0} :: {1}", Environment.TickCount, value));
      }
    }

    public uint SerialNumber { get; private set; }
  }

  [System.Runtime.InteropServices.Guid("750ea1d6-a559-4596-a961-5fb1de833953")]
  public class MultiDocPanel : Scrollable, IPanel
  {
    public MultiDocPanel(uint documentSerailNumber)
    {
      // The model and the DataContext are one object, so the bindings below and the Panel methods
      // all work on the same model.
      DataContext = ViewModel = new MulitDocPanelModel(documentSerailNumber);
      Text1 = new TextBox();
      Text1.TextBinding.BindDataContext<MulitDocPanelModel>(m => m.Text1);
      Text2 = new TextBox();
      Text2.TextBinding.BindDataContext<MulitDocPanelModel>(m => m.Text2);
      MessageLabel = new Label();
      MessageLabel.TextBinding.BindDataContext<MulitDocPanelModel>(m => m.Message);

      // The trailing null row takes the leftover height, so the rows above stay at the top.
      MainLayout = new TableLayout
      {
        Padding = new Padding(5),
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(new Label{ Text = string.Format("Doc SN: {0}", documentSerailNumber) }),
          new TableRow(Text1),
          new TableRow(Text2),
          new TableRow(MessageLabel),
          null
        }
      };

      Content = MainLayout;
    }

    /// <summary>
    /// Each of these methods only posts a message naming the serial number Rhino passed and the one
    /// this panel was built with, which shows any mismatch.
    /// </summary>
    public void PanelShown(uint documentSerialNumber)
    {
      ViewModel.Message = string.Format("PanelShown({0}) ViewModel({1})", documentSerialNumber, ViewModel.SerialNumber);
    }

    public void PanelHidden(uint documentSerialNumber)
    {
      ViewModel.Message = string.Format("PanelHidden({0}) ViewModel({1})", documentSerialNumber, ViewModel.SerialNumber);
    }

    public void PanelClosing(uint documentSerialNumber)
    {
      ViewModel.Message = string.Format("PanelClosing({0}) ViewModel({1})", documentSerialNumber, ViewModel.SerialNumber);
    }

    public MulitDocPanelModel ViewModel { get; private set; }
    public TableLayout MainLayout { get; set; }
    public TextBox Text1 { get; set; }
    public TextBox Text2 { get; set; }
    public Label MessageLabel { get; set; }
  }
}
