using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.Kernel.Geometry.Voronoi;

namespace Grasshopper.Kernel.Geometry.Voronoi
{
  /// <summary>
  /// Provides static methods to solve 2D voronoi problems.
  /// </summary>
  public sealed class Solver
  {
    private Solver() { }

    #region Methods
    /// <summary>
    /// Given a set of points and an outline, solve the Voronoi problem using a brute force algorithm.
    /// </summary>
    /// <param name="nodes">The nodes on which to draw the voronoi cells.</param>
    /// <param name="outline">
    /// The outline within which to solve the voronoi problem. 
    /// Pass Node2List.CreateCloudXY(tolerance) to solve within an untrimmed plane.
    /// </param>
    /// <returns>A list of voronoi cells.</returns>
    public static List<Cell2> Solve_BruteForce(Node2List nodes, IEnumerable<Node2> outline)
    {
      nodes = new Node2List(nodes);                        // clone the node list
      List<Node2> boundary = null;
      // A List is used as given; other sequences are materialised once.
      if (outline is List<Node2>) { boundary = (List<Node2>)outline; }
      else
      {
        boundary = new List<Node2>();    // list for boundary nodes
        boundary.AddRange(outline);
      }

      // Tags are fixed before sorting so each cell can be stored at its node's original position.
      nodes.RenumberNodes();                // ensure we have a good solver tag table
      // The sort by x lets both scans below stop at the first node beyond the current cell radius
      // in x.
      nodes.Sort(Node2List.NodeListSort.X);   // <-- that is mandatory!

      //build container for diagram cells
      var diagram = new List<Cell2>(nodes.Count);
      // Filled with nulls so cells can be assigned by tag. Null nodes and cells sliced away to
      // nothing stay null.
      for (int i = 0; i <= nodes.Count - 1; i++)
        diagram.Add(null);

      for (int i = 0; i <= nodes.Count - 1; i = i + 1)
      {
        if (nodes[i] == null) { continue; }
        Cell2 cell = new Cell2(nodes[i], boundary);
        double maxCellRadius = cell.Radius();
        for (int j = i - 1; j >= 0; j += -1)
        {
          if (nodes[j] == null) { continue; }
          if (nodes[j].x < cell.M.x - maxCellRadius) { break; }
          if (cell.Slice(nodes[j]))
          {
            if (cell.C.Count == 0) { break; }
            // Each slice can shrink the radius and so narrow the scan window.
            maxCellRadius = cell.Radius();
          }
        }
        if (cell.C.Count == 0) { continue; }
        for (int j = i + 1; j <= nodes.Count - 1; j++)
        {
          if (nodes[j] == null) { continue; }
          if (nodes[j].x > cell.M.x + maxCellRadius) { break; }
          if (cell.Slice(nodes[j]))
          {
            if (cell.C.Count == 0) { break; }
            maxCellRadius = cell.Radius();
          }
        }
        diagram[nodes[i].tag] = cell;
      }

      return diagram;
    }

    /// <summary>
    /// Given a set of points and an outline, solve the Voronoi problem using a connectivity (dual)
    /// used to determine the Voronoi connectivity.
    /// </summary>
    /// <param name="nodes">The nodes on which to draw the voronoi cells.</param>
    /// <param name="diagram">The connectivity.</param>
    /// <param name="outline">
    /// The outline within which to solve the voronoi problem. 
    /// Pass Node2List.CreateCloudXY(tolerance) to solve within an untrimmed plane.
    /// </param>
    /// <returns>A list of voronoi cells.</returns>
    public static List<Cell2> Solve_Connectivity(Node2List nodes, Connectivity diagram, IEnumerable<Node2> outline)
    {
      if (nodes == null) { throw new ArgumentNullException("nodes"); }
      if (diagram == null) { throw new ArgumentNullException("diagram"); }
      if (outline == null) { throw new ArgumentNullException("boundary"); }
      List<Node2> boundary = null;
      if (outline is List<Node2>) { boundary = (List<Node2>)outline; }
      else
      {
        boundary = new List<Node2>();    // list for boundary nodes
        boundary.AddRange(outline);
      }

      // No sort here: index i must match the indices used by the connectivity.
      nodes = new Node2List(nodes);
      nodes.RenumberNodes();

      //build container for diagram cells
      var cells = new List<Cell2>(nodes.Count);
      for (int i = 0; i <= nodes.Count - 1; i++) { cells.Add(null); }

      //loop over nodes and cut a cell for each
      for (int i = 0; i <= nodes.Count - 1; i++)
      {
        if (nodes[i] == null) { continue; }
        Cell2 cell = new Cell2(nodes[i], boundary);

        //get a list of connections for the current node...
        List<int> neighbours = diagram.GetConnections(i);
        // A node without connections gets no cell; its entry stays null.
        if (neighbours == null) { continue; }

        //and cut the cell...
        for (int j = 0; j <= neighbours.Count - 1; j++)
        {
          int neighbour = neighbours[j];
          // Self-connections are skipped.
          if (neighbour == i) { continue; }
          cell.Slice(nodes[neighbour]);
        }
        cells[nodes[i].tag] = cell;
      }

      return cells;
    }
    #endregion
  }
}
