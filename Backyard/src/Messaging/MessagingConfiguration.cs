/*
 * Holds the consumer types to register and validates them through IValidatableObject.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Messaging;

public sealed class MessagingConfiguration : IValidatableObject
{
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        var visitedTypes = new HashSet<Type>(ConsumerTypes.Count);

        foreach (var type in ConsumerTypes)
        {
            // Looks for a generic interface whose open definition matches IMessageConsumer<>.
            // Validation stops at the first failing type, so at most one error is reported.
            if (!type.GetInterfaces()
                    .Where(i => i.IsGenericType)
                    .Select(i => i.GetGenericTypeDefinition())
                    .Any(t => typeof(IMessageConsumer<>).IsAssignableFrom(t)))
            {
                yield return new ValidationResult($"{type.Name} не реализует IMessageConsumer");
                break;
            }

            if (!visitedTypes.Add(type))
            {
                yield return new ValidationResult($"{type.Name} зарегистрирован многократно");
                break;
            }
        }
    }

    [Required]
    public List<Type> ConsumerTypes { get; } = [];
}
