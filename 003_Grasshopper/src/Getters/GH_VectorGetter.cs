/*
 * Lets the user define vectors in the Rhino viewports by picking an end point relative to a base
 * point, with options to move the base or choose a unit axis. GetVector returns one vector.
 * GetVectors keeps collecting until Enter and previews each vector in a GH_PreviewUtil, which is
 * disposed when it ends. Both loops build a new VectorGetter on every pass, so a moved base point
 * takes effect on the next pick.
 */
namespace Grasshopper.Getters
{
  using System;
  using System.Collections.Generic;
  using Rhino;
  using Rhino.DocObjects;
  using Rhino.Geometry;
  using Rhino.Input.Custom;
  using Rhino.Commands;
  using Rhino.Input;
  using System.Windows.Forms;
  using System.Drawing;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Data;
  using Grasshopper.Kernel.Types;

  public static class GH_VectorGetter
  {
    public static GH_Vector GetVector()
    {
      Point3d basePoint = new Point3d(0,0,0);

      while (true)
      {
        VectorGetter getter = new VectorGetter("End point of vector", Plane.Unset, basePoint);

        GetResult res = getter.Get();
        switch (res)
        {
          case GetResult.Point:
            // The vector is the picked point minus the getter's base; base (1,2,0) and pick
            // (4,6,0) give (3,4,0).
            return new GH_Vector(getter.Point() - getter.m_base);

          case GetResult.Option:
            switch (getter.Option().EnglishName)
            {
              default:
                break;

              case "StartPoint":
                // Only basePoint changes here; the loop then builds a new getter around it.
                // Unknown options also lead to another prompt.
                RhinoGet.GetPoint("Vector start point", true, out basePoint);
                break;

              case "Unit_X":
                // Axis options return a unit vector at once, whatever the base point is.
                return new GH_Vector(new Vector3d(1, 0, 0));

              case "Unit_Y":
                return new GH_Vector(new Vector3d(0, 1, 0));

              case "Unit_Z":
                return new GH_Vector(new Vector3d(0, 0, 1));
            }
            break;

          // Cancel, Enter with nothing picked, and any other result give null.
          default:
            return null;
        }
      }
    }

    public static List<GH_Vector> GetVectors()
    {
      GH_PreviewUtil preview = new GH_PreviewUtil(true);
      try
      {
        {
          Point3d basePoint = new Point3d(0, 0, 0);

          List<GH_Vector> rc = new List<GH_Vector>();
          while (true)
          {
            VectorGetter getter = new VectorGetter("End point of vector", Plane.Unset, basePoint);

            GetResult res = getter.Get();
            switch (res)
            {
              case GetResult.Point:
                // The vector runs from the base point to the picked point.
                Line line = new Line(getter.m_base, getter.Point());
                rc.Add(new GH_Vector(line.Direction));
                preview.AddVector(line);
                preview.Redraw();
                break;

              case GetResult.Option:
                switch (getter.Option().EnglishName)
                {
                  default:
                    break;

                  case "StartPoint":
                    RhinoGet.GetPoint("Vector start point", true, out basePoint);
                    break;

                  case "Unit_X":
                    rc.Add(new GH_Vector(new Vector3d(1, 0, 0)));
                    // Unit vectors are previewed as a unit-length line starting at the current
                    // base point.
                    preview.AddVector(new Line(basePoint, new Vector3d(1, 0, 0)));
                    break;

                  case "Unit_Y":
                    rc.Add(new GH_Vector(new Vector3d(0, 1, 0)));
                    preview.AddVector(new Line(basePoint, new Vector3d(0, 1, 0)));
                    break;

                  case "Unit_Z":
                    rc.Add(new GH_Vector(new Vector3d(0, 0, 1)));
                    preview.AddVector(new Line(basePoint, new Vector3d(0, 0, 1)));
                    break;
                }
                preview.Redraw();
                break;

              // Enter ends input and returns everything gathered, which may be an empty list.
              // Cancelling returns null and discards the list.
              case GetResult.Nothing:
                return rc;

              default:
                return null;
            }
          }
        }
      }
      catch (Exception)
      {
        // Any exception also returns null; the finally block disposes the preview in every case.
        return null;
      }
      finally
      {
        preview.Dispose();
        preview = null;
      }
    }

    internal class VectorGetter : GetPoint
    {
      /// <summary>
      /// The base point for both the vector and the drawing; it is the origin when the given point
      /// is invalid.
      /// </summary>
      internal Point3d m_base;
      internal Line m_line;

      public VectorGetter(string prompt, Plane base_plane, Point3d base_point)
      {
        SetCommandPrompt(prompt);
        // Lets Enter end the prompt with GetResult.Nothing, which GetVectors treats as finished.
        AcceptNothing(true);

        // Both callers pass Plane.Unset, which is not valid, so picks are never constrained.
        if (base_plane.IsValid)
          Constrain(base_plane, false);

        if (base_point.IsValid)
          m_base = base_point;
        else
          m_base = Point3d.Origin;

        // Shows Rhino's rubber-band line from the base point.
        SetBasePoint(m_base, true);
        AddOption("StartPoint");
        AddOption("Unit_X");
        AddOption("Unit_Y");
        AddOption("Unit_Z");

        MouseMove += new EventHandler<GetPointMouseEventArgs>(LocalMouseMove);
        DynamicDraw += new EventHandler<GetPointDrawEventArgs>(LocalDynamicDraw);
      }

      void LocalMouseMove(object sender, GetPointMouseEventArgs e)
      {
        // Stored so that DynamicDraw can draw an arrow to the cursor.
        m_line = new Line(m_base, e.Point);
      }

      void LocalDynamicDraw(object sender, GetPointDrawEventArgs e)
      {
        e.Display.DrawPoint(m_base, CentralSettings.PreviewPointStyle, 3, Color.DarkBlue);
        // The default Line has zero length and is not valid, so no arrow is drawn before the first
        // mouse move.
        if (m_line.IsValid)
          e.Display.DrawArrow(m_line, Color.DarkBlue);
      }
    }
  }
}
