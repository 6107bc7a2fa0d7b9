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
        IDbConnection ts;
        public MessageService(IDbConnection db)
        {
            ts = db;
        }
        public async Task<IEnumerable<MessageTime>> GetLatestMessageTimeAsync()
        {
            // Only bills marked open (Acik = 1) that have at least one message appear, newest
            // activity first.
            var x = await ts.QueryAsync(@"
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
            // The projection is lazy, so each enumeration re-runs the mapping over the buffered
            // rows.
            return x.Select(i =>
            {
                var liste = new MessageTime();
                liste.TableID = i.TableID;
                liste.BillNr = i.BillNr;
                liste.LatestMessageTime = i.LatestMessageTime;
                return liste;
            });
        }
        public async Task<Dictionary<string, MessageTime>> GetLatestMessageTimeDictionaryAsync()
        {
            var x = await ts.QueryAsync(@"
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
            foreach (var i in x)
            {
                // Keyed by bill number alone. Add throws if two open bills with messages share a
                // bill number on different tables.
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
            var x = await ts.QueryAsync(@"
            SELECT * FROM RestaurantMesajlar
            WHERE MasaID = @TableID AND AdisyonNo = @BillNr
            ORDER BY KayitTarihi DESC",
            new
            {
                TableID = tableID,
                BillNr = billNr,
            });
            return x.Select(i =>
            {
                var liste = new Message();
                liste.Timestamp = i.KayitTarihi;
                // Short time uses the server's current culture, so the format depends on where the
                // server runs.
                liste.TimestampText = ((DateTime)i.KayitTarihi).ToShortTimeString();
                // Message text goes out Base64-encoded as UTF-8 bytes, so any characters survive
                // transport. "Çay" becomes the five bytes 43 C3 87 61 79, sent as "w4dheQ=="
                // prefixed by "Q".
                liste.Content = Convert.ToBase64String(Encoding.UTF8.GetBytes(i.Mesaj));
                liste.TableID = tableID;
                liste.BillNr = billNr;
                liste.UserName = i.KullaniciAdi;
                return liste;
            });
        }
        public async Task SendAsync(Message message)
        {
            try
            {
                await ts.ExecuteAsync(@"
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
                // The notification flag is set only after the insert succeeds. The two statements
                // share no transaction, so a failure here leaves the message saved but the bill
                // unflagged.
                await ts.ExecuteAsync(@"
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
                // Rethrows after logging so callers still see the failure.
                throw;
            }
        }
    }
}
