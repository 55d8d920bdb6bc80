using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Component designed to quickly preview large sets of data.
    /// </summary>
    public class GH_QuickGraph : GH_Param<GH_Number>
    {
        #region Fields
        private bool m_logarithmic;
        private double m_min;
        private double m_max = 1.0;
        private List<List<double>> m_graphs = new List<List<double>>();
        #endregion

        /// <summary>
        /// Initializes a new instance of the GH_QuickGraph class.
        /// </summary>
        public GH_QuickGraph()
            : base(new GH_InstanceDescription(
                "Quick Graph", 
                "Graph", 
                "Display a set of y-values as a graph", 
                "Display", 
                "Graphs"), GH_ParamAccess.list)
        {
        }

        /// <summary>
        /// Gets the exposure of this parameter. 
        /// <para>Quick Graphs are large, so we force this into the primary domain.</para>
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                // Quick Graphs are large, so this keeps them in the primary section of the
                // toolbar.
                return GH_Exposure.primary;
            }
        }

        /// <summary>
        /// Gets the icon used for this component.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Resources.Res_ObjectIcons.Obj_QuickGraph_24x24;
            }
        }

        /// <summary>
        /// Gets the auto-generated ID for this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{2B69BF71-4E69-43aa-B7BE-4F6CE7E45BEF}");
            }
        }

        public override void CreateAttributes()
        {
            // Custom attributes draw the graph inside the object on the canvas.
            m_attributes = new GH_QuickGraphAttributes(this);
        }

        /// <summary>
        /// Gets the parameter kind for this parameter.
        /// </summary>
        public override GH_ParamKind Kind
        {
            get
            {
                return GH_ParamKind.floating;
            }
        }

        protected override GH_Number InstantiateT()
        {
            return new GH_Number();
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not logarithmic scale is enabled.
        /// </summary>
        public bool Logarithmic
        {
            get
            {
                return m_logarithmic;
            }
            set
            {
                m_logarithmic = value;
            }
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public double Mininum
        {
            get
            {
                return m_min;
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public double Maximum
        {
            get
            {
                return m_max;
            }
        }

        public List<List<double>> Graphs
        {
            get
            {
                return m_graphs;
            }
        }

        /// <summary>
        /// Collects data from all sources, giving every source branch its own path.
        /// </summary>
        protected override void CollectVolatileData_FromSources()
        {
            // We're not interested in intricate access rights here.
            m_graphs.Clear();
            // Both caches are reset before collecting so data from an earlier solution never mixes
            // with the new one.
            VolatileData.Clear();

            if (SourceCount == 0)
                return;

            // Every branch from every source gets its own path {0}, {1}, {2}..., numbered in
            // source order, so the original tree structure of the inputs is not kept.
            int dataID = -1;
            foreach (IGH_Param dataSource in Sources)
            {
                dataSource.CollectData();

                // Sources that failed to collect or compute contribute no branches and consume no
                // path index.
                if (dataSource.Phase != GH_SolutionPhase.Collected && dataSource.Phase != GH_SolutionPhase.Computed)
                    continue;

                // Data from another quick graph is already GH_Number, so its branches are appended
                // without casting.
                if (dataSource.GetType().Equals(this.GetType()))
                {
                    // If the data source is also a quick graph, we can just copy data.
                    GH_Structure<GH_Number> structure = (GH_Structure<GH_Number>)dataSource.VolatileData;

                    foreach (List<GH_Number> branch in structure.Branches)
                    {
                        dataID++;
                        m_data.AppendRange(branch, new GH_Path(dataID));
                    }
                }
                else
                {
                    // Otherwise we need to cast data first.
                    for (int i = 0; i <= dataSource.VolatileData.PathCount - 1; i++)
                    {
                        dataID++;
                        GH_Path path = new GH_Path(dataID);
                        System.Collections.IList list = dataSource.VolatileData.Branch(i);

                        // Empty branches still get a path so they count as a graph of their own.
                        if (list.Count == 0)
                        {
                            m_data.EnsurePath(path);
                            continue;
                        }
                        else
                        {
                            foreach (object obj in list)
                            {
                                if (obj == null)
                                {
                                    // Nulls are kept in place so positions in the branch line up
                                    // with the source.
                                    m_data.Append(null, path);
                                    continue;
                                }

                                GH_Number casted = Cast_Object((IGH_Goo)obj);
                                if (casted == null)
                                {
                                    // Items that fail to convert are dropped from the branch, so
                                    // later values shift one position earlier.
                                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Data conversion failed from {0} to {1}", ((IGH_Goo)obj).TypeName, this.TypeName));
                                    continue;
                                }

                                m_data.Append(casted, path);
                            }
                        }
                    }
                }
                
            }

            m_data.TrimExcess();
        }

        /// <summary>
        /// Computes the value range and the normalized graphs from the collected data.
        /// </summary>
        protected override void OnVolatileDataCollected()
        {
            // Graphs are rebuilt from scratch on every collection; the list is owned here and only
            // exposed by reference through Graphs.
            m_graphs.Clear();

            // With no data the range falls back to 0 to 1 and there are no graphs.
            if (m_data.IsEmpty)
            {
                m_min = 0.0;
                m_max = 1.0;
                return;
            }

            // Start from the extreme values so the first valid number replaces both; if every
            // entry is null or invalid they stay inverted and the range check below clears the
            // graphs.
            m_min = double.MaxValue;
            m_max = double.MinValue;

            for (int b = 0; b <= m_data.Branches.Count - 1; b++)
            {
                List<GH_Number> branch = m_data.Branches[b];
                List<double> graph = new List<double>();

                for (int i = 0; i <= branch.Count - 1; i++)
                {
                    // Null or invalid items stay as NaN and never affect the min or max.
                    double value = double.NaN;

                    if (branch[i] != null && branch[i].IsValid)
                    {
                        value = branch[i].Value;
                        m_min = Math.Min(m_min, value);
                        m_max = Math.Max(m_max, value);
                    }

                    graph.Add(value);
                }

                m_graphs.Add(graph);
            }

            double range = m_max - m_min;
            // A flat or near-flat data set (all values equal, e.g. every value 4.0) cannot be
            // scaled, so no graphs are kept. The min and max stay set to the data value.
            if (range < 0.000000000001)
            {
                m_graphs.Clear();
                return;
            }

            double factor = 1.0 / range;
            for (int i = 0; i <= m_graphs.Count - 1; i++)
            {
                for (int j = 0; j <= m_graphs[i].Count - 1; j++)
                {
                    double value = m_graphs[i][j];
                    // NaN marks a null or invalid entry; it keeps its slot so each graph keeps the
                    // same index positions as its source branch.
                    if (!double.IsNaN(value))
                    {
                        // Maps the overall minimum to 0 and maximum to 1; e.g. with min 2 and max
                        // 10, factor is 0.125 and the value 6 becomes 0.5.
                        value = (value - m_min) * factor;
                        m_graphs[i][j] = value;
                    }
                }
            }
        }
    }
}
