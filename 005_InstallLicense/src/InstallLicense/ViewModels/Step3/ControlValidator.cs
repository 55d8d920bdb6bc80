/*
 * Pairs a control with a validity check and two callbacks. Reading IsValid runs the check and, as
 * a side effect, fires Valid or Invalid.
 */
using System;

using Eto;
using Eto.Drawing;
using Eto.Forms;

namespace InstallLicense.ViewModels.Step3
{
    public class ControlValidator
    {
        public Eto.Forms.Control Target { get; set; }

        public Func<bool> Validate { get; set; }

        public Action Valid { get; set; }
        public Action Invalid { get; set; }

        public bool IsValid
        {
            get
            {
                // A missing Validate delegate counts as valid. Every read of IsValid reruns the
                // check and the matching callback.
                if (null == Validate || Validate())
                {
                    if (null != Valid)
                        Valid();
                    return true;
                }
                if (null != Invalid)
                    Invalid();
                return false;
            }
        }
    }
}
