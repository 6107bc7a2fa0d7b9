/*
 * Checks the read-side endpoints the phones use: login, permissions, the table, product and
 * customer lists and two licence-gated lookups. Each test reads the rows ApiFixture inserted, and
 * the helper Names turns a list into the names it carries for comparison.
 */
using Newtonsoft.Json.Linq;

namespace RenlaVia.Tests.Api;

/// <summary>Login, permissions and the lists the phones read: tables, products, customers.</summary>
[Collection("Api")]
public class LookupTests(ApiFixture api)
{
    /// <summary>
    /// Product entries carry productName instead of name, so either one is taken.
    /// </summary>
    private static string[] Names(JToken list) => list.Select(t => (string)t["name"] ?? (string)t["productName"]).ToArray();

    [Fact]
    public async Task LoginGivesATokenForAMobileUsersPinOnly()
    {
        var login = await api.Json("POST", "auth/login", new { password = "48213" }, "");
        Assert.Equal("apigarson", (string)login["user"]["userName"]);
        Assert.False(string.IsNullOrEmpty((string)login["accessToken"]));

        // A blank PIN gives 400 and an unknown one 401; apikasa's PIN gives 401 because that user
        // has no MobilYetkiler row.
        Assert.Equal((400, "Pin kodu boş olamaz!"), await api.Call("POST", "auth/login", new { password = " " }, ""));
        Assert.Equal((401, "Hatalı pin kodu!"), await api.Call("POST", "auth/login", new { password = "00000" }, ""));
        Assert.Equal((401, "Mobil uygulama izni yok!"), await api.Call("POST", "auth/login", new { password = "48215" }, ""));
        // a user with no surname on record
        TestDb.Flap("INSERT INTO Kullanici (KullaniciAdi, Parola, Adi) VALUES ('apisoyadsiz', '48216', 'Ece'); INSERT INTO MobilYetkiler (KullaniciAdi, MobilKullanici) VALUES ('apisoyadsiz', 1)");
        Assert.Equal(200, (await api.Call("POST", "auth/login", new { password = "48216" }, "")).Status);
    }

    [Fact]
    public async Task PermissionsAreThoseOfTheTokensUser()
    {
        var waiter = await api.Get("permission");
        // The waiter is a mobile user with TumMasalaraMudehaleEdebilsin = 0.
        Assert.Equal((true, false), ((bool)waiter["isMobileUser"], (bool)waiter["allowManageAllTables"]));
        Assert.True((bool)(await api.Get("permission", api.Manager))["allowManageAllTables"]);
        Assert.Equal(401, (await api.Call("GET", "permission", token: "")).Status);
        // A token with one extra character fails validation and gives 401, like no token at all.
        Assert.Equal(401, (await api.Call("GET", "permission", token: api.Waiter + "x")).Status);
    }

    [Fact]
    public async Task TableListsShowFreeTablesAndOnesOwnUnlessTheUserManagesAll()
    {
        Assert.Contains("ApiSalon", Names((await api.Get("table/groups"))["result"]));

        string[] all = ["ApiSalon 1", "ApiSalon 2", "ApiSalon 3"], mine = ["ApiSalon 1", "ApiSalon 3"];
        // The waiter gets the free table 1 and their own table 3 but not table 2, which holds the
        // manager's bill; the manager gets all three.
        Assert.Equal(mine, Names((await api.Get($"table/by-group/{api.SalonGroup}"))["result"]));
        Assert.Equal(all, Names((await api.Get($"table/by-group/{api.SalonGroup}", api.Manager))["result"]));
        var open = Names((await api.Get("table/open"))["result"]);
        Assert.Contains("ApiSalon 3", open);
        Assert.DoesNotContain("ApiSalon 2", open);
        // Only ApiSalon tables are compared because other tests add tables of their own.
        Assert.Equal(mine, Names((await api.Get("table/available"))["result"]).Where(n => n.StartsWith("ApiSalon")));
        // The search matches whatever the case, and it keeps the same per-user filter.
        Assert.Equal(mine, Names((await api.Get("table/search/apisalon"))["result"]));
        Assert.Equal(all, Names((await api.Get("table/search/APISALON", api.Manager))["result"]));
    }

