/*
 * Stores and retrieves one integer setting per form, module and user. It uses the same
 * p_BelgeKaydet and p_GridAyari procedures as the layout code, keeping the number as text in
 * Aciklama and passing the form string as both @BelgeTuru and @BelgeIsmi. The load side falls back
 * to 70 whenever no usable value comes back.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MineTra.Genel
{
    public class KaydetYukseklikAyari
    {
        public static void KaydetYukseklikAyariKaydet(int Yukseklik, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {

                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", form);
                Sorgu.Parameters.AddWithValue("@Aciklama", Yukseklik.ToString());
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@Belge", null);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.ExecuteNonQuery();
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// Returns 70 in three cases: no row comes back, Aciklama is blank (for example "  " trims
        /// to length 0), or any exception occurs, such as text that Convert.ToInt32 rejects. A
        /// stored "120" returns 120.
        /// </summary>
        public static int KaydetYukseklikAyariYukle(string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", form);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        string sonuc = Convert.ToString(dr["Aciklama"]);
                        dr.Close();
                        if (sonuc.Trim().Length == 0)
                            sonuc = "70";
                        return Convert.ToInt32(sonuc);
                    }
                }
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
            return 70;

        }
    }
}
