/*
 * Shows a borderless floating window that does not take focus, follows the mouse cursor, and draws
 * the icons of queued object proxies as a grid of 30-pixel tiles, five per row, inside a hatched
 * rounded outline. Callers add proxies with PushProxy and take them back in first-in order with
 * PopProxy. Each change invalidates the form, so Paint works out the window size from the count
 * and redraws. A 30 ms timer, started on Load and disposed on FormClosing, keeps the window next
 * to the cursor and empties the queue while Escape is held. On Windows the background is painted
 * in the transparency key, so only the tiles show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Specialized class that acts as a sheet of ice with GH_Aggregate layout on it
  /// that follows the mouse cursor until the agg is placed, or canceled.
  /// </summary>
  public class GH_ComponentAggregateForm : Form
  {
    #region Components + hacks
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer _Timer;
    [System.Runtime.InteropServices.DllImport("user32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    extern static short GetAsyncKeyState(Keys virtualkey);
    #endregion


    const Int32 RowLength = 5;
    const Int32 TileSize = 30;
    /// <summary>
    /// Holds at most 50 proxies in insertion order, and the grid is laid out in this enumeration
    /// order.
    /// </summary>
    Queue<IGH_ObjectProxy> m_proxies = new Queue<IGH_ObjectProxy>();

    public GH_ComponentAggregateForm()
    {
      Paint += GH_ComponentAggregateForm_Paint;
      FormClosing += GH_ComponentAggregateForm_FormClosing;
      Load += GH_ComponentAggregateForm_Load;
      InitializeComponent();

      // With double buffering and all painting done in WM_PAINT, the frequent resizes and moves
      // are drawn without flashing.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      
    }

    void GH_ComponentAggregateForm_Load(object sender, EventArgs e)
    {
      // Paint clears the background to this colour, so on Windows every pixel outside the tile
      // outline becomes see-through. This replaces the Magenta key set by InitializeComponent.
      TransparencyKey = Color.FromArgb(254, 1, 253);
      IsEscapeKeyDown();
      Timer.Start();
    }

    void GH_ComponentAggregateForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Setting Timer to null also unhooks Timer_Tick through the property setter, so no tick
      // reaches a closing form.
      Timer.Enabled = false;
      Timer.Dispose();
      Timer = null;
    }

    /// <summary>
    /// Returning true lets the window appear without taking focus from the window under it.
    /// </summary>
    protected override bool ShowWithoutActivation
    {
      get { return true; }
    }


    public void PushProxy(IGH_ObjectProxy proxy)
    {
      if (proxy == null)
        throw new ArgumentNullException("proxy");

      // A push past 50 drops the oldest entries, so pushing a 51st proxy discards the first one
      // pushed.
      m_proxies.Enqueue(proxy);
      while (m_proxies.Count > 50) m_proxies.Dequeue();

      Invalidate();
    }

    public IGH_ObjectProxy PopProxy()
    {
      // An empty queue gives null instead of throwing.
      if (m_proxies.Count == 0) return null;

      Invalidate();
      return m_proxies.Dequeue();
    }

    public Int32 ProxyCount { get { return m_proxies.Count; } }

    /// <summary>
    /// Width in pixels is one 30-pixel tile per proxy, up to a row of five, plus one pixel so the
    /// right border line fits. For example, 3 proxies give 91 and five or more give 151, while an
    /// empty queue still reports one tile width of 31.
    /// </summary>
    Int32 LayoutWidth
    {
      get
      {
        if (m_proxies.Count == 0) return 31;
        if (m_proxies.Count >= RowLength) return 151;
        return m_proxies.Count * TileSize + 1;
      }
    }
    Int32 LayoutHeight
    {
      get
      {
        // Rows are counted by subtracting five for each extra row. For example, 12 proxies go 12 →
        // 7 → 2, which gives 3 rows and a height of 91, and 50 proxies give 10 rows and 301.
        if (m_proxies.Count <= RowLength) return 31;

        var count = m_proxies.Count;
        var row = 1;
        while (count > RowLength)
        {
          count -= RowLength;
          row += 1;
        }

        return row * TileSize + 1;
      }
    }

    Boolean IsEscapeKeyDown()
    {
      // On macOS the Win32 key query is skipped, so Escape never clears the queue there.
      if (Rhino.Runtime.HostUtils.RunningOnOSX) return false;
      // GetAsyncKeyState sets the high bit while the key is down, which makes the short negative.
      return GetAsyncKeyState(Keys.Escape) < 0;
    }

    void Timer_Tick(object sender, EventArgs e)
    {
      // Keeps the window 20 pixels right of and below the cursor, so it does not sit under the
      // pointer.
      var x = Cursor.Position.X + 20;
      var y = Cursor.Position.Y + 20;
      // Returning when the position is unchanged also skips the Escape check, so Escape only
      // clears the queue on a tick where the cursor has moved.
      if (Left == x && Top == y) return;

      SetBounds(x, y, 0, 0, BoundsSpecified.Location);

      if (IsEscapeKeyDown())
      {
        // Escape empties the queue but does not close the form, so the next paint draws only the
        // cleared background.
        m_proxies.Clear();
        Invalidate();
      }
    }

    void GH_ComponentAggregateForm_Paint(object sender, PaintEventArgs e)
    {
      if (Rhino.Runtime.HostUtils.RunningOnWindows) e.Graphics.Clear(TransparencyKey);
      if (m_proxies.Count == 0) return;

      var LW = LayoutWidth;
      var LH = LayoutHeight;
      // When the count has changed, the window is resized first and repainted on a later pass, so
      // tiles are only drawn once the client area matches the layout.
      if (Width != LW || Height != LH)
      {
        SetBounds(0, 0, LW, LH, BoundsSpecified.Size);
        Invalidate();
        return;
      }

      var currCol = 0;
      var currRow = 0;
      // The first pass collects the tile rectangles in the same row-major order used for the
      // icons, so the outline follows the occupied cells even when the last row is partial.
      var tiles = new List<Rectangle>();

      foreach (var proxy in m_proxies)
      {
        var x = TileSize * currCol;
        var y = TileSize * currRow;

        tiles.Add(new Rectangle(x, y, TileSize, TileSize));

        currCol += 1;
        if (currCol >= RowLength)
        {
          currCol = 0;
          currRow += 1;
        }
      }

      // Builds one filleted outline around all tiles. When it returns null, the icons are drawn
      // with no background.
      var border = GH_GDI_Util.FilletBoxOutline(tiles, 1);
      if (border != null)
      {
        var bg = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, GH_GraphicsUtil.ScaleColour(SystemColors.Control, 0.90), GH_GraphicsUtil.ScaleColour(SystemColors.Control, 0.85));

        e.Graphics.FillPath(bg, border);
        e.Graphics.DrawPath(Pens.Black, border);

        // A new brush and path are made on every paint, so both are disposed here.
        bg.Dispose();
        border.Dispose();
      }

      // The second pass restarts the grid walk and draws each icon centred in its tile, on top of
      // the filled outline.
      currCol = 0;
      currRow = 0;
      foreach (var proxy in m_proxies)
      {
        var x = TileSize * currCol;
        var y = TileSize * currRow;
        var t = new Rectangle(x, y, TileSize, TileSize);

        GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, t, proxy.Icon);

        currCol += 1;
        if (currCol >= RowLength)
        {
          currCol = 0;
          currRow += 1;
        }
      }
    }
    
    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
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

    /// <summary>
    /// Required method for Designer support - do not modify  
    /// the contents of this method with the code editor.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.Timer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // Timer
      // 
      this.Timer.Interval = 30;
      // 
      // GH_ComponentAggregateForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(273, 117);
      this.ControlBox = false;
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_ComponentAggregateForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Components";
      this.TransparencyKey = System.Drawing.Color.Magenta;
      this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// Assigning a new timer moves the Tick handler from the old instance to the new one, so
    /// assigning null detaches it.
    /// </summary>
    internal System.Windows.Forms.Timer Timer
    {
      get { return _Timer; }
      set
      {
        if (_Timer != null)
          _Timer.Tick -= this.Timer_Tick;
        _Timer = value;
        if (_Timer != null)
          _Timer.Tick += this.Timer_Tick;
      }
    }
  }
}
