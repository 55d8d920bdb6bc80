using System;
using System.Drawing;

namespace Grasshopper.GUI
{
	/// <summary>
	/// This class implements a Fade in or Fade out effect.
	/// </summary>
	public class GH_FadeAnimation
	{
		/// <summary>
		/// Default animation delay (in milliseconds).
		/// </summary>
		public const int Delay = 25;

		private float m_threshold = 2.0f;
		private int m_duration = 350;
		private bool m_trigger = true;
		/// <summary>
		/// m_t0 and m_t1 are DateTime ticks (100 ns each) bounding the current fade; equal values
		/// mean no fade is running.
		/// </summary>
		private long m_t0, m_t1;
		/// <summary>
		/// The alpha range the running fade travels, from the factor on screen when it started to
		/// the target 1.0 or 0.0.
		/// </summary>
		private Rhino.Geometry.Interval m_blend = new Rhino.Geometry.Interval(0.0, 0.0);

		private GH_FadePhase m_phase = GH_FadePhase.Hidden;

		/// <summary>
		/// Creates a new animation helper.
		/// </summary>
		public GH_FadeAnimation()
		{
			// Start and end coincide, so a transitional FadeFactor would return 0 until a fade is
			// started.
			m_t0 = DateTime.Now.Ticks;
			m_t1 = m_t0;
		}
		/// <summary>
		/// Creates a new animation helper.
		/// </summary>
		/// <param name="threshold">Value at which point the fade effect triggers.</param>
		public GH_FadeAnimation(float threshold)
			: this()
		{
			this.Threshold = threshold;
		}
		/// <summary>
		/// Creates a new animation helper.
		/// </summary>
		/// <param name="threshold">Value at which point the fade effect triggers.</param>
		/// <param name="duration">Animation time in milliseconds.</param>
		public GH_FadeAnimation(float threshold, int duration)
			: this(threshold)
		{
			this.Duration = duration;
		}

		/// <summary>
		/// Gets or sets the animation threshold.
		/// </summary>
		public float Threshold
		{
			get { return m_threshold; }
			set { m_threshold = value; }
		}

		/// <summary>
		/// Gets or sets the animation duration.
		/// </summary>
		public int Duration
		{
			get { return m_duration; }
			// Negative durations are clamped to zero, so such a fade ends on the next evaluation.
			set { m_duration = Math.Max(value, 0); }
		}

		/// <summary>
		/// Gets the fade phase.
		/// </summary>
		public GH_FadePhase Phase
		{
			get { return m_phase; }
		}

