/*
 * Opens a SQL Server connection and runs the free-report form on it. The user name and connection
 * string come from the command line, and default to "admin" and a local integrated-security
 * database when missing.
 */
using System;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using MineTra;
using MineTra.Genel;

static class Program
{
    // MineTra.Example.exe [user] [connection string]
    [STAThread]
    static void Main(string[] args)
    {
        var sirket = new SirketBilgileri
        {
            KullaniciAdi = args.Length > 0 ? args[0] : "admin",
            BaglantiCumlesi = args.Length > 1 ? args[1] : "Server=.;Database=RESTAURANT;Integrated Security=True",
        };
        using (var baglanti = new SqlConnection(sirket.BaglantiCumlesi))
        {
            baglanti.Open();
            Application.EnableVisualStyles();
            // The form gets a command with empty text that is bound to the open connection. The
            // using block closes the connection only after Application.Run returns, which happens
            // when the form closes.
            Application.Run(new FrmSerbestRapor(new SqlCommand("", baglanti), sirket));
        }
    }
}
