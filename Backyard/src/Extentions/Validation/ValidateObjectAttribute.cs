/*
 * Validates the properties of a nested object. Any failures are wrapped in one composite result
 * that carries this attribute's formatted message and the member name.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Extentions.Validation;

/// <summary>
/// Атрибут, инициирующий валидацию свойства со сложной структурой
/// </summary>
[Obsolete("Стоит использовать аналогичный класс из пакета Backyard.Extensions. Будет убрано в v4")]
public class ValidateObjectAttribute : ValidationAttribute
{
	/// <inheritdoc />
	protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
	{
		// A null value passes, as it does for the collection attribute.
		if (value is null)
			return ValidationResult.Success;

		var objectContext = new ValidationContext(value);
		var validationResults = new List<ValidationResult>();
		Validator.TryValidateObject(value, objectContext, validationResults, validateAllProperties: true);
		
		if (validationResults.Count == 0)
			return ValidationResult.Success;

		// The member name is attached only when the context has one, so the result points at the
		// property holding the nested object.
		var result = new CompositeValidationResult($"{FormatErrorMessage(validationContext.DisplayName)}",
			validationContext.MemberName != null ? [validationContext.MemberName] : null);

		validationResults.ForEach(result.AddResult);

		return result;
	}
}
