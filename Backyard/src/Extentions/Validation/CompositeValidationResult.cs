/*
 * A validation result that carries child results under its own message, so nested failures from
 * objects and collections form a tree. The validation attributes fill it through AddResult, and
 * ModulesConfigurationException walks Results recursively to print it.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Extentions.Validation;

/// <summary>
/// Результат валидации
/// </summary>
[Obsolete("Стоит использовать аналогичный класс из пакета Backyard.Extensions. Будет убрано в v4")]
public class CompositeValidationResult : ValidationResult
{
	/// <summary>
	/// результаты вложенных валидаций
	/// </summary>
	public IEnumerable<ValidationResult> Results => _results;
	/// <summary>
	/// Results returns this list itself rather than a copy, so results added after a caller reads
	/// it are still visible.
	/// </summary>
	private readonly List<ValidationResult> _results = [];

	/// <inheritdoc />
	public CompositeValidationResult(string? errorMessage) : base(errorMessage)
	{
	}

	/// <inheritdoc />
	public CompositeValidationResult(string? errorMessage, IEnumerable<string>? memberNames) : base(errorMessage,
		memberNames)
	{
	}

	/// <summary>
	/// Добавить вложенную валидацию
	/// </summary>
	/// <param name="validationResult"></param>
	public void AddResult(ValidationResult validationResult)
	{
		_results.Add(validationResult);
	}
}
