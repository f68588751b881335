/*
 * Wires application management into dependency injection: it registers cache components, the
 * database context, a scoped repository and a scoped service, and it scans loaded assemblies for
 * after-saved interceptors. The database context uses PostgreSQL or SQL Server depending on the
 * configured DbType, and its settings come from the first of three configuration sections that has
 * a connection string.
 */
namespace GALREVAN.Identity.Business;

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Scrutor;
using GALREVAN.ApplicationMng.Business;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Db;
using GALREVAN.ApplicationMng.Db.Configs;
using GALREVAN.Framework.Cache.Integrations;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection RegisterApplicationManagementServices(this IServiceCollection services, IConfiguration configuration)
    {
        services.RegisterCacheComponents(configuration);
        services.RegisterApplicationManagementDbServices(configuration);
        services.AddScoped<IApplicationRepository, ApplicationRepository>()
                .AddScoped<IApplicationService, ApplicationService>();
        // Interceptors found here are the ones ApplicationService receives as an IEnumerable.
        services.ScanType(typeof(IApplicationAfterSavedInterceptor));
        return services;
    }

    public static IServiceCollection RegisterApplicationManagementDbServices(this IServiceCollection services, IConfiguration configuration)
    {
        // This is a process-wide switch, so it affects every Npgsql use in the process, not only
        // this context.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        var dbSettings = configuration.GetSection("ApplicationDbSettings").Get<ApplicationDbSettings>();
        // Fallback order: ApplicationDbSettings, then UserDBSettings, then DbSettings; a later
        // section is read only if the earlier one is missing or has a blank connection string.
        if (dbSettings == null || string.IsNullOrWhiteSpace(dbSettings.ConnectionString))
            dbSettings = configuration.GetSection("UserDBSettings").Get<ApplicationDbSettings>();
        if (dbSettings == null || string.IsNullOrWhiteSpace(dbSettings.ConnectionString))
            dbSettings = configuration.GetSection("DbSettings").Get<ApplicationDbSettings>();
        // The comparisons are exact and case-sensitive; any other value, including a null DbType,
        // falls through to SQL Server.
        if (dbSettings.DbType == "PostgreDatabase" ||
            dbSettings.DbType == "PostgresDatabase" ||
            dbSettings.DbType == "Postgre" ||
            dbSettings.DbType == "Postgresql" ||
            dbSettings.DbType == "Postgres")
            services.AddDbContextPool<ApplicationMngDataContext>(x => x.UseNpgsql(dbSettings.ConnectionString, b => b.MigrationsAssembly("GALREVAN.ApplicationMng.Db.Postgresql")), 1024);
        else
            services.AddDbContextPool<ApplicationMngDataContext>(x => x.UseSqlServer(dbSettings.ConnectionString, b => b.MigrationsAssembly("GALREVAN.ApplicationMng.Db.SqlServer")), 1024);
        return services;
    }

    private static IServiceCollection ScanType(this IServiceCollection services, Type type)
    {
        // Only assemblies already loaded into the AppDomain when this runs are scanned; every
        // matching class is registered transient under each interface it implements.
        services.Scan(s => s.FromAssemblies(AppDomain.CurrentDomain.GetAssemblies()).AddClasses(c => c.AssignableTo(type)).AsImplementedInterfaces().WithTransientLifetime());
        return services;
    }
}
