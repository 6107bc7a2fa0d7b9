/*
 * Drives printing end to end. InitializeAsync seeds a mobile user, an occupied table and a bill
 * with three lines, starts the REST API on a fixed port and logs in for a bearer token. Each test
 * then posts a print endpoint and reads the resulting PDF back as text. Print snapshots the PDF
 * folder, posts, waits for the CUPS queue to empty and expects exactly one new file, so nothing
 * else may print at the same time. The last test calls PrintServiceClient directly to check the
 * helper process's error answers, its restart and a very long job.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using RenlaVia.Api;
using RenlaVia.Data.Services;
using RenlaVia.Shared.Services;

namespace RenlaVia.Tests.Print;

/// <summary>
/// Bills and kitchen orders the server's way: over HTTP, printed by the helper that PrintServiceClient starts, read back
/// from the PDFs of the CUPS queue "PDF" (stubs/printers/start.sh).
/// </summary>
public class PrintTests : IAsyncLifetime
{
    /// <summary>
    /// The API under test listens on this port on the loopback address.
    /// </summary>
    private const int Port = 5097;
    /// <summary>
    /// The folder where the PDF queue's output is expected to appear.
    /// </summary>
    private const string PdfFolder = "/tmp/renlavia-pdf";
    private readonly HttpClient http = new() { BaseAddress = new Uri($"http://127.0.0.1:{Port}/api/") };
    private int table;
    private string billNr;

    public async Task InitializeAsync()
    {
        TestDb.Use();
        PrintServiceClient.TestPrint = true;
        TestDb.Flap("INSERT INTO Kullanici (KullaniciAdi, Parola, Adi, Soyadi) VALUES ('yazici', '7007', 'Yazı', 'Cı'); INSERT INTO MobilYetkiler (KullaniciAdi, MobilKullanici) VALUES ('yazici', 1)");
        // RETURNING ID yields the new table's ID, and the bill number is built from it, so table 7
        // gets bill "P7" and each run gets a bill number of its own.
        table = TestDb.Restaurant<int>("INSERT INTO RestaurantMasalar (MasaAdi, Dolu) VALUES ('Bahçe 9', 1) RETURNING ID");
        billNr = "P" + table;
        // Values for the @t and @b parameters of the seeding script below.
        var k = new { t = table, b = billNr };
        // stock IDs no other test's stock takes; Künefe (a treat) went to the kitchen already, one of the three Ayran too; Ayran comes with a menu option
        TestDb.Restaurant(@"INSERT INTO RestaurantAdisyonUst (MasaID, AdisyonNo) VALUES (@t, @b);
            INSERT INTO RestaurantAdisyonKalem (MasaID, AdisyonNo, StokID, StokIsim, Miktar, Fiyat, Tutar, Indirim, YazdirilanMiktar, Aciklama) VALUES
              (@t, @b, 90001, 'Mercimek Çorbası', 2, 45, 90, 0, 0, 'acısız'), (@t, @b, 90002, 'Ayran', 3, 15, 45, 0, 1, NULL), (@t, @b, 90003, 'Künefe', 1, 80, 80, 100, 1, NULL);
            INSERT INTO RestaurantUrunGrubuKalem (UrunGrupID, StokID, StokIsim) VALUES (1, 1, 'Patates Kızartması');
            INSERT INTO RestaurantAdisyonKalemAlt (MasaID, AdisyonNo, KalemID, KalemAltID)
              SELECT @t, @b, (SELECT ID FROM RestaurantAdisyonKalem WHERE MasaID = @t AND StokIsim = 'Ayran'), MAX(ID) FROM RestaurantUrunGrubuKalem;
            SELECT p_RestaurantAdisyonTutarGuncellePDA(@t, @b)", k);
        // The service starts only after the data it will print exists.
        await RestApi.StartAsync(Port);
        // The PIN 7007 belongs to the user seeded above.
        var login = await (await http.PostAsync("auth/login", new StringContent("{\"password\":\"7007\"}", Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
        // The access token is pulled out of the login JSON with a regex and sent as a Bearer
        // header on every later request.
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Regex.Match(login, "\"accessToken\":\"([^\"]+)\"").Groups[1].Value);
    }

    public async Task DisposeAsync() => await RestApi.StopAsync();

    [Fact]
    public async Task PrintOrdersPrintsTheNewLinesOnce()
    {
        // The soup has 2 of 2 unprinted, Ayran 2 of 3 (one was already printed) and Künefe none,
        // so the kitchen order holds 2 x soup and 2 x Ayran with its menu option, and no Künefe.
        var pdf = await Print($"bill/print-orders/{table}");
        Assert.Contains("2 x Mercimek Çorbası", pdf);
        Assert.Contains("Not: acısız", pdf);
        Assert.Contains("2 x Ayran", pdf);
        Assert.Contains("+ Patates Kızartması", pdf);
        Assert.DoesNotContain("Künefe", pdf);
        // Printing records the printed quantities, so no line still has anything unprinted.
        Assert.Equal(0, Unprinted());
        // A second print with nothing new answers 404 instead of printing an empty order.
        Assert.Equal(404, (int)(await http.PostAsync($"bill/print-orders/{table}", null)).StatusCode);
    }

    [Fact]
    public async Task ReprintOrdersPrintsEveryLineAgain()
    {
        // Every line is marked fully printed first, so the reprint must ignore the printed
        // quantities and list 2, 3 and 1 as ordered.
        TestDb.Restaurant("UPDATE RestaurantAdisyonKalem SET YazdirilanMiktar = Miktar WHERE MasaID = @table", new { table });
        var pdf = await Print($"bill/reprint-orders/{table}/{billNr}");
        Assert.Contains("2 x Mercimek Çorbası", pdf);
        Assert.Contains("3 x Ayran", pdf);
        Assert.Contains("1 x Künefe", pdf);
        Assert.Equal(0, Unprinted());
    }

    [Fact]
    public async Task PrintBillPrintsLinesAndTotals()
    {
        var pdf = await Print($"bill/print-bill/{table}/{billNr}");
        Assert.Contains("Mercimek Çorbası", pdf);
        // TOPLAM is 90 + 45 + 80 = 215. İKRAM is Künefe's 80 at a 100 percent discount, and KALAN
        // is 215 − 80 = 135, all formatted in the test's current culture.
        Assert.Contains($"TOPLAM: {215m:#,##0.00}", pdf);
        Assert.Contains($"İKRAM: {80m:#,##0.00}", pdf);
        Assert.Contains($"KALAN: {135m:#,##0.00}", pdf);
        // Printing the bill sets Yazdirildi on its header row.
        Assert.True(TestDb.Restaurant<bool>("SELECT Yazdirildi FROM RestaurantAdisyonUst WHERE MasaID = @table", new { table }));
    }

    /// <summary>
    /// The timeout caps the waits for the helper to end and start again.
    /// </summary>
    [Fact(Timeout = 60000)]
    public async Task HelperAnswersEachJobWithItsErrorAndIsStartedAgainWhenGone()
    {
        // XYZ is not a valid design code, so the helper answers with an error text instead of
        // printing, which proves a helper is reachable.
        Assert.Equal("Geçersiz tasarım: XYZ", await PrintServiceClient.PrintAsync(table, billNr, "", "XYZ", false));
        // a helper that has gone is started again
        Run("pkill", "-KILL -f RenlaVia.Print.exe");
        // Polls pgrep up to 50 times, 100 ms apart (about 5 s at most), until no matching process
        // is left and the output is empty.
        for (int i = 0; i < 50 && Run("pgrep", "-f RenlaVia.Print.exe") != ""; i++)
            await Task.Delay(100);
        // The same answer again means PrintServiceClient started a new helper.
        Assert.Equal("Geçersiz tasarım: XYZ", await PrintServiceClient.PrintAsync(table, billNr, "", "XYZ", false));

        // a job longer than the helper's buffer (a SQL login with a long password) is read whole
        Settings.Instance.DbSettings = new DbSettings { Server = ".", Database = "RESTAURANT", User = "postgres", Password = string.Concat(Enumerable.Repeat("Uzun-Parola-", 40)) };
        Settings.Instance.DbSettings.UpdateConnectionString();
        Assert.Equal("Geçersiz tasarım: XYZ", await PrintServiceClient.PrintAsync(table, billNr, "", "XYZ", false));
        // a database that cannot be opened is answered with its error, and the helper goes on
        Settings.Instance.DbSettings = new DbSettings { Server = ".", Database = "YOK", Trusted = true };
        Settings.Instance.DbSettings.UpdateConnectionString();
        // Opening database YOK fails, and the answer is that error text naming "YOK" instead of
        // the design error.
        Assert.Contains("\"YOK\"", await PrintServiceClient.PrintAsync(table, billNr, "", "XYZ", false));
        // Restores the test database settings, and the next answer shows the helper still serves
        // jobs.
        TestDb.Use();
        Assert.Equal("Geçersiz tasarım: XYZ", await PrintServiceClient.PrintAsync(table, billNr, "", "XYZ", false));
    }

    /// <summary>
    /// Counts this table's lines whose YazdirilanMiktar is still below Miktar.
    /// </summary>
    private int Unprinted() =>
        TestDb.Restaurant<int>("SELECT COUNT(*) FROM RestaurantAdisyonKalem WHERE MasaID = @table AND YazdirilanMiktar < Miktar", new { table });

    /// <summary>Posts url (expecting 204), waits for CUPS to finish and returns the text of the one new PDF.</summary>
    private async Task<string> Print(string url)
    {
        var before = Directory.GetFiles(PdfFolder);
        var response = await http.PostAsync(url, null);
        // Status and body are compared as one string, so a failed call shows its body in the
        // assertion message; only 204 with an empty body passes.
        Assert.Equal("204 ", $"{(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
        // Polls lpstat -o up to 100 times, 200 ms apart (about 20 s), until the queue lists no
        // jobs.
        for (int i = 0; i < 100 && Run("lpstat", "-o") != ""; i++)
            await Task.Delay(200);
        // Exactly one file must be new since the snapshot; none or two fail the test.
        var pdf = Assert.Single(Directory.GetFiles(PdfFolder).Except(before));
        // With "-" as the output, pdftotext writes the extracted text to standard output, which
        // Run returns.
        return Run("pdftotext", $"\"{pdf}\" -");
    }

    private static string Run(string file, string args)
    {
        // UseShellExecute must be false for standard output to be redirected and read here.
        using var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
        // Reading to the end before WaitForExit stops a full output pipe from blocking the child.
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        // Trimmed, so a tool that prints nothing compares equal to "".
        return output.Trim();
    }
}
