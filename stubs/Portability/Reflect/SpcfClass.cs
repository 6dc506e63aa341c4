// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Reflect
{
    using System;

    public class SpcfClass
    {
        private Type mType;

        private SpcfClass(Type type)
        {
            this.mType = type;
        }

        public static SpcfClass CreateInstance(Type type)
        {
            SpcfParamValidator.CheckIsNotNull(type, "type");
            return new SpcfClass(type);
        }

        public virtual Type EncapsulatedType
        {
            get { return this.mType; }
        }

        public virtual bool Equals(Type type)
        {
            return this.mType == type;
        }

        public virtual bool IsSameOrSubclassOf(Type type)
        {
            return this.mType == type || this.mType.IsSubclassOf(type);
        }

        public virtual bool IsEnum()
        {
            return this.mType.IsEnum;
        }

        public override string ToString()
        {
            return this.mType.Name;
        }
    }
}