    [Fact]
    public async Task AVirtualTableIsCreatedOnceAndListed()
    {
        var id = (int)await api.Json("POST", "table/create-virtual", new { name = "ApiPaket" });
        // A second table with the same name and a request without a name are both refused with
        // 400.
        Assert.Equal(400, (await api.Call("POST", "table/create-virtual", new { name = "ApiPaket" })).Status);
        Assert.Equal(400, (await api.Call("POST", "table/create-virtual", new { })).Status);

        Assert.Equal(id, (int)(await api.Get("table/search/apipak"))["result"].Single()["id"]);
        // The search finds the new table at once, but the virtual list may lag, so it is polled up
        // to 30 times 100 ms.
        for (var i = 0; i < 30 && !Names((await api.Get("table/virtual"))["result"]).Contains("ApiPaket"); i++) await Task.Delay(100);
        Assert.Contains("ApiPaket", Names((await api.Get("table/virtual"))["result"]));
    }

    [Fact]
    public async Task ProductsAreListedByGroupFoundAndDescribed()
    {
        var group = (await api.Get("product/groups"))["result"].Single(g => (string)g["name"] == "ApiIcecek");
        // hasSubGroups is true because of the ApiSoguk row whose GrupIsim is ApiIcecek.
        Assert.True((bool)group["hasSubGroups"]);
        Assert.Equal(["ApiSoguk"], Names((await api.Json("POST", "product/sub-groups", new { parentName = "ApiIcecek" }))["result"]));

        var kola = (await api.Get("product/list"))["result"].Single(p => (int)p["productID"] == api.Kola);
        Assert.Equal(("ApiKola", 25m), ((string)kola["productName"], (decimal)kola["price"]));
        Assert.Equal(["ApiKola"], Names((await api.Get($"product/by-group/{api.Category}"))["result"]));
        // "Buzsuz" comes from the description row keyed by the category's ID.
        Assert.Contains("Buzsuz", (await api.Get($"product/by-group/{api.Category}/descriptions"))["result"].Values<string>());
        Assert.Equal(["ApiKola"], Names((await api.Get("product/find/apikol"))["result"]));
        // Names enumerates the answer itself, so product/{id} answers with an array holding the
        // one product.
        Assert.Equal(["ApiKola"], Names(await api.Get($"product/{api.Kola}")));
        Assert.Equal(404, (await api.Call("GET", "product/999999")).Status);
    }

    [Fact]
    public async Task VariantsAreAProductsUnitsWithTheirPrices()
    {
        var variants = await api.Get($"product/variants/{api.Kola}");
        // One variant for each priced unit: the AD price of 25 from StokFiyatlar.
        Assert.Equal((1, "AD", 25m), ((int)variants["count"], (string)variants["result"][0]["name"], (decimal)variants["result"][0]["price"]));
        Assert.Equal(404, (await api.Call("GET", "product/variants/0")).Status);
    }

    [Fact]
    public async Task CustomersAndTheDefaultCustomer()
    {
        Assert.Contains("ApiMusteri", Names((await api.Get("customer/list"))["result"]));
        Assert.Equal("API-C1", (string)(await api.Get("customer/default"))["code"]);
    }

    [Fact]
    public async Task LicenceGatedLookupsAnswer403WithoutALicence()
    {
        // Both lookups answer 403 here, and the barcode one also sends its message as "result" in
        // a JSON body.
        Assert.Equal(403, (await api.Call("GET", "customer/balance/API-C1")).Status);
        var (status, text) = await api.Call("GET", "product/barcode/8690000000001");
        Assert.Equal(403, status);
        Assert.Equal("Bu işlem geçersiz lisans nedeniyle devre dışı bırakıldı!", (string)JToken.Parse(text)["result"]);
    }
}
