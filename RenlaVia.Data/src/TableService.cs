/*
 * Reads restaurant tables and their groups through Dapper and maps each row onto a Table or
 * TableGroup model. It can also add temporary tables of type 'S'. All methods share the one
 * connection given to the constructor, and GetAllAsync passes that connection on to ParamService
 * and MessageService. GetAllAsync joins each undeleted table of type 'M' or 'S' to its current
 * bill and computes totals and kitchen print state in subqueries. It then adds the idle-warning
 * minutes and the latest message times. SearchAsync runs a lighter form of the same query,
 * filtered by name.
 */
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public class TableService
    {
        /// <summary>
        /// Every query in this class and in the services built in GetAllAsync runs on this
        /// connection; the class never opens, closes or disposes it.
        /// </summary>
        IDbConnection _db;
        public TableService(IDbConnection db)
        {
            _db = db;
        }

        /// <summary>
        /// Returns only GrupKodlari rows whose Tur is 'RestaurantMasaKategori', sorted by GrupIsim;
        /// the projection runs when the caller enumerates the result.
        /// </summary>
        public async Task<IEnumerable<TableGroup>> GetGroupsAsync()
        {
            return from r in await _db.QueryAsync(@"
            SELECT GrupKodID, GrupKod, GrupIsim 
            FROM GrupKodlari (NOLOCK) 
            WHERE Tur = 'RestaurantMasaKategori' 
            ORDER BY GrupIsim")
                   select new TableGroup()
                   {
                       // GrupKodID becomes ID, GrupKod becomes Name and GrupIsim becomes
                       // Description.
                       ID = r.GrupKodID,
                       Name = r.GrupKod,
                       Description = r.GrupIsim,
                   };
        }

        public async Task<IEnumerable<Table>> GetAllAsync()
        {
            try
            {
                // In this query the alias Tutar holds the bill header balance (0 when there is no
                // bill), and Bakiye holds the sum of undeleted lines with Indirim below 100, minus
                // their discounts. MutfakYazdirildi is 0 while any undeleted line has Miktar above
                // YazdirilanMiktar, else 1. A table with no bill matches no lines, so it gets 1.
                var rows = await _db.QueryAsync(@"
                SELECT DISTINCT
                    M.ID,
                    M.GrupKodID,
                    GK.GrupKod,
                    M.Tip,
                    M.MasaAdi,
                    M.Dolu,
                    RU.CariIsim,
                    ISNULL(RU.KisiSayisi, 1) KisiSayisi, 
                    RU.ID AdisyonID,
                    RU.AdisyonNo,
                    RU.KayitTarihi, 
                    RU.KayitYapanKullanici Garson,
                    ISNULL(RU.Bakiye, 0) AS Tutar,
                   (SELECT SUM(Tutar) - SUM(IndirimTutari) as CorrectedTotal
                        FROM dbo.RestaurantAdisyonKalem
                        WHERE MasaID = M.ID
                          AND AdisyonNo = RU.AdisyonNo
                          AND Silindi = 0
                          AND Indirim < 100) AS Bakiye,
                    ISNULL(RU.Yazdirildi, 0) AdisyonYazdirildi, 
                   (SELECT CASE WHEN EXISTS (
                        SELECT RK.Miktar - RK.YazdirilanMiktar 
                        FROM RestaurantAdisyonKalem RK(NOLOCK)
                        WHERE RK.MasaID = RU.MasaID
                          AND RK.AdisyonNo = RU.AdisyonNo
                          AND RK.Miktar - RK.YazdirilanMiktar > 0 AND RK.Silindi = 0) 
                        THEN 0
                        ELSE 1
                    END) AS MutfakYazdirildi,
                   (SELECT TOP 1 DuzenlemeTarihi
                        FROM RestaurantAdisyonKalem
                        WHERE MasaID = M.ID
                          AND AdisyonNo = RU.AdisyonNo
                          AND Silindi = 0
                        ORDER BY DuzenlemeTarihi DESC) AS SonDegisiklikTarihi,
                   (SELECT TOP 1 DuzenlemeYapanKullanici
                        FROM RestaurantAdisyonKalem
                        WHERE MasaID = M.ID
                          AND AdisyonNo = RU.AdisyonNo
                          AND Silindi = 0
                        ORDER BY DuzenlemeTarihi DESC) AS SonDegisiklikYapan
                FROM RestaurantMasalar M(NOLOCK)
                LEFT JOIN GrupKodlari GK ON GK.GrupKodID = M.GrupKodID
                LEFT JOIN RestaurantAdisyonUst RU(NOLOCK) ON M.AdisyonID = RU.ID
                WHERE M.Silindi = 0 AND M.Tip IN ('M', 'S') 
                ORDER BY M.GrupKodID, M.MasaAdi, RU.AdisyonNo DESC").ConfigureAwait(false);

                // Materializes the rows so the mapping below works on a list.
                List<dynamic> tables = [.. rows];
                // Read once and copied into every Table, so all tables share the same idle
                // threshold.
                int warningMinutes = await new ParamService(_db).GetIdleTableMinutes().ConfigureAwait(false);

                var result = tables.Select(r => new Table()
                {
                    ID = r.ID,
                    Name = r.MasaAdi,
                    GroupID = r.GrupKodID == null ? 0 : r.GrupKodID,
                    GroupName = r.GrupKod == null ? "Sanal" : r.GrupKod,
                    Occupied = r.Dolu,
                    PersonCount = Math.Max((int)r.KisiSayisi, 1),
                    OpenedAt = r.KayitTarihi,
                    BillID = r.AdisyonID,
                    BillNr = r.Dolu ? r.AdisyonNo : null,
                    BillAmount = Math.Min(r.Bakiye ?? 0, r.Tutar ?? 0),
                    BillAmountFormated = Math.Min(r.Bakiye ?? 0, r.Tutar ?? 0).ToString("#,##0.00") ?? "",
                    IsPrinted = r.MutfakYazdirildi == 1,
                    IsBillPrinted = r.AdisyonYazdirildi,
                    IsOpen = r.Dolu,
                    Type = r.Tip,
                    LastUpdate = r.SonDegisiklikTarihi ?? r.KayitTarihi,
                    LastUpdateBy = r.SonDegisiklikYapan,
                    WarningMinutes = warningMinutes,
                    User = r.Garson
                }).ToList();

                // The dictionary is keyed by bill number, and a null result leaves every table's
                // message fields unset.
                var messageTimes = await new MessageService(_db).GetLatestMessageTimeDictionaryAsync().ConfigureAwait(false);

                if (messageTimes != null)
                {
                    foreach (var table in result)
                    {
                        // Tables whose bill number is not a key are skipped. A null BillNr is
                        // looked up as an empty string.
                        if (!messageTimes.ContainsKey(table.BillNr ?? ""))
                            continue;

                        var message = messageTimes[table.BillNr];
                        table.LatestMessageTime = message.LatestMessageTime;
                        // The matched entry's BillNr overwrites the table's own value.
                        table.BillNr = message.BillNr;
                    }
                }

                return result;
            }
            catch (System.Exception ex)
            {
                // Logs the failure, then rethrows with `throw;` so the caller still gets the
                // original exception and stack trace.
                Logger.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a temporary table of type 'S' and returns its ID. It fails when an undeleted
        /// temporary 'S' table with the same name already exists.
        /// </summary>
        public async Task<int> CreateVirtualAsync(string name)
        {
            var existing = await _db.QuerySingleOrDefaultAsync(
                    @"
            SELECT TOP(1) * 
            FROM [dbo].[RestaurantMasalar] 
            WHERE MasaAdi = @MasaAdi AND Gecici = 1 AND Tip = 'S' AND Silindi = 0",
                    new { MasaAdi = name }
                );

            // A duplicate name stops the insert and throws an ArgumentException, so nothing is
            // written.
            if (existing != null)
            {
                throw new System.ArgumentException("Bu sanal masa zaten var!");
            }

            // Only MasaAdi, Gecici and Tip are set here; the other columns take whatever the table
            // supplies.
            await _db.ExecuteAsync(
                @"
            INSERT INTO [dbo].[RestaurantMasalar] (MasaAdi, Gecici, Tip) 
            VALUES (@MasaAdi, @Gecici, @Tip)",
                new { MasaAdi = name, Gecici = true, Tip = "S" }
            );

            // Deleted tables of the same name are left out, as in the check above, so the new
            // row's ID comes back.
            return await _db.QuerySingleAsync<int>(
                @"
            SELECT TOP(1) ID 
            FROM [dbo].[RestaurantMasalar] 
            WHERE MasaAdi = @MasaAdi AND Gecici = 1 AND Tip = 'S' AND Silindi = 0",
                new { MasaAdi = name }
            );
        }


        /// <summary>
        /// Matches table names by substring under Turkish_CI_AI, which ignores case and accents. An
        /// empty name gives '%%' and matches every undeleted 'M' or 'S' table.
        /// </summary>
        public async Task<IEnumerable<Table>> SearchAsync(string name)
        {
            return from r in await _db.QueryAsync(@"
            SELECT DISTINCT
                M.ID,
                M.GrupKodID,
                M.Tip,
                M.MasaAdi,
                M.Dolu,
                RU.CariIsim,
                ISNULL(RU.KisiSayisi, 1) KisiSayisi, 
                RU.ID AdisyonID,
                RU.AdisyonNo,
                RU.KayitTarihi, 
                RU.KayitYapanKullanici Garson,
                ISNULL(RU.Bakiye, 0) AS Tutar,
                (SELECT SUM(Tutar) - SUM(IndirimTutari) as CorrectedTotal
                    FROM dbo.RestaurantAdisyonKalem
                    WHERE MasaID = M.ID
                        AND AdisyonNo = RU.AdisyonNo
                        AND Silindi = 0
                        AND Indirim < 100) AS Bakiye,
                ISNULL(RU.Yazdirildi, 0) AdisyonYazdirildi, 
                (SELECT CASE WHEN EXISTS (
                    SELECT RK.Miktar - RK.YazdirilanMiktar 
                    FROM RestaurantAdisyonKalem RK(NOLOCK)
                    WHERE RK.MasaID = RU.MasaID
                        AND RK.AdisyonNo = RU.AdisyonNo
                        AND RK.Miktar - RK.YazdirilanMiktar > 0 AND RK.Silindi = 0) 
                    THEN 0
                    ELSE 1
                END) AS MutfakYazdirildi
            FROM RestaurantMasalar M(NOLOCK)
            LEFT JOIN RestaurantAdisyonUst RU(NOLOCK) ON M.AdisyonID = RU.ID
            WHERE M.Silindi = 0 AND M.Tip IN ('M', 'S')
              AND M.MasaAdi COLLATE Turkish_CI_AI LIKE '%' + @Name + '%'
            ORDER BY M.GrupKodID, M.MasaAdi", new { Name = name })
                   select new Table()
                   {
                       // Unlike GetAllAsync, BillNr is kept whether or not the table is occupied.
                       // BillAmount uses only the line sum, without the header balance. No group
                       // name, last-update data, warning minutes or message times are set. A null
                       // KisiSayisi gives PersonCount 1.
                       ID = r.ID,
                       Name = r.MasaAdi,
                       GroupID = r.GrupKodID ?? 0,
                       Occupied = r.Dolu,
                       PersonCount = r.KisiSayisi != null ? Math.Max((int)r.KisiSayisi, 1) : 1,
                       OpenedAt = r.KayitTarihi,
                       BillID = r.AdisyonID,
                       BillNr = r.AdisyonNo,
                       BillAmount = r.Bakiye ?? 0,
                       BillAmountFormated = r.Bakiye?.ToString("#,##0.00") ?? "",
                       IsPrinted = r.MutfakYazdirildi == 1,
                       User = r.Garson
                   };
        }
    }
}
