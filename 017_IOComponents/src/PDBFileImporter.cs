/*
 * Grasshopper component that reads a PDB file into atoms and bond lines and previews the atoms as
 * a coloured point cloud. Each solution runs BeforeSolveInstance, which replaces the cloud and
 * empties the box; SolveInstance, which parses the file, emits atoms and one line per bonded pair,
 * and adds a coloured point per atom; and AfterSolveInstance, which measures the cloud's bounding
 * box. ClippingBox and DrawViewportWires then read those two fields, so the preview shows what the
 * last solution collected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Rhino.Runtime;
using IOComponents.Properties;

namespace IOComponents
{
  public class PDBFileImporter : GH_Component
  {
    #region Instance fields

    /// <summary>
    /// Collects points across every SolveInstance call of one solution; with several file inputs
    /// the atoms of all files accumulate, since only BeforeSolveInstance clears it.
    /// </summary>
    PointCloud m_displayCloud;
    /// <summary>
    /// Set in AfterSolveInstance and reported as the clipping box; Empty until a solution has
    /// measured the cloud.
    /// </summary>
    BoundingBox m_displayBox;

    #endregion

    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public PDBFileImporter()
      : base("Import PDB", "PDB", "Import data from Protein Data Bank *.pdb files.", "Params", "Input")
    {
    }

    protected override Bitmap Icon
    {
      get
      {
        return Resources.ImportPDB_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.quarternary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{383929C0-6515-4899-8B4B-3BD0D0B32471}");
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      Param_FilePath res = new Param_FilePath();
      res.FileFilter = "Protein Data Bank files (*.pdb)|*.pdb";
      // Expires the component when the chosen file changes on disk, so the import reruns.
      res.ExpireOnFileEvent = true;

      pManager.AddParameter(res, "File", "F", "Location of *.pdb file", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      AtomParam prm = new AtomParam();
      pManager.AddParameter(prm, "Atoms", "A", "All atoms in the PDB file", GH_ParamAccess.list);
      pManager.AddLineParameter("Bonds", "B", "Bonds between atoms", GH_ParamAccess.list);
    }


    protected override void BeforeSolveInstance()
    {
      if (m_displayCloud != null)
      {
        // The previous cloud is disposed before being replaced, releasing the memory it holds.
        m_displayCloud.Dispose();
        m_displayCloud = null;
      }

      m_displayCloud = new PointCloud();
      m_displayBox = BoundingBox.Empty;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string fileName = null;
      if (!DA.GetData(0, ref fileName)) 
        return;
      if (string.IsNullOrWhiteSpace(fileName))
        return;

      // Parse returns null when the file is empty or anything throws while reading or parsing,
      // which ends in this error.
      PDBFile.Molecule molecule = PDBFile.Molecule.Parse(fileName);
      if (molecule == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File could not be parsed");
        return;
      }

      // Capacity is the number of atoms that have bonds, only a starting estimate since each may
      // contribute several lines.
      List<Line> bonds = new List<Line>(molecule.Bonds.BondData.Count);

      foreach (KeyValuePair<int, int[]> bond in molecule.Bonds.BondData)
      {
        int atEle = bond.Key;
        for (int i = 0; i < bond.Value.Length; i++)
        {
          int bnEle = bond.Value[i];
          // BondTable stores every bond in both directions, so a bond between atoms 3 and 7
          // appears as 3:[7] and 7:[3]; emitting only when the key is smaller gives one line per
          // pair.
          if (atEle >= bnEle)
            continue;

          PDBFile.Atom atomA;
          // CONECT records may name serial numbers that never became atoms, because atom lines
          // that failed to parse are dropped; such bonds are skipped.
          if(!molecule.Atoms.TryGetValue(atEle, out atomA))
            continue;
          PDBFile.Atom atomB;
          if(!molecule.Atoms.TryGetValue(bnEle, out atomB))
            continue;

          bonds.Add(new Line(atomA.Coordinate, atomB.Coordinate));
        }
      }

      // Atoms come out in ascending serial number, the order of the SortedDictionary.
      DA.SetDataList(0, molecule.Atoms.Values);
      DA.SetDataList(1, bonds);

      foreach (PDBFile.Atom atom in molecule.Atoms.Values)
      {
        Color col = Color.Black;
        // The switch keys on ElementNumber, the atom's index in the parser's element table; -1 for
        // a blank or unknown element falls to the pink default.
        switch (atom.ElementNumber)
        {
          case 1:
            //Hydrogen
            col = Color.White;
            break;

          case 6:
            //Carbon
            col = Color.Black;
            break;

          case 7:
            //Nitrogen
            col = Color.DarkBlue;
            break;

          case 8:
            //Oxygen
            col = Color.Red;
       
            break;

          case 9:
          case 17:
            // Fluorine & Chlorine
            col = Color.DarkGreen;
      
            break;

          case 35:
            //Bromine
            col = Color.Maroon;
     
            break;

          case 53:
            //Iodine
            col = Color.DarkViolet;
    
            break;

          case 2:
          case 10:
          case 18:
          case 36:
          case 54:
            // Helium, Ne, Ar, Kr, & Xe
            col = Color.Cyan;
      
            break;

          case 15:
            // Phosphorous
            col = Color.Orange;
         
            break;

          case 16:
            //Sulphur
            col = Color.Yellow;
          
            break;

          case 5:
            //Boron
            col = Color.Salmon;
          
            break;

          case 3:
          case 11:
          case 19:
          case 37:
          case 55:
            // Alkali metals
            col = Color.Violet;
         
            break;

          case 4:
          case 12:
          case 20:
          case 38:
          case 56:
          case 88:
            // Alkali earth metals
            col = Color.DarkGreen;
        
            break;

          case 22:
            //Titanium
            col = Color.Gray;
       
            break;

          case 26:
            //Ferrum
            col = Color.DarkOrange;
       
            break;

          default:
            col = Color.HotPink;
            break;
        }

        // Colours exist only in the viewport preview and are not part of any output.
        m_displayCloud.Add(atom.Coordinate, col);
      }
    }

    protected override void AfterSolveInstance()
    {
      if (m_displayCloud != null)
      {
        // Measured once after all SolveInstance calls, so the box covers every atom gathered in
        // this solution.
        m_displayBox = m_displayCloud.GetBoundingBox(true);
      }
    }

    public override BoundingBox ClippingBox
    {
      get { return m_displayBox; }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      if (m_displayCloud != null)
      {
        if (m_displayCloud.Count > 0)
        {
          // Nothing is drawn when no atom was added; otherwise points are drawn at size 4.
          args.Display.DrawPointCloud(m_displayCloud, 4);
        }
      }
    }

  }
}
