/*
 * An IExceptionTracker whose three Capture overloads discard the exception, the tags and the extra
 * data. Callers can therefore call Capture without checking whether real tracking is present.
 */
using System.Diagnostics.CodeAnalysis;

namespace Backyard.Diagnostics;

/// <summary>
/// Заглушка - ничего не делает.
/// </summary>
[ExcludeFromCodeCoverage]
internal sealed class NoOpExceptionTracker : IExceptionTracker
{
	public void Capture(Exception exception)
	{
	}

	public void Capture(Exception exception, IReadOnlyDictionary<string, string> tags)
	{
	}

	public void Capture(Exception exception, IReadOnlyDictionary<string, string> tags,
		IReadOnlyDictionary<string, object?> extra)
	{
	}
}
