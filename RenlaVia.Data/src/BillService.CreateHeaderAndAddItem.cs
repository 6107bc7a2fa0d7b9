/*
 * Creates restaurant bill headers and adds line items to them through Dapper calls on one shared
 * connection. AddItemAsync settles the bill number first. It uses the given number if there is
 * one. Otherwise it takes the number of the header GetHeaderAsync finds for the table, or opens a
 * new header with CreateHeaderAsync, which fills the customer fields from CustomerService's
 * default customer. It then inserts the item. For a menu product it copies the group's non-main
 * items into RestaurantAdisyonKalemAlt, and last it calls UpdateAmountAsync with the new item ID.
 */
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.Services;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        /// <summary>
        /// The connection is never opened, closed or disposed here; every method assumes it is
        /// usable, and CustomerService in CreateHeaderAsync is given the same instance.
        /// </summary>
        private IDbConnection _db;

        /// <summary>
        /// Any exception, including one from the default-customer lookup, is logged and then
        /// rethrown unchanged. QuerySingleAsync throws unless the procedure returns exactly one
        /// row.
        /// </summary>
        public async Task<string> CreateHeaderAsync(int tableID, string description, string user)
        {
            try
            {
                var cusService = new CustomerService(_db);
                // A null default customer does not fail here; it sends null for CariID, CariKod
                // and CariIsim.
                var cus = await cusService.GetDefaultAsync();

                dynamic result = await _db.QuerySingleAsync(
                "p_RestaurantYeniAdisyonAc",
                new
                {
                    MasaID = tableID,
                    CariID = cus?.ID,
                    CariKod = cus?.Code,
                    CariIsim = cus?.Name,
                    Aciklama = description,
                    KisiSayisi = 1,
                    KayitYapanKullanici = user
                },
                commandType: CommandType.StoredProcedure);

                // result is dynamic, so the AdisyonNo column is found only at run time, and its
                // value must convert to string or the binder throws.
                return result.AdisyonNo;

            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
        /// <summary>
        /// Reads the last number from Parametreler and writes back that number plus one, for
        /// example "1041" gives 1042. The update only takes when the stored number is still the one
        /// read; otherwise another caller took it, and the next number is read again.
        /// </summary>
        private async Task<int> NextBillNrAsync()
        {
            dynamic parameter = await _db.QuerySingleOrDefaultAsync(@"
            SELECT TOP 1 * 
              FROM Parametreler 
              WHERE Modul = 'Restaurant' 
                AND ParametreAdi = 'AdisyonBaslangic'");

            // A missing row and a row whose Deger is null both end in this exception, so no number
            // is ever made from a null.
            if (parameter == null || parameter?.Deger == null) throw new Exception("Asiyon no icin parametre bulunamadi.");

            // int.Parse throws FormatException if the stored Deger is not an integer string.
            int newNumber = int.Parse(parameter.Deger) + 1;

            // Matching on the old Deger as well as ParametreID makes the affected-row count 0 when
            // the stored value changed after the SELECT.
            int updated = await _db.ExecuteAsync(@"
            UPDATE Parametreler SET Deger = @AdisyonNo
            WHERE ParametreID = @ParametreID AND Deger = @Deger",
                new
                {
                    parameter.ParametreID,
                    parameter.Deger,
                    AdisyonNo = newNumber.ToString()
                });

            // The retry re-reads and re-increments with no limit on how many times it recurses.
            return updated == 0 ? await NextBillNrAsync() : newNumber;
        }
        /// <summary>
        /// Updates the header row whose ID is billID.
        /// </summary>
        public async Task UpdateHeaderAsync(int billID, int customerID, string customerCode, string customerName, string description, int personCount)
        {
            // The affected-row count is not checked, so an unknown billID changes nothing and
            // raises no error.
            await _db.ExecuteAsync(@"
            UPDATE RestaurantAdisyonUst 
            SET CariID = @CariID, 
                CariKod = @CariKod, 
                CariIsim = @CariIsim, 
                Aciklama = @Aciklama, 
                KisiSayisi = @KisiSayisi 
            WHERE ID = @ID",
                new
                {
                    ID = billID,
                    CariID = customerID,
                    CariKod = customerCode,
                    CariIsim = customerName,
                    Aciklama = description,
                    KisiSayisi = personCount
                });
        }
        /// <summary>
        /// Returns the item ID from p_RestaurantAdisyonKalemEkle, after any menu sub-rows are
        /// inserted and the amount is updated.
        /// </summary>
        public async Task<int> AddItemAsync(BillItem billItem)
        {
            try
            {
                // The literal text "null" counts as no bill number, the same as an empty or blank
                // one.
                if (string.IsNullOrWhiteSpace(billItem.BillNr) || billItem.BillNr == "null")
                {
                    var header = await GetHeaderAsync(billItem.TableID);
                    // With no header for the table, BillNr becomes null and the check below opens
                    // a new header.
                    billItem.BillNr = header?.BillNr;
                    if (string.IsNullOrWhiteSpace(billItem.BillNr))
                    {
                        // A header made here has an empty description and records the item's
                        // CreatedBy as its user.
                        billItem.BillNr = await CreateHeaderAsync(billItem.TableID, "", billItem.CreatedBy);
                    }
                }

                var param = new DynamicParameters();
                param.Add("@MasaID", billItem.TableID);
                param.Add("@AdisyonNo", billItem.BillNr);
                param.Add("@StokId", billItem.ProductID);
                param.Add("@StokKod", billItem.ProductCode);
                param.Add("@StokIsim", billItem.ProductName);
                param.Add("@Birim", billItem.Uom);
                param.Add("@Miktar", billItem.Quantity);
                param.Add("@Fiyat", billItem.Price);
                param.Add("@Tutar", billItem.Total);
                param.Add("@Indirim", billItem.Discount);
                param.Add("@Aciklama", billItem.Description ?? "");
                param.Add("@KayitYapanKullanici", billItem.CreatedBy);
                // Set to true only for non-menu items, so menu items go in with KumuleEt false.
                param.Add("@KumuleEt", !billItem.IsMenu);
                param.Add("@OrderIndex", 0);
                param.Add("@ParentIndex", 0);
                param.Add("@IndirimTutari", 0);

                var result = await _db.QueryAsync<int>(
                    "p_RestaurantAdisyonKalemEkle",
                    param,
                    commandType: CommandType.StoredProcedure);

                // If the procedure returns no rows, itemID is 0, and that 0 is still passed to the
                // menu insert and UpdateAmountAsync.
                int itemID = result.FirstOrDefault();

                if (billItem.IsMenu)
                    await InsertMenuItemsAsync(billItem.TableID, billItem.BillNr, itemID, billItem.ProductID);

                // Runs after the menu sub-rows are written, so the amount update comes after them.
                await UpdateAmountAsync(itemID);

                return itemID;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private async Task InsertMenuItemsAsync(int tableID, string billNr, int itemID, int productID)
        {
            // QuerySingleAsync throws if the product has no row with AnaStok = 1, or has more than
            // one.
            int menuGroupID = await _db.QuerySingleAsync<int>(@"
            SELECT UrunGrupID 
            FROM RestaurantUrunGrubuKalem (NOLOCK)  
            WHERE AnaStok = 1 
              AND StokID = @StokID",
                new { StokID = productID });

            // Each item carries AltMiktar, a count of its sub-rows in RestaurantUrunGrubuKalemAlt;
            // the insert below does not use it.
            var items = await _db.QueryAsync(@"
            SELECT K.*, 
                  (SELECT COUNT(*) 
                   FROM RestaurantUrunGrubuKalemAlt A(NOLOCK) 
                   WHERE A.UrunGrupID = K.UrunGrupID 
                     AND A.UstStokID = K.StokID) AltMiktar 
            FROM RestaurantUrunGrubuKalem K(NOLOCK) 
            WHERE AnaStok = 0 
              AND K.UrunGrupID = @UrunGrupID",
                new { UrunGrupID = menuGroupID });

            // Each row is inserted separately with no transaction here, so a failure partway
            // leaves the rows already inserted in place.
            foreach (var item in items)
            {
                // Every sub-row links to the parent item by KalemID, with Tip fixed to "Kalem" and
                // Aktif set to 1.
                await _db.ExecuteAsync(@"
                INSERT INTO RestaurantAdisyonKalemAlt 
                    (MasaID, AdisyonNo, KalemID, KalemAltID, Tip, Aktif) 
                VALUES
                    (@MasaID, @AdisyonNo, @KalemID, @KalemAltID, @Tip, 1)",
                    new
                    {
                        MasaID = tableID,
                        AdisyonNo = billNr,
                        KalemID = itemID,
                        KalemAltID = item.ID,
                        Tip = "Kalem"
                    });
            }
        }
    }
}
