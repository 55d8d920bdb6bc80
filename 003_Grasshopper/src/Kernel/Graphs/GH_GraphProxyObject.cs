/*
 * Exposes a graph's Name, Description and IsValid as read-only properties for property displays,
 * grouped by the ComponentModel Category and Description attributes. Every getter reads from the
 * owner each time, so the values follow the graph's current state. The non-generic form takes any
 * IGH_Graph. The generic form keeps the owner typed as T and hands it to subclasses through Owner,
 * so they can add properties of that graph type.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GH_IO.Serialization;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Graphs
{
  // Basic Graph serves as proxy object for basic instances of IGH_Graph.

  public class GH_GraphProxyObject : IGH_GraphProxyObject
  {
    private IGH_Graph m_owner;

    public GH_GraphProxyObject(IGH_Graph n_owner)
    {
      // The null check only reports through Tracing.Assert; the reference is stored afterwards
      // either way.
      if (n_owner == null) Tracing.Assert(new Guid("{7254C140-610E-42f8-BFDF-5E44EED1B807}"), "GH_GraphProxyObject cannot be constructed with a null reference");
      m_owner = n_owner;
    }

    [Category("Class"), Description("Name of graph class")]public string Name { get { return m_owner.Name; } }
    [Category("Class"), Description("Description of graph class")]public string Description { get { return m_owner.Description; } }
    [Category("Graph"), Description("True if graph is valid")]public bool IsValid { get { return m_owner.IsValid; } }
  }

  // GH_GraphProxyObject<T> serves as proxy object for distinct T : IGH_Graph derivative instances.

  public class GH_GraphProxyObject<T> : IGH_GraphProxyObject
    where T : IGH_Graph
  {
    private T m_owner;

    public GH_GraphProxyObject(T n_owner)
    {
      if (n_owner == null) Tracing.Assert(new Guid("{91E09C04-FD89-468f-97D4-74E59F8129D2}"), "GH_GraphProxyObject cannot be constructed with a null reference");
      m_owner = n_owner;
    }

    /// <summary>
    /// Gives derived proxies typed access to the graph without a cast.
    /// </summary>
    protected T Owner { get { return m_owner; } }

    [Category("Class"), Description("Name of graph class")]public string Name { get { return m_owner.Name; } }
    [Category("Class"), Description("Description of graph class")]public string Description { get { return m_owner.Description; } }
    [Category("Graph"), Description("True if graph is valid")]public bool IsValid { get { return m_owner.IsValid; } }
  }
}
