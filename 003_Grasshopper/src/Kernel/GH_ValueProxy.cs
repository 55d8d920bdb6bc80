using System;
using System.ComponentModel;

using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Attributes;
using ComponentAttributes = Grasshopper.Kernel.Attributes.GH_ComponentAttributes;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides a base class for proxy objects that wrap a value of type T.
    /// </summary>
    public abstract class GH_ValueProxy<T> : IGH_ValueProxy
    {
        /// <summary>
        /// Nothing here sets m_Valid, so IsValid stays false unless a derived class sets the flag
        /// or overrides IsValid.
        /// </summary>
        protected bool m_Valid;
        protected T m_Value;
        protected string m_UserString;

        protected string m_Name;

        protected bool m_IsStringProxy;


        /// <summary>
        /// Class constructor, you only need to supply the initial value, a name and specify whether
        /// or not this is a 'string proxy'. Proxies are 'string proxies' when their ToString and FromString
        /// methods have been properly implemented.
        /// </summary>
        /// <param name="nValue">Initial value of the proxy.</param>
        /// <param name="nProxyName">Name of the proxy.</param>
        /// <param name="bIsStringProxy">True if using ToString and FromString methods to (de)serialize.</param>
        protected GH_ValueProxy(T nValue, string nProxyName, bool bIsStringProxy)
        {
            m_Value = nValue;

            m_Name = nProxyName;

            m_IsStringProxy = bIsStringProxy;
        }

        /// <summary>
        /// Gets or sets a string used to represent the variable throughout the UI.
        /// <para>If no user string is set, this will return the object's 'ToString' equivalent.</para>
        /// <para>To remove user string, simply set this property to an empty or null string.</para>
        /// </summary>
        [Browsable(false)]
        public string UserString
        {
            get
            {
                // A null or empty user string falls back to ToString, so assigning either clears
                // the override.
                return string.IsNullOrEmpty(m_UserString) ? ToString() : m_UserString;
            }
            set
            {
                m_UserString = value; 
            }
        }

        /// <summary>
        /// Default implementation simply invokes the m_Value ToString() method.
        /// For most 'simple' classes this is sufficient.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // string.Format turns a null m_Value into an empty string instead of throwing.
            return string.Format("{0}", m_Value);
        }
        /// <summary>
        /// Default implementation will always return false.
        /// </summary>
        /// <param name="in"></param>
        /// <returns></returns>
        public virtual bool FromString(string @in)
        {
            // Returns false as a refusal: the base proxy cannot parse text, so derived string
            // proxies must override this.
            return false;
        }
        /// <summary>
        /// Default implementation will simply return the input string.
        /// </summary>
        /// <param name="in"></param>
        /// <returns></returns>
        public virtual string MutateString(string @in)
        {
            return @in;
        }

        /// <summary>
        /// Gets or sets the value of the proxy.
        /// </summary>
        [Browsable(false)]
        public T Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        /// <summary>
        /// Gets the proxy name.
        /// </summary>
        [Browsable(false)]
        public string ProxyName
        {
            get { return m_Name; }
        }

        [Browsable(false)]
        public object ProxyValue
        {
            get { return m_Value; }
        }

        [Browsable(false)]
        public Type ProxyType
        {
            // Comes from the type argument, not the stored value, so it holds even when m_Value is
            // null.
            get { return typeof(T); }
        }

        [Browsable(false)]
        public bool IsParsable
        {
            // Reflects only the flag passed to the constructor; it is not checked against whether
            // FromString is overridden.
            get { return m_IsStringProxy; }
        }

        public virtual bool IsValid
        {
            get { return m_Valid; }
        }

        public IGH_ValueProxy Duplicate()
        {
            // The non-generic interface duplicate defers to the typed one, so subclasses implement
            // only Duplicate_T.
            return Duplicate_T();
        }
        public abstract GH_ValueProxy<T> Duplicate_T();
    }
}
