  /*
   * Obsolete clock returning the current time, optionally for a time zone, through a replaceable
   * strategy property.
   */
  using Backyard.DateTimeProviding.Strategies;

  namespace Backyard.DateTimeProviding;

  [Obsolete("Используйте System.TimeProvider. Получайте UTC-время через GetUtcNow(). Будет убрано в v4")]
  public interface IDateTimeProvider
  {
    DateTime GetCurrent();
    DateTime GetCurrent(TimeZoneInfo timeZoneInfo);
    IDateTimeStrategy DateTimeStrategy { get; set; }
  }
