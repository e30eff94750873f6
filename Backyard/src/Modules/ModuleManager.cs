/*
 * Assembles an application from modules. Starting at a startup module type, it follows DependsOn
 * attributes recursively and sorts the module types by their dependencies. It then creates each
 * module and lets it add registrations, and after that adds library defaults plus a hosted-service
 * adapter for each runnable module. The service provider either comes from a factory passed to the
 * constructor, built on first access, or is assigned by StartAsync(IServiceProvider). Start and
 * Stop do nothing beyond assigning the provider and logging.
 */
using Backyard.Configuration;
using Backyard.DI;
using Backyard.Messaging;
using Backyard.Collections;
using Backyard.Diagnostics;
using Backyard.Locking;
using Backyard.Notifications;
using Backyard.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Reflection;

namespace Backyard.Modules;

[Obsolete("Не предназначен для внешнего использования. Будет убрано в v4")]
public class ModuleManager
{
    private readonly IServiceCollection _services;
    /// <summary>
    /// Set only by the factory constructor; without it, Provider throws until a provider has been
    /// assigned.
    /// </summary>
    private readonly IServiceProviderFactory<IServiceCollection>? _serviceProviderFactory;
    /// <summary>
    /// Set only by the IDependencyBuilder constructor, which the Configure overload taking a
    /// builder action needs.
    /// </summary>
    private readonly IDependencyBuilder? _dependencyBuilder;
    private readonly List<IModule> _modules;
    private readonly ModuleManagerConfiguration _config;
    /// <summary>
    /// Cached provider; once it is set, Provider returns it without consulting the factory.
    /// </summary>
    private IServiceProvider? _serviceProvider;

    internal ModuleManager(IServiceCollection services, ModuleManagerConfiguration? config = null)
    {
        _services = services;
        _modules = [];
        _config = config ?? new ModuleManagerConfiguration();
    }

    /// <summary>
    /// Uses the builder's service collection as captured by ServicesOf.
    /// </summary>
    public ModuleManager(IDependencyBuilder dependencyBuilder) : this(ServicesOf(dependencyBuilder))
    {
        _dependencyBuilder = dependencyBuilder;
    }

    [Obsolete("Стоит использовать перегрузку без IServiceProviderFactory и явно передавать в методы ModuleManager экземпляр IServiceProvider. Будет убрано в v4")]
    public ModuleManager(
        IServiceCollection services,
        IServiceProviderFactory<IServiceCollection> serviceProviderFactory,
        ModuleManagerConfiguration? config = null
    ) : this(services, config)
    {
        _serviceProviderFactory = serviceProviderFactory;
    }

    [Obsolete("Не предназначен для внешнего использования. Будет убрано в v4")]
    public IServiceProvider Provider
    {
        // The first access builds the provider from the factory and caches it; with neither a
        // factory nor an assigned provider, it throws.
        get => _serviceProvider ??=
            _serviceProviderFactory?.CreateServiceProvider(_services) ??
            throw new InvalidOperationException(
                $"{nameof(IServiceProvider)} не был передан явно или в конструктор класса не был передан {nameof(IServiceProviderFactory<>)}");
        private set => _serviceProvider = value;
    }

    internal IEnumerable<IModule> Modules => _modules;

    [Obsolete("Стоит использовать services.AddBackyard() для конфигурации Backyard. Будет скрыто в v4")]
    public void Configure<TStartupModule>()
        where TStartupModule : IModule, new()
    {
        // ToList runs the recursive walk and the sort now, before any module is created.
        var moduleTypes = FindDependedModuleTypesRecursivelyIncludingGivenModule(typeof(TStartupModule)).ToList();
        // InitializeModules is lazy, so each module instance is created here, once, while AddRange
        // enumerates.
        _modules.AddRange(InitializeModules(moduleTypes));

        // Modules register first and the defaults after them, so the TryAdd defaults never replace
        // a registration made by a module.
        ConfigureServices();
        ConfigureRunnableModules();

        // Immediate verification builds the provider right away, which throws if no factory was
        // given.
        if (_config.DependencyVerification == VerificationMode.Immediate)
        {
            Verify();
        }
    }

