/*
 * Follows a table's bill through BillService directly, as BillController calls it, with
 * PaymentService and CustomerService on the same connection where payments or the default customer
 * are needed. xUnit builds a new instance for each test, so each test opens its own RestaurantDb
 * after TestDb.Use and closes it in Dispose. Each test also takes its own table from TestDb.Table,
 * and Line and DefaultCustomer are internal static so other test classes can build lines and set
 * the default customer too.
 */
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;

namespace RenlaVia.Tests.Data;

/// <summary>A table's bill from its first line to its close, through BillService as BillController calls it.</summary>
public class BillTests : IDisposable
{
    /// <summary>
    /// One connection for each test, shared by every service that test creates on it.
    /// </summary>
    private readonly RestaurantDb _db;
    private readonly BillService _bills;

    public BillTests()
    {
        TestDb.Use();
        _db = new RestaurantDb();
        _bills = new BillService(_db.Connection);
    }

    public void Dispose() => _db.Dispose();

    /// <summary>
    /// Total is derived as quantity × price; a null BillNr is what the first line of a table
    /// passes.
    /// </summary>
    internal static BillItem Line(int tableID, int productID, decimal quantity, decimal price, string billNr = null) => new()
    {
        TableID = tableID, BillNr = billNr, ProductID = productID, ProductCode = "P" + productID, ProductName = "Ürün " + productID,
        Uom = "AD", Quantity = quantity, Price = price, Total = quantity * price, CreatedBy = "ayse", CreateAt = DateTime.Now
    };

    /// <summary>Makes customer (code, name) the default customer that new bills get.</summary>
    internal static int DefaultCustomer(string code, string name)
    {
        // Adds a new customer; the delete before the insert leaves exactly one VarsayilanCari row,
        // and the customer's CariID is returned.
        var id = TestDb.Restaurant<int>("INSERT INTO Cariler (CariKod, CariIsim) VALUES (@code, @name) RETURNING CariID", new { code, name });
        TestDb.Restaurant("DELETE FROM Parametreler WHERE ParametreAdi = 'VarsayilanCari'");
        TestDb.Restaurant("INSERT INTO Parametreler (Modul, ParametreAdi, Deger) VALUES ('Restaurant', 'VarsayilanCari', @code)", new { code });
        return id;
    }

    /// <summary>
    /// Single throws if the line is missing, so this also checks that the ID is still on the bill.
    /// </summary>
    private async Task<BillItem> ItemAsync(int tableID, int id) => (await _bills.GetItemsAsync(tableID)).Single(i => i.ID == id);

