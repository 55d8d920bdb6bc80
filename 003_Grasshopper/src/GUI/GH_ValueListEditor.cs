/*
 * Edits a value list as plain text in a form, one "name = expression" line per item. AssignValues
 * turns a list of GH_ValueListItem into aligned text, the user edits it, and RetrieveValues parses
 * the lines back into items. A private flag is set by the text box's TextChanged handler and
 * cleared by AssignValues, so Changed reports only edits made after the last assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
    public partial class GH_ValueListEditor

    {

        public GH_ValueListEditor()
        {
            // The Load handler is attached before InitializeComponent builds the controls, and it
            // only runs once the form loads, so the controls it touches already exist by then.
            this.Load += GH_ValueListEditor_Load;

            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        private void GH_ValueListEditor_Load(object sender, EventArgs e)
        {

            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
            // A console font keeps the padded names in AssignValues lined up in columns.
            this.ListTextBox.Font = GH_FontServer.Console;
        }

        public void AssignValues(IList<GH_ValueListItem> values)
        {
            // First pass finds the longest name, so the second pass can pad every name to the same
            // width.
            var maxLength = 0;
            foreach (var item in values)
            {
                maxLength = Math.Max(maxLength, item.Name.Length);
            }
            var sb = new StringBuilder();
            foreach (var item in values)
            {
                var str = item.Name;
                // Pads each name to the longest name plus one space, so the '=' signs line up. For
                // example, with names "a" and "abc", maxLength is 3: "a" gets 3 spaces ("a   = x")
                // and "abc" gets 1 ("abc = y").
                str += new string(' ', maxLength + 1 - str.Length);
                sb.AppendLine(string.Format("{0}= {1}", str, item.Expression));
            }
            this.ListTextBox.Text = sb.ToString();
            // Setting Text raises TextChanged, which sets m_changed, so the flag must be cleared
            // afterwards or every freshly assigned list would report a change.
            this.m_changed = false;
        }
        public List<GH_ValueListItem> RetrieveValues()
        {
            var rc = new List<GH_ValueListItem>();
            foreach (var item in this.ListTextBox.Lines)
            {
                var str = item.Trim();
                // Blank or whitespace-only lines produce no item.
                if (str.Length == 0) { continue; }
                // Only the first '=' splits the line, so the expression may itself contain '='.
                // For example, "k = a=b" gives the name "k" and the expression "a=b".
                var sections = str.IndexOf("=");
                if (sections < 0)
                {
                    // A line without '=' becomes both the name and a quoted string expression. For
                    // example, "red" yields the name red and the expression "red" with its quotes.
                    rc.Add(new GH_ValueListItem(str, "\"" + str + "\""));
                }
                else
                {
                    var descr = str.Substring(0, sections);
                    var expression = str.Substring(sections + 1);
                    descr = descr.Trim();
                    expression = expression.Trim();
                    rc.Add(new GH_ValueListItem(descr, expression));
                }
            }
            return rc;
        }

        /// <summary>
        /// True once the text box text has changed since the last AssignValues call.
        /// </summary>
        private bool m_changed = false;
        private void ListTextBox_TextChanged(object sender, EventArgs e)
        {
            this.m_changed = true;
        }
        public bool Changed
        {
            get { return m_changed; }
        }
    }
}
