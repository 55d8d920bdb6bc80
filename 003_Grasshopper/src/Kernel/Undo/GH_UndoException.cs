/*
 * Exception for undo and redo errors, with an overload that builds its message with string.Format.
 */
using System;

namespace Grasshopper.Kernel.Undo
{
    public class GH_UndoException : Exception 
    {
        public GH_UndoException(string message)
            : base(message)
        {
        }

        public GH_UndoException(string message, params object[] args)
            : base(string.Format(message, args))
        {
        }
    }
}
