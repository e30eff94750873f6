/*
 * Equality comparer by identity: == on two object-typed operands compares references.
 */
namespace Backyard.Extentions;

// Comparer for object using reference equality
internal class ReferenceEqualityComparer : EqualityComparer<object>
{
    public override bool Equals(object? x, object? y) => x == y;

    public override int GetHashCode(object? obj) => obj == null ? 0 : obj.GetHashCode();
}
