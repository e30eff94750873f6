/*
 * An exception whose message lists validation failures for each configuration type. The dictionary
 * constructor builds the text before calling the base constructor and keeps the dictionary in
 * ValidationResults. Nested CompositeValidationResult entries are written recursively, one tab
 * deeper per level.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using Backyard.Extentions.Validation;

namespace Backyard.Configuration;

/// <summary>
/// Ошибка конфигурирования модуля
/// </summary>
[Obsolete("Больше не используется. Будет убрано в v4")]
public class ModulesConfigurationException : Exception
{
	/// <inheritdoc />
	public ModulesConfigurationException(string message) : base(message)
	{
	}

	/// <inheritdoc />
	public ModulesConfigurationException(string message, Exception innerException) : base(message, innerException)
	{
	}

	/// <summary>
	/// Создаёт исключение на основе данных о результатах валидации
	/// </summary>
	/// <param name="message"></param>
	/// <param name="validationResults"></param>
	public ModulesConfigurationException(string message, IDictionary<Type, List<ValidationResult>> validationResults)
		: base(GetMessageWithResults(message, validationResults))
	{
		// Only this constructor sets ValidationResults; the other two leave it null.
		ValidationResults = validationResults;
	}

	/// <summary>
	/// Типы валидируемых объектов и их результаты валидации
	/// </summary>
	public IDictionary<Type, List<ValidationResult>> ValidationResults { get; }

	private static string GetMessageWithResults(string message,
		IDictionary<Type, List<ValidationResult>> validationResults)
	{
		var messageBuilder = new StringBuilder();
		messageBuilder.AppendLine(message);
		messageBuilder.AppendLine("В настройках одного или нескольких модулей обнаружены ошибки");

		foreach (var validationResult in validationResults)
		{
			messageBuilder.AppendLine($"- Конфигурация {validationResult.Key.Name}:");
			// Top-level results start one tab in, under their type heading.
			AppendResultsMessageRecursive(messageBuilder, validationResult.Value, 1);
		}

		return messageBuilder.ToString();
	}

	private static void AppendResultsMessageRecursive(StringBuilder messageBuilder,
		IEnumerable<ValidationResult> validationResults,
		int tabs)
	{
		var tabsString = new string('\t', tabs);
		foreach (var result in validationResults)
		{
			// Each line shows the result's ToString, which for a ValidationResult is its
			// ErrorMessage, followed by the comma-joined member names, for example "\tValue is
			// required (Name)".
			messageBuilder.AppendLine($"{tabsString}{result} ({string.Join(',', result.MemberNames)})");
			// Children of a composite go one tab deeper, so a collection failure lists its item
			// failures below it, and their property errors below those.
			if (result is CompositeValidationResult cr) AppendResultsMessageRecursive(messageBuilder, cr.Results, tabs + 1);
		}
	}
}
