using System;
using System.Data;
using System.Drawing;
using System.Timers;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Grasshopper.GUI.Stacks
{
    /// <summary>
    /// Defines the list of objects that will be handled by the stack.
    /// </summary>
    public class GH_Stack
    {
        /// <summary>
        /// The three lists m_stack_0, m_stack_1 and m_motion are parallel: every add, insert and
        /// remove must touch all three at the same index or element lookups drift apart.
        /// </summary>
        private GH_Interpolation m_interpolation = GH_Interpolation.cubic;
        private int m_duration = 200;
        private int m_interval = 20;
        private Control m_thread_owner;
        private GH_StackEventDelegate m_thread_update;
        private GH_StackEventDelegate m_thread_complete;

        /// <summary>
        /// Holds the start rectangle of each element; a null motion at the same index means the
        /// element is at rest and this equals m_stack_1.
        /// </summary>
        private List<Rectangle> m_stack_0 = new List<Rectangle>();
        private List<Rectangle> m_stack_1 = new List<Rectangle>();
        /// <summary>
        /// A null entry means no animation for that element; Element_Intermediate then returns the
        /// final rectangle.
        /// </summary>
        private List<GH_Motion> m_motion = new List<GH_Motion>();
        /// <summary>
        /// Created lazily by EnsureTimer and dropped by DestroyTimer once nothing moves, so an idle
        /// stack holds no running timer.
        /// </summary>
        private System.Timers.Timer m_timer;

        public GH_Stack() : this(20) { }
        public GH_Stack(int update_interval) : this(update_interval, 200) { }
        public GH_Stack(int update_interval, int animation_length)
          : this(update_interval, animation_length, GH_Interpolation.cubic) { }

        /// <summary>
        /// Values are stored without the range check that the UpdateInterval setter applies.
        /// </summary>
        public GH_Stack(int update_interval, int animation_length, GH_Interpolation animation_interpolation)
        {
            m_interval = update_interval;
            m_duration = animation_length;
            m_interpolation = animation_interpolation;
        }

        /// <summary>
        /// Assigns an owner for this stack instance and a thread synchronization method.
        /// When the stack is in motion, the "update" method will be called for each motion frame.
        /// </summary>
        /// <param name="ui_thread_owner">Object that will perform the UI thread synchronization.</param>
        /// <param name="ui_thread_update">UI thread synchronization method.</param>
        public void SetOwner(Control ui_thread_owner, GH_StackEventDelegate ui_thread_update)
        {
            m_thread_update = ui_thread_update;
            m_thread_owner = ui_thread_owner;
        }
        /// <summary>
        /// Assigns an owner for this stack instance and a thread synchronization method.
        /// When the stack is in motion, the "update" method will be called for each motion frame.
        /// When all motion has ceased, the "complete" method will be called.
        /// </summary>
        /// <param name="ui_thread_owner">Object that will perform the UI thread synchronization.</param>
        /// <param name="ui_thread_update">UI thread synchronization method for motion updates.</param>
        /// <param name="ui_thread_complete">UI thread synchronization method for layout completion.</param>
        public void SetOwner(Control ui_thread_owner, GH_StackEventDelegate ui_thread_update, GH_StackEventDelegate ui_thread_complete)
        {
            m_thread_update = ui_thread_update;
            m_thread_owner = ui_thread_owner;
            m_thread_complete = ui_thread_complete;
        }
        public void Destroy()
        {
            DestroyTimer();
            m_stack_0.Clear();
            m_stack_1.Clear();
            m_motion.Clear();
        }

        /// <summary>
        /// Stops the timer if the stack is collected while still animating, so Elapsed no longer
        /// fires into it.
        /// </summary>
        ~GH_Stack()
        {
            DestroyTimer();
        }

        /// <summary>
        /// Accesses count property of the stack.
        /// </summary>
        public int Count
        {
            get { return m_stack_0.Count; }
        }

        /// <summary>
        /// Null entries are skipped, so an empty or fully settled stack reports false.
        /// </summary>
        public bool InMotion()
        {
            for (int i = 0; i <= m_motion.Count - 1; i++)
            {
                if (m_motion[i] == null) { continue; }
                if (m_motion[i].InMotion) { return true; }
            }
            return false;
        }
        public bool InMotion(int index)
        {
            if (m_motion[index] == null) { return false; }
            return m_motion[index].InMotion;
        }

        /// <summary>
        /// Access to the update interval.
        /// </summary>
        public int UpdateInterval
        {
            get { return m_interval; }
            set
            {
                // The interval is in milliseconds for System.Timers.Timer; values below 5 are
                // rejected.
                if (value < 5) { throw new InvalidConstraintException("Update interval must be equal to or higher than 5 frames/second."); }
                m_interval = value;
                // A running timer picks up the new interval at once; otherwise it is used when
                // EnsureTimer next creates one.
                if (m_timer != null) { m_timer.Interval = m_interval; }
            }
        }

        /// <summary>
        /// Access to the duration property.
        /// </summary>
        public int Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public GH_Interpolation Interpolation
        {
            get { return m_interpolation; }
            set { m_interpolation = value; }
        }

        public void AddElement(Rectangle rec)
        {
            m_stack_0.Add(rec);
            m_stack_1.Add(rec);
            m_motion.Add(null);
            // No timer is started because a static element never needs animation frames.
            OnUpdateRequired();
        }
        public void AddElement(Rectangle rec_0, Rectangle rec_1) { AddElement(rec_0, rec_1, m_duration); }
        public void AddElement(Rectangle rec_0, Rectangle rec_1, int duration_override)
        {
            // Identical rectangles need no motion, so the element is stored as static.
            if (rec_0 == rec_1) { AddElement(rec_0); return; }

            m_stack_0.Add(rec_0);
            m_stack_1.Add(rec_1);
            // Unlike SetNewTarget, this motion keeps its default cubic interpolation rather than
            // the stack's Interpolation.
            m_motion.Add(new GH_Motion(rec_0, rec_1, duration_override));
            OnUpdateRequired();
            EnsureTimer();
        }

        public void InsertElement(int index, Rectangle rec)
        {
            m_stack_0.Insert(index, rec);
            m_stack_1.Insert(index, rec);
            m_motion.Insert(index, null);
            OnUpdateRequired();
        }
        public void InsertElement(int index, Rectangle rec_0, Rectangle rec_1) { InsertElement(index, rec_0, rec_1, m_duration); }
        public void InsertElement(int index, Rectangle rec_0, Rectangle rec_1, int duration_override)
        {
            if (rec_0 == rec_1) { InsertElement(index, rec_0); return; }

            m_stack_0.Insert(index, rec_0);
            m_stack_1.Insert(index, rec_1);
            m_motion.Insert(index, new GH_Motion(rec_0, rec_1, duration_override));
            OnUpdateRequired();
            EnsureTimer();
        }

        public void RemoveElement(int index)
        {
            m_stack_0.RemoveAt(index);
            m_stack_1.RemoveAt(index);
            m_motion.RemoveAt(index);
            OnUpdateRequired();
        }
        public void Clear()
        {
            m_stack_0.Clear();
            m_stack_1.Clear();
            m_motion.Clear();
        }

        public Rectangle Element_Initial(int index)
        {
            return m_stack_0[index];
        }
        public Rectangle Element_Final(int index)
        {
            return m_stack_1[index];
        }
        public Rectangle Element_Intermediate(int index)
        {
            if (m_motion[index] == null) { return m_stack_1[index]; }
            return m_motion[index].CurrentBox;
        }

        public void SetNewTarget(int index, Rectangle element) { SetNewTarget(index, element, true); }
        public void SetNewTarget(int index, Rectangle element, bool bAnimate)
        {
            // A target equal to the current final rectangle leaves any running motion untouched.
            if (m_stack_1[index] == element) { return; }

            if (bAnimate)
            {
                // Starting from the current intermediate box, not the old start, lets a retarget
                // mid-animation continue smoothly without a jump.
                m_stack_0[index] = Element_Intermediate(index);
                m_stack_1[index] = element;
                m_motion[index] = new GH_Motion(m_stack_0[index], m_stack_1[index], m_duration);
                m_motion[index].Interpolation = this.Interpolation;
                // No update is raised here; the timer's first tick triggers the redraw.
                EnsureTimer();
            }
            else
            {
                m_stack_0[index] = element;
                m_stack_1[index] = element;
                m_motion[index] = null;
                OnUpdateRequired();
            }
        }
        public void ResizeContainer(Rectangle region, bool fit_horizontal, bool fit_vertical)
        {
            for (int i = 0; i <= m_stack_0.Count - 1; i++)
            {
                Rectangle rec0 = m_stack_0[i];
                Rectangle rec1 = m_stack_1[i];

                if (fit_horizontal)
                {
                    rec0.X = region.X;
                    rec0.Width = region.Width;

                    rec1.X = region.X;
                    rec1.Width = region.Width;
                }
                if (fit_vertical)
                {
                    rec0.Y = region.Y;
                    rec0.Height = region.Height;

                    rec1.Y = region.Y;
                    rec1.Height = region.Height;
                }

                m_stack_0[i] = rec0;
                m_stack_1[i] = rec1;

                // Running motions carry their own copies of the rectangles and must be refitted
                // too, or they would animate back to the old size.
                if (m_motion[i] != null) { m_motion[i].ResizeContainer(region, fit_horizontal, fit_vertical); }
            }
            OnUpdateRequired();
        }

        #region update
        /// <summary>
        /// Defines a delegate for the thread syncing method.
        /// </summary>
        /// <param name="sender">GH_Stack sending this thread synchronization request.</param>
        public delegate void GH_StackEventDelegate(GH_Stack sender);
        private void OnUpdateRequired()
        {
            if (m_thread_owner == null) { return; }
            if (m_thread_update == null) { return; }
            // Timer_Elapsed runs on a thread pool thread, so callbacks are marshalled to the
            // owner's UI thread; Invoke blocks until the callback returns.
            m_thread_owner.Invoke(m_thread_update, new object[] { this });
        }
        private void OnLayoutComplete()
        {
            if (m_thread_owner == null) { return; }
            if (m_thread_complete == null) { return; }
            m_thread_owner.Invoke(m_thread_complete, new object[] { this });
        }
        #endregion

        /// <summary>
        /// Drops finished motions so Element_Intermediate falls back to the final rectangle.
        /// </summary>
        private void CleanMotionList()
        {
            for (int i = 0; i <= m_motion.Count - 1; i++)
            {
                if (m_motion[i] == null) { continue; }
                if (m_motion[i].InMotion) { continue; }
                m_motion[i] = null;
            }
        }
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The final update is sent before completion so the last frame is drawn at the final
            // positions.
            if (!InMotion())
            {
                DestroyTimer();
                OnUpdateRequired();
                OnLayoutComplete();
            }
            else
            {
                OnUpdateRequired();
            }
        }
        private void EnsureTimer()
        {
            if (m_timer != null) { return; }
            // Only one timer exists at a time; later motions share it.
            m_timer = new System.Timers.Timer(m_interval);
            m_timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            m_timer.Start();
        }
        private void DestroyTimer()
        {
            if (m_timer == null) { return; }
            m_timer.Stop();
            // Unsubscribing with a new delegate instance works because delegate equality compares
            // target and method.
            m_timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
            m_timer = null;
        }
    }

    /// <summary>
    /// Defines a single element transition.
    /// </summary>
    public class GH_Motion
    {
        private Rectangle m_r0, m_r1;
        private long m_t0 = -1, m_t1;
        private GH_Interpolation m_interpolation = GH_Interpolation.cubic;

        /// <summary>
        /// Duration is in milliseconds; for example 200 ms adds 2,000,000 ticks, since one tick is
        /// 100 ns.
        /// </summary>
        public GH_Motion(Rectangle rec_0, Rectangle rec_1, int duration) :
          this(rec_0, rec_1, DateTime.Now.Ticks, DateTime.Now.Ticks + (duration * TimeSpan.TicksPerMillisecond)) { }

        public GH_Motion(Rectangle rec_0, Rectangle rec_1, long time_0, long time_1)
        {
            m_r0 = rec_0;
            m_r1 = rec_1;
            m_t0 = time_0;
            m_t1 = time_1;
        }

        /// <summary>
        /// Gets/Sets the interpolation method used when this motion instance is evaluated.
        /// </summary>
        public GH_Interpolation Interpolation
        {
            get { return m_interpolation; }
            set { m_interpolation = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this motion instance is currently in motion.
        /// </summary>
        public bool InMotion
        {
            // Compares only against the end time, so a zero or negative duration is never in
            // motion.
            get { return DateTime.Now.Ticks < m_t1; }
        }

        /// <summary>
        /// Gets the time this motion was started.
        /// </summary>
        public long t0
        {
            get { return m_t0; }
        }

        /// <summary>
        /// Gets the time this motion will end.
        /// </summary>
        public long t1
        {
            get { return m_t1; }
        }

        /// <summary>
        /// Gets a value between 0.0 and 1.0 defining the current motion evaluation parameter.
        /// </summary>
        public double Parameter
        {
            get
            {
                long now = DateTime.Now.Ticks;
                // The end check comes first, so a zero-length motion returns 1.0 and never divides
                // by zero below.
                if (now >= m_t1) { return 1.0; }
                if (now <= m_t0) { return 0.0; }
                double T = (now - m_t0) / (double)(m_t1 - m_t0);

                switch (m_interpolation)
                {
                    case GH_Interpolation.linear:
                        return T;
                    default:
                        // Smoothstep 3T² − 2T³: zero slope at both ends; for example T = 0.5 gives
                        // 0.5 and T = 0.25 gives 0.15625.
                        return (T * T * (3 - 2 * T));
                }
            }
        }

        /// <summary>
        /// Gets the initial bounding box of this motion instance.
        /// </summary>
        public Rectangle InitialBox
        {
            get { return m_r0; }
        }

        /// <summary>
        /// Gets the final bounding box of this motion instance.
        /// </summary>
        public Rectangle FinalBox
        {
            get { return m_r1; }
        }

        /// <summary>
        /// Gets the intermediate bounding box of this motion instance.
        /// </summary>
        public Rectangle CurrentBox
        {
            get
            {
                double t = Parameter;
                if (t <= 0.0) { return m_r0; }
                if (t >= 1.0) { return m_r1; }
                return InterpolateBox(t);
            }
        }

        /// <summary>
        /// Forces this motion to use a different box region to fit to.
        /// Optionally fit horizontally, vertically or both.
        /// </summary>
        /// <param name="region">The bounding box to fit this motion to.</param>
        /// <param name="fit_horizontal">Indicates whether to fit horizontally.</param>
        /// <param name="fit_vertical">Indicates whether to fit vertically.</param>
        public void ResizeContainer(Rectangle region, bool fit_horizontal, bool fit_vertical)
        {
            if (fit_horizontal)
            {
                m_r0.X = region.X;
                m_r0.Width = region.Width;

                m_r1.X = region.X;
                m_r1.Width = region.Width;
            }
            if (fit_vertical)
            {
                m_r0.Y = region.Y;
                m_r0.Height = region.Height;

                m_r1.Y = region.Y;
                m_r1.Height = region.Height;
            }
        }

        private Rectangle InterpolateBox(double t)
        {
            // Each field is rounded on its own; for example X from 0 to 10 at t = 0.15625 gives
            // 1.5625, which rounds to 2.
            return new Rectangle(
                Convert.ToInt32(m_r0.X + (t * (m_r1.X - m_r0.X))),
                Convert.ToInt32(m_r0.Y + (t * (m_r1.Y - m_r0.Y))),
                Convert.ToInt32(m_r0.Width + (t * (m_r1.Width - m_r0.Width))),
                Convert.ToInt32(m_r0.Height + (t * (m_r1.Height - m_r0.Height)))
                );
        }
    }
}
