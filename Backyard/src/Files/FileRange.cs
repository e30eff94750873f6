/*
 * Requested byte range with an optional start and end; unlike ContentRange, it carries no total
 * length.
 */
using System.Diagnostics;
using System.Globalization;

namespace Backyard.Files;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class FileRange
{
    public FileRange(long? from, long? to)
    {
        // At least one bound is required: (null, 99) and (500, null) are accepted, while (null,
        // null) throws ArgumentException.
        if (!from.HasValue && !to.HasValue)
        {
            throw new ArgumentException("Один из параметров должен быть не равен null");
        }

        if (from.HasValue)
            ArgumentOutOfRangeException.ThrowIfNegative(from.Value);

        if (to.HasValue)
            ArgumentOutOfRangeException.ThrowIfNegative(to.Value);

        // Equal bounds are allowed, so (5, 5) passes and (6, 5) throws.
        if (from.HasValue && to.HasValue)
        {
            ArgumentOutOfRangeException.ThrowIfGreaterThan(from.Value, to.Value);
        }

        From = from;
        To = to;
    }

    public long? From { get; }

    public long? To { get; }

    private string GetDebuggerDisplay()
    {
        Span<char> valueStringSpan = stackalloc char[42];

        // Renders "0..499", "..499" or "500.." using invariant culture.
        return From switch
        {
            null => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"..{To}"),
            _ when To is null => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"{From}.."),
            _ => string.Create(CultureInfo.InvariantCulture, valueStringSpan, $"{From}..{To}")
        };
    }
}