    public void Configure<TStartupModule>(Action<IModulesConfigurationBuilder> buildConfiguration)
        where TStartupModule : IModule, new()
    {
        // This overload needs an instance created with an IDependencyBuilder.
        var builder = new ModulesConfigurationBuilder(_dependencyBuilder!);
        buildConfiguration(builder);
        // The builder's optional action edits the manager configuration before Configure reads
        // DependencyVerification.
        builder.ConfigureManagerAction?.Invoke(_config);

        Configure<TStartupModule>();

        // The resolver is built with validation skipped, only after every module has registered.
        _dependencyBuilder!.BuildResolver(skipValidation: true);
    }

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public void Start() => StartAsync().GetAwaiter().GetResult();

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public void Start(IServiceProvider resolver) => StartAsync(resolver).GetAwaiter().GetResult();

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public Task StartAsync(IServiceProvider resolver, CancellationToken cancellationToken = default)
    {
        // Assigning the provider is the only effect; later Provider reads return this instance.
        Provider = resolver;
        return Task.CompletedTask;
    }

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public Task StartAsync(IDependencyResolver resolver, CancellationToken cancellationToken = default) =>
        StartAsync(resolver.Resolve<IServiceProvider>(), cancellationToken);

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public Task StartAsync(CancellationToken cancellationToken = default)
    {
        // Reading Provider here builds it from the factory if needed, and throws when neither a
        // factory nor a provider exists.
        var logger = Provider.GetService<ILogger<ModuleManager>>();

        // In delayed mode the Provider read above is the verification step, and this only logs
        // that it finished.
        if (_config.DependencyVerification == VerificationMode.Delayed && logger != null)
        {
            ModuleLoggerMessageDefinitions.DependencyValidationCompleted(logger);
        }

        // Hands the same provider back in, which assigns it again.
        return StartAsync(Provider, cancellationToken);
    }

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public void Stop()
    {
    }

    [Obsolete("Стоит использовать интерфейс IHostedService или класс BackgroundService. Будет убрано в v4")]
    public Task StopAsync(CancellationToken cancellationToken = default)
    {
        return Task.CompletedTask;
    }

    [Obsolete("Стоит использовать встроенную валидацию при создании ServiceProvider. Будет убрано в v4")]
    public void Verify()
    {
        // Verification consists of forcing Provider, which builds the provider from the factory on
        // first access.
        _ = Provider;
    }

    private static IServiceCollection ServicesOf(IDependencyBuilder dependencyBuilder)
    {
        IServiceCollection? services = null;
        // Relies on AddDependencies invoking the callback before it returns; if it does not, null
        // is returned.
        dependencyBuilder.AddDependencies(x => services = x);
        return services!;
    }

    private IEnumerable<IModule> InitializeModules(IEnumerable<Type> types) =>
        types.Select(moduleType =>
        {
            // Every module type needs a public parameterless constructor, or Activator throws.
            var module = (IModule)Activator.CreateInstance(moduleType)!;
            // Only Module subclasses created with a dependency builder get a configuration, backed
            // by a provider resolved lazily from that builder.
            if (module is Module configurable && _dependencyBuilder != null)
            {
                configurable.Configuration = new ModulesConfiguration(new LazyServiceProvider(_dependencyBuilder));
            }

            return module;
        });

    private void ConfigureServices()
    {
        // Registers the manager itself so services can resolve it.
        _services.AddSingleton(this);
        foreach (var module in _modules)
        {
            module.ConfigureDependencies(_services);
        }

        ConfigureDefaultDependencies(_services);
    }

    private void ConfigureRunnableModules()
    {
        foreach (var runnableModule in _modules.OfType<IRunnableModule>())
        {
            // One hosted service per runnable module; each adapter receives the provider that
            // resolves it.
            _services.AddSingleton<IHostedService>(serviceProvider => new BackyardModuleAdapter(runnableModule, serviceProvider));
        }
    }

