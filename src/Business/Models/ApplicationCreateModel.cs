/*
 * Creation input: the update fields plus a string metadata map.
 */
namespace GALREVAN.ApplicationMng.Business.Models;

public class ApplicationCreateModel : ApplicationUpdateModel
{
    public Dictionary<string, string> MetadataObj { get; set; }
}
