/*
 * Tests ProductService, which reads products, groups, prices and stock from the restaurant
 * database and per-user permissions from the FlapDb database. The constructor seeds a category
 * group, a subgroup pointing at it, a tea product with two units and 40 in stock, and a menu
 * product, both listed under the group. A random code is built into every seeded name and barcode
 * so rows from other runs do not match the lookups. Each test then reads these rows back through
 * the service, after adding only what it needs.
 */
using RenlaVia.Data.Connections;
using RenlaVia.Data.Services;

namespace RenlaVia.Tests.Data;

/// <summary>Products, their groups, notes and units, as ProductController reads them (two databases: products, and the user's permission).</summary>
public class ProductTests : IDisposable
{
    private readonly RestaurantDb _db;
    private readonly FlapDb _sysDb;
    private readonly ProductService _products;
    private readonly int _group, _tea, _menu;

    public ProductTests()
    {
        TestDb.Use();
        _db = new RestaurantDb();
        _sysDb = new FlapDb();
        _products = new ProductService(_db.Connection, _sysDb.Connection);
        // The first 8 hex characters of a new GUID.
        var code = Guid.NewGuid().ToString("N").Substring(0, 8);
        _group = TestDb.Restaurant<int>("INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim) VALUES ('RestaurantUrunKategori', @code, 'İçecekler') RETURNING GrupKodID", new { code });
        // The subgroup is linked to its parent by holding the parent's GrupKod in GrupIsim, which
        // is how GetSubGroupsAsync(Code) finds it.
        TestDb.Restaurant("INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim) VALUES ('RestaurantUrunKategoriAlt', 'Sıcak', @code)", new { code });
        // The || operator concatenates in SQL, giving names such as "Çay " plus the code and the
        // base barcode "B1" plus the code, in unit BRD.
        _tea = TestDb.Restaurant<int>("INSERT INTO Stoklar (StokKod, StokIsim, Barkod, OlcuBirimi) VALUES (@c, 'Çay ' || @c, 'B1' || @c, 'BRD') RETURNING StokID", new { c = code });
        _menu = TestDb.Restaurant<int>("INSERT INTO Stoklar (StokKod, StokIsim, OlcuBirimi, Menu) VALUES ('M' || @c, 'Çay ' || @c || ' Menü', 'AD', 1) RETURNING StokID", new { c = code });
        // A second unit FNC with its own barcode, sale prices 15 for BRD, 25 for FNC and 60 for
        // the menu, and one stock movement of 40.
        TestDb.Restaurant(@"INSERT INTO StokBirim (StokID, BirimKodu, Barkod) VALUES (@tea, 'FNC', 'B2' || @c);
            INSERT INTO StokFiyatlar (StokID, BirimKodu, Tip, Fiyat, Tutar) VALUES (@tea, 'BRD', 'S', 15, 15), (@tea, 'FNC', 'S', 25, 25), (@menu, 'AD', 'S', 60, 60);
            INSERT INTO StokHareketleri (StokID, Miktar) VALUES (@tea, 40);
            INSERT INTO RestaurantUrunListesi (KategoriID, UrunID, Birim, Sira) VALUES (@group, @tea, 'BRD', 1), (@group, @menu, 'AD', 2)",
            new { tea = _tea, menu = _menu, group = _group, c = code });
        // Code is kept because the group's Name is asserted to equal it: GetGroupsAsync returns
        // GrupKod as Name, not GrupIsim.
        Code = code;
    }

    private string Code { get; }

    public void Dispose()
    {
        _db.Dispose();
        _sysDb.Dispose();
    }

