/*
 * Keeps a pair of face-area bounds for one mesh and the list of face indices whose area falls
 * between them, and previews that list as highlighted face outlines. The constructor seeds both
 * bounds from a sampled average face area and builds a dialog bound to this object. After that,
 * each property change re-runs UpdateView, which refills the caller's index list in place and
 * redraws. The bounds can also be set on the command line by typing a number or by picking a face.
 * Either way, the caller reads the final list after Dialog or CommandLine returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Command = Rhino.Commands.Command;
using Result = Rhino.Commands.Result;

namespace Commands.Commands
{
  class ExtractMeshFacesByAreaViewModel : ViewModel
  {
    /// <summary>
    /// Lower bound; a face is kept when its area is at least this value.
    /// </summary>
    double m_greater_than_face_area;
    /// <summary>
    /// Upper bound; a face is kept when its area is at most this value.
    /// </summary>
    double m_less_than_face_area;
    readonly HilightMesh m_hilights = new HilightMesh();
    readonly ExtractMeshFacesByAreaDlg m_dlg;

    readonly RhinoDoc m_doc;
    readonly Mesh m_mesh;
    /// <summary>
    /// Owned by the caller and cleared and refilled on every refresh, so the caller sees the latest
    /// result without a return value.
    /// </summary>
    readonly List<int> m_index_array;

    public ExtractMeshFacesByAreaViewModel(RhinoDoc doc, Mesh mesh, List<int> idxArray, bool bExtract)
    {
      // Things we get just once
      m_doc = doc;
      m_index_array = idxArray;
      m_mesh = mesh;
      // This runs before the PropertyChanged subscription below, so seeding the bounds does not
      // trigger a refresh. It needs m_mesh to be assigned first.
      GetStartingAreas();

      // The dialog's starting increment comes from the midpoint of the two seeded bounds.
      m_dlg = new ExtractMeshFacesByAreaDlg(bExtract, ExtractMeshFacesByEdgeLengthViewModel.GetIncrement((GreaterThanFaceArea + LessThanFaceArea) / 2.0)) { DataContext = this };
      PropertyChanged += (sender, e) => { UpdateView(); };
    }

    public double GreaterThanFaceArea
    {
      get { return m_greater_than_face_area; }
      set { SetProperty(value, ref m_greater_than_face_area); }
    }

    public double LessThanFaceArea
    {
      get { return m_less_than_face_area; }
      set { SetProperty(value, ref m_less_than_face_area); }
    }

    #region actions

    /// <summary>
    /// Averages the areas of about ten evenly spaced faces. For example, with 25 faces delta is 2,
    /// so faces 0, 2, …, 24 give 13 samples; with 5 faces delta rounds to 0, is forced to 1, and
    /// every face is sampled. An average of 2.0 gives bounds of 1.8 and 2.2. A mesh with no faces
    /// leaves both bounds at 0.
    /// </summary>
    public void GetStartingAreas()
    {
      double totalArea = 0.0;

      int nsample;
      int count = 0;
      int mx = m_mesh.Faces.Count;
      int delta = mx / 10;
      if (1 > delta)
        delta = 1;
      for (nsample = 0; nsample < mx; nsample += delta)
      {
        // As we sample along the array we just keep adding up the areas
        totalArea = totalArea + GetFaceArea(m_mesh, nsample);
        count++;
      }

      // With one sample the total is already the average; with none it stays 0 and no division by
      // zero happens.
      if (1 < count)
        totalArea /= count;

      LessThanFaceArea = totalArea + totalArea / 10.0;
      GreaterThanFaceArea = totalArea - totalArea / 10.0;
    }

    void MakeAreaFaceList()
    {
      if (m_mesh == null)
        return;

      m_index_array.Clear();

      int mx = m_mesh.Faces.Count;
      double lessThan = LessThanFaceArea;
      double greaterThan = GreaterThanFaceArea;
      for (int i = 0; i < mx; i++)
      {
        double a = GetFaceArea(m_mesh, i);
        // Both ends are inclusive. If the lower bound exceeds the upper bound, no face matches and
        // the list stays empty.
        if ((a <= lessThan) && (a >= greaterThan))
          m_index_array.Add(i);
      }
    }

    /// <summary>
    /// Uses Heron's formula from the three side lengths. For sides 3, 4 and 5, s is 6 and 6·3·2·1
    /// is 36, which gives an area of 6.
    /// </summary>
    private double CalcTriangleArea(Point3d a, Point3d b, Point3d c)
    {
      var d = a.DistanceTo(b);
      var e = b.DistanceTo(c);
      var f = c.DistanceTo(a);
      var s = (d + e + f) / 2.0;
      var area2 = s * (s - d) * (s - e) * (s - f);
      // For a nearly flat triangle, rounding can push the product slightly below zero; the result
      // is clamped to 0 so Math.Sqrt does not return NaN.
      if (area2 < 0.0)
        return 0.0;

      return Math.Sqrt(area2);
    }

    // Get the area of any face on a mesh
    public double GetFaceArea(Mesh mesh, int faceIndex)
    {
      var tempFace = mesh.Faces.GetFace(faceIndex);

      var a = (Point3d)mesh.Vertices[tempFace.A];
      var b = (Point3d)mesh.Vertices[tempFace.B];
      var c = (Point3d)mesh.Vertices[tempFace.C];
      // D is read for every face but is only used in the quad branch.
      var d = (Point3d)mesh.Vertices[tempFace.D];

      double answer;
      if (tempFace.IsTriangle)
      {
        answer = CalcTriangleArea(a, b, c);
      }
      else
      {
        // the Quad face contains 2 triangles that the Mesh engine computes as A, B, C and A, C, D
        answer = CalcTriangleArea(a, b, c) + CalcTriangleArea(a, c, d);
      }

      return answer;
    }

    /// <summary>
    /// Returns false when the pick fails or type is out of range. A typed number is accepted only
    /// for types 0 and 1, and it defaults to the bound being edited. Type 2 centres a ±10% range on
    /// the picked face's area, so an area of 5 gives bounds of 4.5 and 5.5.
    /// </summary>
    public bool GetFaceArea(bool bAcceptNumber, /*0 greater, 1 less, 2 set from a face*/
                         int type)
    {
      // The preview is hidden while the user picks, and the next refresh turns it back on.
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      Rhino.Input.Custom.GetObject go = new Rhino.Input.Custom.GetObject();
      if (bAcceptNumber && 2 > type)
      {
        go.AcceptNumber(true, true);
        switch (type)
        {
          case 0:
            go.SetDefaultNumber(GreaterThanFaceArea);
            break;
          case 1:
            go.SetDefaultNumber(LessThanFaceArea);
            break;
          default:
            return false;
        }
      }

      go.SetCommandPrompt(Localization.LocalizeString("Select mesh face", 297));
      go.GeometryFilter = Rhino.DocObjects.ObjectType.MeshFace;
      var rc = go.Get();
      double a;
      if (rc == GetResult.Number)
      {
        a = go.Number();
      }
      else
      {
        // The pick must be a single mesh face so that its component index can address that face.
        if (1 > go.Objects().Length || go.Objects()[0].GeometryComponentIndex.ComponentIndexType != ComponentIndexType.MeshFace)
          return false;
        Mesh mesh = go.Objects()[0].Mesh();
        if (mesh == null)
          return false;
        a = GetFaceArea(mesh, go.Objects()[0].GeometryComponentIndex.Index);
      }
      switch (type)
      {
        case 0:
          GreaterThanFaceArea = a;
          return true;

        case 1:
          LessThanFaceArea = a;
          return true;

        case 2:
          LessThanFaceArea = a + a / 10.0;
          GreaterThanFaceArea = a - a / 10.0;
          return true;
      }
      return false;
    }

    #endregion

    /// <summary>
    /// Clears the document selection, rebuilds the index list, reports its count at the prompt, and
    /// then re-enables the outlines for exactly those faces.
    /// </summary>
    public void UpdateView()
    {
      // Make sure the mesh edges are all turned off before we start
      // note we do not check for duplicates - since the list may have been passed in by the caller
      // so we just load them up

      m_doc.Objects.UnselectAll();
      m_hilights.Enabled = false;
      MakeAreaFaceList();

      RhinoApp.SetCommandPrompt(String.Format(Localization.LocalizeString("Selected {0} faces", 338), m_index_array.Count));
      m_hilights.MakeFaceLines(m_mesh, m_index_array, false);
      m_hilights.Enabled = true;
      m_doc.Views.Redraw();
    }

    #region dialog

    /// <summary>
    /// The dialog's Result is passed through unchanged; the preview is always hidden afterwards.
    /// </summary>
    public Result Dialog()
    {
      var rc = m_dlg.ShowSemiModal(m_doc, RhinoEtoApp.MainWindow);
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();
      return rc;
    }

    #endregion

    #region commandline

    public Result CommandLine()
    {
      Result rc = Result.Success;

      Rhino.Input.Custom.GetOption go = new Rhino.Input.Custom.GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Change option or press Enter to accept", 339));
      go.AcceptNothing(true);

      // Options are rebuilt on every pass, so their displayed values show bounds changed by the
      // previous choice.
      while (rc == Result.Success)
      {
        go.ClearCommandOptions();

        var greaterIndex = go.AddOption(Localization.LocalizeString("SelectFacesLargerThan", 298), GreaterThanFaceArea.ToString(CultureInfo.InvariantCulture));
        var lessIndex = go.AddOption(Localization.LocalizeString("SelectFacesSmallerThan", 299), LessThanFaceArea.ToString(CultureInfo.InvariantCulture));
        var setIndex = go.AddOption(Localization.LocalizeString("SetRangeFromFace", 300));

        var getrc = go.Get();
        // The loop runs until this result is no longer Success or the user presses Enter or
        // cancels.
        rc = go.CommandResult();

        if (rc == Result.Success)
        {
          if (getrc == GetResult.Option)
          {
            if (greaterIndex == go.Option().Index)
            {
              GetFaceArea(true, 0);
            }
            else if (lessIndex == go.Option().Index)
            {
              GetFaceArea(true, 1);
            }
            else if (setIndex == go.Option().Index)
            {
              GetFaceArea(false, 2);
            }
          }
          else if (getrc == GetResult.Cancel || getrc == GetResult.Nothing)
            break;
        }
      }

      // Make sure the highlights are all turned off
      m_hilights.Enabled = false;
      m_doc.Views.Redraw();

      return rc;
    }

    #endregion
  }
}
