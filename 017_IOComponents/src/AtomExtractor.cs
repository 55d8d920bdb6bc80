/*
 * Grasshopper component that takes one parsed PDB atom and spreads its fields over ten outputs.
 * The input is registered as an AtomParam, so each value arrives as a PDBFile.Atom carried by
 * AtomGoo. SolveInstance writes each property to the output slot whose index matches the order in
 * RegisterOutputParams, one atom per call, with no state kept between calls.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;

namespace IOComponents
{
  public class AtomExtractor : GH_Component
  {
    public AtomExtractor()
      : base("Atom Data", "Atom", "Get detailed information for an atom", "Params", "Input")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      AtomParam prm = new AtomParam();
      pManager.AddParameter(prm, "Atom", "A", "Atom to evaluate", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // SolveInstance addresses outputs by index in this registration order, so inserting or
      // reordering a parameter here means renumbering every SetData call.
      pManager.AddPointParameter("Point", "P", "Location of atom", GH_ParamAccess.item);
      pManager.AddTextParameter("Element", "E", "Element name of atom", GH_ParamAccess.item);
      pManager.AddTextParameter("Chain", "C", "Chain ID to which this atom belongs", GH_ParamAccess.item);
      pManager.AddTextParameter("Residue", "R", "Residue name to which this atom belongs", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Charge", "e", "Charge of this atom", GH_ParamAccess.item);
      pManager.AddNumberParameter("Occupancy", "O", "Occupancy of this atom", GH_ParamAccess.item);
      pManager.AddNumberParameter("Temperature", "T", "Temperature factor of this atom", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Atomic Number", "AN", "Atomic number of atom", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Serial Number", "SN", "Atom serial number", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Residue Number", "RN", "Residue serial number", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      PDBFile.Atom atom = null;
      // With no atom available the method returns before setting anything, leaving all ten outputs
      // empty for that iteration.
      if (!DA.GetData(0, ref atom))
        return;

      DA.SetData(0, atom.Coordinate);
      DA.SetData(1, atom.Element);
      DA.SetData(2, atom.Chain);
      DA.SetData(3, atom.Residue);
      // Charge, Occupancy and Temperature come out as 0 when their PDB columns could not be
      // parsed, because Atom.ParseLine substitutes zero for them.
      DA.SetData(4, atom.Charge);
      DA.SetData(5, atom.Occupancy);
      DA.SetData(6, atom.Temperature);
      // ElementNumber is -1 when the element field is blank or not found in the parser's element
      // table.
      DA.SetData(7, atom.ElementNumber);
      DA.SetData(8, atom.SerialNumber);
      DA.SetData(9, atom.ResidueNumber);
    }

    protected override Bitmap Icon
    {
      get
      {
        return IOComponents.Properties.Resources.AtomData_24x24;
      }

    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get
      {
        // Grasshopper identifies saved instances of this component by this Guid, so changing it
        // breaks existing definitions that use it.
        return new Guid("{7B371D04-53E3-47D8-B3DD-7B113C48BC59}");
      }
    }
  }
}
