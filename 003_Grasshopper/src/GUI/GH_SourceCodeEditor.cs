/*
 * Hosts a dialog form with OK and Cancel buttons above a custom content panel, and keeps a static
 * registry of editors keyed by Guid. CreateManagedEditor, GetManagedEditor, IsManagedEditor and
 * DestroyManagedEditor all work on the one shared SortedList, so an id maps to at most one
 * registered editor until it is destroyed. The text-appending overloads route each line to
 * AppendLine, splitting raw text with GH_SourceCodeLines.StringSplit first.
 * RegisterDefaultAssemblies feeds assemblies to RegisterAssembly in three groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime;
using System.Windows.Forms;
namespace Grasshopper.GUI
{
  public partial class GH_SourceCodeEditor : Form
  {
    private IContainer components;

    /// <summary>
    /// Stays Guid.Empty for editors built with the public constructor. Only CreateManagedEditor
    /// assigns a real id, so only those editors appear in the registry.
    /// </summary>
    private Guid m_id = Guid.Empty;

    internal TableLayoutPanel tblLayout;

    internal Button btnOK;

    internal Button btnCancel;

    protected Panel pnlCustomContent;

    /// <summary>
    /// Static, so every editor in the process shares it. An editor stays reachable here until
    /// DestroyManagedEditor removes it.
    /// </summary>
    private static SortedList<Guid, GH_SourceCodeEditor> m_editors = new SortedList<Guid, GH_SourceCodeEditor>();

    public GH_SourceCodeEditor()
    {
      InitializeComponent();
    }

    public Guid ManagedID
    {
      get
      {
        return m_id;
      }
    }

    /// <summary>
    /// Returns null instead of replacing an editor that is already registered under the same id.
    /// Callers must check for null, or use GetManagedEditor to reach the existing one.
    /// </summary>
    public static GH_SourceCodeEditor CreateManagedEditor(Guid id)
    {
      if (IsManagedEditor(id))
      {
        return null;
      }
      var ghSourceCodeEditor = new GH_SourceCodeEditor();
      ghSourceCodeEditor.m_id = id;
      m_editors.Add(id, ghSourceCodeEditor);
      return ghSourceCodeEditor;
    }

    /// <summary>
    /// Closes and disposes the editor before removing its entry. After this call the id is free for
    /// CreateManagedEditor again. Returns false for an id that was never registered.
    /// </summary>
    public static bool DestroyManagedEditor(Guid id)
    {
      if (!IsManagedEditor(id))
      {
        return false;
      }
      var ghSourceCodeEditor = m_editors[id];
      ghSourceCodeEditor.Close();
      ghSourceCodeEditor.Dispose();
      ghSourceCodeEditor = null;
      m_editors.Remove(id);
      return true;
    }

    public static GH_SourceCodeEditor GetManagedEditor(Guid id)
    {
      if (!IsManagedEditor(id))
      {
        return null;
      }
      return m_editors[id];
    }

    public static bool IsManagedEditor(Guid id)
    {
      return m_editors.ContainsKey(id);
    }

    /// <summary>
    /// Registers system assemblies first, then Grasshopper, then RhinoCommon. Each assembly is
    /// located through one type it contains.
    /// </summary>
    public void RegisterDefaultAssemblies()
    {
      RegisterDefaultSystemNameSpaces();
      RegisterDefaultGrasshopperNameSpaces();
      RegisterDefaultRhinoCommonNameSpaces();
    }

    public void RegisterDefaultSystemNameSpaces()
    {
      RegisterAssembly(Assembly.GetAssembly(typeof(object)));
      RegisterAssembly(Assembly.GetAssembly(typeof(System.Linq.Enumerable)));
      RegisterAssembly(Assembly.GetAssembly(typeof(System.Drawing.Bitmap)));
      RegisterAssembly(Assembly.GetAssembly(typeof(System.Windows.Forms.Control)));
      RegisterAssembly(Assembly.GetAssembly(typeof(System.Xml.XmlDocument)));
    }

    public void RegisterDefaultGrasshopperNameSpaces()
    {
      RegisterAssembly(Assembly.GetAssembly(typeof(Utility)));
      RegisterAssembly(Assembly.GetAssembly(typeof(Kernel.GH_Arrange)));
      RegisterAssembly(Assembly.GetAssembly(typeof(Kernel.Data.IGH_DataTree)));
      RegisterAssembly(Assembly.GetAssembly(typeof(Kernel.Types.GH_PointRefType)));
      RegisterAssembly(Assembly.GetAssembly(typeof(Plugin.GH_ResourceGate)));
      RegisterAssembly(Assembly.GetAssembly(typeof(GH_IO.GH_ISerializable)));
    }

    public void RegisterDefaultRhinoCommonNameSpaces()
    {
      RegisterAssembly(Assembly.GetAssembly(typeof(Rhino.RhinoApp)));
    }

    private void RegisterAssembly(Assembly assembly)
    {
    }

    public void CollapseAll(int line_index)
    {
    }

    public void Clear()
    {
    }

    public void AppendLine(GH_SourceCodeLine line)
    {
    }

    public void AppendLine(string line, bool @readonly)
    {
    }

    /// <summary>
    /// Passes each line object to AppendLine in enumeration order.
    /// </summary>
    public void AppendLines(IEnumerable<GH_SourceCodeLine> lines)
    {
      using (var enumerator = lines.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          var line = enumerator.Current;
          AppendLine(line);
        }
      }
    }

    /// <summary>
    /// Splits on Environment.NewLine, so one trailing newline adds no empty last line. For example,
    /// "a\r\nb\r\n" on Windows appends "a" and "b", all with the same read-only flag.
    /// </summary>
    public void AppendLines(string block, bool @readonly)
    {
      var list = GH_SourceCodeLines.StringSplit(Environment.NewLine, block);
      using (var enumerator = list.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          var text = enumerator.Current;
          AppendLine(text, @readonly);
        }
      }
    }

    public Panel CustomPanel
    {
      get
      {
        return pnlCustomContent;
      }
    }

    public GH_SourceCodeLines SC_Lines
    {
      get
      {
        var lines = new GH_SourceCodeLines();
        return lines;
      }
    }

    /// <summary>
    /// Disposes the designer's component container only on an explicit dispose. The base call in
    /// finally runs even if that disposal throws.
    /// </summary>
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          if (components != null)
          {
            components.Dispose();
          }
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Builds a three-column table: a stretching first column and two 80-pixel columns for OK and
    /// Cancel. A 32-pixel bottom row holds the buttons, with the custom panel in its first cell.
    /// Because each button has a DialogResult, clicking it in a modally shown form closes the form
    /// with that result.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      tblLayout = new TableLayoutPanel();
      btnOK = new Button();
      btnCancel = new Button();
      pnlCustomContent = new Panel();
      tblLayout.SuspendLayout();
      SuspendLayout();
      tblLayout.ColumnCount = 3;
      tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
      tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
      tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
      tblLayout.Controls.Add(btnOK, 1, 1);
      tblLayout.Controls.Add(btnCancel, 2, 1);
      tblLayout.Controls.Add(pnlCustomContent, 0, 1);
      tblLayout.Dock = DockStyle.Fill;
      tblLayout.Location = new Point(3, 3);
      tblLayout.Margin = new Padding(0);
      tblLayout.Name = "tblLayout";
      tblLayout.RowCount = 2;
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
      tblLayout.Size = new Size(455, 268);
      tblLayout.TabIndex = 0;
      btnOK.DialogResult = DialogResult.OK;
      btnOK.Dock = DockStyle.Fill;
      btnOK.Location = new Point(295, 244);
      btnOK.Margin = new Padding(0, 8, 2, 0);
      btnOK.Name = "btnOK";
      btnOK.Size = new Size(78, 24);
      btnOK.TabIndex = 1;
      btnOK.Text = "OK";
      btnOK.UseVisualStyleBackColor = true;
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Dock = DockStyle.Fill;
      btnCancel.Location = new Point(377, 244);
      btnCancel.Margin = new Padding(2, 8, 0, 0);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new Size(78, 24);
      btnCancel.TabIndex = 0;
      btnCancel.Text = "Cancel";
      btnCancel.UseVisualStyleBackColor = true;
      pnlCustomContent.Dock = DockStyle.Fill;
      pnlCustomContent.Location = new Point(0, 244);
      pnlCustomContent.Margin = new Padding(0, 8, 4, 0);
      pnlCustomContent.Name = "pnlCustomContent";
      pnlCustomContent.Size = new Size(291, 24);
      pnlCustomContent.TabIndex = 3;
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(461, 274);
      Controls.Add(tblLayout);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "GH_SourceCodeEditor";
      Padding = new Padding(3);
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.Manual;
      Text = "GH_FileParserSourceEditor";
      tblLayout.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
