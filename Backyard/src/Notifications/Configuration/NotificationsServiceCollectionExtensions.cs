using Backyard.Notifications.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Notifications.Configuration;

/// <summary>
/// Расширения для <see cref="IServiceCollection" />.
/// </summary>
public static class NotificationsServiceCollectionExtensions
{
    /// <summary>
    /// Конфигурирует получатели событий.
    /// </summary>
    /// <param name="services">Коллекция интерфейсов.</param>
    /// <param name="configure">Делегат конфигурации.</param>
    /// <returns>Коллекция интерфейсов.</returns>
    public static IServiceCollection ConfigureNotifications(
        this IServiceCollection services,
        Action<NotificationsBuilder> configure)
    {
        ArgumentNullException.ThrowIfNull(services, nameof(services));
        ArgumentNullException.ThrowIfNull(configure, nameof(configure));

        configure(new NotificationsBuilder(services));
        return services;
    }
}
