using System;
using System.Windows.Forms;
using System.Drawing;

using GH_IO.Serialization;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Canvas
{
    /// <summary>
    /// Provides a mechanism for saving canvas views.
    /// </summary>
    public class GH_NamedView : GH_IO.GH_ISerializable
    {
        #region Delegates
        /// <summary>
        /// Triggered for each step of the interpolation process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="canvas"></param>
        public delegate void SmoothFrameEventHandler(GH_NamedView sender, GH_Canvas canvas);
        #endregion

        #region Events
        /// <summary>
        /// Triggered for each step of the interpolation process.
        /// Third party plug-ins can use this event to animate similarly to named view interpolation.
        /// </summary>
        public event SmoothFrameEventHandler SmoothFrame;
        #endregion Events

        #region Members

        GH_NamedViewType m_type;
        PointF m_point;
        float m_zoom;
        string m_name;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a named view with default values.
        /// </summary>
        public GH_NamedView()
        {
            m_point = new PointF(20, 20);
            m_zoom = 1.0f;
            m_name = "unnamed";
            m_type = GH_NamedViewType.target;
        }
        /// <summary>
        /// Create a named view with specific values.
        /// </summary>
        /// <param name="view_name"> Name for the named view. </param>
        /// <param name="view_point"> Anchor point. </param>
        /// <param name="view_zoom"> Zoom level. </param>
        /// <param name="view_type"> Anchor point type. </param>
        public GH_NamedView(string view_name, PointF view_point, float view_zoom = 1f, GH_NamedViewType view_type = GH_NamedViewType.target)
        {
            this.m_name = view_name;
            this.m_point = view_point;
            this.m_zoom = view_zoom;
            this.m_type = view_type;
        }

        /// <summary>
        /// Create a named view that fits a target rectangle into a
        /// view rectangle.
        /// </summary>
        /// <param name="view_box"> Canvas region. </param>
        /// <param name="target_box"> Target region. </param>
        public GH_NamedView(Rectangle view_box, RectangleF target_box)
        {
            // The zoom is capped at 1, so small targets are never magnified. For example, a
            // 400x300 view on an 800x200 target gives min(0.5, 1.5, 1) = 0.5.
            float zoom_fit = Math.Min(Math.Min(view_box.Width / target_box.Width, view_box.Height / target_box.Height), 1.0f);
            // This centers the scaled target in the view. In the example above the scaled target
            // is 400x100, which leaves adjust_x = 0 and adjust_y = 100.
            float adjust_x = 0.5f * (view_box.Width - zoom_fit * target_box.Width);
            float adjust_y = 0.5f * (view_box.Height - zoom_fit * target_box.Height);

            // The translation maps the target's corner to the view's corner plus the centering
            // margin, scaled by the fit zoom.
            this.m_point.X = (view_box.X - zoom_fit * target_box.X) + adjust_x;
            this.m_point.Y = (view_box.Y - zoom_fit * target_box.Y) + adjust_y;

            this.m_zoom = zoom_fit;
            this.m_name = String.Empty;
            this.m_type = GH_NamedViewType.target;
        }

        /// <summary>
        /// Create a named view that fits a target point into a
        /// view rectangle.
        /// </summary>
        /// <param name="view"> Sheet viewport. </param>
        /// <param name="region"> Canvas region. </param>
        /// <param name="target"> Target point. </param>
        public GH_NamedView(GH_Viewport view, Rectangle region, PointF target)
        {
            float dx = 0.0f;
            float dy = 0.0f;

            // The target is compared against the region in projected, screen space.
            target = view.ProjectPoint(target);

            // Each axis keeps only the distance by which the point lies outside the region, and 0
            // when it lies inside. The translation then moves by that amount; the zoom is left
            // unchanged.
            if (target.X < region.X)
                dx = region.X - target.X;
            else if (target.X > region.Right)
                dx = region.Right - target.X;

            if (target.Y < region.Y)
                dy = region.Y - target.Y;
            else if (target.Y > region.Bottom)
                dy = region.Bottom - target.Y;

            this.m_point.X = view.Tx + dx;
            this.m_point.Y = view.Ty + dy;

            this.m_zoom = view.Zoom;
            this.m_name = String.Empty;
            this.m_type = GH_NamedViewType.target;
        }

        /// <summary>
        /// Create a named view that fits a screen point onto a
        /// target point.
        /// </summary>
        /// <param name="view"> Sheet viewport. </param>
        /// <param name="point"> Canvas anchor point. </param>
        /// <param name="target"> Target point. </param>
        public GH_NamedView(GH_Viewport view, Point point, PointF target)
        {
            target = view.ProjectPoint(target);

            // The translation is shifted so the projected target lands exactly on the given screen
            // point, keeping the current zoom.
            float dx = point.X - target.X;
            float dy = point.Y - target.Y;

            this.m_point.X = view.Tx + dx;
            this.m_point.Y = view.Ty + dy;

            this.m_zoom = view.Zoom;
            this.m_name = String.Empty;
            this.m_type = GH_NamedViewType.target;
        }

        #endregion

        #region Properties

        /// <summary> Display name of the named view. </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary> Zoom level. </summary>
        public float Zoom
        {
            get { return m_zoom; }
            set { m_zoom = value; }
        }
        /// <summary> Anchor point. </summary>
        public PointF Point
        {
            get { return m_point; }
            set { m_point = value; }
        }
        /// <summary> Anchor point type. </summary>
        public GH_NamedViewType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Load the named view settings from a viewport.
        /// </summary>
        /// <param name="vp"></param>
        /// <param name="view_type"></param>
        public void LoadFromViewport(GH_Viewport vp, GH_NamedViewType view_type)
        {
            this.Zoom = vp.Zoom;
            this.Type = view_type;

            //Get anchor point depending on type.
            if (view_type == GH_NamedViewType.target)
                this.Point = vp.Target;
            else
                this.Point = vp.MidPoint;
        }
        /// <summary>
        /// Set the settings of this named view to a canvas.
        /// </summary>
        /// <param name="cv"></param>
        public void SetToViewport(GH_Canvas cv)
        {
            this.SetToViewport(cv.Viewport);
            cv.Refresh();
        }
        /// <summary>
        /// Set the settings of this named view to a viewpoint.
        /// </summary>
        /// <param name="vp"></param>
        public void SetToViewport(GH_Viewport vp)
        {
            // Zoom is set before the anchor, so a MidPoint anchor is applied at the final zoom.
            vp.Zoom = this.Zoom;
            switch (this.Type)
            {
                case GH_NamedViewType.target:
                    vp.Target = Grasshopper.Kernel.GH_Convert.ToPoint(this.Point);
                    break;
                case GH_NamedViewType.center:
                    vp.MidPoint = this.Point;
                    break;
            }
            vp.ComputeProjection();
        }
        /// <summary>
        /// Smoothly set the view settings.
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="length"> Interpolation time in milliseconds. </param>
        public void SetToViewport(GH_Canvas cv, int length)
        {
            // Each type has its own animation, because target and center anchors interpolate
            // different viewport quantities.
            switch (this.Type)
            {
                case GH_NamedViewType.center:
                    SetSmoothCenter(cv, length);
                    break;
                case GH_NamedViewType.target:
                    SetSmoothTarget(cv, length);
                    break;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Smoothly change the canvas view via interpolation of the viewport.
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="length"> Interpolation time in milliseconds. </param>
        void SetSmoothCenter(GH_Canvas cv, int length)
        {
            //Time at which the interpolation starts.
            DateTime start_time = DateTime.Now;

            //Load starting values.
            float x1 = cv.Viewport.MidPoint.X;
            float y1 = cv.Viewport.MidPoint.Y;
            float z1 = cv.Viewport.Zoom;

            //Load ending values.
            float x2 = this.Point.X;
            float y2 = this.Point.Y;
            float z2 = this.Zoom;

            // This loop runs on the calling thread and redraws the canvas synchronously until the
            // time is up. A length of 0 or less skips straight to the final values.
            while (true)
            {
                //Current time.
                DateTime current_time = DateTime.Now;

                //How much time has elapsed since the interpolation started?
                double elapsed = (current_time - start_time).TotalMilliseconds;
                if (elapsed >= length) break;

                //Blend parameter.
                float t = Convert.ToSingle(elapsed / length);

                //Smooth out t.
                t = t * t * (3 - 2 * t);

                //Calculate blends.
                float xt = Blend(x1, x2, t);
                float yt = Blend(y1, y2, t);
                // The zoom is blended in reciprocal space so that zooming feels even across
                // scales. For example, going from 1 to 4 gives 1.6 at t = 0.5, not 2.5. A zero
                // zoom would divide by zero.
                float zt = BlendExponential(z1, z2, t);

                //Set zoom.
                cv.Viewport.Zoom = zt;

                //Set target.
                cv.Viewport.MidPoint = new PointF(xt, yt);

                //Compute projection.
                cv.Viewport.ComputeProjection();

                //Draw next frame.
                cv.Refresh();

                //A frame has been drawn. Fire the event if any listeners are connected.
                if (SmoothFrame != null) SmoothFrame(this, cv);
            }

            //Set to ending values, just to be sure.
            cv.Viewport.Zoom = this.Zoom;
            cv.Viewport.MidPoint = this.Point;

            //Compute projection.
            cv.Viewport.ComputeProjection();

            //Draw.
            cv.Refresh();
        }
        /// <summary>
        /// Smoothly change the canvas view via interpolation of the viewport.
        /// </summary>
        /// <param name="cv"></param>
        /// <param name="length"> Interpolation time in milliseconds. </param>
        void SetSmoothTarget(GH_Canvas cv, int length)
        {
            //Time at which the interpolation starts.
            DateTime start_time = DateTime.Now;

            //Load starting values.
            float x1 = cv.Viewport.Tx;
            float y1 = cv.Viewport.Ty;
            float z1 = cv.Viewport.Zoom;

            //Load ending values.
            float x2 = this.Point.X;
            float y2 = this.Point.Y;
            float z2 = this.Zoom;

            while (true)
            {
                //Current time.
                DateTime current_time = DateTime.Now;

                //How much time has elapsed since the interpolation started?
                double elapsed = (current_time - start_time).TotalMilliseconds;
                if (elapsed >= length) break;

                //Blend parameter.
                float t = Convert.ToSingle(elapsed / length);

                //Smooth out t.
                t = t * t * (3 - 2 * t);

                //Calculate blends.
                float xt = Blend(x1, x2, t);
                float yt = Blend(y1, y2, t);
                // Unlike the center animation, the zoom is blended linearly here.
                float zt = Blend(z1, z2, t);

                //Set target.
                cv.Viewport.Target = new Point(Convert.ToInt32(xt),
                                               Convert.ToInt32(yt));

                //Set zoom.
                cv.Viewport.Zoom = zt;

                //Compute projection.
                cv.Viewport.ComputeProjection();

                //Draw next frame.
                cv.Refresh();

                //A frame has been drawn. Fire the event if any listeners are connected.
                if (SmoothFrame != null) SmoothFrame(this, cv);
            }

            //Set to ending values, just to be sure.
            cv.Viewport.Zoom = this.Zoom;
            cv.Viewport.Target = Grasshopper.Kernel.GH_Convert.ToPoint(this.Point);

            //Compute projection
            cv.Viewport.ComputeProjection();

            //Draw.
            cv.Refresh();
        }

        /// <summary>
        /// Linear interpolate between two values.
        /// </summary>
        /// <param name="A"> Starting value. </param>
        /// <param name="B"> Ending value. </param>
        /// <param name="t"> Interpolation scalar. </param>
        /// <returns> Interpolated value. </returns>
        float Blend(float A, float B, float t)
        {
            return A + t * (B - A);
        }
        /// <summary>
        /// Linear interpolate between two values, but do so in reciprocal space (1/v).
        /// </summary>
        /// <param name="A"> Starting value. </param>
        /// <param name="B"> Ending value. </param>
        /// <param name="t"> Interpolation scalar. </param>
        /// <returns> Interpolated value. </returns>
        float BlendExponential(float A, float B, float t)
        {
            // This divides by A and B, so a zero zoom gives an infinite or NaN result.
            float ra = 1.0f / A;
            float rb = 1.0f / B;
            float rt = (1 - t) * ra + t * rb;
            return 1.0f / rt;
        }

        /// <summary>
        /// Writer for serialization.
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public bool Write(GH_IWriter writer)
        {
            writer.SetString("Name", this.Name);
            writer.SetSingle("Zoom", this.Zoom);
            writer.SetDrawingPointF("Anchor", this.Point);
            // Only two types can be stored, so any type other than target is read back as center.
            writer.SetBoolean("AnchorIsTarget", this.Type == GH_NamedViewType.target);
            return true;
        }
        /// <summary>
        /// Reader for serialization.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public bool Read(GH_IReader reader)
        {
            this.Name = reader.GetString("Name");
            this.Zoom = reader.GetSingle("Zoom");
            this.Point = reader.GetDrawingPointF("Anchor");

            if (reader.GetBoolean("AnchorIsTarget"))
                this.Type = GH_NamedViewType.target;
            else
                this.Type = GH_NamedViewType.center;

            return true;
        }

        #endregion
    }
}
