/*
 * Smooths a list of numbers by repeatedly pulling each value toward the average of its two
 * neighbours. SolveInstance validates the inputs and copies the non-null values into a compact
 * array. It runs BlurNumbers once per iteration, feeding each pass the output of the one before.
 * It then writes the results back into the original slots, so nulls keep their positions. Lock
 * holds the two end values fixed, and Wrap makes the ends neighbours of each other.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;

using MathComponents.Properties;

namespace MathComponents.OperatorComponents
{
    public class Component_BlurNumbers : GH_Component
    {
        public Component_BlurNumbers()
            : base("Blur Numbers", "NBlur", "Blur a list of numbers by averaging neighbours", "Maths", "Util")
        {
        }

        protected override Bitmap Icon
        {
            get { return Resources.BlurNumbers_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{57E1D392-E3FB-4DE9-BE98-982854A92351}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Numbers", "N", "Numbers to blur", GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "Blurring strength (0=none, 1=full)", GH_ParamAccess.item, 0.5);
            pManager.AddIntegerParameter("Iterations", "I", "Number of successive blurring iterations", GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter("Lock", "L", "Lock first and last value", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Wrap", "W", "Treat the list as a cyclical collection", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Numbers", "N", "Blurred numbers", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var numbers = new List<GH_Number>();
            bool lockValues = false;
            bool cyclical = false;
            int iterations = 0;
            double strength = 0.5;

            if (!DA.GetDataList(0, numbers)) return;
            if (!DA.GetData(1, ref strength)) return;
            if (!DA.GetData(2, ref iterations)) return;
            if (!DA.GetData(3, ref lockValues)) return;
            if (!DA.GetData(4, ref cyclical)) return;

            // A negative iteration count is reported as an error and the input passes through
            // unchanged; zero iterations or zero strength also pass it through, without a message.
            if (iterations < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Iterations must be a positive integer");
                DA.SetDataList(0, numbers);
                return;
            }

            if(iterations == 0)
            {
                DA.SetDataList(0, numbers);
                return;
            }

            if(strength == 0.0)
            {
                DA.SetDataList(0, numbers);
                return;
            }

            // Nulls are skipped while copying, so counter ends at the index of the last non-null
            // value and the resize trims the unused tail; for {1, null, 3} the array becomes {1,
            // 3}.
            var rawNumbers = new double[numbers.Count];
            int counter = -1;
            for (int i = 0; i < numbers.Count; i++)
            {
                if (numbers[i] == null)
                {
                    continue;
                }
                counter++;
                rawNumbers[counter] = numbers[i].Value;
            }
            Array.Resize(ref rawNumbers, counter + 1);

            // Fewer than two real values have no neighbours to average, and two locked values
            // leave nothing between the fixed ends, so both cases return the input as is.
            if(rawNumbers.Length < 2)
            {
                DA.SetDataList(0, numbers);
                return;
            }

            if(rawNumbers.Length == 2 && lockValues)
            {
                DA.SetDataList(0, numbers);
                return;
            }

            for (int i = 1; i <= iterations; i++)
            {
                rawNumbers = BlurNumbers(rawNumbers, lockValues, cyclical, strength);
            }

            counter = -1;
            // Second walk mirrors the first: the same nulls are skipped, so the k-th blurred value
            // lands back in the k-th non-null slot.
            for (int i = 0; i < numbers.Count; i++)
            {
                if (numbers[i] == null) continue;
                counter++;
                numbers[i] = new GH_Number(rawNumbers[counter]);
            }
            DA.SetDataList(0, numbers);
        }

        /// <summary>
        /// Performs one blur pass. Every new value is computed from the untouched input array and
        /// written to a clone, so the result does not depend on loop order. Strength is used
        /// without clamping: 1 replaces a value with its neighbour average, and values above 1
        /// carry it past that average.
        /// </summary>
        private double[] BlurNumbers(double[] numbers, bool @lock, bool cyclical, double strength)
        {
            int numbersIndex = numbers.Length - 1; ;
            double[] results = (double[])numbers.Clone();

            int start = 0;
            int end = numbersIndex;

            // Locking just narrows the loop to skip index 0 and the last index, which keep their
            // cloned values.
            if (@lock)
            {
                start++;
                end--;
            }

            for (int i = start; i <= end; i++)
            {
                int previousIndex = i - 1;
                int nextIndex = i + 1;

                // Without wrap, an end's missing neighbour is replaced by the end itself, because
                // start is 0 whenever this branch runs (locking makes i begin at 1). The average
                // therefore leans toward the end value: for {0, 10, 0} unlocked at strength 0.5,
                // the first value becomes 0 + 0.5 × (5 − 0) = 2.5.
                if (previousIndex < 0)
                {
                    if (cyclical)
                        previousIndex = numbersIndex;
                    else
                        previousIndex = start;
                }

                if (nextIndex > numbersIndex)
                {
                    if (cyclical)
                        nextIndex = 0;
                    else
                        nextIndex = numbersIndex;
                }

                double current = numbers[i];
                double neighbourAverage = 0.5 * numbers[previousIndex] + 0.5 * numbers[nextIndex];
                // Linear move toward the neighbour average; locked {0, 10, 0} at strength 0.5
                // turns the middle into 10 + 0.5 × (0 − 10) = 5.
                results[i] = current + (strength * (neighbourAverage - current));
            }
            return results;
        }
    }
}
