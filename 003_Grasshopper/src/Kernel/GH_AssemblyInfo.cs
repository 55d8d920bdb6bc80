using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace Grasshopper.Kernel {
    /// <summary>
    /// Represents a Grasshopper assembly and exposes all publicly exported types.
    /// </summary>
    public abstract class GH_AssemblyInfo {

        internal Assembly m_assembly;
        internal string m_location;
        internal GH_LoadingMechanism m_mechanism = GH_LoadingMechanism.Unknown;

        protected GH_AssemblyInfo() {
        }

        /// <summary>
        /// Override this property to determine which icon will appear as this assemblies Icon.
        /// This could be the first category icon or the icon used by the library developer.
        /// </summary>
        public virtual Bitmap Icon {
            get { return AssemblyIcon; }
        }

        /// <summary>
        /// Override this property to determine which icon will appear as this assemblies Icon.
        /// This could be the first category icon or the icon used by the library developer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Bitmap AssemblyIcon {
            get { return null; }
        }

        /// <summary>
        /// Override this property to set the name of this assembly.
        /// </summary>
        public virtual string Name {
            get { return AssemblyName; }
        }

        /// <summary>
        /// Override this property to set the name of this assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string AssemblyName {
            get { return string.Empty; }
        }

        /// <summary>
        /// Override this property to set the version number of this assembly.
        /// </summary>
        public virtual string Version {
            get { return AssemblyVersion; }
        }

        /// <summary>
        /// Override this property to set the version number of this assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string AssemblyVersion {
            get { return string.Empty; }
        }

        /// <summary>
        /// Override this propery to set the short description of this assembly.
        /// This text will appear as ToolTip on the assembly in the Component Folders panel.
        /// </summary>
        public virtual string Description {
            get { return AssemblyDescription; }
        }

        /// <summary>
        /// Override this propery to set the short description of this assembly.
        /// This text will appear as ToolTip on the assembly in the Component Folders panel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string AssemblyDescription {
            get { return String.Empty; }
        }

        /// <summary>
        /// Override this property to set the license of this assembly.
        /// </summary>
        public virtual GH_LibraryLicense License {
            get { return AssemblyLicense; }
        }

        /// <summary>
        /// Override this property to set the license of this assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual GH_LibraryLicense AssemblyLicense {
            get {
                return GH_LibraryLicense.unset;
            }
        }

        internal static string LicenseToString(GH_LibraryLicense license) {

            switch (license) {
                case GH_LibraryLicense.unset:
                case GH_LibraryLicense.other:
                    return string.Empty;
                case GH_LibraryLicense.alpha:
                    return "Alpha release";
                case GH_LibraryLicense.beta:
                    return "Beta release";
                case GH_LibraryLicense.free:
                    return "Freeware license";
                case GH_LibraryLicense.trial:
                    return "Trial license";
                case GH_LibraryLicense.commercial:
                    return "Commercial license";
                case GH_LibraryLicense.educational:
                    return "Educational license";
                case GH_LibraryLicense.developer:
                    return "Developer license";
                case GH_LibraryLicense.reseller:
                    return "Reseller license";
            }
            return string.Empty;
        }

        /// <summary>
        /// Override this property to set the name of the author of this assembly.
        /// </summary>
        public virtual string AuthorName {
            get { return string.Empty; }
        }

        /// <summary>
        /// Override this propery to set author contact details.
        /// This can be an email address, web address or telephone number.
        /// </summary>
        public virtual string AuthorContact {
            get { return string.Empty; }
        }

        /// <summary>
        /// Override this property with a unique immutable identifier for this assembly.
        /// </summary>
        public virtual Guid Id {
            get { return GH_Convert.StringToGuid(Name); }
        }

        public Assembly Assembly {
            get { return m_assembly; }
        }

        public string Location {
            get { return m_location; }
        }

        public GH_LoadingMechanism LoadingMechanism {
            get { return m_mechanism; }
        }

        private static SortedDictionary<Guid, string> m_coreIds;

        public bool IsCoreLibrary {
            get {
                if (m_coreIds == null) {
                    m_coreIds = new SortedDictionary<Guid, string>();
                    m_coreIds.Add(new Guid("{E0D8B0DC-549E-442b-91BB-F975C585C42A}"), "Core");
                    m_coreIds.Add(new Guid("{7A7A8997-4A5F-4C82-AFC9-47652450EB3A}"), "IO");
                    m_coreIds.Add(new Guid("{886F2422-B93F-4134-99C4-8A87BBAD5FC4}"), "Maths");
                    m_coreIds.Add(new Guid("{A36F8C3F-A2DA-46a5-85B4-D0F6CAA50E89}"), "Curve");
                    m_coreIds.Add(new Guid("{933181DF-1C9E-4c8f-8D8A-1840D5E7E061}"), "Field");
                    m_coreIds.Add(new Guid("{DF133822-D950-4636-BF23-902812C6AED2}"), "Script");
                    m_coreIds.Add(new Guid("{6029726D-3429-42ad-8023-62E9C9CF94EC}"), "Vector");
                    m_coreIds.Add(new Guid("{F1D28EEB-C3F6-47ce-A960-2DB91135FF94}"), "Surface");
                    m_coreIds.Add(new Guid("{E69797FD-7922-4824-A578-ABDECEDAA4AE}"), "Galapagos");
                    m_coreIds.Add(new Guid("{AC1AF2EC-B5E5-4188-92C2-7ECCCE783090}"), "Transform");
                    m_coreIds.Add(new Guid("{D2901E7F-B360-45ba-8567-7CDA76586B3A}"), "ScriptLegacy");
                    m_coreIds.Add(new Guid("{49C4CB5E-6C87-439f-9582-32BA2F3C367D}"), "Triangulation");
                }
                return m_coreIds.ContainsKey(Id);
            }
        }
    }


    public sealed class GH_AssemblyInfoStub : GH_AssemblyInfo {

        string m_name;
        string m_version;

        public GH_AssemblyInfoStub(Assembly assembly) {

            if (assembly == null)
                throw new System.ArgumentNullException("asm");

            m_name = assembly.GetName().Name;
            m_version = assembly.GetName().Version.ToString();

            m_assembly = assembly;
            m_location = assembly.Location;
        }

        public override string AssemblyName {
            get {
                return m_name;
            }
        }

        public override string AssemblyVersion {
            get {
                return m_version;
            }

        }

    }

}