    [Fact]
    public async Task FirstLineOpensTheBillAndEachChangeToALineRecalculatesIt()
    {
        DefaultCustomer("C-PESIN", "Peşin Müşteri");
        var table = TestDb.Table("Bill lines");

        // 2 at 10 opens the bill with a total of 20.
        var id = await _bills.AddItemAsync(Line(table, 501, 2, 10));
        var header = await _bills.GetHeaderAsync(table);
        // the bill carries the default customer's code and name
        Assert.Equal(("C-PESIN", "Peşin Müşteri", 20m), (header.CustomerCode, header.CustomerName, header.Total));
        // the same unprinted product joins the line; the menu-free line is one line
        Assert.Equal(id, await _bills.AddItemAsync(Line(table, 501, 1, 10, header.BillNr)));
        var joined = await ItemAsync(table, id);
        // Nothing is paid yet, so all 3 are outstanding.
        Assert.Equal((3m, 0m, 3m), (joined.Quantity, joined.PaidAmount, joined.OutstandingAmount));

        await _bills.UpdateItemPriceAsync(id, 12);
        // 3 at the new price of 12 gives 36.
        Assert.Equal(36m, (await _bills.GetHeaderAsync(table)).Total);

        await _bills.UpdateItemAsync(id, 11, 4, "az buzlu", "mehmet");
        var item = await ItemAsync(table, id);
        // Price 11 and quantity 4 give 44, and UpdatedBy takes the user passed in.
        Assert.Equal((11m, 4m, 44m, "az buzlu", "mehmet"), (item.Price, item.Quantity, item.Total, item.Description, item.UpdatedBy));
        Assert.Equal(44m, (await _bills.GetHeaderAsync(table)).Remaining);

        // a treat of one splits it off the line at Indirim 100: it stays on the bill but is not paid for
        await _bills.OfferTreatAsync(id, "ayse", "ikram", 1);
        var treat = (await _bills.GetItemsAsync(table)).Single(i => i.IsTreat);
        // The treat of 1 splits off as its own line, leaving 3 on the original.
        Assert.Equal((1m, 3m), (treat.Quantity, (await ItemAsync(table, id)).Quantity));
        // The treat stays in the total of 44, but its 11 is not owed: 44 - 11 = 33.
        Assert.Equal((44m, 33m), ((await _bills.GetHeaderAsync(table)).Total, (await _bills.GetHeaderAsync(table)).Remaining));
        await _bills.UndoTreatAsync(treat.ID, "ayse");
        Assert.False((await ItemAsync(table, treat.ID)).IsTreat);
        // The undone line is a normal line again, kept apart from the original, and all 44 is
        // owed.
        Assert.Equal(44m, (await _bills.GetHeaderAsync(table)).Remaining);

        await _bills.ItemDiscountAsync(id, "ayse", 3.5);
        Assert.Equal(3.5m, (await ItemAsync(table, id)).DiscountAmount);
        // 44 - 3.5 = 40.5.
        Assert.Equal(40.5m, (await _bills.GetHeaderAsync(table)).Remaining);

        // part of a line, then a whole line: the bill is recalculated after the line is gone
        await _bills.DeleteItemAsync(id, "ayse", "yanlış", null, 1);
        // A quantity of 1 takes one unit off the original's 3.
        Assert.Equal(2m, (await ItemAsync(table, id)).Quantity);
        // Without a quantity the whole line goes, here the former treat of 1.
        await _bills.DeleteItemAsync(treat.ID, "ayse", "yanlış");
        var items = await _bills.GetItemsAsync(table);
        Assert.Equal(new[] { id }, items.Select(i => i.ID));
        // Only the original's 2 at 11 remain: 22.
        Assert.Equal(22m, (await _bills.GetHeaderAsync(table)).Total);

        // header fields and the printed flag
        var customer = await new CustomerService(_db.Connection).GetDefaultAsync();
        await _bills.UpdateHeaderAsync(header.BillID, customer.ID, customer.Code, customer.Name, "pencere", 3);
        await _bills.SetOrderPrintedAs(header.BillNr, true);
        header = await _bills.GetHeaderAsync(table);
        // ItemCount is 1 because one line is left.
        Assert.Equal(("pencere", 3, true, (int?)1), (header.Description, header.NumberOfPeople, header.Printed, header.ItemCount));
    }

    [Fact]
    public async Task TransferInPartKeepsTheBillAndInFullClosesItWithItsPayments()
    {
        var from = TestDb.Table("Transfer from");
        var to = TestDb.Table("Transfer to");
        var x = await _bills.AddItemAsync(Line(from, 601, 3, 10));
        // x is 3 at 10 and y is 1 at 5, so the bill comes to 35.
        var y = await _bills.AddItemAsync(Line(from, 602, 1, 5));

        // one of x moves; y with nothing to move stays
        await _bills.BillTransferAsync(from, to, "ayse", [
            new TransferBillItem { ID = x, Quantity = 3, TransferQuantity = 1 },
            new TransferBillItem { ID = y, Quantity = 1, TransferQuantity = 0 }]);
        // One unit of x (10) moves: the source keeps 20 + 5 = 25 and the target gets 10.
        Assert.Equal((25m, 10m), ((await _bills.GetHeaderAsync(from)).Total, (await _bills.GetHeaderAsync(to)).Total));
        var moved = (await _bills.GetItemsAsync(to)).Single();
        // a moved line counts as already sent to the kitchen
        Assert.Equal((601, 1m, true), (moved.ProductID, moved.Quantity, moved.IsPrinted));

        // a payment on the source bill goes along when the whole bill moves
        var header = await _bills.GetHeaderAsync(from);
        header.CreatedBy = "ayse";
        // A cash payment of 5 on the source bill, made with a customer whose ID is 0.
        await new PaymentService(_db.Connection).SavePaymentAsync(header, new Customer { ID = 0 }, await _bills.GetItemsAsync(from),
            new PaymentInfo { PaymentType = PaymentType.Cash, Amount = 5 });
        var all = await _bills.GetAvailableTransferItemsAsync(from);
        // The offered quantities are what each line still holds: 2 of x and 1 of y.
        Assert.Equal(new[] { 2m, 1m }, all.OrderBy(i => i.ID).Select(i => i.TransferQuantity));
        await _bills.BillTransferAsync(from, to, "ayse", all);

        Assert.Null(await _bills.GetHeaderAsync(from));
        Assert.Empty(await _bills.GetItemsAsync(from));
        var target = await _bills.GetHeaderAsync(to);
        // The target holds 10 + 20 + 5 = 35 in 3 lines, the first moved line staying apart from
        // the second, and the moved payment of 5 leaves 30.
        Assert.Equal((35m, 30m, (int?)3), (target.Total, target.Remaining, target.ItemCount));
        // With the source bill closed, the same transfer throws, and ThrowsAsync needs exactly
        // Exception.
        await Assert.ThrowsAsync<Exception>(() => _bills.BillTransferAsync(from, to, "ayse", all));
    }

