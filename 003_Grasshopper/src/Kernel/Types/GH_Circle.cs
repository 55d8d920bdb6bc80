/*
 * Wraps a RhinoCommon Circle as Grasshopper data, and defines the cluster input and output hooks
 * that mark where data enters and leaves a cluster. GH_Circle keeps the circle in m_value and
 * turns into a GH_Curve when a transform or morph cannot keep it circular. It is stored as a plane
 * plus a radius, and its nested proxy writes straight into m_value, so property edits change the
 * circle in place. GH_ClusterHook holds an optional custom name, nick name and description, and
 * falls back to the first neighbour that is not a hook. GH_ClusterHookAttributes lays out and
 * draws the shared hook outline and name box. The input and output attribute classes choose grips,
 * palettes and tooltips from the hook's recipient or source count.
 */
namespace Grasshopper.Kernel.Types
{
	using System;
	using System.ComponentModel;
	using GH_IO.Serialization;
	using Rhino;
	using Rhino.DocObjects;
	using Rhino.Geometry;
	using Grasshopper.Getters;
	using Grasshopper.Kernel.Utility;

	public class GH_Circle : GH_GeometricGoo<Circle>, IGH_BakeAwareData, IGH_PreviewData
	{
		public GH_Circle()
		{
		}

		public GH_Circle(Circle circle) : base(circle)
		{
		}

		/// <summary>
		/// Circle is a RhinoCommon struct, so the copy shares no state with other; Transform can
		/// then change one without touching the other.
		/// </summary>
		public GH_Circle(GH_Circle other) : base(other.m_value)
		{
		}

		public override IGH_Goo Duplicate()
		{
			return DuplicateCircle();
		}

		public override IGH_GeometricGoo DuplicateGeometry()
		{
			return DuplicateCircle();
		}

		/// <summary>
		/// Both Duplicate and DuplicateGeometry come here, so each returns an independent GH_Circle
		/// rather than this instance.
		/// </summary>
		public GH_Circle DuplicateCircle()
		{
			return new GH_Circle(this);
		}

		public override bool IsValid
		{
			get { return m_value.IsValid; }
		}

		public override string IsValidWhyNot
		{
			get { return GH_Format.FormatCircleValidity(m_value, "Circle"); }
		}

		public override BoundingBox Boundingbox
		{
			get { return m_value.BoundingBox; }
		}

		/// <summary>
		/// The circle's own BoundingBox takes no transform, so the circle is turned into a NURBS
		/// curve and the box is measured on the transformed curve.
		/// </summary>
		public override BoundingBox GetBoundingBox(Transform xform)
		{
			Curve curve = m_value.ToNurbsCurve();
			return curve.GetBoundingBox(xform);
		}

		public override string ToString()
		{
			return GH_Format.FormatCircle(m_value);
		}

		public override string TypeDescription
		{
			get { return "3D circle"; }
		}

		public override string TypeName
		{
			get { return "Circle"; }
		}

		/// <summary>
		/// An invalid circle gives null rather than a changed copy.
		/// </summary>
		public override IGH_GeometricGoo Transform(Transform xform)
		{
			if (!IsValid)
			{
				return null;
			}
			// A non-similarity, such as a non-uniform scale, can turn a circle into an ellipse, so
			// the result is a new GH_Curve and this instance stays unchanged.
			if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
			{
				NurbsCurve curve = m_value.ToNurbsCurve();
				curve.Transform(xform);
				return new GH_Curve(curve);
			}
			// For similarity transforms the stored circle is moved in place, and the caller gets
			// back this same, now changed, instance.
			m_value.Transform(xform);
			return this;
		}

		/// <summary>
		/// A space morph can bend the circle into any shape, so the result is always a curve, never
		/// a circle, and m_value is left as it was.
		/// </summary>
		public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
		{
			if (!IsValid)
			{
				return null;
			}
			NurbsCurve curve = m_value.ToNurbsCurve();
			xmorph.Morph(curve);
			return new GH_Curve(curve);
		}

		/// <summary>
		/// The conversion fills a copy, and m_value changes only when it succeeds, so a failed cast
		/// leaves this circle unchanged.
		/// </summary>
		public override bool CastFrom(object source)
		{
			GH_Circle circle = new GH_Circle(this);
			if (GH_Convert.ToGHCircle(source, GH_Conversion.Both, ref circle))
			{
				m_value = circle.m_value;
				return true;
			}
			return false;
		}

