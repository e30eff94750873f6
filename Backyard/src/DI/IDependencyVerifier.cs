  /*
   * Obsolete contract that verifies an IServiceProvider; built-in validation replaces it.
   */
  namespace Backyard.DI;

  [Obsolete("Стоит использовать встроенную валидацию при создании ServiceProvider. Будет убрано в v4")]
  public interface IDependencyVerifier
  {
    void Verify(IServiceProvider serviceProvider);
  }
