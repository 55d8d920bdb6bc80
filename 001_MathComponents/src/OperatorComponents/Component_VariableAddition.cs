/*
 * Adds together the values on any number of optional inputs and outputs one result. SolveInstance
 * feeds every non-null input, in order, to a fresh SummationList. The first value fixes that
 * list's running type, which may widen from integer to number to complex as later values arrive.
 * Booleans count as 0 or 1, text is first parsed as an expression or a colour, and points and
 * vectors can be mixed with each other. The first value that cannot be combined posts its error
 * and stops the solution without output. VariableParameterMaintenance re-letters and describes the
 * inputs in order.
 */
namespace MathComponents.OperatorComponents
{
	using System;

	using Grasshopper.Kernel;
	using Grasshopper.Kernel.Types;
	using Grasshopper.Kernel.Parameters;
	using Grasshopper.Kernel.Expressions;

	using System.Drawing;
	using Rhino.Geometry;
	using MathComponents.ColourComponents;
	using MathComponents.Helpers;

	/// <summary>
	/// Summation of a variable list of inputs 
	/// </summary>
	public class Component_VariableAddition : GH_Component, IGH_InitCodeAware, IGH_VariableParameterComponent
	{
		#region SummationList
		// internal helper object --- maintains a summation of a list of type-uniform input objects
		private class SummationList
		{
			#region members
			/// <summary>
			/// Builds the output object from whichever accumulator the current type uses. Integer
			/// sums are kept in a long and are returned as a number when outside the int range:
			/// int.MaxValue + 1 = 2147483648 becomes a GH_Number. If no value was added, the type
			/// is unset and null is returned.
			/// </summary>
			public IGH_Goo Goo
			{
				get
				{
					switch (m_type)
					{
						case GH_QuickCastType.@int:
							if (m_integer > int.MaxValue) { return new GH_Number(Convert.ToDouble(m_integer)); }
							if (m_integer < int.MinValue) { return new GH_Number(Convert.ToDouble(m_integer)); }
							return new GH_Integer(Convert.ToInt32(m_integer));
						case GH_QuickCastType.num:
							return new GH_Number(m_number);
						case GH_QuickCastType.complex:
							return new GH_ComplexNumber(m_complex);
						case GH_QuickCastType.col:
							return new GH_Colour(m_color);
						case GH_QuickCastType.pt:
							return new GH_Point(m_point);
						case GH_QuickCastType.vec:
							return new GH_Vector(m_vector);
						default:
							return null;
					}
				}
			}

			/// <summary>
			/// Unset until the first AddValue call; afterwards it is only int, num, complex, col,
			/// pt or vec, so each inner switch reaches its default branch only for the first value.
			/// </summary>
			private GH_QuickCastType m_type = GH_QuickCastType.unset;

			/// <summary>
			/// Only the field matching m_type holds the running sum; the other fields are ignored.
			/// </summary>
			private double m_number;
			private long m_integer;
			private Complex m_complex;
			private Color m_color;
			private Point3d m_point;
			private Vector3d m_vector;


			public SummationList()
			{

			}
			#endregion

