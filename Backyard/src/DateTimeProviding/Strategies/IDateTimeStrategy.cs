  /*
   * Obsolete source of a DateTime value, used as IDateTimeProvider's strategy.
   */
  namespace Backyard.DateTimeProviding.Strategies;

  [Obsolete("Используйте System.TimeProvider. Будет убрано в v4")]
  public interface IDateTimeStrategy
  {
    DateTime DateTime { get; }
  }
