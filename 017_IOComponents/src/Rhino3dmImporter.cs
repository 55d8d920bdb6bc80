/*
 * Grasshopper component that loads a Rhino .3dm file and outputs the geometry of objects whose
 * name and layer name match pattern filters. SolveInstance gathers the three inputs, turns empty
 * filters into "*", checks that the file exists, reads it with File3dm.Read and walks its object
 * table. Each object's layer name is looked up through its layer index, both filters must match,
 * and the geometry is converted to Grasshopper goo. An exception while reading discards the
 * partial list, so output appears only when the whole file was processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.FileIO;
using IOComponents.Properties;

namespace IOComponents
{
  /// <summary>
  /// Represents a geometry import component for Rhino 3dm files
  /// </summary>
  public class Rhino3dmImporter : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Rhino3dmImporter class.
    /// </summary>
    public Rhino3dmImporter()
      : base("Import 3DM", "3DM", "Import geometry from Rhino 3dm files.", "Params", "Input")
    {
    }

    protected override Bitmap Icon
    {
      get
      {
        return Resources.Import3DM_24x24;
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
        return new Guid("{F055C5D7-5D97-4964-90C7-8E9EEE9A8A39}");
      }
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {

      Param_FilePath res = new Param_FilePath();
      res.FileFilter = "Rhino files (*.3dm)|*.3dm";
      res.ExpireOnFileEvent = true;

      pManager.AddParameter(res, "File", "F", "Location of Rhino 3dm file", GH_ParamAccess.item);
      // Both filters default to "*", the same value an empty filter is replaced with below.
      pManager.AddTextParameter("Layer", "L", "Layer name filter", GH_ParamAccess.item, "*");
      pManager.AddTextParameter("Name", "N", "Object name filter", GH_ParamAccess.item, "*");
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Imported geometry", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      #region Immediate Input Retrieval
      string fileName = null;
      string layerFilter = string.Empty;
      string nameFilter = string.Empty;
      if (!DA.GetData(0, ref fileName))
        return;
      if (!DA.GetData(1, ref layerFilter))
        return;
      if (!DA.GetData(2, ref nameFilter))
        return;

      if (string.IsNullOrEmpty(layerFilter))
        layerFilter = "*";
      if (string.IsNullOrEmpty(nameFilter))
        nameFilter = "*";
      #endregion

      #region Check File existence
      // Checked first so a missing file gives a short message naming only the file, instead of the
      // exception text from the read.
      if (!File.Exists(fileName))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("File: {0} does not exist", Path.GetFileName(fileName)));
        return;
      }
      #endregion

      #region Parse File
      List<IGH_Goo> geometry = new List<IGH_Goo>();
      try
      {
        File3dm _3dm = File3dm.Read(fileName);
        if (_3dm == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File could not be read");
          return;
        }

        for (int o = 0; o < _3dm.Objects.Count; o++)
        {
          File3dmObject obj = _3dm.Objects[o];
          string objName = obj.Name;
          // The layer name comes from the file's layer table at the object's layer index.
          string objLayer = _3dm.Layers[obj.Attributes.LayerIndex].Name;
          // The name is tested before the layer; an object is kept only when both patterns match.
          if (!Grasshopper.Utility.LikeOperator(objName, nameFilter))
            continue;
          if (!Grasshopper.Utility.LikeOperator(objLayer, layerFilter))
            continue;

          // Geometry that GH_Convert cannot turn into goo is dropped without a message.
          IGH_Goo convert = GH_Convert.ToGoo(obj.Geometry);
          if (convert != null)
            geometry.Add(convert);
        }
      }
      catch (Exception e)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error during file reading: " + e.Message);
        // Returning here leaves the output empty even if some objects were already converted.
        return;
      }
      #endregion

      DA.SetDataList(0, geometry);
    }
  }
}
