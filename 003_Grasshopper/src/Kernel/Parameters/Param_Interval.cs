/*
 * Defines a parameter holding one-dimensional numeric domains that wrap Rhino.Geometry.Interval
 * values. In Rhino a domain is picked with two number prompts, start then end, each defaulting to
 * the current value. The plural prompt repeats the singular one until the user stops. The context
 * menu offers a text box whose content is parsed through the goo proxy of a scratch GH_Interval,
 * both for live validation and when Return commits the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.GUI.Gradient;

using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI;
using Grasshopper.Getters;
using Grasshopper.GUI.Base;

using Grasshopper.Kernel.Attributes;
using WinLinkLabel = System.Windows.Forms.LinkLabel;
using WinSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinOpenFileDialog = System.Windows.Forms.OpenFileDialog;

using GH_IO.Serialization;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.HTML;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Interval : GH_PersistentParam<GH_Interval>
    {
        public Param_Interval()
          : base(new GH_InstanceDescription("Domain", "Domain", "Contains a collection of numeric domains", "Params", "Primitive"))
        {
        }

        protected override GH_Interval InstantiateT()
        {
          return new GH_Interval();
        }

        /// <summary>
        /// Only a Rhino.Geometry.Interval is wrapped directly; anything else returns null from this
        /// method.
        /// </summary>
        protected override GH_Interval PreferredCast(object data)
        {
          if (data is Rhino.Geometry.Interval)
            return new GH_Interval((Rhino.Geometry.Interval)data);

          return null;
        }

        /// <summary>
        /// Asks Rhino for one number. Only a valid default, not NaN, allows empty input, which
        /// returns accept and writes the default into value; a typed number returns success, and
        /// every other outcome returns cancel with value unchanged.
        /// </summary>
        protected GH_GetterResult Prompt_Number(string prompt, ref double value, double @default = double.NaN)
        {
          Rhino.Input.Custom.GetNumber gn = new Rhino.Input.Custom.GetNumber();
          gn.SetCommandPrompt(prompt);

          if (Rhino.RhinoMath.IsValidDouble(@default))
          {
            gn.AcceptNothing(true);
            gn.SetDefaultNumber(@default);
          }



          switch (gn.Get())
          {
            case Rhino.Input.GetResult.Number:
              value = gn.Number();
              return GH_GetterResult.success;

            case Rhino.Input.GetResult.Nothing:
              value = @default;
              return GH_GetterResult.accept;
          }

          return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_Interval value)
        {
          double start;
          double end;

          // An existing interval supplies both defaults; a null one leaves them NaN, so the start
          // prompt demands a typed number.
          if (value != null)
          {
            start = value.Value.T0;
            end = value.Value.T1;
          }
          else
          {
            start = double.NaN;
            end = double.NaN;
          }

          GH_GetterResult rc = Prompt_Number("Start of numeric domain", ref start, start);
          if (rc != GH_GetterResult.success)
          {
            // Accepting the start default ends the prompt at once with accept and leaves value as
            // it was, so the end is never asked for.
            if (rc == GH_GetterResult.accept) { return GH_GetterResult.accept; }
            return GH_GetterResult.cancel;
          }

          // With no previous end the default becomes one past the start, so entering 3 as start
          // offers 4 as end.
          if (double.IsNaN(end)) { end = start + 1.0; }
          rc = Prompt_Number("End of numeric domain", ref end, end);
          // Both a typed end and the accepted default build the interval; start may exceed end,
          // which gives a descending domain.
          if (rc != GH_GetterResult.success && rc != GH_GetterResult.accept) { return GH_GetterResult.cancel; }

          value = new GH_Interval(new Rhino.Geometry.Interval(start, end));

          return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Interval> value)
        {
          List<GH_Interval> rc = new List<GH_Interval>();

          // Intervals are collected until a result other than success arrives, which ends the loop
          // and keeps any collected intervals. With none collected, only cancel leaves the loop.
          // An accept result prompts again with no start default, so the next prompt cannot accept
          // empty input.
          for (; ; )
          {
            GH_Interval p = null;
            GH_GetterResult res = Prompt_Singular(ref p);

            if (res == GH_GetterResult.success) { rc.Add(p); continue; }
            if (rc.Count > 0) { value = rc; return GH_GetterResult.success; }
            if (res == GH_GetterResult.cancel) { return GH_GetterResult.cancel; }
          }
        }

        public override GH_Exposure Exposure
        {
          get { return GH_Exposure.dropdown | GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
          get
          {
            return Grasshopper.Resources.Res_ObjectIcons.Param_Interval_24x24;
          }
        }

        protected internal override string HtmlHelp_Source()
        {
          var html = new GH_HtmlFormatter(this)
          {
            Title = "Domain parameter",
            Description = @"Represents a collection of one-dimensional Domains. Domains are typically used to represent curve fragments and continuous numeric ranges. <BR> <BR> A domain consists of two numbers that indicate the limits of the domain, everything in between these number is part of the domain."
          };
          html.ContactURI = @"contact@vendor.example";
          html.AddRemark(
            @"Domains can instantiate themselves from numeric data. If the input (v) is a floating point or integer number, a new domain from zero to (v) will be created, even if (v) is zero or negative. Note that this can result in descending (backwards) domains.");
          html.AddRemark(
            @"Domains can instantiate themselves from all curve types. In these cases the curve domain is duplicated.");
          html.AddRemark(
            @"Domains can instantiate themselves from 2D Domains. In these cases the U component of the 2D Domain is duplicated.");
          html.AddRemark(
            @"If confronted with uncastable data, the parameter will contain an error message for each failed conversion");

          return html.HtmlFormat();
        }

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
          string strValue = string.Empty;
          // Prefilled only when there is exactly one persistent domain; with none or several the
          // box starts empty.
          if (PersistentDataCount == 1)
          {
            GH_Interval item = PersistentData.FirstItem(false);
            if (item != null) strValue = item.ToString();
          }
          ToolStripMenuItem item1 = new ToolStripMenuItem(string.Format("Set {0}", TypeName));
          ToolStripTextBox textBox = GH_DocumentObject.Menu_AppendTextItem(item1.DropDown, strValue, Menu_SingleIntervalValueKeyDown, Menu_SingleIntervalValueTextChanged, true, 0xc8, true);
          return item1;
        }

        protected void Menu_SingleIntervalValueTextChanged(GH_MenuTextBox sender, string text)
        {
          if (text.Length == 0)
            sender.TextBoxItem.ForeColor = SystemColors.WindowText;
          else
          {
            // A scratch interval emits the proxy whose FromString does the parsing; the text turns
            // red when no proxy is emitted or it rejects the text.
            IGH_GooProxy ghGooProxy = new GH_Interval(new Rhino.Geometry.Interval()).EmitProxy();
            if (ghGooProxy != null && ghGooProxy.FromString(text))
              sender.TextBoxItem.ForeColor = SystemColors.WindowText;
            else
              sender.TextBoxItem.ForeColor = Color.Red;
          }
        }

        protected void Menu_SingleIntervalValueKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
        {
          switch (e.KeyCode)
          {
            case Keys.Return:
              e.Handled = true;
              // Persistent data is cleared first, so empty or unparsable text leaves the parameter
              // with no persistent domain.
              PersistentData.Clear();
              string text = sender.Text;
              if (text.Length > 0)
              {
                IGH_GooProxy ghGooProxy = new GH_Interval(new Rhino.Geometry.Interval()).EmitProxy();
                // On success the proxy's owner holds the parsed interval, and its value goes into
                // a new GH_Interval that is appended.
                if (ghGooProxy != null && ghGooProxy.FromString(text))
                  PersistentData.Append(new GH_Interval(((GH_Interval)ghGooProxy.ProxyOwner).Value));
              }
              OnObjectChanged(GH_ObjectEventType.PersistentData);
              // Shift or Control held on Return closes the whole menu; a plain Return leaves it
              // open.
              if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
                sender.CloseEntireMenuStructure();
              ExpireSolution(true);
              break;
            // Escape closes the menu without changing any data.
            case Keys.Escape:
              sender.CloseEntireMenuStructure();
              break;
          }
        }

        protected override ToolStripMenuItem Menu_CustomMultiValueItem()
        {
          return Menu_CreateMultilineTextEditItem();
        }

        public override Guid ComponentGuid
        {
          get { return new Guid("{15B7AFE5-D0D0-43e1-B894-34FCFE3BE384}"); }
        }
    }
}
