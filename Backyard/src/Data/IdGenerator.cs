/*
 * Produces random strings from a character set using the cryptographic RandomNumberGenerator,
 * either as a new string of a given length or by filling a caller's buffer. Charsets defines the
 * alphanumeric set once and slices the digit and letter sets from it. The public arrays are copies
 * for callers, while the span forms feed the generators.
 */
using System.Numerics;
using System.Security.Cryptography;

namespace Backyard.Data;

/// <summary>
/// Генератор userId
/// </summary>
public static class IdGenerator
{
	/// <summary>
	/// Символы, которые могут присутствовать в userId
	/// </summary>
	public static class Charsets
	{
		/// <summary>
		/// The span wraps the combined string, with digits in the first 10 of its 62 characters.
		/// The slices below depend on that order.
		/// </summary>
		internal static ReadOnlySpan<char> AlphanumericSpan
			=> "0123456789" + "ABCDEFGHIJKLMNOPQRSTUVWXYZ" + "abcdefghijklmnopqrstuvwxyz";

		/// <summary>
		/// [..10] gives 0-9 and [10..] gives A-Z and a-z, so reordering the string changes both
		/// sets.
		/// </summary>
		internal static ReadOnlySpan<char> DigitsOnlySpan => AlphanumericSpan[..10];

		internal static ReadOnlySpan<char> LettersOnlySpan => AlphanumericSpan[10..];

		/// <summary>
		/// Символы 0-9, A-Z, a-z
		/// </summary>
		public static char[] Alphanumeric { get; } = AlphanumericSpan.ToArray();

		/// <summary>
		/// Символы 0-9
		/// </summary>
		public static char[] DigitsOnly { get; } = DigitsOnlySpan.ToArray();

		/// <summary>
		/// Символы A-Z, a-z
		/// </summary>
		public static char[] LettersOnly { get; } = LettersOnlySpan.ToArray();
	}

	/// <summary>
	/// Генерирует случайный userId
	/// </summary>
	/// <param name="length">Длина генерируемой userId</param>
	/// <returns></returns>
	public static string Generate(int length = 6) => Generate(Charsets.AlphanumericSpan, length);

	/// <inheritdoc cref="Generate(ReadOnlySpan{char},int)"/>
	public static string Generate(char[] charset, int length = 6) => Generate(charset.AsSpan(), length);

	/// <summary>
	/// Генерирует случайный userId
	/// </summary>
	/// <param name="charset">Набор символов, которые могут встречаться в userId</param>
	/// <param name="length">Длина генерируемой userId</param>
	/// <returns></returns>
	public static string Generate(ReadOnlySpan<char> charset, int length = 6) =>
		RandomNumberGenerator.GetString(charset, length);

	/// <summary>
	/// Генерирует случайный userId
	/// </summary>
	/// <param name="data">Выходной буфер</param>
	public static void Fill(Span<char> data) => Fill(Charsets.AlphanumericSpan, data);

	/// <inheritdoc cref="RandomNumberGenerator.GetItems{T}(ReadOnlySpan{T},Span{T})"/>
	public static void Fill(ReadOnlySpan<char> charset, Span<char> data) =>
		RandomNumberGenerator.GetItems(charset, data);
}
