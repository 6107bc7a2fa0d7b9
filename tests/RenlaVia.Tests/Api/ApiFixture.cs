/*
 * Starts the shared API for the tests in the "Api" collection. InitializeAsync first writes the
 * users, tables, open bills, products, menu and customer through TestDb, then starts RestApi on
 * the fixed port, logs in the waiter and the manager by PIN, and waits for the table cache to
 * fill. Tests read the stored IDs and tokens and reach the server through Call, Json and Get,
 * which send the waiter's token unless told otherwise. DisposeAsync stops the server once, after
 * the last test of the collection.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenlaVia.Api;
using RenlaVia.Api.Services;

namespace RenlaVia.Tests.Api;

/// <summary>
/// Starts the API once on a loopback port over the stand-in databases, with the rows the API tests share:
/// a waiter, a manager who may manage all tables and a user without the mobile right, a table group whose
/// tables are free, the manager's and the waiter's, a product in a category, a menu, a customer and a card account.
/// </summary>
public sealed class ApiFixture : IAsyncLifetime
{
    /// <summary>
    /// Fixed loopback port; HostTests also binds Port + 1 to force a failed start.
    /// </summary>
    public const int Port = 5088;
    private readonly HttpClient _client = new();

    public string Waiter { get; private set; }
    public string Manager { get; private set; }
    /// <summary>
    /// Filled in by InitializeAsync from the RETURNING IDs and read by the tests as the expected
    /// IDs.
    /// </summary>
    public int SalonGroup, Category, Kola, Menu, Customer;

    public async Task InitializeAsync()
    {
        TestDb.Use();
        // The passwords are the PINs used at login; apikasa gets no MobilYetkiler row, so its
        // login is refused, and only apimudur has TumMasalaraMudehaleEdebilsin = 1.
        TestDb.Flap(@"INSERT INTO Kullanici (KullaniciAdi, Parola, Adi, Soyadi) VALUES
            ('apigarson', '48213', 'Ali', 'Kaya'), ('apimudur', '48214', 'Cem', 'Ak'), ('apikasa', '48215', 'Nur', 'Su');
            INSERT INTO MobilYetkiler (KullaniciAdi, MobilKullanici, TumMasalaraMudehaleEdebilsin) VALUES ('apigarson', 1, 0), ('apimudur', 1, 1)");

        SalonGroup = TestDb.Restaurant<int>("INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim) VALUES ('RestaurantMasaKategori', 'ApiSalon', 'Salon') RETURNING GrupKodID");
        TestDb.Table("ApiSalon 1", SalonGroup);
        // Table 1 stays free, table 2 gets the manager's bill and table 3 the waiter's, which
        // LookupTests relies on: the waiter sees tables 1 and 3, the manager all three.
        OpenBill(TestDb.Table("ApiSalon 2", SalonGroup), "apimudur");
        OpenBill(TestDb.Table("ApiSalon 3", SalonGroup), "apigarson");

        Category = TestDb.Restaurant<int>("INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim) VALUES ('RestaurantUrunKategori', 'ApiIcecek', 'ApiIcecek') RETURNING GrupKodID");
        // The description row stores the category's ID as text in GrupKod, which is why Category
        // is passed as a string.
        TestDb.Restaurant(@"INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim, Aciklama1) VALUES ('RestaurantUrunKategoriAlt', 'ApiSoguk', 'ApiIcecek', NULL),
            ('RestaurantUrunAciklamalari', @Category, NULL, 'Buzsuz')", new { Category = Category.ToString() });
        Kola = TestDb.Restaurant<int>("INSERT INTO Stoklar (StokKod, StokIsim, OlcuBirimi) VALUES ('API-KOLA', 'ApiKola', 'AD') RETURNING StokID");
        Menu = TestDb.Restaurant<int>("INSERT INTO Stoklar (StokKod, StokIsim, OlcuBirimi, Menu) VALUES ('API-MENU', 'ApiMenu', 'AD', 1) RETURNING StokID");
        // Menu group 8801 has the menu as its main stock, ApiBurger (8811) as a component and
        // ApiTavuk (8812) as an option for it at 5, so the API bill test expects the menu's 100 to
        // become 105.
        TestDb.Restaurant(@"INSERT INTO StokFiyatlar (StokID, BirimKodu, Tip, Tutar) VALUES (@Kola, 'AD', 'S', 25), (@Menu, 'AD', 'S', 100);
            INSERT INTO RestaurantUrunListesi (KategoriID, UrunID, Birim) VALUES (@Category, @Kola, 'AD');
            INSERT INTO RestaurantUrunGrubuKalem (UrunGrupID, StokID, AnaStok, StokIsim, Birim) VALUES (8801, @Menu, 1, 'ApiMenu', 'AD'), (8801, 8811, 0, 'ApiBurger', 'AD');
            INSERT INTO RestaurantUrunGrubuKalemAlt (UrunGrupID, UstStokID, StokID, StokIsim, Birim, Fiyat) VALUES (8801, 8811, 8812, 'ApiTavuk', 'AD', 5);
            INSERT INTO BankaHesaplari (HesapKodu, HesapAdi, HesapTuru) VALUES ('API-KK', 'ApiBanka KK', 'KrediKarti')", new { Kola, Menu, Category });
        Customer = TestDb.Restaurant<int>("INSERT INTO Cariler (CariKod, CariIsim) VALUES ('API-C1', 'ApiMusteri') RETURNING CariID");
        // Deleting first leaves exactly one VarsayilanCari row, pointing at API-C1.
        TestDb.Restaurant("DELETE FROM Parametreler WHERE ParametreAdi = 'VarsayilanCari'");
        TestDb.Restaurant("INSERT INTO Parametreler (Modul, ParametreAdi, Deger) VALUES ('Restaurant', 'VarsayilanCari', 'API-C1')");

        await RestApi.StartAsync(Port);
        // These calls pass "" because Waiter is still unset at this point.
        Waiter = (string)(await Json("POST", "auth/login", new { password = "48213" }, ""))["accessToken"];
        Manager = (string)(await Json("POST", "auth/login", new { password = "48214" }, ""))["accessToken"];
        // the cache's first load runs beside the start
        var cache = (CacheService)RestApi.Services.GetService(typeof(CacheService));
        // Polls at most 50 times 100 ms, about 5 seconds, and goes on without failing if the cache
        // is still empty.
        for (var i = 0; i < 50 && !cache.GetTables().Any(); i++) await Task.Delay(100);
    }

    public async Task DisposeAsync()
    {
        await RestApi.StopAsync();
        _client.Dispose();
    }

    private static void OpenBill(int table, string user)
    {
        // The bill number is "API" followed by the table ID, so table 7 gets "API7".
        var bill = TestDb.Restaurant<int>("INSERT INTO RestaurantAdisyonUst (MasaID, AdisyonNo, KayitYapanKullanici) VALUES (@table, @no, @user) RETURNING ID",
            new { table, no = "API" + table, user });
        // Marks the table occupied and ties it to the new bill, as an open bill looks to the API.
        TestDb.Restaurant("UPDATE RestaurantMasalar SET Dolu = 1, AdisyonID = @bill WHERE ID = @table", new { bill, table });
    }

    /// <summary>Calls http://127.0.0.1:port/api/path as a phone does, as the waiter unless another token ("" for none) is given.</summary>
    public async Task<(int Status, string Text)> Call(string method, string path, object body = null, string token = null)
    {
        using var request = new HttpRequestMessage(new HttpMethod(method), $"http://127.0.0.1:{Port}/api/{path}");
        if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        // A null token resolves to Waiter, so the manager's calls pass Manager and only an
        // explicit "" leaves the header out.
        if ((token ?? Waiter) != "") request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token ?? Waiter);
        using var response = await _client.SendAsync(request);
        // HttpClient does not throw on error statuses, so 4xx and 5xx come back as values here;
        // only a failed connection throws, as HostTests relies on.
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>Call that expects 200 and reads the JSON answer.</summary>
    public async Task<JToken> Json(string method, string path, object body = null, string token = null)
    {
        var (status, text) = await Call(method, path, body, token);
        // The message carries the status and the body so a failing call shows the server's answer.
        Assert.True(status == 200, $"{method} {path}: {status} {text}");
        return JToken.Parse(text);
    }

    public Task<JToken> Get(string path, string token = null) => Json("GET", path, null, token);
}

/// <summary>
/// Every class marked [Collection("Api")] shares the one ApiFixture, and xUnit runs the tests of
/// one collection one after another, not in parallel.
/// </summary>
[CollectionDefinition("Api")]
public class ApiCollection : ICollectionFixture<ApiFixture>;
