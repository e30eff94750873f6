using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Notifications;

/// <summary>
/// Конфигуратор модуля Notifications.
/// </summary>
public sealed class NotificationsBuilder
{
    internal NotificationsBuilder(IServiceCollection services)
    {
        Services = services;
    }

    /// <summary>
    /// Коллекция доступных сервисов.
    /// </summary>
    public IServiceCollection Services { get; }
}
