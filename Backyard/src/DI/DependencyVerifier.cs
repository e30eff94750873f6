/*
 * Checks that every registration in a service collection can be resolved from a given provider.
 * Providers already checked are remembered by their hash code, so later calls for them return at
 * once.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI;

/// <summary>
/// Проверяет возможность извлечения всех зависимостей из провайдера
/// </summary>
[Obsolete("Стоит использовать встроенную валидацию при создании ServiceProvider. Будет убрано в v4")]
public class DependencyVerifier(IServiceCollection services) : IDependencyVerifier
{
	private readonly Dictionary<int, bool> _verified = new();
	private readonly IServiceCollection _services = services;

	/// <inheritdoc />
	public void Verify(IServiceProvider resolver)
	{
		// Keys are hash codes, so any provider whose hash matches one already recorded is treated
		// as verified.
		if (_verified.ContainsKey(resolver.GetHashCode())) return;

		using var scope = resolver.CreateScope();
		var provider = scope.ServiceProvider;

		foreach (var service in _services)
		{
			// Open generic registrations have no concrete type to request, so they are skipped.
			if (service.ServiceType.ContainsGenericParameters) continue;

			// Scoped services are resolved from the scope. GetService returns null for a missing
			// registration, but errors from constructing the service still throw.
			if (service.Lifetime == ServiceLifetime.Scoped)
			{
				provider.GetService(service.ServiceType);
			}
			else
			{
				try
				{
					// Non-scoped services are resolved from the root first. If that throws
					// InvalidOperationException they are retried in the scope, and a failure there
					// propagates.
					resolver.GetRequiredService(service.ServiceType);
				}
				catch (InvalidOperationException)
				{
					provider.GetRequiredService(service.ServiceType);
				}
			}
		}

		_verified[resolver.GetHashCode()] = true;
	}
}
