  /*
   * Asynchronously creates a LockObject for a string key, with an optional timeout.
   */
  namespace Backyard.Locking;

  public interface IDistributedLockFactory
  {
    Task<LockObject> CreateLockAsync(string key, TimeSpan? timeout = null);
  }
