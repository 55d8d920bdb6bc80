/*
 * Dialog that edits a persistent data tree of goo values through a GH_GooProxyList. Event handlers
 * are attached in the constructor before InitializeComponent runs. Escape, or any close that
 * leaves DialogResult unset, reports Cancel. SetData titles the window from the type name and
 * passes the tree to the proxy list, and GetData reads it back, so ProxyList must be assigned
 * before either is called.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Displays a generic manager for a complete data structure of <see cref="IGH_Goo"/> instances.
  /// </summary>
  public partial class GH_PersistentDataEditor : Form
  {
    private IContainer components;
    internal Panel pnlButtons;
    internal Button btnCancel;
    internal Button btnOK;
    private GH_GooProxyList m_proxyList;

    public GH_PersistentDataEditor()
    {
      this.FormClosed += GH_PersistentDataEditor_FormClosed;
      this.KeyDown += GH_GenericValueListManager_KeyDown;
      this.Load += GH_GenericValueListManager_Load;
      
      InitializeComponent();
    }

    internal GH_GooProxyList ProxyList
    {
      get { return m_proxyList; }
      // Detaches the handlers from the old list before attaching them to the new one, so replacing
      // the list does not leave stale subscriptions or add duplicate ones.
      set
      {
        if (m_proxyList != null)
        {
          m_proxyList.SelectionChanged -= new GH_GooProxyList.SelectionChangedEventHandler(ProxyList_SelectionChanged);
          m_proxyList.DataChanged -= new GH_GooProxyList.DataChangedEventHandler(ProxyList_DataChanged);
        }
        m_proxyList = value;
        if (m_proxyList != null)
        {
          m_proxyList.SelectionChanged += new GH_GooProxyList.SelectionChangedEventHandler(ProxyList_SelectionChanged);
          m_proxyList.DataChanged += new GH_GooProxyList.DataChangedEventHandler(ProxyList_DataChanged);
        }
      }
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

    #region (de)serialisation

    private void GH_GenericValueListManager_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }
    private void GH_GenericValueListManager_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        this.Close();
      }
    }

    private void GH_PersistentDataEditor_FormClosed(object sender, FormClosedEventArgs e)
    {
      // A close without OK or Cancel leaves DialogResult at None; changing it to Cancel lets
      // callers treat every such close as a cancel.
      if (DialogResult == DialogResult.None)
        this.DialogResult = DialogResult.Cancel;
    }

    public void SetData<T>(GH_Structure<T> data, IGH_Goo typeInstance) where T : IGH_Goo
    {
      this.Text = string.Format("{0} persistent data", typeInstance.TypeName);
      this.ProxyList.SetData(data, typeInstance);
    }
    public GH_Structure<T> GetData<T>() where T : IGH_Goo
    {
      return this.ProxyList.GetData<T>();
    }
    #endregion
  }
}
