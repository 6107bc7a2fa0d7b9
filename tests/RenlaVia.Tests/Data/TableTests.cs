/*
 * Tests TableService listing, searching and virtual tables on the restaurant database. Tables are
 * made with TestDb.Table, and bills are opened and changed through BillService, so the bill
 * columns of listing and search have something to show. The second test checks that a virtual
 * table can be made only once by name, and that cancelling its bill frees the name again.
 */
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;

namespace RenlaVia.Tests.Data;

/// <summary>Tables as TableController and the API's cache read them, and the phones' virtual tables.</summary>
public class TableTests : IDisposable
{
    private readonly RestaurantDb _db;
    private readonly TableService _tables;

    public TableTests()
    {
        TestDb.Use();
        _db = new RestaurantDb();
        _tables = new TableService(_db.Connection);
    }

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task TablesShowTheirOpenBillAndSearchFindsThemIgnoringCaseAndAccents()
    {
        // The group's GrupKod is what tables show as GroupName; GrupIsim comes back as
        // Description.
        var group = TestDb.Restaurant<int>("INSERT INTO GrupKodlari (Tur, GrupKod, GrupIsim) VALUES ('RestaurantMasaKategori', 'Bahçe', 'Bahçe masaları') RETURNING GrupKodID");
        var free = TestDb.Table("Bahçe Ö1", group);
        var busy = TestDb.Table("Bahçe Ö2", group);
        var bills = new BillService(_db.Connection);
        // Two items at 12.5 give the bill amount 2 × 12.5 = 25.
        await bills.AddItemAsync(BillTests.Line(busy, 301, 2, 12.5m));
        var billNr = (await bills.GetHeaderAsync(busy)).BillNr;

        Assert.Contains(await _tables.GetGroupsAsync(), g => (g.ID, g.Name, g.Description) == (group, "Bahçe", "Bahçe masaları"));
        var all = (await _tables.GetAllAsync()).Where(t => t.GroupID == group).ToList();
        var f = all.Single(t => t.ID == free);
        // A table with no bill is unoccupied with a null bill number, and ordinary tables have
        // Type "M".
        Assert.Equal((false, null, "Bahçe", "M"), (f.Occupied, f.BillNr, f.GroupName, f.Type));
        var b = all.Single(t => t.ID == busy);
        Assert.Equal((true, true, billNr, 25m, "ayse", false), (b.Occupied, b.IsOpen, b.BillNr, b.BillAmount, b.User, b.IsPrinted));
        Assert.NotNull(b.OpenedAt);

        // what staff without the manage-all right see of a search is filtered on User (TableController.Search)
        var found = (await _tables.SearchAsync("bahce ö")).Where(t => t.GroupID == group).OrderBy(t => t.Name).ToList();
        Assert.Equal(new[] { free, busy }, found.Select(t => t.ID));
        Assert.Equal((true, billNr, 25m, "ayse", false), (found[1].Occupied, found[1].BillNr, found[1].BillAmount, found[1].User, found[1].IsPrinted));
        Assert.NotNull(found[1].OpenedAt);
        // Marking the order printed shows as IsPrinted in both search and the full listing.
        await bills.SetOrderPrintedAsync(busy, billNr);
        Assert.True((await _tables.SearchAsync("BAHÇE Ö2")).Single().IsPrinted);
        Assert.True((await _tables.GetAllAsync()).Single(t => t.ID == busy).IsPrinted);
    }

    [Fact]
    public async Task AVirtualTableIsMadeOnceByName()
    {
        // Virtual tables get Type "S" and the group name "Sanal".
        var id = await _tables.CreateVirtualAsync("Paket 7");

        var table = (await _tables.GetAllAsync()).Single(t => t.ID == id);
        Assert.Equal(("Paket 7", "S", "Sanal", false), (table.Name, table.Type, table.GroupName, table.Occupied));
        // A second virtual table with the same name is refused with ArgumentException.
        await Assert.ThrowsAsync<ArgumentException>(() => _tables.CreateVirtualAsync("Paket 7"));

        // closing its bill deletes it; the name then makes a new table
        var bills = new BillService(_db.Connection);
        await bills.AddItemAsync(BillTests.Line(id, 701, 1, 10));
        // Cancelling the bill deletes the virtual table, so the same name makes a new one.
        await bills.CancelBillAsync(id, (await bills.GetHeaderAsync(id)).BillNr, "ayse", "teslim edildi");
        var again = await _tables.CreateVirtualAsync("Paket 7");
        Assert.Contains(await _tables.GetAllAsync(), t => t.ID == again && t.Name == "Paket 7");
    }
}
