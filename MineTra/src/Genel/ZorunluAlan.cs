/*
 * Checks that the controls listed as mandatory for a module are filled in on a form, and warns the
 * user about the first empty one. KontrolEt maps the module type to a module name and loads
 * control names from p_ZorunluAlanGetir. It then looks up each name anywhere in the form's control
 * tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace MineTra.Genel
{
    public class ZorunluAlan
    {
        public static bool KontrolEt(ModulTipi tip, Form frm, SqlCommand Sorgu)
        {
            string Modul = "";
            switch (tip)
            {
                case ModulTipi.Stok:
                    Modul = "Stok Kart Kaydı";
                    break;
                case ModulTipi.Cari:
                    break;
                case ModulTipi.CariHareketi:
                    break;
                case ModulTipi.StokHareketi:
                    break;
                default:
                    break;
            }
            
            ArrayList kontrolIsimleri = new ArrayList();
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.StoredProcedure;
            Sorgu.CommandText = "p_ZorunluAlanGetir";
            Sorgu.Parameters.AddWithValue("@Modul", Modul);
            // All names are read first, so the reader is closed before the form is inspected.
            using (SqlDataReader dr = Sorgu.ExecuteReader())
            {
                while (dr.Read())
                {
                    kontrolIsimleri.Add(Convert.ToString(dr["KontrolIsmi"]));
                }
            }
            // Names with no matching control are skipped, and only the first control found under a
            // name is tested. For example, if "txtStokKodu" holds "  ", the message names
            // "StokKodu" and false is returned at once, leaving later fields unchecked.
            foreach (string item in kontrolIsimleri)
            {
                if (frm.Controls.Find(item, true).Count() > 0)
                {
                    if (frm.Controls.Find(item, true)[0].Text.Trim().Length == 0)
                    {
                        MessageBox.Show(frm.Controls.Find(item, true)[0].Name.Replace("txt","") + " alanı zorunludur, lütfen giriş yapınız.", "Uyarı",MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
