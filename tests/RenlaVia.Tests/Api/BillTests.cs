/*
 * Drives a bill over HTTP as the waiter's phone: adding and changing lines, treats, discounts,
 * transfers, menu options, the printed flag, cancelling, messages and payments. Each test makes
 * its own table through TestDb.Table, so no two tests share a bill, and checks both the status
 * code (204 for changes, 400 for rejected input, 404 when no bill is open) and the totals read
 * back through bill/header and bill/items.
 */
using System.Text;
using Newtonsoft.Json.Linq;

namespace RenlaVia.Tests.Api;

/// <summary>A table's bill through the bill, message and payment endpoints, and the cached table list following it.</summary>
[Collection("Api")]
public class BillTests(ApiFixture api)
{
    /// <summary>Adds a line of the product to the table's bill (opening it) as the phone does; returns the line's ID.</summary>
    private async Task<int> AddAsync(int table, int product, decimal quantity, decimal price, bool isMenu = false) =>
        (int)await api.Json("POST", "bill/add-item", new { tableID = table, productID = product, productCode = "P" + product, productName = "Ürün",
            quantity, uom = "AD", price, total = quantity * price, isMenu });

    /// <summary>
    /// bill/items is a POST whose answer wraps the lines in "result".
    /// </summary>
    private async Task<JToken> ItemsAsync(int table) => (await api.Json("POST", "bill/items", new { tableID = table }))["result"];

    /// <summary>
    /// The bill number is read from the header because the print, message and cancel endpoints take
    /// it rather than the table.
    /// </summary>
    private async Task<string> BillNrAsync(int table) => (string)(await api.Get($"bill/header/{table}"))["billNr"];

    [Fact]
    public async Task ABillsLinesChangeThroughTheirEndpoints()
    {
        var table = TestDb.Table("ApiMasa B1");
        var id = await AddAsync(table, api.Kola, 2, 25);
        var header = await api.Get($"bill/header/{table}");
        // 2 at 25 gives 50, and the new bill gets the fixture's default customer API-C1.
        Assert.Equal((api.Customer, 50m), ((int)header["customerID"], (decimal)header["total"]));

        Assert.Equal(204, (await api.Call("PUT", $"bill/update-header/{table}", new { customerID = api.Customer, description = "pencere", personCount = 3 })).Status);
        // A customerID of 0 is refused with 400 and changes nothing, as the next read shows.
        Assert.Equal(400, (await api.Call("PUT", $"bill/update-header/{table}", new { customerID = 0, description = "", personCount = 1 })).Status);
        header = await api.Get($"bill/header/{table}");
        Assert.Equal(("pencere", 3), ((string)header["description"], (int)header["numberOfPeople"]));
        var item = (await ItemsAsync(table)).Single();
        Assert.Equal((id, 2m), ((int)item["id"], (decimal)item["quantity"]));

        Assert.Equal(204, (await api.Call("PUT", $"bill/update-item-price/{id}", new { price = 30 })).Status);
        Assert.Equal(400, (await api.Call("PUT", $"bill/update-item-price/{id}", new { price = 0 })).Status);
        // Price 30 times the 2 on the line gives 60.
        Assert.Equal(60m, (decimal)(await ItemsAsync(table)).Single()["total"]);
        Assert.Equal(204, (await api.Call("PUT", $"bill/update-item/{id}", new { price = 20, quantity = 3, notes = "az buz" })).Status);
        item = (await ItemsAsync(table)).Single();
        // 20 times 3 is again 60; updatedBy is the user behind the token, the waiter.
        Assert.Equal((60m, "az buz", "apigarson"), ((decimal)item["total"], (string)item["description"], (string)item["updatedBy"]));

        // treating one of three splits it off; taking the treat back and deleting it leaves the two
        Assert.Equal(204, (await api.Call("PUT", $"bill/treat/{id}", new { quantity = 1, description = "ikram" })).Status);
        // The treat of 1 is a separate line flagged isTreat; the original keeps the other 2.
        var treat = (int)(await ItemsAsync(table)).Single(i => (bool)i["isTreat"])["id"];
        Assert.Equal(204, (await api.Call("PUT", $"bill/undo-treat/{treat}", new { })).Status);
        // After the undo the split-off line stays as a line of its own, which is why it is deleted
        // below.
        Assert.DoesNotContain(await ItemsAsync(table), i => (bool)i["isTreat"]);
        Assert.Equal(204, (await api.Call("PUT", $"bill/discount/{id}", new { discountAmount = 5.0 })).Status);
        // Deleting the split-off line of one leaves only the original line.
        Assert.Equal(204, (await api.Call("DELETE", $"bill/delete-item/{treat}/apigarson/iade/1")).Status);
        item = (await ItemsAsync(table)).Single();
        Assert.Equal((id, 2m, 5m), ((int)item["id"], (decimal)item["quantity"], (decimal)item["discountAmount"]));
        header = await api.Get($"bill/header/{table}");
        // 2 at 20 gives a total of 40, and the discount of 5 leaves 35 to pay.
        Assert.Equal((40m, 35m), ((decimal)header["total"], (decimal)header["remaining"]));
    }

