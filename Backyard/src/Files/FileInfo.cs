/*
 * Describes a stored file by path, content type, size, creation time and metadata, and derives the
 * file name from the path on first use.
 */
namespace Backyard.Files;

public class FileInfo
{
    private string? _fileName;

    public FileInfo(string filePath,
        string contentType,
        long size,
        DateTime createdDate,
        IDictionary<string, string> metadata)
    {
        FilePath = filePath;
        ContentType = contentType;
        Size = size;
        CreatedDate = createdDate;
        Metadata = metadata;
    }

    public string FilePath { get; }

    public string ContentType { get; }

    /// <summary>
    /// The name is cached, but a null result is not, so the lookup reruns on each read.
    /// </summary>
    public string? FileName => _fileName ??= GetFileName(FilePath);

    public long Size { get; }

    public DateTime CreatedDate { get; }

    public IDictionary<string, string> Metadata { get; }

    private static string? GetFileName(string? path)
    {
        if (path == null)
        {
            return null;
        }

        // Takes the text after the last '/': "docs/a/report.pdf" gives "report.pdf", a path
        // without '/' gives null, and a trailing '/' gives an empty string.
        var indexLastSeparator = path.LastIndexOf('/');
        return indexLastSeparator >= 0 ? path.Substring(indexLastSeparator + 1) : null;
    }
}
