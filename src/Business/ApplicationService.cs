/*
 * Application records are looked up, listed, paged, created, updated and deleted through an
 * injected repository, and each entity result is mapped to ApplicationModel before it is returned.
 * Create and update first check that the code is not held by another application, then save, then
 * run every registered after-saved interceptor in ascending Order, awaiting each in turn. The id
 * for a new application is derived from its code, so the same code yields the same id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.Business;
using GALREVAN.ApplicationMng.Business;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Business.Models;

namespace GALREVAN.Identity.Business;

/// <summary>
/// The repository does the storage work; this class adds code uniqueness, id derivation and the
/// interceptor pass.
/// </summary>
public class ApplicationService : IApplicationService
{
    private readonly IApplicationRepository _applicationRepository;
    /// <summary>
    /// Resolved as transient registrations by the assembly scan and re-sorted by Order on every
    /// save.
    /// </summary>
    private readonly IEnumerable<IApplicationAfterSavedInterceptor> _applicationAfterSavedInterceptors;
    public ApplicationService(
        IApplicationRepository applicationRepository,
        IEnumerable<IApplicationAfterSavedInterceptor> applicationAfterSavedInterceptors)
    {
        _applicationRepository = applicationRepository;
        _applicationAfterSavedInterceptors = applicationAfterSavedInterceptors;
    }

    public virtual async Task<ApplicationModel> FindAsync(Guid id)
    {
        var exist = await _applicationRepository.FindAsync(id);
        return exist.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> FindByCodeAsync(string code)
    {
        var exist = await _applicationRepository.FindByCodeAsync(code);
        return exist.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> FindByDomainAsync(string domain)
    {
        var exist = await _applicationRepository.FindByDomainAsync(domain);
        return exist.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> FindParentByChildIdAsync(Guid childId)
    {
        var child = await _applicationRepository.FindAsync(childId);
        // An application with no ParentId has no parent, so null is returned without a second
        // lookup.
        if (child.ParentId.HasValue == false)
            return null;

        var parent = await _applicationRepository.FindAsync(child.ParentId.Value);
        return parent.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<List<ApplicationModel>> ListAllAsync()
    {
        // A null query is passed to ask the repository for every application.
        var exist = await _applicationRepository.ListAsync(null);
        return exist.ToList().AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<List<ApplicationModel>> ListByParentAsync(Guid parentAppId)
    {
        var query = new ApplicationQueryModel()
        {
            ParentId = parentAppId
        };
        var exist = await _applicationRepository.ListAsync(query);
        return exist.ToList().AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<List<ApplicationModel>> ListAsync(ApplicationQueryModel query)
    {
        var exist = await _applicationRepository.ListAsync(query);
        return exist.ToList().AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<Pagination<ApplicationModel>> GetPageAsync(ApplicationQueryModel query)
    {
        // Overwrites Sort on the caller's query object, so the normalized sort string is visible
        // to the caller afterwards.
        query.Sort = QueryUtils.FormatSortInput(query.Sort);
        var exist = await _applicationRepository.GetPageAsync(query);
        return exist.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> CreateAsync(ApplicationCreateModel model, RequestUser actor)
    {
        // Both null and empty codes are replaced from the name, so the overload called below
        // always gets a code.
        if (string.IsNullOrEmpty(model.Code))
        {
            model.Code = model.Name.ToUniqueName();
        }

        // Passing a null id means any existing application with this code makes it unavailable.
        if (await IsCodeAvailableAsync(null, model.Code) == false)
            throw new ArgumentException("ApplicationCodeUsed");
        // The id is derived from the code, so recreating an application with the same code
        // produces the same Guid.
        var appId = GuidUtils.GenerateGuidFromString(model.Code);
        return await CreateAsync(appId, model, actor);
    }

    public virtual async Task<ApplicationModel> CreateAsync(Guid id, ApplicationCreateModel model, RequestUser actor)
    {
        string code = model.Code ?? model.Name.ToUniqueName();
        if (id == Guid.Empty)
        {
            // Only reached when a caller passes Guid.Empty directly; this overload only falls back
            // to the name when Code is null, so an empty code is kept as given.
            id = GuidUtils.GenerateGuidFromString("GALREVAN" + code);
        }

        var data = new SystemApplication()
        {
            Id = id,
            ParentId = model.ParentId,
            Name = model.Name,
            Code = code,
            Description = model.Description,
            ImageUrl = model.ImageUrl,
            Domains = model.Domains,
            MetadataObj = model.MetadataObj,
            CreatedOnDate = DateTime.Now,
            LastModifiedOnDate = DateTime.Now
        };
        var res = await _applicationRepository.SaveAsync(data, actor.UserId);
        // Interceptors run one after another after the save has completed; with no catch here, an
        // exception stops the remaining ones and propagates to the caller.
        foreach (var interceptor in _applicationAfterSavedInterceptors.OrderBy(x => x.Order))
        {
            // The null first argument tells interceptors there was no earlier state.
            await interceptor.Intercept(null, res, actor);
        }
        return res.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> UpdateAsync(Guid id, ApplicationUpdateModel model, RequestUser actor)
    {
        // Passing the application's own id lets it keep its current code: a match on that id
        // counts as available.
        if (await IsCodeAvailableAsync(id, model.Code) == false)
            throw new ArgumentException("ApplicationCodeUsed");
        // Loaded before saving so interceptors can compare the earlier state with the new one.
        var exist = await _applicationRepository.FindAsync(id);
        var data = new SystemApplication()
        {
            Id = id,
            Name = model.Name,
            Code = model.Code ?? model.Name.ToUniqueName(),
            Description = model.Description,
            ImageUrl = model.ImageUrl,
            ParentId = model.ParentId,
            Domains = model.Domains,
            LastModifiedOnDate = DateTime.Now
        };
        var updated = await _applicationRepository.SaveAsync(data, actor.UserId);

        foreach (var interceptor in _applicationAfterSavedInterceptors.OrderBy(x => x.Order))
        {
            // Receives the entity built above rather than the value returned by SaveAsync.
            await interceptor.Intercept(exist, data, actor);
        }
        return updated.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<ApplicationModel> DeleteAsync(Guid id, RequestUser actor)
    {
        var exist = await _applicationRepository.DeleteAsync(id, actor.UserId);
        return exist.AutoMap<SystemApplication, ApplicationModel>();
    }

    public virtual async Task<List<ApplicationModel>> DeleteManyAsync(IEnumerable<Guid> listId, RequestUser actor)
    {
        var exist = await _applicationRepository.DeleteManyAsync(listId, actor.UserId);
        return exist.ToList().AutoMap<SystemApplication, ApplicationModel>();
    }

    /// <summary>
    /// Returns true when no application has the code, or when the one that has it is appId.
    /// Example: if application A holds "crm", then (A, "crm") is true, while (B, "crm") and (null,
    /// "crm") are false.
    /// </summary>
    public virtual async Task<bool> IsCodeAvailableAsync(Guid? appId, string code)
    {
        var app = await _applicationRepository.FindByCodeAsync(code);
        if (app == null)
            return true;
        return app.Id == appId;
    }

}
