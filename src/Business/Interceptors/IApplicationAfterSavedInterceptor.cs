/*
 * Hook run after an application is saved; before is null on creation, as the tests show.
 */
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.ApplicationMng.Business.Interceptors;

public interface IApplicationAfterSavedInterceptor
{
    int Order { get; }

    Task Intercept(SystemApplication before, SystemApplication after, RequestUser actor);
}
