using System.Data.Common;

namespace RenlaVia.Shared.Services;

/// <summary>
/// Where one SQL Server database is and how to log in to it (a SQL login, or Windows when Trusted).
/// </summary>
[Serializable]
public class DbSettings
{
    public string Server { get; set; } = "";
    public string Database { get; set; } = "";
    public string User { get; set; } = "";
    public string Password { get; set; } = "";
    public bool Trusted { get; set; }

    /// <summary>Null until UpdateConnectionString runs on settings that name a server and a database.</summary>
    public string ConnectionString { get; set; }
    /// <summary>The connection string as shown in the window: the password hidden.</summary>
    public string DisplayedConnectionString { get; set; } = "";

    public bool IsEmpty => string.IsNullOrWhiteSpace(Server) || string.IsNullOrWhiteSpace(Database);

    public DbSettings Clone() => (DbSettings)MemberwiseClone();

    public void UpdateConnectionString() => ConnectionString = IsEmpty ? null : Build(Database, Password);

    public void UpdateDisplayedConnectionString() => DisplayedConnectionString = IsEmpty ? "" : Build(Database, "*****");

    /// <summary>The same server and login, on the master database (to list the databases).</summary>
    public string GetMasterConnectionString() => Build("master", Password);

    private string Build(string database, string password)
    {
        var b = new DbConnectionStringBuilder { ["Server"] = Server, ["Database"] = database };
        if (Trusted)
        {
            b["Integrated Security"] = "True";
        }
        else
        {
            b["User Id"] = User;
            b["Password"] = password;
        }
        return b.ConnectionString;
    }
}
