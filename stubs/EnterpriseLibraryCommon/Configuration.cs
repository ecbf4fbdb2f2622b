// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration (Enterprise Library
// Common): only the configuration types that SolreNix.Core's exception-handling pipelines name.
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// A source of configuration sections.
    /// </summary>
    public interface IConfigurationSource
    {
    }

    /// <summary>
    /// Links a runtime type to the configuration element type that describes it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType)
        {
        }
    }

    /// <summary>
    /// A configuration element with a name and the type it configures.
    /// </summary>
    public class NameTypeConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("type")]
        public string TypeName
        {
            get { return (string)this["type"]; }
        }

        public Type Type
        {
            get { return string.IsNullOrEmpty(TypeName) ? null : System.Type.GetType(TypeName, true); }
        }
    }

    /// <summary>
    /// A collection of named elements; an entry whose type names no known element type is read as
    /// TCustomElementData.
    /// </summary>
    public class NameTypeConfigurationElementCollection<T, TCustomElementData> : ConfigurationElementCollection, IEnumerable<T>
        where T : NameTypeConfigurationElement, new()
        where TCustomElementData : T, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new TCustomElementData();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Name;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            System.Collections.IEnumerator e = base.GetEnumerator();
            while (e.MoveNext())
            {
                yield return (T)e.Current;
            }
        }
    }
}
