/*
 * One page of results with its page number, size and total match count.
 */
namespace GALREVAN.Framework.Common;

public class Pagination<T>
{
    public List<T> Content { get; set; }
    public int CurrentPage { get; set; }
    public int PageSize { get; set; }
    public int TotalRecords { get; set; }
}
