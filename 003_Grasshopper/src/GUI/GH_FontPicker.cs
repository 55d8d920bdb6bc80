/*
 * Lets the user choose a font family, point size and bold or italic style with a scrolling live
 * preview, either as an embedded panel or through a modal dialog. The GH_FontList holds the
 * family, size and style that count. The size scroller, the two checkboxes and the filter and
 * display text boxes push their edits into it, and its FontChanged event passes the resulting font
 * on to the GH_FontScroller preview. SelectedFont reads from that list and writes back to it,
 * updating the other controls with their handlers muted. The static helpers wrap a picker in a
 * dialog that yields a new Font on OK or null on Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI.Base;

namespace Grasshopper.GUI
{
  /// <summary>
  /// An Eto panel whose Content is built in InitializeComponent: a label/control table for size,
  /// style, display text and filter sits above the stretching font list and the preview strip.
  /// </summary>
  public class GH_FontPicker: Eto.Forms.Panel
  {
#region Miscellaneous

    /// <summary>
    /// True only while SelectedFont is copying a font into the size scroller and checkboxes; the
    /// change handlers return early then, so half-updated controls never write back into FontList.
    /// </summary>
    private bool m_ignoreEvents;

#endregion

    internal Eto.Forms.Label SizeLabel;
    internal Eto.Forms.Label DisplayLabel;
    internal Eto.Forms.Label FilterLabel;
    internal Eto.Forms.Label StyleLabel;
    internal GH_FontScroller FontScroller;
/// <summary>
/// Required designer variable.
/// </summary>
    internal System.Windows.Forms.ToolTip ToolTip;

#region "Constructors and Destructors"

    /// <summary>
    /// SelectedFont is set after InitializeComponent because its setter writes to FontList,
    /// SizeScroller and the checkboxes, which only exist after that call.
    /// </summary>
    public GH_FontPicker()
    {
      //This call is required by the Windows Form Designer.
      InitializeComponent();

      //Add any initialization after the InitializeComponent() call
      SelectedFont = SystemFonts.CaptionFont;
    }

#endregion



#region "Getters and Setters"

    /// <summary>
    /// Set of Get the currently selected font. A copy is returned.
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public Font SelectedFont
    {
      // Builds a new Font from the list's current family, size and style on every read, so each
      // caller gets its own object.
      get { return FontList.CreateFont(); }
      set
      {
        // A null value falls back to the system caption font instead of failing.
        if (value == null)
        {
          value = SystemFonts.CaptionFont;
        }
        // FontList is updated directly and first, since it is the state the getter reads back.
        FontList.FontFamily = value.FontFamily;
        FontList.FontSize = value.SizeInPoints;
        FontList.FontStyle = value.Style;

        // Without muting, setting BoldCheck would fire its handler while ItalicCheck still held
        // the old state, and LocalStyle would overwrite the style just given to FontList. Only
        // Bold and Italic are mirrored in checkboxes, so other style flags reach FontList but are
        // replaced the next time a checkbox changes.
        m_ignoreEvents = true;
        SizeScroller.Value = Convert.ToDecimal(value.SizeInPoints);

        BoldCheck.Checked = ((value.Style & FontStyle.Bold) == FontStyle.Bold);
        ItalicCheck.Checked = ((value.Style & FontStyle.Italic) == FontStyle.Italic);
        m_ignoreEvents = false;
      }
    }

#endregion

    private void FontList_FontChanged(object sender, EventArgs e)
    {
      // Keeps the preview strip in the list's font; the scroller's own FontChanged handler then
      // lays its text out again.
      FontScroller.Font = FontList.Font;
    }

    /// <summary>
    /// The scroller's decimal value as a float point size for FontList.FontSize; for example 10.5
    /// gives 10.5f.
    /// </summary>
    private float LocalSize { get { return Convert.ToSingle(SizeScroller.Value); } }
    /// <summary>
    /// Rebuilt from the two checkboxes alone, starting from Regular; both checked gives Bold |
    /// Italic.
    /// </summary>
    private FontStyle LocalStyle
    {
      get
      {
        FontStyle _style = FontStyle.Regular;
        if (BoldCheck.Checked == true) { _style |= FontStyle.Bold; }
        if (ItalicCheck.Checked == true) { _style |= FontStyle.Italic; }
        return _style;
      }
    }

    private void FontSize_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      // Skipped while SelectedFont is pushing values into the controls.
      if (m_ignoreEvents) { return; }
      FontList.FontSize = LocalSize;
    }

    private void BoldCheck_CheckedChanged(object sender, EventArgs e)
    {
      if (m_ignoreEvents) { return; }
      FontList.FontStyle = LocalStyle;
    }

    private void ItalicCheck_CheckedChanged(object sender, EventArgs e)
    {
      if (m_ignoreEvents) { return; }
      FontList.FontStyle = LocalStyle;
    }

    private void DisplayText_TextChanged(object sender, EventArgs e)
    {
      // Only the sample text changes, so a repaint is enough and the list contents stay.
      FontList.DisplayText = DisplayText.Text;
      FontList.Invalidate();
    }

    private void FilterText_TextChanged(object sender, EventArgs e)
    {
      // A new filter changes which fonts appear, so the list is rebuilt rather than just
      // repainted.
      FontList.Filter = FilterText.Text;
      FontList.RecreateFontList();
    }

    /// <summary>
    /// Shows the picker without an owner, centred on the mouse cursor.
    /// </summary>
    public static Font ShowFontPickerWindow(Font font)
    {
      return ShowFontPickerWindow(font, null);
    }
    public static Font ShowFontPickerWindow(Font font, Form parent)
    {
      // The result is the font stored in the dialog's Tag when OK closes it with true, otherwise
      // null.
      var dlg = CreateFontPickerWindow(font);
      if (parent == null)
        GH_EtoUtil.CenterFormOnCursor(dlg, true);
      else
        GH_EtoUtil.CenterFormOnWindow(dlg, parent.ToEto(), true);
      return dlg.ShowModal(parent.ToEto()) ? dlg.Tag as Font : null;
    }

    public static Eto.Forms.Dialog<bool> CreateFontPickerWindow(Font defaultFont)
    {
      // The dialog's bool result is true for OK and false for Cancel; the chosen font travels
      // separately in Tag.
      var window = new Eto.Forms.Dialog<bool>();
      window.Width = 250;
      window.Height = 400;
      var picker = new GH_FontPicker{ SelectedFont = defaultFont };
      var okButton = new Eto.Forms.Button { Text = "OK" };
      // SelectedFont is read at click time, so Tag receives a fresh Font that reflects the last
      // edits.
      okButton.Click += (sender, e) => { window.Tag = picker.SelectedFont; window.Close(true); };
      var cancelButton = new Eto.Forms.Button { Text = "Cancel" };
      cancelButton.Click += (sender, e) => window.Close(false);
      // Enter activates OK and Escape activates Cancel.
      window.DefaultButton = okButton;
      window.AbortButton = cancelButton;
      // The picker item is set to expand and takes the spare height, with the button row beneath
      // it.
      window.Content = 
        new Eto.Forms.StackLayout
        {
          HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
          Spacing = 32,
          Items =
          {
            new Eto.Forms.StackLayoutItem(picker, true),
            Eto.Forms.TableLayout.Horizontal(null, okButton, cancelButton)
          }
        };
      return window;
    }

    /// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
    private void InitializeComponent()
    {
      this.StyleLabel = new Eto.Forms.Label();
      this.FilterText = new Eto.Forms.TextBox();
      this.FilterLabel = new Eto.Forms.Label();
      this.DisplayLabel = new Eto.Forms.Label();
      this.SizeScroller = new Grasshopper.GUI.GH_DigitScroller();
      this.FontList = new Grasshopper.GUI.GH_FontList();
      this.SizeLabel = new Eto.Forms.Label();
      this.DisplayText = new Eto.Forms.TextBox();
      this.ItalicCheck = new Eto.Forms.CheckBox();
      this.BoldCheck = new Eto.Forms.CheckBox();
      this.FontScroller = new Grasshopper.GUI.GH_FontScroller();
      this.ToolTip = new System.Windows.Forms.ToolTip();
      this.StyleLabel.Text = "Style:";
      this.StyleLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.StyleLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.FilterText.ToolTip = "Use a search string (wildcards allowed) to filter all available fonts";
      this.FilterLabel.Text = "Filter:";
      this.FilterLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.FilterLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.DisplayLabel.Text = "Display:";
      this.DisplayLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.DisplayLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.SizeScroller.AllowRadixDrag = false;
      this.SizeScroller.AllowTextInput = true;
      this.SizeScroller.DecimalPlaces = 1;
      this.SizeScroller.Digits = 5;
      this.SizeScroller.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SizeScroller.Location = new System.Drawing.Point(76, 1);
      this.SizeScroller.Margin = new System.Windows.Forms.Padding(1);
      this.SizeScroller.MaximumValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.SizeScroller.MinimumValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.SizeScroller.Name = "SizeScroller";
      this.SizeScroller.Prefix = "";
      this.SizeScroller.Radix = 4;
      this.SizeScroller.ShowTextInputOnDoubleClick = true;
      this.SizeScroller.ShowTextInputOnKeyDown = true;
      this.SizeScroller.Size = new System.Drawing.Size(171, 20);
      this.SizeScroller.Suffix = "pt";
      this.SizeScroller.TabIndex = 1;
      this.ToolTip.SetToolTip(this.SizeScroller, "Specify the size of the font in points");
      this.SizeScroller.Value = new decimal(new int[] {
            100,
            0,
            0,
            65536});
      this.FontList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.FontList.DisplayText = "";
      this.FontList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.FontList.Filter = "";
      this.FontList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.2f);
      this.FontList.FontSize = 8.2f;
      this.FontList.FontStyle = FontStyle.Regular;
      this.FontList.Location = new System.Drawing.Point(1, 89);
      this.FontList.Margin = new System.Windows.Forms.Padding(1);
      this.FontList.Name = "FontList";
      this.FontList.Size = new System.Drawing.Size(246, 193);
      this.FontList.TabIndex = 5;
      this.SizeLabel.Text = "Size:";
      this.SizeLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.SizeLabel.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.DisplayText.ToolTip = "Set the display text in stead of the font name";
      this.ItalicCheck.Text = "Italic";
      this.BoldCheck.Text = "Bold";
      this.FontScroller.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.FontScroller.Dock = System.Windows.Forms.DockStyle.Fill;
      this.FontScroller.Location = new System.Drawing.Point(1, 284);
      this.FontScroller.Margin = new System.Windows.Forms.Padding(1);
      this.FontScroller.Name = "FontScroller";
      this.FontScroller.PostPaintDelegate = null;
      this.FontScroller.Size = new System.Drawing.Size(246, 98);
      this.FontScroller.TabIndex = 13;
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      this.Size = new Eto.Drawing.Size(248, 383);
      this.Content = new Eto.Forms.StackLayout()
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Padding = 2,
        Spacing = 2,
        Items =
        {
          new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(2, 2),
            Rows =
            {
              new Eto.Forms.TableRow(SizeLabel, SizeScroller.ToEto()),
              new Eto.Forms.TableRow(StyleLabel, Eto.Forms.TableLayout.HorizontalScaled(BoldCheck, ItalicCheck)),
              new Eto.Forms.TableRow(DisplayLabel, DisplayText),
              new Eto.Forms.TableRow(FilterLabel, FilterText)
            }
          },
          new Eto.Forms.StackLayoutItem(FontList.ToEto(), true),
          FontScroller.ToEto()
        }
      };
    }
#region "Events Definitions"

    /// <summary>
    /// Each withEventsField property detaches its handler from the control it replaces and attaches
    /// it to the new one. InitializeComponent assigns through these properties, and that is what
    /// wires the size, font list, text box and checkbox handlers.
    /// </summary>
    private GH_DigitScroller withEventsField_SizeScroller;
    internal GH_DigitScroller SizeScroller
    {
      get { return withEventsField_SizeScroller; }
      set
      {
        if (withEventsField_SizeScroller != null)
        {
          withEventsField_SizeScroller.ValueChanged -= FontSize_ValueChanged;
        }
        withEventsField_SizeScroller = value;
        if (withEventsField_SizeScroller != null)
        {
          withEventsField_SizeScroller.ValueChanged += FontSize_ValueChanged;
        }
      }
    }
    private GH_FontList withEventsField_FontList;
    internal GH_FontList FontList
    {
      get { return withEventsField_FontList; }
      set
      {
        if (withEventsField_FontList != null)
        {
          withEventsField_FontList.FontChanged -= FontList_FontChanged;
        }
        withEventsField_FontList = value;
        if (withEventsField_FontList != null)
        {
          withEventsField_FontList.FontChanged += FontList_FontChanged;
        }
      }
    }
    private Eto.Forms.TextBox withEventsField_FilterText;
    internal Eto.Forms.TextBox FilterText
    {
      get { return withEventsField_FilterText; }
      set
      {
        if (withEventsField_FilterText != null)
        {
          withEventsField_FilterText.TextChanged -= FilterText_TextChanged;
        }
        withEventsField_FilterText = value;
        if (withEventsField_FilterText != null)
        {
          withEventsField_FilterText.TextChanged += FilterText_TextChanged;
        }
      }
    }
    private Eto.Forms.TextBox withEventsField_DisplayText;
    internal Eto.Forms.TextBox DisplayText
    {
      get { return withEventsField_DisplayText; }
      set
      {
        if (withEventsField_DisplayText != null)
        {
          withEventsField_DisplayText.TextChanged -= DisplayText_TextChanged;
        }
        withEventsField_DisplayText = value;
        if (withEventsField_DisplayText != null)
        {
          withEventsField_DisplayText.TextChanged += DisplayText_TextChanged;
        }
      }
    }
    private Eto.Forms.CheckBox withEventsField_BoldCheck;
    internal Eto.Forms.CheckBox BoldCheck
    {
      get { return withEventsField_BoldCheck; }
      set
      {
        if (withEventsField_BoldCheck != null)
        {
          withEventsField_BoldCheck.CheckedChanged -= BoldCheck_CheckedChanged;
        }
        withEventsField_BoldCheck = value;
        if (withEventsField_BoldCheck != null)
        {
          withEventsField_BoldCheck.CheckedChanged += BoldCheck_CheckedChanged;
        }
      }
    }
    private Eto.Forms.CheckBox withEventsField_ItalicCheck;
    internal Eto.Forms.CheckBox ItalicCheck
    {
      get { return withEventsField_ItalicCheck; }
      set
      {
        if (withEventsField_ItalicCheck != null)
        {
          withEventsField_ItalicCheck.CheckedChanged -= ItalicCheck_CheckedChanged;
        }
        withEventsField_ItalicCheck = value;
        if (withEventsField_ItalicCheck != null)
        {
          withEventsField_ItalicCheck.CheckedChanged += ItalicCheck_CheckedChanged;
        }
      }
    }

#endregion


  }
}
