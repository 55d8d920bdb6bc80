namespace Grasshopper.GUI
{
  using System;
  using System.Collections.ObjectModel;

  /// <summary>
  /// Dialog which displays an assertion message together with the call stack.
  /// </summary>
  public class GH_ASSERT_DIALOG : Eto.Forms.Dialog<bool>
  {
    /// <summary>
    /// ErrorInfo contains information about a single stack frame.
    /// </summary>
    class ErrorInfo
    {
      public ErrorInfo() { }

      /// <summary>
      /// The method that has been called.
      /// </summary>
      public string Method { get; set; }

      /// <summary>
      /// The source code file of the method that has been called.
      /// </summary>
      public string File { get; set; }
    }

    #region Generated Code
    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.ImageView pnlIconError;
    internal Eto.Forms.Label lblMessage;
    internal Eto.Forms.Label lblStackInfo;
    internal Eto.Forms.GridView lstStack;
    internal Eto.Forms.CheckBox chkIgnore;
    internal Eto.Forms.ImageView pnlIconWarning;
    internal Eto.Forms.Label lblVersion;
    #endregion Generated Code

    /// <summary>
    /// All the stack frames that have been collected.
    /// </summary>
    private ObservableCollection<ErrorInfo> errors = new ObservableCollection<ErrorInfo>();

    /// <summary>
    /// The identifier of the assert, empty by default.
    /// </summary>
    private Guid m_uuid = Guid.Empty;

    /// <summary>
    /// Main constructor for the GH_ASSERT_DIALOG class.
    /// </summary>
    public GH_ASSERT_DIALOG()
    {
      InitializeComponent();
      // The grid is bound to the observable collection, so frames added later through AddFrame
      // show up without rebinding.
      this.lstStack.DataStore = this.errors;
      this.lblVersion.Text = Versioning.VersionString;
    }

    /// <summary>
    /// The text of the assert message.
    /// </summary>
    public string Message
    {
      get { return this.lblMessage.Text; }
      set { this.lblMessage.Text = value; }
    }

    /// <summary>
    /// The UUID of the assert.
    /// </summary>
    public Guid GUID
    {
      get { return this.m_uuid; }
      set
      {
        this.m_uuid = value;
        // The "do not show again" option only makes sense for an assert with an identity, so it is
        // hidden for Guid.Empty.
        if (this.m_uuid == Guid.Empty)
        {
          this.chkIgnore.Visible = false;
        }
        else
        {
          this.chkIgnore.Visible = true;
        }
      }
    }

    /// <summary>
    /// Adds a new stack frame entry.
    /// </summary>
    public void AddFrame(string method, string type, string file, string line)
    {
      // Method is shown as "Type.Method()". File and line are joined with no separator, so the
      // caller must supply any delimiter: file "a.cs" with line ":42" gives "a.cs:42".
      var item = new ErrorInfo
      {
        Method = string.Format("{0}.{1}()", type, method),
        File = string.Format("{0}{1}", file, line),
      };

      this.errors.Add(item);
    }

    /// <summary>
    /// Creates and lays out the controls of the dialog.
    /// </summary>
    private void InitializeComponent()
    {
        this.chkIgnore = new Eto.Forms.CheckBox();
        this.btnOK = new Eto.Forms.Button();
        this.lblMessage = new Eto.Forms.Label();
        this.pnlIconWarning = new Eto.Forms.ImageView();
        this.pnlIconError = new Eto.Forms.ImageView();
        this.lblStackInfo = new Eto.Forms.Label();
        this.lstStack = new Eto.Forms.GridView();
        this.lblVersion = new Eto.Forms.Label();
        
        // 
        // chkIgnore
        //
        this.chkIgnore.Text = "Do not show this message again";

        //
        // btnOK
        //
        this.btnOK.Text = "Close";
        this.btnOK.Click += (sender, e) => { this.Close(true); };
        //
        // lblMessage
        //
        this.lblMessage.Text = "Assert message";
        
        // 
        // pnlIconWarning
        // 
        this.pnlIconWarning.Image = Grasshopper.EtoResources.Res_SignalIcons.Warning_40x40;
        
        // 
        // pnlIconError
        // 
        this.pnlIconError.Image = Grasshopper.EtoResources.Res_SignalIcons.Error_40x40;
        // 
        // lblStackInfo
        // 
        this.lblStackInfo.Text = "Breakpoint call stack information:";
        this.lblStackInfo.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
        this.lblStackInfo.TextColor = Eto.Drawing.Colors.DarkGray;
        //
        // Content
        //
        {
          // 
          // lstStack
          // 
          this.lstStack.Size = new Eto.Drawing.Size(757, 234);
          this.lstStack.Columns.Add(new Eto.Forms.GridColumn
          {
            HeaderText = "Method",
            DataCell = new Eto.Forms.TextBoxCell { Binding = Eto.Forms.Binding.Property((ErrorInfo m) => m.Method) }
          });
          this.lstStack.Columns.Add(new Eto.Forms.GridColumn
          {
            HeaderText = "File",
            DataCell = new Eto.Forms.TextBoxCell { Binding = Eto.Forms.Binding.Property((ErrorInfo m) => m.File) }
          });
          // 
          // lblVersion
          // 
          this.lblVersion.Text = "<version>";
          this.lblVersion.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
          this.lblVersion.TextAlignment = Eto.Forms.TextAlignment.Right;
          this.lblVersion.TextColor = Eto.Drawing.Colors.DarkGray;
          // 
          // GH_ASSERT_DIALOG
          //
          this.Minimizable = false;
          this.Maximizable = false;
          this.Resizable = true;
          this.MinimumSize = new Eto.Drawing.Size(300, 200);
          this.Padding = new Eto.Drawing.Padding(5);
          this.Title = "Grasshopper breakpoint";
          this.DefaultButton = this.AbortButton = this.btnOK;
          this.Content = new Eto.Forms.StackLayout
          {
              Spacing = 5,
              HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
              Items =
              {
                  new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout // with horizontal orientation
                  {
                      Orientation = Eto.Forms.Orientation.Horizontal,
                      Items =
                      {
                          // error icon
                          Eto.Forms.TableLayout.AutoSized(this.pnlIconError, padding: 10, centered: true), 
                          // message text
                          new Eto.Forms.StackLayoutItem(new Eto.Forms.Panel
                          {
                              Content = this.lblMessage,
                              MinimumSize = new Eto.Drawing.Size(677, 50)
                          }, expand: true),
                          // warning icon
                          Eto.Forms.TableLayout.AutoSized(this.pnlIconWarning, padding: 10, centered: true)
                      }
                  }),
                  new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout // and another stack with horizontal orientation
                  {
                      Orientation = Eto.Forms.Orientation.Horizontal,
                      Items =
                      {
                          // "breakpoint call stack info" label (left aligned)
                          this.lblStackInfo,
                          // expanding spacer
                          null,
                          // version string (right aligned)
                          this.lblVersion
                      }
                  }),
                  // the gridview
                  new Eto.Forms.StackLayoutItem(this.lstStack, expand: true),
                  // OK button (AbortButton)
                  new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout // mostly to right-align the button
                  {
                      Orientation = Eto.Forms.Orientation.Horizontal,
                      VerticalContentAlignment = Eto.Forms.VerticalAlignment.Center,
                      Items =
                      {
                          // checkbox
                          this.chkIgnore,
                          // expanding spacer
                          null,
                          this.btnOK
                      }
                  })
              }
          };
        }
    }

    /// <summary>
    /// Closes the dialog.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      this.Close(true);
    }
  }
}