		public override bool CastTo<T>(out T target)
		{
			// The check passes for the type in GH_TypeLib.t_rc_circle and for any type it can be
			// assigned to, such as object; the struct is boxed first so the generic cast is
			// allowed.
			if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_circle))
			{
				object boxed = m_value;
				target = (T)boxed;
				return true;
			}
			target = default(T);
			return false;
		}

		public override bool Write(GH_IWriter writer)
		{
			// Only the origin and the X and Y axes are written; Read builds the plane again from
			// these three, so the Z axis comes out of them.
			writer.SetPlane("Plane", new GH_IO.Types.GH_Plane(
				m_value.Plane.Origin.X, m_value.Plane.Origin.Y, m_value.Plane.Origin.Z,
				m_value.Plane.XAxis.X, m_value.Plane.XAxis.Y, m_value.Plane.XAxis.Z,
				m_value.Plane.YAxis.X, m_value.Plane.YAxis.Y, m_value.Plane.YAxis.Z));
			// The keys "Plane" and "Radius" must match the ones Read asks for.
			writer.SetDouble("Radius", m_value.Radius);
			return true;
		}

		public override bool Read(GH_IReader reader)
		{
			GH_IO.Types.GH_Plane plane = reader.GetPlane("Plane");
			Point3d origin = new Point3d(plane.Origin.x, plane.Origin.y, plane.Origin.z);
			Vector3d xAxis = new Vector3d(plane.XAxis.x, plane.XAxis.y, plane.XAxis.z);
			Vector3d yAxis = new Vector3d(plane.YAxis.x, plane.YAxis.y, plane.YAxis.z);
			// The plane built from origin, X and Y is passed to the Circle constructor together
			// with the stored radius.
			m_value = new Circle(new Plane(origin, xAxis, yAxis), reader.GetDouble("Radius"));
			return true;
		}

		/// <summary>
		/// An invalid circle is not added to the document; obj_guid is then Guid.Empty and the
		/// result is false.
		/// </summary>
		public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
		{
			if (!IsValid)
			{
				obj_guid = Guid.Empty;
				return false;
			}
			obj_guid = doc.Objects.AddCircle(m_value, att);
			return true;
		}

		/// <summary>
		/// The preview clipping box is the untransformed bounding box of the circle.
		/// </summary>
		public BoundingBox ClippingBox
		{
			get { return Boundingbox; }
		}

		public void DrawViewportMeshes(GH_PreviewMeshArgs args)
		{
		}

		/// <summary>
		/// The circle is drawn as a wire with the colour and thickness that the preview arguments
		/// supply.
		/// </summary>
		public void DrawViewportWires(GH_PreviewWireArgs args)
		{
			args.Pipeline.DrawCircle(m_value, args.Color, args.Thickness);
		}

		public override IGH_GooProxy EmitProxy()
		{
			return new GH_CircleProxy(this);
		}

		public class GH_CircleProxy : GH_GooProxy<GH_Circle>
		{
			public GH_CircleProxy(GH_Circle nOwner) : base(nOwner)
			{
			}

			/// <summary>
			/// The document editor is faded out while the interactive getter runs, and the finally
			/// block fades it back in even if the getter throws.
			/// </summary>
			public override void Construct()
			{
				try
				{
					Instances.DocumentEditorFadeOut();
					GH_Circle circle = GH_CircleGetter.GetCircle();
					// A null result from the getter leaves the owner's circle as it was.
					if (circle != null)
					{
						Owner.Value = circle.Value;
					}
				}
				finally
				{
					Instances.DocumentEditorFadeIn();
				}
			}

			[Description("Circle base plane origin")]
			[Category("Geometry")]
			[RefreshProperties(RefreshProperties.All)]
			public GH_Point3d_Wrapper Center
			{
				get
				{
					Point3d center = Owner.m_value.Center;
					// The wrapper holds a copy of the centre, so edits in the property grid come
					// back through CenterChanged, which writes them into the owner's circle.
					return new GH_Point3d_Wrapper(ref center, new GH_Point3dWrapperDelegate(CenterChanged));
				}
			}

			private void CenterChanged(GH_Point3d_Wrapper sender, Point3d point)
			{
				Owner.m_value.Center = point;
			}

			[Description("Circle base plane normal")]
			[Category("Geometry")]
			[RefreshProperties(RefreshProperties.All)]
			public GH_Vector3d_Wrapper Normal
			{
				get
				{
					Vector3d normal = Owner.m_value.Plane.ZAxis;
					return new GH_Vector3d_Wrapper(ref normal, new GH_Vector3dWrapperDelegate(NormalChanged));
				}
			}

			private void NormalChanged(GH_Vector3d_Wrapper sender, Vector3d vector)
			{
				// GH_PlaneModifier.Set_Z builds a plane whose Z axis is the edited vector, and
				// that plane replaces the circle's plane.
				Owner.m_value.Plane = GH_PlaneModifier.Set_Z(Owner.m_value.Plane, vector);
			}

			[Description("Radius of Circle")]
			[Category("Geometry")]
			[RefreshProperties(RefreshProperties.All)]
			public string Radius
			{
				get { return NumberToString(Owner.m_value.Radius); }
				set
				{
					// Text that does not give a valid double sets the radius to zero.
					double number = StringToNumber(value);
					if (RhinoMath.IsValidDouble(number))
					{
						Owner.m_value.Radius = number;
					}
					else
					{
						Owner.m_value.Radius = 0.0;
					}
				}
			}

			[Description("Circumference of circle")]
			[Category("Properties")]
			[RefreshProperties(RefreshProperties.All)]
			public string Circumference
			{
				get { return NumberToString(Owner.m_value.Circumference); }
				set
				{
					// A valid value sets the circumference, and Circle works the radius out from
					// it; an invalid value sets the radius, not the circumference, to zero.
					double number = StringToNumber(value);
					if (RhinoMath.IsValidDouble(number))
					{
						Owner.m_value.Circumference = number;
					}
					else
					{
						Owner.m_value.Radius = 0.0;
					}
				}
			}

			[Description("Area of circle region")]
			[Category("Properties")]
			[RefreshProperties(RefreshProperties.All)]
			public string Area
			{
				// Area is worked out as pi times the radius squared, e.g. radius 2 gives about
				// 12.566.
				get { return NumberToString(Math.PI * Math.Pow(Owner.Value.Radius, 2.0)); }
				set
				{
					double number = StringToNumber(value);
					if (RhinoMath.IsValidDouble(number))
					{
						// The radius is found from the area as sqrt(area / pi); e.g. 12.566 / pi
						// is 4, and its root gives radius 2.
						double radius = number / Math.PI;
						// Zero or negative areas give radius zero, which keeps Math.Sqrt away from
						// negative input; invalid text leaves the radius unchanged.
						if (radius <= 0.0)
						{
							radius = 0.0;
						}
						else
						{
							radius = Math.Sqrt(radius);
						}
						Owner.m_value.Radius = radius;
					}
				}
			}
		}
	}
}

