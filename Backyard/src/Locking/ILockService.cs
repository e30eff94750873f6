  /*
   * Acquires a keyed LockObject, in-memory by default or distributed, with an optional timeout.
   */
  namespace Backyard.Locking;

  public interface ILockService
  {
    Task<LockObject> AcquireLockAsync(string key, LockScope scope = LockScope.InMemory, TimeSpan? timeout = null);
  }
