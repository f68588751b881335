/*
 * Implements IApplicationRepository with EF Core. Every read goes through Filter, which starts
 * from an untracked query and narrows it by ParentId when one is given. Saves and deletes load
 * tracked rows and commit them with SaveChangesAsync in the same call.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.ApplicationMng.Business;
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.ApplicationMng.Db;

public class ApplicationRepository : IApplicationRepository
{
    private readonly ApplicationMngDataContext _context;
    public ApplicationRepository(ApplicationMngDataContext context)
    {
        _context = context;
    }

    public Task<SystemApplication> FindAsync(Guid id)
    {
        // Yields null when no row has this id.
        return Filter(null).FirstOrDefaultAsync(x => x.Id == id);
    }

    public Task<SystemApplication> FindByCodeAsync(string code)
    {
        return Filter(null).FirstOrDefaultAsync(x => x.Code == code);
    }

    public Task<SystemApplication> FindByDomainAsync(string domain)
    {
        // Matches only a domain equal to one element of the stored list.
        return Filter(null).FirstOrDefaultAsync(x => x.Domains.Contains(domain));
    }

    public Task<List<SystemApplication>> ListAsync(ApplicationQueryModel query)
    {
        return Filter(query).ToListAsync();
    }

    public async Task<Pagination<SystemApplication>> GetPageAsync(ApplicationQueryModel query)
    {
        var data = Filter(query);
        // The first character is always dropped as the sign, so Sort must begin with "+" or "-"
        // followed by the exact property name. For example, "-Name" sorts descending by Name, the
        // format QueryUtils.FormatSortInput produces.
        var property = query.Sort.Substring(1);
        // EF.Property lets the column be chosen by a name known only at runtime.
        var sorted = query.Sort[0] == '-' ? data.OrderByDescending(x => EF.Property<object>(x, property)) : data.OrderBy(x => EF.Property<object>(x, property));
        return new Pagination<SystemApplication>()
        {
            Content = await sorted.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToListAsync(),
            CurrentPage = query.CurrentPage,
            PageSize = query.PageSize,
            TotalRecords = await data.CountAsync()
        };
    }

    public async Task<SystemApplication> SaveAsync(SystemApplication data, Guid userId)
    {
        // A lookup by key, so a row is updated when the id exists and inserted otherwise.
        var exist = await _context.SystemApplications.FindAsync(data.Id);
        if (exist == null)
        {
            // The creator is set only on insert and is never changed by later saves.
            data.CreatedByUserId = userId;
            exist = _context.SystemApplications.Add(data).Entity;
        }
        // Only these fields are copied, so an update keeps the stored MetadataObj, CreatedOnDate
        // and creator. The saving user is recorded on every call.
        _context.Entry(exist).CurrentValues.SetValues(new { data.ParentId, data.Name, data.Code, data.Description, data.ImageUrl, data.Domains, data.LastModifiedOnDate, LastModifiedByUserId = userId });
        await _context.SaveChangesAsync();
        return exist;
    }

    public async Task<SystemApplication> DeleteAsync(Guid id, Guid userId)
    {
        // Yields null when the id is not found.
        return (await DeleteManyAsync(new[] { id }, userId)).FirstOrDefault();
    }

    public async Task<List<SystemApplication>> DeleteManyAsync(IEnumerable<Guid> listId, Guid userId)
    {
        // Ids with no row are skipped, so the result can be shorter than the input.
        var exist = await _context.SystemApplications.Where(x => listId.Contains(x.Id)).ToListAsync();
        _context.SystemApplications.RemoveRange(exist);
        await _context.SaveChangesAsync();
        return exist;
    }

    private IQueryable<SystemApplication> Filter(ApplicationQueryModel query)
    {
        // AsNoTracking means later edits to returned entities are not saved by SaveChangesAsync.
        var data = _context.SystemApplications.AsNoTracking();
        if (query?.ParentId != null)
            data = data.Where(x => x.ParentId == query.ParentId);
        return data;
    }
}
