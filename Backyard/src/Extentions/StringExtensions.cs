/*
 * Inserts a separator between fixed-length parts of a string: "ABCDEFG" with length 3 and "-"
 * gives "ABC-DEF-G". The public Separate checks its arguments and returns early where it can. It
 * then asks GetSeparationOutputLength for the exact result length, so string.Create allocates
 * once, and the span overload fills that buffer part by part through CopyToSpan.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace Backyard.Extentions;

/// <summary>
/// Класс расширений строк
/// </summary>
[Obsolete("Стоит использовать аналогичный класс из пакета Backyard.Extensions. Будет убрано в v4")]
[ExcludeFromCodeCoverage]
public static class StringExtensions
{
	/// <summary>
	/// Разделить строку на части указанной длины
	/// </summary>
	[Obsolete("Стоит использовать аналогичный метод из пакета Backyard.Extensions. Будет убрано в v4")]
	public static string Separate(this string str, int partLength, string separator)
	{
		ArgumentNullException.ThrowIfNull(str);
		ArgumentNullException.ThrowIfNull(separator);

		// An empty string, an empty separator, or a part length not shorter than the string
		// returns the input unchanged. This check runs before the range check, so an empty string
		// is returned even with a zero or negative partLength.
		if (str.Length == 0 || separator.Length == 0 || partLength >= str.Length)
		{
			return str;
		}

		ArgumentOutOfRangeException.ThrowIfNegativeOrZero(partLength);

		// The state tuple is passed into a static lambda, so the callback captures nothing and
		// writes straight into the new string's buffer.
		return string.Create(GetSeparationOutputLength(str.Length, partLength, separator.Length),
			(str, partLength, separator), static (chars, state) =>
				Separate(state.str, state.partLength, state.separator, chars));
	}

	private static int GetSeparationOutputLength(int inputLength, int partLength, int separatorLength)
	{
		ArgumentOutOfRangeException.ThrowIfNegative(inputLength);
		ArgumentOutOfRangeException.ThrowIfNegative(partLength);
		ArgumentOutOfRangeException.ThrowIfNegativeOrZero(separatorLength);

		if (inputLength == 0)
			return 0;
		if (partLength == 0)
			return inputLength;

		// max ends up as the number of separators, one fewer than the number of parts. For 7
		// characters in parts of 3, DivRem gives (2,1) and the result is 7+2=9. For 6 characters
		// it gives (2,0), max drops to 1, and the result is 7, as in "ABC-DEF".
		var (max, rem) = Math.DivRem(inputLength, partLength);
		if (rem == 0)
			max--;
		return inputLength + (max * separatorLength);
	}

	private static int Separate(this ReadOnlySpan<char> input, int partLength, ReadOnlySpan<char> separator,
		Span<char> destination)
	{
		// Repeats the public early-return rule so this overload gives the same result when called
		// on its own.
		if (input.IsEmpty || separator.IsEmpty || partLength >= input.Length)
			return input.CopyToSpan(destination);

		ArgumentOutOfRangeException.ThrowIfNegativeOrZero(partLength);

		var written = 0;
		// The strict comparison keeps a separator off the end. When exactly partLength characters
		// remain, the loop stops and they are copied below with no trailing separator.
		while (input.Length > partLength)
		{
			written += input.Slice(0, partLength).CopyToSpan(destination, written); // Copying the part
			written += separator.CopyToSpan(destination, written); // Copying the separator

			input = input.Slice(partLength);
		}

		if (!input.IsEmpty)
		{
			written += input.CopyToSpan(destination, written);
		}

		return written;
	}

	/// <summary>
	/// Copies src into dest starting at offset and returns the number of characters written, so
	/// callers can move their running position forward. dest must have room past offset, otherwise
	/// Slice or CopyTo throws.
	/// </summary>
	internal static int CopyToSpan(this ReadOnlySpan<char> src, Span<char> dest, int offset = 0)
	{
		src.CopyTo(dest.Slice(offset));
		return src.Length;
	}
}
