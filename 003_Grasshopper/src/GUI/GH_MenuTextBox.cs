using System;
using System.Windows.Forms;
using Grasshopper.Resources;
using System.Collections.Generic;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Creates a text box inside a menu structure.
  /// If the text box has the focus, all other menu
  /// functions are suppressed.
  /// </summary>
  public class GH_MenuTextBox
  {
    #region Delegates
    /// <summary>
    /// Event delegate for key-down events.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Arguments.</param>
    public delegate void KeyDownEventHandler(GH_MenuTextBox sender, KeyEventArgs e);
    /// <summary>
    /// Event delegate for text change events.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="text">New text.</param>
    public delegate void TextChangedEventHandler(GH_MenuTextBox sender, string text);
    #endregion

    #region Private Data
    private string m_originalText;
    private bool m_lockFocus;
    private ToolStripTextBox m_textItem;
    private ToolStripMenuItem m_commitItem;
    private ToolStripMenuItem m_cancelItem;
    private ToolStripDropDown m_dropDown;
    private int m_itemIndex = -1;
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new textbox inside an existing menu structure.
    /// </summary>
    /// <param name="nDropDown">Drop-down that receives the text box.</param>
    /// <param name="nText">Initial text.</param>
    /// <param name="bLockFocus">If true, commit and cancel items are added and parent drop-downs are disabled while editing.</param>
    public GH_MenuTextBox(ToolStripDropDown nDropDown, string nText, bool bLockFocus)
    {
      // The starting text is kept so Cancel can restore it.
      m_originalText = nText;
      m_dropDown = nDropDown;
      m_dropDown.Closed += new ToolStripDropDownClosedEventHandler(this.DropDownClosed);
      m_textItem = new MenuTextItem();
      m_textItem.Text = nText;
      m_textItem.BorderStyle = BorderStyle.FixedSingle;
      m_textItem.GotFocus += new EventHandler(this.TextItemGotFocus);
      m_textItem.TextChanged += new EventHandler(this.TextItemTextChanged);
      m_textItem.KeyDown += new KeyEventHandler(this.TextKeyDown);
      m_lockFocus = bLockFocus;
      // The index of the text box is recorded so commit and cancel items are inserted directly
      // below it.
      m_itemIndex = nDropDown.Items.Add(m_textItem);
      // The items start disabled and only become usable once the text box gains focus.
      CreateCommitCancelItems(false);
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Fires whenever the text is changed.
    /// </summary>
    public event TextChangedEventHandler TextChanged;
    /// <summary>
    /// Fires whenever a key is pressed.
    /// </summary>
    public event KeyDownEventHandler KeyDown;
    /// <summary>
    /// Get and Set accessors for the text box width (in pixels).
    /// </summary>
    public int Width
    {
      get
      {
        return m_textItem.TextBox.Width;
      }
      set
      {
        if (value > 0)
          m_textItem.TextBox.Width = value;
      }
    }
    /// <summary>
    /// Gets and sets the original text property.
    /// </summary>
    public string OriginalText
    {
      get { return m_originalText; }
      set { m_originalText = value; }
    }
    /// <summary>
    /// Gets / sets the current text.
    /// </summary>
    public string Text
    {
      get { return m_textItem == null ? m_originalText : m_textItem.Text; }
      set { if (m_textItem == null) return; m_textItem.Text = value; }
    }
    /// <summary>
    /// Exposes the Windows Forms text box.
    /// </summary>
    public ToolStripTextBox TextBoxItem
    {
      get { return m_textItem; }
    }
    #endregion
    #region Private Methods
    private void CreateCommitCancelItems(bool bEnabled)
    {
      if (m_lockFocus == false) return;
      // The null checks let this run on every focus change without adding duplicate items.
      if (m_commitItem == null)
      {
        m_commitItem = new ToolStripMenuItem("Commit changes", Res_SignalIcons.OK_16x16, this.CommitItemClick);
        m_commitItem.Enabled = bEnabled;
        m_commitItem.MouseEnter += new EventHandler(this.CommitMouseEnter);
        m_dropDown.Items.Insert(m_itemIndex + 1, m_commitItem);
      }
      if (m_cancelItem == null)
      {
        m_cancelItem = new ToolStripMenuItem("Cancel changes", Res_SignalIcons.Error_16x16, this.CancelItemClick);
        m_cancelItem.Enabled = bEnabled;
        m_cancelItem.MouseEnter += new EventHandler(this.CancelMouseEnter);
        m_dropDown.Items.Insert(m_itemIndex + 2, m_cancelItem);
      }
    }
    private void TextItemGotFocus(object sender, EventArgs e)
    {
      if (m_lockFocus == false) return;
      // Parent drop-downs are disabled so their items cannot fire while text is being edited.
      List<ToolStripDropDown> l = CascadingDropDowns();
      foreach (ToolStripDropDown item in l)
        item.Enabled = false;

      CreateCommitCancelItems(false);
      if (m_commitItem != null) m_commitItem.Enabled = true;
      if (m_cancelItem != null) m_cancelItem.Enabled = true;
    }
    private void DropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      if (m_lockFocus == false) return;
      foreach (ToolStripDropDown item in CascadingDropDowns())
        item.Enabled = true;
    }
    private void TextItemTextChanged(object sender, EventArgs e)
    {
      if (TextChanged != null)
        TextChanged(this, m_textItem.Text);
    }
    private void TextKeyDown(object sender, KeyEventArgs e)
    {
      if (KeyDown != null)
        KeyDown(this, e);
    }
    private void CommitMouseEnter(object sender, EventArgs e)
    {
      m_commitItem.Select();
    }
    private void CancelMouseEnter(object sender, EventArgs e)
    {
      m_cancelItem.Select();
    }
    private void CommitItemClick(object sender, EventArgs e)
    {
      // Commit is signalled to listeners as a Return key press, so KeyDown handlers treat it like
      // pressing Enter.
      TextKeyDown(m_textItem, new KeyEventArgs(Keys.Return));
      CloseEntireMenuStructure();
    }
    private void CancelItemClick(object sender, EventArgs e)
    {
      // The original text is restored first, so the Return sent after it commits the unchanged
      // value.
      m_textItem.Text = m_originalText;
      TextKeyDown(m_textItem, new KeyEventArgs(Keys.Return));
      CloseEntireMenuStructure();
    }
    /// <summary>
    /// Closes the outermost drop-down the text box cascades from, which closes the others with it.
    /// Under Mono a hidden drop-down no longer closes.
    /// </summary>
    public void CloseEntireMenuStructure()
    {
      List<ToolStripDropDown> l = CascadingDropDowns();
      l.Insert(0, m_dropDown);
      l[l.Count - 1].Close(ToolStripDropDownCloseReason.AppClicked);
    }

    private List<ToolStripDropDown> CascadingDropDowns()
    {
      List<ToolStripDropDown> l = new List<ToolStripDropDown>();
      ToolStripItem o = m_dropDown.OwnerItem;

      if (o == null)
        return l;

      // Walks up owner items and collects every drop-down on the way, nearest first, ending at the
      // item with no owner item.
      while (true)
      {
        if (o.Owner is ToolStripDropDown)
          l.Add((ToolStripDropDown)o.Owner);
        o = o.OwnerItem;
        if (o == null)
          break;
      }
      return l;
    }

    /// <summary>
    /// The text item, which leaves Return to its text box.
    /// </summary>
    private class MenuTextItem : ToolStripTextBox
    {
      protected override bool ProcessDialogKey(Keys keyData)
      {
        // Mono hands each key to the open drop-down first, which would take Return on this
        // selected item as a click that closes the menus, so it would never reach KeyDown.
        return keyData != Keys.Return && base.ProcessDialogKey(keyData);
      }
    }
    #endregion
  }
}
