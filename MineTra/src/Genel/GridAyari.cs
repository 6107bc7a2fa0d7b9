/*
 * Persists the layouts of DevExpress grid views, layout controls, dock managers, pivot grids and
 * ribbons per user in the database, and restores them later. Each save method serializes the
 * control with SaveLayoutToStream, reads the bytes back as one string and sends it as @Aciklama to
 * p_BelgeKaydet. Each load method calls p_GridAyari with the same key values and feeds the
 * returned Aciklama column into RestoreLayoutFromStream. The key values are the user ID, the form
 * and module strings, a name taken from the control and the fixed ID -3, and the delete methods
 * match rows in Belgeler on those same values. Every method reuses the caller's SqlCommand, so its
 * connection must be usable, and any parameters already on it are discarded.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.NavBar;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace MineTra.Genel
{
    /// <summary>
    /// Holds only static methods and no state. Each call brings its own control, key strings,
    /// command and user ID. Save, load and delete for one control line up only when they are given
    /// identical form, modul and KullaniciID values, because these go into the parameters of every
    /// call.
    /// </summary>
    public class GridAyari
    {
        public static void GridAyarKaydet(GridView gv, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {
                // gridi xml stringe çevirip database kaydeder
                string layoutXml = "";
                // The layout is written into memory first so it can be rewound and read back as
                // text; the stream is disposed together with the reader below.
                MemoryStream stream = new MemoryStream();
                gv.SaveLayoutToStream(stream);
                // Rewinding is required: without it the reader would start where writing stopped
                // and return an empty string.
                stream.Position = 0;
                // StreamReader honours a byte order mark if the layout writes one, and otherwise
                // reads UTF-8, so the whole layout becomes a single string.
                using (var reader = new StreamReader(stream))
                {
                    layoutXml = reader.ReadToEnd();
                }
                // Clearing is needed because Sorgu is shared with other calls; parameters left
                // over from an earlier command would otherwise be sent to the procedure as well.
                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                // @BelgeID and @ID are fixed at -1 and -3 in every save here, and the load and
                // delete methods send the same -3 for @ID.
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", gv.Name);
                Sorgu.Parameters.AddWithValue("@Aciklama", layoutXml);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                // A C# null value, unlike DBNull.Value, makes SqlClient leave this parameter out
                // of the call, so the procedure's own handling of a missing @Belge applies.
                Sorgu.Parameters.AddWithValue("@Belge", null);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                // CommandType is set only after the parameters are added, but before execution,
                // which is all that matters; without it the name p_BelgeKaydet would be sent as
                // SQL text.
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.ExecuteNonQuery();
            }
            catch (Exception hata)
            {
                // Any failure, whether in serialization or in the database, ends up here. The
                // details go to Hata.YKHata.Kaydet together with Sorgu, and the caller receives no
                // exception.
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// Same save path as the GridView version, applied to a LayoutControl, whose Name is used
        /// as the stored key name.
        /// </summary>
        public static void GridAyarKaydetLayout(DevExpress.XtraLayout.LayoutControl ly, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {
                // gridi xml stringe çevirip database kaydeder
                string layoutXml = "";
                MemoryStream stream = new MemoryStream();
                ly.SaveLayoutToStream(stream);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    layoutXml = reader.ReadToEnd();
                }
                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.Name);
                Sorgu.Parameters.AddWithValue("@Aciklama", layoutXml);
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
        /// Same save path for a DockManager, but the key name is the manager's LayoutVersion value
        /// rather than a control Name. Changing LayoutVersion therefore changes which key the
        /// DockManager save, load and delete methods all send.
        /// </summary>
        public static void GridAyarKaydetDockManager(DevExpress.XtraBars.Docking.DockManager ly, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {
                // gridi xml stringe çevirip database kaydeder
                string layoutXml = "";
                MemoryStream stream = new MemoryStream();
                ly.SaveLayoutToStream(stream);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    layoutXml = reader.ReadToEnd();
                }
                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.LayoutVersion);
                Sorgu.Parameters.AddWithValue("@Aciklama", layoutXml);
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
        /// Restores a GridView layout saved by GridAyarKaydet with the same form, modul and user.
        /// When p_GridAyari returns no row, the grid keeps its current layout; when it returns
        /// several rows, only the first row's Aciklama is used.
        /// </summary>
        public static void GridAyarYukle(GridView gv, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                // Only the lookup key is sent here: no @BelgeID, @Aciklama or @Belge, unlike the
                // save call.
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", gv.Name);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                // Disposing the reader at the end of this block closes it, which on a connection
                // without multiple active result sets is required before Sorgu can execute again.
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        MemoryStream stream = new MemoryStream();

                        // Disposing the writer also closes the memory stream, and that happens
                        // only after RestoreLayoutFromStream has read it.
                        using (var writer = new StreamWriter(stream))
                        {
                            // AutoFlush pushes the written text into the stream at once. Without
                            // it the bytes could still sit in the writer's buffer when the grid
                            // reads the stream, and the grid would get nothing or a cut-off
                            // layout.
                            writer.AutoFlush = true;
                            // Convert.ToString turns a DBNull column into an empty string, so a
                            // null Aciklama produces an empty stream instead of a cast exception.
                            writer.Write(Convert.ToString(dr["Aciklama"]));
                            // Rewind after writing so the restore starts at the first byte;
                            // StreamWriter's default encoding here is UTF-8 without a byte order
                            // mark.
                            stream.Position = 0;
                            gv.RestoreLayoutFromStream(stream);
                        }
                    }
                }
            }
            catch (Exception hata)
            {
                // As in the save methods, errors from the query or from reading the stored layout
                // are handed to Hata.YKHata.Kaydet and are not rethrown.
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// LayoutControl counterpart of GridAyarYukle, keyed by the control's Name.
        /// </summary>
        public static void GridAyarYukleLayout(DevExpress.XtraLayout.LayoutControl ly, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.Name);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        MemoryStream stream = new MemoryStream();

                        using (var writer = new StreamWriter(stream))
                        {
                            writer.AutoFlush = true;
                            writer.Write(Convert.ToString(dr["Aciklama"]));
                            stream.Position = 0;
                            ly.RestoreLayoutFromStream(stream);
                        }
                    }
                }
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// DockManager counterpart, keyed by LayoutVersion like the DockManager save and delete, so
        /// the value must equal the one in effect when the layout was saved.
        /// </summary>
        public static void GridAyarYukleDockManager(DevExpress.XtraBars.Docking.DockManager ly, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.LayoutVersion);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        MemoryStream stream = new MemoryStream();

                        using (var writer = new StreamWriter(stream))
                        {
                            writer.AutoFlush = true;
                            writer.Write(Convert.ToString(dr["Aciklama"]));
                            stream.Position = 0;
                            ly.RestoreLayoutFromStream(stream);
                        }
                    }
                }
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// PivotGridControl version of the save: same procedure, parameters and key rules as the
        /// GridView overload, with the pivot control's Name as the key name.
        /// </summary>
        public static void GridAyarKaydet(bool pivot, DevExpress.XtraPivotGrid.PivotGridControl gv, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {
                // gridi xml stringe çevirip database kaydeder
                string layoutXml = "";
                MemoryStream stream = new MemoryStream();
                gv.SaveLayoutToStream(stream);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    layoutXml = reader.ReadToEnd();
                }
                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", gv.Name);
                Sorgu.Parameters.AddWithValue("@Aciklama", layoutXml);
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
        /// PivotGridControl version of the load, restoring through the pivot control's own
        /// RestoreLayoutFromStream.
        /// </summary>
        public static void GridAyarYukle(bool pivot, DevExpress.XtraPivotGrid.PivotGridControl gv, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", gv.Name);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        MemoryStream stream = new MemoryStream();

                        using (var writer = new StreamWriter(stream))
                        {
                            writer.AutoFlush = true;
                            writer.Write(Convert.ToString(dr["Aciklama"]));
                            stream.Position = 0;
                            gv.RestoreLayoutFromStream(stream);
                        }
                    }
                }
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// Removes the stored GridView layout with a direct DELETE rather than a procedure. Unlike
        /// save and load it has no try/catch, so database errors reach the caller.
        /// </summary>
        public static void GridAyarSil(GridView gv, string form, string modul, SqlCommand Sorgu, int KullaniciID)
        {
            Sorgu.Parameters.Clear();
            // CommandType must be switched back to Text because an earlier call on the same Sorgu
            // may have left it set to StoredProcedure.
            Sorgu.CommandType = CommandType.Text;
            // All five conditions must match, so a row saved under a different form, modul, user,
            // name or ID value is left alone; deleting zero rows is not an error.
            Sorgu.CommandText = "Delete From Belgeler Where ID = @ID and Modul = @Modul and BelgeIsmi = @BelgeIsmi and BelgeTuru = @BelgeTuru and KayitYapanKullanici = @KayitYapanKullanici";
            Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
            Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
            Sorgu.Parameters.AddWithValue("@BelgeIsmi", gv.Name);
            Sorgu.Parameters.AddWithValue("@Modul", modul);
            // This -3 matches the fixed @ID value sent by the save and load methods.
            Sorgu.Parameters.AddWithValue("@ID", -3);
            Sorgu.ExecuteNonQuery();
        }
        /// <summary>
        /// LayoutControl version of the delete, keyed by the control's Name.
        /// </summary>
        public static void GridAyarSilLayout(DevExpress.XtraLayout.LayoutControl ly, string form, string modul, SqlCommand Sorgu, int KullaniciID)
        {
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.Text;
            Sorgu.CommandText = "Delete From Belgeler Where ID = @ID and Modul = @Modul and BelgeIsmi = @BelgeIsmi and BelgeTuru = @BelgeTuru and KayitYapanKullanici = @KayitYapanKullanici";
            Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
            Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
            Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.Name);
            Sorgu.Parameters.AddWithValue("@Modul", modul);
            Sorgu.Parameters.AddWithValue("@ID", -3);
            Sorgu.ExecuteNonQuery();
        }
        /// <summary>
        /// DockManager version of the delete, keyed by LayoutVersion like its save and load.
        /// </summary>
        public static void GridAyarSilDockManager(DevExpress.XtraBars.Docking.DockManager ly, string form, string modul, SqlCommand Sorgu, int KullaniciID)
        {
            Sorgu.Parameters.Clear();
            Sorgu.CommandType = CommandType.Text;
            Sorgu.CommandText = "Delete From Belgeler Where ID = @ID and Modul = @Modul and BelgeIsmi = @BelgeIsmi and BelgeTuru = @BelgeTuru and KayitYapanKullanici = @KayitYapanKullanici";
            Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
            Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
            Sorgu.Parameters.AddWithValue("@BelgeIsmi", ly.LayoutVersion);
            Sorgu.Parameters.AddWithValue("@Modul", modul);
            Sorgu.Parameters.AddWithValue("@ID", -3);
            Sorgu.ExecuteNonQuery();
        }
        /// <summary>
        /// Ribbon counterpart of the load; the same key rules apply, with the RibbonControl's Name
        /// as the key name.
        /// </summary>
        public static void GridAyarYukleRibbon(RibbonControl rb, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi yükler
        {
            try
            {
                Sorgu.Parameters.Clear();
                Sorgu.CommandType = CommandType.StoredProcedure;
                Sorgu.CommandText = "p_GridAyari";
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", rb.Name);
                Sorgu.Parameters.AddWithValue("@Modul", modul);
                Sorgu.Parameters.AddWithValue("@ID", -3);
                using (SqlDataReader dr = Sorgu.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        MemoryStream stream = new MemoryStream();

                        using (var writer = new StreamWriter(stream))
                        {
                            writer.AutoFlush = true;
                            writer.Write(Convert.ToString(dr["Aciklama"]));
                            stream.Position = 0;
                            rb.RestoreLayoutFromStream(stream);
                        }
                    }
                }
            }
            catch (Exception hata)
            {
                Hata.YKHata.Kaydet(Sorgu, DateTime.Now.ToString(), "", MethodBase.GetCurrentMethod().Name, Application.ProductVersion, hata.Message, hata.ToString());
            }
        }
        /// <summary>
        /// Ribbon counterpart of the save, storing the RibbonControl layout under its Name.
        /// </summary>
        public static void GridAyarKaydetRibbon(RibbonControl rb, string form, string modul, SqlCommand Sorgu, int KullaniciID) // gridi kaydeder
        {
            try
            {
                // gridi xml stringe çevirip database kaydeder
                string layoutXml = "";
                MemoryStream stream = new MemoryStream();
                rb.SaveLayoutToStream(stream);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    layoutXml = reader.ReadToEnd();
                }

                Sorgu.Parameters.Clear();
                Sorgu.CommandText = "p_BelgeKaydet";
                Sorgu.Parameters.AddWithValue("@BelgeID", -1);
                Sorgu.Parameters.AddWithValue("@KayitYapanKullanici", KullaniciID);
                Sorgu.Parameters.AddWithValue("@BelgeTuru", form);
                Sorgu.Parameters.AddWithValue("@BelgeIsmi", rb.Name);
                Sorgu.Parameters.AddWithValue("@Aciklama", layoutXml);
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

    }
}
