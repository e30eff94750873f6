/*
 * Checks how the Backyard module system fills a service collection. Modules named by DependsOn are
 * configured before the modules that need them. Cycles and non-module dependencies stop
 * registration. Default services are added next to what the modules register. The fixture modules
 * at the top each show one rule: BaseModule and TopModule record their order through Marker
 * singletons, CycleA and CycleB name each other, and GreeterModule reads settings from the module
 * configuration and counts its starts.
 */
using Backyard.Configuration;
using Backyard.DI;
using Backyard.DI.AspNetCore;
using Backyard.DependencyInjection;
using Backyard.Diagnostics;
using Backyard.Locking;
using Backyard.Messaging;
using Backyard.Modules;
using Backyard.Notifications;
using Backyard.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Tests.Backyard;

public interface IGreetingSettings
{
    string Greeting { get; }
}

public class GreetingSettings(string greeting) : IGreetingSettings
{
    public string Greeting { get; } = greeting;
}

public interface IGreeter
{
    string Greet(string name);
}

public class Greeter(IGreetingSettings settings) : IGreeter
{
    public string Greet(string name) => $"{settings.Greeting}, {name}";
}

public class GreeterModule : Module
{
    /// <summary>
    /// This counter is shared by every host that starts GreeterModule. The host test therefore
    /// compares against the value read before starting, not against zero.
    /// </summary>
    public static int Started;

    /// <summary>
    /// IGreetingSettings is read from the module configuration when it is resolved. Greeter can be
    /// built only when the configuration holds an instance for that interface or for a class that
    /// implements it.
    /// </summary>
    public override void ConfigureDependencies(IDependencyRegistrar dependencies)
    {
        dependencies
            .Register(_ => Configuration.Get<IGreetingSettings>())
            .Register(_ => Configuration)
            .Register<IGreeter, Greeter>();
    }

    public override Task OnStartAsync(IServiceProvider resolver, CancellationToken cancellationToken = default)
    {
        // Interlocked keeps the count correct if several hosts start at the same time.
        Interlocked.Increment(ref Started);
        return Task.CompletedTask;
    }
}

public record Marker(string Name);

public class BaseModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) => dependencies.AddSingleton(new Marker("base"));
}

/// <summary>
/// BaseModule configures its dependencies before this module does. The first test sees this as the
/// order of the Marker registrations.
/// </summary>
[DependsOn(typeof(BaseModule))]
public class TopModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) => dependencies.AddSingleton(new Marker("top"));
}

/// <summary>
/// CycleA and CycleB name each other, which makes a dependency cycle of two modules.
/// </summary>
[DependsOn(typeof(CycleB))]
public class CycleA : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) { }
}

[DependsOn(typeof(CycleA))]
public class CycleB : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) { }
}

/// <summary>
/// String is not a module type, so registration fails and reports that type.
/// </summary>
[DependsOn(typeof(string))]
public class NotAModuleDependency : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) { }
}

public class ModulesTests
{
    [Fact]
    public async Task AddBackyard_configures_dependencies_first_and_adds_defaults()
    {
        var services = new ServiceCollection().AddLogging();
        // Only TopModule is named here, and BaseModule is pulled in through its DependsOn
        // attribute.
        services.AddBackyard<TopModule>();
        await using var provider = services.BuildServiceProvider();

        // GetServices returns registrations in the order they were added. So "base" coming before
        // "top" shows that the dependency was configured first.
        Assert.Equal(["base", "top"], provider.GetServices<Marker>().Select(x => x.Name));
        Assert.IsType<DefaultLockService>(provider.GetRequiredService<ILockService>());
        Assert.NotNull(provider.GetRequiredService<IFailedMessageQueue>());
        Assert.NotNull(provider.GetRequiredService<IEmailPublisher>());
        Assert.NotNull(provider.GetRequiredService<ISmsPublisher>());
        Assert.NotNull(provider.GetRequiredService<IMessageSender>());
        Assert.NotNull(provider.GetRequiredService<ITelemetryClient>());
        Assert.NotNull(provider.GetRequiredService<IExceptionTracker>());
        Assert.NotNull(provider.GetRequiredService<global::Backyard.Logging.ILogger<ModulesTests>>());
    }

