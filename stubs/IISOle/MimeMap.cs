// Stand-in for the IISOle COM type library's interop types (MimeMap, MimeMapClass): a plain
// managed holder of one MIME map entry, with only the members WebSiteMaker calls.
namespace IISOle
{
    /// <summary>One MIME map entry of the IIS metabase: a file extension and its MIME type.</summary>
    public interface MimeMap
    {
        string Extension { get; set; }
        string MimeType { get; set; }
    }

    /// <summary>The creatable class of <see cref="MimeMap"/>.</summary>
    public class MimeMapClass : MimeMap
    {
        public string Extension { get; set; }
        public string MimeType { get; set; }
    }
}
