/*
 * Builds the service provider from the dependency builder on first read, with validation skipped,
 * unless a provider was assigned first.
 */
using System;

namespace Backyard.DI
{
    internal class LazyServiceProvider : ILazyServiceProvider
    {
        /// <summary>
        /// When non-null, this is returned directly and the lazy build does not run.
        /// </summary>
        private IServiceProvider _serviceProvider;

        private Lazy<IServiceProvider> _lazyServiceProvider;

        public LazyServiceProvider(IDependencyBuilder dependencyBuilder)
        {
            // Lazy runs BuildResolver at most once, even if Value is later reset to null.
            _lazyServiceProvider = new Lazy<IServiceProvider>(() => dependencyBuilder.BuildResolver(skipValidation: true));
        }

        public IServiceProvider Value
        {
            get
            {
                if (_serviceProvider == null)
                {
                    _serviceProvider = _lazyServiceProvider.Value;
                }

                return _serviceProvider;
            }
            // Assigning null makes the next read fall back to the lazily built provider.
            set => _serviceProvider = value;
        }
    }
}
