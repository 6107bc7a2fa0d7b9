using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;

namespace RenlaVia.Tests.Data;

/// <summary>Users and their phone permissions in the system database, as AuthenticationController, PermissionController and the window reach them.</summary>
public class UserTests : IDisposable
{
    private readonly FlapDb _db;

    public UserTests()
    {
        // Points the settings at the RESTAURANT and FLAP test databases before the FlapDb is
        // created.
        TestDb.Use();
        _db = new FlapDb();
    }

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task PinFindsOnlyAnActiveUser()
    {
        // The two users differ in Aktif: ayse (1) has pin 4711 and eski (0) has 4712, so the
        // lookup of 4712 must still yield null.
        TestDb.Flap(@"INSERT INTO Kullanici (KullaniciAdi, Parola, Adi, Soyadi, Aktif) VALUES
            ('ayse', '4711', 'Ayşe', 'Kaya', 1), ('eski', '4712', 'Eski', 'Garson', 0)");
        var auth = new AuthService(_db.Connection);

        var user = await auth.GetUserByPassword("4711");

        Assert.Equal(("ayse", "Ayşe", "Kaya"), (user.UserName, user.FirstName, user.LastName));
        Assert.True(user.Uid > 0);
        Assert.Null(await auth.GetUserByPassword("4712"));
        Assert.Null(await auth.GetUserByPassword("0000"));
    }

    [Fact]
    public async Task PermissionsAreSetOneAtATimeAndReadBack()
    {
        TestDb.Flap("INSERT INTO Kullanici (KullaniciAdi, Parola, Adi, Soyadi) VALUES ('admin', 'yonet', 'Yönetici', ''), ('mehmet', '1234', 'Mehmet', 'Can')");
        var service = new MobilePermissionService(_db.Connection);

        // the first permission of a user adds the row, the next ones change it
        await service.SetPermissionAsync("MobilKullanici", true, "mehmet");
        await service.SetPermissionAsync("IptalEdebilsin", true, "mehmet");
        await service.SetPermissionAsync("TumMasalaraMudehaleEdebilsin", true, "mehmet");
        // Setting the same permission to false after true must leave it false.
        await service.SetPermissionAsync("TumMasalaraMudehaleEdebilsin", false, "mehmet");

        var p = await service.GetPermissionsAsync("mehmet");
        Assert.Equal((true, true, false, false, "RESTAURANT"), (p.IsMobileUser, p.AllowCancel, p.AllowManageAllTables, p.AllowDiscount, p.CompanyCode));
        // Exactly two bool properties are true, MobilKullanici and IptalEdebilsin, so none of the
        // set calls turned on any other flag.
        Assert.Equal(2, typeof(MobilePermissions).GetProperties().Count(i => i.PropertyType == typeof(bool) && (bool)i.GetValue(p)));
        // a user with no row has no permission at all
        Assert.False((await service.GetPermissionsAsync("kimse")).IsMobileUser);
        await Assert.ThrowsAsync<ArgumentException>(() => service.SetPermissionAsync(" ", true, "mehmet"));

        // the window's login and its user list (without admin)
        await service.LoginAsync("admin", "yonet");
        await Assert.ThrowsAsync<ArgumentException>(() => service.LoginAsync("admin", "yanlis"));
        var users = (await service.GetUsersAsync()).Select(u => u.UserName).ToList();
        Assert.Contains("mehmet", users);
        Assert.DoesNotContain("admin", users);
    }
}
