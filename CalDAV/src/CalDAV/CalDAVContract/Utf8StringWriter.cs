using System.IO;
using System.Text;

namespace CalDAV.CalDAVContract;

/// <summary>
/// StringWriter that declares UTF-8, so the serialized XML says encoding="utf-8".
/// </summary>
internal sealed class Utf8StringWriter : StringWriter
{
    public override Encoding Encoding => Encoding.UTF8;
}
