/*
 * Tests the customer and message services against the restaurant test database, sharing one
 * RestaurantDb connection per test instance. Rows are written directly with TestDb.Restaurant SQL
 * and read back through CustomerService. Messages first need an open bill, so BillService adds a
 * line before MessageService sends to that table and bill number.
 */
using System.Text;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;

namespace RenlaVia.Tests.Data;

/// <summary>Customers (CustomerController) and the messages sent to a table's bill (MessageController).</summary>
public class CustomerAndMessageTests : IDisposable
{
    private readonly RestaurantDb _db;

    public CustomerAndMessageTests()
    {
        // TestDb.Use is called before RestaurantDb is constructed, so the connection picks up the
        // test settings.
        TestDb.Use();
        _db = new RestaurantDb();
    }

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task CustomersAreListedFoundByCodeWithTheirBalanceAndOneIsTheDefault()
    {
        var id = TestDb.Restaurant<int>(@"INSERT INTO Cariler (CariKod, CariIsim, VergiDairesi, VergiNumarasi, Telefon1, Il, Ilce, Ulke)
            VALUES ('C-DENIZ', 'Deniz Ltd', 'Kadıköy', '1234567890', '0216 000', 'İstanbul', 'Kadıköy', 'Türkiye') RETURNING CariID");
        // One movement of 250 debit and one of 100 credit, so the balance found by code is
        // expected to be 250 − 100 = 150.
        TestDb.Restaurant("INSERT INTO CariHareketleri (CariID, Borc, Alacak) VALUES (@id, 250, 0), (@id, 0, 100)", new { id });
        var customers = new CustomerService(_db.Connection);

        Assert.Contains(await customers.GetListAsync(), c => (c.ID, c.Code, c.Name) == (id, "C-DENIZ", "Deniz Ltd"));
        var c = await customers.GetAsync(id);
        Assert.Equal(("Kadıköy", "1234567890", "0216 000", "İstanbul", "Kadıköy", "Türkiye"), (c.TaxOffice, c.TaxNumber, c.Phone, c.city, c.district, c.country));
        // An id that no row has gives null rather than an exception.
        Assert.Null(await customers.GetAsync(-1));

        var balance = await customers.FindBalanceAsync("C-DENIZ");
        Assert.Equal((id, 150m), (balance.ID, balance.Balance));
        Assert.Null(await customers.FindBalanceAsync("C-YOK"));

        // the default customer is named by code or by name
        TestDb.Restaurant("DELETE FROM Parametreler WHERE ParametreAdi = 'VarsayilanCari'");
        // With the VarsayilanCari parameter gone there is no default, and null comes back.
        Assert.Null(await customers.GetDefaultAsync());
        // The parameter holds the customer's name rather than its code, and it still resolves to
        // the same id.
        TestDb.Restaurant("INSERT INTO Parametreler (Modul, ParametreAdi, Deger) VALUES ('Restaurant', 'VarsayilanCari', 'Deniz Ltd')");
        Assert.Equal(id, (await customers.GetDefaultAsync()).ID);
    }

    [Fact]
    public async Task AMessageComesBackAsSentAndMarksItsTable()
    {
        var table = TestDb.Table("Messages");
        var bills = new BillService(_db.Connection);
        // Adding a line opens a bill on the table, which supplies the bill number the message is
        // attached to.
        await bills.AddItemAsync(BillTests.Line(table, 401, 1, 5));
        var billNr = (await bills.GetHeaderAsync(table)).BillNr;
        var messages = new MessageService(_db.Connection);
        // Content is sent as Base64 of UTF-8 text; plain text is refused further down.
        var content = Convert.ToBase64String(Encoding.UTF8.GetBytes("Çay şekersiz olsun"));

        await messages.SendAsync(new Message { Timestamp = DateTime.Now, Content = content, TableID = table, BillNr = billNr, UserName = "ayse" });

        var got = (await messages.GetAsync(table, billNr)).Single();
        Assert.Equal((content, table, billNr, "ayse"), (got.Content, got.TableID, got.BillNr, got.UserName));
        // Sending also raises the MesajBildirim flag on the bill's header row.
        Assert.True(TestDb.Restaurant<bool>("SELECT MesajBildirim FROM RestaurantAdisyonUst WHERE AdisyonNo = @billNr", new { billNr }));
        Assert.Contains(await messages.GetLatestMessageTimeAsync(), m => (m.TableID, m.BillNr) == (table, billNr));
        // The table list carries the time of the latest message, so it is set once a message
        // exists.
        Assert.NotNull((await new TableService(_db.Connection).GetAllAsync()).Single(t => t.ID == table).LatestMessageTime);
        // content that is not Base64 is refused and nothing is stored
        await Assert.ThrowsAsync<FormatException>(() => messages.SendAsync(new Message { Content = "düz metin", TableID = table, BillNr = billNr }));
        // Still exactly one message, so the refused send stored nothing.
        Assert.Single(await messages.GetAsync(table, billNr));
    }
}
