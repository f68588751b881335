/*
 * Returned view: the create fields plus id and creation and modification times.
 */
namespace GALREVAN.ApplicationMng.Business.Models;

public class ApplicationModel : ApplicationCreateModel
{
    public Guid Id { get; set; }
    public DateTime CreatedOnDate { get; set; }
    public DateTime LastModifiedOnDate { get; set; }
}
