using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.PlugIns;

using Grasshopper;
using Grasshopper.Plugin;

[assembly: Guid("B45A29B1-4343-4035-989E-044E8580D9CF")]

namespace GrasshopperPlugin
{
    /// <summary>
    /// Grasshopper .NET Plug-in base class.
    /// <para>Every .NET plug-in must have exactly one PlugIn base class instance.</para>
    /// <para>Do not call your PlugIn base class ObjectManager. This is a Rhino object and it could result in undetermined behavior.</para>
    /// </summary>
    public class GrasshopperPlugin : PlugIn
    {
        public GrasshopperPlugin()
        {
            try
            {
                // The handlers are attached in the constructor so they are already in place when
                // OnLoad first touches Grasshopper types and the runtime starts resolving its
                // libraries.
                AppDomain.CurrentDomain.AssemblyResolve += ResolveGH_IO;
                AppDomain.CurrentDomain.AssemblyResolve += ResolveGH_Util;
                AppDomain.CurrentDomain.AssemblyResolve += ResolveGrasshopper;
            }
            catch (Exception ex)
            {
                // A failure here is only written to the command line, so the plug-in still
                // constructs and any later problem surfaces as a resolve failure.
                Rhino.RhinoApp.WriteLine("Grasshopper construction exception: " + ex.Message);
            }
        }

        private Assembly ResolveGrasshopper(object sender, ResolveEventArgs e)
        {
            Assembly rc = ResolveGeneric(sender, e, "Grasshopper");
            // Once the assembly has loaded, this handler detaches itself so later failed lookups
            // for other assemblies no longer reach it.
            if (rc != null) AppDomain.CurrentDomain.AssemblyResolve -= ResolveGrasshopper;
            return rc;
        }
        private Assembly ResolveGH_IO(object sender, ResolveEventArgs e)
        {
            Assembly rc = ResolveGeneric(sender, e, "GH_IO");
            // Same as for Grasshopper: the handler removes itself after the first successful load
            // of GH_IO.
            if (rc != null) AppDomain.CurrentDomain.AssemblyResolve -= ResolveGH_IO;
            return rc;
        }
        private Assembly ResolveGH_Util(object sender, ResolveEventArgs e)
        {
            Assembly rc = ResolveGeneric(sender, e, "GH_Util");
            // Same as for Grasshopper: the handler removes itself after the first successful load
            // of GH_Util.
            if (rc != null) AppDomain.CurrentDomain.AssemblyResolve -= ResolveGH_Util;
            return rc;
        }
        /// <summary>
        /// Loads generic_target.dll from beside this plug-in, or failing that from any subfolder.
        /// It returns null for names it does not own so other handlers can try them.
        /// </summary>
        private Assembly ResolveGeneric(object sender, ResolveEventArgs e, string generic_target)
        {
            // Satellite resource assemblies are requested under the same base name; returning null
            // lets the runtime use its normal fallback instead of loading the main library as a
            // resource.
            if (e.Name.Contains(".resources,")) return null;
            // The requested name is a full display name such as "GH_IO, Version=..., Culture=...",
            // so only the prefix is compared, ignoring case.
            if (e.Name.StartsWith(generic_target, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string execPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string assemblyPath = Path.Combine(execPath, generic_target + ".dll");

                    if (!File.Exists(assemblyPath))
                    {
                        // The search covers every subfolder of the plug-in's directory and takes
                        // the first match, so with several copies the one returned depends on
                        // directory enumeration order.
                        string[] candidates = Directory.GetFiles(execPath, generic_target + ".dll", SearchOption.AllDirectories);
                        if (candidates != null && candidates.Length > 0) assemblyPath = candidates[0];

                        // This is false when no candidate was found, and LoadFrom below then
                        // throws for the missing file, which ends up in the failure dialog.
                        if (File.Exists(assemblyPath))
                        {
                            Rhino.UI.Dialogs.ShowMessage(
                                generic_target +".dll could not be found in the expected location.\n" +
                                "However, I did manage to find another one here:\n" +
                                assemblyPath + "\n\nWe'll be using this one instead.",
                                "Grasshopper loading snag",
                                Rhino.UI.ShowMessageButton.OK,
                                Rhino.UI.ShowMessageIcon.Information
                                );
                        }
                    }

                    // LoadFrom is used because the file is addressed by path rather than by name;
                    // an exception here or from the folder search lands in the catch below.
                    Assembly rc = Assembly.LoadFrom(assemblyPath);
                    return rc;
                }
                catch (Exception ex)
                {
                    Rhino.RhinoApp.WriteLine(ex.Message + "\n");

                    Rhino.UI.Dialogs.ShowMessage(
                        generic_target + ".dll could not be found in the expected location.\n" +
                        "Grasshopper will not be able to run. We're terribly sorry\n" +
                        "for the inconvenience.",
                        "Grasshopper loading failure",
                        Rhino.UI.ShowMessageButton.OK,
                        Rhino.UI.ShowMessageIcon.Information
                        );
                }
            }
            // Null tells the runtime this handler did not supply the assembly, and it carries on
            // with any other handlers.
            return null;
        }

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            Instances.AutoShowBanner = true;
            Instances.AutoHideBanner = true;


            // LoadGrasshopper fills errorMessage on failure, and Rhino shows it because of
            // ErrorShowDialog.
            if (GH_PluginUtil.LoadGrasshopper(ref errorMessage))
                return LoadReturnCode.Success;

            return LoadReturnCode.ErrorShowDialog;
        }

