  /*
   * Obsolete set of six verification modes; the attribute points to ServiceProviderOptions
   * instead.
   */
  namespace Backyard.Modules;

  [Obsolete("Стоит использовать встроенные настройки ServiceProviderOptions через IHostBuilder.UseDefaultServiceProvider() или IServiceCollection.BuildServiceProvider(). Будет убрано в v4")]
  public enum VerificationMode
  {
    Enabled,
    Disabled,
    Delayed,
    Immediate,
    SinglePass,
    Require
  }
