/*
 * Registers consumer types both in the MessagingConfiguration options and as scoped services, and
 * finds consumer registrations in a service collection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Messaging;

public static class MessagingExtensions
{
    public static IServiceCollection RegisterConsumer(this IServiceCollection services, Type consumerType)
    {
        // The delegate runs when the options are built, so a duplicate type throws at that point
        // rather than during registration.
        services.Configure<MessagingConfiguration>(c => c.RegisterConsumer(consumerType));
        return services.AddScoped(consumerType);
    }

    public static MessagingConfiguration RegisterConsumer(this MessagingConfiguration config, Type consumerType)
    {
        // Duplicates are rejected here; Validate's duplicate check still catches types added to
        // ConsumerTypes directly.
        if (config.ConsumerTypes.Contains(consumerType))
        {
            throw new ArgumentException($"{consumerType} уже зарегистрирован", nameof(consumerType));
        }

        config.ConsumerTypes.Add(consumerType);
        return config;
    }

    [Obsolete("Метод содержит опечатку, стоит использовать EnumerateRegisteredConsumers. Будет убрано в v4")]
    public static Type[] GetRegistredConsumers(this IServiceCollection services)
    {
        return services.EnumerateRegisteredConsumers().ToArray();
    }

    /// <summary>
    /// Возвращает все зарегистрированные в контейнере типы потребителей сообщений (<see cref="IMessageConsumer{TMessage}"/>).
    /// </summary>
    /// <param name="services">Список <see cref="ServiceDescriptor"/></param>
    /// <returns>Типы потребителей</returns>
    public static IEnumerable<Type> EnumerateRegisteredConsumers(this IServiceCollection services)
    {
        // Matches by interface name only, so any generic interface named IMessageConsumer`1
        // counts, whatever its namespace. Registrations made through a factory or an instance have
        // no ImplementationType and are skipped.
        var messageConsumerTypeName = typeof(IMessageConsumer<>).Name;
        return services
            .Where(x => x.ImplementationType is not null &&
                        x.ImplementationType.GetInterfaces().Any(i => i.Name == messageConsumerTypeName))
            .Select(x => x.ImplementationType!);
    }
}