		/// <summary>
		/// Gets a value indicating whether the animation sequence has come to an end.
		/// </summary>
		public bool IsFinished
		{
			get
			{
				switch (m_phase)
				{
					case GH_FadePhase.Hidden:
						return true;

					case GH_FadePhase.Shown:
						return true;

					default:
						// Transitional phases count as finished once the clock passes the end
						// tick, even though the phase itself only changes in Evaluate.
						return (DateTime.Now.Ticks >= m_t1);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the animation requires routine update messages.
		/// </summary>
		public bool TriggerUpdate
		{
			get { return m_trigger; }
			set
			{
				m_trigger = value;
			}
		}

		/// <summary>
		/// Gets the current animation alpha value on the [0 to 255] integer scale.
		/// </summary>
		public int FadeAlpha
		{
			get
			{
				switch (m_phase)
				{
					case GH_FadePhase.Hidden:
						return 0;

					case GH_FadePhase.Shown:
						return 255;

					default:
						double f = FadeFactor;
						// Clamping keeps the result in [0,255]; in between, a factor of 0.5 gives
						// Convert.ToInt32(127.5) = 128, since halves round to even.
						if (f >= 1.0) { return 255; }
						else if (f <= 0.0) { return 0; }
						else return Convert.ToInt32(f * 255.0);
				}
			}
		}
		/// <summary>
		/// Gets the current animation value on the [0 to 1] real number scale.
		/// </summary>
		public double FadeFactor
		{
			get
			{
				switch (m_phase)
				{
					case GH_FadePhase.Hidden:
						return 0.0;

					case GH_FadePhase.Shown:
						return 1.0;

					default:
						// A zero-length fade has no span to divide by, so it reports 0 instead of
						// dividing by zero.
						if (m_t1 <= m_t0) { return 0.0; }

						long t = DateTime.Now.Ticks;
						// Fraction of elapsed fade time; with Duration 350 and 175 ms elapsed, n =
						// 0.5.
						double n = (t - m_t0) / (double)(m_t1 - m_t0); // normalized
						if (m_phase == GH_FadePhase.Hiding)
						{
							if (n <= 0.0) { return m_blend.T0; }
							if (n >= 1.0) { return m_blend.T1; }
							// ParameterAt maps n linearly onto the blend interval; a fade-in that
							// started at 0.4 gives 0.7 at n = 0.5.
							return m_blend.ParameterAt(n);
						}
						else
						{
							if (n <= 0.0) { return m_blend.T0; }
							if (n >= 1.0) { return m_blend.T1; }
							return m_blend.ParameterAt(n);
						}
				}
			}
		}

		/// <summary>
		/// Evaluates the animation cycle.
		/// </summary>
		/// <param name="canvas">Canvas to test against the threshold.</param>
		public void Evaluate(Grasshopper.GUI.Canvas.GH_Canvas canvas)
		{
			this.Evaluate(canvas, true);
		}
		/// <summary>
		/// Evaluates the animation cycle.
		/// </summary>
		/// <param name="canvas">Canvas to test against the threshold.</param>
		/// <param name="value">Value to test against the threshold.</param>
		public void Evaluate(Grasshopper.GUI.Canvas.GH_Canvas canvas, float value)
		{
			this.Evaluate(canvas, value, true);
		}
		/// <summary>
		/// Evaluates the animation cycle.
		/// </summary>
		/// <param name="canvas">Canvas to test against the threshold.</param>
		/// <param name="scheduleRedraw">Whether to schedule a redraw.</param>
		public void Evaluate(Grasshopper.GUI.Canvas.GH_Canvas canvas, bool scheduleRedraw)
		{
			Evaluate(canvas, canvas.Viewport.Zoom, scheduleRedraw);
		}
		/// <summary>
		/// Evaluates the animation cycle.
		/// </summary>
		/// <param name="canvas">Canvas to test against the threshold.</param>
		/// <param name="value">Value to test against the threshold.</param>
		/// <param name="scheduleRedraw">Whether to schedule a redraw.</param>
		public void Evaluate(Grasshopper.GUI.Canvas.GH_Canvas canvas, float value, bool scheduleRedraw)
		{
			// State cycle is Hidden, Showing, Shown, Hiding, Hidden. Crossing back over the
			// threshold mid-fade restarts from the current factor, so alpha does not jump.
			switch (m_phase)
			{
				case GH_FadePhase.Hidden:
					if (value >= this.Threshold)
					{
						// A redraw is requested before the fade starts, so the next frame keeps
						// the animation moving.
						if (scheduleRedraw) { canvas.ScheduleRegen(GH_FadeAnimation.Delay); }
						this.FadeIn();
					}
					break;

				case GH_FadePhase.Hiding:
					// Transitional phases keep requesting a redraw every Delay ms until they
					// settle into Hidden or Shown.
					if (scheduleRedraw) { canvas.ScheduleRegen(GH_FadeAnimation.Delay); }
					if (value >= this.Threshold) { this.FadeIn(); }
					else if (DateTime.Now.Ticks >= m_t1) { m_phase = GH_FadePhase.Hidden; }
					break;

				case GH_FadePhase.Shown:
					if (value < this.Threshold)
					{
						if (scheduleRedraw) { canvas.ScheduleRegen(GH_FadeAnimation.Delay); }
						this.FadeOut();
					}
					break;

				case GH_FadePhase.Showing:
					if (scheduleRedraw) { canvas.ScheduleRegen(GH_FadeAnimation.Delay); }
					if (value < this.Threshold) { this.FadeOut(); }
					else if (DateTime.Now.Ticks >= m_t1) { m_phase = GH_FadePhase.Shown; }
					break;
			}
		}

		private void FadeIn()
		{
			m_phase = GH_FadePhase.Showing;
			// FadeFactor is read before the timestamps are reset, so the new blend starts at the
			// alpha currently on screen.
			m_blend = new Rhino.Geometry.Interval(FadeFactor, 1.0);

			// Already fully visible, so the phase skips straight to Shown.
			if (m_blend.IsSingleton) { m_phase = GH_FadePhase.Shown; }

			m_t0 = DateTime.Now.Ticks;
			// One millisecond is 10,000 ticks; 350 ms ends 3,500,000 ticks after m_t0.
			m_t1 = m_t0 + 10000L * Duration;
		}
		private void FadeOut()
		{
			m_phase = GH_FadePhase.Hiding;
			m_blend = new Rhino.Geometry.Interval(FadeFactor, 0.0);

			if (m_blend.IsSingleton) { m_phase = GH_FadePhase.Hidden; }

			m_t0 = DateTime.Now.Ticks;
			m_t1 = m_t0 + 10000L * Duration;
		}
	}

	/// <summary>
	/// Provides access to a set of animation constructors.
	/// </summary>
	public sealed class GH_Animator
	{
		/// <summary>
		/// Private constructor; only the static factory members are meant to be used.
		/// </summary>
		private GH_Animator()
		{
		}
		/// <summary>
		/// The two-argument overloads use a duration of 0, so CurrentValue returns B at once.
		/// </summary>
		public static GH_Animator<int> IntegerAnimator(int A, int B)
		{
			return IntegerAnimator(A, B, 0);
		}
		public static GH_Animator<int> IntegerAnimator(int A, int B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			// duration is in milliseconds at 10,000 ticks each; the long cast keeps large
			// durations from overflowing int.
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return IntegerAnimator(A, B, t0, t1);
		}
		public static GH_Animator<int> IntegerAnimator(int A, int B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<int>(A, B, time0, time1, new GH_Animator<int>.Interpolate(InterpolateInteger));
		}

		public static GH_Animator<float> SingleAnimator(float A, float B)
		{
			return SingleAnimator(A, B, 0);
		}
		public static GH_Animator<float> SingleAnimator(float A, float B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return SingleAnimator(A, B, t0, t1);
		}
		public static GH_Animator<float> SingleAnimator(float A, float B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<float>(A, B, time0, time1, new GH_Animator<float>.Interpolate(InterpolateSingle));
		}

		public static GH_Animator<double> DoubleAnimator(double A, double B)
		{
			return DoubleAnimator(A, B, 0);
		}
		public static GH_Animator<double> DoubleAnimator(double A, double B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return DoubleAnimator(A, B, t0, t1);
		}
		public static GH_Animator<double> DoubleAnimator(double A, double B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<double>(A, B, time0, time1, new GH_Animator<double>.Interpolate(InterpolateDouble));
		}

		public static GH_Animator<decimal> DecimalAnimator(decimal A, decimal B)
		{
			return DecimalAnimator(A, B, 0);
		}
		public static GH_Animator<decimal> DecimalAnimator(decimal A, decimal B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return DecimalAnimator(A, B, t0, t1);
		}
		public static GH_Animator<decimal> DecimalAnimator(decimal A, decimal B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<decimal>(A, B, time0, time1, new GH_Animator<decimal>.Interpolate(InterpolateDecimal));
		}

		public static GH_Animator<Point> PointAnimator(Point A, Point B)
		{
			return PointAnimator(A, B, 0);
		}
		public static GH_Animator<Point> PointAnimator(Point A, Point B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return PointAnimator(A, B, t0, t1);
		}
		public static GH_Animator<Point> PointAnimator(Point A, Point B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<Point>(A, B, time0, time1, new GH_Animator<Point>.Interpolate(InterpolatePoint));
		}

		public static GH_Animator<PointF> PointFAnimator(PointF A, PointF B)
		{
			return PointFAnimator(A, B, 0);
		}
		public static GH_Animator<PointF> PointFAnimator(PointF A, PointF B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return PointFAnimator(A, B, t0, t1);
		}
		public static GH_Animator<PointF> PointFAnimator(PointF A, PointF B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<PointF>(A, B, time0, time1, new GH_Animator<PointF>.Interpolate(InterpolatePointF));
		}

		public static GH_Animator<Rectangle> RectangleAnimator(Rectangle A, Rectangle B)
		{
			return RectangleAnimator(A, B, 0);
		}
		public static GH_Animator<Rectangle> RectangleAnimator(Rectangle A, Rectangle B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return RectangleAnimator(A, B, t0, t1);
		}
		public static GH_Animator<Rectangle> RectangleAnimator(Rectangle A, Rectangle B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<Rectangle>(A, B, time0, time1, new GH_Animator<Rectangle>.Interpolate(InterpolateRectangle));
		}

		public static GH_Animator<RectangleF> RectangleFAnimator(RectangleF A, RectangleF B)
		{
			return RectangleFAnimator(A, B, 0);
		}
		public static GH_Animator<RectangleF> RectangleFAnimator(RectangleF A, RectangleF B, int duration)
		{
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			return RectangleFAnimator(A, B, t0, t1);
		}
		public static GH_Animator<RectangleF> RectangleFAnimator(RectangleF A, RectangleF B, DateTime time0, DateTime time1)
		{
			return new GH_Animator<RectangleF>(A, B, time0, time1, new GH_Animator<RectangleF>.Interpolate(InterpolateRectangleF));
		}


		public static double InterpolateDouble(double A, double B, double factor)
		{
			// A factor of 0 yields A and 1 yields B; factors outside [0,1] extrapolate.
			return (A) + (factor) * (B - A);
		}
		public static float InterpolateSingle(float A, float B, double factor)
		{
			return Convert.ToSingle((A) + (factor) * (B - A));
		}
		public static int InterpolateInteger(int A, int B, double factor)
		{
			// Convert.ToInt32 rounds halves to even: 0 to 5 at factor 0.5 is 2.5, which gives 2.
			return Convert.ToInt32((A) + (factor) * (B - A));
		}
		public static decimal InterpolateDecimal(decimal A, decimal B, double factor)
		{
			// The factor is converted to decimal so the arithmetic stays in decimal.
			return Convert.ToDecimal((A) + ((decimal)factor) * (B - A));
		}

		public static Point InterpolatePoint(Point A, Point B, double factor)
		{
			return new Point(
				InterpolateInteger(A.X, B.X, factor),
				InterpolateInteger(A.Y, B.Y, factor));
		}
		public static PointF InterpolatePointF(PointF A, PointF B, double factor)
		{
			return new PointF(
				InterpolateSingle(A.X, B.X, factor),
				InterpolateSingle(A.Y, B.Y, factor));
		}

		public static Rectangle InterpolateRectangle(Rectangle A, Rectangle B, double factor)
		{
			int _left = InterpolateInteger(A.Left, B.Left, factor);
			int _top = InterpolateInteger(A.Top, B.Top, factor);
			int _right = InterpolateInteger(A.Right, B.Right, factor);
			int _bottom = InterpolateInteger(A.Bottom, B.Bottom, factor);
			// Edges are interpolated independently and the size follows from them; from
			// (0,0,10,10) to (10,0,30,10) at 0.5 gives left 5, right 20, width 15.
			return Rectangle.FromLTRB(_left, _top, _right, _bottom);
		}
		public static RectangleF InterpolateRectangleF(RectangleF A, RectangleF B, double factor)
		{
			float _left = InterpolateSingle(A.Left, B.Left, factor);
			float _top = InterpolateSingle(A.Top, B.Top, factor);
			float _right = InterpolateSingle(A.Right, B.Right, factor);
			float _bottom = InterpolateSingle(A.Bottom, B.Bottom, factor);
			return RectangleF.FromLTRB(_left, _top, _right, _bottom);
		}
	}


	/// <summary>
	/// Provides a typed animation container.
	/// 
	/// Use the GH_Animator class to simply instantiate an animator.
	/// 
	/// To test the animator, call the CurrentValue() function.
	/// </summary>
	public class GH_Animator<T>
	{
		//Time animation started
		private DateTime m_time0;

		//Time animation ends
		private DateTime m_time1;

		//Method used to interpolate between two values
		private readonly Interpolate m_interpolator;

		/// <summary>
		/// Create a new instance of the animator class.
		/// </summary>
		/// <param name="A">Source value</param>
		/// <param name="B">Target value</param>
		/// <param name="duration">Animation length</param>
		/// <param name="interpolator">Method used to interpolate between A and B</param>
		public GH_Animator(T A, T B, TimeSpan duration, Interpolate interpolator)
		{
			if (interpolator == null) { throw new ArgumentNullException("interpolator"); }
			// Negative durations are clamped to zero, leaving an animation that is already
			// finished.
			if (duration.Ticks < 0) { duration = new TimeSpan(0); }

			ValueA = A;
			ValueB = B;
			m_time0 = DateTime.UtcNow;
			m_time1 = m_time0 + duration;
			m_interpolator = interpolator;
			Interpolation = GH_Interpolation.Linear;
		}

		/// <summary>
		/// Create a new instance of the animator class.
		/// </summary>
		/// <param name="A">Source value</param>
		/// <param name="B">Target value</param>
		/// <param name="startTime">Time start</param>
		/// <param name="endTime">Time end interval [start, end]</param>
		/// <param name="interpolator">Method used to interpolate between A and B</param>
		public GH_Animator(T A, T B, DateTime startTime, DateTime endTime, Interpolate interpolator)
		{
			if (interpolator == null) { throw new ArgumentNullException("interpolator"); }
			// An end before the start is moved onto the start, so the span is never negative.
			if (endTime < startTime) { endTime = startTime; }

			ValueA = A;
			ValueB = B;
			m_time0 = startTime;
			m_time1 = endTime;
			m_interpolator = interpolator;
			Interpolation = GH_Interpolation.Linear;
		}

		/// <summary>
		///  Animation Start Value.
		/// </summary>
		public T ValueA
		{
			get;
			set;
		}

		/// <summary>
		///  Animation End Value.
		/// </summary>
		public T ValueB
		{
			get;
			set;
		}

		/// <summary>
		/// Interpolation between the animation start and end
		/// values.
		///
		/// Use this to animate values between their start and end.
		/// </summary>
		public GH_Interpolation Interpolation
		{
			get;
			set;
		}

		/// <summary>
		/// Adjust the animation (typically to adjust end frame)
		/// </summary>
		/// <remarks>The animation duration stays the same, the current
		/// value becomes the new starting point</remarks>
		public void AdjustAnimation(T newTarget)
		{
			// Reuses the current span length in milliseconds, but restarts it from now.
			AdjustAnimation(newTarget, Convert.ToInt32((m_time1 - m_time0).TotalMilliseconds));
		}

		/// <summary>
		/// Adjust the animation (typically to adjust end frame) by restarting the
		/// animation once more, using a new target.
		/// </summary>
		/// <param name="newTarget">New target value.</param>
		/// <param name="duration">New duration.</param>
		public void AdjustAnimation(T newTarget, int duration)
		{
			if (duration < 0) { duration = 0; }
			DateTime t0 = DateTime.UtcNow;
			DateTime t1 = t0 + new TimeSpan(10000 * ((long)duration));
			AdjustAnimation(newTarget, t0, t1);
		}

		/// <summary>
		/// Adjust the animation (typically to adjust end frame) by restarting the
		/// animation once more, using a new target.
		/// </summary>
		/// <param name="newTarget">New target value.</param>
		/// <param name="newStartTime">New start datetime.</param>
		/// <param name="newEndTime">New end datetime.</param>
		public void AdjustAnimation(T newTarget, DateTime newStartTime, DateTime newEndTime)
		{
			// CurrentValue must be read before the times are replaced, so the new run starts where
			// the old one is now instead of jumping.
			ValueA = CurrentValue();
			ValueB = newTarget;
			m_time0 = newStartTime;
			m_time1 = newEndTime;
		}

		/// <summary>
		/// Get the current animation phase state.
		/// </summary>
		public GH_AnimationPhase Phase
		{
			get
			{
				DateTime nt = DateTime.UtcNow;
				if (nt < m_time0) { return GH_AnimationPhase.Before; }
				// A time exactly equal to m_time1 still counts as During.
				if (nt > m_time1) { return GH_AnimationPhase.After; }
				return GH_AnimationPhase.During;
			}
		}

		/// <summary>
		/// Returns the current value based on the animation time.
		///
		/// Use this function to get the animated value.
		/// </summary>
		public T CurrentValue()
		{
			DateTime nt = DateTime.UtcNow;
			// Checking the end first also covers zero-length animations, where the division below
			// would be zero over zero.
			if (nt >= m_time1) { return ValueB; }
			if (nt <= m_time0) { return ValueA; }

			// Here factor lies strictly between 0 and 1; halfway through the span it is 0.5.
			double factor = (nt.Ticks - m_time0.Ticks) / (double)(m_time1.Ticks - m_time0.Ticks);
			switch (Interpolation)
			{
				case GH_Interpolation.None:
					return ValueA;
				case GH_Interpolation.NearestNeighbour:
					// Switches from A to B at the halfway point.
					if (factor < 0.5) { return ValueA; }
					return ValueB;
				case GH_Interpolation.Linear:
					break;
				case GH_Interpolation.EaseIn:
					// The curve 1 - cos(pi f / 2) starts slowly; f = 0.5 gives about 0.293.
					factor = -Math.Cos(factor * 0.5 * Math.PI) + 1.0;
					break;
				case GH_Interpolation.EaseOut:
					factor = Math.Sin(factor * 0.5 * Math.PI);
					break;
				case GH_Interpolation.EaseInAndOut:
					// The curve (1 - cos(pi f)) / 2 is slow at both ends; f = 0.25 gives about
					// 0.146 and f = 0.5 gives 0.5.
					factor = -Math.Cos(factor * 1.0 * Math.PI) * 0.5 + 0.5;
					break;
			}
			return m_interpolator(ValueA, ValueB, factor);
		}

		public delegate T Interpolate(T A, T B, double factor);
	}
}