    [Fact]
    public async Task AChosenMenuOptionReplacesItsComponentAndSendsTheMenuToTheKitchenAgain()
    {
        var table = TestDb.Table("Menu");
        // A menu stock priced 100 whose group 7001 has Burger (7101) and Kola (7102) as components
        // and Ayran (7103) at 2.5 as the option for Kola.
        var stock = TestDb.Restaurant<int>("INSERT INTO Stoklar (StokKod, StokIsim, Menu) VALUES ('MENU-1', 'Burger Menü', 1) RETURNING StokID");
        TestDb.Restaurant("INSERT INTO StokFiyatlar (StokID, BirimKodu, Tip, Tutar) VALUES (@stock, 'AD', 'S', 100)", new { stock });
        TestDb.Restaurant(@"INSERT INTO RestaurantUrunGrubuKalem (UrunGrupID, StokID, AnaStok, StokIsim, Birim, Miktar) VALUES
            (7001, @stock, 1, 'Burger Menü', 'AD', 1), (7001, 7101, 0, 'Burger', 'AD', 1), (7001, 7102, 0, 'Kola', 'AD', 1)", new { stock });
        var ayran = TestDb.Restaurant<int>(@"INSERT INTO RestaurantUrunGrubuKalemAlt (UrunGrupID, UstStokID, StokID, StokIsim, Birim, Fiyat, Miktar)
            VALUES (7001, 7102, 7103, 'Ayran', 'AD', 2.5, 1) RETURNING ID");

        var line = Line(table, stock, 1, 100);
        line.IsMenu = true;
        var id = await _bills.AddItemAsync(line);
        var billNr = (await _bills.GetHeaderAsync(table)).BillNr;
        var groups = (await _bills.GetMenuOptionGroupsAsync(id)).ToList();
        Assert.Equal(new[] { "Burger", "Kola" }, groups.Select(g => g.ProductName).OrderBy(n => n));
        // The components have no price of their own, so Price is null.
        Assert.All(groups, g => Assert.Equal((id, 7001, (decimal?)null), (g.ItemID, g.ProductGroupID, g.Price)));

        Assert.True(await _bills.CheckPrintRequiredAsync(table, billNr));
        await _bills.SetOrderPrintedAsync(table, billNr);
        // SetOrderPrintedAsync clears the print requirement the new line raised.
        Assert.False(await _bills.CheckPrintRequiredAsync(table, billNr));

        var option = (await _bills.GetMenuOptionsAsync(7001, 7102)).Single();
        Assert.Equal((ayran, 7103, "Ayran", (decimal?)2.5m), (option.ID, option.ProductID, option.ProductName, option.Price));
        var kola = groups.Single(g => g.ProductName == "Kola");
        // The returned price is the menu's 100 plus the option's 2.5.
        Assert.Equal(102.5m, await _bills.UpdateMenuOptionAsync(id, 7001, option.ID, kola.SubItemID));

        groups = (await _bills.GetMenuOptionGroupsAsync(id)).ToList();
        Assert.Equal(("Ayran", (decimal?)2.5m), (groups.Single(g => g.SubItemID == kola.SubItemID).ProductName, groups.Single(g => g.SubItemID == kola.SubItemID).Price));
        // the menu line itself goes to the kitchen again
        var item = await ItemAsync(table, id);
        // PrintedQuantity drops to 0 after the swap, which is why printing is required again.
        Assert.Equal((true, 0m, false), (item.IsMenu, item.PrintedQuantity, item.IsPrinted));
        Assert.True(await _bills.CheckPrintRequiredAsync(table, billNr));
        await _bills.SetOrderPrintedAsync(table, billNr);
        await _bills.ResetPrintRequiredAsync(table, billNr);
        // ResetPrintRequiredAsync makes printing required again even right after a print.
        Assert.True(await _bills.CheckPrintRequiredAsync(table, billNr));
    }

    [Fact]
    public async Task CancelDeletesEveryLineAndClosesTheBillAsCancelled()
    {
        var table = TestDb.Table("Cancel");
        await _bills.AddItemAsync(Line(table, 801, 2, 10));
        await _bills.AddItemAsync(Line(table, 802, 1, 7));
        var billNr = (await _bills.GetHeaderAsync(table)).BillNr;

        await _bills.CancelBillAsync(table, billNr, null, "müşteri gitti");

        Assert.Null(await _bills.GetHeaderAsync(table));
        // Both lines stay in the table, flagged Silindi = 1, with DuzenlemeYapanKullanici left
        // empty.
        Assert.Equal(2, TestDb.Restaurant<int>("SELECT COUNT(*) FROM RestaurantAdisyonKalem WHERE AdisyonNo = @billNr AND Silindi = 1 AND DuzenlemeYapanKullanici = ''", new { billNr }));
        // The header is kept, cancelled and closed, and its description is the reason after "FİŞ
        // İPTAL - ".
        Assert.Equal("FİŞ İPTAL - müşteri gitti", TestDb.Restaurant<string>("SELECT Aciklama FROM RestaurantAdisyonUst WHERE AdisyonNo = @billNr AND IptalEdildi = 1 AND Acik = 0", new { billNr }));
        // Cancelling also frees the table.
        Assert.False(TestDb.Restaurant<bool>("SELECT Dolu FROM RestaurantMasalar WHERE ID = @table", new { table }));
    }

    [Fact]
    public async Task PaymentsLowerWhatRemainsAndTheLastOneClosesTheBill()
    {
        var customer = DefaultCustomer("C-ODEME", "Ödeme Müşterisi");
        var card = TestDb.Restaurant<int>("INSERT INTO BankaHesaplari (HesapKodu, HesapAdi, HesapTuru) VALUES ('POS-1', 'Ziraat POS', 'KrediKarti') RETURNING ID");
        // An account of type Banka, which the card-account list must leave out.
        TestDb.Restaurant("INSERT INTO BankaHesaplari (HesapKodu, HesapAdi, HesapTuru) VALUES ('VADESIZ', 'Vadesiz', 'Banka')");
        var table = TestDb.Table("Payment");
        await _bills.AddItemAsync(Line(table, 901, 5, 10));
        var payments = new PaymentService(_db.Connection);
        var customers = new CustomerService(_db.Connection);

        // as PaymentController: the bill's customer, the lines, the user on the header
        async Task PayAsync(PaymentInfo info)
        {
            var header = await _bills.GetHeaderAsync(table);
            // A bill without a customer looks up ID -1; when that finds nothing the default
            // customer pays.
            var payer = await customers.GetAsync(header.CustomerID ?? -1) ?? await customers.GetDefaultAsync();
            header.CreatedBy = "ayse";
            await payments.SavePaymentAsync(header, payer, await _bills.GetItemsAsync(table), info);
        }

        await PayAsync(new PaymentInfo { PaymentType = PaymentType.Cash, Amount = 20 });
        var open = await _bills.GetHeaderAsync(table);
        // 5 at 10 gives 50, and the payment of 20 leaves 30.
        Assert.Equal((50m, 30m), (open.Total, open.Remaining));

        var accounts = (await payments.GetCreditCardAccountsAsync()).ToList();
        var account = accounts.Single(a => a.ID == card);
        Assert.Equal(("POS-1", "Ziraat POS"), (account.Code, account.Name));
        Assert.DoesNotContain(accounts, a => a.Code == "VADESIZ");
        // The card payment of 30 covers what remains, so the bill closes.
        await PayAsync(new PaymentInfo { PaymentType = PaymentType.CreditCard, Amount = 30, CreditCardID = account.ID });

        Assert.Null(await _bills.GetHeaderAsync(table));
        Assert.False(TestDb.Restaurant<bool>("SELECT Dolu FROM RestaurantMasalar WHERE ID = @table", new { table }));
        // Exactly one payment row of 30, on the card's bank account, the default customer's ID and
        // the user on the header.
        Assert.Equal(1, TestDb.Restaurant<int>(@"SELECT COUNT(*) FROM RestaurantOdemeKaydet WHERE AdisyonNo = @BillNr AND OdemeTipi = 1
            AND BankaHesapID = @card AND Tutar = 30 AND CariID = @customer AND KayitYapanKullanici = 'ayse'", new { open.BillNr, card, customer }));
    }
}