namespace Grasshopper.Kernel.Special
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using GH_IO.Serialization;
	using Grasshopper.GUI;
	using Grasshopper.GUI.Canvas;
	using Grasshopper.Kernel.Data;
	using Grasshopper.Kernel.Parameters;
	using Grasshopper.Kernel.Types;

	/// <summary>
	/// Shared layout, picking, double-click editing and drawing for the input and output hooks.
	/// NameBounds is set by Layout and used by the subclasses to place the nick name text.
	/// </summary>
	public abstract class GH_ClusterHookAttributes<T> : GH_Attributes<T> where T : GH_ClusterHook
	{
		private RectangleF m_nameBounds;

		public GH_ClusterHookAttributes(T owner) : base(owner)
		{
		}

		public RectangleF NameBounds
		{
			get { return m_nameBounds; }
			set { m_nameBounds = value; }
		}

		public override bool AllowMessageBalloon
		{
			get { return false; }
		}

		/// <summary>
		/// The name box sits 4 units in from the pivot, sized to the nick name; the hook is 24 high,
		/// so its grip is 12 below the pivot, and runs 16 units past the name box to its point.
		/// </summary>
		protected override void Layout()
		{
			// With a nick name 40 units wide, width is 48, so the name box spans 48 by 16 and the
			// whole hook 68 by 24.
			int width = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.Standard) + 8;
			NameBounds = new RectangleF(Pivot.X + 4f, Pivot.Y + 4f, width, 16f);
			Bounds = new RectangleF(Pivot.X, Pivot.Y, width + 20f, 24f);
		}

		public override bool IsPickRegion(PointF point)
		{
			// The cheap rectangle test runs first, so the path is built only for points already
			// inside the bounds.
			if (!Bounds.Contains(point))
			{
				return false;
			}
			// Radius 3 matches the outline that RenderHookShape fills, so the clickable shape is
			// the drawn shape.
			GraphicsPath outline = HookOutline(Bounds, 3f);
			bool visible = outline.IsVisible(point);
			outline.Dispose();
			return visible;
		}

		public override bool IsPickRegion(RectangleF box, GH_PickBox method)
		{
			switch (method)
			{
				case GH_PickBox.Window:
					// A window pick needs the whole hook inside the box.
					return box.Contains(Bounds);
				case GH_PickBox.Crossing:
					// A crossing pick accepts full containment at once, refuses boxes that miss
					// the bounds, and only otherwise tests the exact outline with a tolerance of
					// 1.
					if (box.Contains(Bounds))
					{
						return true;
					}
					if (!box.IntersectsWith(Bounds))
					{
						return false;
					}
					GraphicsPath outline = HookOutline(Bounds, 3f);
					bool picked = SolvePathBoxPick(outline, box, 1f, GH_PickBox.Crossing);
					outline.Dispose();
					return picked;
				default:
					return false;
			}
		}

		public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			// Only a left double-click opens the properties dialog; other buttons, and a cancelled
			// dialog, fall through to the base handler.
			if (e.Button == MouseButtons.Left)
			{
				GH_ClusterGateWayProperties form = new GH_ClusterGateWayProperties();
				GH_WindowsFormUtil.CenterFormOnCursor(form, true);
				form.txtName.Text = Owner.CustomName;
				form.txtNickName.Text = Owner.CustomNickName;
				form.txtDescription.Text = Owner.CustomDescription;
				if (form.ShowDialog(Instances.DocumentEditor) == DialogResult.OK)
				{
					// Ordinal comparison of all three fields means an unchanged dialog returns
					// Handled without adding an undo record.
					if (form.CustomName.Equals(Owner.CustomName, StringComparison.Ordinal) &&
						form.CustomNickName.Equals(Owner.CustomNickName, StringComparison.Ordinal) &&
						form.CustomDescription.Equals(Owner.CustomDescription, StringComparison.Ordinal))
					{
						return GH_ObjectResponse.Handled;
					}

					// The undo record is named after the hook kind, and it is taken before the
					// custom text changes so that undo brings back the old values.
					if (Owner is GH_ClusterInputHook)
					{
						Owner.RecordUndoEvent("Input Properties");
					}
					else if (Owner is GH_ClusterOutputHook)
					{
						Owner.RecordUndoEvent("Output Properties");
					}
					else
					{
						Owner.RecordUndoEvent("Hook Properties");
					}

					Owner.CustomName = form.CustomName;
					Owner.CustomNickName = form.CustomNickName;
					Owner.CustomDescription = form.CustomDescription;
					// A new nick name changes the text width, so the layout is expired and the
					// canvas repainted.
					ExpireLayout();
					sender.Invalidate();
				}
			}
			return base.RespondToMouseDoubleClick(sender, e);
		}

		protected void RenderHookShape(Graphics graphics, float zoom, RectangleF bounds, GH_PaletteStyle style)
		{
			// The hook is filled with a palette brush and edged in the palette's edge colour, both
			// on an outline of radius 3.
			Brush fill = style.CreateBrush(bounds, zoom);
			GraphicsPath outline = HookOutline(bounds, 3f);
			if (outline == null)
			{
				return;
			}
			graphics.FillPath(fill, outline);
			fill.Dispose();
			Pen edge = new Pen(style.Edge);
			graphics.DrawPath(edge, outline);
			edge.Dispose();
			outline.Dispose();

			// The highlight alpha is three quarters of the medium zoom fade, e.g. 255 gives 191;
			// at zero the highlight is skipped.
			int highlight = Convert.ToInt32(0.75 * GH_Canvas.ZoomFadeMedium);
			if (highlight > 0)
			{
				// The highlight is drawn one unit inside the outline and half a unit narrower,
				// with radius 2, fading from white at the top to transparent at the bottom.
				bounds.Inflate(-1f, -1f);
				bounds.Width -= 0.5f;
				GraphicsPath inner = HookOutline(bounds, 2f);
				if (inner != null)
				{
					LinearGradientBrush gradient = new LinearGradientBrush(bounds, Color.FromArgb(highlight, 255, 255, 255), Color.FromArgb(0, 255, 255, 255), LinearGradientMode.Vertical);
					gradient.WrapMode = WrapMode.TileFlipXY;
					edge = new Pen(gradient);
					graphics.DrawPath(edge, inner);
					edge.Dispose();
					inner.Dispose();
					gradient.Dispose();
				}
			}
		}

		protected void RenderNameShape(Graphics graphics, float zoom, RectangleF bounds, GH_PaletteStyle style)
		{
			// The name box disappears completely once the low zoom fade reaches zero.
			int alpha = GH_Canvas.ZoomFadeLow;
			if (alpha <= 0)
			{
				return;
			}
			GraphicsPath capsule = GH_CapsuleRenderEngine.CreateRoundedRectangle(bounds, 1f);
			if (capsule == null)
			{
				return;
			}
			// A new style is filled in here so that blending the fill with semi-transparent white
			// does not change the palette the caller passed in.
			style = new GH_PaletteStyle(style.Fill, style.Edge, style.Text);
			style.Fill = GH_GraphicsUtil.BlendColour(style.Fill, Color.FromArgb(150, Color.White));

			Brush fill = null;
			// Only at full alpha is the palette's own brush used; partly faded zoom levels fall
			// back to a flat fill carrying the fade alpha.
			if (alpha == 255)
			{
				fill = style.CreateBrush(bounds, zoom);
			}
			else
			{
				fill = new SolidBrush(Color.FromArgb(alpha, style.Fill));
			}
			graphics.FillPath(fill, capsule);
			fill.Dispose();
			Pen edge = new Pen(Color.FromArgb(alpha, style.Edge));
			graphics.DrawPath(edge, capsule);
			edge.Dispose();
			capsule.Dispose();

			alpha = Convert.ToInt32(0.75 * GH_Canvas.ZoomFadeMedium);
			if (alpha > 0)
			{
				// This glow is drawn one unit outside the name box and fades the other way from
				// the hook highlight: transparent at the top, brighter at the bottom.
				bounds.Inflate(1f, 1f);
				GraphicsPath outer = GH_CapsuleRenderEngine.CreateRoundedRectangle(bounds, 2f);
				if (outer != null)
				{
					LinearGradientBrush gradient = new LinearGradientBrush(bounds, Color.FromArgb(0, 255, 255, 255), Color.FromArgb(alpha, 255, 255, 255), LinearGradientMode.Vertical);
					gradient.WrapMode = WrapMode.TileFlipXY;
					edge = new Pen(gradient);
					graphics.DrawPath(edge, outer);
					edge.Dispose();
					outer.Dispose();
					gradient.Dispose();
				}
			}
		}

		/// <summary>
		/// Builds a closed outline with rounded left corners that narrows to a rounded point on the
		/// right at half height. radius sets the corner size, and each AppendArc joins two points
		/// using the given direction. The caller owns the returned path and must dispose it.
		/// </summary>
		public static GraphicsPath HookOutline(RectangleF rec, float radius)
		{
			float halfHeight = rec.Height / 2f;
			float corner = radius;
			float tangent = radius * 0.41421f;
			float sag = radius * 0.29289f;
			float diagonal = radius * 0.70711f;

			float left = rec.X;
			float leftInner = rec.X + corner;
			float tipStart = rec.Right - halfHeight - tangent;
			float tipShoulder = rec.Right - halfHeight + sag;
			float tipEnd = rec.Right - diagonal;

			float top = rec.Y;
			float topSag = rec.Y + sag;
			float topInner = rec.Y + corner;
			float tipTop = rec.Y + halfHeight - diagonal;
			float tipBottom = rec.Y + halfHeight + diagonal;
			float bottomInner = rec.Bottom - corner;
			float bottomSag = rec.Bottom - sag;
			float bottom = rec.Bottom;

			GraphicsPath path = new GraphicsPath();
			GH_GraphicsUtil.AppendArc(new PointF(left, topInner), new PointF(leftInner, top), new SizeF(0f, -1f), path);
			GH_GraphicsUtil.AppendArc(new PointF(tipStart, top), new PointF(tipShoulder, topSag), new SizeF(1f, 0f), path);
			GH_GraphicsUtil.AppendArc(new PointF(tipEnd, tipTop), new PointF(tipEnd, tipBottom), new SizeF(1f, 1f), path);
			GH_GraphicsUtil.AppendArc(new PointF(tipShoulder, bottomSag), new PointF(tipStart, bottom), new SizeF(-1f, 1f), path);
			GH_GraphicsUtil.AppendArc(new PointF(leftInner, bottom), new PointF(left, bottomInner), new SizeF(-1f, 0f), path);
			path.CloseFigure();
			return path;
		}
	}

	/// <summary>
	/// Floating parameter that carries any goo through a cluster boundary; its custom text fields
	/// are never null, because the setters turn null into empty.
	/// </summary>
	public abstract class GH_ClusterHook : GH_Param<IGH_Goo>
	{
		private string m_custom_name = string.Empty;
		private string m_custom_nickname = string.Empty;
		private string m_custom_description = string.Empty;

		public GH_ClusterHook(IGH_InstanceDescription tag) : base(tag)
		{
		}

		public string CustomName
		{
			get { return m_custom_name; }
			set
			{
				if (value == null)
				{
					m_custom_name = string.Empty;
				}
				else
				{
					m_custom_name = value;
				}
			}
		}

		public string CustomNickName
		{
			get { return m_custom_nickname; }
			set
			{
				if (value == null)
				{
					m_custom_nickname = string.Empty;
				}
				else
				{
					m_custom_nickname = value;
				}
			}
		}

		public string CustomDescription
		{
			get { return m_custom_description; }
			set
			{
				if (value == null)
				{
					m_custom_description = string.Empty;
				}
				else
				{
					m_custom_description = value;
				}
			}
		}

		public override string Name
		{
			get
			{
				// A non-empty custom name wins; otherwise the first source that is not a hook
				// gives the name, then the first such recipient, and only then the base name.
				if (!string.IsNullOrEmpty(CustomName))
				{
					return CustomName;
				}
				foreach (IGH_Param source in Sources)
				{
					if (source is GH_ClusterHook)
					{
						continue;
					}
					return source.Name;
				}
				foreach (IGH_Param recipient in Recipients)
				{
					if (recipient is GH_ClusterHook)
					{
						continue;
					}
					return recipient.Name;
				}
				return base.Name;
			}
			// The setter writes the base name, which the getter shows only when there is no custom
			// name and no neighbour that is not a hook.
			set { base.Name = value; }
		}

		public override string NickName
		{
			get
			{
				if (!string.IsNullOrEmpty(CustomNickName))
				{
					return CustomNickName;
				}
				foreach (IGH_Param source in Sources)
				{
					if (source is GH_ClusterHook)
					{
						continue;
					}
					return source.NickName;
				}
				foreach (IGH_Param recipient in Recipients)
				{
					if (recipient is GH_ClusterHook)
					{
						continue;
					}
					return recipient.NickName;
				}
				return base.NickName;
			}
			set { base.NickName = value; }
		}

		public override string Description
		{
			get
			{
				if (!string.IsNullOrEmpty(CustomDescription))
				{
					return CustomDescription;
				}
				foreach (IGH_Param source in Sources)
				{
					if (source is GH_ClusterHook)
					{
						continue;
					}
					return source.Description;
				}
				foreach (IGH_Param recipient in Recipients)
				{
					if (recipient is GH_ClusterHook)
					{
						continue;
					}
					return recipient.Description;
				}
				return base.Description;
			}
			set { base.Description = value; }
		}

		public override GH_ParamKind Kind
		{
			get { return GH_ParamKind.floating; }
		}

		/// <summary>
		/// Returning false adds no items to the context menu.
		/// </summary>
		public override bool AppendMenuItems(ToolStripDropDown menu)
		{
			return false;
		}

		public override bool Write(GH_IWriter writer)
		{
			// Custom text is written before the base parameter data, under keys that Read looks up
			// by the same names.
			writer.SetString("CustomName", CustomName);
			writer.SetString("CustomNickName", CustomNickName);
			writer.SetString("CustomDescription", CustomDescription);
			return base.Write(writer);
		}

		public override bool Read(GH_IReader reader)
		{
			// The fields are cleared first, so a file without these keys leaves empty text rather
			// than the values from before the read.
			CustomName = string.Empty;
			CustomNickName = string.Empty;
			CustomDescription = string.Empty;
			// TryGetString fills the backing fields directly through ref.
			reader.TryGetString("CustomName", ref m_custom_name);
			reader.TryGetString("CustomNickName", ref m_custom_nickname);
			reader.TryGetString("CustomDescription", ref m_custom_description);
			return base.Read(reader);
		}
	}

	public class GH_ClusterInputHookAttributes : GH_ClusterHookAttributes<GH_ClusterInputHook>
	{
		/// <summary>
		/// The nick name used for the last layout; Render compares against it because the nick name
		/// can change whenever a connected parameter is renamed.
		/// </summary>
		private string m_currentNickName = string.Empty;

		public GH_ClusterInputHookAttributes(GH_ClusterInputHook owner) : base(owner)
		{
		}

		public override bool HasInputGrip
		{
			get { return false; }
		}

		public override bool HasOutputGrip
		{
			get { return true; }
		}

		public override PointF OutputGrip
		{
			get
			{
				PointF grip = base.OutputGrip;
				// The grip is moved one unit left so it sits on the hook's right edge.
				grip.X--;
				return grip;
			}
		}

		public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
		{
			e.Icon = Owner.Icon_24x24;
			e.Title = Owner.Name;
			e.Text = Owner.Description;
			// The tooltip description depends on how many recipients the input feeds, and zero
			// gets a warning.
			switch (Owner.Recipients.Count)
			{
				case 0:
					e.Description = "Cluster inputs should have at least one recipient.";
					break;
				case 1:
					e.Description = "This cluster input provides data to a single recipient.";
					break;
				default:
					if (Owner.Recipients.Count > 1)
					{
						e.Description = string.Format("This cluster input provides data to {0} recipients.", Owner.Recipients.Count);
					}
					break;
			}
		}

		protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
		{
			// When the nick name has changed since the last layout, the layout is rebuilt before
			// drawing so the name box fits the new text.
			if (Owner.NickName != m_currentNickName)
			{
				m_currentNickName = Owner.NickName;
				ExpireLayout();
				Layout();
			}
			// Inputs draw nothing on the wire channel; only the object channel paints the hook.
			if (channel != GH_CanvasChannel.Objects)
			{
				return;
			}

			RectangleF bounds = Bounds;
			// Hooks outside the viewport, padded by 10, are skipped.
			if (!canvas.Viewport.IsVisible(ref bounds, 10f))
			{
				return;
			}

			GH_PaletteStyle style = GH_Skin.palette_normal_standard;
			// An input without recipients uses the warning palette; connected inputs use the black
			// palette, in its selected or standard form.
			if (Owner.Recipients.Count == 0)
			{
				if (Selected)
				{
					style = GH_Skin.palette_warning_selected;
				}
				else
				{
					style = GH_Skin.palette_warning_standard;
				}
			}
			else if (Selected)
			{
				style = GH_Skin.palette_black_selected;
			}
			else
			{
				style = GH_Skin.palette_black_standard;
			}

			// The order of drawing matters: grip first, then the hook body over it, then the name
			// box, then the text on top.
			GH_CapsuleRenderEngine.RenderOutputGrip(graphics, canvas.Viewport.Zoom, OutputGrip, true);
			RenderHookShape(graphics, canvas.Viewport.Zoom, Bounds, style);
			RenderNameShape(graphics, canvas.Viewport.Zoom, NameBounds, style);

			// The nick name text fades with the same low zoom alpha as the name box.
			int alpha = GH_Canvas.ZoomFadeLow;
			if (alpha > 0)
			{
				canvas.SetSmartTextRenderingHint();
				SolidBrush textBrush = new SolidBrush(Color.FromArgb(alpha, Color.Black));
				graphics.DrawString(Owner.NickName, GH_FontServer.Standard, textBrush, NameBounds, GH_TextRenderingConstants.CenterCenter);
				textBrush.Dispose();
			}
		}
	}

	public class GH_ClusterInputHook : GH_ClusterHook
	{
		/// <summary>
		/// Data merged into the collected data on every collection while set; null means nothing
		/// extra is added.
		/// </summary>
		private GH_Structure<IGH_Goo> m_placeholderData;

		public GH_ClusterInputHook()
			: base(new GH_InstanceDescription("Cluster Input", "Input", "Represents a cluster input parameter", "Params", "Util"))
		{
		}

		public GH_ClusterInputHook(IGH_Param target) : this()
		{
			CreateAttributes();
			// The pivot is placed 100 units left of the target's input grip and 12 above it; since
			// the hook's grip is 12 below its pivot, the two grips end up level.
			Attributes.Pivot = target.Attributes.InputGrip - new Size(100, 12);
			Attributes.ExpireLayout();
			Name = target.Name;
			NickName = target.NickName;
			Description = target.Description;
			// Making this hook a source of the target connects the cluster input to the parameter
			// it was created for.
			target.AddSource(this);
		}

		public override void CreateAttributes()
		{
			m_attributes = new GH_ClusterInputHookAttributes(this);
		}

		public override Guid ComponentGuid
		{
			// ObjID returns a fixed Guid, so every input hook reports the same component id.
			get { return ObjID; }
		}

		public static Guid ObjID
		{
			get { return new Guid("{448DE216-3A12-43cf-A135-E3BFAFC87744}"); }
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.tertiary; }
		}

		protected override Bitmap Icon
		{
			get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ClusterInput_24x24; }
		}

		protected override IGH_Goo InstantiateT()
		{
			// Empty data starts as a generic object wrapper, because the hook accepts any type.
			return new GH_ObjectWrapper();
		}

		protected override IGH_Goo PreferredCast(object data)
		{
			// Data that GH_Convert cannot wrap as goo gives null.
			IGH_Goo goo = GH_Convert.ToGoo(data);
			if (goo != null)
			{
				return goo;
			}
			return null;
		}

		/// <summary>
		/// After collection the data goes through the same cleanup as generic object parameters.
		/// </summary>
		protected override void OnVolatileDataCollected()
		{
			Param_GenericObject.GenericDataCleanup(m_data);
		}

		public void SetPlaceholderData(GH_Structure<IGH_Goo> data)
		{
			m_placeholderData = data;
		}

		public void ClearPlaceholderData()
		{
			SetPlaceholderData(null);
		}

		protected override void CollectVolatileData_Custom()
		{
			// Placeholder data is merged on top of whatever m_data already holds when collection
			// reaches this step.
			if (m_placeholderData != null)
			{
				m_data.MergeStructure(m_placeholderData);
			}
		}
	}

	public class GH_ClusterOutputHookAttributes : GH_ClusterHookAttributes<GH_ClusterOutputHook>
	{
		/// <summary>
		/// Holds the nick name of the last layout, so Render can tell when the name box must be
		/// laid out again.
		/// </summary>
		private string m_currentNickName = string.Empty;

		public GH_ClusterOutputHookAttributes(GH_ClusterOutputHook owner) : base(owner)
		{
		}

		public override bool HasInputGrip
		{
			get { return true; }
		}

		public override bool HasOutputGrip
		{
			get { return false; }
		}

		public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
		{
			e.Icon = Owner.Icon_24x24;
			e.Title = Owner.Name;
			e.Text = Owner.Description;
			// The tooltip description depends on how many sources feed the output, and zero gets a
			// warning.
			switch (Owner.Sources.Count)
			{
				case 0:
					e.Description = "Cluster outputs should have at least one source.";
					break;
				case 1:
					e.Description = "This cluster output receives data from a single source.";
					break;
				default:
					if (Owner.Sources.Count > 1)
					{
						e.Description = string.Format("This cluster output receives data from {0} sources.", Owner.Sources.Count);
					}
					break;
			}
		}

		protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
		{
			// A changed nick name triggers a fresh layout before anything is drawn on either
			// channel.
			if (Owner.NickName != m_currentNickName)
			{
				m_currentNickName = Owner.NickName;
				ExpireLayout();
				Layout();
			}
			switch (channel)
			{
				// Outputs draw the wires coming in from their sources, as they have an input grip.
				case GH_CanvasChannel.Wires:
					RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
					break;
				case GH_CanvasChannel.Objects:
					RectangleF bounds = Bounds;
					if (!canvas.Viewport.IsVisible(ref bounds, 10f))
					{
						return;
					}

					GH_PaletteStyle style = GH_Skin.palette_normal_standard;
					// An output without sources uses the warning palette; connected outputs use
					// the white palette, in its selected or standard form.
					if (Owner.Sources.Count == 0)
					{
						if (Selected)
						{
							style = GH_Skin.palette_warning_selected;
						}
						else
						{
							style = GH_Skin.palette_warning_standard;
						}
					}
					else if (Selected)
					{
						style = GH_Skin.palette_white_selected;
					}
					else
					{
						style = GH_Skin.palette_white_standard;
					}

					// The input grip is drawn first so the hook body covers its inner half.
					GH_CapsuleRenderEngine.RenderInputGrip(graphics, canvas.Viewport.Zoom, InputGrip, true);
					RenderHookShape(graphics, canvas.Viewport.Zoom, Bounds, style);
					RenderNameShape(graphics, canvas.Viewport.Zoom, NameBounds, style);

					int alpha = GH_Canvas.ZoomFadeLow;
					if (alpha > 0)
					{
						canvas.SetSmartTextRenderingHint();
						SolidBrush textBrush = new SolidBrush(Color.FromArgb(alpha, Color.Black));
						graphics.DrawString(Owner.NickName, GH_FontServer.Standard, textBrush, NameBounds, GH_TextRenderingConstants.CenterCenter);
						textBrush.Dispose();
					}
					break;
			}
		}
	}
}