        /// <summary>
        /// The script interface through which scripts load, show and drive the editor.
        /// </summary>
        public override object GetPlugInObject()
        {
            return new GH_RhinoScriptInterface();
        }



        protected override void OnShutdown()
        {
            // try/finally with an empty finally does not catch anything, so an exception from
            // SaveSettings propagates and UnloadGrasshopper below is skipped.
            try
            {
                GH_PluginUtil.SaveSettings();
            }
            finally { }

            try
            {
                GH_PluginUtil.UnloadGrasshopper();
            }
            finally { }
        }

        public override PlugInLoadTime LoadTime {
            // The plug-in loads only when one of its commands is first run, not at Rhino startup.
            get { return PlugInLoadTime.WhenNeeded; }
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("CCE47239-FFD5-40ba-A086-6924FF58DBF5"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // will handle this command.
        CommandStyle(Style.ScriptRunner)
    ]
    public class GrasshopperCommand : Command
    {
        public GrasshopperCommand() { }

        public override string EnglishName {
            get { return "Grasshopper"; }
        }

        /// <summary>
        /// Success is returned only when the editor reports it became visible; unknown modes are
        /// logged and count as failure.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool visible = false;
            switch (mode) {
                case RunMode.Interactive:
                    visible = Commands.Run_Grasshopper();
                    break;
                case RunMode.Scripted:
                    visible = Commands.Run_GrasshopperScripted();
                    break;
                default:
                    RhinoApp.WriteLine(string.Format("Unknown command context mode: {0}\n", mode));
                    break;
            }
            if (visible)
            {
                // Redraw so viewport previews from the editor show up straight away.
                doc.Views.Redraw();
                return Result.Success;
            }
            return Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("B930AFA3-07A9-4B55-9596-D0957B832F8F"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.Hidden)
    ]
    public class ExplicitHistoryCommand : Command
    {
        public ExplicitHistoryCommand() { }

        public override string EnglishName {
            get { return "ExplicitHistory"; }
        }

        /// <summary>
        /// Hidden command that behaves exactly like the Grasshopper command, opening the same
        /// editor.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool visible = false;
            switch (mode) {
                case RunMode.Interactive:
                    visible = Commands.Run_Grasshopper();
                    break;
                case RunMode.Scripted:
                    visible = Commands.Run_GrasshopperScripted();
                    break;
                default:
                    RhinoApp.WriteLine(string.Format("Unknown command context mode: {0}\n", mode));
                    break;
            }
            if (visible)
            {
                doc.Views.Redraw();
                return Result.Success;
            }
            return Result.Failure;
        }
    }


    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("86C0C5E6-88AD-4c68-B884-D626E221111B"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.ScriptRunner)
    ]
    public class GrasshopperFoldersCommand : Command
    {
        public GrasshopperFoldersCommand() { }

        public override string EnglishName {
            get { return "GrasshopperFolders"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return Commands.Run_GrasshopperFolders() ? Result.Success : Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("ab2d2aea-b69b-4503-9afd-754ad1c600af"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.ScriptRunner)
    ]
    public class GrasshopperDeveloperSettingsCommand : Command
    {
        public GrasshopperDeveloperSettingsCommand() { }

        public override string EnglishName {
            get { return "GrasshopperDeveloperSettings"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return Commands.Run_GrasshopperDeveloperSettings() ? Result.Success : Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("fc760140-ef99-42da-b2b4-2cdff7a4c8c4"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.ScriptRunner)
    ]
    public class GrasshopperUnloadPluginCommand : Command
    {
        public GrasshopperUnloadPluginCommand() { }

        public override string EnglishName {
            get { return "GrasshopperUnloadPlugin"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Views are redrawn only on success, which clears any previews the unloaded add-on was
            // drawing.
            if (Commands.Run_GrasshopperUnloadPlugin())
            {
                doc.Views.Redraw();
                return Result.Success;
            }
            return Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("93F629A4-1459-4367-ADB0-80D7864136AB"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.Hidden | Style.ScriptRunner)
    ]
    public class GrasshopperExportHelpCommand : Command
    {
        public GrasshopperExportHelpCommand() { }

        public override string EnglishName {
            get { return "GrasshopperExportHelp"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return Commands.Run_GrasshopperExportHelp() ? Result.Success : Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("121253CF-403D-4970-8675-1B51AB2D87F9"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.ScriptRunner)
    ]
    public class GrasshopperGetSDKDocumentationCommand : Command
    {
        public GrasshopperGetSDKDocumentationCommand() { }

        public override string EnglishName {
            get { return "GrasshopperGetSDKDocumentation"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            return Commands.Run_GrasshopperGetSDKDocumentation() ? Result.Success : Result.Failure;
        }
    }

    [
        // NOTE: To cause an automatic update of this GUID, edit on the menu "Tools/GUID Create..."
        Guid("E132F554-A8CF-41f4-A1FB-D9384184ABE0"),
        // NOTE: The 'CommandStyle' flag indicates how Rhino's command parser
        // handles this command.
        CommandStyle(Style.Hidden)
    ]
    public class GrasshopperBakeCommand : Command
    {
        public GrasshopperBakeCommand() { }

        public override string EnglishName {
            get { return "GrasshopperBake"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (Commands.Run_GrasshopperBake())
            {
                doc.Views.Redraw();
                return Result.Success;
            }
            // Redraw on failure as well, since a partial bake may already have added objects to
            // the document.
            doc.Views.Redraw();
            return Result.Failure;
        }
    }

}
