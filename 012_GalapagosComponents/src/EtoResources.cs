using Eto.Drawing;
using System.Resources;

namespace GalapagosComponents
{
  /// <summary>
  /// Provides strongly-typed access to the images.
  /// </summary>
  static class EtoResources
  {
    /// <summary>
    /// Same lookup as the Windows Forms loader, but returns an Eto bitmap; both read the same
    /// embedded files, so renaming an image affects both classes.
    /// </summary>
    static Bitmap Resource(string name)
    {
      name = string.Format("GalapagosComponents.Images.{0}", name);
      // The name must match the embedded resource exactly; an unmatched name yields a null stream.
      System.IO.Stream stream = typeof(EtoResources).Assembly.GetManifestResourceStream(name);
      // Each call decodes a new bitmap, so callers own it and nothing is cached between reads.
      return new Bitmap(stream);
    }

    /// <summary>
    /// Retrieves the AboutGalapagos image.
    /// </summary>
    public static Bitmap AboutGalapagos
    {
      get { return Resource("AboutGalapagos.png"); }
    }
    /// <summary>
    /// Retrieves the Chromosome_24x24 image.
    /// </summary>
    public static Bitmap Chromosome_24x24
    {
      get { return Resource("Chromosome_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the Default image.
    /// </summary>
    public static Bitmap Default
    {
      get { return Resource("Default.png"); }
    }
    /// <summary>
    /// Retrieves the FitnessLandscape_24x24 image.
    /// </summary>
    public static Bitmap FitnessLandscape_24x24
    {
      get { return Resource("FitnessLandscape_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the Fitness_24x24 image.
    /// </summary>
    public static Bitmap Fitness_24x24
    {
      get { return Resource("Fitness_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the GA_Solver(Safe) image.
    /// </summary>
    public static Bitmap GA_Solver_Safe_
    {
      // The file name holds parentheses, which the property name turns into underscores.
      get { return Resource("GA_Solver(Safe).png"); }
    }
    /// <summary>
    /// Retrieves the GA_Solver image.
    /// </summary>
    public static Bitmap GA_Solver
    {
      get { return Resource("GA_Solver.png"); }
    }
    /// <summary>
    /// Retrieves the Galapagos_24x24 image.
    /// </summary>
    public static Bitmap Galapagos_24x24
    {
      get { return Resource("Galapagos_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the GeneList_24x24 image.
    /// </summary>
    public static Bitmap GeneList_24x24
    {
      get { return Resource("GeneList_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the GenomeDisplay_10 image.
    /// </summary>
    public static Bitmap GenomeDisplay_10
    {
      // Each display size is its own embedded image, kept in step with the Windows Forms list.
      get { return Resource("GenomeDisplay_10.png"); }
    }
    /// <summary>
    /// Retrieves the GenomeDisplay_100 image.
    /// </summary>
    public static Bitmap GenomeDisplay_100
    {
      get { return Resource("GenomeDisplay_100.png"); }
    }
    /// <summary>
    /// Retrieves the GenomeDisplay_25 image.
    /// </summary>
    public static Bitmap GenomeDisplay_25
    {
      get { return Resource("GenomeDisplay_25.png"); }
    }
    /// <summary>
    /// Retrieves the GenomeDisplay_50 image.
    /// </summary>
    public static Bitmap GenomeDisplay_50
    {
      get { return Resource("GenomeDisplay_50.png"); }
    }
    /// <summary>
    /// Retrieves the Mutate_24x24 image.
    /// </summary>
    public static Bitmap Mutate_24x24
    {
      get { return Resource("Mutate_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the NextTrack_24x24 image.
    /// </summary>
    public static Bitmap NextTrack_24x24
    {
      get { return Resource("NextTrack_24x24.png"); }
    }
    /// <summary>
    /// Retrieves the Open image.
    /// </summary>
    public static Bitmap Open
    {
      get { return Resource("Open.png"); }
    }
    /// <summary>
    /// Retrieves the Randomize image.
    /// </summary>
    public static Bitmap Randomize
    {
      get { return Resource("Randomize.png"); }
    }
    /// <summary>
    /// Retrieves the ReinstateGenome image.
    /// </summary>
    public static Bitmap ReinstateGenome
    {
      get { return Resource("ReinstateGenome.png"); }
    }
    /// <summary>
    /// Retrieves the SA_Solver image.
    /// </summary>
    public static Bitmap SA_Solver
    {
      get { return Resource("SA_Solver.png"); }
    }
    /// <summary>
    /// Retrieves the Save image.
    /// </summary>
    public static Bitmap Save
    {
      get { return Resource("Save.png"); }
    }
    /// <summary>
    /// Retrieves the Speed image.
    /// </summary>
    public static Bitmap Speed
    {
      // The speed images are separate files and must stay in step with the Windows Forms loader.
      get { return Resource("Speed.png"); }
    }
    /// <summary>
    /// Retrieves the Speed00 image.
    /// </summary>
    public static Bitmap Speed00
    {
      get { return Resource("Speed00.png"); }
    }
    /// <summary>
    /// Retrieves the Speed01 image.
    /// </summary>
    public static Bitmap Speed01
    {
      get { return Resource("Speed01.png"); }
    }
    /// <summary>
    /// Retrieves the Speed02 image.
    /// </summary>
    public static Bitmap Speed02
    {
      get { return Resource("Speed02.png"); }
    }
    /// <summary>
    /// Retrieves the StartFromGenome image.
    /// </summary>
    public static Bitmap StartFromGenome
    {
      get { return Resource("StartFromGenome.png"); }
    }
    /// <summary>
    /// Retrieves the StartFromSliders image.
    /// </summary>
    public static Bitmap StartFromSliders
    {
      get { return Resource("StartFromSliders.png"); }
    }
    /// <summary>
    /// Retrieves the StartSolver image.
    /// </summary>
    public static Bitmap StartSolver
    {
      get { return Resource("StartSolver.png"); }
    }
    /// <summary>
    /// Retrieves the StopSolver image.
    /// </summary>
    public static Bitmap StopSolver
    {
      get { return Resource("StopSolver.png"); }
    }
    /// <summary>
    /// Retrieves the Target_Maximize image.
    /// </summary>
    public static Bitmap Target_Maximize
    {
      get { return Resource("Target_Maximize.png"); }
    }
    /// <summary>
    /// Retrieves the Target_Minimize image.
    /// </summary>
    public static Bitmap Target_Minimize
    {
      get { return Resource("Target_Minimize.png"); }
    }
  }
}
