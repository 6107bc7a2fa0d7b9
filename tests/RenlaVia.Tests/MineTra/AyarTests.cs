/*
 * Tests MineTra.Genel helpers that keep per-user form settings as rows in Belgeler and read
 * required-field rules from ZorunluAlanlar. Each helper is given a SqlCommand with empty text on
 * an ErpDb connection, plus a form key, a section name and a user number. Counts are checked with
 * direct SQL on the same database.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Data.SqlClient;
using MineTra.Genel;

namespace RenlaVia.Tests.Erp;

/// <summary>Per-user settings kept in the restaurant database: grid layouts, heights, required fields.</summary>
public class AyarTests
{
    /// <summary>
    /// Counts the Belgeler rows matching a raw SQL condition appended to the query.
    /// </summary>
    static long Rows(string where) => TestDb.Restaurant<long>("select count(*) from Belgeler where " + where);

    [Fact]
    public void GridLayoutIsSavedRestoredAndDeleted()
    {
        using var c = ErpDb.Open();
        var cmd = new SqlCommand("", c);
        var data = new DataTable();
        data.Columns.Add("StokKodu");
        data.Columns.Add("Miktar", typeof(decimal));
        using var grid = new GridControl { DataSource = data };
        var gv = (GridView)grid.MainView;
        // The layout is stored under the view's Name, which is the BelgeIsmi the counts check.
        gv.Name = "gvStok";
        gv.Columns["Miktar"].Width = 140;
        gv.Columns["Miktar"].VisibleIndex = 0;
        GridAyari.GridAyarKaydet(gv, "FrmStok", "Stok", cmd, 7);
        // Saving twice for user 7 leaves one row, so a save replaces that user's layout.
        GridAyari.GridAyarKaydet(gv, "FrmStok", "Stok", cmd, 7);
        Assert.Equal(1, Rows("BelgeIsmi = 'gvStok' and KayitYapanKullanici = 7"));

        gv.Columns["Miktar"].Width = 60;
        gv.Columns["Miktar"].VisibleIndex = 1;
        // User 8 has no saved layout, so loading leaves the width at 60.
        GridAyari.GridAyarYukle(gv, "FrmStok", "Stok", cmd, 8);
        Assert.Equal(60, gv.Columns["Miktar"].Width);
        GridAyari.GridAyarYukle(gv, "FrmStok", "Stok", cmd, 7);
        Assert.Equal(140, gv.Columns["Miktar"].Width);
        Assert.Equal(0, gv.Columns["Miktar"].VisibleIndex);

        // Deleting removes the row; loading afterwards leaves the columns as they are.
        GridAyari.GridAyarSil(gv, "FrmStok", "Stok", cmd, 7);
        Assert.Equal(0, Rows("BelgeIsmi = 'gvStok'"));
        gv.Columns["Miktar"].Width = 60;
        GridAyari.GridAyarYukle(gv, "FrmStok", "Stok", cmd, 7);
        Assert.Equal(60, gv.Columns["Miktar"].Width);
    }

    [Fact]
    public void HeightIs70UntilOneIsSavedAndThenTheLastSaved()
    {
        // Leftover rows are removed so the default applies at first.
        TestDb.Restaurant("DELETE FROM Belgeler WHERE BelgeTuru = 'FrmFatura'");
        using var c = ErpDb.Open();
        var cmd = new SqlCommand("", c);
        // With nothing saved the height is 70.
        Assert.Equal(70, KaydetYukseklikAyari.KaydetYukseklikAyariYukle("FrmFatura", "Fatura", cmd, 7));
        KaydetYukseklikAyari.KaydetYukseklikAyariKaydet(240, "FrmFatura", "Fatura", cmd, 7);
        // The later save overwrites the earlier one, leaving one row with 310; another user still
        // gets 70.
        KaydetYukseklikAyari.KaydetYukseklikAyariKaydet(310, "FrmFatura", "Fatura", cmd, 7);
        Assert.Equal(310, KaydetYukseklikAyari.KaydetYukseklikAyariYukle("FrmFatura", "Fatura", cmd, 7));
        Assert.Equal(70, KaydetYukseklikAyari.KaydetYukseklikAyariYukle("FrmFatura", "Fatura", cmd, 9));
        Assert.Equal(1, Rows("BelgeTuru = 'FrmFatura'"));
    }

    [Fact]
    public void RequiredFieldCheckFailsOnAnEmptyFieldAndPassesWhenFilled()
    {
        // txtYok is not on the form; the check still passes once txtStokKodu is filled, so absent
        // controls do not fail it.
        TestDb.Restaurant("INSERT INTO ZorunluAlanlar (Modul, KontrolIsmi) VALUES ('Stok Kart Kaydı', 'txtStokKodu'), ('Stok Kart Kaydı', 'txtYok')");
        using var c = ErpDb.Open();
        var cmd = new SqlCommand("", c);
        using var form = new Form();
        var panel = new Panel();
        // The text is only spaces, which counts as empty, and the box sits inside a panel, so the
        // search reaches nested controls.
        var box = new TextBox { Name = "txtStokKodu", Text = "  " };
        panel.Controls.Add(box);
        form.Controls.Add(panel);
        bool ok = true;
        // ErpDb.Answer runs the action, handles any dialog it opens and returns that dialog's
        // caption, or null when none opened.
        Assert.Equal("Uyarı", ErpDb.Answer(() => ok = ZorunluAlan.KontrolEt(ModulTipi.Stok, form, cmd), d => d.DialogResult = DialogResult.OK));
        Assert.False(ok);
        box.Text = "ST-001";
        Assert.Null(ErpDb.Answer(() => ok = ZorunluAlan.KontrolEt(ModulTipi.Stok, form, cmd), d => d.Close()));
        Assert.True(ok);
    }
}
