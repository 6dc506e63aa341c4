/*
 * Provides an abstract factory for XML readers, writers and converters, reached through the static
 * Instance property. The static constructor runs a platform-specific initializer before the type
 * is first used. Any exception from it is wrapped in SpcfInvalidFactoryStateException. Instance
 * only returns sFactory, which nothing in this class assigns.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Io;
    using System;

    public abstract class SpcfXmlFactory
    {
        /// <summary>
        /// Shared by all subclasses and protected so an implementation can store itself here.
        /// Instance returns whatever is stored, which is null if nothing has been assigned.
        /// </summary>
        protected static SpcfXmlFactory sFactory;

        static SpcfXmlFactory()
        {
            try
            {
                Intuit.Spc.Foundations.PrimarySpecific.Xml.SpcfXmlFactoryImpl.Initialize();
            }
            catch (Exception exception)
            {
                // Throwing from a static constructor makes .NET report a
                // TypeInitializationException on first access. The type then stays unusable for
                // the rest of the process.
                throw new SpcfInvalidFactoryStateException(exception);
            }
        }

        protected SpcfXmlFactory()
        {
        }

        public abstract SpcfXmlConvert CreateXmlConvert();
        public abstract SpcfXmlReader CreateXmlReader();

        public abstract SpcfXmlReader CreateXmlReader(SpcfXmlReaderSettings settings);
        public abstract SpcfXmlReader CreateXmlReader(SpcfXmlReaderSettings settings, SpcfReader input);

        public abstract SpcfXmlReader CreateXmlReaderCR();
        public abstract SpcfXmlReader CreateXmlReaderCR(SpcfXmlReaderCRSettings settings);

        public abstract SpcfXmlWriter CreateXmlWriter(SpcfWriter textWriter);

        public static SpcfXmlFactory Instance
        {
            get { return sFactory; }
        }
    }
}
