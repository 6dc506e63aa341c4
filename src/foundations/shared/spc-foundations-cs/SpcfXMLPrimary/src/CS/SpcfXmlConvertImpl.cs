/*
 * Parses a string into a value of the enum type wrapped by SpcfClass, using System.Enum.Parse on
 * its EncapsulatedType.
 */
using System; using System.Reflection; using System.Xml; using Intuit.Spc.Foundations.Portability; using Intuit.Spc.Foundations.Portability.Reflect; using Intuit.Spc.Foundations.Primary.Xml; namespace Intuit.Spc.Foundations.PrimarySpecific.Xml { 
	public class SpcfXmlConvertImpl : SpcfXmlConvert { 

		protected override System.Object DoGetEnumValueOf(SpcfClass enumType, string fromObj) { 
			return System.Enum.Parse(enumType.EncapsulatedType, fromObj); 
		} 
	} 
}