    [Fact]
    public async Task LinesAreTransferredToAnotherTable()
    {
        int from = TestDb.Table("ApiMasa T1"), to = TestDb.Table("ApiMasa T2");
        var id = await AddAsync(from, api.Kola, 2, 25);
        var available = (await api.Get($"bill/available-transfer-items/{from}"))["items"].Single();
        // transferQuantity starts at the line's whole quantity of 2.
        Assert.Equal((id, 2m, 2m), ((int)available["id"], (decimal)available["quantity"], (decimal)available["transferQuantity"]));

        available["transferQuantity"] = 1;
        // Setting it to 1 moves one unit, so each table ends with a line of 1.
        Assert.Equal(204, (await api.Call("POST", $"bill/transfer/{from}/{to}/-", new { items = new[] { available } })).Status);
        Assert.Equal(1m, (decimal)(await ItemsAsync(from)).Single()["quantity"]);
        Assert.Equal(1m, (decimal)(await ItemsAsync(to)).Single()["quantity"]);
        // An empty item list is refused with 400.
        Assert.Equal(400, (await api.Call("POST", $"bill/transfer/{from}/{to}/-", new { items = new object[0] })).Status);
    }

    [Fact]
    public async Task AMenusComponentIsSwappedForAnOption()
    {
        var table = TestDb.Table("ApiMasa M");
        var id = await AddAsync(table, api.Menu, 1, 100, isMenu: true);
        var group = (await api.Get($"bill/menu-option-groups/{id}")).Single();
        // The groups list the component that can be swapped, not the menu itself: ApiBurger in
        // group 8801 under parent 8811.
        Assert.Equal(("ApiBurger", 8801, 8811), ((string)group["productName"], (int)group["productGroupID"], (int)group["parentProductID"]));
        var option = (await api.Get("bill/menu-options/8801/8811")).Single();
        Assert.Equal(("ApiTavuk", 5m), ((string)option["productName"], (decimal)option["price"]));

        var price = await api.Json("POST", "bill/update-menu-option",
            new { itemID = id, productGroupID = 8801, menuOptionID = (int)option["id"], subItemID = (int)group["subItemID"] });
        // The menu's 100 plus the option's 5 gives the returned price of 105.
        Assert.Equal(105m, (decimal)price);
        Assert.Equal("ApiTavuk", (string)(await api.Get($"bill/menu-option-groups/{id}")).Single()["productName"]);
    }

