// Stand-in for Microsoft.Practices.Unity.Configuration (Unity 2 configuration section): reads
//   <unity><container>
//     <register type="..." mapTo="..." name="...">
//       <property name="..." dependencyType="..."/><interceptor type="TransparentProxyInterceptor"/>
//     </register>
//   </container></unity>
// and makes those registrations in a container.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        public const string SectionName = "unity";

        private XElement root;

        protected override void DeserializeSection(XmlReader reader)
        {
            root = XElement.Load(reader);
        }

        /// <summary>
        /// Only the first container element is read, whatever its name, and alias, namespace,
        /// assembly and lifetime elements are ignored, unlike Unity's section, so every type name
        /// has to be one that Type.GetType can load.
        /// </summary>
        public void Configure(IUnityContainer container)
        {
            if (root == null) return;
            XElement containerElement = root.Elements().FirstOrDefault(e => e.Name.LocalName == "container");
            if (containerElement == null) return;
            foreach (XElement register in containerElement.Elements().Where(e => e.Name.LocalName == "register"))
            {
                Type from = GetType(register, "type");
                Type to = register.Attribute("mapTo") == null ? from : GetType(register, "mapTo");
                XAttribute name = register.Attribute("name");
                bool intercept = register.Elements().Any(e => e.Name.LocalName == "interceptor");
                Dictionary<string, Type> properties = new Dictionary<string, Type>();
                foreach (XElement property in register.Elements().Where(e => e.Name.LocalName == "property"))
                {
                    properties[(string)property.Attribute("name")] = property.Attribute("dependencyType") == null ? null : GetType(property, "dependencyType");
                }
                container.RegisterType(from, to, name == null ? null : name.Value, properties.Count == 0 ? null : properties, intercept);
            }
        }

        private static Type GetType(XElement element, string attribute)
        {
            string typeName = (string)element.Attribute(attribute);
            Type type = Type.GetType(typeName, false);
            if (type == null)
                throw new ConfigurationErrorsException("Unity configuration: the type \"" + typeName + "\" cannot be loaded.");
            return type;
        }
    }
}