    private static void ConfigureDefaultDependencies(IServiceCollection services)
    {
        // Each default uses TryAdd, so any earlier registration of the same service wins.
        services.TryAddSingleton<ITelemetryClient>(r =>
        {
            var logger = r.GetService<ILogger<NoOpTelemetryClient>>();
            return new NoOpTelemetryClient(true, logger);
        });

        services.TryAddSingleton<IExceptionTracker, NoOpExceptionTracker>();
        services.TryAddSingleton(typeof(Logging.ILogger<>), typeof(Logging.ConsoleLogger<>));

        services.TryAddSingleton<ILockService, DefaultLockService>();
        services.TryAddSingleton<IDistributedLockFactory, NoOpDistributedLockFactory>();

        services.TryAddSingleton<IFailedMessageQueue, InMemoryFailedMessageQueue>();
        services.TryAddSingleton<IEmailPublisher, NoOpEmailPublisher>();
        services.TryAddSingleton<ISmsPublisher, NoOpSmsPublisher>();
        // Unlike the others, this uses AddSingleton, so the proxy is added alongside any senders
        // that modules registered; the proxy skips instances of its own type when fanning out.
        services.AddSingleton<IMessageSender, MessageSenderProxy>();
    }

    private static IEnumerable<Type> FindDependedModuleTypesRecursivelyIncludingGivenModule(Type moduleType)
    {
        // The set removes duplicate modules by type through ModuleInfo's equality, so a module
        // reached by several paths is visited once.
        var moduleInfos = new HashSet<ModuleInfo>();

        var rootModule = new ModuleInfo(moduleType);

        AddModuleAndDependenciesRecursively(moduleInfos, rootModule);

        return moduleInfos.SortByDependencies(x => x.Dependencies)
            .Select(x => x.ModuleType);
    }

    private static void AddModuleAndDependenciesRecursively(HashSet<ModuleInfo> modules, ModuleInfo module)
    {
        // Rejects abstract, generic, non-class and non-IModule types, including those named in
        // DependsOn, and puts the type in the exception.
        if (!IsModule(module.ModuleType))
        {
            throw new ModuleInitializationException(
                $"This type is not a module: {module.ModuleType.AssemblyQualifiedName}", module.ModuleType);
        }

        // A type that was already visited stops here, which also keeps dependency cycles from
        // recursing forever.
        if (!modules.Add(module))
        {
            return;
        }

        foreach (var dependedType in FindDependedModuleTypes(module.ModuleType))
        {
            var dependedModule = new ModuleInfo(dependedType);
            // Each edge stores a new ModuleInfo that equals the set's instance by type. If A
            // depends on B and C, and both depend on D, the D reached through C keeps an empty
            // Dependencies list.
            module.Dependencies.Add(dependedModule);

            AddModuleAndDependenciesRecursively(modules, dependedModule);
        }
    }

    private static IEnumerable<Type> FindDependedModuleTypes(Type moduleType)
    {
        // DependsOn is searched with inheritance enabled, and the type lists of all matching
        // attributes are flattened into one sequence.
        if (!moduleType.IsDefined(typeof(DependsOnAttribute), true))
        {
            return [];
        }

        return moduleType.GetCustomAttributes<DependsOnAttribute>(true).SelectMany(x => x.DependedModuleTypes);
    }

    private static bool IsModule(Type type) =>
        type is { IsClass: true, IsAbstract: false, IsGenericType: false } && typeof(IModule).IsAssignableFrom(type);

    /// <summary>
    /// Identity is the module type alone; Dependencies plays no part in equality or hashing.
    /// </summary>
    private class ModuleInfo
    {
        public ModuleInfo(Type moduleType)
        {
            ModuleType = moduleType;
            Dependencies = new List<ModuleInfo>();
        }

        public Type ModuleType { get; }

        public List<ModuleInfo> Dependencies { get; }

        public override bool Equals(object? obj)
        {
            return obj is ModuleInfo module && Equals(module);
        }

        private bool Equals(ModuleInfo other)
        {
            return ModuleType == other.ModuleType;
        }

        public override int GetHashCode()
        {
            return ModuleType?.GetHashCode() ?? 0;
        }
    }
}
