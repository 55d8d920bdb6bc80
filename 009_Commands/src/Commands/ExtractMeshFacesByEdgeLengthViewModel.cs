/*
 * Holds the view model that lets the user pick mesh faces or edges by topology-edge length while
 * the matches stay highlighted. In extract mode it lists faces that have at least one qualifying
 * edge. Otherwise it lists the qualifying edges themselves. Results go into a list owned by the
 * caller. Any property change re-runs UpdateView, which rebuilds the list, updates the prompt
 * count and refreshes the highlights. Input comes either from the semi-modal dialog or from the
 * CommandLine option loop.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Rhino.UI;
using static Rhino.UI.Localization;

namespace Commands.Commands
{
  class ExtractMeshFacesByEdgeLengthViewModel : ViewModel
  {
    readonly ExtractMeshFacesByEdgeLengthDlg m_dlg;
    readonly RhinoDoc m_doc;
    readonly Mesh m_mesh;
    readonly List<int> m_index_array;

    double m_edge_length;
    bool m_greater_than;
    readonly bool m_extract;
    readonly HilightMesh m_hilights = new HilightMesh();

    public ExtractMeshFacesByEdgeLengthViewModel(RhinoDoc doc, Mesh mesh, List<int> idxArray, ref bool greaterThan, bool bExtract)
    {
      m_greater_than = greaterThan;
      m_doc = doc;
      m_index_array = idxArray;
      m_mesh = mesh;
      // m_mesh must be assigned before this call, because the starting length is sampled from the
      // mesh's edges.
      m_edge_length = GetStartingEdgeLength();
      m_extract = bExtract;
      // The starting spinner step comes from the magnitude of the average edge length.
      m_dlg = new ExtractMeshFacesByEdgeLengthDlg(m_extract, GetIncrement(m_edge_length))
      {
        DataContext = this
      };
      // This subscription keeps the list and the highlights in step with every change to
      // EdgeLength or GreaterThan.
      PropertyChanged += (sender, e) => UpdateView();
    }

    public double EdgeLength
    {
      get { return m_edge_length; }
      set { SetProperty(value, ref m_edge_length); }
    }

    /// <summary>
    /// Exposed as an int for binding. Only 1 means longer than, and any other value, 2 for example,
    /// sets false.
    /// </summary>
    public int GreaterThan
    {
      get { return m_greater_than ? 1 : 0; }
      set { SetProperty(1 == value, ref m_greater_than); }
    }

    /// <summary>
    /// Returns the power of ten at or below the input. Example: 37.2 gives log10 ≈ 1.57, floor 1,
    /// so 10; 0.042 gives floor -2, so 0.01. An input of 0 gives Pow(10, -∞) = 0, which falls back
    /// to 0.01.
    /// </summary>
    public static double GetIncrement(double input)
    {
      // Find number
      var exponent = Math.Log10(input);
      double num = Math.Floor(exponent);
      var increment = Math.Pow(10.0, num);
      return Math.Abs(increment) < 1e-12 ? 0.01 : increment;
    }

    /// <summary>
    /// Averages a sample of about ten evenly spaced topology edges. Example: 25 edges gives a
    /// stride of 2, so indices 0 to 24 make 13 samples. Fewer than 10 edges gives a stride of 1, so
    /// every edge is used. A mesh with no edges returns 0.
    /// </summary>
    public double GetStartingEdgeLength()
    {
      double rc = 0.0;

      int topologyEdgeCount = m_mesh.TopologyEdges.Count;
      int mod = topologyEdgeCount / 10;
      if (mod < 1)
        mod = 1;
      int meshEdgeIndex = 0;
      int numEdgesSamples = 0;
      while (meshEdgeIndex < topologyEdgeCount)
      {
        rc += m_mesh.TopologyEdges.EdgeLine(meshEdgeIndex).Length;
        numEdgesSamples++;

        meshEdgeIndex += mod;
      }

      if (numEdgesSamples > 1)
        rc /= numEdgesSamples;

      return rc;
    }

    /// <summary>
    /// A face is listed once, in ascending index order, as soon as any of its edges meets the
    /// threshold. The comparison includes the threshold itself, and the flag ends the inner loop
    /// early.
    /// </summary>
    void MakeEdgeLengthFaceList()
    {
      if (m_mesh == null)
        return;

      m_index_array.Clear();

      int faceCount = m_mesh.Faces.Count;
      bool[] flags = new bool[faceCount];

      for (int faceIndex = 0; faceIndex < faceCount; faceIndex++)
      {
        if (!flags[faceIndex])
        {
          int[] edgeIndexArray = m_mesh.TopologyEdges.GetEdgesForFace(faceIndex);

          for (int j = 0; j < edgeIndexArray.Length && !flags[faceIndex]; j++)
          {
            double edgeLength = m_mesh.TopologyEdges.EdgeLine(edgeIndexArray[j]).Length;
            if (m_greater_than)
            {
              if (edgeLength >= m_edge_length)
              {
                m_index_array.Add(faceIndex);
                flags[faceIndex] = true;
              }
            }
            else
            {
              if (edgeLength <= m_edge_length)
              {
                m_index_array.Add(faceIndex);
                flags[faceIndex] = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Lists topology-edge indices, using the same inclusive comparison as the face list.
    /// </summary>
    void MakeEdgeList()
    {
      if (m_mesh == null)
        return;

      m_index_array.Clear();

      var numEdges = m_mesh.TopologyEdges.Count;
      for (int edgeIndex = 0; edgeIndex < numEdges; edgeIndex++)
      {
        var edgeLen = m_mesh.TopologyEdges.EdgeLine(edgeIndex).Length;
        if (m_greater_than)
        {
          if (edgeLen >= m_edge_length)
            m_index_array.Add(edgeIndex);
        }
        else
        {
          if (edgeLen <= m_edge_length)
            m_index_array.Add(edgeIndex);
        }
      }
    }

    /// <summary>
    /// Hides the highlights while the user picks, so they don't cover the mesh. Returns false, with
    /// NaN as the length, unless a mesh topology edge was picked. The length is measured on the
    /// picked object's mesh.
    /// </summary>
    public bool GetEdgeLength(out double length)
    {
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      length = double.NaN;
      GetObject go = new GetObject();
      go.SetCommandPrompt(LocalizeString("Select edge", 239));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.MeshEdge;
      go.Get();

      if (go.Objects().Length < 1)
        return false;

      if (go.Objects()[0].GeometryComponentIndex.ComponentIndexType != ComponentIndexType.MeshTopologyEdge)
        return false;

      Mesh mesh = go.Objects()[0].Mesh();
      if (null == mesh)
        return false;

      length = mesh.TopologyEdges.EdgeLine(go.Objects()[0].GeometryComponentIndex.Index).Length;
      return true;
    }

    public void UpdateView()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      if (m_extract)
      {
        MakeEdgeLengthFaceList();
        RhinoApp.SetCommandPrompt(string.Format(LocalizeString("Selected {0} faces", 323), m_index_array.Count));
        m_hilights.MakeFaceLines(m_mesh, m_index_array, false);
      }
      else
      {
        MakeEdgeList();
        RhinoApp.SetCommandPrompt(string.Format(LocalizeString("Selected {0} edges", 293), m_index_array.Count));
        m_hilights.MakeEdgeLines(m_mesh, m_index_array, true);
      }
      // Turning the highlights off and then on again around the rebuild ensures the redraw shows
      // only the new lines.
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }

    public Result Dialog()
    {
      // Once the dialog closes, the highlights are switched off so no preview stays in the
      // viewports.
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }

    public Result CommandLine()
    {
      var rc = Result.Success;

      // The break after the inner loop means this outer loop runs only once.
      while (rc == Result.Success)
      {
        GetOption go = new GetOption();
        go.AcceptNothing(true);
        // Typed numbers are accepted as a new edge length, but zero is not.
        go.AcceptNumber(true, false);

        while (rc == Result.Success)
        {
          // Options are rebuilt on every pass so the toggle and the value show the current fields,
          // including values the view model changed itself.
          go.ClearCommandOptions();
          go.SetCommandPrompt(LocalizeString("Change option or press Enter to accept", 240));
          var toggle = new OptionToggle(m_greater_than, LocalizeCommandOptionValue("ShorterThanEdgeLength", 246), LocalizeCommandOptionValue("LongerThanEdgeLength", 247));
          if (m_extract)
            go.AddOptionToggle(LocalizeCommandOptionName("SelectFaces",245), ref toggle);
          else
            go.AddOptionToggle(LocalizeString("SelectEdges", 294), ref toggle);

          double current_length = m_edge_length;
          // The lower bound of 0 stops the option from taking a negative length.
          var val = new OptionDouble(current_length, 0.0, RhinoMath.UnsetValue);
          go.AddOptionDouble(LocalizeString("EdgeLength", 241), ref val);
          int lengthByEdgeSelectionOption = go.AddOption(LocalizeString("SelectEdge", 242));

          var result = go.Get();
          rc = go.CommandResult();
          if (rc != Result.Success)
            break;

          if (result == GetResult.Option)
          {
            if (lengthByEdgeSelectionOption == go.Option().Index)
            {
              double new_edge_length;
              if (GetEdgeLength(out new_edge_length))
              {
                // A picked edge overrides the stored value, and the assignments below then apply
                // it.
                val.CurrentValue = new_edge_length;
              }
            }

            // Both setters run after any option, which fires PropertyChanged and so refreshes the
            // selection and the highlights.
            GreaterThan = toggle.CurrentValue ? 1 : 0;
            EdgeLength = val.CurrentValue;
          }
          else if (result == GetResult.Number)
          {
            EdgeLength = go.Number();
          }
          else if (result == GetResult.Nothing || result == GetResult.Cancel)
            break;
        }
        break;
      }
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }
  }
}
