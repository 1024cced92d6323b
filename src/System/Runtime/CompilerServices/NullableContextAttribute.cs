/*
 * Declares an internal attribute, tagged with EmbeddedAttribute, that stores one nullability
 * context flag for classes, structs, interfaces, delegates or methods.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    [global::Microsoft.CodeAnalysis.EmbeddedAttribute]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// The byte is kept exactly as passed to the constructor.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
