/*
 * Holds a bitmap and a memory-bitmap pair that are released through the standard IDisposable
 * pattern. The constructor rejects a null sequence and unions the accurate bounding boxes of the
 * given curves, throwing when no valid box results, for example when the sequence is empty.
 * CurveToPath flattens a curve into XY float points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
  public class SamplingRegion : IDisposable
  {
    Bitmap m_bitmap;
    GH_MemoryBitmap m_data;
    bool m_disposed = false;
    public SamplingRegion(IEnumerable<Curve> regions)
    {
      if (regions == null)
        throw new ArgumentNullException("region");
      BoundingBox bbox = BoundingBox.Unset;
      foreach (Curve region in regions)
        bbox.Union(region.GetBoundingBox(true));
      if (!bbox.IsValid)
        throw new InvalidOperationException("No valid boundingbox could be computed for the regions");
      throw new NotImplementedException("This class hasn't been fully implemented yet");
    }

    private PointF[] CurveToPath(Curve curve, RectangleF rec0, RectangleF rec1)
    {
      Interval dom = curve.Domain;
      var list = new List<PointF>();
      Point3d last = Point3d.Unset;
      // Each span with nonzero length is sampled at 101 evenly spaced parameters, ends included; a
      // sample equal to the previous one, such as a span end repeated as the next span's start, is
      // skipped, and Z is dropped.
      for (int i = 0; i < curve.SpanCount; i++)
      {
        if (curve.SpanDomain(i).Length == 0) continue;
        for (int j = 0; j <= 100; j++)
        {
          var t = curve.SpanDomain(i).ParameterAt(j / 100.0);
          var pt = curve.PointAt(t);
          if (pt == last) continue;
          last = pt;
          list.Add(new PointF(Convert.ToSingle(pt.X), Convert.ToSingle(pt.Y)));
        }
      }
      return list.ToArray();
    }

    #region IDisposable implementation
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!m_disposed)
      {
        if (disposing)
        {
          if (m_data != null)
          {
            m_data.Release(false);
            m_data = null;
          }
          if (m_bitmap != null)
          {
            m_bitmap.Dispose();
            m_bitmap = null;
          }
        }
      }
      // Later Dispose calls see this flag and release nothing a second time.
      m_disposed = true;
    }
    #endregion
  }
}
