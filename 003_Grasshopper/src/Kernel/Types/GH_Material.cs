using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Grasshopper.GUI;
using Rhino.DocObjects;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Encapsulates a Material Type
    /// </summary>
    public class GH_Material : GH_Goo<Rhino.Display.DisplayMaterial>
    {
        /// <summary>
        /// Property proxy for display materials.
        /// </summary>
        public class GH_Material_Proxy : GH_GooProxy<GH_Material>
        {
            /// <summary>
            /// Constructor of proxy class.
            /// </summary>
            /// <param name="nValue"></param>
            public GH_Material_Proxy(GH_Material nValue)
              : base(nValue)
            {
            }

            /// <summary>
            /// RefreshProperties.All makes the property grid re-read every property after an edit,
            /// so the RDK Reference row updates once a channel setter clears the id.
            /// </summary>
            [Description("Colour of the diffuse channel")]
            [Category("Channels")]
            [RefreshProperties(RefreshProperties.All)]
            public Color Diffuse
            {
                get
                {
                    return Owner.Value.Diffuse;
                }
                set
                {
                    Owner.Value.Diffuse = value;
                    // Any channel edit clears RDK_ID, so the material stops counting as an RDK
                    // reference and IsRDKMaterial then reads false.
                    Owner.RDK_ID        = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("Colour of the specular highlight")]
            [Category("Channels")]
            [RefreshProperties(RefreshProperties.All)]
            public Color Specular
            {
                get { return Owner.Value.Specular; }
                set
                {
                    Owner.Value.Specular = value;
                    Owner.RDK_ID         = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("Colour of the ambient channel")]
            [Category("Channels")]
            [RefreshProperties(RefreshProperties.All)]
            public Color Ambient
            {
                get
                {
                    return Owner.Value.Ambient;
                }
                set
                {
                    Owner.Value.Ambient = value;
                    Owner.RDK_ID        = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("Colour of the emission channel")]
            [Category("Channels")]
            [RefreshProperties(RefreshProperties.All)]
            public Color Emission
            {
                get
                {
                    return Owner.Value.Emission;
                }
                set
                {
                    Owner.Value.Emission = value;
                    Owner.RDK_ID         = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("Amount of transparency ({0.0 = opaque} to {1.0 = transparent})")]
            [Category("Properties")]
            [RefreshProperties(RefreshProperties.All)]
            public double Transparency
            {
                get
                {
                    return Owner.Value.Transparency;
                }
                set
                {
                    // The value is clamped to 0..1 before it is stored; for example 1.4 becomes
                    // 1.0 and -0.2 becomes 0.0.
                    value = Math.Min(value, 1.0);
                    value = Math.Max(value, 0.0);
                    Owner.Value.Transparency = value;
                    Owner.RDK_ID             = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("Shinyness of the material")]
            [Category("Properties")]
            [RefreshProperties(RefreshProperties.All)]
            public double Shine
            {
                get
                {
                    return Owner.Value.Shine;
                }
                set
                {
                    // The same 0..1 clamp as Transparency, so 2.5 is stored as 1.0.
                    value = Math.Min(value, 1.0);
                    value = Math.Max(value, 0.0);
                    Owner.Value.Shine = value;
                    Owner.RDK_ID      = Guid.Empty; // detach from RDK shader
                }
            }

            [Description("True if the shader is an RDK Reference")]
            [Category("Properties")]
            [DisplayName("RDK Reference")]
            public bool IsRDKMaterial
            {
                get { return Owner.RDK_ID != Guid.Empty; }
            }
        }

        /// <summary>
        /// Values below 10 mean no failure: 0 means there is no reference and 1 means success.
        /// Values from 10 up are failures.
        /// </summary>
        public enum RDK_GL_Result
        {
            none             = 00, // this ain't a reference to an RDK shader
            success          = 01, // get_material is good
            ID_not_found     = 10, // the Guid id did not resolve to an RDK shader
            RDK_not_found    = 11, // the RDK plug-in is not loaded
        }

        /// <summary>
        /// Find and retrieve the address for the DLL handle for the rhp plug-in.
        /// </summary>
        /// <param name="lpModuleName">Full path to the plug-in .rhp file to find when in plug-in mode.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", ExactSpelling = false, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GetModuleHandle(String lpModuleName);

        /// <summary>
        /// Ask Render to get a string Guid for a selected material.
        /// </summary>
        /// <returns>Guid of the selected standard shader or special Guid for proxy override.</returns>
        [DllImport("RDK.rhp", EntryPoint = "RDK_GetMaterial", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern Guid RDK_GetMaterial();

        /// <summary>
        /// Ask Render to simulate on_material_anon pointed to by the on_material_ptr address.
        /// Tell Render where to send the simulation results with the material id.
        /// </summary>
        /// <param name="id">Guid of RDK shader to simulate. If the Guid is not found (e.g. deleted) then no simulation results.</param>
        /// <param name="on_material_ptr">The address of an on_material_anon* to base the RDK shader Guid to simulate.</param>
        /// <returns>True if the simulation was sent to Render (not guaranteed to succeed). False if something went wrong.</returns>
        [DllImport("RDK.rhp", EntryPoint = "RDK_GetMaterialSimulation", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool RDK_GetMaterialSimulation(Guid id, IntPtr on_material_ptr);

        #region implementation
        protected Guid                     m_rdk_id = Guid.Empty;
        #endregion

        #region constructors
        public GH_Material()  { }

        /// <summary>
        /// Only the id is set here, and the result of RefreshReferenceData is discarded. m_value
        /// stays null, so IsValid is false until a value is assigned.
        /// </summary>
        public GH_Material(Guid rdk_id)
        {
            m_rdk_id = rdk_id;
            RefreshReferenceData();
        }

        public GH_Material(Color diffuse)
        {
            SetFromColour(diffuse);
        }

        /// <summary>
        /// The base value is a new DisplayMaterial built from the six channel values of other, so
        /// later edits to other do not reach this instance.
        /// </summary>
        public GH_Material(Rhino.Display.DisplayMaterial other)
            : base(new Rhino.Display.DisplayMaterial(other.Diffuse, other.Specular, other.Ambient, other.Emission, other.Shine, other.Transparency))
        {
        }

        /// <summary>
        /// This is the copy constructor. It does not have to be public, but it certainly cannot be private.
        /// The idea is that the Construct method calls this one for any non null instance of this class.
        /// The non-duplicate gateway to the copy constructor is the public interface method Duplicate()
        /// </summary>
        /// <param name="other"></param>
        public GH_Material(GH_Material other)
        {
            // A null value stays null in the copy. The RDK id is copied in either case.
            if (other.m_value != null) // Note that we use the underlying field rather than the public property here!
                m_value = new Rhino.Display.DisplayMaterial(other.m_value.Diffuse, other.m_value.Specular, other.m_value.Ambient, other.m_value.Emission, other.m_value.Shine, other.m_value.Transparency);

            m_rdk_id = other.m_rdk_id;
        }
        #endregion

        #region interface
        public override IGH_Goo Duplicate()
        {
            return DuplicateMaterial();
        }

        public GH_Material DuplicateMaterial()
        {
            return new GH_Material(this);
        }
        #endregion

        #region shared creation methods
        /// <summary>
        /// Create an OpenGL-style "standard" display material from a colour.
        /// </summary>
        /// <param name="colour">Diffuse colour of the shader.</param>
        /// <returns>A new display material.</returns>
        static public Rhino.Display.DisplayMaterial CreateStandardMaterial(Color colour)
        {
            // Emission is the diffuse colour scaled by 0.3. Transparency comes from alpha: A=255
            // gives 0.0, A=0 gives 1.0 and A=128 gives about 0.498.
            return new Rhino.Display.DisplayMaterial
            {
                Diffuse      = colour,
                Ambient      = Color.Black,
                Specular     = Color.White,
                Emission     = Grasshopper.GUI.GH_GraphicsUtil.ScaleColour(colour, 0.3),
                Shine        = 0.5,
                Transparency = (255-colour.A)/255.0,
            };
        }

        /// <summary>
        /// Create a Rhino document material from a colour.
        /// </summary>
        /// <param name="colour">Diffuse colour of the shader.</param>
        /// <returns>A new Rhino material.</returns>
        static public Rhino.DocObjects.Material CreateRhinoMaterial(Color colour)
        {
            // Diffuse is forced to alpha 255 because the colour's alpha is carried by Transparency
            // instead, by the same formula as CreateStandardMaterial.
            return new Rhino.DocObjects.Material
            {
                DiffuseColor      = Color.FromArgb(255, colour),
                AmbientColor      = Color.Black,
                SpecularColor     = Color.White,
                EmissionColor     = Grasshopper.GUI.GH_GraphicsUtil.ScaleColour(colour, 0.3),
                Shine             = 0.5, // better specular highlight
                Transparency      = (255-colour.A)/255.0,
            };
        }
        #endregion

        #region properties
        public override bool IsValid     { get { if (m_value == null) return false; return true; } }
        public override string IsValidWhyNot  { get { if (m_value == null) return "Material is a null reference."; return string.Empty; } }
        public override string TypeName          { get { return "Shader";  } }
        public override string TypeDescription   { get { return "OpenGL Shader (display material)"; } }

        public Guid RDK_ID
        {
          get { return m_rdk_id; }
          set { m_rdk_id = value; }
        }

        /// <summary>
        /// True if this display material is a reference to an RDK Shader.
        /// </summary>
        public bool IsReferencedShader
        {
          get { return !m_rdk_id.Equals(Guid.Empty); }
        }

        /// <summary>
        /// If this material references an RDK shader then ask Render to give us
        /// the display material for that shader.
        /// </summary>
        public RDK_GL_Result RefreshReferenceData()
        {
          // The id check comes first, so a material with no reference never probes for the plug-in
          // module.
          if (!IsReferencedShader)
            return RDK_GL_Result.none;
          // GetModuleHandle returns zero when the module is not loaded in this process. Success
          // only means the module is loaded; no material data is fetched here.
          if (GetModuleHandle("RDK.rhp") == IntPtr.Zero)
            return RDK_GL_Result.RDK_not_found;
          return RDK_GL_Result.success;
        }
        #endregion

        private void SetFromColour(Color col)
        {
          m_value = CreateStandardMaterial(col);
        }

        #region casting methods
        public override string ToString()
        {
          return IsReferencedShader ? "RDK Material" : "Material";
        }

        public override object ScriptVariable()
        {
            if (m_value == null)
                return null;

            // Scripts receive a new DisplayMaterial built from the stored one; a null value gives
            // null.
            return new Rhino.Display.DisplayMaterial(m_value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null)
                return false;

            Color cltmp = Color.Transparent;
            // Any source that converts to a colour replaces the whole value with a standard
            // material. RDK_ID is left as it was.
            if (GH_Convert.ToColor(source, ref cltmp, GH_Conversion.Both))
            {
                SetFromColour(cltmp);
                return true;
            }

            return false;
        }

        public override bool CastTo<T>(out T target)
        {
            // The stored instance itself is handed out, not a copy. A null value still returns
            // true, with a null target.
            if (typeof(T).IsAssignableFrom(typeof(Rhino.Display.DisplayMaterial)))
            {
                object ptr = m_value;
                target = (T)ptr;
                return true;
            }

            target = default(T);
            return false;
        }
        #endregion

        #region serialisation
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Channels are written only when a value exists, and the id is always written. Read
            // uses the presence of "diffuse" to rebuild the value.
            if (m_value != null)
            {
                writer.SetDrawingColor("diffuse", Value.Diffuse);
                writer.SetDrawingColor("ambient", Value.Ambient);
                writer.SetDrawingColor("emission", Value.Emission);
                writer.SetDrawingColor("specular", Value.Specular);
                writer.SetDouble("shine", Value.Shine);
                writer.SetDouble("transparency", Value.Transparency);
            }
            writer.SetGuid("rdk_id", RDK_ID);
            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // The value is reset first, so data without "diffuse" loads as a null value.
            m_value = null;
            if (reader.ItemExists("diffuse"))
            {
                m_value = new Rhino.Display.DisplayMaterial();
                m_value.Diffuse = reader.GetDrawingColor("diffuse");
                m_value.Ambient = reader.GetDrawingColor("ambient");
                m_value.Emission = reader.GetDrawingColor("emission");
                m_value.Specular = reader.GetDrawingColor("specular");
                m_value.Shine = reader.GetDouble("shine");
                m_value.Transparency = reader.GetDouble("transparency");
            }
            // Read unconditionally, because Write always stores rdk_id.
            RDK_ID = reader.GetGuid("rdk_id");
            return true;
        }
        #endregion

        /// <summary>
        /// Override standard proxy member creation.
        /// </summary>
        /// <returns></returns>
        public override IGH_GooProxy EmitProxy()
        {
            // The reference state is refreshed before the proxy is built; the result is ignored.
            RefreshReferenceData();
            return new GH_Material_Proxy(this);
        }
    }
}
