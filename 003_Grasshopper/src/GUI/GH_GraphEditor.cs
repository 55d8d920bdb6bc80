/*
 * Edits a graph container inside a dialog. SetGraph works on the container returned by
 * G.Duplicate(), loads its X0/X1/Y0/Y1 domain into four digit scrollers, and gives the graph's
 * proxy object to a nested reflection-based property grid. Panel paint and mouse events are passed
 * on to that container, and scroller changes write back to its domain. The container's
 * GraphChanged event redraws the panel and refreshes the grid. After the dialog closes, the caller
 * reads the edited container through Graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Grasshopper.Kernel.Graphs;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Base;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a dialog window for editing one-dimensional graphs.
  /// </summary>
  public partial class GH_GraphEditor : Eto.Forms.Dialog<bool>
  {
    /// <summary>
    /// Stays null until SetGraph succeeds, and every panel and scroller handler returns early while
    /// it is null.
    /// </summary>
    protected GH_GraphContainer m_graph;
    protected GH_GraphEditor.PropertyGrid propGraph;

    private void btnOK_Click(object sender, EventArgs e)
    {
      // The true result marks acceptance, and the caller is expected to read Graph afterwards.
      this.Close(true);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close(false);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_GraphEditor"/> class.
    /// </summary>
    public GH_GraphEditor()
    {
      this.Load += GH_GraphEditor_Load;
      InitializeComponent();
    }

    private void GH_GraphEditor_Load(object sender, EventArgs e)
    {
      // Fits the graph region to the panel once the dialog loads. The handler returns while
      // m_graph is null, so SetGraph must be called before loading or the 100x100 placeholder
      // region stays until the panel resizes.
      this.pnlGraph_SizeChanged(this.pnlGraph, e);
    }

    /// <summary>
    /// Loads a new graph in the graph editor box.
    /// </summary>
    /// <param name="G">Graph container to load.</param>
    public void SetGraph(GH_GraphContainer G)
    {
      // Cleared first so that a null container or a container without a graph leaves the dialog
      // empty and turns every handler into a no-op.
      m_graph = null;
      if (G == null) return;
      if (G.Graph == null) return;

      // These are set while m_graph is still null, so any ValueChanged raised by these assignments
      // stops at the null check. Convert.ToDecimal throws on NaN or infinite bounds.
      numX0.Value = Convert.ToDecimal(G.X0);
      numX1.Value = Convert.ToDecimal(G.X1);
      numY0.Value = Convert.ToDecimal(G.Y0);
      numY1.Value = Convert.ToDecimal(G.Y1);

      m_graph = G.Duplicate();
      // Placeholder region, replaced by the panel's inset client rectangle in
      // pnlGraph_SizeChanged.
      m_graph.Region = new Rectangle(0, 0, 100, 100);
      m_graph.LockGrips = false;

      // The grid edits the proxy emitted by the graph, not the graph object itself.
      propGraph.SelectedObject = m_graph.Graph.EmitProxyObject();

      // Attached to each new container, so edits from mouse drags or the grid redraw both views.
      m_graph.GraphChanged += (sender, bIntermediate) =>
      {
        pnlGraph.Refresh();
        propGraph.Refresh();
      };
    }
    /// <summary>
    /// Gets the graph currently worked on.
    /// </summary>
    public GH_GraphContainer Graph
    {
      get
      {
        return m_graph;
      }
    }

    private void pnlGraph_SizeChanged(object sender, EventArgs e)
    {
      if (m_graph == null) return;

      Rectangle RG = pnlGraph.ClientRectangle;
      // Leaves a 5 pixel margin on every side. For example, a 372x351 client area becomes a
      // 362x341 region at (5,5).
      RG.Inflate(-5, -5);
      m_graph.Region = RG;
    }

    private void pnlGraph_Paint(object sender, PaintEventArgs e)
    {
      // Clearing happens before the null check, so the panel is blank when no graph is loaded.
      e.Graphics.Clear(pnlGraph.BackColor);
      e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      if (m_graph == null) return;
      m_graph.Render(e.Graphics, true, null);
    }
    private void pnlGraph_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_graph == null) return;

      // A fresh viewport at the origin is built for each event, so the canvas mouse event wraps
      // the panel's own pixel coordinates, and no canvas is passed.
      GH_Viewport V = new GH_Viewport(new Point(0, 0));
      GH_CanvasMouseEvent m = new GH_CanvasMouseEvent(V, e);

      m_graph.RespondToMouseDown(null, m);
    }
    private void pnlGraph_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_graph == null) return;

      GH_Viewport V = new GH_Viewport(new Point(0, 0));
      GH_CanvasMouseEvent m = new GH_CanvasMouseEvent(V, e);

      m_graph.RespondToMouseMove(null, m);
    }
    private void pnlGraph_MouseUp(object sender, MouseEventArgs e)
    {
      if (m_graph == null) return;

      GH_Viewport V = new GH_Viewport(new Point(0, 0));
      GH_CanvasMouseEvent m = new GH_CanvasMouseEvent(V, e);

      m_graph.RespondToMouseUp(null, m);
    }

    private void numX0_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      if (m_graph == null) return;
      // Skips the write and redraw when the scroller already matches the graph. The decimal is
      // cast to double for the comparison.
      if (m_graph.X0 == (double)e.Value) return;

      m_graph.X0 = (double)e.Value;
      pnlGraph.Refresh();
    }
    private void numX1_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      if (m_graph == null) return;
      if (m_graph.X1 == (double)e.Value) return;

      m_graph.X1 = (double)e.Value;
      pnlGraph.Refresh();
    }
    private void numY0_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      if (m_graph == null) return;
      if (m_graph.Y0 == (double)e.Value) return;

      m_graph.Y0 = (double)e.Value;
      pnlGraph.Refresh();
    }
    private void numY1_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      if (m_graph == null) return;
      if (m_graph.Y1 == (double)e.Value) return;

      m_graph.Y1 = (double)e.Value;
      pnlGraph.Refresh();
    }

    /// <summary>
    /// Shows the public instance properties of SelectedObject, grouped by category, with text boxes
    /// for writable properties and labels for read-only ones.
    /// </summary>
    public class PropertyGrid : Eto.Forms.Scrollable
    {
      object selectedObject;

      public PropertyGrid()
      {
      }

      public object SelectedObject
      {
        get { return this.selectedObject; }
        set
        {
          // Assigning the same reference does nothing. Refresh is the way to reread values from
          // the same object.
          if (!object.ReferenceEquals(this.selectedObject, value))
          {
            this.selectedObject = value;
            this.PopulateGrid();
          }
        }
      }

      public void Refresh()
      {
        this.PopulateGrid();
      }

      Type selectedType;
      List<PropInfo> properties;

      class PropInfo
      {
        Eto.Forms.Control control;
        Action<object> update;

        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public System.Reflection.PropertyInfo Property { get; set; }

        public virtual void Update(object obj)
        {
          if (update != null)
            update(obj);
        }

        public virtual Eto.Forms.Control Create(Func<object> getObject)
        {
          if (Property.CanWrite)
          {
            var tb = new Eto.Forms.TextBox
            {
              ToolTip = Description
            };

            // While a typed change is being applied, this flag stops update from rewriting the
            // box. Without it, SetValue could trigger GraphChanged, then Refresh, then update, and
            // overwrite the text the user is typing.
            var changing = false;

            tb.TextChanged += (sender, e) =>
            {
              try
              {
                changing = true;
                var obj = getObject();
                // On a conversion or setter failure the text turns red, and the property keeps its
                // previous value.
                Property.SetValue(obj, Convert.ChangeType(tb.Text, Property.PropertyType));
                tb.TextColor = Eto.Drawing.SystemColors.ControlText;
              }
              catch
              {
                tb.TextColor = Eto.Drawing.Colors.Red;
              }
              finally
              {
                changing = false;
              }
            };

            update = (obj) =>
            {
              if (!changing)
                tb.Text = Convert.ToString(Property.GetValue(obj));
            };
            this.control = tb;
          }
          else
          {
            var label = new Eto.Forms.Label
            {
              ToolTip = Description
            };
            update = (obj) =>
            {
              label.Text = Convert.ToString(Property.GetValue(obj));
            };
            this.control = label;
          }
          // Fills the new control with the object's current value.
          this.Update(getObject());
          return this.control;
        }
      }

      IEnumerable<PropInfo> GetProperties(Type type)
      {
        foreach (var prop in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
          // A property without a Category goes into the group keyed by an empty string. A property
          // without a DisplayName uses its declared name.
          var cat = prop.GetCustomAttribute<CategoryAttribute>()?.Category ?? string.Empty;
          var desc = prop.GetCustomAttribute<DescriptionAttribute>()?.Description;
          var name = prop.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? prop.Name;
          yield return new PropInfo {Name = name, Description = desc, Category = cat, Property = prop };
        }
      }

      void PopulateGrid()
      {
        if (this.selectedObject == null)
        {
          this.Content = null;
          this.properties = null;
          this.selectedType = null;
        }
        else if (this.properties != null && this.selectedType == this.selectedObject.GetType())
        {
          foreach (var p in this.properties)
          {
            p.Update(this.selectedObject);
          }
        }
        else
        {
          this.selectedType = this.selectedObject.GetType();
          // Rows are sorted by display name, and groups are sorted by category further down.
          this.properties = GetProperties(this.selectedType).OrderBy(r => r.Name).ToList();

          var lists = new Dictionary<string, Eto.Forms.TableLayout>();

          foreach (var property in this.properties)
          {
            Eto.Forms.TableLayout list;
            if (!lists.TryGetValue(property.Category, out list))
            {
              list = new Eto.Forms.TableLayout {};
              lists.Add(property.Category, list);
            }
            var label = new Eto.Forms.Label
            {
              Text = property.Name,
              ToolTip = property.Description
            };

            // The getter reads SelectedObject when an edit happens, so reused controls write to
            // whichever object of this type is currently selected.
            var control = property.Create(() => this.SelectedObject);

            list.Rows.Add(
              new Eto.Forms.TableRow(
                new Eto.Forms.TableCell(label, true),
                new Eto.Forms.TableCell(control, true)
              )
            );
          }

          var stack = new Eto.Forms.StackLayout { HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2, Padding = 2 };
          foreach(var kvp in lists.OrderBy(r => r.Key))
          {
            stack.Items.Add(
              new Eto.Forms.GroupBox
              {
                Text = kvp.Key,
                Content = kvp.Value
              }
            );
          }
          this.Content = stack;
        }
      }
    }
  }
}
