using Backyard.Configuration;
using Backyard.DI;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Modules
{
    /// <summary>
    /// Базовый класс модуля, который включает в себя описание зависимостей (<see cref="DependsOnAttribute"/>).
    /// </summary>
    [Obsolete("Использовать интерфейс IModule, будет убрано в v4")]
    public abstract class Module : IRunnableModule, IModule
    {
        /// <summary>
        /// Конфигурации модулей, добавленные при подключении Backyard.
        /// </summary>
        public IModulesConfiguration Configuration { get; internal set; } = null!;

        #region Implementation of IModule

        /// <inheritdoc />
        public virtual void ConfigureDependencies(IServiceCollection dependencies)
        {
            ConfigureDependencies(new DependencyRegistrar(dependencies));
        }

        /// <summary>
        /// Добавляет зависимости модуля через <see cref="IDependencyRegistrar"/>.
        /// </summary>
        /// <param name="dependencies">Регистратор зависимостей.</param>
        public virtual void ConfigureDependencies(IDependencyRegistrar dependencies)
        {
        }

        #endregion

        #region Implementation of IRunnableModule

        /// <inheritdoc />
        public virtual Task OnStartAsync(IServiceProvider resolver, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public virtual Task OnStopAsync(CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
