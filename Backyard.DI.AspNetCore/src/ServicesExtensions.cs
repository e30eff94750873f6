/*
 * Offers two entry points. Both register the Backyard hosted service and configure a module
 * manager over the app's IServiceCollection. UseBackyard does this inside the host's
 * ConfigureServices and sets single-pass dependency verification before calling the caller's
 * configuration, which receives the host context.
 */
using Backyard.Configuration;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;

namespace Backyard.DI.AspNetCore
{
	public static class ServicesExtensions
	{
		public static IServiceCollection AddBackyardModules<TStartupModule>(this IServiceCollection services, Action<IModulesConfigurationBuilder> buildConfiguration) where TStartupModule : IModule, new()
		{
			// AddTransient does not check for an earlier entry, so calling this twice registers
			// two hosted services.
			services.AddTransient<IHostedService, BackyardHostedService>();
			ConfigureModuleManager<TStartupModule>(services, buildConfiguration);
			return services;
		}

		public static IHostBuilder UseBackyard<TStartupModule>(this IHostBuilder hostBuilder, Action<HostBuilderContext, IModulesConfigurationBuilder> buildConfiguration) where TStartupModule : IModule, new()
		{
			hostBuilder.ConfigureServices((context, services) =>
			{
				services.AddTransient<IHostedService, BackyardHostedService>();
				ConfigureModuleManager<TStartupModule>(services, builder =>
				{
					builder.ConfigureModuleManager(x =>
					{
						// This is set before buildConfiguration runs, so the caller can still
						// change it.
						x.DependencyVerification = VerificationMode.SinglePass;
					});
					buildConfiguration(context, builder);
				});
			});
			return hostBuilder;
		}

		private static void ConfigureModuleManager<TStartupModule>(IServiceCollection services, Action<IModulesConfigurationBuilder> buildConfiguration) where TStartupModule : IModule, new()
		{
			// The manager is configured here and is not kept by this method.
			new ModuleManager(new AspNetCoreDependencyBuilder(services)).Configure<TStartupModule>(buildConfiguration);
		}
	}
}
