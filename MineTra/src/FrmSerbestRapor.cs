/*
 * Builds ad-hoc reports over database views as a four-page wizard: pick a view, pick its columns,
 * pick which numeric columns get totals, add filter constraints, then run the query and show the
 * rows in FrmRapor. All database work goes through the one SqlCommand passed in, Sorgu, which each
 * method resets (parameters, command type, text) before running it, and a reader must be closed
 * before the next method reuses that command. Selections cascade: choosing a view refills the
 * column list, and changing the column selection rebuilds the totals list and the column combo and
 * empties the constraint table dtkisit. The form's Tag holds the ID of the loaded or saved report,
 * -1 when there is none, and decides between updating and saving anew. Reports are saved, listed
 * in the toolbar submenu, reloaded into the wizard and flagged as deleted through stored
 * procedures and one UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MineTra.MyClass;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using MineTra.Genel;
using MineTra.MyControls;
using MineTra.Hata;

namespace MineTra
{
    public partial class FrmSerbestRapor : Form
    {
        /// <summary>
        /// The one command every method here reuses; each use clears its parameters and sets
        /// CommandType and CommandText first, so no method depends on what the previous one left in
        /// it.
        /// </summary>
        SqlCommand Sorgu;
        /// <summary>
        /// Source of KullaniciAdi, which filters the report list and is recorded as the saving
        /// user.
        /// </summary>
        SirketBilgileri _Sirket;
        /// <summary>
        /// Runs the startup queries right after InitializeComponent, so the command passed in must
        /// already have an open connection.
        /// </summary>
        public FrmSerbestRapor(SqlCommand sorgu, SirketBilgileri _sirket)
        {
            InitializeComponent();

            this.Sorgu = sorgu;
            _Sirket = _sirket;

            try
            {
                #region View Listesini Getir
                // Parameters are cleared even for this text query so that leftovers from the
                // caller's last use are not sent with it.
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.Text;
                // sys.views lists the views of the current database; each name becomes a plain
                // string item, later compared with saved view names in item_ItemClick and put into
                // the FROM clause by SorguOlustur.
                Sorgu.CommandText = "select name from sys.views";

                // The using block closes the reader before RaporListesiniGetir runs another reader
                // on the same command.
                using (SqlDataReader _Okuyucu = Sorgu.ExecuteReader())
                {
                    while (_Okuyucu.Read())
                    {
                        LVViewListesi.Items.Add(Convert.ToString(_Okuyucu["name"]));
                    }
                }

                #endregion

                #region Kısıt Tablosu Yarat

                // The first four column names match the FieldName values of gvKisit's grid
                // columns; Kolon carries the YKKolon whose KolonTipi SorguOlustur uses to type
                // each constraint's parameter.
                dtkisit.Columns.Add("Sira", typeof(Int32));
                dtkisit.Columns.Add("KolonIsmi", typeof(string));
                dtkisit.Columns.Add("Operator", typeof(string));
                dtkisit.Columns.Add("Deger", typeof(string));
                dtkisit.Columns.Add("Kolon", typeof(YKKolon)); 
                // Bound once here, so rows added or removed later appear in the grid through the
                // binding.
                grKisit.DataSource = dtkisit; 

                #endregion

                // Fills the toolbar submenu with the current user's saved reports.
                RaporListesiniGetir(); 
            }
            catch (Exception ex)
            {
                // Every catch block in this class logs through this same call, with the method
                // name taken by reflection.
                YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), this.ToString(), MethodBase.GetCurrentMethod().Name, Application.ProductVersion, ex.Message, ex.ToString());
            }
        }

        private void FrmSerbestRapor_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the saved-report submenu from p_SerbestRaporlariGetir for the current user; it
        /// runs at startup and again after a delete.
        /// </summary>
        private void RaporListesiniGetir()
        {
            // Links are cleared first so that a second call does not append duplicates of reports
            // already listed.
            txtRaporListesi.ClearLinks();
            #region Rapor Bilgilerini Getir
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.StoredProcedure;
            Sorgu.CommandText = "p_SerbestRaporlariGetir";
            Sorgu.Parameters.AddWithValue("@Kullanici", _Sirket.KullaniciAdi);

            using (SqlDataReader _Okuyucu = Sorgu.ExecuteReader())
            {
                while (_Okuyucu.Read())
                {
                    Int32 ID = Convert.ToInt32(_Okuyucu["ID"]);
                    string RaporIsmi = Convert.ToString(_Okuyucu["RaporIsmi"]);

                    // Each report becomes a button owned by barManager1 with its ID in Tag;
                    // item_ItemClick reads that ID back when the button is pressed.
                    DevExpress.XtraBars.BarButtonItem _b = new DevExpress.XtraBars.BarButtonItem(barManager1, RaporIsmi);
                    _b.Tag = ID;
                    _b.ItemClick += new ItemClickEventHandler(item_ItemClick);
                    txtRaporListesi.AddItem(_b);

                }
            }
            #endregion

        }
        /// <summary>
        /// Loads a saved report back into the wizard: it fetches the record by ID, selects the
        /// saved view, columns and totals in that order, copies the saved constraints into dtkisit,
        /// stores the ID in Tag and jumps to the constraint page.
        /// </summary>
        void item_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The ID comes from the Tag of the item behind the pressed link, the button
                // created in RaporListesiniGetir.
                DevExpress.XtraBars.BarManager bm = (DevExpress.XtraBars.BarManager)sender;
                #region Secilen Raporu Getir
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_SerbestRaporGetir";
                Sorgu.Parameters.AddWithValue("@ID", Convert.ToInt32(bm.PressedLink.Item.Tag));

                using (SqlDataReader oku = Sorgu.ExecuteReader())
                {
                    if(oku.Read())
                    {
                        // The Kisit column holds what RaporKaydet wrote with Yardimci.DTSerialize;
                        // it is turned back into a table of constraint rows.
                        DataTable kayitliKisit = Yardimci.DTDeserialize((byte[])oku["Kisit"]);
                        string view = Convert.ToString(oku["ViewIsmi"]);
                        string kolonlar = Convert.ToString(oku["Kolon"]);
                        string toplamlar = Convert.ToString(oku["Toplam"]);
                        string id = Convert.ToString(oku["ID"]);

                        // All fields are read into locals before the reader is closed, because the
                        // selection steps below run ViewAyrintisi, which opens a new reader on the
                        // same command.
                        oku.Close();
                        // Every list entry equal to the saved view name is selected; if the view
                        // no longer exists, none is.
                        for (int i = 0; i < LVViewListesi.Items.Count; i++)
                        {
                            if(Convert.ToString(LVViewListesi.Items[i])== view)
                            {
                                LVViewListesi.SetSelected(i, true);
                            }
                        }
                        #region Kolonları Seçili
                        // Called directly so LVKolonlar is refilled even when the saved view was
                        // already selected and SetSelected raised no change event.
                        LVViewListesi_SelectedIndexChanged(null, null);
                        // Each SetSelected raises LVKolonlar_SelectedIndexChanged, which rebuilds
                        // LVToplamlar and empties dtkisit, so totals and constraints have to be
                        // restored after this loop, not before it.
                        for (int j = 0; j < LVKolonlar.Items.Count; j++)
                        {
                            YKKolon _k = (YKKolon)LVKolonlar.Items[j];
                            // The saved column lists are comma-separated with a trailing comma, as
                            // RaporKaydet writes them; each name is matched whole.
                            if(kolonlar.Split(',').Contains(_k.KolonIsmi))
                            {
                                LVKolonlar.SetSelected(j,true);
                            }
                        }
                        #endregion
                        #region Toplamlar Seçili
                        // LVToplamlar now holds the Int and Decimal columns picked above; they are
                        // matched by the same whole-name split as the columns.
                        for (int k = 0; k < LVToplamlar.Items.Count; k++)
                        {
                            YKKolon _k = (YKKolon)LVToplamlar.Items[k];
                            if (toplamlar.Split(',').Contains(_k.KolonIsmi))
                            {
                                LVToplamlar.SetSelected(k, true);
                            }
                        }
                        #endregion
                        // Each saved row is copied field by field into a new dtkisit row by column
                        // name, so every column of the saved table must exist in dtkisit or the
                        // assignment throws.
                        foreach (DataRow item in kayitliKisit.Rows)
                        {
                            DataRow yenisatir = dtkisit.NewRow(); 
                            foreach(DataColumn kolon in kayitliKisit.Columns)
                            {
                                yenisatir[kolon.ColumnName] = item[kolon.ColumnName]; 
                            }
                            dtkisit.Rows.Add(yenisatir); 
                        }
                        // Tag now holds the loaded report's ID as a string; Convert.ToInt32
                        // elsewhere turns it back into a number, so a later save updates this
                        // record.
                        this.Tag = id;
                        // Index 3 is the fourth page, the constraint page, from which the loaded
                        // report can be run at once.
                        xtraTabControl1.SelectedTabPageIndex = 3; 

                    }
                }
               
                #endregion
            }
            catch (Exception ex)
            {
                YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), this.ToString(), MethodBase.GetCurrentMethod().Name, Application.ProductVersion, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Steps one page forward; btnIlerle2 and btnIlerle3 do the same on the later pages.
        /// </summary>
        private void btnIlerle1_Click(object sender, EventArgs e)
        {
            xtraTabControl1.SelectedTabPageIndex += 1;
        }

        /// <summary>
        /// Lists the selected view's columns as YKKolon items, reading name, length and type from
        /// sp_columns, the system procedure that returns one row per column.
        /// </summary>
        private void ViewAyrintisi()
        {
            // Cleared first so the list holds only the current view's columns.
            LVKolonlar.Items.Clear();
            #region Secili Viewin Kolonlarini Al

            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.Text;
            Sorgu.CommandText = "Exec sp_columns @ViewIsmi";
            // The view name is sent as a parameter of the EXEC; with nothing selected
            // Convert.ToString gives an empty name.
            Sorgu.Parameters.AddWithValue("@ViewIsmi", Convert.ToString(LVViewListesi.SelectedItem));

            using (SqlDataReader _Okuyucu = Sorgu.ExecuteReader())
            {
                while (_Okuyucu.Read())
                {
                    YKKolon _k = new YKKolon();
                    _k.KolonIsmi = Convert.ToString(_Okuyucu["COLUMN_NAME"]);
                    // LENGTH later becomes the maximum text length of txtDeger when this column is
                    // picked for a text constraint.
                    _k.Uzunluk = Convert.ToInt32(_Okuyucu["LENGTH"]);
                    // Several SQL type names collapse into one YKKolonTipi: all character and text
                    // types to Nvarchar, int and "int identity" to Int, float and decimal to
                    // Decimal; any other type name leaves KolonTipi as the new YKKolon had it.
                    switch (Convert.ToString(_Okuyucu["TYPE_NAME"]))
                    {
                        case "nvarchar":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "nchar":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "varchar":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "char":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "text":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "ntext":
                            {
                                _k.KolonTipi = YKKolonTipi.Nvarchar;
                                break;
                            }
                        case "bit":
                            {
                                _k.KolonTipi = YKKolonTipi.Bit;
                                break;
                            }
                        case "datetime":
                            {
                                _k.KolonTipi = YKKolonTipi.Datetime;
                                break;
                            }
                        case "int":
                            {
                                _k.KolonTipi = YKKolonTipi.Int;
                                break;
                            }
                        case "int identity":
                            {
                                _k.KolonTipi = YKKolonTipi.Int;
                                break;
                            }
                        case "float":
                            {
                                _k.KolonTipi = YKKolonTipi.Decimal;
                                break;
                            }
                        case "decimal":
                            {
                                _k.KolonTipi = YKKolonTipi.Decimal;
                                break;
                            }
                        default:
                            break;
                    }

                    // Every column is added, whatever its type.
                    LVKolonlar.Items.Add(_k);
                }
            }
            #endregion
        }
        /// <summary>
        /// Shared by all three Geri buttons; the designer wires btnGeri2 and btnGeri3 to this
        /// handler as well.
        /// </summary>
        private void btnGeri1_Click(object sender, EventArgs e)
        {
            xtraTabControl1.SelectedTabPageIndex -= 1;
        }

        private void btnIlerle2_Click(object sender, EventArgs e)
        {
            xtraTabControl1.SelectedTabPageIndex += 1;
        }

        private void btnIlerle3_Click(object sender, EventArgs e)
        {
            xtraTabControl1.SelectedTabPageIndex += 1;
        }

        /// <summary>
        /// Runs the built query, shows the rows in a new FrmRapor and then styles its grid: footer
        /// sums for the chosen totals, and editors, alignment and group sums by column type.
        /// </summary>
        public void btnIlerle4_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable _dt = new DataTable();
                // SorguOlustur returns Sorgu itself, rebuilt, so the adapter runs on the shared
                // command.
                SqlDataAdapter da = new SqlDataAdapter(SorguOlustur());
                da.Fill(_dt);

                // The report window gets the same command and company data and is shown before its
                // columns are styled below.
                FrmRapor frm = new FrmRapor(Sorgu, _Sirket);
                frm.grKayitlar.DataSource = _dt;
                frm.Show();

                #region Gerekli Tipleri Ekle
                // Each chosen total gets a footer sum with two decimals, for example 1234.5 shows
                // as 1,234.50 under an en-US culture.
                foreach (YKKolon _k in LVToplamlar.SelectedItems)
                {
                    // Columns are found by field name, which equals KolonIsmi because the query
                    // selects the columns under those names.
                    frm.gvKayitlar.Columns[_k.KolonIsmi].SummaryItem.FieldName = _k.KolonIsmi;
                    frm.gvKayitlar.Columns[_k.KolonIsmi].SummaryItem.DisplayFormat = "{0:N2}";
                    frm.gvKayitlar.Columns[_k.KolonIsmi].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                }
                // Int and Decimal columns also get a group-footer sum, with no decimals for Int
                // and four for Decimal; Datetime columns only get a date display format; other
                // types keep the grid's defaults.
                foreach (YKKolon _k in LVKolonlar.SelectedItems)
                {
                    switch (_k.KolonTipi)
                    {
                        case YKKolonTipi.Int:
                            {
                                frm.gvKayitlar.Columns[_k.KolonIsmi].ColumnEdit = frm.rpsMiktar;
                                frm.gvKayitlar.Columns[_k.KolonIsmi].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                                // The footer sum type is set here too, so Int and Decimal columns
                                // are summed even when not picked as totals; the N2 format set
                                // above applies only to those that were.
                                frm.gvKayitlar.Columns[_k.KolonIsmi].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                DevExpress.XtraGrid.GridGroupSummaryItem item = new GridGroupSummaryItem();
                                item.FieldName = _k.KolonIsmi;
                                item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                item.DisplayFormat = "{0:n0}";
                                item.ShowInGroupColumnFooter = frm.gvKayitlar.Columns[_k.KolonIsmi];
                                frm.gvKayitlar.GroupSummary.Add(item);
                                break;
                            }
                        case YKKolonTipi.Decimal:
                            {
                                frm.gvKayitlar.Columns[_k.KolonIsmi].ColumnEdit = frm.rpsTutar;
                                frm.gvKayitlar.Columns[_k.KolonIsmi].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                                frm.gvKayitlar.Columns[_k.KolonIsmi].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                DevExpress.XtraGrid.GridGroupSummaryItem item = new GridGroupSummaryItem();
                                item.FieldName = _k.KolonIsmi;
                                item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                item.DisplayFormat = "{0:n4}";
                                item.ShowInGroupColumnFooter = frm.gvKayitlar.Columns[_k.KolonIsmi];
                                frm.gvKayitlar.GroupSummary.Add(item);
                                break;
                            }

                        case YKKolonTipi.Datetime:
                            {
                                frm.gvKayitlar.Columns[_k.KolonIsmi].DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                                frm.gvKayitlar.Columns[_k.KolonIsmi].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                                break;
                            }
                    }
                }


                #endregion

                // Column widths are fitted after all editors and formats are in place.
                frm.gvKayitlar.BestFitColumns(); 

                // Passes the saved report's ID, which is -1 while the report has not been saved.
                frm.ID = Convert.ToInt32(this.Tag); 
            }
            catch (Exception ex)
            {
                YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), this.ToString(), MethodBase.GetCurrentMethod().Name, Application.ProductVersion, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Seçilen Viewe Göre Sorgu Oluşturur
        /// </summary>
        /// <returns></returns>
        private SqlCommand SorguOlustur()
        {
            #region Sorgu

            // Builds the SELECT on the shared command: the selected columns, the selected view,
            // then one AND condition per dtkisit row, each with its own parameter.
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.Text;
            Sorgu.CommandText = "Select ";

            foreach (YKKolon _k in LVKolonlar.SelectedItems)
            {
                Sorgu.CommandText += _k.KolonIsmi + ",";
            }
            // Drops the comma after the last column, e.g. "Select A,B," becomes "Select A,B".
            Sorgu.CommandText = Sorgu.CommandText.Substring(0, Sorgu.CommandText.Length - 1);
            // "Where 1=1" is always true and lets each constraint be appended the same way with "
            // and "; columns A and B of view V with constraint A Eşit 5 give "Select A,B From V
            // Where 1=1  and A = @A" followed by 32 hex digits.
            Sorgu.CommandText += " From " + LVViewListesi.SelectedItem + " Where 1=1 ";

            foreach (DataRow _satir in dtkisit.Rows)
            {
                // The column type stored with the constraint decides the parameter's CLR type. A
                // bit is typed as a number (its editor's mask), 0 for false. A text that does not
                // convert makes Convert throw, and btnIlerle4_Click catches that.
                YKKolon k = (YKKolon)_satir["Kolon"];
                // Starts as an empty string and keeps that value when the column type matches no
                // case.
                object degerobject = "";
                switch (k.KolonTipi)
                {
                    case YKKolonTipi.Nvarchar:
                        degerobject = Convert.ToString(_satir["Deger"]);
                        break;
                    case YKKolonTipi.Bit:
                        // For example "1" becomes 1 and then true.
                        degerobject = Convert.ToBoolean(Convert.ToInt32(_satir["Deger"]));
                        break;
                    case YKKolonTipi.Int:
                        degerobject = Convert.ToInt32(_satir["Deger"]);
                        break;
                    case YKKolonTipi.Decimal:
                        degerobject = Convert.ToDecimal(_satir["Deger"]);
                        break;
                    case YKKolonTipi.Datetime:
                        degerobject = Convert.ToDateTime(_satir["Deger"]);
                        break;
                    default:
                        break;
                }

                string kosul = "";
                // Each operator text is one of txtOperator's five items; every case names its
                // parameter "@A" plus a fresh Guid without dashes, so two constraints on the same
                // column never share a parameter name.
                switch (Convert.ToString(_satir["Operator"]))
                {
                    case "Eşit":
                        string g1 = Guid.NewGuid().ToString().Replace("-", "");
                        kosul = " = @A" + g1;
                        Sorgu.Parameters.AddWithValue("@A" + g1, degerobject);
                        break;
                    case "Eşit Değil":
                        string g2 = Guid.NewGuid().ToString().Replace("-", "");
                        kosul = " <> @A" + g2;
                        Sorgu.Parameters.AddWithValue("@A" + g2, degerobject);
                        break;
                    case "İçerisinde Ara":
                        string g3 = Guid.NewGuid().ToString().Replace("-", "");
                        // The value is wrapped in % on the SQL side, so "abc" matches any text
                        // that contains abc.
                        kosul = " LIKE '%'+@A" + g3 + "+'%' ";
                        Sorgu.Parameters.AddWithValue("@A" + g3, degerobject);
                        break;
                    case "Büyük":
                        string g4 = Guid.NewGuid().ToString().Replace("-", "");
                        kosul = " > @A" + g4;
                        Sorgu.Parameters.AddWithValue("@A" + g4, degerobject);
                        break;
                    case "Küçük":
                        string g5 = Guid.NewGuid().ToString().Replace("-", "");
                        kosul = " < @A" + g5;
                        Sorgu.Parameters.AddWithValue("@A" + g5, degerobject);
                        break;
                    default:
                        break;
                }
                // KolonIsmi comes from the constraint row, that is, the combo text at the time the
                // constraint was added.
                Sorgu.CommandText += " and " + _satir["KolonIsmi"] + kosul;

            }

            #endregion
            return Sorgu;
        }

        /// <summary>
        /// Adjusts txtDeger to the type of the column picked for a new constraint: text columns get
        /// their SQL length as maximum and no mask, Bit and Int a whole-number mask, Decimal a
        /// two-decimal mask, Datetime a date mask.
        /// </summary>
        private void txtKolonlar_SelectedIndexChanged(object sender, EventArgs e)
        {
            YKKolon k = (YKKolon)txtKolonlar.SelectedItem;
            switch (k.KolonTipi)
            {
                case YKKolonTipi.Nvarchar:
                    txtDeger.Properties.MaxLength = k.Uzunluk;
                    txtDeger.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
                    txtDeger.Properties.Mask.UseMaskAsDisplayFormat = false; 
                    txtDeger.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;
                    txtDeger.Properties.Mask.EditMask = "";
                    break;
                case YKKolonTipi.Bit:
                    txtDeger.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    txtDeger.Properties.Mask.UseMaskAsDisplayFormat = true;
                    txtDeger.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    // Bit uses the same N0 mask as Int, so its value is typed as a number, as
                    // SorguOlustur expects.
                    txtDeger.Properties.Mask.EditMask = "N0"; 
                    break;
                case YKKolonTipi.Int:
                    txtDeger.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    txtDeger.Properties.Mask.UseMaskAsDisplayFormat = true;
                    txtDeger.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    txtDeger.Properties.Mask.EditMask = "N0"; 
                    break;
                case YKKolonTipi.Decimal:
                    txtDeger.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    txtDeger.Properties.Mask.UseMaskAsDisplayFormat = true;
                    txtDeger.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    txtDeger.Properties.Mask.EditMask = "N2"; 
                    break;
                case YKKolonTipi.Datetime:
                    txtDeger.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
                    txtDeger.Properties.Mask.UseMaskAsDisplayFormat = true;
                    txtDeger.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;
                    txtDeger.Properties.Mask.EditMask = ""; 
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends a constraint from the three editors and renumbers every row.
        /// </summary>
        private void btnKisitEkle_Click(object sender, EventArgs e)
        {

            DataRow _yenisatir = dtkisit.NewRow();
            // 0 is only a placeholder; the loop below overwrites it.
            _yenisatir["Sira"] = 0;
            // The column name is the combo's text, while the YKKolon object itself goes into Kolon
            // for typing the parameter later.
            _yenisatir["KolonIsmi"] = txtKolonlar.Text;
            _yenisatir["Operator"] = txtOperator.Text;
            _yenisatir["Deger"] = txtDeger.Text;
            _yenisatir["Kolon"] = txtKolonlar.SelectedItem;

            dtkisit.Rows.Add(_yenisatir);
            Int32 i = 1;
            #region Sıralama Ver

            // Numbers the rows 1 to n in table order; e.g. after row 2 of 1,2,3 is removed, adding
            // a row gives 1,2,3 again.
            foreach (DataRow item in dtkisit.Rows)
            {
                item["Sira"] = i;
                i++;
            }

            #endregion

            // The value is emptied and the operator goes back to its first item, "Eşit".
            txtDeger.Text = ""; 
            txtOperator.SelectedIndex = 0; 

            // Sets the same table the grid has shown since the constructor.
            grKisit.DataSource = dtkisit; 

        }

        private void xtraTabControl1_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Closes the form without saving.
        /// </summary>
        private void txtCikis_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Public, and also called directly from item_ItemClick with null arguments, which it does
        /// not use.
        /// </summary>
        public void LVViewListesi_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewAyrintisi();
        }

        /// <summary>
        /// Rebuilds what depends on the column selection: the totals list keeps only Int and
        /// Decimal columns, and the constraint table and column combo are reset, so any change of
        /// columns discards every constraint added so far.
        /// </summary>
        private void LVKolonlar_SelectedIndexChanged(object sender, EventArgs e)
        {
            LVToplamlar.Items.Clear();
            foreach (YKKolon _k in LVKolonlar.SelectedItems)
            {
                if (_k.KolonTipi == YKKolonTipi.Decimal || _k.KolonTipi == YKKolonTipi.Int)
                {
                    LVToplamlar.Items.Add(_k);
                }
            }

            dtkisit.Rows.Clear();
            txtKolonlar.Properties.Items.Clear();
            foreach (YKKolon _k in LVKolonlar.SelectedItems)
            { 
                txtKolonlar.Properties.Items.Add(_k);
            } 
        }

        /// <summary>
        /// Removes the focused constraint by its Sira number; with no data row focused the handle
        /// is negative and nothing happens.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (gvKisit.FocusedRowHandle >= 0)
            {
                Int32 sira = Convert.ToInt32(gvKisit.GetRowCellValue(gvKisit.FocusedRowHandle, "Sira"));
                foreach (DataRow item in dtkisit.Rows)
                {
                    // Values are compared as strings; the first row with that number is removed
                    // and the method returns at once, which also ends the loop over the collection
                    // it has just changed.
                    if (item["Sira"].ToString() == sira.ToString())
                    {
                        dtkisit.Rows.Remove(item);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the report: with a positive ID in Tag it updates that record, otherwise it asks
        /// for a name in FrmBilgiAl and saves when that dialog closes.
        /// </summary>
        private void barLargeButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Convert.ToInt32(this.Tag) > 0)
                {
                    RaporKaydet("test"); 
                    MessageBox.Show("Rapor güncellendi", "Bilgilendirme", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MyControls.FrmBilgiAl frm = new FrmBilgiAl();
                    // The handler is attached before ShowDialog so it runs as the dialog closes
                    // and can read the entered name.
                    frm.FormClosing += new FormClosingEventHandler(frm_FormClosing);
                    frm.ShowDialog(); 
                }
            }
            catch (Exception ex)
            {

                YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), this.ToString(), MethodBase.GetCurrentMethod().Name, Application.ProductVersion, ex.Message, ex.ToString());
            }
        }

        /// <summary>
        /// Saves only when the dialog's Tamam is set, using its Deger as the report name.
        /// </summary>
        void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            FrmBilgiAl _f = (FrmBilgiAl)sender;
            if (_f.Tamam)
            {
                RaporKaydet(_f.Deger);
            }
        }

        /// <summary>
        /// Writes the current wizard state through p_SerbestRaporKaydet and keeps the returned ID.
        /// </summary>
        private void RaporKaydet(string raporIsmi)
        {
            string kolonlar = ""; 
            // Names are joined with a comma after each one, e.g. columns A and B give "A,B,", the
            // format item_ItemClick splits.
            foreach (YKKolon kolon in LVKolonlar.SelectedItems)
            {
                kolonlar += kolon.KolonIsmi + ","; 
            }
            string toplamlar = "";
            foreach (YKKolon toplam in LVToplamlar.SelectedItems)
            {
                toplamlar += toplam.KolonIsmi + ",";
            }
          
            #region Rapor Kaydet
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.StoredProcedure;
            Sorgu.CommandText = "p_SerbestRaporKaydet";
            // Tag is -1 for a new report and the stored ID for an existing one.
            Sorgu.Parameters.AddWithValue("@ID", Convert.ToInt32(this.Tag));
            Sorgu.Parameters.AddWithValue("@RaporIsmi", raporIsmi);
            Sorgu.Parameters.AddWithValue("@ViewIsmi", Convert.ToString(LVViewListesi.SelectedItem));
            Sorgu.Parameters.AddWithValue("@Kolon", kolonlar);
            Sorgu.Parameters.AddWithValue("@Toplam", toplamlar);
            // The constraint table is stored through Yardimci.DTSerialize; item_ItemClick reads it
            // back as bytes and deserializes it.
            Sorgu.Parameters.AddWithValue("@Kisit", Yardimci.DTSerialize(dtkisit));
            Sorgu.Parameters.AddWithValue("@OlusanSorgu", "");
            Sorgu.Parameters.AddWithValue("@KayitYapanKullanici",_Sirket.KullaniciAdi);
            // The scalar result is taken as the report's ID, so the next save updates the same
            // record.
            this.Tag = Convert.ToInt32(Sorgu.ExecuteScalar());
            #endregion
        }

        /// <summary>
        /// Deletes only a saved report, one with a positive ID in Tag, and only after the user
        /// confirms.
        /// </summary>
        private void btnRaporSil_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Convert.ToInt32(this.Tag) > 0)
            {
                if (MessageBox.Show("Rapor silinecek emin misiniz?", "Uyarı", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    #region Raporu Sil
                    Sorgu.Parameters.Clear(); 
                    Sorgu.CommandType = CommandType.Text;
                    // The row is flagged with Silindi = 1 rather than removed.
                    Sorgu.CommandText = "Update SerbestRapor Set Silindi = 1 Where ID = @ID"; 
                    Sorgu.Parameters.AddWithValue ("@ID",Convert.ToInt32(this.Tag));
                    Sorgu.ExecuteNonQuery (); 
                    #endregion
                    // With Tag back at -1 the next save creates a new record; the menu is rebuilt
                    // and the wizard returns to the first page, while the current selections stay
                    // as they are.
                    this.Tag = -1; 
                    RaporListesiniGetir();
                    xtraTabControl1.SelectedTabPageIndex = 0; 
                }
            }
            else
            {
                MessageBox.Show("Lütfen önce rapor kaydedin.", "Uaryı", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
