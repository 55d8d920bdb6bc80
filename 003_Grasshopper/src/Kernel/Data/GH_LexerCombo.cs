/*
 * Holds a source and a target GH_Lexer, the pair of masks that GH_Lexer.PerformLexicalReplace
 * takes as its source and target arguments.
 */
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
  public class GH_LexerCombo
  {
    private GH_Lexer m_source;
    private GH_Lexer m_target;

    #region constructors
    public GH_LexerCombo()
    {
      // Nothing transpires here.
    }
    public GH_LexerCombo(GH_Lexer n_source, GH_Lexer n_target)
    {
      m_source = n_source;
      m_target = n_target;
    }
    /// <summary>
    /// Each string is only stored by its GH_Lexer; parsing waits until Path or Item is first read.
    /// </summary>
    public GH_LexerCombo(string n_source, string n_target) : this(new GH_Lexer(n_source), new GH_Lexer(n_target))
    {
    }
    #endregion

    #region properties
    public GH_Lexer Source
    {
      get { return m_source; }
      set { m_source = value; }
    }
    public GH_Lexer Target
    {
      get { return m_target; }
      set { m_target = value; }
    }
    #endregion
  }
}
