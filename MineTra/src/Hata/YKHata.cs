using System.Data;
using Microsoft.Data.SqlClient;

namespace MineTra.Hata
{
    public static class YKHata
    {
        /// <summary>
        /// Writes the error to the Hatalar table through the caller's command. A failure here is
        /// swallowed, so that logging an error never raises another.
        /// </summary>
        public static void Kaydet(SqlCommand sorgu, string tarih, string form, string metot, string versiyon, string mesaj, string detay)
        {
            try
            {
                sorgu.Parameters.Clear();
                sorgu.CommandType = CommandType.Text;
                sorgu.CommandText = "Insert Into Hatalar (Tarih, Form, Metot, Versiyon, Mesaj, Detay) Values (@Tarih, @Form, @Metot, @Versiyon, @Mesaj, @Detay)";
                sorgu.Parameters.AddWithValue("@Tarih", tarih);
                sorgu.Parameters.AddWithValue("@Form", form);
                sorgu.Parameters.AddWithValue("@Metot", metot);
                sorgu.Parameters.AddWithValue("@Versiyon", versiyon);
                sorgu.Parameters.AddWithValue("@Mesaj", mesaj);
                sorgu.Parameters.AddWithValue("@Detay", detay);
                sorgu.ExecuteNonQuery();
            }
            catch
            {
            }
        }
    }
}
