/*
 * Reports the lowest and highest of any number of optional input values, which may be booleans,
 * integers, numbers, text or vectors. SolveInstance gathers the non-null inputs in order and
 * settles one shared comparison type through CompareTypes. That method widens booleans to
 * integers, either of those to numbers, and anything mixed with text to text. SolveInstance then
 * scans the gathered values once under that type and writes the minimum and maximum to the two
 * outputs. The text-mixing warning flag is shared state, reset on the first iteration of each
 * solution.
 */
namespace MathComponents.OperatorComponents
{
	using System;
	using System.Collections.Generic;
	using Grasshopper.Kernel;
	using Grasshopper.Kernel.Parameters;
	using Grasshopper.Kernel.Types;
	using System.Drawing;
	using Rhino.Geometry;
	using MathComponents.ColourComponents;

	public class Component_Extremes : GH_Component, IGH_VariableParameterComponent
	{
		#region members
		/// <summary>
		/// Set once CompareTypes has warned about mixing text with other data, so later iterations
		/// of the same solution do not repeat the warning; cleared when DA.Iteration is 0.
		/// </summary>
		private bool m_textcastwarning = false;
		#endregion
		#region constructor
		public Component_Extremes()
			: base("Extremes",
			"Extrz",
			"Find the extremes in a list of values",
			"Maths", "Util")
		{
		}
		#endregion
		#region GH_Component
		// Gets the guid for this component
		public override Guid ComponentGuid
		{
			get { return new Guid("{37084B3F-2B66-4f3a-9737-80D0B0B7F0CB}"); }
		}

		// Registers the return type
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Mininum", "V-", "Lowest of all values", GH_ParamAccess.item);
			pManager.AddGenericParameter("Maximum", "V+", "Highest of all values", GH_ParamAccess.item);
		}