    [Fact]
    public async Task TheOrderIsMarkedPrintedOrNotAndTheBillCancelled()
    {
        var table = TestDb.Table("ApiMasa P");
        await AddAsync(table, api.Kola, 1, 25);
        var billNr = await BillNrAsync(table);

        // These two endpoints answer 200, not 204 like the other changes.
        Assert.Equal(200, (await api.Call("POST", $"bill/set-order-printed/{billNr}")).Status);
        Assert.True((bool)(await api.Get($"bill/header/{table}"))["printed"]);
        Assert.Equal(200, (await api.Call("POST", $"bill/set-order-not-printed/{billNr}")).Status);
        Assert.False((bool)(await api.Get($"bill/header/{table}"))["printed"]);

        Assert.Equal(200, (await api.Call("POST", "bill/cancel", new { tableID = table, billNr, description = "vazgeçti" })).Status);
        // Once cancelled the table has no open bill, so the header is 404 and the item list empty.
        Assert.Equal(404, (await api.Call("GET", $"bill/header/{table}")).Status);
        Assert.Empty(await ItemsAsync(table));
    }

    [Fact]
    public async Task MessagesAreSentToABillAndReadBack()
    {
        var table = TestDb.Table("ApiMasa Msg");
        await AddAsync(table, api.Kola, 1, 25);
        var billNr = await BillNrAsync(table);
        // The message text goes as base64 and comes back unchanged; an empty content is refused
        // with 400.
        var content = Convert.ToBase64String(Encoding.UTF8.GetBytes("Su getir"));

        Assert.Equal(204, (await api.Call("POST", "message/send", new { tableID = table, billNr, content })).Status);
        Assert.Equal(400, (await api.Call("POST", "message/send", new { tableID = table, billNr, content = "" })).Status);
        var messages = await api.Get($"message/{table}/{billNr}");
        Assert.Equal((1, content, "apigarson"), ((int)messages["count"], (string)messages["list"][0]["content"], (string)messages["list"][0]["userName"]));
    }

    [Fact]
    public async Task AFullPaymentClosesTheBillAndFreesTheTable()
    {
        var table = TestDb.Table("ApiMasa Pay");
        // With no line on the table yet, a payment of 0 is refused.
        Assert.Equal(400, (await api.Call("POST", "payment/create", new { tableID = table, amount = 0, isCash = true })).Status);
        await AddAsync(table, api.Kola, 2, 20);

        // 2 at 20 is 40, so paying 40 in cash settles the bill, closes it and frees the table.
        Assert.Equal(204, (await api.Call("POST", "payment/create", new { tableID = table, amount = 40, isCash = true })).Status);
        Assert.Equal(404, (await api.Call("GET", $"bill/header/{table}")).Status);
        Assert.False(TestDb.Restaurant<bool>("SELECT Dolu FROM RestaurantMasalar WHERE ID = @table", new { table }));
        // With the bill closed, a second payment of 40 is refused.
        Assert.Equal(400, (await api.Call("POST", "payment/create", new { tableID = table, amount = 40, isCash = true })).Status);

        var accounts = (await api.Get("payment/get-credit-card-accounts"))["result"];
        // API-KK is the card account the fixture inserted.
        Assert.Equal("ApiBanka KK", (string)accounts.Single(a => (string)a["code"] == "API-KK")["name"]);
    }

    [Fact]
    public async Task TheCachedTableListShowsANewBillWithinSeconds()
    {
        var table = TestDb.Table("ApiMasa C");
        await AddAsync(table, api.Kola, 1, 25);
        var billNr = await BillNrAsync(table);

        JToken listed = null;
        // The table list comes from the cache, so this polls every 100 ms for up to 3 seconds, 30
        // tries, until the new bill appears.
        for (var wait = 0; wait < 3000 && listed == null; wait += 100)
        {
            listed = (await api.Get("table/open"))["result"].SingleOrDefault(t => (int)t["id"] == table);
            if (listed == null) await Task.Delay(100);
        }
        Assert.NotNull(listed);
        // The listed bill shows the waiter who opened it and the one line of 25.
        Assert.Equal((billNr, "apigarson", 25m), ((string)listed["billNr"], (string)listed["user"], (decimal)listed["billAmount"]));
    }
}
