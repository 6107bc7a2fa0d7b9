/*
 * Round-trips the shared Settings instance through a temporary file: loading an absent path gives
 * empty DbSettings, and SaveChanges followed by a second Load brings values back. Connection
 * strings are built only when Update methods are called.
 */
using System.IO;
using RenlaVia.Shared.Services;

namespace RenlaVia.Tests.Data;

public class SettingsTests
{
    [Fact]
    public void SettingsComeBackFromTheirFileWithoutLicenceFlagsAndShowNoPassword()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
        try
        {
            Settings.Load(path);
            Assert.True(Settings.Instance.DbSettings.IsEmpty);
            Settings.Instance.DbSettings = new DbSettings { Server = "srv", Database = "RESTAURANT", User = "sa", Password = "gizli" };
            Settings.Instance.ServiceSettings.LocalPort = "5045";
            // The licence flag set here reads back as false, so it is not kept in the file.
            Settings.Instance.LicenseDetails.FlapStokFiyat = true;
            Settings.Instance.SaveChanges();

            Settings.Load(path);

            var db = Settings.Instance.DbSettings;
            db.UpdateConnectionString();
            db.UpdateDisplayedConnectionString();
            Assert.Equal("Server=srv;Database=RESTAURANT;User Id=sa;Password=gizli", db.ConnectionString);
            Assert.Equal("Server=srv;Database=RESTAURANT;User Id=sa;Password=*****", db.DisplayedConnectionString);
            // The master string is the same one with Database replaced by master.
            Assert.Equal("Server=srv;Database=master;User Id=sa;Password=gizli", db.GetMasterConnectionString());
            Assert.Equal(("5045", false, true), (Settings.Instance.ServiceSettings.LocalPort, Settings.Instance.LicenseDetails.FlapStokFiyat, Settings.Instance.SysDbSettings.IsEmpty));
            Settings.Instance.SysDbSettings.UpdateConnectionString();
            // Empty SysDbSettings produce a null connection string.
            Assert.Null(Settings.Instance.SysDbSettings.ConnectionString);
        }
        finally
        {
            File.Delete(path);
            // Load replaced the shared settings, so TestDb.Use restores the test configuration for
            // later tests.
            TestDb.Use();
        }
    }
}
