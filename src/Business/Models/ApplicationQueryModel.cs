/*
 * Filter, sort and paging input; pages are 1-based and a leading "-" means descending.
 */
namespace GALREVAN.ApplicationMng.Business.Models;

public class ApplicationQueryModel
{
    public Guid? ParentId { get; set; }
    public string Sort { get; set; } = "-LastModifiedOnDate";
    public int CurrentPage { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}
