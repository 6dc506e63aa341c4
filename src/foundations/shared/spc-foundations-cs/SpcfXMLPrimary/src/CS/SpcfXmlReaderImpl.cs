/*
 * Parses XML from an SpcfReader and replays it as SAX-style callbacks on the content handler held
 * in SpcfXmlReaderSettings. Parse builds .NET XmlReaderSettings from those settings: DTD
 * prohibition, optional DTD or XSD validation reported through ValidationCallBack, and an optional
 * client entity resolver. It then wraps the SpcfReader in the nested ReaderImpl TextReader and
 * passes the resulting XmlReader to Traverse, which walks every node once. Failures from any of
 * these steps are converted into SpcfIOException or SpcfInvalidXmlException. The settings object
 * is shared state that the obsolete setters and the Settings property read and write directly.
 */
using System; using System.Collections; using System.Net; using System.ComponentModel; using System.Resources; using System.Xml; using System.Xml.Schema; using System.Diagnostics; using Intuit.Spc.Foundations.Portability; using Intuit.Spc.Foundations.Portability.Collections; using Intuit.Spc.Foundations.Primary; using Intuit.Spc.Foundations.PrimarySpecific; using Intuit.Spc.Foundations.Portability.Io; using Intuit.Spc.Foundations.Primary.Xml; using Intuit.Spc.Foundations.PortabilitySpecific.Io; namespace Intuit.Spc.Foundations.PrimarySpecific.Xml {

	public class SpcfXmlReaderImpl: SpcfXmlReader {

		private SpcfXmlReaderSettings mSettings;
		/// <summary>
		/// Input for the parameterless Parse. Only the two-argument constructor sets it, so Parse()
		/// on a reader built any other way fails its null check.
		/// </summary>
		private SpcfReader mDefaultSpcfReader;
		
		public SpcfXmlReaderImpl() {
			mSettings = new SpcfXmlReaderSettings();
		}

		public SpcfXmlReaderImpl(SpcfXmlReaderSettings settings) {
			SpcfParamValidator.CheckIsNotNull(settings, "settings");
			mSettings = settings;
		}

		public SpcfXmlReaderImpl(SpcfXmlReaderSettings settings, SpcfReader input) {
			SpcfParamValidator.CheckIsNotNull(settings, "settings");
			SpcfParamValidator.CheckIsNotNull(input, "input");
			mSettings = settings;
			mDefaultSpcfReader = input;
		}
		/// <summary>
		/// Goes through the factory singleton, so the reader returned is whatever the installed
		/// factory creates.
		/// </summary>
		public static SpcfXmlReader NewInstance() {
			return SpcfXmlFactory.Instance.CreateXmlReader();
		}

		/// <summary>
		/// Writes straight into the settings object, so any other reader sharing the same settings
		/// instance sees the change too.
		/// </summary>
		[System.Obsolete]
		public override SpcfSaxHandler ContentHandler { set { mSettings.ContentHandler = value; } }

		[System.Obsolete]
		public override void PreserveWhitespaces(bool preserve) {
			mSettings.PreserveWhitespaces = preserve;
		}

		public override void Parse() { 
			SpcfParamValidator.CheckIsNotNull(mDefaultSpcfReader, "input(default)"); 
			Parse(mDefaultSpcfReader); 
		} 

		public override void Parse(SpcfReader input) {  
			SpcfParamValidator.CheckIsNotNull(input, "input"); 
			
			// Every failure in setup or traversal ends in one of the catch blocks below, including
			// exceptions thrown by the content or validation handlers.
			try {
				// set validation
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.ProhibitDtd = mSettings.DisallowDTD;
				readerSettings.ValidationType = ValidationType.None;
				// Validation is switched on only when a ValidationHandler is present. Without one,
				// the document is parsed with ValidationType.None even if a validation type is
				// set.
				if(mSettings.ValidationHandler != null) {
					if(mSettings.ValidationType == SpcfXmlValidationTypeEnum.DTD ||
						mSettings.ValidationType == SpcfXmlValidationTypeEnum.XSD) {
							readerSettings.ValidationEventHandler += new ValidationEventHandler(this.ValidationCallBack);
							readerSettings.ValidationFlags = 
								XmlSchemaValidationFlags.ProcessInlineSchema |
								XmlSchemaValidationFlags.ProcessSchemaLocation |
								XmlSchemaValidationFlags.ReportValidationWarnings |
								XmlSchemaValidationFlags.ProcessIdentityConstraints;
						}
					if(mSettings.ValidationType == SpcfXmlValidationTypeEnum.DTD) {
						readerSettings.ValidationType = ValidationType.DTD;
					} else if(mSettings.ValidationType == SpcfXmlValidationTypeEnum.XSD) {
						readerSettings.ValidationType = ValidationType.Schema;
						SpcfArrayList<string> schemaUris = mSettings.SchemaUris;
						SpcfArrayList<string> schemaNamespaces = mSettings.SchemaNamespaces;
						// Namespaces and URIs are paired by index, so SchemaNamespaces must hold
						// at least as many entries as SchemaUris. An empty URI list leaves Schemas
						// untouched, so only inline or schemaLocation schemas apply.
						if(schemaUris.Size > 0) {
							XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
							for(int i = 0; i < schemaUris.Size; i++) {
								try {
									xmlSchemaSet.Add(schemaNamespaces.GetItem(i), schemaUris.GetItem(i));
								} catch(System.IO.IOException e) {
									// A schema that cannot be read is reported to the handler as
									// an error and skipped. The remaining schemas still load and
									// parsing continues.
									string msg = "Cannot load the schema for the namespace '" + schemaNamespaces.GetItem(i) + "' - " + e;
									if(mSettings.ValidationHandler != null) {
										mSettings.ValidationHandler.EventHandler(SpcfXmlSeverityTypeEnum.Error, msg, new SpcfXmlSchemaException(e));
									}
								}
							}
							readerSettings.Schemas = xmlSchemaSet;
						}
					}
				}

				ISpcfXmlResolver resolver = mSettings.XmlResolver;
				if(resolver != null) {
					// The client resolver is consulted first for external entities and schemas.
					// The wrapper falls back to default URL fetching when the client returns null.
					SpcfXmlResolverImpl xmlResolver = new SpcfXmlResolverImpl(resolver);
					readerSettings.XmlResolver = xmlResolver;
				}
			
				// build the Xml nativeReader
				XmlReader nativeReader = GenerateXmlReader(input, readerSettings);
			
				// start parsing
				Traverse(nativeReader, mSettings);
			
			} catch(System.IO.IOException e) {
				// IOExceptions, including those ReaderImpl raises for the underlying SpcfReader,
				// surface as SpcfIOException.
				throw new SpcfIOException(e);
			} catch(SpcfApplicationException e) {
				if (e is SpcfInvalidXmlException || e is SpcfIOException) {
					throw; // rethrow exceptions of expected type directly to avoid double wrapping
				}
				// else wrap and throw
				throw new SpcfInvalidXmlException(e);
			} catch(XmlException  e) {
				// XmlReader wraps stream and network failures in XmlException, so the inner
				// exception decides between an I/O error and a document error.
				if (e.InnerException is System.IO.IOException) {
					throw new SpcfIOException(e);
				}
				else if (e.InnerException is WebException) {
					throw new SpcfIOException(e);
				}
				// else (usually a parse error for bad XML documents):
				throw new SpcfInvalidXmlException(e);
			} catch(Exception e) {
				// Anything else, including schema errors thrown by XmlSchemaSet.Add, is treated as
				// invalid XML.
				throw new SpcfInvalidXmlException(e);
			}
			
		}

		public override SpcfXmlReaderSettings Settings {
			get {
				return mSettings;
			}
			set {
				// Null is rejected so that Parse and the obsolete setters can dereference the
				// settings without further checks.
				SpcfParamValidator.CheckIsNotNull(value, "value");
				mSettings = value;
			}
		}
		
		/// <summary>
		/// Maps .NET severities onto the handler's two levels: Error stays Error and anything else
		/// becomes Warning. Exceptions thrown by the handler propagate out of the read call into
		/// Parse's catch blocks.
		/// </summary>
		private void ValidationCallBack(object sender, ValidationEventArgs args) {
			if(mSettings.ValidationHandler != null) {
				SpcfXmlSchemaException e =  new SpcfXmlSchemaException(args.Exception);
				String message = args.Message;
				if(args.Severity == System.Xml.Schema.XmlSeverityType.Error) {
					mSettings.ValidationHandler.EventHandler(SpcfXmlSeverityTypeEnum.Error, message, e);
				} else {
					mSettings.ValidationHandler.EventHandler(SpcfXmlSeverityTypeEnum.Warning, message, e);
				}
			}
		}
		

		/// <summary>
		/// Subclasses can override this to supply a differently configured XmlReader. The default
		/// adapts the SpcfReader through ReaderImpl.
		/// </summary>
		protected virtual XmlReader GenerateXmlReader(SpcfReader input, XmlReaderSettings settings) {
			XmlReader reader = XmlReader.Create(new ReaderImpl(input), settings);
			return reader;
		}
		
		/// <summary>
		/// Walks the reader forward once. StartDocument is raised lazily on the first node read,
		/// and EndDocument only if StartDocument was raised, so input that yields no nodes produces
		/// no document callbacks. foundRootElement gates text events so that text or whitespace
		/// outside the root element is not reported.
		/// </summary>
		protected static void Traverse(XmlReader reader, SpcfXmlReaderSettings settings) {
			
			ISpcfSaxHandler contentHandler = settings.ContentHandler;
			bool preserveWS = settings.PreserveWhitespaces;
			bool fStartDocument = false;
			bool foundRootElement = false;
			while(reader.Read()) {
				if(!fStartDocument && contentHandler != null) {
					fStartDocument = true;
					contentHandler.StartDocument();
				}
				
				switch(reader.NodeType) {
					case XmlNodeType.ProcessingInstruction:
						if(contentHandler != null) {
							contentHandler.ProcessingInstruction(reader.Name, reader.Value);
						}
						break;
					case XmlNodeType.EndElement:
						string endElementURI = reader.NamespaceURI;
						string endElementLocalName = reader.LocalName;
						string endElementQName = reader.Name;
						// Closing the root element (depth 0) clears the flag, so trailing text
						// after the document element is ignored. Closing a nested element keeps
						// the flag set for the parent's remaining text.
						foundRootElement = reader.Depth > 0;
						if(contentHandler != null) {
							contentHandler.EndElement(endElementURI, endElementLocalName, endElementQName);
						}
						break;
					case XmlNodeType.Element:
						string startElementURI = reader.NamespaceURI;
						string startElementLocalName = reader.LocalName;
						string startElementQName = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						// Only an empty root element clears the flag, since it has no content. Any
						// other start tag, including an empty child, means the reader is inside
						// the root: for <a><b/>x</a>, the text x is still reported.
						foundRootElement = reader.Depth == 0 && isEmptyElement ? false : true;
						SpcfArrayList<SpcfXmlAttribute> orderedAttrs = null;
						// Attributes are collected in document order, and orderedAttrs stays null
						// when the element has none.
						if(reader.HasAttributes) {
							orderedAttrs = SpcfFactory.Instance.CreateArrayList<SpcfXmlAttribute>();
							while(reader.MoveToNextAttribute()) {
								string attrURI = reader.NamespaceURI;
								string attrLocalName = reader.LocalName;
								string attrQName = reader.Name;
								string attrValue = reader.Value;
								// revert to listing namespace attributes, as startPrefixMapping() is too unpredictable in this native CR impl
								if(!attrURI.Equals("http://www.w3.org/2000/xmlns/")) {
									orderedAttrs.Add(new SpcfXmlAttribute(attrLocalName, attrQName, attrURI, attrValue));
								} else if (attrQName.Equals(NSDeclAttributeObj) || attrQName.Equals(NSDeclAttributeId) || attrQName.Equals(NSDeclAttributeInjected)) {
									orderedAttrs.Add(new SpcfXmlAttribute(attrQName, attrQName, attrURI, attrValue));
								}
							} // while
						}
						if(contentHandler != null) {
							contentHandler.StartElement(startElementURI, startElementLocalName, startElementQName, orderedAttrs);
							// XmlReader produces no EndElement node for <x/>, so the end event is
							// synthesized here to keep start and end calls balanced.
							if(isEmptyElement) {
								contentHandler.EndElement(startElementURI, startElementLocalName, startElementQName);
							}
						}
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						// Text, CDATA and both kinds of whitespace are reported the same way.
						// Values made only of whitespace are dropped unless PreserveWhitespaces is
						// set.
						if(foundRootElement && contentHandler != null && reader.Value.Length > 0) {
							if(preserveWS || ContainsNonWhitespaces(reader.Value)) {
								contentHandler.ElementValue(reader.Value);
							}
						}
						break;
					case XmlNodeType.Attribute:
						break;
					case XmlNodeType.EntityReference:
						break;
					case XmlNodeType.Entity:
						break;
				} // switch(nodeType)
			} // while
			if(fStartDocument && contentHandler != null) {
				contentHandler.EndDocument();
			}
		}
		
		/// <summary>
		/// Returns false for null or for text made only of the four characters IsWhitespace
		/// accepts, such as a run of spaces and newlines. Returns true at the first other
		/// character.
		/// </summary>
		private static bool ContainsNonWhitespaces(String buf) {
			if(buf == null) {
				return false;
			}
			for(int i = 0; i < buf.Length; i++) {
				if(!IsWhitespace(buf[i])) {
					return true;
				}
			}
			return false;
		}
		
		private static bool IsWhitespace(char c) {
			return c == ' ' || c == '\t' || c == '\r' || c == '\n';
		}

		/// <summary>
		/// Adapts an SpcfReader to the TextReader that XmlReader.Create expects. Only the block
		/// Read overload is overridden.
		/// </summary>
		internal class ReaderImpl: System.IO.TextReader {
			private SpcfReader mInput;

			internal ReaderImpl(SpcfReader input) {
				mInput = input;
			}

			public override int Read(char[] cbuf, int off, int len) {
				if(mInput == null) {
					throw new System.IO.IOException("SpcfReader is null");
				}
				SpcfParamValidator.CheckArrayParams(cbuf, off, len);
				// A zero-length request returns before touching the input, matching TextReader's
				// contract.
				if(len == 0) {
					return 0;
				}
				try {
					int k = mInput.Read(cbuf, off, len);
					k = k < 0 ? 0 : k; // final SpcfReader.read() returns -1, but CSharp interface expects 0
	
					int stringLength = k; // trailing null chars of the read block are not counted
					// The scan stops above index 0, so the first character is always counted.
					// Reading 5 characters whose last two are NUL returns 3.
					for (int i = stringLength - 1; i > 0; i--) {
						if (cbuf[off + i] != 0) break;
						k--;
					}
					return k;
				} catch(SpcfApplicationException e) {
					throw new System.IO.IOException(e.Message);
				}
			}
		}

		/// <summary>
		/// Lets a client ISpcfXmlResolver supply external entities while keeping XmlUrlResolver's
		/// URI resolution. The last ResolveUri call is remembered so that GetEntity can give the
		/// client the relative reference as it was written.
		/// </summary>
		internal class SpcfXmlResolverImpl: XmlUrlResolver {
			
			private ISpcfXmlResolver mClientResolver;
			private Uri mLastResolved;
			private string mLastRelativeUri;

			public SpcfXmlResolverImpl(ISpcfXmlResolver resolver) {
				mClientResolver = resolver;
			}

			public override Uri ResolveUri(Uri baseUri, string relativeUri) {
				mLastRelativeUri = relativeUri;
				mLastResolved = base.ResolveUri(baseUri, relativeUri);
				return mLastResolved;
			}

			public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
				if(mClientResolver != null) {
					string entPath = absoluteUri.AbsoluteUri;
					// Only the most recent resolution is remembered. If ResolveUri turned
					// "types.xsd" into an absolute URI and GetEntity is then asked for that same
					// URI, the client receives "types.xsd"; any other URI is passed in its
					// absolute form.
					if (mLastResolved != null && mLastRelativeUri != null && absoluteUri.AbsoluteUri == mLastResolved.AbsoluteUri) {//if this is absolutized from a relative, restore relative
						entPath = mLastRelativeUri;
					}

					SpcfStream input = mClientResolver.ResolveEntity(entPath, null);
					if(input != null) {
						// The client's stream is wrapped in SpcfNativeStream to give XmlReader a
						// System stream. A null result falls through to default fetching.
						return new SpcfNativeStream(input);
					}
				}
				return base.GetEntity(absoluteUri, role, ofObjectToReturn);
			}
		}
	}
}
