/*
 * Creates the concrete XML reader, writer and converter implementations behind the abstract
 * SpcfXmlFactory. Each Create method returns a new instance and passes its settings or input
 * through unchanged. Initialize installs an instance as the shared factory.
 */
using System; using Intuit.Spc.Foundations.Portability; using Intuit.Spc.Foundations.Portability.Io; using Intuit.Spc.Foundations.Primary.Xml; namespace Intuit.Spc.Foundations.PrimarySpecific.Xml { 

	internal class SpcfXmlFactoryImpl : SpcfXmlFactory { 

		/// <summary>
		/// Installs this factory only if none is set yet, so a factory installed earlier stays in
		/// place and repeated calls do nothing.
		/// </summary>
		public static void Initialize() {
			if(SpcfXmlFactory.sFactory == null) {
				SpcfXmlFactory.sFactory = new SpcfXmlFactoryImpl();
			}
		}

		/// <summary>
		/// Protected, so instances come from Initialize or from subclasses.
		/// </summary>
		protected SpcfXmlFactoryImpl() { } 		

		public override SpcfXmlReader CreateXmlReader() { 
			return new SpcfXmlReaderImpl(); 
		}

		public override SpcfXmlReader CreateXmlReader(SpcfXmlReaderSettings settings) { 
			return new SpcfXmlReaderImpl(settings); 
		}

		public override SpcfXmlReader CreateXmlReader(SpcfXmlReaderSettings settings, SpcfReader input) { 
			return new SpcfXmlReaderImpl(settings, input); 
		}

		public override SpcfXmlReader CreateXmlReaderCR() { 
			return new SpcfXmlReaderCRImpl(); 
		}

		public override SpcfXmlReader CreateXmlReaderCR(SpcfXmlReaderCRSettings settings) { 
			return new SpcfXmlReaderCRImpl(settings); 
		}

		public override SpcfXmlWriter CreateXmlWriter(SpcfWriter textWriter) { 
			SpcfParamValidator.CheckIsNotNull(textWriter, "SpcfWriter"); 
			return new SpcfXmlWriterImpl(textWriter); 
		} 

		public override SpcfXmlConvert CreateXmlConvert() { 
			return new SpcfXmlConvertImpl(); 
		} 
	} 
}
