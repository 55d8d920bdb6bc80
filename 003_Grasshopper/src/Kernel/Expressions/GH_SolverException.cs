/*
 * Exception whose caller-supplied message is passed unchanged to the base Exception.
 */
using System;

namespace Grasshopper.Kernel.Expressions
{
    public class GH_SolverException : Exception
    {
        public GH_SolverException(string nMessage) : base(nMessage)
        { }
  }
}
