/*
 * Shows draggable gumballs over a point parameter's persistent coordinate points while the
 * parameter is selected, and turns each drag into a change of the stored point. Selection changes
 * and the global gumball-preview setting both call ShowAllGumballs or HideAllGumballs, and each
 * call rebuilds or tears down three parallel lists. The nested MouseHandler works on those lists.
 * A click picks a gumball by its index, a drag moves the matching GH_Point and expires the
 * solution, and releasing the button rebuilds the gumballs at the new positions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.UI.Gumball;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Provides a special implementation of GH_FloatingParamAttributes
  /// that shows <see cref="GumballObject">Gumball</see> when the attribute is selected.
  /// </summary>
  class Param_PointAttributes : GH_FloatingParamAttributes
  {
    public Param_PointAttributes(Param_Point param)
      : base(param)
    {
      // The handler unsubscribes itself once the owner is gone or no longer belongs to a document.
      CentralSettings.PreviewGumballsChanged += PreviewGumballsChanged_Handler;
    }

    public override bool Selected
    {
      get
      {
        return base.Selected;
      }
      set
      {
        // Acts only on a real change, so setting the same value again does not rebuild the
        // gumballs or redraw.
        if (base.Selected!=value) // ref URHINO-143
        {
          base.Selected = value;
          if (value)
          {
            ShowAllGumballs();
            Instances.ActiveRhinoDoc.Views.Redraw();
          }
          else
          {
            HideAllGumballs();
            Instances.ActiveRhinoDoc.Views.Redraw();
          }
        }
      }
    }

    void PreviewGumballsChanged_Handler()
    {
      if (this.Owner == null)
      {
        // disconnect from event
        CentralSettings.PreviewGumballsChanged -= PreviewGumballsChanged_Handler;
        return;
      }
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null)
      {
        // disconnect from event
        CentralSettings.PreviewGumballsChanged -= PreviewGumballsChanged_Handler;
        return;
      }
      // With the setting on, gumballs appear only if the parameter is selected. With it off, they
      // are hidden in every case.
      if (CentralSettings.PreviewGumballs)
      {
        if (Selected)
          ShowAllGumballs();
      }
      else
      {
        HideAllGumballs();
      }
    }


    public int GumballCount 
    { 
      get 
      { 
        return m_gumballs.Count;
      } 
    }

    /// <summary>
    /// Parallel lists: entry i of m_points, m_gumballs and m_conduits belong to the same point.
    /// They are filled together in ShowAllGumballs and cleared together in HideAllGumballs, and the
    /// drag index relies on this alignment.
    /// </summary>
    readonly List<GH_Point> m_points = new List<GH_Point>();
    readonly List<GumballObject> m_gumballs = new List<GumballObject>();
    readonly List<GumballDisplayConduit> m_conduits = new List<GumballDisplayConduit>();
    /// <summary>
    /// Non-null only while gumballs are shown.
    /// </summary>
    MouseHandler m_handler;

    class MouseHandler : MouseCallback
    {
      readonly Param_PointAttributes param;
      public MouseHandler(Param_PointAttributes owner)
      {
        param = owner;
        index = -1;
      }
      private GH_Point GhPoint()
      {
        if (index < 0) return null;
        if (param == null) return null;
        if (index >= param.m_points.Count) return null;
        return param.m_points[index];
      }
      /// <summary>
      /// Index of the conduit being dragged, or -1 when no drag is active.
      /// </summary>
      int index = -1;
      /// <summary>
      /// Set when a gumball is picked and cleared on the first move, so each drag records exactly
      /// one undo event.
      /// </summary>
      bool undo;
      /// <summary>
      /// On a left click, the conduits are tested in order and the first hit wins. That conduit's
      /// index is stored and the event is cancelled so Rhino does not also handle the click. A miss
      /// passes the event on to the base class.
      /// </summary>
      protected override void OnMouseDown(MouseCallbackEventArgs e)
      {
        index = -1;
        if (param.m_conduits.Count == 0) return;
        if (e.Button != MouseButtons.Left) return;

        Rhino.Input.Custom.PickContext pc = CreatePickContext(e.View.MainViewport, e.ViewportPoint);
        foreach (GumballDisplayConduit conduit in param.m_conduits)
        {
          bool rc = conduit.PickGumball(pc, null);
          if (rc)
          {
            index = param.m_conduits.IndexOf(conduit);
            undo = true;
            e.Cancel = true;
            return;
          }
        }
        base.OnMouseDown(e);
      }

      protected override void OnMouseMove(MouseCallbackEventArgs e)
      {
        if (index < 0) return;
        if (param.m_conduits.Count == 0) return;
        if (Control.MouseButtons != MouseButtons.Left) return;
        if (index >= param.m_conduits.Count) return;

        // hack to record undo event, and only record it once for the drag-duration
        if (undo)
        {
          param.Owner.RecordUndoEvent("Gumball drag");
          undo = false;
        }

        GumballDisplayConduit conduit = param.m_conduits[index];
        if (conduit.PickResult.Mode == GumballMode.None) return;

        conduit.CheckShiftAndControlKeys();

        Line pickLine;
        if (!e.View.MainViewport.GetFrustumLine(e.ViewportPoint.X, e.ViewportPoint.Y, out pickLine))
          pickLine = Line.Unset;

        // The mouse ray is intersected with the active construction plane to get the point that
        // the gumball update works from.
        Plane constructionPlane = e.View.MainViewport.GetConstructionPlane().Plane;
        double t = 0;
        Rhino.Geometry.Intersect.Intersection.LinePlane(pickLine, constructionPlane, out t);
        Point3d cameraPoint = pickLine.PointAt(t);

        bool rc = conduit.UpdateGumball(cameraPoint, pickLine);
        if (!rc) return;

        // The reference is cleared so the point stands as a plain coordinate, its value becomes
        // the gumball origin, and expiring the solution recomputes everything downstream.
        var gp = GhPoint();
        if (gp != null)
        {
          gp.ReferenceData = null;
          gp.Value = conduit.Gumball.Frame.Plane.Origin;
          param.Owner.ExpireSolution(true);
        }

        Instances.ActiveRhinoDoc.Views.Redraw();
        e.Cancel = true;
      }

      /// <summary>
      /// The gumballs are rebuilt from the edited persistent data so their frames match the moved
      /// points. This happens only if the parameter is still selected.
      /// </summary>
      protected override void OnMouseUp(MouseCallbackEventArgs e)
      {
        if (index < 0) return;
        if (e.Button != MouseButtons.Left) return;
        if (param != null)
        {
          param.HideAllGumballs();
          if (param.Selected) param.ShowAllGumballs();
          Instances.ActiveRhinoDoc.Views.Redraw();
        }
        index = -1;
        e.Cancel = true;
      }

      /// <summary>
      /// Builds a point-pick context for the viewport at the mouse position, using that position's
      /// pick transform and frustum line.
      /// </summary>
      static PickContext CreatePickContext(RhinoViewport view, System.Drawing.Point windowPoint)
      {
        PickContext pc = new PickContext();
        pc.View = view.ParentView;
        pc.PickStyle = PickStyle.PointPick;
        Transform pickTransform = view.GetPickTransform(windowPoint);
        pc.SetPickTransform(pickTransform);
        Line pickLine;
        view.GetFrustumLine(windowPoint.X, windowPoint.Y, out pickLine);
        pc.PickLine = pickLine;
        pc.UpdateClippingPlanes();
        return pc;
      }
    }
    /// <summary>
    /// Disables and disposes every conduit and gumball, empties all three lists and switches off
    /// the mouse handler. With nothing shown, it only clears empty lists.
    /// </summary>
    public void HideAllGumballs()
    {
      foreach (var conduit in m_conduits)
      {
        conduit.Enabled = false;
        conduit.Dispose();
      }
      foreach (var gumball in m_gumballs)
      {
        gumball.Dispose();
      }
      m_gumballs.Clear();
      m_conduits.Clear();
      m_points.Clear();
      if (m_handler != null)
      {
        m_handler.Enabled = false;
        m_handler = null;
      }
    }
    public void ShowAllGumballs()
    {
      // Hiding first stops repeated calls from stacking duplicate conduits.
      HideAllGumballs();
      if (!CentralSettings.PreviewGumballs) return;
      if ((Owner as Param_Point).Hidden) return;
      if (Owner.Locked) return;
      var p = Owner as Param_Point;
      if (p == null) return;
      // Gumballs are offered only when no sources are wired in, because only then is the
      // persistent data what the parameter holds.
      if (p.SourceCount > 0) return;
      if (p.PersistentData.IsEmpty) return;

      foreach (GH_Point s in p.PersistentData.NonNulls)
      {
        // Points that refer to document geometry are skipped; only plain coordinates get a
        // gumball.
        if (s.ReferenceType() != GH_PointRefType.coordinate) continue;

        var gumball = new GumballObject();
        // Each gumball frame is world-aligned at the point. The appearance turns off the menu,
        // rotation, scaling, planar translation and relocation.
        gumball.SetFromPlane(new Plane(s.Value, Vector3d.XAxis, Vector3d.YAxis));
        var appearance = new GumballAppearanceSettings();
        appearance.MenuEnabled = false;
        appearance.RotateXEnabled = false;
        appearance.RotateYEnabled = false;
        appearance.RotateZEnabled = false;
        appearance.ScaleXEnabled = false;
        appearance.ScaleYEnabled = false;
        appearance.ScaleZEnabled = false;
        appearance.TranslateXYEnabled = false;
        appearance.TranslateYZEnabled = false;
        appearance.TranslateZXEnabled = false;
        appearance.RelocateEnabled = false;
        appearance.Radius = 50;

        GumballDisplayConduit conduit = new GumballDisplayConduit();
        conduit.SetBaseGumball(gumball, appearance);
        conduit.Enabled = true;

        m_gumballs.Add(gumball);
        m_conduits.Add(conduit);
        m_points.Add(s);
      }
      m_handler = new MouseHandler(this);
      m_handler.Enabled = true;
    }
  }
}
