/*
 * User control that pairs a masked text box with a small panel that toggles masking and draws a
 * show/hide icon. When a key is set, each change of the text, the Password property or the Key
 * property derives a key from the text through GH_Cluster.CreateKey and compares it with the
 * stored one. A match restores the normal text colour and raises ValidPasswordEntered, while a
 * mismatch turns the text red. Size changes lay the text box out beside the panel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public class GH_PasswordBox : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Reference key, only ever stored and handed out as copies through Key, so outside code cannot
    /// change it in place.
    /// </summary>
    private byte[] m_key;

    #region UI Code
    private IContainer components;
    private GH_DoubleBufferedPanel _ShowCharPanel;

    private GH_DoubleBufferedPanel ShowCharPanel
    {
      get
      {
        return this._ShowCharPanel;
      }
      // Unhooks the handlers from the previous panel before hooking them to the new one. The
      // removals work because delegates for the same method on the same instance compare equal.
      set
      {
        MouseEventHandler handler1 = new MouseEventHandler(this.ShowCharPanel_MouseDown);
        EventHandler handler2 = new EventHandler(this.ShowCharPanel_MouseEnter);
        EventHandler handler3 = new EventHandler(this.ShowCharPanel_MouseLeave);
        PaintEventHandler handler4 = new PaintEventHandler(this.ShowCharPanel_Paint);
        if (this._ShowCharPanel != null)
        {
          this._ShowCharPanel.MouseDown -= handler1;
          this._ShowCharPanel.MouseEnter -= handler2;
          this._ShowCharPanel.MouseLeave -= handler3;
          this._ShowCharPanel.Paint -= handler4;
        }
        this._ShowCharPanel = value;
        if (this._ShowCharPanel != null)
        {
          this._ShowCharPanel.MouseDown += handler1;
          this._ShowCharPanel.MouseEnter += handler2;
          this._ShowCharPanel.MouseLeave += handler3;
          this._ShowCharPanel.Paint += handler4;
        }
      }
    }

    private TextBox _PasswordBox;

    private TextBox PasswordBox
    {
      get
      {
        return this._PasswordBox;
      }
      set
      {
        EventHandler handler = new EventHandler(this.PasswordBox_TextChanged);
        if (this._PasswordBox != null)
          this._PasswordBox.TextChanged -= handler;
        this._PasswordBox = value;
        if (this._PasswordBox == null)
          return;
        this._PasswordBox.TextChanged += handler;
      }
    }

    internal ToolTip ToolTip;

    public GH_PasswordBox()
    {
      this.SizeChanged += new EventHandler(this.GH_PasswordBox_SizeChanged);
      this.EnabledChanged += new EventHandler(this.GH_PasswordBox_EnabledChanged);
      Load += new EventHandler(this.GH_PasswordBox_Load);
      InitializeComponent();
    }

    void GH_PasswordBox_Load(object sender, EventArgs e)
    {
      this.PasswordBox.BorderStyle = BorderStyle.None;
      this.PasswordBox.TextAlign = HorizontalAlignment.Center;
      // Raising SizeChanged here reruns the layout after the text box has lost its border, since
      // its height may differ from the designer's.
      OnSizeChanged(new EventArgs());
    }

    void GH_PasswordBox_EnabledChanged(object sender, EventArgs e)
    {
      if (this.Enabled)
        this.BackColor = SystemColors.Window;
      else
        this.BackColor = SystemColors.Control;

      // Both children take the same colour so the control reads as one field whether enabled or
      // not.
      this.PasswordBox.BackColor = this.BackColor;
      this.ShowCharPanel.BackColor = this.BackColor;
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      ShowCharPanel = new GH_DoubleBufferedPanel();
      PasswordBox = new TextBox();
      ToolTip = new ToolTip(components);
      SuspendLayout();
      ShowCharPanel.Dock = DockStyle.Right;
      ShowCharPanel.Location = new Point(256, 0);
      ShowCharPanel.Name = "ShowCharPanel";
      ShowCharPanel.Size = new Size(26, 30);
      ShowCharPanel.TabIndex = 0;
      ToolTip.SetToolTip(ShowCharPanel, "Click to hide or show the actual password characters");
      PasswordBox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
      PasswordBox.Location = new Point(3, 3);
      PasswordBox.Name = "PasswordBox";
      PasswordBox.Size = new Size(166, 22);
      PasswordBox.TabIndex = 1;
      PasswordBox.UseSystemPasswordChar = true;
      ToolTip.AutoPopDelay = 32000;
      ToolTip.InitialDelay = 500;
      ToolTip.ReshowDelay = 100;
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = SystemColors.Window;
      BorderStyle = BorderStyle.FixedSingle;
      Controls.Add(PasswordBox);
      Controls.Add(ShowCharPanel);
      Name = nameof (GH_PasswordBox);
      Size = new Size(282, 30);
      ResumeLayout(false);
      PerformLayout();
    }

    private void ShowCharPanel_MouseDown(object sender, MouseEventArgs e)
    {
      // Clicking flips masking, and the repaint makes the icon follow the new state.
      PasswordBox.UseSystemPasswordChar = !PasswordBox.UseSystemPasswordChar;
      this.ShowCharPanel.Refresh();
    }

    private void ShowCharPanel_MouseEnter(object sender, EventArgs e)
    {
      this.ShowCharPanel.Refresh();
    }

    private void ShowCharPanel_MouseLeave(object sender, EventArgs e)
    {
      this.ShowCharPanel.Refresh();
    }

    private void ShowCharPanel_Paint(object sender, PaintEventArgs e)
    {
      // Clear the background
      e.Graphics.Clear(this.BackColor);

      // Draw the highlight if applicable
      var bounds = ShowCharPanel.ClientRectangle;
      // Shrinks the area by one pixel on each side and then one more in width and height, so a
      // 26x30 client area becomes origin 1,1 with size 23x27.
      bounds.Inflate(-1, -1);
      bounds.Width--;
      bounds.Height--;
      // The cursor is tested at paint time rather than tracked, which is why the enter and leave
      // handlers only trigger repaints.
      if (ShowCharPanel.ClientRectangle.Contains(ShowCharPanel.PointToClient(Cursor.Position)))
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, bounds, 0);

      // Draw the icon
      Bitmap icon = null;
      if (PasswordBox.UseSystemPasswordChar)
      {
        icon = Res_GUI.LayoutInvisible_20x20;
      }
      else
      {
        icon = Res_GUI.LayoutVisible_20x20;
      }
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, bounds, icon);
    }
    #endregion

    public event ValidPasswordEnteredEventHandler ValidPasswordEntered;
    public delegate void ValidPasswordEnteredEventHandler(object sender, EventArgs e);

    private void EvaluatePassword()
    {
      // With no key there is nothing to check against, so the colour is reset and no event fires.
      if (m_key == null)
      {
        PasswordBox.ForeColor = SystemColors.ControlText;
        return;
      }

      byte[] key = GH_Cluster.CreateKey(Password);
      if (GH_Cluster.DoKeysMatch(m_key, key))
      {
        PasswordBox.ForeColor = SystemColors.ControlText;
        // The event fires on every matching evaluation, so setting Key or Password again, or
        // retyping matching text, raises it again.
        if (this.ValidPasswordEntered != null)
          this.ValidPasswordEntered(this, new EventArgs());
      }
      else
      {
        PasswordBox.ForeColor = Color.Red;
      }
    }

    public string Password
    {
      get { return PasswordBox.Text; }
      set { PasswordBox.Text = value;
      this.EvaluatePassword();
      }
    }

    public byte[] Key
    {
      get
      {
        if (m_key == null)
          return null;

        return (byte[]) m_key.Clone();
      }
      set
      {
        // Null clears the key; otherwise a copy is stored. Evaluation reruns so the text colour
        // reflects the new key at once.
        if (value == null)
          m_key = null;
        else
          m_key = (byte[]) value.Clone();

        this.EvaluatePassword();
      }
    }

    private void PasswordBox_TextChanged(object sender, EventArgs e)
    {
      EvaluatePassword();
    }



    private void GH_PasswordBox_SizeChanged(object sender, EventArgs e)
    {
      int panel_left = this.ClientRectangle.X;
      int panel_right = this.ShowCharPanel.Left - 2;
      // Centres the text box vertically and stretches it from the left edge to two pixels short of
      // the panel. With a client height of 28 and a box height of 20, the top is 4.
      int panel_top = (this.ClientSize.Height - this.PasswordBox.Height) / 2;
      this.PasswordBox.SetBounds(panel_left, panel_top, panel_right - panel_left, this.PasswordBox.Height);
    }
  }
}
