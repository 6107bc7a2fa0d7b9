using System.Data;
using Dapper;
using RenlaVia.Data.Models;

namespace RenlaVia.Data.Services;

public class PaymentService(IDbConnection db)
{
    /// <summary>
    /// Records the payment against the whole bill (RestaurantOdemeKaydet, no line), recalculates the
    /// bill, and closes it (freeing the table) when nothing remains to pay. The items are the lines the
    /// payment was asked for; the payment is not split over them.
    /// </summary>
    public async Task SavePaymentAsync(BillHeader header, Customer customer, IEnumerable<BillItem> items, PaymentInfo payment)
    {
        await db.ExecuteAsync(@"
            INSERT INTO RestaurantOdemeKaydet
                (MasaID, AdisyonNo, Tutar, OdemeTipi, BankaHesapID, CariID, KayitYapanKullanici, KayitTarihi)
            VALUES
                (@MasaID, @AdisyonNo, @Tutar, @OdemeTipi, @BankaHesapID, @CariID, @KayitYapanKullanici, @KayitTarihi)",
            new
            {
                MasaID = header.TableID,
                AdisyonNo = header.BillNr,
                Tutar = payment.Amount,
                OdemeTipi = (int)payment.PaymentType,
                BankaHesapID = payment.PaymentType == PaymentType.CreditCard ? payment.CreditCardID : null,
                CariID = customer.ID,
                KayitYapanKullanici = header.CreatedBy,
                KayitTarihi = DateTime.Now
            });

        var remaining = await new BillService(db).UpdateAmountAsync(header.TableID, header.BillNr);
        if (remaining <= 0)
        {
            await db.QueryAsync("p_RestaurantAdisyonKapat",
                new { tableID = header.TableID, billNr = header.BillNr },
                commandType: CommandType.StoredProcedure);
        }
    }

    public async Task<IEnumerable<BankAccount>> GetCreditCardAccountsAsync()
    {
        return (await db.QueryAsync(@"
            SELECT ID, HesapKodu, HesapAdi
            FROM BankaHesaplari
            WHERE HesapTuru = @HesapTuru
            ORDER BY HesapAdi", new { HesapTuru = "KrediKarti" }))
            .Select(r => new BankAccount { ID = r.ID, Code = r.HesapKodu, Name = r.HesapAdi })
            .ToList();
    }
}
