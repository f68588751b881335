/*
 * EF Core context exposing the SystemApplications table. MetadataObj is kept in a single column as
 * a JSON string.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using GALREVAN.ApplicationMng.Entities;

namespace GALREVAN.ApplicationMng.Db;

public class ApplicationMngDataContext : DbContext
{
    public ApplicationMngDataContext(DbContextOptions<ApplicationMngDataContext> options) : base(options)
    {
    }

    public DbSet<SystemApplication> SystemApplications { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The cast to JsonSerializerOptions selects a concrete overload, because expression trees
        // cannot call methods that rely on optional arguments.
        modelBuilder.Entity<SystemApplication>().Property(x => x.MetadataObj).HasConversion(
            x => JsonSerializer.Serialize(x, (JsonSerializerOptions)null),
            x => JsonSerializer.Deserialize<Dictionary<string, string>>(x, (JsonSerializerOptions)null));
    }
}
