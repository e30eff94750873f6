/*
 * Registers a modular application into a service collection. It rejects the Enabled verification
 * mode, adds the options services, and defaults the configuration to Disabled verification when
 * none is given. A ModuleManager then configures the module tree starting at TStartupModule, and
 * the same collection is returned for chaining.
 */
using Backyard.Configuration;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DependencyInjection;

/// <summary>
/// Расширения для IServiceCollection
/// </summary>
public static class BackyardServiceCollectionExtensions
{
	/// <summary>
	/// Применяет настройки модульного ядра к контейнеру DI
	/// </summary>
	/// <param name="services"></param>
	/// <param name="config">настройки ядра</param>
	/// <typeparam name="TStartupModule">точка входа для сборки дерева зависимосстей</typeparam>
	/// <returns></returns>
	public static IServiceCollection AddBackyard<TStartupModule>(this IServiceCollection services,
		ModuleManagerConfiguration? config = null)
		where TStartupModule : IModule, new()
	{
		if (config?.DependencyVerification == VerificationMode.Enabled)
		{
			// Throws before anything is registered, so a configuration requesting Enabled leaves
			// the collection unchanged. The message points to the service provider's own
			// validation options instead.
			throw new InvalidOperationException(
				"VerificationMode.Enabled больше не поддерживается, используйте ServiceProviderOptions через IHostBuilder.UseDefaultServiceProvider() или IServiceCollection.BuildServiceProvider()");
		}

		services.AddOptions();

		config ??= new ModuleManagerConfiguration
		{
			DependencyVerification = VerificationMode.Disabled
		};
		var moduleManager = new ModuleManager(services, config);
		moduleManager.Configure<TStartupModule>();

		return services;
	}
}
