/*
 * Defines the persistence contract for SystemApplication rows, implemented over EF Core by
 * ApplicationRepository. The find methods yield null when nothing matches. SaveAsync inserts or
 * updates a row and stamps the given user id. The delete methods return the rows they removed.
 */
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.ApplicationMng.Business;

public interface IApplicationRepository
{
    Task<SystemApplication> FindAsync(Guid id);
    Task<SystemApplication> FindByCodeAsync(string code);
    Task<SystemApplication> FindByDomainAsync(string domain);
    Task<List<SystemApplication>> ListAsync(ApplicationQueryModel query);
    Task<Pagination<SystemApplication>> GetPageAsync(ApplicationQueryModel query);
    Task<SystemApplication> SaveAsync(SystemApplication data, Guid userId);
    Task<SystemApplication> DeleteAsync(Guid id, Guid userId);
    Task<List<SystemApplication>> DeleteManyAsync(IEnumerable<Guid> listId, Guid userId);
}
