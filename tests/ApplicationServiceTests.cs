/*
 * xUnit tests run the real service against a local Postgres database that is dropped and recreated
 * once. The test class also implements the after-saved interceptor, and its Intercept method
 * records the old and new names in _calls. The tests share one database, so each one uses distinct
 * names, because codes come from names and duplicate codes are rejected.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.ApplicationMng.Business;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Db;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Common;
using GALREVAN.Identity.Business;
using Xunit;

namespace GALREVAN.ApplicationMng.Tests;

public class ApplicationServiceTests : IApplicationAfterSavedInterceptor
{
    /// <summary>
    /// The field is static so the reset runs once for the class, even though xUnit builds a new
    /// instance for each test.
    /// </summary>
    private static readonly IApplicationService _service = Start();
    /// <summary>
    /// Holds the last "before&gt;after" pair, so assertions read it straight after the call that
    /// sets it.
    /// </summary>
    private static string _calls;

    public int Order => 1;

    private static ServiceProvider Register(Dictionary<string, string> settings)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
        return new ServiceCollection().RegisterApplicationManagementServices(configuration).BuildServiceProvider();
    }

    private static IApplicationService Start()
    {
        var services = Register(new() { ["DbSettings:DbType"] = "Postgres", ["DbSettings:ConnectionString"] = "Host=localhost;Database=galrevan_tests;Username=postgres;Password=postgres" });
        var database = services.GetRequiredService<ApplicationMngDataContext>().Database;
        // Dropping first clears rows left by earlier runs, which would otherwise collide on codes.
        database.EnsureDeleted();
        database.EnsureCreated();
        return services.GetRequiredService<IApplicationService>();
    }

    private async Task<Guid> Create(string name, Guid? parentId = null)
    {
        // The name also fills Domains and metadata, so domain lookups and metadata checks can find
        // the row.
        return (await _service.CreateAsync(new() { Name = name, ParentId = parentId, Domains = new() { name }, MetadataObj = new() { ["name"] = name } }, new())).Id;
    }

    public Task Intercept(SystemApplication before, SystemApplication after, RequestUser actor)
    {
        // On creation before is null, so the text starts with ">".
        _calls = before?.Name + ">" + after.Name;
        return Task.CompletedTask;
    }

    [Fact]
    public void RegistrationFallsBackThroughTheSectionsAndPicksTheProvider()
    {
        // Even with ApplicationDbSettings set to Postgres, the UserDBSettings type decides here.
        // Every Postgres spelling gives a provider other than SQL Server, and only "SqlServer"
        // gives SQL Server.
        foreach (var dbType in new[] { "PostgreDatabase", "PostgresDatabase", "Postgre", "Postgresql", "Postgres", "SqlServer" })
            Assert.Equal(dbType == "SqlServer", Register(new() { ["ApplicationDbSettings:DbType"] = "Postgres", ["UserDBSettings:DbType"] = dbType, ["UserDBSettings:ConnectionString"] = "Data Source=a" }).GetRequiredService<ApplicationMngDataContext>().Database.ProviderName.EndsWith("SqlServer"));
    }

    [Fact]
    public async Task CreateTakesTheCodeFromTheNameAndRunsTheInterceptors()
    {
        // The id is the GUID of the slug "cong-ban-hang".
        Assert.Equal(GuidUtils.GenerateGuidFromString("cong-ban-hang"), await Create("Cổng Bán Hàng"));
        Assert.Equal(">Cổng Bán Hàng", _calls);
        // "Cong ban hang" has the same slug, so the create is rejected.
        await Assert.ThrowsAsync<ArgumentException>(() => Create("Cong ban hang"));
    }

    [Fact]
    public async Task UpdateHandsOnTheRowBeforeAndAfter()
    {
        var id = await Create("Old");
        await _service.UpdateAsync(id, new() { Name = "New" }, new());
        Assert.Equal("Old>New", _calls);
        // The code follows the new name, but metadata keeps "Old" because saves don't copy
        // MetadataObj on update.
        Assert.Equal("Old", (await _service.FindByCodeAsync("new")).MetadataObj["name"]);
    }

    [Fact]
    public async Task FindsByDomainAndTheParent()
    {
        var parent = await Create("Parent");
        Assert.Equal(parent, (await _service.FindByDomainAsync("Parent")).Id);
        Assert.Equal(parent, (await _service.FindParentByChildIdAsync(await Create("Child", parent))).Id);
    }

    [Fact]
    public async Task ListsAllAndPagesByParent()
    {
        var root = await Create("Root");
        foreach (var name in new[] { "B", "A", "C" })
            await Create(name, root);
        Assert.Contains(await _service.ListAllAsync(), x => x.Id == root);
        // " code" sorts ascending, giving a, b, c. Page 2 of size 2 holds only C, out of 3
        // children.
        var page = await _service.GetPageAsync(new() { ParentId = root, Sort = " code", PageSize = 2, CurrentPage = 2 });
        Assert.Equal("3 C", page.TotalRecords + " " + Assert.Single(page.Content).Name);
        // Sorting descending by name puts C first.
        Assert.Equal("C", (await _service.GetPageAsync(new() { ParentId = root, Sort = "-name" })).Content[0].Name);
    }

    [Fact]
    public async Task DeletesOneAndMany()
    {
        var one = await Create("One");
        var two = await Create("Two");
        Assert.Equal(one, (await _service.DeleteAsync(one, new())).Id);
        // The row is already gone, so nothing is returned.
        Assert.Null(await _service.DeleteAsync(one, new()));
        // Only Two still exists, so one row comes back.
        Assert.Equal(two, Assert.Single(await _service.DeleteManyAsync(new[] { one, two }, new())).Id);
    }
}
