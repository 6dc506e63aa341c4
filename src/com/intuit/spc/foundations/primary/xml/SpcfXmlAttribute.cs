/*
 * Stores one parsed attribute as an immutable record of local name, qualified name, namespace URI
 * and value. The constructor sets each field once, and read-only virtual getters expose them.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    public class SpcfXmlAttribute
    {
        private string mName;
        private string mQualifiedName;
        private string mUri;
        private string mValue;

        /// <summary>
        /// Arguments are stored as given with no null checks, so any getter can return null.
        /// </summary>
        public SpcfXmlAttribute(string name, string qName, string uri, string val)
        {
            this.mName = name;
            this.mQualifiedName = qName;
            this.mUri = uri;
            this.mValue = val;
        }

        public virtual string Name
        {
            get { return this.mName; }
        }

        public virtual string QualifiedName
        {
            get { return this.mQualifiedName; }
        }

        public virtual string NamespaceUri
        {
            get { return this.mUri; }
        }

        public virtual string Value
        {
            get { return this.mValue; }
        }
    }
}
