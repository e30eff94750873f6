/*
 * Answers configuration lookups from the options system. TryGet resolves IOptions<TConfig> through
 * a provider built on first use, and it decides whether the type was really registered. The two
 * Get overloads then turn a missing registration into an exception or into a fallback value.
 */
using System;
using Backyard.DI;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Configuration
{
    internal class ModulesConfiguration : IModulesConfiguration
    {
        /// <summary>
        /// The provider is held lazily, so creating this object does not build the container.
        /// </summary>
        private ILazyServiceProvider _lazyServiceProvider;

        public ModulesConfiguration(ILazyServiceProvider lazyServiceProvider)
        {
            _lazyServiceProvider = lazyServiceProvider;
        }

        public TConfig Get<TConfig>() where TConfig : class
        {
            var config = TryGet<TConfig>();
            if (config == null)
            {
                // Example: if only Configure<Foo> was called, Get<IFoo> lands here, because the
                // configure action is registered for Foo alone.
                throw new ArgumentException("Конфигурация не зарегистрирована " + typeof(TConfig).FullName);
            }

            return config;
        }

        public TConfig Get<TConfig>(TConfig defaultValue) where TConfig : class
        {
            var config = TryGet<TConfig>();
            if (config == null)
            {
                // A null defaultValue is returned as null.
                config = defaultValue;
            }

            return config;
        }

        private TConfig? TryGet<TConfig>() where TConfig : class
        {
            // The type counts as registered when IOptions<TConfig> resolves to an OptionsWrapper,
            // which Add registers, or when at least one IConfigureOptions<TConfig> exists, which
            // Configure adds; otherwise null is returned.
            var options = _lazyServiceProvider.Value.GetService<Microsoft.Extensions.Options.IOptions<TConfig>>();
            // Без добавленных настроек и действий настройки опции берутся из открытого generic и хранят пустой экземпляр
            if (options == null || options is not Microsoft.Extensions.Options.OptionsWrapper<TConfig> &&
                !_lazyServiceProvider.Value.GetServices<Microsoft.Extensions.Options.IConfigureOptions<TConfig>>().Any())
            {
                return null;
            }

            // Reading Value builds the options instance by running the configure actions that are
            // registered for it.
            return options.Value;
        }
    }
}
