/*
 * Builds a report window whose grid fills the form through a single view. It also sets up two
 * numeric text editors, one showing whole numbers (n0) and one showing two-decimal amounts (n2),
 * ready to be attached to columns.
 */
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MineTra.Genel;

namespace MineTra
{
    /// <summary>
    /// Shows the rows of a free report (FrmSerbestRapor fills the grid, its sums and editors).
    /// </summary>
    public class FrmRapor : Form
    {
        public GridControl grKayitlar;
        public GridView gvKayitlar;
        public RepositoryItemTextEdit rpsMiktar;
        public RepositoryItemTextEdit rpsTutar;
        /// <summary>
        /// The saved report's ID, -1 for an unsaved one.
        /// </summary>
        public int ID { get; set; }

        public FrmRapor(SqlCommand sorgu, SirketBilgileri _sirket)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.grKayitlar = new GridControl();
            this.gvKayitlar = new GridView();
            this.rpsMiktar = new RepositoryItemTextEdit();
            this.rpsTutar = new RepositoryItemTextEdit();
            this.grKayitlar.Dock = DockStyle.Fill;
            this.grKayitlar.MainView = this.gvKayitlar;
            this.grKayitlar.Name = "grKayitlar";
            this.grKayitlar.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gvKayitlar });
            this.gvKayitlar.GridControl = this.grKayitlar;
            this.gvKayitlar.Name = "gvKayitlar";
            this.gvKayitlar.OptionsBehavior.Editable = false;
            this.rpsMiktar.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.rpsMiktar.Mask.EditMask = "n0";
            this.rpsMiktar.Mask.UseMaskAsDisplayFormat = true;
            this.rpsTutar.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.rpsTutar.Mask.EditMask = "n2";
            this.rpsTutar.Mask.UseMaskAsDisplayFormat = true;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.grKayitlar);
            this.Name = "FrmRapor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Rapor";
        }
    }
}
