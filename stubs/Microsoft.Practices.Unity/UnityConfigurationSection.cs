// Stand-in for Microsoft.Practices.Unity.Configuration.UnityConfigurationSection (not served by NuGet):
// reads <unity><container><register type="..." mapTo="..."/></container></unity> and registers
// each mapping in a NuGet Unity container.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.Linq;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        private readonly List<KeyValuePair<string, string>> _registrations = new List<KeyValuePair<string, string>>();

        protected override void DeserializeSection(XmlReader reader)
        {
            foreach (var register in XElement.Load(reader).Descendants())
            {
                if (register.Name.LocalName == "register")
                {
                    _registrations.Add(new KeyValuePair<string, string>((string)register.Attribute("type"), (string)register.Attribute("mapTo")));
                }
            }
        }

        public IUnityContainer Configure(IUnityContainer container)
        {
            foreach (var registration in _registrations)
            {
                var from = Type.GetType(registration.Key, true);
                container.RegisterType(from, registration.Value == null ? from : Type.GetType(registration.Value, true));
            }
            return container;
        }
    }
}
