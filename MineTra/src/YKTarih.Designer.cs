using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace MineTra
{
    public class YKTarih : DevExpress.XtraEditors.DateEdit
    {
        private bool _FarkliYildaUyariVer = true;
        private bool _BosGecilebilsin;
        private IContainer components;

        [DefaultValue(true)]
        public bool FarkliYildaUyariVer
        {
            get { return _FarkliYildaUyariVer; }
            set { _FarkliYildaUyariVer = value; }
        }

        [DefaultValue(false)]
        public bool BosGecilebilsin
        {
            get { return _BosGecilebilsin; }
            set { _BosGecilebilsin = value; }
        }

        public YKTarih()
        {
            InitializeComponent();
            Properties.EditMask = "99/99/0000";
            Properties.Mask.MaskType = MaskType.Simple;
            Properties.Mask.EditMask= "99/99/0000";
            Properties.MinValue = DateTime.Now.AddYears(-110);
            this.Leave += YKTarih_Leave;
            this.KeyDown += YKTarih_KeyDown;
            this.Click += YKTarih_Click;
            ParseEditValue += YKTarih_ParseEditValue;
            Properties.Buttons.Clear();
            EditorButton btn = new EditorButton(ButtonPredefines.Glyph);
            btn.Caption = "T";
            Properties.Buttons.Add(btn);
            
        }
        void YKTarih_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            if ("".Equals(e.Value))
            {
                e.Value = null;
                e.Handled = true;
            }
        }

        void YKTarih_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Index == 1)
            {
                this.Text = "";
            }
        }

        void YKTarih_Click(object sender, EventArgs e)
        {
            if (this.Text == "__.__.____")
            {
                this.SelectionStart = 0;
            }
        }
        void YKTarih_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (this.Text == "__.__.____")
            {
                this.SelectionStart = 0;
            }
        }
        void YKTarih_Leave(object sender, EventArgs e)
        {
            if (!_BosGecilebilsin)
            {
                if (EditValue == null || this.Text == "__.__.____")
                {
                    ((DevExpress.XtraEditors.DateEdit)sender).DateTime = DateTime.Now;
                }
            }
            if (_FarkliYildaUyariVer)
            {
                if (this.Text != "__.__.____")
                {
                    if (this.DateTime.Year != DateTime.Now.Year)
                    {
                        if (MessageBox.Show("Bulunduğunuz yıldan farklı bir yıl için işlem yapmaktasınız, devam etmek istiyor musunuz?", "Uyarı", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            ((DevExpress.XtraEditors.DateEdit)sender).DateTime = DateTime.Now;
                            ((DevExpress.XtraEditors.DateEdit)sender).Select();
                            ((DevExpress.XtraEditors.DateEdit)sender).Focus();
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
