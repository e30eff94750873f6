  /*
   * Predicate over an untyped object that returns whether the object passes the filter.
   */
  namespace Backyard.Messaging.Filters;

  public interface IMessageFilter
  {
    bool Filter(object obj);
  }
