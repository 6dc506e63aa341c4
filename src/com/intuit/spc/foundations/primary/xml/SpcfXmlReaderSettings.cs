/*
 * Holds options for an XML reader: content handler, resolver, validation handler and type,
 * whitespace preservation, a DTD ban, and parallel lists of schema namespaces and URIs. AddSchema
 * appends to both lists together, so index i of SchemaNamespaces pairs with index i of SchemaUris.
 * Through these setters, DisallowDTD and ValidationType guard each other, so DTD validation and a
 * DTD ban cannot both be set, whichever is assigned first.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Collections;
    using System;

    public class SpcfXmlReaderSettings
    {
        /// <summary>
        /// Parallel to mSchemaNamespaces. The getters return these lists themselves, not copies, so
        /// anyone adding directly must keep both lists the same length.
        /// </summary>
        private SpcfArrayList<string> mSchemaUris;
        private SpcfArrayList<string> mSchemaNamespaces;
        private ISpcfSaxHandler mSaxHandler;
        private ISpcfXmlValidationHandler mValidationHandler;
        private ISpcfXmlResolver mResolver;
        private bool mPreserveWhitespaces;
        private bool mDisallowDTD;
        /// <summary>
        /// Defaults to None, so a new settings object does no validation and DisallowDTD can be
        /// turned on at once.
        /// </summary>
        private SpcfXmlValidationTypeEnum mValidationType = SpcfXmlValidationTypeEnum.None;

        public SpcfXmlReaderSettings()
        {
            // Both lists come from the portability factory and start empty.
            SpcfFactory instance = SpcfFactory.Instance;
            this.mSchemaUris = instance.CreateArrayList<string>();
            this.mSchemaNamespaces = instance.CreateArrayList<string>();
        }

        public virtual void AddSchema(string ns, string uri)
        {
            // Checked before either list changes, so a null uri leaves the pairing intact.
            SpcfParamValidator.CheckIsNotNull(uri, "uri");
            // A null namespace is stored as an empty string so the lists stay the same length.
            // AddSchema(null, "a.xsd") adds "" and "a.xsd". AddSchema(" urn:x ", "b.xsd") adds
            // "urn:x", since only the namespace is trimmed.
            if (ns != null)
            {
                this.mSchemaNamespaces.Add(ns.Trim());
            }
            else
            {
                this.mSchemaNamespaces.Add("");
            }
            this.mSchemaUris.Add(uri);
        }

        public virtual bool DisallowDTD
        {
            get { return this.mDisallowDTD; }
            set
            {
                // Order matters. Setting ValidationType to DTD and then DisallowDTD to true throws
                // SpcfIllegalStateException. Setting it to false is always allowed.
                if ((this.mValidationType == SpcfXmlValidationTypeEnum.DTD) && value)
                {
                    throw new SpcfIllegalStateException("disallow cannot be true when validation type is set to DTD");
                }
                this.mDisallowDTD = value;
            }
        }

        public virtual bool PreserveWhitespaces
        {
            get { return this.mPreserveWhitespaces; }
            set { this.mPreserveWhitespaces = value; }
        }

        public virtual ISpcfSaxHandler ContentHandler
        {
            get { return this.mSaxHandler; }
            set { this.mSaxHandler = value; }
        }

        public virtual ISpcfXmlResolver XmlResolver
        {
            get { return this.mResolver; }
            set { this.mResolver = value; }
        }

        public virtual ISpcfXmlValidationHandler ValidationHandler
        {
            get { return this.mValidationHandler; }
            set { this.mValidationHandler = value; }
        }

        public virtual SpcfXmlValidationTypeEnum ValidationType
        {
            get { return this.mValidationType; }
            set
            {
                // Rejects null before the DTD check, so the field never holds null through this
                // setter.
                SpcfParamValidator.CheckIsNotNull(value, "type");
                // Mirrors the DisallowDTD guard. With the ban on, only None or XSD can be
                // assigned.
                if ((value == SpcfXmlValidationTypeEnum.DTD) && this.mDisallowDTD)
                {
                    throw new SpcfIllegalStateException("type cannot be SpcfXmlValidationTypeEnum.DTD when DTD is disallowed.");
                }
                this.mValidationType = value;
            }
        }

        public virtual SpcfArrayList<string> SchemaUris
        {
            get { return this.mSchemaUris; }
        }

        public virtual SpcfArrayList<string> SchemaNamespaces
        {
            get { return this.mSchemaNamespaces; }
        }
    }
}
