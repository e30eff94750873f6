/*
 * Describes a byte range within content, where each bound and the total length are optional. The
 * constructor rejects negatives, a From greater than To, and, when all three are known, either
 * bound at or beyond Length. For example, From 0, To 499, Length 500 passes, while To 500 throws.
 */
using System.Diagnostics;
using System.Globalization;

namespace Backyard.Files;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class ContentRange
{
    public ContentRange(long? from, long? to, long? length)
    {
        if (from.HasValue)
            ArgumentOutOfRangeException.ThrowIfNegative(from.Value);

        if (to.HasValue)
            ArgumentOutOfRangeException.ThrowIfNegative(to.Value);

        if (length.HasValue)
            ArgumentOutOfRangeException.ThrowIfNegative(length.Value);

        if (from.HasValue && to.HasValue)
        {
            ArgumentOutOfRangeException.ThrowIfGreaterThan(from.Value, to.Value);

            if (length.HasValue)
            {
                ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(from.Value, length.Value);
                ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(to.Value, length.Value);
            }
        }

        From = from;
        To = to;
        Length = length;
    }

    /// <summary>
    /// Length-only form with no bounds; a null length is also accepted.
    /// </summary>
    public ContentRange(long? length) : this(null, null, length)
    {
    }

    public long? From { get; }

    public long? To { get; }

    public long? Length { get; }

    private string GetDebuggerDisplay()
    {
        Span<char> valueStringSpan = stackalloc char[42];

        // Shows "0..499", "..499" or "0..", formatted with invariant culture; Length is left out,
        // and two null bounds show "..".
        return From switch
        {
            null => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"..{To}"),
            _ when To is null => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"{From}.."),
            _ => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"{From}..{To}")
        };
    }
}
