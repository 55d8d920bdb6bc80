/*
 * Contract for a serialisable, duplicable graph that evaluates a value at parameter t, exposes its
 * grips and a GDI point outline for a given region, and raises GraphChanged through
 * OnGraphChanged. Drawing is split into pre and post hooks for the grid, the graph, each grip by
 * index, and the tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel.Graphs
{
	public interface IGH_Graph : GH_IO.GH_ISerializable
	{
		event GH_AbstractGraph.GraphChangedEventHandler GraphChanged;

		void OnGraphChanged(bool bIntermediate);

		IGH_GraphProxyObject EmitProxyObject();

		IGH_Graph Duplicate();

		void PrepareForUse();

		void ClearCaches();

		List<GH_GraphGrip> Grips { get; }

		string Name { get; }

		bool IsValid { get; }

		string Description { get; }

		Guid GraphTypeID { get; }

		Image Icon_16x16 { get; }

		double ValueAt(double t);

		PointF[] GDI_GraphPath(RectangleF reg);

		/// <summary>
		/// Each Draw_Pre hook returns none or skip for its stage, while the matching Draw_Post hook
		/// returns nothing.
		/// </summary>
		GH_GraphDrawInstruction Draw_PreRenderGrid(Graphics g, GH_GraphContainer cnt);

		void Draw_PostRenderGrid(Graphics g, GH_GraphContainer cnt);

		GH_GraphDrawInstruction Draw_PreRenderGraph(Graphics g, GH_GraphContainer cnt);

		void Draw_PostRenderGraph(Graphics g, GH_GraphContainer cnt);

		GH_GraphDrawInstruction Draw_PreRenderGrip(Graphics g, GH_GraphContainer cnt, int index);

		void Draw_PostRenderGrip(Graphics g, GH_GraphContainer cnt, int index);

		GH_GraphDrawInstruction Draw_PreRenderTags(Graphics g, GH_GraphContainer cnt);

		void Draw_PostRenderTags(Graphics g, GH_GraphContainer cnt);
	}
}
