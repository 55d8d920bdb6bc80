/*
 * Edits a list or tree of Goo values as plain text, one value per line. SetDataTree or SetDataList
 * writes each item's proxy text into DataBox and stores that text as the baseline for Modified.
 * GetDataTree reads the lines back, switching branch at each path line and turning each other line
 * into a new T through its proxy. Blank lines stand for null items in both directions, and the
 * text box is the only store of values between these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;

using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Provides a multi-line text interface for Goo items.
    /// </summary>
    public class GH_MultilineGooEditor : UserControl
    {
        #region Members

        /// <summary>
        /// Pattern for StrLikeBinary: a colon, an opening brace, at least one character, and a
        /// closing brace as the last character, so ':{0;1}' matches while ':{}' or a line with
        /// leading spaces does not.
        /// </summary>
        private const string PathMask = ":{?*}";
        private bool m_parsePaths = true;
        /// <summary>
        /// Text as last set or marked; null until SetDataTree, SetDataList or the Modified setter
        /// runs.
        /// </summary>
        private string m_original = null;

        #endregion

        #region Properties
        /// <summary>
        /// Get or set whether this editor will interpret GH_Path notation.
        /// </summary>
        public bool ParsePaths
        {
            get { return m_parsePaths; }
            set { m_parsePaths = value; }
        }
        /// <summary>
        /// Get if the text has been modified since the last call to SetTree.
        /// </summary>
        public bool Modified
        {
            get
            {
                // With no baseline, any text at all counts as a change.
                if (m_original == null)
                    return (DataBox.TextLength == 0) ? false : true;
                return !DataBox.Text.Equals(m_original, StringComparison.Ordinal);
            }
            set
            {
                // Any assigned value, true or false, records the current text as the baseline, so
                // Modified reads false right after.
                m_original = DataBox.Text;
            }
        }
        #endregion

        #region Constructors
        public GH_MultilineGooEditor()
          : base()
        {
            this.InitializeComponent();

            // Overrides the designer size of 239 by 240.
            this.Width = 200;
            this.Height = 300;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Set the values in this editor.
        /// All existing items are cleared before new ones are added.
        /// </summary>
        /// <param name="data">Collection of values that should be shown.</param>
        [Obsolete("This control now supports trees, so consider calling SetDataTree() instead")]
        public void SetDataList(IEnumerable<IGH_Goo> data)
        {
            StringBuilder sb = new StringBuilder();
            if (data != null)
            {
                foreach (IGH_Goo item in data)
                {
                    // Null items and items without a proxy still get a line, left blank, so line
                    // positions follow item positions and GetDataTree reads those lines back as
                    // nulls.
                    if (item == null)
                    {
                        sb.AppendLine();
                        continue;
                    }
                    IGH_GooProxy proxy = item.EmitProxy();
                    if (proxy == null)
                    {
                        sb.AppendLine();
                        continue;
                    }

                    sb.AppendLine(proxy.FormatInstance());
                }
            }
            DataBox.Text = sb.ToString();
            m_original = sb.ToString();
        }
        /// <summary>
        /// Initialize a text from a data tree.
        /// </summary>
        /// <param name="data"></param>
        public void SetDataTree(IGH_Structure data)
        {
            StringBuilder sb = new StringBuilder();
            if (data != null)
            {
                bool path_notation = true;
                // A lone {0} branch is written without a header, since GetDataTree starts in {0}
                // anyway.
                if (data.PathCount == 1 && data.Path(0) == new GH_Path(0))
                    path_notation = false;

                for (int i = 0; i < data.PathCount; i++)
                {
                    GH_Path p = data.Path(i);
                    IList br = data.Branch(i);

                    // The header is a colon and the path text, written once before that branch's
                    // items.
                    if (path_notation) sb.AppendLine(":" + p.ToString());

                    foreach (object item in br)
                    {
                        if (item == null)
                        {
                            sb.AppendLine();
                            continue;
                        }
                        IGH_Goo goo = item as IGH_Goo;
                        if (goo == null)
                        {
                            sb.AppendLine();
                            continue;
                        }

                        IGH_GooProxy proxy = goo.EmitProxy();
                        if (proxy == null)
                        {
                            sb.AppendLine();
                            continue;
                        }

                        sb.AppendLine(proxy.FormatInstance());
                    }
                }
            }
            string text = sb.ToString();
            DataBox.Text = text;
            m_original = sb.ToString();
        }
        /// <summary>
        /// Interpret the textual input as a data tree of items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public GH_Structure<T> GetDataTree<T>()
          where T : IGH_Goo
        {
          GH_Structure<T> tree = new GH_Structure<T>();
          // Current branch; items go here until a path line switches it, and it stays unchanged
          // when a path line fails to parse.
          GH_Path main = new GH_Path(0);

          // each line is a child proxy; the empty line after the final line break is not an item
          string[] lines = this.DataBox.Lines;
          int lineCount = lines.Length;
          // Example: 'a' and 'b' followed by a final line break give Lines of 'a', 'b', '', which
          // yields two items.
          if (lineCount > 0 && string.IsNullOrEmpty(lines[lineCount - 1])) lineCount--;
          foreach (string textLine in lines.Take(lineCount))
          {
            string line = textLine;

            try
            {
              if (line == null) line = string.Empty;
              // Empty lines become null items, as the blank-line tooltip says.
              if (line.Length == 0)
              {
                tree.Append(default(T), main);
                continue;
              }

              // The check runs on the untrimmed line; Trim and Substring(1) then drop the colon,
              // and a path line never becomes an item, whether or not the path parses.
              if (this.ParsePaths && StringType.StrLikeBinary(line, PathMask))
              {
                line = line.Trim();
                line = line.Substring(1);
                var path = new GH_Path();
                if (path.FromString(line))
                {
                  main = path;
                }

                continue;
              }
              
              // A fresh T supplies a proxy to parse into; a T without a public parameterless
              // constructor throws here, and the catch reports that for each such line.
              object obj = Activator.CreateInstance(typeof(T));

              if (obj == null) continue;
              var goo = obj as IGH_Goo;

              if (goo == null) continue;
              IGH_GooProxy prox = goo.EmitProxy();

              if (prox == null) continue;
              // Text the proxy cannot parse is dropped with no null placeholder, unlike a blank
              // line, so later items shift up by one.
              if (!prox.FromString(line)) continue;

              tree.Append((T)prox.ProxyOwner, main);
            }
            catch (Exception ex)
            {
              // A failing line is reported and contributes nothing; the loop carries on with the
              // next line.
              Rhino.Runtime.HostUtils.ExceptionReport(ex);
            }
          }

          return tree;
        }
        #endregion

        #region Events

        private void DataBox_Enter(object sender, EventArgs e)
        {
            // Raises GotFocus on the whole control when the inner text box is entered, so handlers
            // attached to the editor see the focus.
            InvokeGotFocus(this, e);
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TextBox DataBox;
        internal System.Windows.Forms.Timer tmlSelChecked;
        internal System.Windows.Forms.Timer tmrSelection;
        internal System.Windows.Forms.TableLayoutPanel InfoLayout;
        internal System.Windows.Forms.Panel PanelLineInfo;
        internal System.Windows.Forms.Panel PanelPathInfo;
        internal System.Windows.Forms.ToolTip ToolTip;
        internal System.Windows.Forms.Panel PanelBlankInfo;

        [System.Diagnostics.DebuggerNonUserCode]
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
        /// Courier New and no word wrap keep one value per visible row, which matches the
        /// one-line-per-item parsing; the three equal percent columns share the info strip evenly,
        /// and AutoPopDelay keeps tooltips up for 32 seconds.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DataBox = new System.Windows.Forms.TextBox();
            this.tmlSelChecked = new System.Windows.Forms.Timer(this.components);
            this.tmrSelection = new System.Windows.Forms.Timer(this.components);
            this.InfoLayout = new System.Windows.Forms.TableLayoutPanel();
            this.PanelBlankInfo = new System.Windows.Forms.Panel();
            this.PanelPathInfo = new System.Windows.Forms.Panel();
            this.PanelLineInfo = new System.Windows.Forms.Panel();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.InfoLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataBox
            // 
            // Mono breaks a line on Return outside a form only in a box that accepts it.
            this.DataBox.AcceptsReturn = true;
            this.DataBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DataBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataBox.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.DataBox.HideSelection = false;
            this.DataBox.Location = new System.Drawing.Point(0, 0);
            this.DataBox.Multiline = true;
            this.DataBox.Name = "DataBox";
            this.DataBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.DataBox.Size = new System.Drawing.Size(239, 210);
            this.DataBox.TabIndex = 1;
            this.DataBox.WordWrap = false;
            this.DataBox.Enter += new System.EventHandler(this.DataBox_Enter);
            // 
            // tmlSelChecked
            // 
            this.tmlSelChecked.Enabled = true;
            this.tmlSelChecked.Interval = 10;
            // 
            // tmrSelection
            // 
            this.tmrSelection.Interval = 10;
            // 
            // InfoLayout
            // 
            this.InfoLayout.BackColor = System.Drawing.SystemColors.Window;
            this.InfoLayout.ColumnCount = 3;
            this.InfoLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
            this.InfoLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
            this.InfoLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
            this.InfoLayout.Controls.Add(this.PanelBlankInfo, 0, 0);
            this.InfoLayout.Controls.Add(this.PanelPathInfo, 2, 0);
            this.InfoLayout.Controls.Add(this.PanelLineInfo, 0, 0);
            this.InfoLayout.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.InfoLayout.Location = new System.Drawing.Point(0, 210);
            this.InfoLayout.Name = "InfoLayout";
            this.InfoLayout.RowCount = 1;
            this.InfoLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.InfoLayout.Size = new System.Drawing.Size(239, 30);
            this.InfoLayout.TabIndex = 2;
            // 
            // PanelBlankInfo
            // 
            this.PanelBlankInfo.BackgroundImage = Grasshopper.Resources.Res_MainMenu.MultiLineEditor_BlankInfo_24x24;
            this.PanelBlankInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PanelBlankInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelBlankInfo.Location = new System.Drawing.Point(79, 0);
            this.PanelBlankInfo.Margin = new System.Windows.Forms.Padding(0);
            this.PanelBlankInfo.Name = "PanelBlankInfo";
            this.PanelBlankInfo.Size = new System.Drawing.Size(79, 30);
            this.PanelBlankInfo.TabIndex = 2;
            this.ToolTip.SetToolTip(this.PanelBlankInfo, "Note that empty lines will not be skipped, \nbut rather interpreted as null elements.");
            // 
            // PanelPathInfo
            // 
            this.PanelPathInfo.BackgroundImage = Grasshopper.Resources.Res_MainMenu.MultiLineEditor_PathInfo_24x24;
            this.PanelPathInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PanelPathInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelPathInfo.Location = new System.Drawing.Point(158, 0);
            this.PanelPathInfo.Margin = new System.Windows.Forms.Padding(0);
            this.PanelPathInfo.Name = "PanelPathInfo";
            this.PanelPathInfo.Size = new System.Drawing.Size(81, 30);
            this.PanelPathInfo.TabIndex = 1;
            this.ToolTip.SetToolTip(this.PanelPathInfo, "You can start a new branch by typing a colon followed by path notation.\n:{0}\n:{0;1;7}");
            // 
            // PanelLineInfo
            // 
            this.PanelLineInfo.BackgroundImage = Grasshopper.Resources.Res_MainMenu.MultiLineEditor_LineInfo_24x24;
            this.PanelLineInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PanelLineInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelLineInfo.Location = new System.Drawing.Point(0, 0);
            this.PanelLineInfo.Margin = new System.Windows.Forms.Padding(0);
            this.PanelLineInfo.Name = "PanelLineInfo";
            this.PanelLineInfo.Size = new System.Drawing.Size(79, 30);
            this.PanelLineInfo.TabIndex = 0;
            this.ToolTip.SetToolTip(this.PanelLineInfo, "Every line will be parsed individually,\nyou cannot use multiple lines for a single element.");
            // 
            // ToolTip
            // 
            this.ToolTip.AutoPopDelay = 32000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 100;
            // 
            // GH_MultilineGooEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.DataBox);
            this.Controls.Add(this.InfoLayout);
            this.DoubleBuffered = true;
            this.Name = "GH_MultilineGooEditor";
            this.Size = new System.Drawing.Size(239, 240);
            this.InfoLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
