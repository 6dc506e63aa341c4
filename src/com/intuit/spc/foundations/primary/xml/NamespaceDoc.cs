/*
 * Holds an empty internal class with only a parameterless constructor and no members.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    internal class NamespaceDoc
    {
        public NamespaceDoc()
        {
        }
    }
}
