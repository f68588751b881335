/*
 * Database provider type and connection string read from configuration.
 */
namespace GALREVAN.ApplicationMng.Db.Configs;

public class ApplicationDbSettings
{
    public string DbType { get; set; }
    public string ConnectionString { get; set; }
}
