/*
 * Exception for a lock wait that timed out; DefaultLockService wraps the cancellation in it.
 */
namespace Backyard.Locking;

public class AquireLockException : Exception
{
    public AquireLockException(string message)
        : base(message)
    {
    }

    public AquireLockException(string message, Exception? inner)
        : base(message, inner)
    {
    }
}
