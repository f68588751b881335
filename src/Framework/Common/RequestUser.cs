/*
 * Identifies the acting user for service writes through its UserId.
 */
namespace GALREVAN.Framework.Common;

public class RequestUser
{
    public Guid UserId { get; set; }
}
