/*
 * Bundles a download's content stream with its content type and the byte range it covers; the
 * arguments are stored as given.
 */
namespace Backyard.Files;

public class DownloadFileResult
{
    public DownloadFileResult(string contentType, Stream content, ContentRange contentRange)
    {
        ContentType = contentType;
        Content = content;
        ContentRange = contentRange;
    }

    public Stream Content { get; }

    public string ContentType { get; }

    public ContentRange ContentRange { get; }
}
