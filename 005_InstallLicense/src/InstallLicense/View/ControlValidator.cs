/*
 * Pairs a control with a check and two callbacks, so that reading IsValid both reports the result
 * and fires the matching Valid or Invalid action.
 */
using System;
using Eto.Forms;
using Eto.Drawing;

namespace InstallLicense.View
{
    public class ControlValidator
    {
        public Control Target { get; set; }

        public Func<bool> Validate { get; set; }

        public Action Valid { get; set; }

        public Action Invalid { get; set; }

        /// <summary>
        /// Each read runs Validate again and fires a callback. A null Validate counts as passing,
        /// and null callbacks are skipped.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Validate == null || Validate())
                {
                    if (Valid != null)
                        Valid();
                    return true;
                }
                if (Invalid != null)
                    Invalid();
                return false;
            }
        }
    }
}
