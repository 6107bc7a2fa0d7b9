/*
 * Loads the line items of the open bill on a restaurant table and maps them to BillItem objects.
 * The table's header is read first to get the bill number. The items query then filters rows by
 * that number and the table ID. The mapped list is sorted by last edit time, with deleted lines
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using RenlaVia.Data.Models;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        /// <summary>
        /// Returns an empty sequence when the table has no header or bill number. Otherwise the
        /// ordering and filtering run lazily over an already materialized list.
        /// </summary>
        public async Task<IEnumerable<BillItem>> GetItemsAsync(int tableID)
        {
            // The header must be read first because its BillNr is the only source of the
            // @AdisyonNo parameter.
            var header = await GetHeaderAsync(tableID);
            if (header?.BillNr == null)
            {
                return [];
            }

            // Only rows with Aktarildi null or 0 are read, and deleted rows report Fiyat and Tutar
            // as 0. OdenecekMiktar is Miktar minus OdenenMiktar, so 5 ordered with 2 paid gives 3.
            // OdenenMiktar2 separately sums the payment records for each item and is 0 when there
            // are none. Style 108 yields hh:mi:ss, and CHAR(5) keeps only "hh:mi".
            var items = (await _db.QueryAsync(@"
                SELECT 
                    RK.ID,
                    RK.MasaID,
                    RK.AdisyonNo,
                    RK.StokId,
                    RK.StokKod,
                    ISNULL(S.Menu,0) as Menu,
                    S.ReceteAnaMamulu,
                    RK.StokIsim,
                    Birim,
                    RK.Miktar,
                    RK.OdenenMiktar,
                    RK.Miktar - RK.OdenenMiktar OdenecekMiktar,
                    ISNULL((SELECT SUM(Miktar) 
                            FROM RestaurantOdemeKaydet(NOLOCK) 
                            WHERE RestaurantOdemeKaydet.KalemID = RK.ID), 0) OdenenMiktar2,
                    RK.IndirimTutari,
                    RK.IndirimliTutar,
                    RK.CariIskontoTutari,
                    RK.DuzenlemeYapanKullanici,
                    RK.DuzenlemeTarihi,
                    RK.Silindi,
                    CASE WHEN RK.Silindi = 1 THEN 0 ELSE Fiyat END Fiyat,
                    CASE WHEN RK.Silindi = 1 THEN 0 ELSE Tutar END Tutar,
                    Indirim,
                    Aciklama,
                    RK.KayitYapanKullanici,
                    RK.KayitTarihi,
                    convert(CHAR(5), RK.KayitTarihi, 108) Saat,
                    RK.Silindi,
                    ISNULL(YazdirilanMiktar,0) YazdirilanMiktar,
                    ISNULL(S.TeraziUrunu,0) Terazi,
                    S.KdvSatis KDV
                FROM RestaurantAdisyonKalem RK(NOLOCK)
                LEFT JOIN Stoklar S(NOLOCK) ON RK.StokID = S.StokID
                WHERE ISNULL(Aktarildi,0) = 0 
                  AND RK.AdisyonNo = @AdisyonNo 
                  AND RK.MasaID = @MasaID", new { MasaID = tableID, AdisyonNo = header.BillNr }))
                .ToList();

            if (items == null)
            {
                return [];
            }

            // IsPrinted holds once the printed quantity reaches the ordered one, so 2 printed of 3
            // is false. An Indirim of 100 marks a treat. The discount amount is formatted only
            // when it is above 0. A missing edit date becomes DateTime.MinValue, so those items
            // sort first. UpdatedBy falls back to the creator.
            return items.Select(i => new BillItem
            {
                ID = i.ID,
                TableID = i.MasaID,
                BillNr = i.AdisyonNo,
                ProductID = i.StokId,
                ProductCode = i.StokKod,
                ProductName = i.StokIsim,
                Uom = i.Birim,
                Quantity = i.Miktar ?? 0,
                QuantityInt = (int)i.Miktar,
                QuantityFormated = GetQuantityText(i.Miktar, i.OdenenMiktar2),
                Canceled = i.Iptal ?? false,
                Price = i.Fiyat ?? 0,
                Total = i.Tutar ?? 0,
                Amount = i.Tutar ?? 0,
                TotalFormated = i.Tutar?.ToString("#,##0.00"),
                Discount = i.Indirim ?? 0,
                DiscountAmount = i.IndirimTutari ?? 0,
                DiscountAmountFormated = i.IndirimTutari > 0 ? i.IndirimTutari.ToString("#,##0.00") : null,
                IsTreat = i.Indirim == 100,
                Description = i.Aciklama,
                CreatedBy = i.KayitYapanKullanici,
                CreateAt = i.KayitTarihi ?? default(DateTime),
                UpdatedAt = i.DuzenlemeTarihi ?? default(DateTime),
                UpdatedBy = i.DuzenlemeYapanKullanici ?? i.KayitYapanKullanici,
                Hour = i.Saat,
                Deleted = i.Silindi,
                PaidAmount = i.OdenenMiktar ?? 0,
                OutstandingAmount = i.OdenecekMiktar ?? 0,
                IsPrinted = (i.YazdirilanMiktar ?? 0.0M) >= (i.Miktar ?? 0.0M),
                PrintedQuantity = i.YazdirilanMiktar ?? 0.0M,
                VAT = i.KDV ?? 0.0M,
                IsMenu = i.Menu ?? false
            }).ToList().OrderBy(i => i.UpdatedAt).Where(i => !i.Deleted);
        }
    }
}
