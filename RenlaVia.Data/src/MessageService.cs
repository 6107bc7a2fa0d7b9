/*
 * Reads and writes messages tied to a restaurant table and bill, using Dapper on one IDbConnection
 * supplied by the caller. Two queries report the time of the newest message for each table and
 * bill pair whose RestaurantAdisyonUst row has Acik = 1: one returns a sequence sorted newest
 * first, the other a dictionary keyed by bill number. GetAsync returns message text Base64-encoded
 * from UTF-8, and SendAsync expects that same encoding, decoding it before inserting and then
 * setting the bill's MesajBildirim flag.
 */
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public class MessageService
    {
        /// <summary>
        /// The connection is never opened, closed or disposed here, because Dapper opens a closed
        /// connection for each call.
        /// </summary>
        IDbConnection _db;
        public MessageService(IDbConnection db)
        {
            _db = db;
        }
        public async Task<IEnumerable<MessageTime>> GetLatestMessageTimeAsync()
        {
            // The inner join on both MasaID and AdisyonNo, filtered by RA.Acik = 1, drops messages
            // with no matching RestaurantAdisyonUst row where Acik = 1. MAX then gives one row per
            // table and bill pair.
            var rows = await _db.QueryAsync(@"
            SELECT 
                RM.MasaID AS TableID, 
	            RA.AdisyonNo AS BillNr,
                MAX(RM.KayitTarihi) AS LatestMessageTime
            FROM 
                dbo.RestaurantMesajlar AS RM
            INNER JOIN 
                dbo.RestaurantAdisyonUst AS RA ON RM.MasaID = RA.MasaID AND RM.AdisyonNo = RA.AdisyonNo
            WHERE 
                RA.Acik = 1 
            GROUP BY 
                RM.MasaID, RA.AdisyonNo
            ORDER BY 
                LatestMessageTime DESC;");
            // Select is deferred, so the fetched rows are mapped to MessageTime only when the
            // caller enumerates the result, and again on every enumeration.
            return rows.Select(i =>
            {
                var messageTime = new MessageTime();
                messageTime.TableID = i.TableID;
                messageTime.BillNr = i.BillNr;
                messageTime.LatestMessageTime = i.LatestMessageTime;
                return messageTime;
            });
        }
        public async Task<Dictionary<string, MessageTime>> GetLatestMessageTimeDictionaryAsync()
        {
            var rows = await _db.QueryAsync(@"
            SELECT 
                RM.MasaID AS TableID, 
	            RA.AdisyonNo AS BillNr,
                MAX(RM.KayitTarihi) AS LatestMessageTime
            FROM 
                dbo.RestaurantMesajlar AS RM
            INNER JOIN 
                dbo.RestaurantAdisyonUst AS RA ON RM.MasaID = RA.MasaID AND RM.AdisyonNo = RA.AdisyonNo
            WHERE 
                RA.Acik = 1 
            GROUP BY 
                RM.MasaID, RA.AdisyonNo
            ORDER BY 
                LatestMessageTime DESC;");
            Dictionary<string, MessageTime> dictionary = new();
            foreach (var i in rows)
            {
                // Add throws ArgumentException if two groups share a BillNr. The grouping allows
                // this when one bill number appears under two tables.
                dictionary.Add(i.BillNr, new MessageTime()
                {
                    TableID = i.TableID,
                    BillNr = i.BillNr,
                    LatestMessageTime = i.LatestMessageTime,
                });
            }
            return dictionary;
        }
        public async Task<IEnumerable<Message>> GetAsync(int tableID, string billNr)
        {
            var rows = await _db.QueryAsync(@"
            SELECT * FROM RestaurantMesajlar
            WHERE MasaID = @TableID AND AdisyonNo = @BillNr
            ORDER BY KayitTarihi DESC",
            new
            {
                TableID = tableID,
                BillNr = billNr,
            });
            // TimestampText uses the current culture's short time format. Mesaj is turned into
            // UTF-8 bytes and then Base64, so "Hi" becomes "SGk=".
            return rows.Select(i =>
            {
                var message = new Message();
                message.Timestamp = i.KayitTarihi;
                message.TimestampText = ((DateTime)i.KayitTarihi).ToShortTimeString();
                message.Content = Convert.ToBase64String(Encoding.UTF8.GetBytes(i.Mesaj));
                message.TableID = tableID;
                message.BillNr = billNr;
                message.UserName = i.KullaniciAdi;
                return message;
            });
        }
        public async Task SendAsync(Message message)
        {
            try
            {
                // FromBase64String throws FormatException for content that is not valid Base64,
                // before anything is written. The insert and the update are separate statements
                // with no transaction, so a failure in the update leaves the inserted row in
                // place.
                await _db.ExecuteAsync(@"
                INSERT INTO [dbo].[RestaurantMesajlar] 
                       (Mesaj, KayitTarihi, MasaID, AdisyonNo, KullaniciAdi) 
                VALUES (@Content, @Timestamp, @TableID, @BillNr, @UserName)",
                new
                {
                    Content = Encoding.UTF8.GetString(Convert.FromBase64String(message.Content)),
                    Timestamp = message.Timestamp,
                    TableID = message.TableID,
                    BillNr = message.BillNr,
                    UserName = message.UserName
                });
                // The WHERE clause matches on AdisyonNo alone, so every RestaurantAdisyonUst row
                // with this bill number is flagged, whatever its table.
                await _db.ExecuteAsync(@"
                UPDATE RestaurantAdisyonUst 
                SET MesajBildirim = 1 
                WHERE AdisyonNo = @BillNr",
                new
                {
                    BillNr = message.BillNr
                });
            }
            catch (Exception ex)
            {
                Logger.Write("Mesaj gönderim hatası: ");
                Logger.WriteException(ex);
                // A bare throw rethrows the same exception with its stack trace after logging, so
                // callers still see the failure.
                throw;
            }
        }
    }
}
