/*
 * Eto window that shows help HTML in an embedded WebView and can be dragged by its title label.
 * Each instance adds itself to a shared static list when it loads and removes itself when it
 * closes, so CloseAllPopupDialogs can reach every open popup. LoadObject reads an object's help
 * source and shows it either as inline HTML or, after a "GOTO:" prefix, as a remote address.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.HTML
{
  public class GH_HtmlHelpPopup : Form
  {

    /// <summary>
    /// Shared by all instances; it holds only popups that have loaded and not yet closed.
    /// </summary>
    protected static List<GH_HtmlHelpPopup> m_help_forms = new List<GH_HtmlHelpPopup>();

    /// <summary>
    /// Handlers are hooked before InitializeComponent, and reading BrowserControl here creates the
    /// WebView, which the StackLayoutItem flag lets expand to fill the window.
    /// </summary>
    public GH_HtmlHelpPopup()
    {
      this.Closed += GH_HTMLHelpPopup_FormClosed;
      this.Load += GH_HtmlHelpPopup_Load;
      InitializeComponent();
      Content = new StackLayout {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Items =
        {
          new StackLayoutItem(BrowserControl,true)
        }
      };
    }

    private void GH_HtmlHelpPopup_Load(object sender, EventArgs e)
    {
      Register(this);
    }

    private void GH_HTMLHelpPopup_FormClosed(object sender, EventArgs e)
    {
      UnRegister(this);
    }

    /// <summary>
    /// Drag state: whether a drag is active, the mouse position at press, and the window location
    /// at press.
    /// </summary>
    protected bool m_Dragging;
    protected Eto.Drawing.PointF m_DragStart;
    protected Eto.Drawing.Point m_FormStart;

    private void lblClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Only the primary button starts a drag and records both start points; any other button
    /// cancels a drag.
    /// </summary>
    private void lblBar_MouseDown(object sender, Eto.Forms.MouseEventArgs e)
    {
      switch (e.Buttons)
      {
        case MouseButtons.Primary:
          this.m_Dragging = true;
          this.m_DragStart = Mouse.Position;
          this.m_FormStart = this.Location;
          break;

        default:
          this.m_Dragging = false;
          break;
      }
    }

    /// <summary>
    /// The new location is the start location plus the mouse movement since the press: window at
    /// (100,100), press at (150,110), mouse now at (170,130) gives (120,120), rounded to whole
    /// pixels.
    /// </summary>
    private void lblBar_MouseMove(object sender, Eto.Forms.MouseEventArgs e)
    {
      if (!this.m_Dragging)
        return;
      switch (e.Buttons)
      {
        case MouseButtons.Primary:
          var delta = Mouse.Position - this.m_DragStart;
          var loc = (PointF)this.m_FormStart + delta;
          this.Location = Point.Round(loc);
          break;

        default:
          this.m_Dragging = false;
          break;
      }
    }

    private void lblBar_MouseUp(object sender, Eto.Forms.MouseEventArgs e)
    {
      this.m_Dragging = false;
    }

    /// <summary>
    /// Converts the WinForms form to an Eto window and sets it as owner before showing.
    /// </summary>
    public void Show(System.Windows.Forms.Form form)
    {
      var win = EtoExtensions.ToEto(form);
      Show(win);
    }

    public void Show(Window owner)
    {
      this.Owner = owner;
      this.Show();
    }

    public void SetLocation(System.Drawing.Point pt)
    {
      GH_EtoUtil.CenterFormOnCursor(this, true);
    }

    protected static void Register(GH_HtmlHelpPopup nForm)
    {
      m_help_forms.Add(nForm);
    }

    protected static void UnRegister(GH_HtmlHelpPopup nForm)
    {
      m_help_forms.Remove(nForm);
    }
    public static List<GH_HtmlHelpPopup> RegisteredForms
    {
      get
      {
        return m_help_forms;
      }
    }

    /// <summary>
    /// Closing raises Closed, which calls UnRegister and changes m_help_forms, so the loop runs
    /// over a copy; a foreach over the shared list itself would throw InvalidOperationException.
    /// </summary>
    public static void CloseAllPopupDialogs()
    {
      List<GH_HtmlHelpPopup> list = new List<GH_HtmlHelpPopup>();
      list.AddRange(m_help_forms);
      foreach (var item in list)
      {
        if(item != null)
        {
          item.Close();
        }
      }
      m_help_forms.Clear();
      list.Clear();
    }

    /// <summary>
    /// Created lazily on first access with a fixed size and the browser context menu turned off.
    /// </summary>
    private WebView m_runtime_webbrowser = null;
    public WebView BrowserControl
    {
      get
      {
        if (m_runtime_webbrowser == null)
        {
          m_runtime_webbrowser = new WebView();
          m_runtime_webbrowser.Size = new Size(375, 452);
          m_runtime_webbrowser.BrowserContextMenuEnabled = false;
        }
        return m_runtime_webbrowser;
      }
    }

    /// <summary>
    /// A null or empty help source shows a message and returns false. The prefix test ignores case,
    /// and the first five characters are then removed; new Uri throws UriFormatException if the
    /// remainder is not an absolute URI.
    /// </summary>
    public bool LoadObject(GH_DocumentObject obj)
    {
      string text = obj.HtmlHelp_Source();
      if (string.IsNullOrEmpty(text))
      {
        MessageBox.Show("We're sorry. Help is not yet available for this object", "Help: " + this.Title, MessageBoxType.Information);
        return false;
      }
      if (text.ToUpperInvariant().StartsWith("GOTO:"))
      {
        text = text.Substring(5);
        this.LoadRemoteHTML(text);
      }
      else
      {
        this.LoadHTML(text);
      }
      return true;
    }
    public void LoadHTML(string syntax)
    {
     BrowserControl.LoadHtml(syntax);
    }
    public void LoadHTML(GH_HtmlFormatter syntax)
    {
      BrowserControl.LoadHtml(syntax.HtmlFormat());
    }
    public void LoadRemoteHTML(string uri)
    {
      BrowserControl.Url = new Uri(uri);
    }

    private void InitializeComponent()
    {
      this.lblBar = new Eto.Forms.Label();
      this.lblClose = new Eto.Forms.Label();

      this.lblBar.TextColor = Eto.Drawing.SystemColors.HighlightText;
      this.lblBar.Text = "Grasshopper Help";
      this.lblClose.Text = "X";

      this.WindowStyle = WindowStyle.Default;
      this.Maximizable = false;
      this.Minimizable = false;
      this.ShowInTaskbar = false;
      this.Title = "Grasshopper Help";
    }

    private Label withEventsField_lblBar;
    /// <summary>
    /// The setter moves the three mouse handlers from the old label to the new one, so assigning a
    /// label in InitializeComponent is enough to wire up dragging.
    /// </summary>
    internal Eto.Forms.Label lblBar
    {
      get
      {
        return withEventsField_lblBar;
      }
      set
      {
        if (withEventsField_lblBar != null)
        {
          withEventsField_lblBar.MouseDown -= lblBar_MouseDown;
          withEventsField_lblBar.MouseMove -= lblBar_MouseMove;
          withEventsField_lblBar.MouseUp -= lblBar_MouseUp;
        }
        withEventsField_lblBar = value;
        if (withEventsField_lblBar != null)
        {
          withEventsField_lblBar.MouseDown += lblBar_MouseDown;
          withEventsField_lblBar.MouseMove += lblBar_MouseMove;
          withEventsField_lblBar.MouseUp += lblBar_MouseUp;
        }
      }
    }
    private Label withEventsField_lblClose;
    /// <summary>
    /// Closing happens on MouseUp over the label, and the same detach-then-attach rule applies when
    /// the label is replaced.
    /// </summary>
    internal Eto.Forms.Label lblClose
    {
      get
      {
        return withEventsField_lblClose;
      }
      set
      {
        if (withEventsField_lblClose != null)
        {
          withEventsField_lblClose.MouseUp -= lblClose_Click;
        }
        withEventsField_lblClose = value;
        if (withEventsField_lblClose != null)
        {
          withEventsField_lblClose.MouseUp += lblClose_Click;
        }
      }
    }
  }
}
