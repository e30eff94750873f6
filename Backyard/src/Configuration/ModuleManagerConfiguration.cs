using Backyard.Modules;

namespace Backyard.Configuration;

/// <summary>
/// Настройки бэкярда
/// </summary>
public class ModuleManagerConfiguration
{
	/// <summary>
	/// Стратегия проверки зависимостей слоёв
	/// </summary>
	[Obsolete("Стоит использовать встроенные настройки ServiceProviderOptions через IHostBuilder.UseDefaultServiceProvider() или IServiceCollection.BuildServiceProvider(). Будет убрано в v4")]
	public VerificationMode DependencyVerification { get; set; }
}
