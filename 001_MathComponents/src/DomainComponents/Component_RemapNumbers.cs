using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component has been superceded by the Component_RemapNumbers component
    /// </summary>
    public class Component_RemapNumbers_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_RemapNumbers_OBSOLETE class.
        /// </summary>
        public Component_RemapNumbers_OBSOLETE()
          : base("Remap Numbers", "ReMap",
              "Remap numbers into a new numeric domain",
              "Maths", "Domain")
        {
        }

        public override GH_Exposure Exposure
        {
            // The hidden exposure keeps this component off the toolbar, but documents that already
            // contain it still load.
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{9624AEEB-F2A1-49da-B1C7-8789DB217177}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.RemapNumbers_24x24; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Values", "V", "Values to remap", GH_ParamAccess.list);
            // Optional source domain. When it is missing or invalid, the source domain is derived
            // from the values themselves.
            pManager.AddIntervalParameter("Source", "S", "Optional source domain. If left blank, the value range will be used.", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Target", "T", "Target domain", GH_ParamAccess.item, new Interval(0.0, 1.0));

            // Set source domain to optional
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "R", "Remapped numbers.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Double> _Values = new List<Double>();
            Interval _SourceDomain = Interval.Unset;
            Interval _TargetDomain = Interval.Unset;

            if (!DA.GetDataList(0, _Values)) { return; }

            // Test for source domain
            DA.GetData(1, ref _SourceDomain);

            // Test for target
            if (!DA.GetData(2, ref _TargetDomain)) { return; }

            // 0. Some simple validity guards here

            // Ensure there are numbers to process
            if (_Values.Count == 0) { return; }

            // Ensure _TargetDomain has a valid domain
            if (_TargetDomain.IsValid == false) { return; }

            // Did the user specify a source domain? If not... calculate it
            if (_SourceDomain.IsValid == false)
            {
                // No Source Domain, use maximum range available
                double min = double.MaxValue;
                // When the source domain is derived from the values, the smallest value maps to T0
                // of the target and the largest to T1. For { 2, 4, 6 } into [0,1], the result is {
                // 0, 0.5, 1 }.
                double max = double.MinValue;

                for (Int32 i = 0; i <= _Values.Count - 1; i++)
                {
                    // Complicated version of minVal = Math.Min(minVal, value)
                    min = Math.Min(min, _Values[i]);
                    max = Math.Max(max, _Values[i]);
                }

                _SourceDomain = new Interval(min, max);
            }

            // 1. Are either of these domains a "singleton"? AKA "Single Value"
            if (_SourceDomain.IsSingleton || _TargetDomain.IsSingleton)
            {
                for (Int32 i = 0; i <= _Values.Count - 1; i++)
                {
                    // A zero-length source or target domain would make the scale meaningless or
                    // divide by zero, so every value collapses to the middle of the target domain.
                    _Values[i] = _TargetDomain.Mid;
                }

                // Output and exit
                DA.SetDataList(0, _Values);

                return;
            }

            // 2. Lets steam ahead then, We can precalculate division by _SourceDomain.Length
            double srcToZone = 1.0 / _SourceDomain.Length;

            // 3. The position is scaled by the length of the target domain.
            double comboZone = _TargetDomain.Length;

            // This is the linear map T0' + (v - T0) / len * len'. Length is signed, so reversed
            // domains flip the result instead of failing. The result is not clipped, so values
            // outside the source domain land outside the target domain.
            for (Int32 i = 0; i <= _Values.Count - 1; i++)
            {
                // 4. Calculate position in source zone, and multiply with combo zone.
                double val = (_Values[i] - _SourceDomain.T0) * srcToZone;

                // 5. Calculate mapped value
                _Values[i] = _TargetDomain.T0 + (val * comboZone);
            }

            // Output
            DA.SetDataList(0, _Values);
        }
    }

    /// <summary>
    /// Component has been superceded by the Component_RemapNumbers component
    /// </summary>
    public class Component_RemapNumbers_OBSOLETE_AS_WELL : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_RemapNumbers_OBSOLETE_AS_WELL class.
        /// </summary>
        public Component_RemapNumbers_OBSOLETE_AS_WELL()
          : base("Remap Numbers", "ReMap",
              "Remap numbers into a new numeric domain",
              "Maths", "Domain")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            // This is the ID that RemapNumberUpgrader replaces with the ID of
            // Component_RemapNumbers, so the two must stay in step.
            get { return new Guid("{FA314286-867B-41fa-A7F6-3F474197BB81}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.RemapNumbers_24x24; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "V", "Value to remap", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Source", "S", "Optional source domain.", GH_ParamAccess.item, new Interval(0.0, 1.0));
            pManager.AddIntervalParameter("Target", "T", "Target domain", GH_ParamAccess.item, new Interval(0.0, 1.0));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "R", "Remapped number.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double value = double.NaN;
            Interval sourceDomain = Interval.Unset;
            Interval targetDomain = Interval.Unset;

            if (!DA.GetData(0, ref value)) { return; }
            if (!DA.GetData(1, ref sourceDomain)) { return; }
            if (!DA.GetData(2, ref targetDomain)) { return; }

            // 0. Some simple validity guards here
            if (!RhinoMath.IsValidDouble(value)) { return; }
            if (targetDomain.IsValid == false) { return; }
            if (sourceDomain.IsValid == false) { return; }

            // 1. Are either of these domains a "singleton"? AKA "Single Value"
            if (sourceDomain.IsSingleton || targetDomain.IsSingleton)
            {
                // Without this singleton guard, the division below would be by a zero length.
                DA.SetData(0, targetDomain.Mid);
                return;
            }

            // 2. What is the position of value in it's source domain?
            double pos = (value - sourceDomain.T0) / sourceDomain.Length;

            // 3. What is that position in the target domain?
            value = targetDomain.T0 + pos * targetDomain.Length;

            // 4. Job done.
            DA.SetData(0, value);
        }
    }

    /// <summary>
    /// Component is the final version of remapping numbers to a new domain.
    /// </summary>
    public class Component_RemapNumbers : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_RemapNumbers class.
        /// </summary>
        public Component_RemapNumbers()
          : base("Remap Numbers", "ReMap",
              "Remap numbers into a new numeric domain",
              "Maths", "Domain")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            // RemapNumberUpgrader uses this ID as its upgrade target, so the two must stay equal.
            get { return new Guid("{2FCC2743-8339-4CDF-A046-A1F17439191D}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.RemapNumbers_24x24; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "V", "Value to remap", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Source", "S", "Source domain", GH_ParamAccess.item, new Interval(0.0, 1.0));
            pManager.AddIntervalParameter("Target", "T", "Target domain", GH_ParamAccess.item, new Interval(0.0, 1.0));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Mapped", "R", "Remapped number", GH_ParamAccess.item);
            // The order of the outputs must match the order RemapNumberUpgrader relies on, where
            // Clipped is appended as the second output.
            pManager.AddNumberParameter("Clipped", "C", "Remapped and clipped number", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double value = double.NaN;
            Interval sourceDomain = Interval.Unset;
            Interval targetDomain = Interval.Unset;

            if (!DA.GetData(0, ref value)) { return; }
            if (!DA.GetData(1, ref sourceDomain)) { return; }
            if (!DA.GetData(2, ref targetDomain)) { return; }

            // 0. Some simple validity guards here
            if (!RhinoMath.IsValidDouble(value)) { return; }
            if (targetDomain.IsValid == false) { return; }
            // Invalid input produces no output at all. It does not produce NaN.
            if (sourceDomain.IsValid == false) { return; }

            // 1. Are either of these domains a "singleton"? AKA "Single Value"
            if (sourceDomain.IsSingleton || targetDomain.IsSingleton)
            {
                DA.SetData(0, targetDomain.Mid);
                // On the singleton path only the Mapped output is set, and Clipped stays empty.
                return;
            }

            // 2. What is the position of value in it's source domain?
            double pos = (value - sourceDomain.T0) / sourceDomain.Length;

            // 3. What is that position in the target domain?
            value = targetDomain.T0 + pos * targetDomain.Length;

            // 4. Job done.
            DA.SetData(0, value);

            // 5. Now lets clip it.
            DA.SetData(1, Math.Min(Math.Max(value, targetDomain.Min), targetDomain.Max));
        }
    }

    /// <summary>
    /// This class replaces the single-output remap component with Component_RemapNumbers in saved
    /// documents. The two GUIDs must match the ComponentGuid values of those classes.
    /// </summary>
    public class RemapNumberUpgrader : IGH_UpgradeObject
    {
        public Guid UpgradeFrom
        {
            get { return new Guid("{FA314286-867B-41fa-A7F6-3F474197BB81}"); }
        }

        public Guid UpgradeTo
        {
            get { return new Guid("{2FCC2743-8339-4CDF-A046-A1F17439191D}"); }
        }

        public DateTime Version
        {
            // The upgrade is identified by this timestamp, so it should not be changed once
            // shipped.
            get { return new DateTime(2013, 10, 31, 14, 7, 0); }
        }

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // Test for valid target
            IGH_Component oldTarget = target as IGH_Component;

            // Returning null tells the host the upgrade did not happen, so the old object stays in
            // place.
            if (oldTarget == null) { return null; }

            // Upgrade dat component
            IGH_Component newTarget = GH_UpgradeUtil.SwapComponents(oldTarget, UpgradeTo);

            // Test for success
            if (newTarget == null) { return null; }

            // Add new output parameter
            var clippedParam = new Grasshopper.Kernel.Parameters.Param_Number()
            {
                Name = "Clipped",
                NickName = "C",
                Description = "Remapped and clipped number",
                Access = GH_ParamAccess.item,
            };

            // The swap only copies the matching parameters, so the extra Clipped output has to be
            // added by hand to match the new component's outputs.
            newTarget.Params.RegisterOutputParam(clippedParam);


            return newTarget;
        }
    }
}
