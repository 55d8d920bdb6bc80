/*
 * Validates the license by passing a list of product identifiers to Program.ValidateLicense. A
 * plug-in setting decides whether a "Debug" entry goes first in the list. Success is reported on
 * the command line, and any other status becomes a failed result. Exceptions are printed and then
 * rethrown.
 */
using System.Collections.Generic;
using InstallLicense;
using Rhino;
using Rhino.Commands;
using Rhino.UI;

namespace Commands.Commands
{
    /// <summary>
    /// DoNotRepeat stops Rhino from offering this command again when Enter is pressed.
    /// </summary>
    [CommandStyle(Style.DoNotRepeat)]
    public class ValidateLicense : Command
    {
        public ValidateLicense()
        {
        }

        public override string EnglishName => LOC.COMMANDNAME(nameof(ValidateLicense));

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Defaults to false when the setting is absent, so the debug entry is added only when
            // the setting is turned on.
            bool debugLabelEnabled = PlugIn.Settings.GetBool("ValidationDebuggingEnabled", false);

            List<string> v5Products = new List<string>();
            if (debugLabelEnabled)
            {
                v5Products.Add("Debug");
            }
            // The fixed identifier is always added after the optional debug entry, so it is last
            // in the list.
            v5Products.Add("{781B000C-8D0B-4ED3-8EAD-213BDB848F39}");

            try
            {
                var result = Program.ValidateLicense(v5Products);
                if (result == TelteRa.License.ValidationStatus.Success)
                {
                    RhinoApp.WriteLine(Rhino.UI.Localization.LocalizeString("Your license has been validated successfully.", 1));
                    return Result.Success;
                }
                else
                {
                    // Any status other than Success returns Failure without printing anything.
                    return Result.Failure;
                }
            }
            catch (System.Exception ex)
            {
                RhinoApp.WriteLine(ex.StackTrace);
                RhinoApp.WriteLine(ex.Message);
                RhinoApp.WriteLine("Unhandled exception validating license. See previous messages for details");
                // A bare throw keeps the original stack trace for callers.
                throw;
            }

        }
    }
}