    [Fact]
    public async Task GroupsHaveTheirSubGroupsAndNotes()
    {
        // Three notes: one for this group, one under '-1' that every group receives, and an empty
        // one that is expected to be left out.
        TestDb.Restaurant(@"INSERT INTO GrupKodlari (Tur, GrupKod, Aciklama1) VALUES ('RestaurantUrunAciklamalari', @group, 'Şekersiz'),
            ('RestaurantUrunAciklamalari', '-1', 'Paket'), ('RestaurantUrunAciklamalari', @group, '')", new { group = _group.ToString() });

        var group = (await _products.GetGroupsAsync()).Single(g => g.ID == _group);
        Assert.Equal((Code, true), (group.Name, group.HasSubGroups));
        Assert.Equal(new[] { "Sıcak" }, (await _products.GetSubGroupsAsync(Code)).Select(g => g.Name));
        // A blank code yields no subgroups.
        Assert.Empty(await _products.GetSubGroupsAsync(" "));
        var notes = (await _products.GetDescriptionsByGroupAsync(_group)).ToList();
        Assert.Contains("Şekersiz", notes);
        Assert.Contains("Paket", notes);
        Assert.DoesNotContain("", notes);
    }

    [Fact]
    public async Task ProductListsShowStockLessWhatOpenBillsHoldOnlyToThoseAllowed()
    {
        // Only this user may see quantities; a user with no row, as used for FindAsync below, gets
        // a null Quantity.
        TestDb.Flap("INSERT INTO MobilYetkiler (KullaniciAdi, MiktarGorebilsin) VALUES ('stokcu', 1)");
        var table = TestDb.Table("Products");
        // Three teas on an open bill are subtracted from stock, so the expected quantity is 40 − 3
        // = 37.
        await new BillService(_db.Connection).AddItemAsync(BillTests.Line(table, _tea, 3, 15));

        var byGroup = (await _products.GetByGroupAsync(_group, "stokcu", "RESTAURANT")).ToList();
        // Products come back in their Sira order, tea 1 then menu 2.
        Assert.Equal(new[] { _tea, _menu }, byGroup.Select(p => p.ProductID));
        Assert.Equal((Code, "BRD", 15m, false, (decimal?)37), (byGroup[0].ProductCode, byGroup[0].Uom, byGroup[0].Price, byGroup[0].IsMenu, byGroup[0].Quantity));
        Assert.True(byGroup[1].IsMenu);

        // The search text is lower case and drops the accent of "Çay", yet both products match, so
        // matching ignores case and accents.
        var found = (await _products.FindAsync("cay " + Code.ToUpperInvariant(), "garson", "RESTAURANT")).ToList();
        Assert.Equal(new[] { (_tea, false), (_menu, true) }, found.Select(p => (p.ProductID, p.IsMenu)));
        Assert.Null(found[0].Quantity);
        // A whitespace-only search returns nothing.
        Assert.Empty(await _products.FindAsync(" ", "garson", "RESTAURANT"));

        var all = (await _products.GetAllAsync("stokcu", "RESTAURANT")).Where(p => p.ProductID == _tea || p.ProductID == _menu).ToList();
        // all[1] is the menu at its AD price of 60, and the tea still shows 37.
        Assert.Equal((2, 60m, true, (decimal?)37), (all.Count, all[1].Price, all[1].IsMenu, all[0].Quantity));
    }

    [Fact]
    public async Task UnitsAndBarcodesGiveTheirOwnPrice()
    {
        // One variant per unit, each with its own price.
        var variants = (await _products.GetVariantsAsync(_tea)).Select(v => (v.Name, v.Price)).ToList();
        Assert.Equal(new[] { ("BRD", 15m), ("FNC", 25m) }, variants);

        var unit = await _products.FindBarcodeAsync("B2" + Code);
        // The FNC barcode returns the tea in unit FNC at 25; no bill holds this tea in this test,
        // so the quantity is the full 40.
        Assert.Equal((_tea, _tea, "FNC", 25m, (decimal?)40), (unit.ID, unit.ProductID, unit.Uom, unit.Price, unit.Quantity));
        var main = await _products.FindBarcodeAsync("B1" + Code);
        // The barcode on the product row itself gives the base unit BRD at 15.
        Assert.Equal((_tea, "BRD", 15m), (main.ID, main.Uom, main.Price));
        // A barcode that matches nothing gives null.
        Assert.Null(await _products.FindBarcodeAsync("yok" + Code));
        Assert.Null(await _products.FindBarcodeAsync(""));
    }
}
