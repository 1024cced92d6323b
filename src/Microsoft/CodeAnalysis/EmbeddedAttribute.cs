/*
 * Declares an empty, internal, sealed marker attribute that can be applied to assemblies, types,
 * interfaces, delegates and members.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// The nullability attributes in this project carry this marker on their own class
    /// declarations.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum |
                    System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property |
                    System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)]
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
