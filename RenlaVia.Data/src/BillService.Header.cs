/*
 * Loads the header of the open bill on a restaurant table and maps it into a BillHeader. One query
 * reads the bill columns, the customer's discount and item figures summed or counted from the
 * bill's item rows. When no open bill is found, the caller gets null.
 */
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.Requests;
using RenlaVia.Shared.Results;
using RenlaVia.Shared.Results.Service;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        /// <summary>
        /// A row comes back only when the table is flagged occupied and has a bill that is open,
        /// not deleted and not canceled. If several bills match, only the first row returned is
        /// used.
        /// </summary>
        public async Task<BillHeader> GetHeaderAsync(int tableID)
        {
            // Only non-deleted items are counted. IndirimliBakiye leaves out items whose Indirim
            // is 100 or more; for example, items of 50 and 40 with discount amounts of 10 and 0
            // give 80. It is null when no item qualifies. YazdirilacakKalemSayisi counts items
            // whose printed quantity is below their quantity. CariIskonto is null when no customer
            // row matches.
            var row = await _db.QueryFirstOrDefaultAsync(@"
            SELECT 
                RM.MasaAdi,
                RU.*,
                (SELECT ISNULL(Iskonto1,0) 
                 FROM Cariler C(NOLOCK) 
                 WHERE C.CariID = RU.CariID) 
                AS CariIskonto,
                (SELECT SUM(Tutar) - SUM(IndirimTutari)
                 FROM dbo.RestaurantAdisyonKalem
                 WHERE MasaID = @MasaID
                   AND AdisyonNo = RU.AdisyonNo
                   AND Silindi = 0
                   AND Indirim < 100) 
                AS IndirimliBakiye,
                (SELECT COUNT(*)
                 FROM dbo.RestaurantAdisyonKalem
                 WHERE MasaID = @MasaID
                   AND AdisyonNo = RU.AdisyonNo
                   AND Silindi = 0) 
                AS KalemSayisi,
                (SELECT COUNT(*)
                 FROM dbo.RestaurantAdisyonKalem
                 WHERE MasaID = @MasaID
                   AND AdisyonNo = RU.AdisyonNo
                   AND Silindi = 0
                   AND YazdirilanMiktar < Miktar) 
                AS YazdirilacakKalemSayisi
            FROM RestaurantMasalar RM(NOLOCK)
            LEFT JOIN RestaurantAdisyonUst RU(NOLOCK) ON RM.ID = RU.MasaID
            WHERE RM.ID = @MasaID 
              AND RU.Acik = 1
              AND RU.Silindi = 0
              AND RU.IptalEdildi = 0
              AND RU.MasaID = @MasaID
              AND ISNULL(RM.Dolu, 0) = 1", new {MasaID = tableID });
            
            // Null here means the table has no open bill, and callers must handle it.
            if (row is null) return null;

            // The row is dynamic, so a column missing from RU.* surfaces only at runtime; null
            // columns take defaults, such as one person and zero amounts.
            // Remaining is the lower of the discounted item sum and the stored balance, for
            // example 80 when those are 80 and 95. Item counts of zero become null.
            return new BillHeader()
            {
                BillID = row.ID,
                BillNr = row.AdisyonNo,
                TableID = row.MasaID,
                TableName = row.MasaAdi,
                CustomerID = row.CariID,
                CustomerCode = row.CariKod,
                CustomerName = row.CariIsim,
                CustomerAddress = row.CariAdres,

                Description = row.Aciklama,
                NumberOfPeople = row.KisiSayisi ?? 1,
                CreatedAt = row.KayitTarihi,
                CreatedBy = row.KayitYapanKullanici,
                Canceled = row.IptalEdildi ?? false,
                Deleted = row.Silindi ?? false,
                Total = row.Tutar ?? 0,
                Remaining = Math.Min(row.IndirimliBakiye ?? 0, row.Bakiye ?? 0),
                Printed = row.Yazdirildi ?? false,
                WaiterFee = row.Garsoniye ?? 0,
                WaiterCalled = row.GarsonCagirildi ?? false,
                BillRequested = row.HesapIstendi ?? false,
                Approved = row.Onaylandi ?? false,
                CustomerDiscount = row.CariIskonto ?? 0,
                ItemCount = row.KalemSayisi == 0 ? null : row.KalemSayisi,
                PrintItemCount = row.YazdirilacakKalemSayisi == 0 ? null : row.YazdirilacakKalemSayisi,
            };
        }
    }
}
