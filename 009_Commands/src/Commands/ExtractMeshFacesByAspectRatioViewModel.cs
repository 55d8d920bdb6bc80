/*
 * Lets the user pick a minimum face aspect ratio for one mesh and keeps every face at or above it
 * highlighted in the viewport. The constructor samples the mesh for a starting ratio and then
 * builds the dialog bound to this object. After that, each PropertyChanged event reruns
 * UpdateView, which refills the caller's index list and redraws the highlight lines. Dialog and
 * CommandLine are two alternative ways to edit the ratio. Both hide the highlight when they return
 * and leave the list filled.
 */
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System;
using System.Globalization;
using Eto.Forms;
using Rhino.UI;
namespace Commands.Commands
{
  class ExtractMeshFacesByAspectRatioViewModel : ViewModel
  {
    readonly ExtractMeshFacesByAspectRatioDlg m_dlg;
    readonly Rhino.RhinoDoc m_doc;
    readonly Rhino.Geometry.Mesh m_mesh;
    /// <summary>
    /// Owned by the caller and cleared and refilled in place, so the caller reads the final
    /// selection from its own list after Dialog or CommandLine returns.
    /// </summary>
    readonly List<int> m_index_array;
    double m_aspect_ratio;
    readonly HilightMesh m_hilights = new HilightMesh();
    public ExtractMeshFacesByAspectRatioViewModel(Rhino.RhinoDoc doc, Mesh mesh, List<int> idxArray, bool bExtract)
    {
      m_doc = doc;
      m_index_array = idxArray;
      m_mesh = mesh;
      // Runs before the PropertyChanged handler below is attached, so setting the starting ratio
      // does not trigger UpdateView during construction.
      GetStartingAspectRatio();
      m_dlg = new ExtractMeshFacesByAspectRatioDlg(bExtract, ExtractMeshFacesByEdgeLengthViewModel.GetIncrement(AspectRatio))
      {
        DataContext = this
      };
      PropertyChanged += (sender, e) => { UpdateView(); };
    }
    public double AspectRatio
    {
      get { return m_aspect_ratio; }
      set { SetProperty(value, ref m_aspect_ratio, nameof(AspectRatio)); }
    }
    public void GetStartingAspectRatio()
    {
      double rc = 0.0;
      int cnt = 0;
      int faceCount = m_mesh.Faces.Count;
      // Samples about ten evenly spaced faces. For example, 25 faces give step 2 and 13 samples
      // (indices 0 to 24). With fewer than 10 faces the step would be 0, so it is raised to 1 and
      // every face is sampled.
      int step = faceCount / 10;
      if (1 > step)
        step = 1;
      for (int i = 0; i < faceCount; i += step)
      {
        rc += m_mesh.Faces.GetFaceAspectRatio(i);
        cnt++;
      }
      // With no faces, cnt stays 0 and the starting ratio stays 0.0; with one sample, dividing by
      // 1 would change nothing.
      if (1 < cnt)
      {
        rc /= cnt;
      }
      AspectRatio = rc;
    }
    private void MakeAspectRatioFaceList()
    {
      if (m_mesh == null)
        return;
      m_index_array.Clear();
      int faceCount = m_mesh.Faces.Count;
      double d = this.AspectRatio;
      int index;
      for (index = 0; index < faceCount; index++)
      {
        // Keeps faces at or above the threshold: with 2.0, a face whose ratio is exactly 2.0 is
        // selected and one at 1.9 is not.
        if (d <= m_mesh.Faces.GetFaceAspectRatio(index))
          m_index_array.Add(index);
      }
    }
    public bool GetFaceAspectRatio(bool bAcceptNumber)
    {
      // The highlight is turned off before the pick prompt; UpdateView turns it back on once
      // AspectRatio is assigned.
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      GetObject go = new GetObject();
      if (bAcceptNumber)
      {
        go.AcceptNumber(true, true);
        go.SetDefaultNumber(AspectRatio);
      }
      go.SetCommandPrompt(Rhino.UI.Localization.LocalizeString("Select mesh face",327));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.MeshFace;
      var get_rc = go.Get();
      double d;
      // A picked face supplies its own aspect ratio as the new threshold. A typed number, possible
      // only when bAcceptNumber is true, is used directly. Returns false without touching
      // AspectRatio when nothing usable was picked.
      if (GetResult.Number != get_rc)
      {
        if (1 > go.Objects().Length || go.Objects()[0].GeometryComponentIndex.ComponentIndexType != ComponentIndexType.MeshFace)
          return false;
        var mesh = go.Objects()[0].Mesh();
        if (mesh == null)
          return false;
        d = mesh.Faces.GetFaceAspectRatio(go.Objects()[0].GeometryComponentIndex.Index);
      }
      else
      {
        d = go.Number();
      }
      AspectRatio = d;
      return true;
    }
    public void UpdateView()
    {
      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      MakeAspectRatioFaceList();
      Rhino.RhinoApp.SetCommandPrompt(string.Format(Localization.LocalizeString("Selected {0} faces",328), m_index_array.Count));
      m_hilights.MakeFaceLines(m_mesh, m_index_array, false);
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }
    public Rhino.Commands.Result Dialog()
    {
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }
    public Rhino.Commands.Result CommandLine()
    {
      var rc = Result.Success;
      var go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Change option or press Enter to accept", 329));
      go.AcceptNothing(true);
      go.AcceptNumber(true, false);
      // Loops until Enter, cancel or a non-success result. The option is rebuilt on each pass so
      // its label shows the current ratio. Choosing the option starts a face pick that also
      // accepts a typed number, while a number typed at this prompt sets the threshold directly.
      while (rc == Result.Success)
      {
        go.ClearCommandOptions();
        go.AddOption(Localization.LocalizeString("AspectRatio", 330), AspectRatio.ToString(CultureInfo.InvariantCulture));
        var getrc = go.Get();
        rc = go.CommandResult();
        if (rc != Result.Success)
          break;
        if (getrc == GetResult.Option)
        {
          GetFaceAspectRatio(true);
          continue;
        }
        if (getrc == GetResult.Number)
        {
          AspectRatio = go.Number();
          continue;
        }
        if (getrc == GetResult.Cancel || getrc == GetResult.Nothing)
          break;
      }
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }


  }
}
