using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.Primary.Xml
{
    /// <summary>
    ///  A class that resolves a XML entity.
    /// </summary>
    public interface ISpcfXmlResolver
    {
        /// <summary>
        ///  EntityId - uri of the resource
        /// </summary>
        SpcfStream ResolveEntity(string entityId, string publicId);
    }
}
