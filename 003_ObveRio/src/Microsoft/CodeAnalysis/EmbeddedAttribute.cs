/*
 * Declares an internal marker attribute in the Microsoft.CodeAnalysis namespace, with no members.
 */
using System;

namespace Microsoft.CodeAnalysis {
    internal sealed class EmbeddedAttribute : Attribute {
    }
}
