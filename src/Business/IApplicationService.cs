/*
 * Defines the service contract over ApplicationModel objects, with a RequestUser as the actor for
 * writes. The tests show that CreateAsync derives the code from the name and rejects a duplicate
 * with ArgumentException. They also show that creates and updates call the after-saved
 * interceptors with the row before and after the change.
 */
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.Framework.Common;

namespace GALREVAN.ApplicationMng.Business;

public interface IApplicationService
{
    Task<ApplicationModel> FindAsync(Guid id);
    Task<ApplicationModel> FindByCodeAsync(string code);
    Task<ApplicationModel> FindByDomainAsync(string domain);
    Task<ApplicationModel> FindParentByChildIdAsync(Guid childId);
    Task<List<ApplicationModel>> ListAllAsync();
    Task<List<ApplicationModel>> ListByParentAsync(Guid parentAppId);
    Task<List<ApplicationModel>> ListAsync(ApplicationQueryModel query);
    Task<Pagination<ApplicationModel>> GetPageAsync(ApplicationQueryModel query);
    Task<ApplicationModel> CreateAsync(ApplicationCreateModel model, RequestUser actor);
    Task<ApplicationModel> CreateAsync(Guid id, ApplicationCreateModel model, RequestUser actor);
    Task<ApplicationModel> UpdateAsync(Guid id, ApplicationUpdateModel model, RequestUser actor);
    Task<ApplicationModel> DeleteAsync(Guid id, RequestUser actor);
    Task<List<ApplicationModel>> DeleteManyAsync(IEnumerable<Guid> listId, RequestUser actor);
    Task<bool> IsCodeAvailableAsync(Guid? appId, string code);
}
