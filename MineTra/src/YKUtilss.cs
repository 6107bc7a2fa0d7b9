/*
 * Builds a plain-text restaurant print from the database and sends it to a printer or to a preview
 * window. HizliMenuOnizleme parses the table and bill numbers and reads the header and items
 * through Oku. For the kitchen it lists quantities not yet printed, with their notes and options;
 * for the bill it lists prices, discounts and totals. It then draws the lines in Courier New over
 * as many pages as needed. Oku reuses the one command it is given, so the queries run one after
 * another on that command's connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;

namespace MineTra
{
    /// <summary>
    /// Prints a restaurant bill (IDRestaurantYazdir) or its kitchen order (IDRestaurantYazdirMutfak).
    /// </summary>
    public static class YKUtilss
    {
        /// <summary>Sends the prints to the test printer "PDF" instead of the default printer.</summary>
        public static bool TestPrint { get; set; }

        /// <summary>
        /// bilgi is "tableID|billNr#user"; the bill is read through sorgu (a command on the restaurant database).
        /// With yazdir false the print is shown in a preview window.
        /// </summary>
        public static void HizliMenuOnizleme(string bilgi, string tasarim, bool yazdir, SqlCommand sorgu, string kullanici, string sirketKodu)
        {
            // Splits on both separators, so "5|14713#admin" gives ["5", "14713", "admin"]. A
            // non-numeric table part makes int.Parse throw. A missing "#user" part throws only in
            // kitchen mode, where parcalar[2] is read.
            var parcalar = bilgi.Split('|', '#');
            int masaID = int.Parse(parcalar[0]);
            string adisyonNo = parcalar[1];
            bool mutfak = tasarim == "IDRestaurantYazdirMutfak";
            if (!mutfak && tasarim != "IDRestaurantYazdir")
                throw new ArgumentException("Bilinmeyen tasarım: " + tasarim);

            // When no header row matches, FirstOrDefault gives null and the ?? throws, so nothing
            // is printed.
            var ust = Oku(sorgu, masaID, adisyonNo, @"
                SELECT RM.MasaAdi, RU.AdisyonNo, RU.KayitTarihi, ISNULL(RU.Bakiye,0) Bakiye
                FROM RestaurantAdisyonUst RU
                LEFT JOIN RestaurantMasalar RM ON RM.ID = RU.MasaID
                WHERE RU.MasaID = @MasaID AND RU.AdisyonNo = @AdisyonNo").FirstOrDefault()
                ?? throw new Exception($"Adisyon bulunamadı: {masaID} / {adisyonNo}");
            // Reads only rows with Silindi = 0 and Aktarildi null or 0, in ID order, which is also
            // the print order.
            var kalemler = Oku(sorgu, masaID, adisyonNo, @"
                SELECT RK.ID, RK.StokIsim, RK.Miktar, ISNULL(RK.YazdirilanMiktar,0) YazdirilanMiktar, RK.Fiyat, RK.Tutar,
                       ISNULL(RK.Indirim,0) Indirim, ISNULL(RK.IndirimTutari,0) IndirimTutari, RK.Aciklama
                FROM RestaurantAdisyonKalem RK
                WHERE RK.MasaID = @MasaID AND RK.AdisyonNo = @AdisyonNo AND RK.Silindi = 0 AND ISNULL(RK.Aktarildi,0) = 0
                ORDER BY RK.ID");

            var satirlar = new List<string>
            {
                mutfak ? "MUTFAK SİPARİŞİ" : "ADİSYON",
                $"Masa: {ust["MasaAdi"]}   Adisyon No: {ust["AdisyonNo"]}",
                $"Tarih: {(mutfak ? DateTime.Now : ust["KayitTarihi"]):dd.MM.yyyy HH:mm}" + (mutfak ? $"   Garson: {parcalar[2]}" : ""),
                new string('-', 60)
            };
            if (mutfak)
            {
                var secenekler = Oku(sorgu, masaID, adisyonNo, @"
                    SELECT K.KalemID, CASE WHEN K.KalemAltIDDegisen IS NULL THEN GK.StokIsim ELSE GKAlt.StokIsim END StokIsim
                    FROM RestaurantAdisyonKalemAlt K
                    LEFT JOIN RestaurantUrunGrubuKalem GK ON K.KalemAltID = GK.ID
                    LEFT JOIN RestaurantUrunGrubuKalemAlt GKAlt ON K.KalemAltIDDegisen = GKAlt.ID
                    WHERE K.MasaID = @MasaID AND K.AdisyonNo = @AdisyonNo
                    ORDER BY K.ID");
                // Only items with something left to print appear. For example, Miktar 3 with
                // YazdirilanMiktar 1 prints "2 x" and the name, with the quantity right-aligned in
                // six characters. Fully printed items are skipped.
                foreach (var k in kalemler.Where(k => Sayi(k["YazdirilanMiktar"]) < Sayi(k["Miktar"])))
                {
                    satirlar.Add($"{Sayi(k["Miktar"]) - Sayi(k["YazdirilanMiktar"]),6:0.##} x {k["StokIsim"]}");
                    if (!string.IsNullOrWhiteSpace(k["Aciklama"] as string))
                        satirlar.Add($"         Not: {k["Aciklama"]}");
                    // Options come from one query for the whole bill and are matched to an item
                    // when KalemID equals the item's ID.
                    satirlar.AddRange(secenekler.Where(s => Convert.ToInt32(s["KalemID"]) == Convert.ToInt32(k["ID"]))
                        .Select(s => $"         + {s["StokIsim"]}"));
                }
            }
            else
            {
                decimal toplam = 0, indirim = 0, ikram = 0;
                foreach (var k in kalemler)
                {
                    decimal tutar = Sayi(k["Tutar"]);
                    // A 100 % discount counts as a treat: the whole line amount goes to ikram and
                    // its IndirimTutari is not added to indirim, so it is never subtracted twice.
                    bool ikramMi = Sayi(k["Indirim"]) == 100;
                    satirlar.Add($"{Sayi(k["Miktar"]),6:0.##} {k["StokIsim"],-26} {Sayi(k["Fiyat"]),10:#,##0.00} {tutar,10:#,##0.00}");
                    if (ikramMi)
                        satirlar.Add("         İKRAM");
                    else if (Sayi(k["IndirimTutari"]) > 0)
                        satirlar.Add($"         İndirim %{Sayi(k["Indirim"]):0.##}  -{Sayi(k["IndirimTutari"]):#,##0.00}");
                    toplam += tutar;
                    if (ikramMi) ikram += tutar; else indirim += Sayi(k["IndirimTutari"]);
                }
                satirlar.Add(new string('-', 60));
                satirlar.Add($"TOPLAM: {toplam:#,##0.00}");
                if (indirim > 0) satirlar.Add($"İNDİRİM: {indirim:#,##0.00}");
                if (ikram > 0) satirlar.Add($"İKRAM: {ikram:#,##0.00}");
                // Prints the smaller of the computed rest and the stored balance. For example,
                // toplam 100, indirim 10 and ikram 20 give 70, and with Bakiye 50 the print shows
                // 50.
                satirlar.Add($"KALAN: {Math.Min(toplam - indirim - ikram, Sayi(ust["Bakiye"])):#,##0.00}");
            }

            var doc = new PrintDocument { DocumentName = $"{tasarim} {adisyonNo}" };
            if (TestPrint)
                doc.PrinterSettings.PrinterName = "PDF";
            var font = new Font("Courier New", 9);
            int i = 0;
            // i lives outside the handler, so each page resumes at the first line not yet drawn,
            // while y restarts at the top margin. A line is drawn only if it fits fully above the
            // bottom margin, and HasMorePages asks for another page while lines remain.
            doc.PrintPage += (s, e) =>
            {
                float y = e.MarginBounds.Top, h = font.GetHeight(e.Graphics);
                for (; i < satirlar.Count && y + h < e.MarginBounds.Bottom; i++, y += h)
                    e.Graphics.DrawString(satirlar[i], font, Brushes.Black, e.MarginBounds.Left, y);
                e.HasMorePages = i < satirlar.Count;
            };
            if (yazdir)
                doc.Print();
            else
                new PrintPreviewDialog { Document = doc }.ShowDialog();
        }

        /// <summary>
        /// Treats DBNull as 0 so that nullable columns can be summed and compared.
        /// </summary>
        private static decimal Sayi(object o) => o == DBNull.Value ? 0 : Convert.ToDecimal(o);

        /// <summary>
        /// Replaces the command's text and parameters on every call and closes the reader before
        /// returning, so the next query can run on the same command. Each row becomes a dictionary
        /// keyed by column name, matched without regard to case.
        /// </summary>
        private static List<Dictionary<string, object>> Oku(SqlCommand sorgu, int masaID, string adisyonNo, string sql)
        {
            sorgu.CommandText = sql;
            sorgu.Parameters.Clear();
            sorgu.Parameters.AddWithValue("@MasaID", masaID);
            sorgu.Parameters.AddWithValue("@AdisyonNo", adisyonNo);
            var satirlar = new List<Dictionary<string, object>>();
            using (var r = sorgu.ExecuteReader())
                while (r.Read())
                {
                    var satir = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < r.FieldCount; i++)
                        satir[r.GetName(i)] = r.GetValue(i);
                    satirlar.Add(satir);
                }
            return satirlar;
        }
    }
}
