namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// One entry of a value list: the name shown to the user and the expression that gives its value.
  /// </summary>
  public class GH_ValueListItem
  {
    private readonly string m_name;
    private readonly string m_expression;

    public GH_ValueListItem(string name, string expression)
    {
      m_name = name;
      m_expression = expression;
    }

    public string Name
    {
      get { return m_name; }
    }
    public string Expression
    {
      get { return m_expression; }
    }
  }
}
