namespace MineTra
{
    partial class FrmSerbestRapor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
				components.Dispose();
			}

         base.Dispose(disposing);
      }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSerbestRapor));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.LVViewListesi = new System.Windows.Forms.ListBox();
            this.btnIlerle1 = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.LVKolonlar = new System.Windows.Forms.ListBox();
            this.btnGeri1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnIlerle2 = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.LVToplamlar = new System.Windows.Forms.ListBox();
            this.btnGeri2 = new DevExpress.XtraEditors.SimpleButton();
            this.btnIlerle3 = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.txtOperator = new DevExpress.XtraEditors.ComboBoxEdit();
            this.grKisit = new DevExpress.XtraGrid.GridControl();
            this.gvKisit = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnKisitEkle = new DevExpress.XtraEditors.SimpleButton();
            this.txtKolonlar = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtDeger = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnGeri3 = new DevExpress.XtraEditors.SimpleButton();
            this.btnIlerle4 = new DevExpress.XtraEditors.SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.txtRaporListesi = new DevExpress.XtraBars.BarSubItem();
            this.txtCikis = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnRaporSil = new DevExpress.XtraBars.BarLargeButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            this.xtraTabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOperator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grKisit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKisit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKolonlar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 58);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(559, 457);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3,
            this.xtraTabPage4});
            this.xtraTabControl1.Click += new System.EventHandler(this.xtraTabControl1_Click);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.label1);
            this.xtraTabPage1.Controls.Add(this.LVViewListesi);
            this.xtraTabPage1.Controls.Add(this.btnIlerle1);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(553, 429);
            this.xtraTabPage1.Text = "View Seçimi";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "View Listesi";
            // 
            // LVViewListesi
            // 
            this.LVViewListesi.FormattingEnabled = true;
            this.LVViewListesi.Location = new System.Drawing.Point(11, 29);
            this.LVViewListesi.Name = "LVViewListesi";
            this.LVViewListesi.Size = new System.Drawing.Size(538, 355);
            this.LVViewListesi.TabIndex = 1;
            this.LVViewListesi.SelectedIndexChanged += new System.EventHandler(this.LVViewListesi_SelectedIndexChanged);
            // 
            // btnIlerle1
            // 
            this.btnIlerle1.Image = ((System.Drawing.Image)(resources.GetObject("btnIlerle1.Image")));
            this.btnIlerle1.Location = new System.Drawing.Point(474, 397);
            this.btnIlerle1.Name = "btnIlerle1";
            this.btnIlerle1.Size = new System.Drawing.Size(75, 23);
            this.btnIlerle1.TabIndex = 0;
            this.btnIlerle1.Text = "İlerle";
            this.btnIlerle1.Click += new System.EventHandler(this.btnIlerle1_Click);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.label2);
            this.xtraTabPage2.Controls.Add(this.LVKolonlar);
            this.xtraTabPage2.Controls.Add(this.btnGeri1);
            this.xtraTabPage2.Controls.Add(this.btnIlerle2);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(553, 429);
            this.xtraTabPage2.Text = "Kolon Seçimi";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Kolon İsimleri";
            // 
            // LVKolonlar
            // 
            this.LVKolonlar.FormattingEnabled = true;
            this.LVKolonlar.Location = new System.Drawing.Point(11, 29);
            this.LVKolonlar.Name = "LVKolonlar";
            this.LVKolonlar.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.LVKolonlar.Size = new System.Drawing.Size(538, 355);
            this.LVKolonlar.TabIndex = 4;
            this.LVKolonlar.SelectedIndexChanged += new System.EventHandler(this.LVKolonlar_SelectedIndexChanged);
            // 
            // btnGeri1
            // 
            this.btnGeri1.Image = ((System.Drawing.Image)(resources.GetObject("btnGeri1.Image")));
            this.btnGeri1.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnGeri1.Location = new System.Drawing.Point(393, 397);
            this.btnGeri1.Name = "btnGeri1";
            this.btnGeri1.Size = new System.Drawing.Size(75, 23);
            this.btnGeri1.TabIndex = 3;
            this.btnGeri1.Text = "Geri";
            this.btnGeri1.Click += new System.EventHandler(this.btnGeri1_Click);
            // 
            // btnIlerle2
            // 
            this.btnIlerle2.Image = ((System.Drawing.Image)(resources.GetObject("btnIlerle2.Image")));
            this.btnIlerle2.Location = new System.Drawing.Point(474, 397);
            this.btnIlerle2.Name = "btnIlerle2";
            this.btnIlerle2.Size = new System.Drawing.Size(75, 23);
            this.btnIlerle2.TabIndex = 1;
            this.btnIlerle2.Text = "İlerle";
            this.btnIlerle2.Click += new System.EventHandler(this.btnIlerle2_Click);
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.label3);
            this.xtraTabPage3.Controls.Add(this.LVToplamlar);
            this.xtraTabPage3.Controls.Add(this.btnGeri2);
            this.xtraTabPage3.Controls.Add(this.btnIlerle3);
            this.xtraTabPage3.Name = "xtraTabPage3";
            this.xtraTabPage3.Size = new System.Drawing.Size(553, 429);
            this.xtraTabPage3.Text = "Alt Toplamlar";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Alt Toplamlar";
            // 
            // LVToplamlar
            // 
            this.LVToplamlar.FormattingEnabled = true;
            this.LVToplamlar.Location = new System.Drawing.Point(11, 29);
            this.LVToplamlar.Name = "LVToplamlar";
            this.LVToplamlar.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.LVToplamlar.Size = new System.Drawing.Size(538, 355);
            this.LVToplamlar.TabIndex = 6;
            // 
            // btnGeri2
            // 
            this.btnGeri2.Image = ((System.Drawing.Image)(resources.GetObject("btnGeri2.Image")));
            this.btnGeri2.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnGeri2.Location = new System.Drawing.Point(393, 397);
            this.btnGeri2.Name = "btnGeri2";
            this.btnGeri2.Size = new System.Drawing.Size(75, 23);
            this.btnGeri2.TabIndex = 2;
            this.btnGeri2.Text = "Geri";
            this.btnGeri2.Click += new System.EventHandler(this.btnGeri1_Click);
            // 
            // btnIlerle3
            // 
            this.btnIlerle3.Image = ((System.Drawing.Image)(resources.GetObject("btnIlerle3.Image")));
            this.btnIlerle3.Location = new System.Drawing.Point(474, 397);
            this.btnIlerle3.Name = "btnIlerle3";
            this.btnIlerle3.Size = new System.Drawing.Size(75, 23);
            this.btnIlerle3.TabIndex = 1;
            this.btnIlerle3.Text = "İlerle";
            this.btnIlerle3.Click += new System.EventHandler(this.btnIlerle3_Click);
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.simpleButton1);
            this.xtraTabPage4.Controls.Add(this.txtOperator);
            this.xtraTabPage4.Controls.Add(this.grKisit);
            this.xtraTabPage4.Controls.Add(this.btnKisitEkle);
            this.xtraTabPage4.Controls.Add(this.txtKolonlar);
            this.xtraTabPage4.Controls.Add(this.txtDeger);
            this.xtraTabPage4.Controls.Add(this.label5);
            this.xtraTabPage4.Controls.Add(this.label4);
            this.xtraTabPage4.Controls.Add(this.btnGeri3);
            this.xtraTabPage4.Controls.Add(this.btnIlerle4);
            this.xtraTabPage4.Name = "xtraTabPage4";
            this.xtraTabPage4.Size = new System.Drawing.Size(553, 429);
            this.xtraTabPage4.Text = "Kısıt";
            // 
            // simpleButton1
            // 
            this.simpleButton1.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.Image")));
            this.simpleButton1.Location = new System.Drawing.Point(12, 397);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(107, 23);
            this.simpleButton1.TabIndex = 12;
            this.simpleButton1.Text = "Seçili Kısıtı Kaldır";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // txtOperator
            // 
            this.txtOperator.EditValue = "Eşit";
            this.txtOperator.Location = new System.Drawing.Point(230, 19);
            this.txtOperator.Name = "txtOperator";
            this.txtOperator.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtOperator.Properties.Items.AddRange(new object[] {
            "Eşit",
            "Eşit Değil",
            "İçerisinde Ara",
            "Büyük",
            "Küçük"});
            this.txtOperator.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.txtOperator.Size = new System.Drawing.Size(95, 20);
            this.txtOperator.TabIndex = 11;
            // 
            // grKisit
            // 
            this.grKisit.Cursor = System.Windows.Forms.Cursors.Default;
            this.grKisit.Location = new System.Drawing.Point(11, 46);
            this.grKisit.MainView = this.gvKisit;
            this.grKisit.Name = "grKisit";
            this.grKisit.Size = new System.Drawing.Size(538, 345);
            this.grKisit.TabIndex = 10;
            this.grKisit.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvKisit});
            // 
            // gvKisit
            // 
            this.gvKisit.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
            this.gvKisit.GridControl = this.grKisit;
            this.gvKisit.Name = "gvKisit";
            this.gvKisit.OptionsBehavior.Editable = false;
            this.gvKisit.OptionsCustomization.AllowColumnMoving = false;
            this.gvKisit.OptionsCustomization.AllowColumnResizing = false;
            this.gvKisit.OptionsCustomization.AllowFilter = false;
            this.gvKisit.OptionsCustomization.AllowGroup = false;
            this.gvKisit.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvKisit.OptionsCustomization.AllowSort = false;
            this.gvKisit.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gvKisit.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Kolon Ismi";
            this.gridColumn1.FieldName = "KolonIsmi";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 1;
            this.gridColumn1.Width = 212;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Kısıt";
            this.gridColumn2.FieldName = "Deger";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 3;
            this.gridColumn2.Width = 175;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Sira";
            this.gridColumn3.FieldName = "Sira";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 0;
            this.gridColumn3.Width = 43;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Operatör";
            this.gridColumn4.FieldName = "Operator";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 2;
            this.gridColumn4.Width = 90;
            // 
            // btnKisitEkle
            // 
            this.btnKisitEkle.Image = ((System.Drawing.Image)(resources.GetObject("btnKisitEkle.Image")));
            this.btnKisitEkle.Location = new System.Drawing.Point(474, 17);
            this.btnKisitEkle.Name = "btnKisitEkle";
            this.btnKisitEkle.Size = new System.Drawing.Size(75, 23);
            this.btnKisitEkle.TabIndex = 9;
            this.btnKisitEkle.Text = "Kısıt Ekle";
            this.btnKisitEkle.Click += new System.EventHandler(this.btnKisitEkle_Click);
            // 
            // txtKolonlar
            // 
            this.txtKolonlar.Location = new System.Drawing.Point(67, 19);
            this.txtKolonlar.Name = "txtKolonlar";
            this.txtKolonlar.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtKolonlar.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.txtKolonlar.Size = new System.Drawing.Size(157, 20);
            this.txtKolonlar.TabIndex = 8;
            this.txtKolonlar.SelectedIndexChanged += new System.EventHandler(this.txtKolonlar_SelectedIndexChanged);
            // 
            // txtDeger
            // 
            this.txtDeger.Location = new System.Drawing.Point(369, 19);
            this.txtDeger.Name = "txtDeger";
            this.txtDeger.Size = new System.Drawing.Size(98, 20);
            this.txtDeger.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(331, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Değer";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Kolon İsmi";
            // 
            // btnGeri3
            // 
            this.btnGeri3.Image = ((System.Drawing.Image)(resources.GetObject("btnGeri3.Image")));
            this.btnGeri3.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnGeri3.Location = new System.Drawing.Point(393, 397);
            this.btnGeri3.Name = "btnGeri3";
            this.btnGeri3.Size = new System.Drawing.Size(75, 23);
            this.btnGeri3.TabIndex = 3;
            this.btnGeri3.Text = "Geri";
            this.btnGeri3.Click += new System.EventHandler(this.btnGeri1_Click);
            // 
            // btnIlerle4
            // 
            this.btnIlerle4.Image = ((System.Drawing.Image)(resources.GetObject("btnIlerle4.Image")));
            this.btnIlerle4.Location = new System.Drawing.Point(474, 397);
            this.btnIlerle4.Name = "btnIlerle4";
            this.btnIlerle4.Size = new System.Drawing.Size(75, 23);
            this.btnIlerle4.TabIndex = 1;
            this.btnIlerle4.Text = "Raporla";
            this.btnIlerle4.Click += new System.EventHandler(this.btnIlerle4_Click);
            // 
            // barManager1
            // 
            this.barManager1.AllowItemAnimatedHighlighting = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManager1.CloseButtonAffectAllTabs = false;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItem1,
            this.txtCikis,
            this.barLargeButtonItem1,
            this.txtRaporListesi,
            this.btnRaporSil});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 9;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem1, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRaporSil),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.txtRaporListesi, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.txtCikis, true)});
            this.bar2.OptionsBar.DrawBorder = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "Serbest Rapor";
            this.barStaticItem1.Id = 0;
            this.barStaticItem1.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.barStaticItem1.ItemAppearance.Normal.Options.UseFont = true;
            this.barStaticItem1.LeftIndent = 5;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.RightIndent = 5;
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barLargeButtonItem1
            // 
            this.barLargeButtonItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barLargeButtonItem1.Caption = "Kaydet";
            this.barLargeButtonItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("barLargeButtonItem1.Glyph")));
            this.barLargeButtonItem1.Id = 3;
            this.barLargeButtonItem1.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.barLargeButtonItem1.ItemAppearance.Normal.Options.UseFont = true;
            this.barLargeButtonItem1.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barLargeButtonItem1.LargeGlyph")));
            this.barLargeButtonItem1.Name = "barLargeButtonItem1";
            this.barLargeButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItem1_ItemClick);
            // 
            // txtRaporListesi
            // 
            this.txtRaporListesi.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.txtRaporListesi.Caption = "Rapor Listesi";
            this.txtRaporListesi.Glyph = ((System.Drawing.Image)(resources.GetObject("txtRaporListesi.Glyph")));
            this.txtRaporListesi.Id = 6;
            this.txtRaporListesi.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtRaporListesi.ItemAppearance.Normal.Options.UseFont = true;
            this.txtRaporListesi.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("txtRaporListesi.LargeGlyph")));
            this.txtRaporListesi.Name = "txtRaporListesi";
            // 
            // txtCikis
            // 
            this.txtCikis.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.txtCikis.Caption = "Kapat";
            this.txtCikis.Id = 2;
            this.txtCikis.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.txtCikis.ItemAppearance.Normal.Options.UseFont = true;
            this.txtCikis.LargeGlyph = global::MineTra.Properties.Resources.cikis;
            this.txtCikis.Name = "txtCikis";
            this.txtCikis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.txtCikis_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(559, 58);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 515);
            this.barDockControlBottom.Size = new System.Drawing.Size(559, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 58);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 457);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(559, 58);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 457);
            // 
            // btnRaporSil
            // 
            this.btnRaporSil.Caption = "Sil";
            this.btnRaporSil.Glyph = ((System.Drawing.Image)(resources.GetObject("btnRaporSil.Glyph")));
            this.btnRaporSil.Id = 8;
            this.btnRaporSil.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.btnRaporSil.ItemAppearance.Normal.Options.UseFont = true;
            this.btnRaporSil.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("btnRaporSil.LargeGlyph")));
            this.btnRaporSil.Name = "btnRaporSil";
            this.btnRaporSil.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRaporSil_ItemClick);
            // 
            // FrmSerbestRapor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 515);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSerbestRapor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "-1";
            this.Text = "Serbest Rapor";
            this.Load += new System.EventHandler(this.FrmSerbestRapor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            this.xtraTabPage3.ResumeLayout(false);
            this.xtraTabPage3.PerformLayout();
            this.xtraTabPage4.ResumeLayout(false);
            this.xtraTabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOperator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grKisit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKisit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKolonlar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.SimpleButton btnIlerle1;
        private DevExpress.XtraEditors.SimpleButton btnGeri1;
        private DevExpress.XtraEditors.SimpleButton btnIlerle2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraEditors.SimpleButton btnGeri2;
        private DevExpress.XtraEditors.SimpleButton btnIlerle3;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private DevExpress.XtraEditors.SimpleButton btnGeri3;
        private DevExpress.XtraEditors.SimpleButton btnIlerle4;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ListBox LVViewListesi;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ListBox LVKolonlar;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ListBox LVToplamlar;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.ComboBoxEdit txtKolonlar;
        private DevExpress.XtraEditors.TextEdit txtDeger;
        private System.Windows.Forms.Label label5;
        public DevExpress.XtraGrid.GridControl grKisit;
        private DevExpress.XtraGrid.Views.Grid.GridView gvKisit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraEditors.SimpleButton btnKisitEkle;
        public System.Data.DataTable dtkisit = new System.Data.DataTable();
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarLargeButtonItem txtCikis;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.ComboBoxEdit txtOperator;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem1;
        private DevExpress.XtraBars.BarSubItem txtRaporListesi;
        private DevExpress.XtraBars.BarLargeButtonItem btnRaporSil;
    }
}
