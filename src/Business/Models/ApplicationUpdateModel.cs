/*
 * Editable fields, inherited by the create and view models so all three share them.
 */
namespace GALREVAN.ApplicationMng.Business.Models;

public class ApplicationUpdateModel
{
    public string Name { get; set; }
    public string Code { get; set; }
    public Guid? ParentId { get; set; }
    public string Description { get; set; }
    public string ImageUrl { get; set; }
    public List<string> Domains { get; set; }
}
