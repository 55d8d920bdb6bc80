namespace RhinoDLR_Python
{
  /// <summary>
  /// A name and an image index for one completion entry. Both are fixed at construction.
  /// </summary>
  public class CompletionData
  {
    public CompletionData(string name, int image)
    {
      Name = name;
      Image = image;
    }


    /// <summary>
    /// Gets the name of this <see cref="CompletionData"/> object.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the image of this <see cref="CompletionData"/> object.
    /// </summary>
    public int Image { get; private set; }
  }
}
