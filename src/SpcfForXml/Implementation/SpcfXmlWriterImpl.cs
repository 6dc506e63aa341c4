/*
 * Serializes XML as a forward-only text stream onto the wrapped SpcfWriter, keeping a stack with
 * one entry per open element. Each element's start tag is left open after "<qName" and its
 * attributes. It is finished only when content, a child, or the end tag arrives, and at that point
 * the namespace declarations made for that element are written just before ">". Each element's
 * flags decide whether it closes as "/>", with the end tag on the same line, or with the end tag
 * on its own indented line. Two namespace contexts and two forced-declaration tables exist, one
 * for use after WriteStartDocument and one for fragments written without it; NamespaceSupport
 * chooses between them by mDocStarted. WriteEndDocument closes whatever is open and calls Reset,
 * so the same writer can produce another document.
 */
using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Xml
{
    /// <summary>
    ///  A class that represents the primary stream writer that allows an XMl document
    ///  to be created.
    /// </summary>
    public class SpcfXmlWriterImpl : SpcfXmlWriter
    {
        // wraps the textWriter
        private SpcfWriter mWriter;
        /// <summary>
        /// Settings are read at every write rather than copied, so changes made through the
        /// Settings property affect all output written after the change.
        /// </summary>
        private SpcfSettingsImpl mSettings = new SpcfSettingsImpl();
        // keeps track of the opened element levels
        private int mElementLevel;

        // keeps track of the opened elements
        private SpcfStack<SpcfElementStackData> mElementStack =
            SpcfFactory.Instance.CreateStack<SpcfElementStackData>();

        // has the document been started
        private bool mDocStarted;
        // has the root element been opened
        private bool mRootElement;
        // has a doctype specifier been added
        private bool mHasDoctype;

        // the forced prefixes
        private SpcfHashMap<string, string> mForcedDocTable;
        /// <summary>
        /// Forced declarations for the outermost element when no document has been started
        /// (fragment mode); it is created lazily and dropped when that element closes.
        /// </summary>
        private SpcfHashMap<string, string> mForcedFragTable;
        /// <summary>
        /// Namespace context used while a document is started; NamespaceSupport creates it lazily,
        /// and it is set to null when the root element closes and in Reset.
        /// </summary>
        private SpcfNamespaceSupport mNsSupportDoc;
        /// <summary>
        /// Namespace context used in fragment mode, with the same lazy creation and clearing as the
        /// document context.
        /// </summary>
        private SpcfNamespaceSupport mNsSupportFrag;
        /// <summary>
        /// Source of generated "__NS" prefixes; it is reset to 0 when a new top-level element
        /// follows a closed one, and in Reset.
        /// </summary>
        private int mPrefixCounter;

        /**
         * Initializes this class.
         * @param textWriter text writer
         */
        protected internal SpcfXmlWriterImpl(SpcfWriter textWriter)
        {
            // The constructor does no null check; instances are obtained through the factory or
            // NewInstance.
            mWriter = textWriter;
        }

        /// <summary>
        ///  Convenient way to obtain an XML writer without using SpcfXmlFactory. It
        ///  just delegates to SpcfXmlFactory#CreateXmlWriter.
        /// </summary>
        public static SpcfXmlWriter NewInstance(SpcfStringBuilder spcfStringBuilder)
        {
            // Only this overload validates its argument; the SpcfWriter overload passes its
            // argument straight to the factory.
            SpcfParamValidator.CheckIsNotNull(spcfStringBuilder, "spcfStringBuilder");
            return SpcfXmlFactory.Instance.CreateXmlWriter(new SpcfStringWriter(spcfStringBuilder));
        }

        /// <summary>
        ///  Convenient way to obtain an XML writer without using SpcfXmlFactory. It
        ///  just delegates to SpcfXmlFactory#CreateXmlWriter(SpcfWriter).
        /// </summary>
        public static SpcfXmlWriter NewInstance(SpcfWriter textWriter)
        {
            return SpcfXmlFactory.Instance.CreateXmlWriter(textWriter);
        }

        /// <summary>
        ///  Writes the start of the document.
        /// </summary>
        public override void WriteStartDocument()
        {
            if (mDocStarted)
            {
                throw new SpcfInvalidXmlException("A document has already been started.");
            }

            // Any elements left open from fragment output are closed first, and the end-of-line
            // separates that output from the declaration. This runs before mDocStarted is set, so
            // those elements pop their contexts from the fragment namespace support.
            if (CloseAllElements())
            {
                Write(mSettings.EndOfLine);
            }

            // With quote char '"' and end-of-line "\n", this writes <?xml version="1.0"?> followed
            // by a blank line.
            Write("<?xml version=" + mSettings.QuoteChar + "1.0" + mSettings.QuoteChar + "?>" + mSettings.EndOfLine + mSettings.EndOfLine);
            mDocStarted = true;
            mRootElement = false; // a fragment written before does not count as this document's root
        }

        /// <summary>
        ///  Writes the start of the document with the encoding and standalone attributes.
        /// </summary>
        public override void WriteStartDocument(string encoding, bool standalone)
        {
            if (mDocStarted)
            {
                throw new SpcfInvalidXmlException("A document has already been started.");
            }

            if (CloseAllElements())
            {
                Write(mSettings.EndOfLine);
            }

            string text = "<?xml version=" + mSettings.QuoteChar + "1.0" + mSettings.QuoteChar;
            // A null or empty encoding omits the attribute, while standalone is written in every
            // case. For example, "UTF-8" with false gives <?xml version="1.0" encoding="UTF-8"
            // standalone="no"?>.
            if (encoding != null && encoding.Length != 0)
            {
                text += " " + "encoding=" + mSettings.QuoteChar + encoding + mSettings.QuoteChar;
            }
            text += " " + "standalone=" + mSettings.QuoteChar + (standalone ? "yes" : "no") + mSettings.QuoteChar;
            text += "?>" + mSettings.EndOfLine + mSettings.EndOfLine;
            Write(text);
            mDocStarted = true;
            mRootElement = false; // a fragment written before does not count as this document's root
        }

        /// <summary>
        ///  Closes all open elements and resets this instance
        ///  so that it can be used to serialize another XML document
        ///  to the same underlying textWriter provided while constructing
        ///  this instance.
        /// </summary>
        public override void WriteEndDocument()
        {
            if (!mDocStarted)
            {
                throw new SpcfInvalidXmlException("An XML document has not been started.");
            }
            // mRootElement is set only by InternalWriteStartElement, so a document with no element
            // throws here and stays in the started state.
            if (!mRootElement)
            {
                throw new SpcfInvalidXmlException("An XML document must have a root element.");
            }
            // Callers do not have to end the root themselves, because any elements still open are
            // closed here.
            CloseAllElements();
            Write(mSettings.EndOfLine);
            // Reset clears the element stack, the flags, the doctype marker, the prefix counter
            // and the namespace state so that a new document can follow.
            Reset();
        }

        /// <summary>
        ///  Writes an element with the specified name and optional text value.
        /// </summary>
        public override void WriteElementString(string name, string val)
        {
            WriteStartElement(name);
            // With a null val the element gets no content and closes as "<name/>". An empty string
            // still goes through WriteRaw, which marks content, so the result is "<name></name>".
            if (val != null)
            {
                WriteString(val);
            }
            WriteEndElement();
        }

        /// <summary>
        ///  Writes the specified start tag.
        /// </summary>
        public override void WriteStartElement(string name)
        {
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            InternalWriteStartElement(name, null, null);
        }

        /// <summary>
        ///  Writes a start tag with the specified namespace and prefix.
        /// </summary>
        public override void WriteStartElement(string name, string ns, string prefix)
        {
            // Here the namespace is required, while the prefix may be null or empty; DoPrefix
            // decides how either value is used.
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            SpcfParamValidator.CheckIsNotNullOrEmptyString(ns, "ns");
            InternalWriteStartElement(name, ns, prefix);
        }

        /// <summary>
        ///  Closes one element and pops the corresponding namespace scope.
        /// </summary>
        public override void WriteEndElement()
        {
            if (mElementStack.Empty())
            {
                throw new SpcfInvalidXmlException("No current open element was found.");
            }

            string text = "";
            // The element on top of the stack decides which of the three end forms is written.
            SpcfElementStackData currentElement = mElementStack.Peek();
            if (currentElement.IsEmpty())
            {
                // Nothing has followed the start tag, so this element's pending namespace
                // declarations are written now and the tag self-closes.
                WriteNSAttributes();
                text += "/>";  // terminating
            }
            else if (!currentElement.mHasElements)
            {
                // Text-only content keeps the end tag on the same line as the content.
                text = text + "</" + currentElement.mName + ">";  // terminating
            }
            else
            {
                // mElementLevel still counts this element, so level - 1 is its own depth. With
                // Indentation 2, closing a level-2 element writes an end-of-line and 2 indent
                // characters. forceEndOfLine puts the root's end tag on a new line even at depth
                // 0.
                WriteIndentationString(mElementLevel - 1, true);
                text = text + "</" + currentElement.mName + ">";  // terminating
            }
            Write(text);
            // The pop, the level decrement and PopContext undo the push, increment and PushContext
            // made in InternalWriteStartElement, in the same pairing.
            mElementStack.Pop();
            mElementLevel--;
            NamespaceSupport.PopContext();
            // When the outermost element closes, the namespace contexts and forced tables are
            // dropped so the next top-level element starts fresh. mRootElement stays true, so in
            // document mode a second top-level element is rejected.
            if (mRootElement && (mElementLevel == 0))
            {
                mNsSupportDoc = null;
                mNsSupportFrag = null;
                mForcedDocTable = null;
                mForcedFragTable = null;
            }
        }

        /// <summary>
        ///  Writes the specified attribute and the value of the attribute.
        /// </summary>
        public override void WriteAttributeString(string name, string val)
        {
            // The value may be empty but not null.
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            SpcfParamValidator.CheckIsNotNull(val, "val");
            InternalWriteAttributeString(name, null, null, val);
        }

        /// <summary>
        ///  Writes the specified attribute with the value and associates it with an
        ///  XML namespace.
        /// </summary>
        public override void WriteAttributeString(string name, string ns, string prefix, string val)
        {
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            SpcfParamValidator.CheckIsNotNullOrEmptyString(ns, "ns");
            // An empty prefix is rejected for attributes, while null lets DoPrefix find or
            // generate one.
            if (prefix != null && prefix.Length == 0)
            {
                throw new SpcfArgumentOutOfRangeException("prefix", prefix);
            }
            SpcfParamValidator.CheckIsNotNull(val, "val");
            InternalWriteAttributeString(name, ns, prefix, val);
        }

        /// <summary>
        ///  Writes the specified text, encoding it as XML character data.
        /// </summary>
        public override void WriteString(string val)
        {
            SpcfParamValidator.CheckIsNotNull(val, "val");
            // The text is escaped first and then passed through WriteRaw, so the same tag closing
            // and content marking apply.
            WriteRaw(SpcfXmlConvert.EncodeString(val));
        }

        /// <summary>
        ///  Writes the specified string without escaping the text.
        /// </summary>
        public override void WriteRaw(string val)
        {
            SpcfParamValidator.CheckIsNotNull(val, "val");
            // Raw text is accepted only inside an open element.
            if (mElementStack.Empty())
            {
                throw new SpcfInvalidXmlException("No current open element was found.");
            }

            // check to see if the current element tag has to be closed
            if (mElementStack.Peek().IsEmpty())
            {
                // The first content finishes the pending start tag, which writes its namespace
                // declarations.
                EndElementStartTag();
            }
            Write(val);
            // This flag makes WriteEndElement write the end tag on the same line instead of
            // self-closing.
            mElementStack.Peek().mHasContent = true;
        }

        /// <summary>
        ///  Writes a processing instruction.
        /// </summary>
        public override void WriteProcessingInstruction(string name, string val)
        {
            // Only the exact target "xml", in any letter case, is rejected; a target such as
            // "xml-stylesheet" is accepted.
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            // "xml" reserved pi target
            if (name.ToLower().Equals("xml"))
            {
                throw new SpcfInvalidXmlException("A processing instruction name cannot be 'xml'");
            }
            // A space always follows the target, so a null or empty value yields "<?name ?>".
            string text = "<?" + name + " ";
            if (val != null && val.Length > 0)
            {
                text += val + "?>";
            }
            else
            {
                text += "?>";
            }
            // Placement depends on whether an element is open; see WriteSpecialInstructions.
            WriteSpecialInstructions(text);
        }

        /// <summary>
        ///  Writes the DOCTYPE declaration with the specified name and optional attributes.
        /// </summary>
        public override void WriteDocType(string name, string pubid, string sysid, string subset)
        {
            SpcfParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            // mRootElement stays true after the first element has closed, until Reset, so a
            // DOCTYPE is accepted only before any element of the current document.
            if (mRootElement || !mElementStack.Empty())
            {
                throw new SpcfInvalidXmlException("DOCTYPE declaration can only appear in the Xml prolog");
            }
            if (mHasDoctype)
            {
                throw new SpcfInvalidXmlException("DOCTYPE declaration cannot appear multiple times in in the Xml prolog");
            }
            string text = "<!DOCTYPE " + name;
            if (pubid != null)
            {
                // The literals always use double quotes rather than the QuoteChar setting. With a
                // pubid and no sysid the system literal is empty; for example, name "html" and
                // pubid "X" give <!DOCTYPE html PUBLIC "X" "">.
                text = text + " " + "PUBLIC" + " " + "\"" + pubid + "\"" + " " + "\"";
                if (sysid != null)
                {
                    text += sysid;
                }
                text += "\"";
            }
            else if (sysid != null)
            {
                text = text + " " + "SYSTEM" + " " + "\"" + sysid + "\"";
            }
            if (subset != null)
            {
                // The subset is appended with no space before it; for example, name "a" and subset
                // "x" give <!DOCTYPE a[x]>.
                text = text + "[" + subset + "]";
            }
            // The line ending is always "\r\n" here, not the EndOfLine setting.
            text += ">\r\n";
            Write(text);
            mHasDoctype = true;
        }

        /// <summary>
        ///  Writes the XML comment.
        /// </summary>
        public override void WriteComment(string text)
        {
            // A null comment is allowed and is written as <!---->.
            if (text != null && text.IndexOf("--") >= 0)
            {
                throw new SpcfInvalidXmlException("A comment cannot contain \"--\" (double-hyphen)");
            }
            WriteSpecialInstructions("<!--" + ((text != null) ? text : "") + "-->");
        }

        /// <summary>
        ///  Forces a NS declaration with the specified uri and a prefix.
        /// </summary>
        public override void ForceNSDecl(string uri, string prefix)
        {
            SpcfParamValidator.CheckIsNotNullOrEmptyString(uri, "uri");
            // Entries are read when the outermost element's start tag is finished in document
            // mode, and the table is set to null when that element closes. Forced declarations
            // therefore have to be registered again for each root.
            if (mForcedDocTable == null)
            {
                mForcedDocTable = SpcfFactory.Instance.CreateHashMap<string, string>();
            }
            mForcedDocTable.Add(uri, prefix);
        }

        /// <summary>
        ///  Forces a NS declaration to appear as the attribute of the fragment
        ///  element (i.e the root element of a document).
        /// </summary>
        public override void ForceNSFragment(string uri, string prefix)
        {
            // This is the fragment-mode counterpart of ForceNSDecl; ForceNSDecls reads this table
            // only while no document has been started.
            SpcfParamValidator.CheckIsNotNullOrEmptyString(uri, "uri");
            if (mForcedFragTable == null)
            {
                mForcedFragTable = SpcfFactory.Instance.CreateHashMap<string, string>();
            }
            mForcedFragTable.Add(uri, prefix);
        }

        /// <summary>
        ///  Writes non-significant whitespace.
        /// </summary>
        public override void WriteWhitespace(string ws)
        {
            // Null or empty whitespace is a no-op rather than an error.
            if (ws == null || ws.Length == 0)
            {
                return;  // just return gracefully, harmless
            }
            for (int i = 0; i < ws.Length; i++)
            {
                char c = ws[i];
                // Only space, carriage return, line feed and tab are accepted, and the error
                // message reports the index of the first other character.
                if ((c != ' ') && (c != '\r') && (c != '\n') && (c != '\t'))
                {
                    throw new SpcfInvalidXmlException("Non whitespace found in '"
                        + ws + "' at position " + i);
                }
            }
            // The text is written as is, and no element flags are changed, so it does not affect
            // how the current element is closed.
            Write(ws);
        }
        // writes to the underlying textWriter
        private void Write(string s)
        {
            mWriter.Write(s);
        }

        // writes to the underlying textWriter
        private void Write(char c)
        {
            mWriter.Write(c);
        }

        /// <summary>
        /// Comments and processing instructions outside any element get a trailing end-of-line
        /// before the root and a leading one after it, when indented. Inside an element they finish
        /// a pending start tag and count as content.
        /// </summary>
        private void WriteSpecialInstructions(string text)
        {
            if (mElementStack.Empty())
            {
                if (!mRootElement)
                    Write(text + (mSettings.Indented ? mSettings.EndOfLine : ""));
                else
                    Write(((mSettings.Indented ? mSettings.EndOfLine : "")) + text);
            }
            else
            {
                if (mElementStack.Peek().IsEmpty())
                {
                    EndElementStartTag();
                }
                Write(text);
                mElementStack.Peek().mHasContent = true;
            }
        }

        /// <summary>
        /// Namespace declarations are attributes of this element, so they have to be written before
        /// "&gt;".
        /// </summary>
        private void EndElementStartTag()
        {
            WriteNSAttributes();
            Write(">");
        }

        private void WriteNSAttributes()
        {
            // Level 1 is the outermost element, so forced declarations are declared into its
            // context first and then written together with any others by WriteNSDecls.
            if (mElementLevel == 1)
            { // root element
                ForceNSDecls();
            }
            WriteNSDecls();
        }

        private void ForceNSDecls()
        {
            SpcfHashMap<string, string> forcedTable;
            // The table is chosen by the same mDocStarted test that NamespaceSupport uses, so the
            // forced entries land in the matching context.
            if (mDocStarted)
            {
                forcedTable = mForcedDocTable;
            }
            else
            {
                forcedTable = mForcedFragTable;
            }
            if (forcedTable != null)
            {
                ISpcfIterator<string> forceIt = forcedTable.KeyList.Iterator;
                while (forceIt.HasNext())
                {
                    string uri = forceIt.Next();
                    string prefix = forcedTable.GetItem(uri);
                    // DoPrefix is called with isElement true, so an empty suggested prefix can
                    // bind the default namespace. A URI that is already bound adds no new
                    // declaration.
                    DoPrefix(uri, prefix, true);
                }
            }
        }

        private void WriteNSDecls()
        {
            // These are the prefixes the current context reports as declared; DoPrefix declares
            // into this same context after InternalWriteStartElement pushes it.
            ISpcfIterator<string> declPrefixesIt = NamespaceSupport.DeclaredPrefixes;
            while (declPrefixesIt.HasNext())
            {
                string prefix = declPrefixesIt.Next();
                string uri = NamespaceSupport.GetURI(prefix);
                // A missing URI is written as an empty value.
                if (uri == null)
                {
                    uri = "";
                }
                string attrText = " ";
                // The empty prefix is written as the default namespace declaration xmlns="...".
                if ("".Equals(prefix))
                {
                    attrText += "xmlns=" + mSettings.QuoteChar;
                }
                else
                {
                    attrText += "xmlns:" + prefix + "=" + mSettings.QuoteChar;
                }
                attrText += SpcfXmlConvert.EncodeAttribute(uri);
                attrText += mSettings.QuoteChar;
                Write(attrText);
            }
        }

        /// <summary>
        /// If DoPrefix returns "a" for localName "item", the result is "a:item"; if it returns ""
        /// or null, the result is just "item".
        /// </summary>
        private string GetQName(string uri, string localName, string prefix, bool isElement)
        {
            string modPrefix = DoPrefix(uri, prefix, isElement);
            string qName = "";
            if ((modPrefix != null) && !"".Equals(modPrefix))
            {
                qName = qName + modPrefix + ":";
            }
            qName += localName;
            return qName;
        }

        private void InternalWriteStartElement(string name, string ns, string prefix)
        {
            // A new top-level element after the outermost one has closed resets the prefix
            // counter. It is an error in document mode but allowed in fragment mode.
            if (mRootElement && (mElementLevel == 0))
            {
                mPrefixCounter = 0;
                if (mDocStarted)
                {
                    throw new SpcfInvalidXmlException(
                        "An XML document cannot have multiple root elements.");
                }
            }
            if (!mElementStack.Empty())
            {
                // A parent's start tag that is still open is finished before the child's "<" is
                // written.
                if (mElementStack.Peek().IsEmpty())
                {
                    EndElementStartTag();
                }
            }
            // Depth 0 writes no indentation, so the root follows directly after whatever precedes
            // it.
            WriteIndentationString(mElementLevel, false);
            // The context is pushed before GetQName so that prefixes declared for this element
            // belong to it and are popped in WriteEndElement.
            NamespaceSupport.PushContext();
            string qName;
            if (ns != null)
            {
                qName = GetQName(ns, name, prefix, true);
            }
            else
            {
                // Without a namespace the name is written exactly as given and nothing is
                // declared.
                qName = name;
            }
            Write("<" + qName);
            mElementLevel++;
            if (!mElementStack.Empty())
            {
                // Marking the parent makes its end tag go on its own indented line.
                mElementStack.Peek().mHasElements = true;
            }
            SpcfElementStackData newElement = new SpcfElementStackData(qName);
            mElementStack.Push(newElement);
            mRootElement = true;
        }

        private void InternalWriteAttributeString(string name, string ns, string prefix, string val)
        {
            if (mElementStack.Empty())
            {
                throw new SpcfInvalidXmlException("No current open element was found.");
            }
            // Attributes are allowed only while the start tag is still open, that is, before any
            // content or child.
            if (!mElementStack.Peek().IsEmpty())
            {
                throw new SpcfInvalidXmlException(
                    "The current element start tag was is not open, " +
                    "so attributes can no longer be added to this element.");
            }
            string qName;
            if (ns != null)
            {
                // With isElement false, an attribute never takes the default namespace, so a
                // namespaced attribute always gets a prefix.
                qName = GetQName(ns, name, prefix, false);
            }
            else
            {
                qName = name;
            }
            Write(" " + qName + "=" + mSettings.QuoteChar +
                SpcfXmlConvert.EncodeAttribute(val) + mSettings.QuoteChar);
        }

        /// <summary>
        /// Resolution order: reuse the default namespace for elements, then reuse any bound prefix,
        /// then try the suggested one, then generate one. A newly chosen prefix is declared in the
        /// current context.
        /// </summary>
        private string DoPrefix(string uri, string suggestedPrefix, bool isElement)
        {
            // An empty URI is rejected because it cannot be bound to a prefix here.
            if ("".Equals(uri))
            {
                throw new SpcfNullPointerException();
            }
            SpcfNamespaceSupport nsSupport = NamespaceSupport;
            string defaultUri = nsSupport.GetURI("");
            string prefix;
            // An element in the current default namespace gets no prefix at all.
            if (isElement && (defaultUri != null) && uri.Equals(defaultUri))
            {
                prefix = "";
            }
            else
            {
                prefix = nsSupport.GetPrefix(uri);
            }
            // An existing binding is reused and nothing new is declared.
            if (prefix != null)
            {
                return prefix;
            }
            if (suggestedPrefix != null)
            {
                // For elements, "" binds the default namespace only if none is defined. Otherwise,
                // and for attributes, the prefix stays null and one is generated below.
                if (suggestedPrefix.Equals(""))
                {
                    if (isElement && (defaultUri == null))
                    {
                        prefix = "";
                    }
                }
                else
                {
                    prefix = suggestedPrefix;
                }
            }
            // A prefix is generated until an unbound one is found. For example, if suggested "a"
            // is already bound to another URI and the counter is 0, this tries "__NS1", then
            // "__NS2" if that one is also bound.
            while ((prefix == null) || (nsSupport.GetURI(prefix) != null))
            {
                prefix = "__NS" + (++mPrefixCounter);
            }
            // Declaring in the current context is what makes WriteNSDecls emit this prefix on the
            // element's start tag.
            nsSupport.DeclarePrefix(prefix, uri);
            return prefix;
        }

        /// <summary>
        /// With Indented on and Indentation 2, level 3 writes an end-of-line and 6 indent
        /// characters; with Indented off nothing is written.
        /// </summary>
        private void WriteIndentationString(int level, bool forceEndOfLine)
        {
            if (mSettings.Indented)
            {
                if ((level > 0) || forceEndOfLine)
                {
                    Write(mSettings.EndOfLine);
                    for (int i = 0, c = level * mSettings.Indentation; i < c; i++)
                    {
                        Write(mSettings.IndentChar);
                    }
                }
            }
        }

        /// <summary>
        /// The result is true if any element was closed. Closing goes through WriteEndElement, so
        /// pending declarations, context pops and root cleanup all happen for each element.
        /// </summary>
        private bool CloseAllElements()
        {
            bool removed = false;
            while (!mElementStack.Empty())
            {
                WriteEndElement();
                removed = true;
            }
            return removed;
        }

        private void Reset()
        {
            mElementLevel = 0;
            mDocStarted = false;
            mRootElement = false;
            // A fresh stack replaces the old one instead of clearing it.
            mElementStack = SpcfFactory.Instance.CreateStack<SpcfElementStackData>();
            mHasDoctype = false;
            mPrefixCounter = 0;
            mNsSupportDoc = null;
            mNsSupportFrag = null;
            mForcedDocTable = null;
            mForcedFragTable = null;
        }

        /// <summary>
        /// Each mode's context is created on first use. Because the choice follows mDocStarted,
        /// declarations made in fragment mode are not visible after WriteStartDocument, and the
        /// reverse also holds.
        /// </summary>
        private SpcfNamespaceSupport NamespaceSupport
        {
            get
            {
                if (mDocStarted)
                {
                    if (null == mNsSupportDoc)
                    {
                        mNsSupportDoc = new SpcfNamespaceSupport();
                    }
                    return mNsSupportDoc;
                }
                else
                {
                    if (null == mNsSupportFrag)
                    {
                        mNsSupportFrag = new SpcfNamespaceSupport();
                    }
                    return mNsSupportFrag;
                }
            }
        }

        // XML writer settings
        public override SpcfWriterSettings Settings
        {
            // This returns the live settings object, not a copy.
            get
            {
                return mSettings;
            }
        }

        /// <summary>
        /// Per-element state: the qualified name as written, and whether text or a child element
        /// has followed the start tag.
        /// </summary>
        internal class SpcfElementStackData
        {
            internal string mName;
            internal bool mHasContent;
            internal bool mHasElements;
            internal SpcfElementStackData(string name)
            {
                mName = name;
            }
            /// <summary>
            /// Empty means nothing has been written since "&lt;qName" and its attributes, so the
            /// start tag is still open.
            /// </summary>
            internal virtual bool IsEmpty()
            {
                return !mHasContent && !mHasElements;
            }
        }

        /// <summary>
        /// Exposes the base SpcfWriterSettings fields through read-only getters for the writer's
        /// own use.
        /// </summary>
        internal class SpcfSettingsImpl : SpcfWriterSettings
        {
            internal SpcfSettingsImpl()
                : base()
            {
            }
            internal virtual int Indentation
            {
                get
                {
                    return mIndentation;
                }
            }
            internal virtual char IndentChar
            {
                get
                {
                    return mIndentChar;
                }
            }
            internal virtual string EndOfLine
            {
                get
                {
                    return mEndOfLine;
                }
            }
            internal virtual char QuoteChar
            {
                get
                {
                    return mQuoteChar;
                }
            }
        }
    }
}
