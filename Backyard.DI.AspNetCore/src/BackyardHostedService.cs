/*
 * Ties the generic host lifecycle to the module manager. Start passes the injected resolver and
 * the host's token to ModuleManager.StartAsync, and stop forwards to StopAsync. Each step logs the
 * concrete class name first.
 */
using Backyard.Logging;
using Backyard.Modules;
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;

namespace Backyard.DI.AspNetCore
{
	public class BackyardHostedService : IHostedService
	{
		private readonly ILogger _logger;

		private readonly ModuleManager _manager;

		private readonly IDependencyResolver _dependencyResolver;

		public BackyardHostedService(ModuleManager manager, ILogger<BackyardHostedService> logger, IDependencyResolver dependencyResolver)
		{
			_logger = logger;
			_manager = manager;
			_dependencyResolver = dependencyResolver;
		}

		public Task StartAsync(CancellationToken cancellationToken)
		{
			_logger.InfoFormat("Запуск {ServiceName}.", GetType().Name);
			return _manager.StartAsync(_dependencyResolver, cancellationToken);
		}

		public Task StopAsync(CancellationToken cancellationToken)
		{
			// This message is written before the manager's stop task is returned, not after it
			// completes.
			_logger.InfoFormat("{ServiceName} остановлен успешно.", GetType().Name);
			return _manager.StopAsync(cancellationToken);
		}
	}
}
