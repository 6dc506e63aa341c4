using System; using Intuit.Spc.Foundations.Portability; using Intuit.Spc.Foundations.Portability.Io; using Intuit.Spc.Foundations.Primary.Xml; using System.Xml; namespace Intuit.Spc.Foundations.PrimarySpecific.Xml {	

	/**
	 * Extension of SpcfXmlReaderImpl, using Xml.XmlTextReader instead of Xml.XmlReader
	 * This is done because XmlTextReader without normalization does not normalize line endings (it passes on \r)
	 * {(xml) -> SpcfSaxHandler}	 
	 */
	public class SpcfXmlReaderCRImpl: SpcfXmlReaderImpl {

		protected internal SpcfXmlReaderCRImpl() : base(new SpcfXmlReaderCRSettings()) {}
		
		protected internal SpcfXmlReaderCRImpl(SpcfXmlReaderCRSettings settings) : base(settings) {}
		
		/// <summary>
		/// This static method hides the base one with new, so calling NewInstance through
		/// SpcfXmlReaderImpl runs the base method instead.
		/// </summary>
		public static new SpcfXmlReader NewInstance() {
			return SpcfXmlFactory.Instance.CreateXmlReaderCR();
		}

		protected override XmlReader GenerateXmlReader(SpcfReader input, XmlReaderSettings settings){
			// XmlTextReader without normalization passes on \r instead of converting line endings
			XmlTextReader reader = new XmlTextReader(new ReaderImpl(input));
			reader.Normalization = false; // disallow line-ending normalization
			// ProhibitDtd is the only value carried over from settings to the XmlTextReader.
			reader.ProhibitDtd = settings.ProhibitDtd;
			reader.EntityHandling = EntityHandling.ExpandEntities; // pass on the text of declared entities, as XmlReader does
			
			return reader; // validation and resolver settings are not applied to the XmlTextReader
		}

		public override SpcfXmlReaderSettings Settings {
			get {
				return base.Settings;
			}
			// Only SpcfXmlReaderCRSettings are accepted. Any other type throws and leaves the
			// current settings in place.
			set {
				if(value is SpcfXmlReaderCRSettings){
					base.Settings = value;
				}
				else{
					throw new SpcfUnsupportedOperationException("SpcfXmlReaderCR only supports SpcfXmlReaderCRSettings");
				}
			}
		}
	}
}
