/*
 * Runs DataAnnotations validation on every element of an enumerable property. Element failures are
 * grouped under one composite result named after the member, and each failing element gets its own
 * composite labelled with its index.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace Backyard.Extentions.Validation;

/// <summary>
/// Атрибут, который осуществляет валидацию коллекции объектов
/// </summary>
[Obsolete("Стоит использовать атрибут ValidateEnumeratedItems в связке с source-генерацией. Будет убрано в v4")]
public class ValidateCollectionAttribute : ValidationAttribute
{
	/// <inheritdoc />
	protected override ValidationResult? IsValid(object? obj, ValidationContext validationContext)
	{
		// A null collection passes.
		if (obj is null)
			return ValidationResult.Success;

		// A value that is not enumerable fails with a usage error instead of throwing.
		if (obj is not IEnumerable collection)
			return new ValidationResult("Ошибка использования атрибута. Атрибут должен использоваться с коллекциями.",
				validationContext.MemberName != null ? [validationContext.MemberName] : null);

		var i = 0;
		var resultContainer = new CompositeValidationResult("Валидация " + validationContext.DisplayName + " провалена!");

		foreach (var item in collection)
		{
			// A null element has nothing to validate and passes.
			if (item is null)
			{
				i++;
				continue;
			}

			var currentValidationResults = new List<ValidationResult>();
			// Each element gets its own context, so attributes on the element's properties see
			// that element as the object instance. validateAllProperties makes attributes other
			// than Required run too.
			var currentValidationContext = new ValidationContext(item);
			Validator.TryValidateObject(
				item,
				currentValidationContext,
				currentValidationResults,
				validateAllProperties: true);

			// Only failing elements are added, but i counts every element, so labels match
			// collection positions: failures at items 0 and 2 appear as [0] and [2].
			if (currentValidationResults.Count != 0)
			{
				var itemResults = new CompositeValidationResult($"Валидация {validationContext.DisplayName}[{i}] провалена!");
				currentValidationResults.ForEach(itemResults.AddResult);

				resultContainer.AddResult(itemResults);
			}

			i++;
		}

		// The container is returned only when at least one element failed; otherwise the result is
		// Success.
		return resultContainer.Results.Any() ? resultContainer : ValidationResult.Success;
	}
}
