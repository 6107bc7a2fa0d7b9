/*
 * Loads the line items of one open bill on a table and maps each row into a BillItem for display.
 * A SQL query returns untyped Dapper rows, the mapping turns null columns into zero, false or the
 * default date, and the result is sorted and filtered in memory. The method reads the shared _db
 * connection held by the BillService partial class.
 */
#nullable disable
using Dapper;
using RenlaVia.Data.Models;

namespace RenlaVia.Data.Services;

public partial class BillService
{
    public async Task<IEnumerable<BillItem>> GetItemsAsync(
        int tableID,
        string billNr)
    {
        // A null bill number returns an empty sequence without running the query.
        if (billNr == null)
            return [];

        // The left join keeps lines whose stock record is missing. Deleted lines report zero price
        // and total, and only lines with Aktarildi null or 0 are returned. Saat is the HH:MM part
        // of the creation time (style 108). The payable quantity is derived as quantity minus
        // paid, so 3 ordered with 1 paid gives 2.
        var items = (await _db.QueryAsync("""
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
                    RK.IndirimTutari,
                    RK.IndirimliTutar,
                    RK.CariIskontoTutari,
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
                  AND RK.MasaID = @MasaID
                """, new { MasaID = tableID, AdisyonNo = billNr })).ToList();

        if (items == null)
            return [];

        // A 100 discount marks a treat. A line counts as printed once its printed quantity reaches
        // its quantity, so 2 of 2 is printed. Lines are sorted by edit time, with missing dates
        // becoming DateTime.MinValue and sorting first. Deleted lines are then kept only while not
        // fully printed, so a deleted line with 1 of 2 printed stays.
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
            Canceled = i.Iptal ?? false,
            Price = i.Fiyat ?? 0m,
            Total = i.Tutar ?? 0m,
            Amount = i.Tutar ?? 0m,
            TotalFormated = i.Tutar?.ToString("#,##0.00"),
            Discount = i.Indirim ?? 0m,
            DiscountAmount = i.IndirimTutari ?? 0m,
            DiscountAmountFormated = i.IndirimTutari > 0 ? i.IndirimTutari.ToString("#,##0.00") : null,
            IsTreat = i.Indirim == 100,
            UpdatedAt = i.DuzenlemeTarihi ?? default(DateTime),
            Description = i.Aciklama,
            CreatedBy = i.KayitYapanKullanici,
            CreateAt = i.KayitTarihi ?? default(DateTime),
            Hour = i.Saat,
            Deleted = i.Silindi,
            PaidAmount = i.OdenenMiktar ?? 0m,
            OutstandingAmount = i.OdenecekMiktar ?? 0m,
            VAT = i.KDV ?? 0m,
            PrintedQuantity = i.YazdirilanMiktar ?? 0m,
            IsMenu = i.Menu ?? false,
            IsPrinted = (i.YazdirilanMiktar ?? 0m) >= (i.Miktar ?? 0m),
        }).ToList().OrderBy(i => i.UpdatedAt).Where(i => !i.Deleted || !i.IsPrinted);
    }
}
