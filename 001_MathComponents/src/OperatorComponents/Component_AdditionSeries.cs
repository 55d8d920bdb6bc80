/*
 * Builds an addition series by walking a pool of integers once, in input order, and keeping each
 * number that brings the running total closer to the gap between Start and Goal without passing
 * it. SolveInstance does all of the work. It shifts the goal by the start and accepts or skips
 * each candidate against the running sum. It records each reached sum in a set so that repeats can
 * be spotted. It then outputs the chosen summands and what is still left to reach, and an exact
 * hit ends the walk early with a remainder of zero.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;


namespace MathComponents.OperatorComponents
{
    public class Component_AdditionSeries : GH_Component
    {
        public Component_AdditionSeries()
            : base("Series Addition", "SA", "Perform serial addition until a goal has been reached", "Maths", "Operators")
        {
        }

        /// <summary>
        /// Inputs are read by index in SolveInstance: 0 is the number pool, 1 the goal (default
        /// 100) and 2 the start (default 0).
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Numbers", "N", "Number pool from which to take summands", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Goal", "G", "Goal value of addition series", GH_ParamAccess.item, 100);
            pManager.AddIntegerParameter("Start", "S", "Starting value of addition series", GH_ParamAccess.item,0);
        }

        /// <summary>
        /// Output 0 receives the accepted summands in the order they were taken, and output 1
        /// receives the gap between the shifted goal and their sum.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Series", "S", "Addition series", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Remainder", "R", "Difference between series summation and goal", GH_ParamAccess.item);
        }

        protected override Bitmap Icon
        {
            get
            {
                return base.Icon;
            }
        }

        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{586706A8-109B-43EC-B581-743E920C951A}"); }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<int> numbers = new List<int>();
            int target = 0;
            int start = 0;
            // Any input that cannot be read ends the solve with no outputs set.
            if (!DA.GetDataList(0, numbers)) return;
            if (!DA.GetData(2, ref start)) return;
            if (!DA.GetData(1, ref target)) return;

            List<int> sequence = new List<int>();
            HashSet<int> interimSums = new HashSet<int>();
            // From here target is the distance still to cover, not the goal itself. Goal 100 with
            // Start 30 leaves a target of 70, and Goal 10 with Start 30 leaves -20, which flips
            // the overshoot checks below.
            target = target - start;
            int numSum = 0;

            // When Start already equals Goal the target is zero, so an empty series with remainder
            // 0 is output before any number is looked at.
            if (numSum == target)
            {
                DA.SetDataList(0, sequence);
                DA.SetData(1, target-numSum);
                return;
            }
            if (sequence.Count > 500000)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Addition sequence is getting too long, outputting partial result.");
                DA.SetDataList(0, sequence);
                return;
            }

            bool seenSum = false;
            // Single greedy pass: each item is tried once against the current running sum and is
            // never revisited. With pool {5, 20, 50, 30, 10} and target 100 the sums go 5, 25, 75;
            // 30 would reach 105 and is skipped; 10 gives 85, so the series is {5, 20, 50, 10}
            // with remainder 15.
            foreach (int item in numbers)
            {
                int interimSum = numSum + item;

                // An exact hit is output at once with remainder 0, so later items are never
                // considered; pool {40, 60} with target 100 ends here with {40, 60}.
                if (interimSum == target)
                {
                    sequence.Add(item);
                    DA.SetDataList(0, sequence);
                    DA.SetData(1, 0);
                    return;
                }

                // Overshoot is judged by the sign of the target: a positive target rejects sums
                // above it and a negative target rejects sums below it, so the running sum stays
                // on the starting side of the target.
                if (target > 0 && interimSum > target) continue;
                if (target < 0 && interimSum < target) continue;

                // This runs before the distance check, so an item that lands on an earlier sum
                // sets the flag even though it would be rejected anyway. For example, pool {10, 0}
                // accepts 10, and then 0 gives 10 again.
                if (interimSums.Contains(interimSum))
                {
                    seenSum = true;
                    continue;
                }

                //If we are getting further away from the target then discard the current item
                if (Math.Abs(target - numSum) < Math.Abs(target - interimSum)) continue;

                // Reaching here means the item moves the sum toward the target or leaves its
                // distance unchanged, without passing it. For a positive target this drops
                // negative items, since 0 + (-5) lies farther from 100 than 0. The new sum is
                // stored so that a later item landing on it is caught as a repeat.
                numSum = interimSum;
                sequence.Add(item);
                interimSums.Add(numSum);
            }
            // A repeat only adds an error message; the series and remainder gathered so far are
            // still output below.
            if (seenSum)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Addition sequence results in a repetitive loop");
            }

            DA.SetDataList(0, sequence);
            // Remainder is the shifted target minus the accepted sum, so it keeps the target's
            // sign: 15 in the example above, or a negative value when working toward a negative
            // target.
            DA.SetData(1, target-numSum);
        }

        /// <summary>
        /// Rudimentary addition sequence solver
        /// </summary>
        private class SequenceSolver
        {
            private readonly List<int> _set = new List<int>();

            public SequenceSolver(List<int> set)
            {

                foreach (int item in set)
                {
                    if (item == 0) continue;
                    if (_set.Contains(item)) continue;
                    _set.Add(item);
                }
            }

            /// <summary>
            /// Solving an addition chain problem for a randomized set
            /// </summary>
            public Sequence Solve(int target, bool overstep)
            {
                //return an empty sequence if target is zero
                if (target == 0) return new Sequence();
                //return an empty sequence if there is no set
                if (_set.Count == 0) return new Sequence();

                // We need to flip all numbers if the target is negative
                bool targetIsNegative = target < 0;
                if (targetIsNegative)
                {
                    target = Math.Abs(target);
                    for (int i = 0; i < _set.Count; i++)
                        _set[i] = -_set[i];
                }

                Sequence closestSeries = new Sequence();
                int series_length_min = Int32.MaxValue;
                long delta_min = Int64.MaxValue;

                int numberOfAvailableDigits = _set.Count - 1;

                Stack<int> pool = new Stack<int>();

                Sequence partialSeries = new Sequence();
                //Start with the first available digit
                partialSeries.Push(_set[0]);

                while (true)
                {
                    long currentSum = partialSeries.Sum;

                    if (currentSum == target)
                    {
                        return partialSeries;
                    }

                    //If overshooting and not allowed to overstep, remove the last element
                    if (currentSum > target && !overstep)
                    {
                        partialSeries.Pop();
                        continue;
                    }
                    // Otherwise, check whether this is the closest solution so far
                    long delta = Math.Abs(currentSum - target);

                    if (delta < delta_min)
                    {
                        closestSeries = partialSeries.Duplicate();
                        delta_min = delta;
                        series_length_min = partialSeries.Length;
                    }

                    if (delta == delta_min && partialSeries.Length < series_length_min)
                    {
                        closestSeries = partialSeries.Duplicate();
                        delta_min = delta;
                        series_length_min = partialSeries.Length;
                    }

                    if (currentSum > target)
                    {
                        //If overshooting, remove the last one
                        partialSeries.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// Wrapper for int stack
        /// </summary>
        private class Sequence
        {
            private readonly Stack<int> _series;
            private long _sum;

            public Sequence()
            {
                _series = new Stack<int>();
                _sum = 0;
            }

            private Sequence(Sequence other)
            {
                _series = new Stack<int>(other._series);
                _sum = other._sum;
            }

            public Sequence Duplicate()
            {
                return new Sequence(this);
            }

            public void Push(int number)
            {
                _series.Push(number);
                _sum += number;
            }

            public int Pop()
            {
                int num = _series.Pop();
                _sum -= num;
                return num;
            }
            /// <summary>
            /// Amount of digits
            /// </summary>
            public int Length
            {
                get { return _series.Count; }
            }

            public long Sum
            {
                get { return _sum; }
            }

            public void Invert()
            {
                int[] positive_digits = _series.ToArray();
                _series.Clear();
                for (int i = positive_digits.Length - 1; i >= 0; i--)
                {
                    _series.Push(-positive_digits[i]);
                }
            }
        }
    }
}
