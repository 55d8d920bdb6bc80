/*
 * Orders strings without regard to case by comparing their invariant upper-case forms; a null
 * sorts before any non-null string, and two nulls compare equal.
 */
using System.Collections.Generic;

namespace Grasshopper.Kernel {
    public class GH_CaseInsensitiveStringComparer: IComparer<string> {
        public int Compare(string x, string y) {
            if(x == null && y == null) {
                return 0;
            }

            if(x == null) {
                return -1;
            }

            if(y == null) {
                return 1;
            }

            return x.ToUpperInvariant().CompareTo(y.ToUpperInvariant());
        }
    }
}
