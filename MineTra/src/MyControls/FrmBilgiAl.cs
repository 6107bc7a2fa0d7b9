/*
 * Builds a small fixed-size dialog with one labelled text box and two buttons, centred on its
 * parent. A caller may set Deger to prefill the box, shows the dialog modally, then reads Deger
 * and checks Tamam.
 */
using System;
using System.Windows.Forms;

namespace MineTra.MyControls
{
    /// <summary>
    /// Asks for one value (a report name). Tamam is set only when the user confirms with Tamam.
    /// </summary>
    public class FrmBilgiAl : Form
    {
        private Label lblBilgi;
        private TextBox txtDeger;
        private Button btnTamam;
        private Button btnIptal;
        /// <summary>
        /// Starts false. Only the Tamam click sets it, and nothing in this class resets it.
        /// </summary>
        public bool Tamam;

        /// <summary>
        /// Reads and writes the text box directly, with no trimming and no check for empty text.
        /// </summary>
        public string Deger
        {
            get { return txtDeger.Text; }
            set { txtDeger.Text = value; }
        }

        public FrmBilgiAl()
        {
            this.lblBilgi = new Label();
            this.txtDeger = new TextBox();
            this.btnTamam = new Button();
            this.btnIptal = new Button();
            this.lblBilgi.Location = new System.Drawing.Point(12, 15);
            this.lblBilgi.Size = new System.Drawing.Size(60, 13);
            this.lblBilgi.Text = "İsim";
            this.txtDeger.Location = new System.Drawing.Point(78, 12);
            this.txtDeger.Name = "txtDeger";
            this.txtDeger.Size = new System.Drawing.Size(220, 20);
            this.btnTamam.Location = new System.Drawing.Point(142, 44);
            this.btnTamam.Name = "btnTamam";
            this.btnTamam.Size = new System.Drawing.Size(75, 23);
            this.btnTamam.Text = "Tamam";
            this.btnTamam.Click += new EventHandler(this.btnTamam_Click);
            // Because of this DialogResult, clicking İptal, or pressing Escape through
            // CancelButton, closes a modal dialog with Cancel and leaves Tamam false.
            this.btnIptal.DialogResult = DialogResult.Cancel;
            this.btnIptal.Location = new System.Drawing.Point(223, 44);
            this.btnIptal.Name = "btnIptal";
            this.btnIptal.Size = new System.Drawing.Size(75, 23);
            this.btnIptal.Text = "İptal";
            // Through AcceptButton, pressing Enter raises btnTamam's Click, so Enter confirms
            // exactly as a mouse click does.
            this.AcceptButton = this.btnTamam;
            this.CancelButton = this.btnIptal;
            this.ClientSize = new System.Drawing.Size(310, 79);
            this.Controls.AddRange(new Control[] { this.lblBilgi, this.txtDeger, this.btnTamam, this.btnIptal });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBilgiAl";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bilgi Al";
        }

        /// <summary>
        /// btnTamam has no DialogResult of its own. Setting the form's DialogResult here is what
        /// closes a modal dialog, and Tamam is set first.
        /// </summary>
        private void btnTamam_Click(object sender, EventArgs e)
        {
            Tamam = true;
            this.DialogResult = DialogResult.OK;
        }
    }
}
