  namespace Backyard.Locking;

  public enum LockScope
  {
    /// <summary>
    /// Блокировка внутри процесса
    /// </summary>
    InMemory = 1,
    
    /// <summary>
    /// Блокировка между процессами
    /// </summary>
    Distributed = 2,
  }
