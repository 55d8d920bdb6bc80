// Plain stand-in of the host's API (RhinoCommon), written from its callers: the layers of a document. A new
// document has one layer, "Default"; each change raises RhinoDoc.LayerTableEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Rhino.DocObjects.Tables
{
  public class LayerTable : IEnumerable<Layer>
  {
    readonly RhinoDoc m_doc;
    readonly List<Layer> m_layers = new List<Layer>();

    internal LayerTable(RhinoDoc doc)
    {
      m_doc = doc;
      m_layers.Add(new Layer { Name = "Default", Index = 0 });
    }

    public Layer this[int index] { get { return m_layers[index]; } }
    public IEnumerator<Layer> GetEnumerator() { return m_layers.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public int CurrentLayerIndex { get; }

    /// <summary>Adds a layer; -1 when that name is already taken.</summary>
    int Add(Layer layer)
    {
      if (layer == null || string.IsNullOrEmpty(layer.Name) || Find(layer.Name, true) >= 0) return -1;
      layer.Index = m_layers.Count;
      m_layers.Add(layer);
      m_doc.OnLayer(new LayerTableEventArgs(m_doc, LayerTableEventType.Added, layer.Index, null, layer));
      return layer.Index;
    }
    public int Add(string layerName, Color layerColor) { return Add(new Layer { Name = layerName, Color = layerColor }); }

    /// <summary>The index of the layer of that name, or -1.</summary>
    public int Find(string layerName, bool ignoreDeletedLayers)
    {
      var layer = m_layers.FirstOrDefault(l => string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase) && !(ignoreDeletedLayers && l.IsDeleted));
      return layer == null ? -1 : layer.Index;
    }
    internal Layer FindIndex(int index) { return index >= 0 && index < m_layers.Count ? m_layers[index] : null; }
  }
}
