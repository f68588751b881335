/*
 * Stored application row. ParentId points to another row in the same table. Domains are matched
 * exactly by lookups. MetadataObj is stored as JSON. The user id fields record who created and who
 * last saved the row.
 */
namespace GALREVAN.ApplicationMng.Entities;

public class SystemApplication
{
    public Guid Id { get; set; }
    public Guid? ParentId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
    public string ImageUrl { get; set; }
    public List<string> Domains { get; set; }
    public Dictionary<string, string> MetadataObj { get; set; }
    public DateTime CreatedOnDate { get; set; }
    public DateTime LastModifiedOnDate { get; set; }
    public Guid? CreatedByUserId { get; set; }
    public Guid? LastModifiedByUserId { get; set; }
}
