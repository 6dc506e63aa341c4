/*
 * Tracks namespace prefix scopes as a chain of contexts, each holding the prefix-to-URI
 * declarations of one nesting level. PushContext adds a child context and PopContext returns to
 * its parent, so the two calls must pair. Lookups walk from the innermost context outward, letting
 * inner declarations shadow outer ones. The root context maps "xml" to the reserved XML namespace,
 * so that prefix resolves at every depth.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Collections;

    /// <summary>
    ///  Keeps the namespace scopes of an XML writer: each element opens a
    ///  context in which prefixes are declared, and closing it drops them.
    /// </summary>
    public class SpcfNamespaceSupport
    {
        private const string XmlNamespaceUri = "http://www.w3.org/XML/1998/namespace";

        private SpcfNamespaceContext mContext;

        public SpcfNamespaceSupport()
        {
            this.mContext = new SpcfNamespaceContext(null);
            this.mContext.mDeclarations.Add("xml", XmlNamespaceUri);
        }

        public virtual void PushContext()
        {
            this.mContext = new SpcfNamespaceContext(this.mContext);
        }

        public virtual void PopContext()
        {
            // Declarations made since the matching PushContext are dropped with this context.
            this.mContext = this.mContext.mParent;
        }

        public virtual void DeclarePrefix(string prefix, string uri)
        {
            this.mContext.mDeclarations.Add(prefix, uri);
        }

        public virtual string GetURI(string prefix)
        {
            for (SpcfNamespaceContext context = this.mContext; context != null; context = context.mParent)
            {
                // The innermost context that declares the prefix wins; null means no context
                // declares it.
                string uri = context.mDeclarations.GetItem(prefix);
                if (uri != null)
                {
                    return uri;
                }
            }
            return null;
        }

        public virtual string GetPrefix(string uri)
        {
            for (SpcfNamespaceContext context = this.mContext; context != null; context = context.mParent)
            {
                ISpcfIterator<string> prefixIt = context.mDeclarations.KeyList.Iterator;
                while (prefixIt.HasNext())
                {
                    string prefix = prefixIt.Next();
                    // The empty default prefix is skipped, and the GetURI check rejects a rebound
                    // prefix: if an outer context maps "a" to X and an inner one maps "a" to Y,
                    // GetPrefix(X) finds "a", but GetURI("a") gives Y, so null is returned.
                    if (!"".Equals(prefix) && uri.Equals(this.GetURI(prefix)))
                    {
                        return prefix;
                    }
                }
            }
            return null;
        }

        public virtual ISpcfIterator<string> DeclaredPrefixes
        {
            // Lists only prefixes declared in the current context, not its ancestors.
            get { return this.mContext.mDeclarations.KeyList.Iterator; }
        }

        private class SpcfNamespaceContext
        {
            internal SpcfNamespaceContext mParent;
            internal SpcfHashMap<string, string> mDeclarations = SpcfFactory.Instance.CreateHashMap<string, string>();

            internal SpcfNamespaceContext(SpcfNamespaceContext parent)
            {
                this.mParent = parent;
            }
        }
    }
}
