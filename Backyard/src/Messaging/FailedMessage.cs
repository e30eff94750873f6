/*
 * Holds a failed message, its target service name and whether it was an event or a command.
 */
namespace Backyard.Messaging;

public class FailedMessage
{
    public enum MessageType
    {
        Event,
        Command
    }

    public object? Message { get; set; }

    public string? ServiceName { get; set; }

    public MessageType Type { get; set; }
}
