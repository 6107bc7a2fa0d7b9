using System.Runtime.Serialization.Formatters.Binary;

namespace RenlaVia.Shared.Services;

/// <summary>
/// The server's settings, kept in one binary file (the window loads FlapService3Settings.bin). The licence
/// flags are not kept: they start false on every run and only the licence check sets them.
/// </summary>
[Serializable]
public class Settings
{
    public static Settings Instance { get; private set; } = new();

    [NonSerialized] private string _path;
    [NonSerialized] private LicenseDetails _licenseDetails = new();

    public DbSettings DbSettings { get; set; } = new();
    public DbSettings SysDbSettings { get; set; } = new();
    public ServiceSettings ServiceSettings { get; set; } = new();
    public LicenseDetails LicenseDetails => _licenseDetails ??= new();

    /// <summary>Reads the settings from path (defaults when the file does not exist yet); SaveChanges writes them back there.</summary>
    public static void Load(string path)
    {
        var settings = new Settings();
        if (File.Exists(path))
        {
            using var stream = File.OpenRead(path);
            settings = (Settings)new BinaryFormatter().Deserialize(stream);
        }
        settings._path = path;
        Instance = settings;
    }

    public void SaveChanges()
    {
        using var stream = File.Create(_path);
        new BinaryFormatter().Serialize(stream, this);
    }
}

[Serializable]
public class ServiceSettings
{
    /// <summary>The API's port; the window offers 5025 to 5055.</summary>
    public string LocalPort { get; set; } = "5025";
}

public class LicenseDetails
{
    public bool RestaurantPDAv3 { get; set; }
    public bool FlapStokFiyat { get; set; }
    public bool FlapCariBakiye { get; set; }
}