			#region methods
			/// <summary>
			/// Adds one value into the running sum, converting or widening as needed. It returns
			/// false with message set when the value cannot be combined, and the caller is left to
			/// report it.
			/// </summary>
			public bool AddValue(IGH_QuickCast data, ref string message)
			{
				if (data.QC_Type == GH_QuickCastType.text)
				{
					// Text is parsed as an expression first; if that yields nothing, it is tried
					// as a colour, and if both fail the text is rejected.
					GH_Variant variant = GH_Convert.ParseExpression(data.QC_Text(), true);
					if (variant.Type == GH_VariantType.@null)
					{
						Color color = new Color();
						if (GH_Convert.ToColor(data.QC_Text(), ref color, GH_Conversion.Primary))
						{
							data = new GH_Colour(color);
						}
						else
						{
							message = "Text cannot be added unless it can be evaluated as another data type";
							return false;
						}
					}
					switch (variant.Type)
					{
						// A null variant here means the colour parse above succeeded, so data
						// already holds a colour.
						case GH_VariantType.@null:
							break;
						case GH_VariantType.@bool:
							data = new GH_Boolean(variant._Bool);
							break;
						case GH_VariantType.complex:
							data = new GH_ComplexNumber(variant._Complex);
							break;
						case GH_VariantType.@double:
							data = new GH_Number(variant._Double);
							break;
						case GH_VariantType.@int:
							data = new GH_Integer(variant._Int);
							break;
						case GH_VariantType.point:
							data = new GH_Point(variant._Point);
							break;
						// Expression results of any other kind have no addable counterpart.
						default:
							message = "Text could not be converted to an addable data type.";
							return false;
					}

				}
				switch (data.QC_Type)
				{
					case GH_QuickCastType.@bool:
						{
							// True adds 1 and false adds 0, and a first boolean starts an integer
							// sum, so true + true gives integer 2.
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									if (data.QC_Bool()) { m_integer += 1; }
									return true;
								case GH_QuickCastType.num:
									if (data.QC_Bool()) { m_number += 1; }
									return true;
								case GH_QuickCastType.complex:
									if (data.QC_Bool()) { m_complex += new Complex(1, 0); }
									return true;
								case GH_QuickCastType.pt:
									message = "Booleans cannot be added to points";
									return false;
								case GH_QuickCastType.vec:
									message = "Booleans cannot be added to vectors";
									return false;
								case GH_QuickCastType.col:
									message = "Booleans cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.@int;
										if (data.QC_Bool()) { m_integer = 1; }
										else { m_integer = 0; }
										return true;
									}
							}
						}
					case GH_QuickCastType.@int:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									m_integer += data.QC_Int();
									return true;
								case GH_QuickCastType.num:
									m_number += data.QC_Int();
									return true;
								case GH_QuickCastType.complex:
									m_complex += new Complex(data.QC_Int(), 0);
									return true;
								case GH_QuickCastType.pt:
									message = "Integers cannot be added to points";
									return false;
								case GH_QuickCastType.vec:
									message = "Integers cannot be added to vectors";
									return false;
								case GH_QuickCastType.col:
									message = "Numbers cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.@int;
										m_integer = data.QC_Int();
										return true;
									}
							}
						}
					case GH_QuickCastType.num:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									// When a number meets an integer sum, the total moves into the
									// double accumulator and the type widens for good; 3 then 0.5
									// gives the number 3.5.
									m_type = GH_QuickCastType.num;
									m_number = m_integer + data.QC_Num();
									return true;
								case GH_QuickCastType.num:
									m_number += data.QC_Num();
									return true;
								case GH_QuickCastType.complex:
									m_complex += new Complex(data.QC_Num(), 0);
									return true;
								case GH_QuickCastType.pt:
									message = "Numbers cannot be added to points";
									return false;
								case GH_QuickCastType.vec:
									message = "Numbers cannot be added to vectors";
									return false;
								case GH_QuickCastType.col:
									message = "Numbers cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.num;
										m_number = data.QC_Num();
										return true;
									}
							}
						}
					case GH_QuickCastType.complex:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									m_type = GH_QuickCastType.complex;
									// Widening to complex carries the running integer or number
									// over as the real part.
									m_complex = new Complex(m_integer, 0) + data.QC_Complex();
									return true;
								case GH_QuickCastType.num:
									m_type = GH_QuickCastType.complex;
									m_complex = (new Complex(m_number, 0)) + data.QC_Complex();
									return true;
								case GH_QuickCastType.complex:
									m_complex += data.QC_Complex();
									return true;
								case GH_QuickCastType.pt:
									message = "Complex numbers cannot be added to points";
									return false;
								case GH_QuickCastType.vec:
									message = "Complex numbers cannot be added to vectors";
									return false;
								case GH_QuickCastType.col:
									message = "Complex numbers cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.complex;
										m_complex = data.QC_Complex();
										return true;
									}
							}
						}
					case GH_QuickCastType.col:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									message = "colours cannot be added to points";
									return false;
								case GH_QuickCastType.num:
									message = "colours cannot be added to points";
									return false;
								case GH_QuickCastType.complex:
									message = "colours cannot be added to points";
									return false;
								case GH_QuickCastType.pt:
									message = "colours cannot be added to points";
									return false;
								case GH_QuickCastType.vec:
									message = "colours cannot be added to vectors";
									return false;
								case GH_QuickCastType.col:
									// Colours add channel by channel, and each raw sum is passed
									// to ColourUtil.ColourFromARGB; red 200 plus red 100 hands it
									// 300.
									int argb = Convert.ToInt32(m_color.A) + data.QC_Col().A;
									int red = Convert.ToInt32(m_color.R) + data.QC_Col().R;
									int green = Convert.ToInt32(m_color.G) + data.QC_Col().G;
									int blue = Convert.ToInt32(m_color.B) + data.QC_Col().B;
									m_color = ColourUtil.ColourFromARGB((argb), (red), (green), (blue)).Value;
									return true;
								default:
									{
										m_type = GH_QuickCastType.col;
										m_color = data.QC_Col();
										return true;
									}
							}
						}
					case GH_QuickCastType.pt:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									message = "Points cannot be added to integers";
									return false;
								case GH_QuickCastType.num:
									message = "Points cannot be added to numbers";
									return false;
								case GH_QuickCastType.complex:
									message = "Points cannot be added to complex numbers";
									return false;
								case GH_QuickCastType.pt:
									m_point += data.QC_Pt();
									return true;
								case GH_QuickCastType.vec:
									// If the sum began as a vector, a point adds its offset from
									// the origin and the result stays a vector. The vector branch
									// below keeps a point sum a point, so whichever came first
									// decides the output type.
									m_vector += data.QC_Pt() - Point3d.Origin;
									return true;
								case GH_QuickCastType.col:
									message = "Points cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.pt;
										m_point = data.QC_Pt();
										return true;
									}
							}
						}
					case GH_QuickCastType.vec:
						{
							switch (m_type)
							{
								case GH_QuickCastType.@int:
									message = "Vectors cannot be added to integers";
									return false;
								case GH_QuickCastType.num:
									message = "Vectors cannot be added to numbers";
									return false;
								case GH_QuickCastType.complex:
									message = "Vectors cannot be added to complex numbers";
									return false;
								case GH_QuickCastType.pt:
									m_point += data.QC_Vec();
									return true;
								case GH_QuickCastType.vec:
									m_vector += data.QC_Vec();
									return true;
								case GH_QuickCastType.col:
									message = "Vectors cannot be added to colours";
									return false;
								default:
									{
										m_type = GH_QuickCastType.vec;
										m_vector = data.QC_Vec();
										return true;
									}
							}
						}
					default:
						{
							// Any quick-cast type not handled above is refused.
							message = "Only similar types of data can be added together";
							return false;
						}
				}
			}
			#endregion
		}
		#endregion

		#region constructor
		/// <summary>
		/// Component constructor
		/// </summary>
		public Component_VariableAddition() : base
			(
				"Addition",
				"A+B",
				"Mathematical addition",
				"Maths", "Operators"
			)
		{
		}
		#endregion

		#region IGH_Component and IGH_InitCodeAware interface implementation
		// set initial code for input parameter
		public void SetInitCode(string code)
		{
			// Only the second input, at index 1, receives the init code.
			AssignInitCodeToInputParameter(1, code);
		}

		// icon
		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.Addition_24x24; }
		}

		// exposure ranking
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.primary;
			}
		}

		// unique guid
		public override Guid ComponentGuid
		{
			get { return new Guid("{A0D62394-A118-422D-ABB3-6AF115C75B25}"); }
		}
		#endregion

		#region Grasshopper Components
		// register input params
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// Names are left empty here because VariableParameterMaintenance fills in letters,
			// descriptions and optionality for both inputs.
			pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
			pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
			VariableParameterMaintenance();
		}

		// register output params
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Result", "R", "Result of addition", GH_ParamAccess.item);
		}

		// component computation
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			DA.DisableGapLogic(); // empty elements are default false and will not cancel computation

			// A new accumulator is created on each call, so nothing carries over between
			// iterations.
			SummationList sum = new SummationList();

			string message = null;
			for (int i = 0; i <= Params.Input.Count - 1; i++)
			{
				// get data from input params
				IGH_QuickCast data = null;
				// Inputs with no data are skipped, so an unconnected pin does not affect the sum.
				if (!DA.GetData(i, ref data)) { continue; }

				// could contain null if params are optional
				if (data == null) { continue; }

				// sum these elements together with helper object
				if (!sum.AddValue(data, ref message))
				{
					// Stops at the first incompatible value, so the output is not set for this
					// iteration.
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
					return;
				}
			}

			// This is null when every input was empty.
			DA.SetData(0, sum.Goo);
		}
		#endregion

		#region IGH_VariableParameterComponent interface implementation
		// can input parameters be inserted
		public bool CanInsertParameter(GH_ParameterSide side, int index) { return side == GH_ParameterSide.Input; }

		// can input parameters be removed
		public bool CanRemoveParameter(GH_ParameterSide side, int index)
		{
			// can never remove items from the output
			if (side == GH_ParameterSide.Output) { return false; }

			// must have at least two input items
			if (Params.Input.Count < 2) { return false; }

			// Removal is allowed while two or more inputs exist, so the component can be reduced
			// to a single input.
			return true;
		}

		// return new empty parameter
		public IGH_Param CreateParameter(GH_ParameterSide side, int index)
		{
			// The name and description are left blank because VariableParameterMaintenance renames
			// every input afterwards.
			return new Param_GenericObject();
		}

		// destroy parameter
		public bool DestroyParameter(GH_ParameterSide side, int index)
		{
			return true;
		}

		// make sure all parameters are OK
		public void VariableParameterMaintenance()
		{
			// A fresh pattern is made on each call, so names restart at the pattern's beginning
			// and follow input order; removing a middle input shifts the letters of the inputs
			// after it.
			GH_StringPattern pattern = new GH_StringPattern("ABCDEFGHIJKLMNOPQRSTUVWXYZ");

			for (int i = 0; i <= Params.Input.Count - 1; i++)
			{
				IGH_Param input = Params.Input[i];
				input.Optional = true; // These params should not be required
				// Access is forced to item because SolveInstance reads one value per input.
				input.Access = GH_ParamAccess.item;

				// assign a new name
				input.Name = pattern.Next();
				input.NickName = input.Name;

				// construct a meaningful description
				string code = string.Empty;
				switch (i)
				{
					case 0:
						code = "First";
						break;
					case 1:
						code = "Second";
						break;
					case 2:
						code = "Third";
						break;
					case 3:
						code = "Fourth";
						break;
					case 4:
						code = "Fifth";
						break;
					case 5:
						code = "Sixth";
						break;
					case 6:
						code = "Seventh";
						break;
					case 7:
						code = "Eighth";
						break;
					case 8:
						code = "Ninth";
						break;
					case 9:
						code = "Tenth";
						break;
					default:
						{
							// Beyond the tenth, the ordinal is built from index + 1. Endings 11,
							// 12 and 13 take th before the last-digit rules apply, so i = 10 gives
							// 11th, i = 20 gives 21st, i = 21 gives 22nd and i = 112 gives 113th.
							code = ((i + 1).ToString());
							if (code.EndsWith("11") | code.EndsWith("12") | code.EndsWith("13") | code.EndsWith("4") | code.EndsWith("5") | code.EndsWith("6") | code.EndsWith("7") | code.EndsWith("8") | code.EndsWith("9") | code.EndsWith("0"))
							{
								code += ("th");
							}
							else if (code.EndsWith("1"))
							{
								code += ("st");
							}
							else if (code.EndsWith("2"))
							{
								code += ("nd");
							}
							else if (code.EndsWith("3"))
							{
								code += ("rd");
							}
							break;
						}
				}
				input.Description = string.Format("{0} item for addition", code);
			}
		}
		#endregion
	}
}
