/*
 * Grasshopper component that tests every geometry in one list against all the other items in the
 * same list. It reuses Component_CollisionOneToMany.Collide for each item, passing a copy of the
 * list with that item's own slot nulled out. Outputs are index-aligned with the input: a flag and
 * the index of the first other item that collides, or false and -1. Warnings collected across all
 * calls are raised once after the loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.AnalysisComponents
{
	public class Component_CollisionManyToMany : GH_Component
	{
		public Component_CollisionManyToMany()
			: base("Collision Many|Many", "ColMM", "Test for many|many collision between objects", "Intersect", "Physical")
		{
		}

		#region Properties

		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.CollisionManyMany_24x24; }
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary | GH_Exposure.obscure; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{2168853C-ACD8-4a63-9C9B-ECDE9E239EAE}"); }
		}

		#endregion

		#region Input and Output

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Colliders", "C", "Objects for collision", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddBooleanParameter("Collision", "C", "True if object at this index collides with any of the other objects", GH_ParamAccess.list);
			pManager.AddIntegerParameter("Indices", "I", "Index of object in set which collided with the object at this index", GH_ParamAccess.list);
		}

		#endregion

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<IGH_GeometricGoo> colliders = new List<IGH_GeometricGoo>();
			if (!DA.GetDataList(0, colliders)) return;

			List<string> messages = new List<string>();
			List<bool> collisions = new List<bool>();
			List<int> indices = new List<int>();

			// An empty list sets no outputs at all.
			if (colliders.Count == 0) return;
			else if (colliders.Count == 1)
			{
				// A single item has nothing to collide with, so it gets false/-1 directly instead
				// of going through Collide.
				collisions.Add(false);
				indices.Add(-1);
			}
			else
			{
				for (int i = 0; i <= colliders.Count - 1; i++)
				{
					IGH_GeometricGoo collider = colliders[i];
					// Null entries still add false/-1 so both outputs stay the same length as the
					// input.
					if (collider == null)
					{
						collisions.Add(false);
						indices.Add(-1);
						continue;
					}

					List<IGH_GeometricGoo> obstacles = new List<IGH_GeometricGoo>(colliders);
					// The slot is nulled rather than removed so positions in the copy still match
					// input positions. Collide skips nulls but returns the list position, so for
					// item 2 in [A, B, C] a hit on C returns 2 and a hit on A returns 0.
					obstacles[i] = null;
					// The one messages list is shared by every call, so each call's warnings build
					// up in it until after the loop.
					int index = Component_CollisionOneToMany.Collide(collider, obstacles, ref messages);
					collisions.Add(index >= 0);
					indices.Add(index);
				}
			}

			foreach (string message in messages)
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
			DA.SetDataList(0, collisions);	// boolList
			DA.SetDataList(1, indices);	// IntList
		}
	}
}
