/*
 * Declares an internal attribute, tagged with EmbeddedAttribute, that stores nullability flags as
 * a byte array. Both constructors fill the single readonly field.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Event | System.AttributeTargets.Field | System.AttributeTargets.GenericParameter |
                    System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    [global::Microsoft.CodeAnalysis.EmbeddedAttribute]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array, so readers always see an array.
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The given array is stored as passed, without a copy or check.
            NullableFlags = flags;
        }
    }
}
