/*
 * Keeps a time-ordered history of cursor samples and measures how far the cursor has moved. Record
 * adds a frame unless it comes sooner than TemporalAccuracy after the newest one. It then trims
 * the oldest frames so that at most MaximumFrameCount remain and none is older than
 * MaximumDuration before the newest. The DropFrames overloads cut old frames by time or by
 * distance, and Deviation and LastFrameWithinDeviation measure spread and stillness over the kept
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public class GH_MouseTracker
  {
    #region Members
    List<GH_TrackerFrame> m_frames = new List<GH_TrackerFrame>();
    /// <summary>
    /// Ten seconds of history, with a 5 millisecond minimum gap between frames.
    /// </summary>
    TimeSpan m_duration = new TimeSpan(10000 * TimeSpan.TicksPerMillisecond);
    TimeSpan m_accuracy = new TimeSpan(5 * TimeSpan.TicksPerMillisecond);

    int m_maxCount = 16384;
    #endregion

    #region Constructors
    public GH_MouseTracker() { }
    public GH_MouseTracker(Point initialPosition) { Record(initialPosition); }
    public GH_MouseTracker(Point initialPosition, object tag) { Record(initialPosition, tag); }
    #endregion

    #region Properties
    public int FrameCount
    {
      get { return m_frames.Count; }
    }
    public GH_TrackerFrame this[int index]
    {
      get { return m_frames[index]; }
    }
    public GH_TrackerFrame OldestFrame
    {
      get { return m_frames[0]; }
    }
    public GH_TrackerFrame NewestFrame
    {
      get { return m_frames[m_frames.Count - 1]; }
    }
    public TimeSpan Duration
    {
      get { return NewestFrame.Time - OldestFrame.Time; }
    }
    public TimeSpan MaximumDuration
    {
      get { return m_duration; }
      set
      {
        // Values under 1 millisecond are raised to 1, and frames outside the new window are
        // dropped at once.
        if (value.TotalMilliseconds < 1) { value = new TimeSpan(TimeSpan.TicksPerMillisecond); }
        m_duration = value;
        DropExpiredFrames();
      }
    }
    public int MaximumFrameCount
    {
      get { return m_maxCount; }
      set
      {
        value = Math.Max(value, 2);
        m_maxCount = value;
        DropSurplusFrames();
      }
    }
    public TimeSpan TemporalAccuracy
    {
      get { return m_accuracy; }
      set
      {
        if (value.TotalMilliseconds < 1) { value = new TimeSpan(TimeSpan.TicksPerMillisecond); }
        m_accuracy = value;
      }
    }
    #endregion
    #region Methods
    public override string ToString()
    {
      if (m_frames.Count == 0) { return "Empty tracker"; }
      if (m_frames.Count == 1)
      {
        GH_TrackerFrame f = OldestFrame;
        return f.PositionControl.ToString();
      }
      return String.Format("{0} -> {1} deviation:={2:0.0}", OldestFrame.PositionControl, NewestFrame.PositionControl, Deviation());
    }
    public void Record(Point position) { Record(position, null); }
    public void Record(Point position, object tag)
    {
      // Create new tracker frame.
      GH_TrackerFrame newFrame = new GH_TrackerFrame(position);
      newFrame.Tag = tag;

      // Ensure that new frame hasn't been invalidated.
      if (m_frames.Count > 0)
      {
        TimeSpan span = (newFrame.Time - NewestFrame.Time);
        // A frame that comes sooner than the accuracy after the newest is discarded along with its
        // tag.
        if (span < m_accuracy) { return; }
      }

      // Record new frame and drop surplus frames.
      m_frames.Add(newFrame);
      DropSurplusFrames();
      DropExpiredFrames();
    }

    void DropSurplusFrames()
    {
      if (m_frames.Count <= m_maxCount) { return; }
      // Removes from the front, so the oldest frames go first.
      m_frames.RemoveRange(0, m_frames.Count - m_maxCount);
    }
    void DropExpiredFrames()
    {
      if (m_frames.Count > 0) { DropFrames(NewestFrame.Time - MaximumDuration); }
    }

    public void DropFrames(DateTime timeLimit)
    {
      if (m_frames.Count == 0) { return; }
      // Scanning from the newest, the first frame older than the limit is removed along with every
      // frame before it, which relies on the frames being in time order.
      for (int i = m_frames.Count - 1; i >= 0; --i)
      {
        if (m_frames[i].Time < timeLimit)
        {
          m_frames.RemoveRange(0, i + 1);
          return;
        }
      }
    }

    public void DropFrames(double deviation)
    {
      if (m_frames.Count < 2) { return; }
      DropFrames(deviation, NewestFrame.PositionControl);
    }
    public void DropFrames(double deviation, Point anchor)
    {
      if (m_frames.Count == 0) { return; }
      // Keeps only the newest unbroken run of frames within the deviation of the anchor, in
      // control coordinates. An older frame that came back close is removed too once a farther
      // frame lies between.
      for (int i = m_frames.Count - 1; i >= 0; --i)
      {
        double d = GH_GraphicsUtil.Distance(m_frames[i].PositionControl, anchor);
        if (d > deviation)
        {
          m_frames.RemoveRange(0, i + 1);
          return;
        }
      }
    }

    public double Deviation()
    {
      return Deviation(DateTime.MinValue, DateTime.MaxValue);
    }
    public double Deviation(DateTime t0, DateTime t1)
    {
      // Find first frame to match time interval.
      int id0 = -1;
      for (int i = 0; i <= m_frames.Count - 1; i++)
      {
        if (m_frames[i].Time >= t0)
        {
          id0 = i;
          break;
        }
      }

      // Ensure we have enough frames.
      if (id0 < 0) { return 0.0; }

      // Measure deviation from frame 0 to all surplus frames.
      double d = 0;
      // Distances are taken in screen coordinates from the first frame at or after t0. The largest
      // DistanceS value is square-rooted at the end, and a single matching frame gives 0.
      Point a = m_frames[id0].PositionScreen;
      for (int i = id0 + 1; i <= m_frames.Count - 1; i++)
      {
        if (m_frames[i].Time > t1) { break; }
        double s = GH_GraphicsUtil.DistanceS(a, m_frames[i].PositionScreen);
        d = Math.Max(d, s);
      }

      // done
      d = Math.Sqrt(d);
      return d;
    }
    public int LastFrameWithinDeviation(double deviation)
    {
      if (m_frames.Count == 0) { return -1; }
      if (m_frames.Count == 1) { return 0; }

      Point a = NewestFrame.PositionScreen;
      for (int i = FrameCount - 2; i >= 0; i--)
      {
        double d = GH_GraphicsUtil.Distance(a, m_frames[i].PositionScreen);
        // Returns the oldest index of the trailing run of frames that lie strictly within the
        // deviation of the newest. For example, with five frames, if frame 2 is at least that far
        // from frame 4 but frame 3 is not, the result is 3.
        if (d >= deviation) { return i + 1; }
      }

      return 0;
    }
    #endregion

  }
}
