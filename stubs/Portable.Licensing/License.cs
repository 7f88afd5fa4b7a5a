// Stand-in for the Portable.Licensing package, which no registry here serves: only the members that the
// LicensingHelper of MiteNia.WPF.Gestion and MiteNia.WPF.Paie call. It reads a licence file (the library's
// XML: Customer, Expiration, ProductFeatures, Signature) and checks what it can (licensed-to, expiry). It
// cannot check a signature, so Signature() always fails: no licence passes the stand-in's validation, and
// the licence check stays in force.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Portable.Licensing.Validation;

namespace Portable.Licensing
{
    public class License
    {
        private readonly XElement _xmlData;

        private License(XElement xmlData)
        {
            _xmlData = xmlData;
        }

        /// <summary>Reads a licence from its XML text.</summary>
        public static License Load(TextReader reader)
        {
            return new License(XElement.Load(reader, LoadOptions.None));
        }

        public Customer Customer
        {
            get { return new Customer(_xmlData.Element("Customer") ?? new XElement("Customer")); }
        }

        public LicenseAttributes ProductFeatures
        {
            get { return new LicenseAttributes(_xmlData.Element("ProductFeatures") ?? new XElement("ProductFeatures"), "Feature"); }
        }

        /// <summary>The end of the licence; a licence without one never ends.</summary>
        public DateTime Expiration
        {
            get
            {
                var expiration = _xmlData.Element("Expiration")?.Value;
                return string.IsNullOrEmpty(expiration)
                    ? DateTime.MaxValue
                    : DateTime.ParseExact(expiration, "r", CultureInfo.InvariantCulture);
            }
        }

        public IStartValidationChain Validate()
        {
            return new ValidationChainBuilder(this);
        }
    }

    public class Customer
    {
        private readonly XElement _xmlData;

        internal Customer(XElement xmlData)
        {
            _xmlData = xmlData;
        }

        public string Email
        {
            get { return _xmlData.Element("Email")?.Value; }
        }
    }

    /// <summary>Named values of a licence (its product features).</summary>
    public class LicenseAttributes
    {
        private readonly XElement _xmlData;
        private readonly string _childName;

        internal LicenseAttributes(XElement xmlData, string childName)
        {
            _xmlData = xmlData;
            _childName = childName;
        }

        /// <summary>The value stored under the key, or null when the licence has none.</summary>
        public string Get(string key)
        {
            return _xmlData.Elements(_childName)
                .FirstOrDefault(e => (string)e.Attribute("name") == key)?.Value;
        }
    }
}
