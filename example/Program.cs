/*
 * Loads settings from appsettings.json, registers the application management services and creates
 * the database schema if it is missing. It then creates one application per command-line argument
 * and prints the code and name of each application on the first page sorted by "code".
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.ApplicationMng.Business;
using GALREVAN.ApplicationMng.Db;
using GALREVAN.Identity.Business;

var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection().RegisterApplicationManagementServices(configuration).BuildServiceProvider();
// The schema must exist before the service is resolved and used, or the first create would fail
// against missing tables.
services.GetRequiredService<ApplicationMngDataContext>().Database.EnsureCreated();
var applicationService = services.GetRequiredService<IApplicationService>();
foreach (var name in args)
{
    try
    {
        // A name whose derived code already exists throws ArgumentException, as the tests show.
        await applicationService.CreateAsync(new() { Name = name }, new());
    }
    catch (ArgumentException error)
    {
        // A rejected name is only reported, so the remaining arguments are still created.
        Console.WriteLine(error.Message);
    }
}
// The query's defaults of page 1 and size 20 apply, so at most 20 applications are printed.
foreach (var application in (await applicationService.GetPageAsync(new() { Sort = "code" })).Content)
    Console.WriteLine(application.Code + " " + application.Name);
