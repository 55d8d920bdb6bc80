/*
 * Generic geometry parameter that accepts any IGH_GeometricGoo. Incoming objects are converted
 * with GH_Convert.ToGeometricGoo. Empty instances are GH_GeometricGooWrapper objects, which
 * OnVolatileDataCollected replaces with their inner goo so later consumers see the wrapped value
 * directly. The parameter previews meshes and wires, supplies render geometry, and bakes only
 * items that implement IGH_BakeAwareData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Getters;
using Grasshopper.GUI.HTML;

using GH_IO.Serialization;
using DocObjects = Rhino.DocObjects;

namespace Grasshopper.Kernel.Parameters
{
	public class Param_Geometry : GH_PersistentGeometryParam<IGH_GeometricGoo>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
	{
		/// <summary>
		/// Proxy for geometric goo whose IsParsable always returns false.
		/// </summary>
		public class GH_GeometryProxy : GH_GooProxy<IGH_GeometricGoo>
		{
			public GH_GeometryProxy(IGH_GeometricGoo nValue) : base(nValue)
			{
			}

			public override bool IsParsable
			{
				get
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Backing value for Hidden.
		/// </summary>
		private bool m_hidden;

		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.septenary | GH_Exposure.dropdown;
			}
		}

		protected override Bitmap Icon
		{
			get
			{
				return Grasshopper.Resources.Res_ObjectIcons.Param_Geometry_24x24;
			}
		}

		public bool Hidden
		{
			get
			{
				return this.m_hidden;
			}
			set
			{
				this.m_hidden = value;
			}
		}

		public BoundingBox ClippingBox
		{
			get
			{
				return base.Preview_ComputeClippingBox();
			}
		}

		/// <summary>
		/// Static so the id can be used without an instance; ComponentGuid returns the same value.
		/// </summary>
		public static Guid GeometryParameterID
		{
			get
			{
				return new Guid("{AC2BC2CB-70FB-4dd5-9C78-7E1EA97FE278}");
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				return Param_Geometry.GeometryParameterID;
			}
		}

		public override string TypeName
		{
			get
			{
				return "Geometry";
			}
		}

		public bool IsPreviewCapable
		{
			get
			{
				return true;
			}
		}

		public bool IsBakeCapable
		{
			get
			{
				// Bake is offered whenever any data is present, even though items that are not
				// bake-aware are skipped later.
				return !this.m_data.IsEmpty;
			}
		}

		public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry"))
		{
		}

		/// <summary>
		/// Ignores its arguments and returns cancel in every case.
		/// </summary>
		protected GH_GetterResult PromptWrapper(string iPrompt, int maxCount, List<IGH_GeometricGoo> nList)
		{
			return GH_GetterResult.cancel;
		}

		protected override GH_GetterResult Prompt_Singular(ref IGH_GeometricGoo value)
		{
			value = GH_GeometryGetter.GetGeometry();
            // Singular prompt treats only a null result as cancelled.
            return (value == null) ? GH_GetterResult.cancel : GH_GetterResult.success;
		}

		protected override GH_GetterResult Prompt_Plural(ref List<IGH_GeometricGoo> values)
		{
			values = GH_GeometryGetter.GetGeometries();
			// Plural prompt treats both null and an empty list as cancelled.
			return (values != null && values.Count != 0) ? GH_GetterResult.success : GH_GetterResult.cancel;
		}

		protected override IGH_GeometricGoo InstantiateT()
		{
			// Creates a wrapper, which OnVolatileDataCollected later unwraps.
			return new GH_GeometricGooWrapper();
		}

		protected override IGH_GeometricGoo PreferredCast(object data)
		{
            // Null is rejected here before conversion is attempted.
            if (data == null)
                return null;

			return GH_Convert.ToGeometricGoo(data);
		}

		protected override void OnVolatileDataCollected()
		{
			base.OnVolatileDataCollected();
			// Walks every branch by index and replaces each wrapper in place with its InternalGoo;
			// null branches and null items are skipped. If InternalGoo is null, the slot becomes
			// null.
			for (int i = 0; i <= this.m_data.PathCount - 1; i++)
			{
				List<IGH_GeometricGoo> list = this.m_data.Branches[i];
				if (list != null)
				{
					for (int j = 0; j <= list.Count - 1; j++)
					{
						if (list[j] != null)
						{
							if (list[j] is GH_GeometricGooWrapper)
							{
								GH_GeometricGooWrapper wrapper = (GH_GeometricGooWrapper)list[j];
								list[j] = wrapper.InternalGoo;
							}
						}
					}
				}
			}
		}

		protected internal override string HtmlHelp_Source()
		{
			GH_HtmlFormatter html = new GH_HtmlFormatter(this);
			html.Title = "Geometry parameter";
			html.Description = "Represents a collection of 3D Geometry. Since new types of geometry are continually added, the preview and conversion algorithms of this parameter may be incomplete as it fails to recognize some data types that could -in a perfect world- have been treated like regular geometry.";
			html.ContactURI = "support@vendor.example";
			html.AddRemark("Note that Vector constructs are currently converted into Points when fed into a Geometry parameter. This typically gives no problems since both Vectors and Points can instantiate themselves from one another, but Transform matrices act differently on these two types. As a result, it is currently not possible to transform vectors natively.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
			html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
			return html.HtmlFormat();
		}

		protected override bool Prompt_ManageCollection(GH_Structure<IGH_GeometricGoo> values)
		{
			// Passes straight through to the base implementation.
			return base.Prompt_ManageCollection(values);
		}

		public void DrawViewportMeshes(IGH_PreviewArgs args)
		{
			base.Preview_DrawMeshes(args);
		}

		public void DrawViewportWires(IGH_PreviewArgs args)
		{
			base.Preview_DrawWires(args);
		}

		public void AppendRenderGeometry(GH_RenderArgs args)
		{
			base.Render_AppendGeometry(args);
		}

		public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
		{
			this.BakeGeometry(doc, null, obj_ids);
		}

		public void BakeGeometry(RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
		{
			if (att == null)
			{
				att = doc.CreateDefaultAttributes();
			}
			foreach (IGH_GeometricGoo current in this.m_data)
			{
				// Items that do not implement IGH_BakeAwareData are skipped without any message.
				if (current != null && current is IGH_BakeAwareData)
				{
					Guid item;
					// An id is appended only when the item reports a successful bake.
					if (((IGH_BakeAwareData)current).BakeGeometry(doc, att, out item))
					{
						obj_ids.Add(item);
					}
				}
			}
		}
	}
}
