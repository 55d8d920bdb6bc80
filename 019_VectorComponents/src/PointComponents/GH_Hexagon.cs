using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

/*
  This class implements a hexagon in Space. 

  The hexagon is defined by a base plane and its radius.
  
  The corners are aligned with the X axis.
  
  Supporting functions are also implemented.

*/

namespace VectorComponents.PointComponents
{
  public class GH_Hexagon
  {
    //Members

    protected Point3d[] m_C = new Point3d[6];

    /// <summary>
    /// Corner i of HorizontalHexagon lies at angle i * pi / 3, so corners 0 and 3 lie on the X
    /// axis on either side of the center.
    /// </summary>
    protected static double[] cos_pi = new double[6] {
      Math.Cos (0),
      Math.Cos (Math.PI / 3),
      Math.Cos (2 * Math.PI / 3),
      Math.Cos (Math.PI),
      Math.Cos (4 * Math.PI / 3),
      Math.Cos (5 * Math.PI / 3) };

    protected static double[] sin_pi = new double[6] {  
      Math.Sin (0), 
      Math.Sin (Math.PI / 3), 
      Math.Sin (2 * Math.PI / 3), 
      Math.Sin (Math.PI), 
      Math.Sin (4 * Math.PI / 3), 
      Math.Sin (5 * Math.PI / 3) };

    /// <summary>
    /// The same steps turned by pi / 6 put the VerticalHexagon corners 1 and 4 at 0.5 pi and
    /// 1.5 pi, above and below the center.
    /// </summary>
    protected static double[] cos_pi_05 = new double[6] {
      Math.Cos (Math.PI / 6),
      Math.Cos (0.5 * Math.PI),
      Math.Cos (5 * Math.PI / 6),
      Math.Cos (7 * Math.PI / 6),
      Math.Cos (1.5 * Math.PI),
      Math.Cos (11 * Math.PI / 6) };

    protected static double[] sin_pi_05 = new double[6] {  
      Math.Sin (Math.PI / 6), 
      Math.Sin (0.5 * Math.PI), 
      Math.Sin (5 * Math.PI / 6), 
      Math.Sin (7 * Math.PI / 6), 
      Math.Sin (1.5 * Math.PI), 
      Math.Sin (11 * Math.PI / 6) };

    //Constructor

    public GH_Hexagon ()
    {
      for (int i = 0; i < m_C.Length; i++)
        m_C [i] = new Point3d (0, 0, 0);
    }

    public void HorizontalHexagon (Plane pBase, Point3d pCenter, double dRadius)
    {
      for (int i = 0; i < 6; i++)
        m_C [i] = pBase.PointAt (pCenter.X + dRadius * cos_pi [i], pCenter.Y + dRadius * sin_pi [i]);
    }

    public void VerticalHexagon (Plane pBase, Point3d pCenter, double dRadius)
    {
      for (int i = 0; i < 6; i++)
        m_C [i] = pBase.PointAt (pCenter.X + dRadius * cos_pi_05 [i], pCenter.Y + dRadius * sin_pi_05 [i]);
    }

    //Public Functions
    //------------------------------------------------------------

    public Point3d Corner (int index)
    {
      return m_C [index];
    }

    public void SetCorner (int index, Point3d value)
    {
      m_C [index] = value;
    }

    public Line Edge (int index)
    {
      // Edge 5 closes the loop back to corner 0. Any index outside 0 to 5 throws from the array
      // access.
      if (index == 5)
        return new Line (m_C [5], m_C [0]);

      return new Line (m_C [index], m_C [index + 1]);
    }

    public Polyline Hexagon ()
    {
      Polyline ply = new Polyline (7);

      for (int i = 0; i < 6; i++)
        ply.Add (m_C [i]);

      //close the loop
      ply.Add (ply.First ());

      return ply;
    }

    public Plane BasePlane ()
    {
      //find centre
      Point3d pMid = Interpolate (0, 3, 0.5);
      Point3d pAcross = Interpolate (1, 2, 0.5);

      // The plane takes its origin from the midpoint of corners 0 and 3, its X axis toward corner
      // 0 and its Y direction toward the midpoint of corners 1 and 2.
      return new Plane (pMid, m_C [0], pAcross);
    }

    //Division Points

    public List<Point3d> Divide (int SegmentCount)
    {
      List<Point3d> poPoints = new List<Point3d> ((SegmentCount - 1) * 6);
      // Each of the six edges yields SegmentCount points starting at its begin corner, so the list
      // ends up holding 6 * SegmentCount points, not the capacity given above.
      double df = 1.0 / SegmentCount;

      int begin = 0;
      int end = 0;

      for (int stride = 0; stride < 6; stride++) {

        begin = stride;
        // The modulo wraps the last edge from corner 5 back to corner 0.
        end = (stride + 1) % 6;

        // The loop stops half a step short of 1 so that the end corner, which begins the next
        // edge, is not added twice despite floating point drift in f. With SegmentCount 4, f takes
        // 0, 0.25, 0.5 and 0.75.
        for (double f = 0; f <= 1.0 - 0.5 * df; f += df) {
          poPoints.Add (Interpolate (begin, end, f));
        }
      }
      return poPoints;
    }

    //Internals
    //------------------------------------------------------------

    protected Point3d Interpolate (int startCorner, int endCorner, double f)
    {
      return new Point3d (
        m_C [startCorner].X + f * (m_C [endCorner].X - m_C [startCorner].X),
        m_C [startCorner].Y + f * (m_C [endCorner].Y - m_C [startCorner].Y),
        m_C [startCorner].Z + f * (m_C [endCorner].Z - m_C [startCorner].Z));
    }
  }
}