		// Registers the variable input parameters used in this component 
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("A", "A", "Value for comparison", GH_ParamAccess.item);
			pManager.AddGenericParameter("B", "B", "Value for comparison", GH_ParamAccess.item);
			// Both inputs are optional, so an unconnected pin just yields null and is skipped in
			// SolveInstance instead of blocking the solution.
			pManager[0].Optional = true;
			pManager[1].Optional = true;
		}

		// This component solver
		protected override void SolveInstance(IGH_DataAccess DA)
		{

			/// initialise / reset members
			if (DA.Iteration == 00) { m_textcastwarning = false; }

			/// collect all data into local stash
			List<IGH_QuickCast> casts = new List<IGH_QuickCast>();
			// Stays unset until the first accepted value fixes it; each later value may widen it
			// through CompareTypes.
			GH_QuickCastType casttype = GH_QuickCastType.unset;

			for (int i = 0; i <= Params.Input.Count - 1; i++)
			{
				IGH_QuickCast cast = null;
				DA.GetData(i, ref cast);
				// Empty or unconnected inputs are skipped, so only supplied values take part.
				if (cast == null) { continue; }

				GH_QuickCastType type = cast.QC_Type;
				switch (type)
				{
					case GH_QuickCastType.@bool:
					case GH_QuickCastType.@int:
					case GH_QuickCastType.num:
					case GH_QuickCastType.text:
					case GH_QuickCastType.vec:
						break;
					default:
						{
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only booleans, integers, numbers and vectors can be handled by this component");
							return;
						}
				}

				// The first kept value sets the starting type; CompareTypes then compares that
				// type with itself and succeeds.
				if (casts.Count == 0) { casttype = type; }
				// On incompatible types CompareTypes has already posted an error, so returning
				// here leaves both outputs unset for this iteration.
				if (!CompareTypes(ref casttype, type)) { return; }

				casts.Add(cast);
			}
			// With no values at all, both outputs are set to null rather than left empty.
			if (casts.Count == 0)
			{
				DA.SetData(0, null);
				DA.SetData(1, null);
				return;
			}

			/// compute extremes
			switch (casttype)
			{
				case GH_QuickCastType.@bool:
					{
						// Minimum starts true and drops on the first false; maximum starts false
						// and rises on the first true. Example: {true, false, true} gives min
						// false and max true.
						bool mini = true;
						bool maxi = false;

						for (int i = 0; i <= casts.Count - 1; i++)
						{
							bool x = casts[i].QC_Bool();
							if (x) { maxi = true; } else { mini = false; }
						}

						DA.SetData(0, mini);
						DA.SetData(1, maxi);
					}
					break;
				case GH_QuickCastType.@int:
					{
						// Starting at opposite ends of the int range makes the first value replace
						// both; {4, -2, 9} gives -2 and 9.
						int mini = int.MaxValue;
						int maxi = int.MinValue;

						for (int i = 0; i <= casts.Count - 1; i++)
						{
							int x = casts[i].QC_Int();
							mini = Math.Min(mini, x);
							maxi = Math.Max(maxi, x);
						}

						DA.SetData(0, mini);
						DA.SetData(1, maxi);
					}
					break;
				case GH_QuickCastType.num:
					{
						// double.MinValue is the most negative finite double, so any finite input
						// replaces it.
						double mini = double.MaxValue;
						double maxi = double.MinValue;

						for (int i = 0; i <= casts.Count - 1; i++)
						{
							double x = casts[i].QC_Num();
							mini = Math.Min(mini, x);
							maxi = Math.Max(maxi, x);
						}

						DA.SetData(0, mini);
						DA.SetData(1, maxi);
					}
					break;
				case GH_QuickCastType.text:
					{
						// Both ends are seeded from the first item, so the loop starts at index 1.
						// string.Compare orders by the current culture, and ties keep the earlier
						// text; non-text items promoted to text are read through QC_Text.
						string mini = casts[0].QC_Text();
						string maxi = casts[0].QC_Text();
						for (int i = 1; i <= casts.Count - 1; i++)
						{
							string txt = casts[i].QC_Text();
							if (string.Compare(txt, mini) < 0) { mini = txt; }
							if (string.Compare(txt, maxi) > 0) { maxi = txt; }
						}

						DA.SetData(0, mini);
						DA.SetData(1, maxi);
					}
					break;
				case GH_QuickCastType.vec:
					{
						// Vectors are ranked by length only, with strict comparisons, so the
						// earliest vector wins ties: (3,4,0) and (0,0,5) both have length 5, so
						// the first is both min and max.
						Vector3d mini = casts[0].QC_Vec();
						Vector3d maxi = casts[0].QC_Vec();

						for (int i = 1; i <= casts.Count - 1; i++)
						{
							Vector3d x = casts[i].QC_Vec();
							if (x.Length < mini.Length) { mini = x; }
							if (x.Length > maxi.Length) { maxi = x; }
						}

						DA.SetData(0, mini);
						DA.SetData(1, maxi);
					}
					break;
				default:
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unhandled data type");
						return;
					}

			}
		}
		#endregion
		#region helpers
		/// <summary>
		/// Decides whether a value of type t1 can join values of type t0 and widens t0 in place
		/// when needed. For example, t0 bool followed by t1 num sets t0 to num, while vec against
		/// int returns false with an error. Text is tested before the numeric widenings, so text
		/// always wins.
		/// </summary>
		private bool CompareTypes(ref GH_QuickCastType t0, GH_QuickCastType t1)
		{
			if (t0 == t1) { return true; }

			if (t0 == GH_QuickCastType.text | t1 == GH_QuickCastType.text)
			{
				if (!m_textcastwarning)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Since you are comparing text and non-text, all data will be treated as text");
					m_textcastwarning = true;
				}
				t0 = GH_QuickCastType.text;
				return true;
			}

			// When a narrower type joins a wider one, t0 stays unchanged; only the reverse cases
			// widen it.
			if (t0 == GH_QuickCastType.@int & t1 == GH_QuickCastType.@bool)
			{
				return true;
			}

			if (t0 == GH_QuickCastType.@bool & t1 == GH_QuickCastType.@int)
			{
				t0 = GH_QuickCastType.@int;
				return true;
			}

			if (t0 == GH_QuickCastType.num & t1 == GH_QuickCastType.@bool)
			{
				return true;
			}

			if (t0 == GH_QuickCastType.@bool & t1 == GH_QuickCastType.num)
			{
				t0 = GH_QuickCastType.num;
				return true;
			}

			if (t0 == GH_QuickCastType.num & t1 == GH_QuickCastType.@int)
			{
				return true;
			}

			if (t0 == GH_QuickCastType.@int & t1 == GH_QuickCastType.num)
			{
				t0 = GH_QuickCastType.num;
				return true;
			}

			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Extremes can only be computed for data items of similar type");
			return false;
		}
		#endregion
		#region IGH_VariableParameterComponent
		// Allows removal of input parameters while more than one remains
		public bool CanRemoveParameter(GH_ParameterSide side, int index)
		{
			if (side == GH_ParameterSide.Output) { return false; }
			if (Params.Input.Count <= 1) { return false; } // there must be a minimum amount of input pins

			return true;
		}

		// Allows insertion of input parameters
		public bool CanInsertParameter(GH_ParameterSide side, int index)
		{
			return side == GH_ParameterSide.Input;
		}

		// return empty object for creating new parameter
		public IGH_Param CreateParameter(GH_ParameterSide side, int index)
		{
			Param_GenericObject param = new Param_GenericObject();

			List<string> names = new List<string>();
			foreach (IGH_Param x in Params.Input)
			{
				names.Add(x.NickName);
			}

			// Picks a letter that is not already an input nickname, so inserted pins stay
			// distinguishable.
			param.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", names);
			return param;
		}

		// parameters can always be destroyed
		public bool DestroyParameter(GH_ParameterSide side, int index)
		{
			return true;
		}

		// keep input names, descriptions and optionality in line with their nicknames
		public void VariableParameterMaintenance()
		{
			// Each name follows its nickname, and every input is kept optional, matching the two
			// inputs created at registration.
			foreach (IGH_Param x in Params.Input)
			{
				x.Name = x.NickName;
				x.Description = "Value for comparison";
				x.Optional = true;
			}
		}
		#endregion
		#region icon
		// Handles the loading of the 24x24 icon
		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.Extremes_24x24; }
		}

		// exposure ranking
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.secondary | GH_Exposure.obscure;
			}
		}
		#endregion
	}
}
