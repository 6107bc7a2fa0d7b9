/*
 * Checks three MineTra pieces on their own: YKDataSet's GetFieldDisplayName, how YKTarih boxes on
 * a shown form react to losing focus, and PerformansKontrolAraci.Write appending to a text file in
 * the working directory. Each test that changes process-wide state, the thread culture or the
 * current directory, puts it back in a finally block so later tests run unaffected.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using MineTra;

namespace RenlaVia.Tests.Erp;

/// <summary>YKDataSet's field names, the YKTarih date box, the performance log.</summary>
public class KontrolTests
{
    [Fact]
    public void YKDataSetHidesIDFieldsAndSpacesNames()
    {
        var ds = new YKDataSet();
        // A field whose name ends in ID gets null, so it is not shown; the two-part path on the
        // next line is hidden as well.
        Assert.Null(ds.GetFieldDisplayName(new[] { "KullaniciID" }));
        Assert.Null(ds.GetFieldDisplayName(new[] { "StokBirimleri", "Birim" }));
        // Only the last part of the path is used, and each capital letter starts a new word:
        // KayitYapanKullanici becomes "Kayit Yapan Kullanici".
        Assert.Equal("Kayit Yapan Kullanici", ds.GetFieldDisplayName(new[] { "Faturalar", "KayitYapanKullanici" }));
        Assert.Equal("Stok Kodu", ds.GetFieldDisplayName(new[] { "StokKodu" }));
    }

    [Fact]
    public void YKTarihFillsTodayOnLeavingAnEmptyBoxUnlessItMayStayEmpty()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        // The date boxes are exercised under the tr-TR culture, and the old culture is restored in
        // finally.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
        try
        {
            using var form = new System.Windows.Forms.Form();
            var tarih = new YKTarih();
            var bos = new YKTarih { BosGecilebilsin = true };
            form.Controls.Add(tarih);
            form.Controls.Add(bos);
            // Showing the form gives the boxes their handles before their leave handling runs.
            form.Show();
            // OnLeave is protected on Control, so reflection raises a leave without moving the
            // focus.
            var leave = typeof(System.Windows.Forms.Control).GetMethod("OnLeave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            leave.Invoke(tarih, new object[] { EventArgs.Empty });
            leave.Invoke(bos, new object[] { EventArgs.Empty });
            Assert.Equal(DateTime.Today, tarih.DateTime.Date);
            // With BosGecilebilsin set, the empty box stays empty instead of getting today's date.
            Assert.Null(bos.EditValue);
        }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void PerformanceLogAppendsALine()
    {
        var dir = Environment.CurrentDirectory;
        // A fresh folder under the temp path, named with a new Guid, so the log starts empty and
        // is removed along with the folder.
        var tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mt-perf-" + Guid.NewGuid())).FullName;
        // The log is read from this folder, so Write is expected to write relative to the current
        // directory.
        Environment.CurrentDirectory = tmp;
        try
        {
            PerformansKontrolAraci.Write("rapor açıldı");
            PerformansKontrolAraci.Write("rapor kapandı");
            var log = File.ReadAllText(Path.Combine(tmp, "ContosoPerformansAnaliz.txt"));
            Assert.True(log.IndexOf("rapor açıldı") < log.IndexOf("rapor kapandı"));
            // Each entry is expected as a line of "+", one to three digits, a colon and a space,
            // with the message on the next line.
            Assert.Matches(@"\+\d{1,3}: \r\nrapor açıldı", log);
        }
        finally { Environment.CurrentDirectory = dir; Directory.Delete(tmp, true); }
    }
}
