/*
 * Moves bill items between tables, reads and changes a bill item's menu option choices, and
 * cancels a whole bill, all through Dapper calls on the shared _db connection. A transfer runs a
 * stored procedure that creates the item's row on the target table, then sets that row's printed
 * quantity, and moves paid-item records only when the whole bill is being transferred. Changing an
 * option writes the replacement, clears print flags, and then recomputes the price by reading the
 * options back. Cancelling deletes the table's items one by one, closes the bill, and then flags
 * its header as cancelled.
 */
using RenlaVia.Data.Models;
using Dapper;
using System.Data;
using RenlaVia.Shared.Constants;
using System.Linq;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        public async Task TransferItemAsync(TransferBillItem item, string user, int to, string billNr, bool isBillFullyTransfered)
        {
            // The procedure returns the ID of the row it creates; if it returns no row,
            // QuerySingleOrDefaultAsync<int> yields 0, and the later steps then use ID 0.
            var newID = await _db.QuerySingleOrDefaultAsync<int>("p_RestaurantMasaAktarKalemYeni",
                 new
                 {
                     ID = item.ID,
                     TransferQuantity = item.TransferQuantity,
                     User = user,
                     To = to,
                     BillNr = billNr
                 }, commandType: CommandType.StoredProcedure);

            // The new row's printed quantity is capped at the item's full quantity: Quantity 3
            // with TransferQuantity 5 stores 3, while TransferQuantity 2 stores 2.
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonKalem 
            SET YazdirilanMiktar = @YazdirilanMiktar
            WHERE ID = @KalemID",
            new
            {
                KalemID = newID,
                YazdirilanMiktar = Math.Min(item.Quantity, item.TransferQuantity)
            });
            // Paid-item records follow the item from item.ID to newID only for a full bill
            // transfer, so a partial transfer leaves them on the original row.
            if (isBillFullyTransfered)
            {
                await _db.QueryAsync("p_RestaurantOdenenKalemleriAktar",
                          new
                          {
                              KalemID = item.ID,
                              KalemYeniID = newID
                          }, commandType: CommandType.StoredProcedure);
            }
        }
        public async Task<IEnumerable<MenuOptionGroup>> GetMenuOptionGroupsAsync(int billItemID)
        {
            // The LEFT JOINs keep every sub-row of the item, with null fields where no group row
            // matches. An option without a replacement shows its original name and a null price,
            // so only replaced options carry a price.
            return (await _db.QueryAsync(@"
            SELECT 
                K.KalemID,
                K.ID KalemAltID,
                CASE WHEN K.KalemAltIDDegisen IS NULL 
                     THEN GK.StokIsim 
                     ELSE GKAlt.StokIsim 
                END StokIsim,
                GK.Birim,
                GK.Miktar,
                CASE WHEN K.KalemAltIDDegisen IS NULL 
                     THEN NULL 
                     ELSE GKAlt.Fiyat 
                END Fiyat,
                GK.StokID UstStokID,
                GK.UrunGrupID UrunGrupID
            FROM RestaurantAdisyonKalemAlt K(NOLOCK)
            LEFT JOIN RestaurantUrunGrubuKalem GK(NOLOCK) ON K.KalemAltID = GK.ID
            LEFT JOIN RestaurantUrunGrubuKalemAlt GKAlt(NOLOCK) ON K.KalemAltIDDegisen = GKAlt.ID
            WHERE K.KalemID = @ItemID",
            new { ItemID = billItemID }
            )).Select(i => new MenuOptionGroup
            {
                ItemID = i.KalemID,
                SubItemID = i.KalemAltID,
                ProductName = i.StokIsim,
                Uom = i.Birim,
                Quantity = i.Miktar,
                Price = i.Fiyat,
                ParentProductID = i.UstStokID,
                ProductGroupID = i.UrunGrupID
            });
        }

        /// <summary>
        /// Returns the item's recomputed price after the change; productGroupID is only passed on
        /// to that calculation.
        /// </summary>
        public async Task<decimal> UpdateMenuOptionAsync(int itemID, int productGroupID, int menuOptionID, int subItemID)
        {
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonKalemAlt 
            SET KalemAltIDDegisen = @MenuOptionID
            WHERE ID = @SubItemID",
            new
            {
                MenuOptionID = menuOptionID,
                SubItemID = subItemID
            });
            // Clearing Yazdirildi marks the changed option as not yet printed.
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonKalemAlt 
            SET Yazdirildi = 0 
            WHERE ID = @SubItemID",
            new
            {
                SubItemID = subItemID
            });
            // Resets the menu line itself (itemID, passed as @SubItemID) so it prints again; the
            // Silindi = 0 condition limits the reset to rows not marked deleted.
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonKalem 
            SET YazdirilanMiktar = 0, 
                Mars = 0 
            WHERE ID = @SubItemID 
              AND Silindi = 0",
            new
            {
                SubItemID = itemID
            });
            return await GetItemPriceWithOptionsAsync(itemID, productGroupID);
        }
        private async Task<decimal> GetItemPriceWithOptionsAsync(int itemID, int productGroupID)
        {
            var menuOptionGroups = await GetMenuOptionGroupsAsync(itemID);
            // Null prices are skipped by Sum, so options priced null, 5 and 2.5 add 7.5.
            decimal extraPrice = menuOptionGroups.Sum(i => i.Price) ?? 0;
            int productID = await _db.ExecuteScalarAsync<int>(
                "SELECT StokID FROM RestaurantAdisyonKalem WHERE ID = @ID", new { ID = itemID });
            // This takes one 'S' price row for the item's product; a base of 40 plus 7.5 of
            // options returns 47.5.
            decimal itemPrice = await _db.ExecuteScalarAsync<decimal>(@"
            SELECT TOP(1) Tutar
            FROM StokFiyatlar F(NOLOCK)
            WHERE F.StokID = @StokID
              AND F.Tip = 'S'",
            new { StokID = productID });
            return itemPrice + extraPrice;
        }
        /// <summary>
		/// Closes the tablebill and sets the bill amount to 0.
		/// </summary>
		public async Task CancelBillAsync(int tableID, string billNr, string? user, string description)
        {
            // A null user is passed as an empty string, and each deletion records the cancel
            // reason.
            var items = await GetItemsAsync(tableID);
            foreach (var item in items)
            {
                await DeleteItemAsync(item.ID, user ?? "", "İptal Açıklama: " + description);
            }
            // The bill is closed only after all of its items are deleted, and the header update
            // that follows prefixes the description.
            await CloseBillAsync(tableID, billNr);
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonUst 
            SET IptalEdildi = 1, Aciklama = @Aciklama 
            WHERE AdisyonNo = @AdisyonNo",
            new
            {
                AdisyonNo = billNr,
                Aciklama = "FİŞ İPTAL - " + description
            });
        }
    }
}
