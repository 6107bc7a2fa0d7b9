/*
 * Drives the free-report wizard the way a user would: pick a view, then columns, then totals, then
 * constraints, and run or save the report. Private controls are reached with ErpDb.Field, bar
 * buttons with ErpDb.BarItem, and dialogs are answered through ErpDb.Answer. Saved reports are
 * rows of SerbestRapor, loaded again through the txtRaporListesi drop-down of a newly opened form,
 * and the form's Tag holds the current report id. The last test saves reports from one form and
 * reloads them in another on the same connection.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Microsoft.Data.SqlClient;
using MineTra;
using MineTra.Genel;
using MineTra.MyClass;
using MineTra.MyControls;

namespace RenlaVia.Tests.Erp;

/// <summary>The free-report wizard on the restaurant database, as a user of the ERP steps through it.</summary>
public class FrmSerbestRaporTests
{
    const string User = "mt_rapor";

    static FrmSerbestRapor Open(SqlConnection c)
    {
        // ErpDb.SalesView is called before the form is built and shown, and the wizard then offers
        // mt_satis.
        ErpDb.SalesView();
        var form = new FrmSerbestRapor(new SqlCommand("", c), new SirketBilgileri { KullaniciAdi = User });
        form.Show();
        return form;
    }

    /// <summary>
    /// Reduces a list of YKKolon items to their column names, in list order.
    /// </summary>
    static string[] Names(System.Collections.IEnumerable items) => items.Cast<YKKolon>().Select(k => k.KolonIsmi).ToArray();

    /// <summary>Chooses the sales view and all its columns and goes on to the constraint page.</summary>
    static void ChooseAll(FrmSerbestRapor form)
    {
        form.LVViewListesi.SelectedItem = "mt_satis";
        ErpDb.Field<SimpleButton>(form, "btnIlerle1").PerformClick();
        // Every column is selected before moving on, so the totals page offers all numeric
        // columns.
        for (int i = 0; i < form.LVKolonlar.Items.Count; i++) form.LVKolonlar.SetSelected(i, true);
        ErpDb.Field<SimpleButton>(form, "btnIlerle2").PerformClick();
        for (int i = 0; i < form.LVToplamlar.Items.Count; i++) form.LVToplamlar.SetSelected(i, true);
        ErpDb.Field<SimpleButton>(form, "btnIlerle3").PerformClick();
    }

    static void AddConstraint(FrmSerbestRapor form, string column, string op, string value)
    {
        // The column is chosen by its name among the YKKolon items of txtKolonlar, then operator
        // and value are set before btnKisitEkle.
        var columns = ErpDb.Field<ComboBoxEdit>(form, "txtKolonlar");
        columns.SelectedItem = columns.Items.Cast<YKKolon>().Single(k => k.KolonIsmi == column);
        ErpDb.Field<ComboBoxEdit>(form, "txtOperator").SelectedItem = op;
        ErpDb.Field<TextEdit>(form, "txtDeger").Text = value;
        ErpDb.Field<SimpleButton>(form, "btnKisitEkle").PerformClick();
    }

    [Fact]
    public void WizardListsViewsAndColumnsAndOffersOnlyNumberColumnsAsTotals()
    {
        using var c = ErpDb.Open();
        using var form = Open(c);
        Assert.Contains("mt_satis", form.LVViewListesi.Items.Cast<string>());
        form.LVViewListesi.SelectedItem = "mt_satis";
        // Columns follow the view's order, and each is typed as a YKKolonTipi.
        Assert.Equal(new[] { "urun", "adet", "tutar", "tarih", "aktif" }, Names(form.LVKolonlar.Items));
        var kinds = form.LVKolonlar.Items.Cast<YKKolon>().ToDictionary(k => k.KolonIsmi);
        Assert.Equal(YKKolonTipi.Nvarchar, kinds["urun"].KolonTipi);
        Assert.Equal(YKKolonTipi.Datetime, kinds["tarih"].KolonTipi);
        Assert.Equal(YKKolonTipi.Bit, kinds["aktif"].KolonTipi);
        ChooseAll(form);
        // Only the numeric columns adet and tutar are offered as totals.
        Assert.Equal(new[] { "adet", "tutar" }, Names(form.LVToplamlar.Items));
        // After ChooseAll the wizard stands on tab index 3, the constraint page.
        Assert.Equal(3, ErpDb.Field<XtraTabControl>(form, "xtraTabControl1").SelectedTabPageIndex);
    }

    [Fact]
    public void ConstraintsAreAddedNumberedAndRemoved()
    {
        using var c = ErpDb.Open();
        using var form = Open(c);
        ChooseAll(form);
        AddConstraint(form, "urun", "Eşit", "Elma");
        AddConstraint(form, "adet", "Büyük", "2");
        AddConstraint(form, "tutar", "Küçük", "100");
        // Constraints are numbered 1, 2 and 3 in Sira in the order they were added.
        Assert.Equal(new object[] { 1, 2, 3 }, form.dtkisit.Rows.Cast<DataRow>().Select(r => r["Sira"]).ToArray());
        Assert.Equal("adet", ((YKKolon)form.dtkisit.Rows[1]["Kolon"]).KolonIsmi);
        Assert.Equal("Büyük", form.dtkisit.Rows[1]["Operator"]);
        ErpDb.Field<GridView>(form, "gvKisit").FocusedRowHandle = 1;
        // simpleButton1 removes the focused constraint, here row 1 on adet.
        ErpDb.Field<SimpleButton>(form, "simpleButton1").PerformClick();
        Assert.Equal(new[] { "urun", "tutar" }, form.dtkisit.Rows.Cast<DataRow>().Select(r => (string)r["KolonIsmi"]).ToArray());
        // Deselecting the column urun clears every constraint, including the one on tutar.
        form.LVKolonlar.SetSelected(0, false);
        Assert.Empty(form.dtkisit.Rows);
    }

    [Fact]
    public void ReportRunsTheBuiltQueryWithEachOperatorAndShowsRowsAndSums()
    {
        using var c = ErpDb.Open();
        using var form = Open(c);
        ChooseAll(form);
        // One constraint per operator, on text, number, date and bit columns; only the rows named
        // Elma and Elmalı pass them all.
        AddConstraint(form, "urun", "İçerisinde Ara", "lm");
        AddConstraint(form, "urun", "Eşit Değil", "Elmas");
        AddConstraint(form, "adet", "Büyük", "2");
        AddConstraint(form, "tutar", "Küçük", "100");
        AddConstraint(form, "tarih", "Eşit", "2024-01-10");
        AddConstraint(form, "aktif", "Eşit", "1");
        ErpDb.Field<SimpleButton>(form, "btnIlerle4").PerformClick();
        using var report = Application.OpenForms.OfType<FrmRapor>().Single();
        var rows = ((DataTable)report.grKayitlar.DataSource).Rows.Cast<DataRow>();
        Assert.Equal(new[] { "Elma", "Elmalı" }, rows.Select(r => (string)r["urun"]).OrderBy(s => s).ToArray());
        Assert.Equal(8m, report.gvKayitlar.Columns["adet"].SummaryItem.SummaryValue);
        Assert.Equal(42.50m, report.gvKayitlar.Columns["tutar"].SummaryItem.SummaryValue);
        Assert.Same(report.rpsTutar, report.gvKayitlar.Columns["tutar"].ColumnEdit);
        // Two group summaries, one for each total column.
        Assert.Equal(2, report.gvKayitlar.GroupSummary.Count);
        // An unsaved report has ID -1.
        Assert.Equal(-1, report.ID);
        // Running the report wrote no rows for this form into Hatalar.
        Assert.Equal(0L, TestDb.Restaurant<long>("select count(*) from Hatalar where Form like '%FrmSerbestRapor%'"));
    }

    [Fact]
    public void ReportIsSavedListedLoadedUpdatedAndDeleted()
    {
        using var c = ErpDb.Open();
        int id;
        using (var form = Open(c))
        {
            ChooseAll(form);
            AddConstraint(form, "adet", "Büyük", "2");
            // Saving a new report asks for its name in FrmBilgiAl, captioned "Bilgi Al", and the
            // new id is stored in the form's Tag.
            var asked = ErpDb.Answer(() => ErpDb.BarItem(form, "barLargeButtonItem1").PerformClick(),
                d => { ((FrmBilgiAl)d).Deger = "Elma satışları"; d.AcceptButton.PerformClick(); });
            Assert.Equal("Bilgi Al", asked);
            id = Convert.ToInt32(form.Tag);
            Assert.True(id > 0);
        }
        using var again = Open(c);
        var list = (ToolStripDropDownItem)ErpDb.BarItem(again, "txtRaporListesi");
        var item = list.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Elma satışları");
        // Clicking the saved name restores view, columns, totals and constraints on the new form.
        item.PerformClick();
        Assert.Equal("mt_satis", again.LVViewListesi.SelectedItem);
        Assert.Equal(new[] { "urun", "adet", "tutar", "tarih", "aktif" }, Names(again.LVKolonlar.SelectedItems));
        Assert.Equal(2, again.LVToplamlar.SelectedItems.Count);
        var kisit = again.dtkisit.Rows.Cast<DataRow>().Single();
        Assert.Equal("Büyük", kisit["Operator"]);
        // The reloaded constraint's column comes back with its type Int.
        Assert.Equal(YKKolonTipi.Int, ((YKKolon)kisit["Kolon"]).KolonTipi);
        Assert.Equal(id, Convert.ToInt32(again.Tag));

        again.LVToplamlar.SetSelected(1, false);
        // Saving a loaded report updates the same id and shows "Bilgilendirme"; totals are stored
        // as names each followed by a comma, here "adet,".
        Assert.Equal("Bilgilendirme", ErpDb.Answer(() => ErpDb.BarItem(again, "barLargeButtonItem1").PerformClick(), d => d.DialogResult = DialogResult.OK));
        Assert.Equal("adet,", TestDb.Restaurant<string>($"select Toplam from SerbestRapor where ID = {id}"));
        Assert.Equal("Elma satışları", TestDb.Restaurant<string>($"select RaporIsmi from SerbestRapor where ID = {id}"));

        // Deleting after a Yes sets Silindi on the row, resets Tag to -1 and empties the report
        // list.
        ErpDb.Answer(() => ErpDb.BarItem(again, "btnRaporSil").PerformClick(), d => d.DialogResult = DialogResult.Yes);
        Assert.True(TestDb.Restaurant<bool>($"select Silindi from SerbestRapor where ID = {id}"));
        Assert.Equal(-1, Convert.ToInt32(again.Tag));
        Assert.Empty(list.DropDownItems);

        // a saved column whose name holds another column's name brings back only itself
        TestDb.Restaurant("CREATE OR REPLACE VIEW mt_odeme AS SELECT adet AS miktar, adet AS odenenmiktar FROM mt_satis_t");
        using (var form = Open(c))
        {
            form.LVViewListesi.SelectedItem = "mt_odeme";
            ErpDb.Field<SimpleButton>(form, "btnIlerle1").PerformClick();
            // Index 1 selects only odenenmiktar.
            form.LVKolonlar.SetSelected(1, true);
            ErpDb.Field<SimpleButton>(form, "btnIlerle2").PerformClick();
            form.LVToplamlar.SetSelected(0, true);
            ErpDb.Answer(() => ErpDb.BarItem(form, "barLargeButtonItem1").PerformClick(), d => { ((FrmBilgiAl)d).Deger = "Ödenenler"; d.AcceptButton.PerformClick(); });
        }
        using var third = Open(c);
        ((ToolStripDropDownItem)ErpDb.BarItem(third, "txtRaporListesi")).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Ödenenler").PerformClick();
        // Only odenenmiktar is restored, as column and as total, and miktar is not.
        Assert.Equal(new[] { "odenenmiktar" }, Names(third.LVKolonlar.SelectedItems));
        Assert.Equal(new[] { "odenenmiktar" }, Names(third.LVToplamlar.SelectedItems));
    }
}
