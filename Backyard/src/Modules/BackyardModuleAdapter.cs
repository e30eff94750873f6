/*
 * Wraps a runnable module as a hosted service, so the host's start and stop calls reach the
 * module.
 */
using Microsoft.Extensions.Hosting;

namespace Backyard.Modules;

internal class BackyardModuleAdapter : IHostedService
{
    private readonly IRunnableModule _module;
    private readonly IServiceProvider _resolver;

    public BackyardModuleAdapter(IRunnableModule module, IServiceProvider resolver)
    {
        _module = module;
        _resolver = resolver;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Only start gets the stored service provider, and stop receives just the cancellation
        // token.
        return _module.OnStartAsync(_resolver, cancellationToken);
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return _module.OnStopAsync(cancellationToken);
    }
}
