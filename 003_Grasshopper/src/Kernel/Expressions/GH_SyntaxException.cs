/*
 * Exception whose caller-supplied message is passed unchanged to the base Exception.
 */
using System;

namespace Grasshopper.Kernel.Expressions
{
    public class GH_SyntaxException : Exception
    {
    public GH_SyntaxException(string nMessage) : base(nMessage)
    { }
  }
}
