/*
 * Edits, deletes, treats, discounts and transfers restaurant bill lines, and prints bills and
 * kitchen orders, through Dapper calls on the shared _db connection. Most line edits end by
 * calling UpdateAmountAsync, so that the owning bill's total is recalculated after the line
 * changes. A transfer reads the source and destination bill headers and moves lines one by one. It
 * then either closes the source bill and moves its payments to the destination, or recalculates
 * what is left on the source. The print methods hand the job to PrintServiceClient and then record
 * the printed state in the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.External.Shared;
using RenlaVia.Shared.Services;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        /// <summary>
        /// Sets a new unit price through the stored procedure, then recalculates the bill that owns
        /// the line.
        /// </summary>
        public async Task UpdateItemPriceAsync(int id, decimal price)
        {
            await _db.QueryAsync("p_RestaurantAdisyonFiyatDegistir", new { id, price },
                commandType: System.Data.CommandType.StoredProcedure);
            await UpdateAmountAsync(id);
        }
        /// <summary>
        /// Removes a bill line through the stored procedure, passing the user, the reason, the
        /// decreaseStock value and the quantity on to it.
        /// </summary>
        public async Task DeleteItemAsync(int id, string user, string description, 
            string? decreaseStock = null, decimal? quantity = null)
        {
            var item = await GetItemAsync(id);

            // An unknown line ID returns quietly: no procedure call and no recalculation.
            if (item == null) return;
            // With no quantity given, the line's whole Miktar is passed, so the entire line is
            // removed.
            if (!quantity.HasValue) quantity = item.Miktar;

            await _db.QueryAsync("p_RestaurantAdisyonKalemSil",
                param: new { id, user, description, decreaseStock, quantity },
                commandType: System.Data.CommandType.StoredProcedure);

            await UpdateAmountAsync(id);
        }

        /// <summary>
        /// Reads the raw line row as a dynamic object, or null when no row has that ID.
        /// </summary>
        private Task<dynamic?> GetItemAsync(int id)
        {
            return _db.QueryFirstOrDefaultAsync(
                "SELECT * FROM RestaurantAdisyonKalem WHERE ID = @ID",
                new { ID = id });
        }
        /// <summary>
        /// Returns the decimal the procedure yields for the given table and bill; BillTransferAsync
        /// uses this overload because it already knows both keys.
        /// </summary>
        public async Task<decimal> UpdateAmountAsync(int tableID, string billNr)
        {
            return await _db.ExecuteScalarAsync<decimal>("p_RestaurantAdisyonTutarGuncellePDA",
                new { tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }
        /// <summary>
        /// Recalculates the bill that line itemID belongs to: UpdateItemBillAmountAsync finds the line's table and bill
        /// (without a Silindi filter, since DeleteItemAsync calls this after deleting the line).
        /// </summary>
        public Task<decimal> UpdateAmountAsync(int itemID) => UpdateItemBillAmountAsync(itemID);
        public async Task OfferTreatAsync(int id, string user, string description, float quantity)
        {
            await _db.QueryAsync("p_RestaurantAdisyonKalemIkram",
                new { id, quantity, user, description },
                commandType: System.Data.CommandType.StoredProcedure);
        }
        /// <summary>
        /// The undo time is sent as a formatted local-time string, then the bill total is
        /// recalculated.
        /// </summary>
        public async Task UndoTreatAsync(int id, string user)
        {
            await _db.QueryAsync("p_RestaurantAdisyonIkramGeriAl",
                param: new { user, donusTarihi = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), id },
                commandType: System.Data.CommandType.StoredProcedure);
            await UpdateAmountAsync(id);
        }
        public async Task UpdateItemAsync(int id, decimal price, decimal quantity, string notes, string user)
        {
            var modificationDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The line amount is computed in SQL from the new values, for example a price of 12.50
            // and a quantity of 3 give a Tutar of 37.50.
            const string sql = @"
            UPDATE [dbo].[RestaurantAdisyonKalem] 
            SET [Fiyat] = @Price, 
                [Miktar] = @Quantity, 
                [Tutar] = @Price * @Quantity, 
                [Aciklama] = @Notes, 
                [DuzenlemeTarihi] = @ModificationDate,
                [DuzenlemeYapanKullanici] = @User
            WHERE [ID] = @Id";
            await _db.ExecuteAsync(sql, new
            {
                Id = id,
                Price = price,
                Quantity = quantity,
                Notes = notes,
                ModificationDate = modificationDate,
                User = user,
            });
            // Runs after the row update, so the bill total reflects the new Tutar.
            await UpdateAmountAsync(id);
        }
        /// <summary>
        /// Writes discountAmount as the line's discount, replacing any earlier value rather than
        /// adding to it, then recalculates the bill.
        /// </summary>
        public async Task ItemDiscountAsync(int id, string user, double discountAmount)
        {
            const string sql = @"
            UPDATE [dbo].[RestaurantAdisyonKalem] 
            SET 
                [IndirimTutari] = @DiscountAmount, 
                [DuzenlemeTarihi] = @Updated,
                [DuzenlemeYapanKullanici] = @User 
            WHERE [ID] = @Id";
            await _db.ExecuteAsync(sql, new
            {
                Id = id,
                DiscountAmount = discountAmount,
                Updated = DateTime.Now,
                User = user,
            });
            await UpdateAmountAsync(id);
        }
        public async Task BillTransferAsync(int from, int to, string user, IEnumerable<TransferBillItem> items)
        {
            try
            {
                // A source table with no bill header aborts the transfer; the catch block logs the
                // exception and rethrows it.
                var fromBillNr = (await GetHeaderAsync(from))?.BillNr ?? throw new Exception("Masada adisyon yok!");
                var fromBillItems = await GetItemsAsync(from);
                // When the destination table has no open bill, a header is created for the user
                // and its result is used as the destination bill number.
                var toBillNr = (await GetHeaderAsync(to))?.BillNr ?? await CreateHeaderAsync(to, "", user);

                // The transfer counts as full only when the number of items sent with their whole
                // quantity equals the source bill's line count. For example, 3 lines all sent in
                // full gives true, but moving 1 of 2 portions of one line gives false.
                var isBillFullyTransfered = items.Where(i => i.Quantity == i.TransferQuantity).Count() == fromBillItems.Count();

                foreach (var item in items)
                {
                    // Items with a zero or negative transfer quantity are skipped and stay on the
                    // source bill.
                    if (item.TransferQuantity <= 0) continue;

                    await TransferItemAsync(item, user, to, toBillNr, isBillFullyTransfered);
                }
                if (isBillFullyTransfered)
                {
                    // In a full transfer the source bill is closed and its payments follow the
                    // lines to the destination bill.
                    await CloseBillAsync(from, fromBillNr);
                    await TransferPaymentsAsync(from, fromBillNr, to, toBillNr);
                }
                else
                {
                    // In a partial transfer the source bill stays open, so its total is recomputed
                    // for the remaining lines.
                    await UpdateAmountAsync(from, fromBillNr);
                }

                // The destination total is recalculated in both cases, after every item has moved.
                await UpdateAmountAsync(to, toBillNr);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                // Rethrows with a bare throw, so the caller still sees the failure with its
                // original stack trace.
                throw;
            }
        }
        private async Task TransferPaymentsAsync(int from, string fromBillNr, int to, string toBillNr)
        {
            await _db.QueryAsync("p_RestaurantAdisyonOdemeAktar",
                param: new { @from, fromBillNr, @to, toBillNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }
        private async Task CloseBillAsync(int tableID, string billNr)
        {
            await _db.QueryAsync("p_RestaurantAdisyonKapat",
                new { @tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }

        /// <summary>
        /// Prints the bill design and then flags the bill as printed; if printing throws, the
        /// printed flag is not set.
        /// </summary>
        public async Task PrintBillAsync(int tableID, string billNr,string companyCode, bool repeat = false)
        {
            try
            {
                // An empty bill number, the literal text "null" or "-" means the caller has none,
                // so the table's current header supplies it.
                if (string.IsNullOrEmpty(billNr) || billNr == "null" || billNr == "-")
                {
                    var head = await GetHeaderAsync(tableID) ?? throw new Exception("Adisyon yok.");
                    billNr = head.BillNr ?? "";
                }
                await PrintServiceClient.PrintAsync(tableID, billNr, companyCode, DesignCode.Bill, repeat);
                await SetBillPrintedAsync(tableID, billNr);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
        private async Task SetBillPrintedAsync(int tableID, string billNr)
        {
            await _db.QueryAsync("p_RestaurantAdisyonAdisyonYazdirildiSetEt", 
                new { tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }

        /// <summary>
        /// Prints the kitchen order design, then records the printed quantities; a print failure
        /// skips the recording, is logged and is rethrown.
        /// </summary>
        public async Task PrintOrdersAsync(int tableID, string billNr, string companyCode, bool repeat = false)
        {
            try
            {
                await PrintServiceClient.PrintAsync(tableID, billNr, companyCode, DesignCode.Order,repeat);
                await SetOrderPrintedAsync(tableID, billNr);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
        public async Task SetOrderPrintedAsync(int tableID, string billNr)
        {
            await _db.QueryAsync(
                "p_RestaurantAdisyonYazdirilanMiktarSetEtme", 
                new { tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }

        /// <summary>
        /// Asks whether anything still needs to go to the kitchen.
        /// </summary>
        public async Task<bool> CheckPrintRequiredAsync(int tableID, string billNr)
        {
            var count = await _db.QuerySingleOrDefaultAsync<int>(
                "p_RestaurantAdisyonAdisyonMutfagaYazKontrol", new { tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
            // The second procedure is consulted only when the first reports zero, so a positive
            // count from either makes the result true. A missing row reads as 0.
            if (count == 0)
            {
                count = await _db.QuerySingleOrDefaultAsync<int>(
                    "p_RestaurantAdisyonAdisyonMutfagaYazKalemAltKontrol", new { tableID, billNr },
                    commandType: System.Data.CommandType.StoredProcedure);
            }

            return count > 0;
        }

        /// <summary>
        /// Calls the procedure for the table and bill and discards the integer it returns.
        /// </summary>
        public async Task ResetPrintRequiredAsync(int tableID, string billNr)
        {
            await _db.QuerySingleOrDefaultAsync<int>(
                "p_RestaurantAdisyonAdisyonMutfagaTekrarYaz", new { tableID, billNr },
                commandType: System.Data.CommandType.StoredProcedure);
        }

        public async Task<IEnumerable<TransferBillItem>> GetAvailableTransferItemsAsync(int tableID)
        {
            var items = await GetItemsAsync(tableID);
            // TransferQuantity starts at the full Quantity, so a list posted back unchanged counts
            // as a full transfer in BillTransferAsync.
            return items.Select(i => new TransferBillItem { ID = i.ID, Name = i.ProductName, Quantity = i.Quantity, TransferQuantity = i.Quantity });
        }
        /// <summary>
        /// Sets the Yazdirildi flag on the bill header matching billNr to the given value.
        /// </summary>
        public async Task SetOrderPrintedAs(string billNr, bool printed)
        {
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonUst
            SET Yazdirildi = @Printed
            WHERE AdisyonNo = @BillNr", new { billNr, printed });
        }
        /// <summary>
        /// Lists the options configured for a parent product within a product group, mapping each
        /// dynamic row's columns onto MenuOption properties.
        /// </summary>
        public async Task<IEnumerable<MenuOption>> GetMenuOptionsAsync(int productGroupID, int parentProductID)
        {
            var rows = await _db.QueryAsync(@"
            SELECT ID, StokID, StokIsim, Birim, Fiyat, Miktar
            FROM RestaurantUrunGrubuKalemAlt 
            WHERE UrunGrupID = @ProductGroupID 
              AND UstStokID = @ParentProductID",
                new { ProductGroupID = productGroupID, ParentProductID = parentProductID });

            return rows.Select(i => new MenuOption
            {
                ID = i.ID,
                ProductID = i.StokID,
                ProductName = i.StokIsim,
                Uom = i.Birim,
                Price = i.Fiyat,
                Quantity = i.Miktar
            });
        }
    }
}
