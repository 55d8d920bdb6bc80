/*
 * COM-visible object that lets scripts drive Grasshopper: load or show the editor, toggle the
 * solver, open and save documents, feed parameters, set number sliders and bake objects. Nearly
 * every member goes through Instances.DocumentEditor and its canvas document, and returns false or
 * DBNull when either is missing. Targets are looked up by parsing the given text as a Guid;
 * parameter and bake lookups then fall back to a nickname match, while slider lookups do not.
 * Parameter data is applied through reflection. The slider setters clamp the value and then expire
 * the slider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace Grasshopper.Plugin
{
  /// <summary>
  /// Forwards public interface commands as COM objects so Grasshopper
  /// can remote control.
  /// </summary>
  [ComVisible(true)]
  public class GH_RhinoScriptInterface
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_RhinoScriptInterface"/> class.
    /// </summary>
    public GH_RhinoScriptInterface()
    {
    }
    #region instances
    /// <summary>
    /// True whenever an editor instance exists, whether or not it is visible.
    /// </summary>
    public bool IsEditorLoaded()
    {
      return (Instances.DocumentEditor != null);
    }
    public bool IsEditorVisible()
    {
      if (Instances.DocumentEditor == null) { return false; }
      return (Instances.DocumentEditor.Visible);
    }
    /// <summary>
    /// LoadEditor and ShowEditor both call ShowGrasshopperEditor and differ only in the flag they
    /// pass.
    /// </summary>
    public void LoadEditor()
    {
      Commands.ShowGrasshopperEditor(false);
    }
    public void ShowEditor()
    {
      Commands.ShowGrasshopperEditor(true);
    }
    public void HideEditor()
    {
      Commands.HideGrasshopperEditor();
    }
    public void EnableBanner()
    {
      Instances.AutoShowBanner = true;
    }
    public void DisableBanner()
    {
      Instances.AutoShowBanner = false;
    }
    #endregion

    #region solver
    /// <summary>
    /// EnableSolutions is static, so toggling it affects every document, not only the one on the
    /// canvas.
    /// </summary>
    public bool IsSolverEnabled()
    {
      return GH_Document.EnableSolutions;
    }
    public void EnableSolver()
    {
      GH_Document.EnableSolutions = true;
    }
    public void DisableSolver()
    {
      GH_Document.EnableSolutions = false;
    }
    /// <summary>
    /// Forces one solution even while the solver is disabled: it turns solutions on, runs
    /// NewSolution, then restores the earlier flag.
    /// </summary>
    public void RunSolver(bool expireAllObjects)
    {
      if (Instances.DocumentEditor == null) { return; }
      GH_Document doc = Instances.DocumentEditor.Canvas.Document;
      if (doc == null) { return; }
      bool oldSolver = GH_Document.EnableSolutions;
      GH_Document.EnableSolutions = true;
      doc.NewSolution(expireAllObjects);
      GH_Document.EnableSolutions = oldSolver;
    }
    #endregion

    #region documents
    /// <summary>
    /// Loads the editor first so a script can open a file without showing the editor beforehand. It
    /// returns false if the editor still does not exist.
    /// </summary>
    public bool OpenDocument(string filename)
    {
      LoadEditor();
      if (Instances.DocumentEditor == null) { return false; }
      return Instances.DocumentEditor.ScriptAccess_OpenDocument(filename);
    }
    public bool CloseDocument()
    {
      if (Instances.DocumentEditor == null) { return false; }
      return Instances.DocumentEditor.ScriptAccess_CloseDocument();
    }
    public bool CloseAllDocuments()
    {
      if (Instances.DocumentEditor == null) { return false; }
      return Instances.DocumentEditor.ScriptAccess_CloseAllDocuments();
    }
    public bool SaveDocument()
    {
      if (Instances.DocumentEditor == null) { return false; }
      return Instances.DocumentEditor.ScriptAccess_SaveDocument();
    }
    public bool SaveDocumentAs(string filename)
    {
      if (Instances.DocumentEditor == null) { return false; }
      return Instances.DocumentEditor.ScriptAccess_SaveDocumentAs(filename);
    }
    #endregion

    #region parameters
    /// <summary>
    /// Replaces a parameter's persistent data with the given value or values. The parameter is
    /// found by Guid or by nickname.
    /// </summary>
    public bool AssignDataToParameter(string parameterID, Object data)
    {
      if (Instances.DocumentEditor == null) { return false; }
      GH_Document doc = Instances.DocumentEditor.Canvas.Document;
      if (doc == null) { return false; }

      List<object> dataCache = new List<object>();
      // When TreatAsCollection accepts the value, each enumerated item becomes a separate entry.
      // Otherwise the whole object becomes a single entry.
      if (GH_Format.TreatAsCollection(data))
      {
        //Data is a collection
        IEnumerable enumerableData = (data as IEnumerable);
        foreach (object entry in enumerableData) { dataCache.Add(entry); }
      }
      else
      {
        //Data is a singleton
        dataCache.Add(data);
      }

      // An ID that is not valid Guid text makes the constructor throw; that is caught here and
      // leads to the nickname search.
      IGH_Param target = null;
      //Find parameter by GUID
      try
      {
        Guid id = new Guid(parameterID);
        target = doc.FindParameter(id);
      }
      catch (Exception)
      {
        target = null;
      }

      //Failed? Try NickName search
      if (target == null)
      {
        // The nickname match is case-sensitive, and the first parameter in doc.Objects order that
        // matches wins.
        foreach (IGH_DocumentObject obj in doc.Objects)
        {
          if (!(obj is IGH_Param)) { continue; }
          if (!obj.NickName.Equals(parameterID)) { continue; }

          target = (IGH_Param)obj;
          break;
        }
      }

      if (target != null)
      {
        //Clear Data
        if (!InvokeMethod(target, "Script_ClearPersistentData", null)) { return (false); }
        //Add Persistent Data
        if (!InvokeMethod(target, "Script_AddPersistentData", new object[] { dataCache })) { return (false); }
        return (true);
      }
      return false;
    }
    /// <summary>
    /// Finds the slider only by Guid. A value outside the range is clamped: with range 0..10, 12.5
    /// becomes 10. NaN or an out-of-range double makes Convert.ToDecimal throw, which is not caught
    /// here.
    /// </summary>
    public bool SetSliderValue(string sliderID, double value)
    {
      if (Instances.DocumentEditor == null) { return false; }
      GH_Document doc = Instances.DocumentEditor.Canvas.Document;
      if (doc == null) { return false; }

      //Find the number slider by ID
      IGH_Param target = null;
      try
      {
        Guid id = new Guid(sliderID);
        target = doc.FindParameter(id);
      }
      catch (Exception)
      {
        return false;
      }
      if (target == null) { return false; }

      GH_NumberSlider slider = target as GH_NumberSlider;
      if (slider == null) { return false; }

      decimal min = slider.Slider.Minimum;
      decimal max = slider.Slider.Maximum;
      decimal val = Convert.ToDecimal(value);

      if (val < min) { val = min; }
      if (val > max) { val = max; }

      // An unchanged value returns true without expiring anything.
      if (val == slider.Slider.Value) { return true; }

      // Events are off while the value is assigned, so the slider's own handlers do not fire.
      // ResetCurrentValue and ExpireSolution(false) then run once.
      slider.Slider.RaiseEvents = false;
      slider.Slider.Value = val;
      slider.Slider.RaiseEvents = true;

      slider.ResetCurrentValue();
      slider.ExpireSolution(false);
      return true;
    }
    /// <summary>
    /// Reversed bounds are ordered: minimum 10 and maximum 2 give the range 2..10. Unlike
    /// SetSliderValue, this method always expires the slider, even when nothing changed.
    /// </summary>
    public bool SetSliderRangeAndValue(string sliderID, double value, double minimum, double maximum)
    {
      if (Instances.DocumentEditor == null) { return false; }
      GH_Document doc = Instances.DocumentEditor.Canvas.Document;
      if (doc == null) { return false; }

      //Find the number slider by ID
      IGH_Param target = null;
      try
      {
        Guid id = new Guid(sliderID);
        target = doc.FindParameter(id);
      }
      catch (Exception)
      {
        return false;
      }
      if (target == null) { return false; }

      GH_NumberSlider slider = target as GH_NumberSlider;
      if (slider == null) { return false; }

      decimal min = Math.Min(Convert.ToDecimal(minimum), Convert.ToDecimal(maximum));
      decimal max = Math.Max(Convert.ToDecimal(minimum), Convert.ToDecimal(maximum));
      decimal val = Convert.ToDecimal(value);

      if (val < min) { val = min; }
      if (val > max) { val = max; }

      slider.Slider.RaiseEvents = false;
      slider.Slider.Minimum = min;
      slider.Slider.Maximum = max;
      slider.Slider.Value = val;
      slider.Slider.RaiseEvents = true;

      slider.ResetCurrentValue();
      slider.ExpireSolution(false);
      return true;
    }
    #endregion

    #region miscellaneous
    /// <summary>
    /// Returns a Guid[] of the objects baked into the active Rhino document, or DBNull when the
    /// editor, document or target is missing. The lookup is by Guid first and then by
    /// case-sensitive nickname. The array is empty if baking added no ids.
    /// </summary>
    public object BakeDataInObject(string objectID)
    {
      if (Instances.DocumentEditor == null) { return System.DBNull.Value; }
      GH_Document doc = Instances.DocumentEditor.Canvas.Document;
      if (doc == null) { return System.DBNull.Value; }

      //Find bakeable object
      IGH_BakeAwareObject bakeObject = null;
      try
      {
        Guid id = new Guid(objectID);
        IGH_DocumentObject target = doc.FindObject(id, false);
        if (target != null)
        {
          if (target is IGH_BakeAwareObject)
          {
            bakeObject = (IGH_BakeAwareObject)target;
          }
        }
      }
      catch (Exception) { }

      if (bakeObject == null)
      {
        //Find by nickname
        foreach (IGH_DocumentObject obj in doc.Objects)
        {
          if (!(obj is IGH_BakeAwareObject)) { continue; }
          if (!obj.NickName.Equals(objectID)) { continue; }

          bakeObject = (IGH_BakeAwareObject)obj;
          break;
        }
      }

      //Bake object
      if (bakeObject != null)
      {
        List<Guid> objectIDs = new List<Guid>();
        bakeObject.BakeGeometry(Instances.ActiveRhinoDoc, objectIDs);
        return objectIDs.ToArray();
      }

      return System.DBNull.Value;
    }
    #endregion

    #region utility methods
    /// <summary>
    /// Calls the named method by reflection with the given arguments; null means no arguments. Any
    /// exception, including a missing method, gives false instead of propagating.
    /// </summary>
    private bool InvokeMethod(object target, string methodName, object[] arguments)
    {
      try
      {
        target.GetType().InvokeMember(methodName, System.Reflection.BindingFlags.InvokeMethod, null, target, arguments);
        return (true);
      }
      catch (Exception)
      {
        return (false);
      }
    }
    #endregion
  }
}