    [Fact]
    public void AddBackyard_refuses_enabled_verification_without_touching_the_services()
    {
        var services = new ServiceCollection();
        // Enabled verification is refused outright. The empty collection afterwards shows that the
        // refusal happens before anything is added.
        var config = new ModuleManagerConfiguration { DependencyVerification = VerificationMode.Enabled };

        Assert.Throws<InvalidOperationException>(() => services.AddBackyard<TopModule>(config));
        Assert.Empty(services);
    }

    [Fact]
    public void AddBackyard_refuses_cycles_and_non_module_dependencies()
    {
        // A cycle gives ArgumentException. A dependency that is not a module gives
        // ModuleInitializationException, which carries the offending type.
        Assert.Throws<ArgumentException>(() => new ServiceCollection().AddBackyard<CycleA>());
        var error = Assert.Throws<ModuleInitializationException>(() => new ServiceCollection().AddBackyard<NotAModuleDependency>());
        Assert.Equal(typeof(string), error.ModuleType);
    }

    [Fact]
    public async Task UseBackyard_host_starts_modules_and_resolves_their_registrations()
    {
        // The count is read before the host is built, since other hosts may already have started
        // the module.
        var started = GreeterModule.Started;
        // The settings instance becomes the configuration's entry for both GreetingSettings and
        // IGreetingSettings, which GreeterModule then resolves.
        using var host = Host.CreateDefaultBuilder()
            .UseBackyard<GreeterModule>((_, builder) => builder.Add(new GreetingSettings("Привет")))
            .Build();

        await host.StartAsync();

        Assert.Equal(started + 1, GreeterModule.Started);
        Assert.Equal("Привет, Анна", host.Services.GetRequiredService<IGreeter>().Greet("Анна"));
        // The Backyard resolver is checked both at the root and inside a scope, and both return
        // Greeter.
        var resolver = host.Services.GetRequiredService<IDependencyResolver>();
        Assert.IsType<Greeter>(resolver.Resolve<IGreeter>());
        using (var scope = resolver.CreateScope())
        {
            Assert.IsType<Greeter>(scope.Resolver.Resolve<IGreeter>());
        }

        await host.StopAsync();
    }

    [Fact]
    public void AddBackyardModules_reads_configuration_by_class_and_interface()
    {
        var services = new ServiceCollection();
        var settings = new GreetingSettings("Hi");
        // Add stores the given instance. Configure builds a LimitSettings and applies the delegate
        // to it, so Limit reads back as 5.
        services.AddBackyardModules<GreeterModule>(builder => builder.Add(settings).Configure<LimitSettings>(x => x.Limit = 5));
        using var provider = services.BuildServiceProvider();

        var configuration = provider.GetRequiredService<IModulesConfiguration>();
        Assert.Same(settings, configuration.Get<GreetingSettings>());
        Assert.Same(settings, configuration.Get<IGreetingSettings>());
        // Marker and Address were never added, so Get by type throws ArgumentException for them.
        // The overload that takes a value returns that same value when nothing is stored.
        Assert.Throws<ArgumentException>(() => configuration.Get<Marker>());
        Assert.Equal(5, configuration.Get<LimitSettings>().Limit);
        Assert.Throws<ArgumentException>(() => configuration.Get<Address>());
        var fallback = new Marker("default");
        Assert.Same(fallback, configuration.Get(fallback));
        Assert.Equal("Hi, Bob", provider.GetRequiredService<IGreeter>().Greet("Bob"));
        // A type with no registration makes the Backyard resolver throw TypeResolvingException
        // instead of returning null.
        Assert.Throws<TypeResolvingException>(() => provider.GetRequiredService<IDependencyResolver>().Resolve<IDisposable>());
    }
}
