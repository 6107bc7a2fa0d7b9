/*
 * A modal WinForms dialog that edits SQL Server connection settings held in a DbSettings object.
 * The static UpdateSettings entry point copies the settings into the controls and shows the
 * dialog. On OK it writes the control values back into that same object and rebuilds its
 * connection strings. The form keeps the object in _settings, so the test button and the database
 * list rebuild the connection string from the current control values before they connect.
 */
using RenlaVia.Shared.Services;
using Microsoft.Data.SqlClient;
using System.Windows.Forms;

namespace RenlaVia.Win
{
    public partial class DbConfig : Form
    {
        /// <summary>
        /// Same instance the caller passed to UpdateSettings, so a test or a database lookup writes
        /// control values into the caller's object even if the dialog is then cancelled.
        /// </summary>
        private DbSettings? _settings;

        /// <summary>
        /// Returns the edited instance (the one passed in, or a new one when null) on OK, and null
        /// on Cancel or close.
        /// </summary>
        public static DbSettings? UpdateSettings(string title, DbSettings? initialSettings)
        {
            using DbConfig dbConfig = new();
            dbConfig.Text = title;

            if (initialSettings == null)
            {
                initialSettings = new DbSettings();
            }

            dbConfig._settings = initialSettings;
            dbConfig.cmbServer.Text = initialSettings.Server;
            dbConfig.cmbDb.Text = initialSettings.Database;
            dbConfig.txtUser.Text = initialSettings.User;
            dbConfig.txtPassword.Text = initialSettings.Password;
            // Both radios are set: radioWindows starts checked in the designer, so when Trusted is
            // false it gets unchecked, and its CheckedChanged handler makes the user and password
            // fields visible.
            dbConfig.radioWindows.Checked = initialSettings.Trusted;
            dbConfig.radioSqlServer.Checked = !initialSettings.Trusted;

            if (dbConfig.ShowDialog() == DialogResult.OK)
            {
                if (initialSettings == null)
                {
                    initialSettings = new DbSettings();
                }

                initialSettings.Server = dbConfig.cmbServer.Text;
                initialSettings.Database = dbConfig.cmbDb.Text;
                initialSettings.User = dbConfig.txtUser.Text;
                initialSettings.Password = dbConfig.txtPassword.Text;
                initialSettings.Trusted = dbConfig.radioWindows.Checked;
                // Both strings are refreshed here, while the in-dialog UpdateSettings() refreshes
                // only ConnectionString.
                initialSettings.UpdateConnectionString();
                initialSettings.UpdateDisplayedConnectionString();

                return initialSettings;
            }

            return null;
        }

        public DbConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A switch fires both radio handlers, one unchecking and one checking; they set the same
        /// visibility, so their order doesn't matter.
        /// </summary>
        private void radioWindows_CheckedChanged(object sender, EventArgs e)
        {
            if (radioWindows.Checked)
            {
                lblUser.Visible = false;
                txtUser.Visible = false;
                lblPassword.Visible = false;
                txtPassword.Visible = false;
            }
            else
            {
                lblUser.Visible = true;
                txtUser.Visible = true;
                lblPassword.Visible = true;
                txtPassword.Visible = true;
            }
        }

        private void radioSqlServer_CheckedChanged(object sender, EventArgs e)
        {
            if (radioSqlServer.Checked)
            {
                lblUser.Visible = true;
                txtUser.Visible = true;
                lblPassword.Visible = true;
                txtPassword.Visible = true;
            }
            else
            {
                lblUser.Visible = false;
                txtUser.Visible = false;
                lblPassword.Visible = false;
                txtPassword.Visible = false;
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Re-reads the controls, so the test uses what is typed now rather than what the
            // dialog opened with.
            UpdateSettings();

            if (string.IsNullOrWhiteSpace(_settings?.ConnectionString))
            {
                MessageBox.Show("Bağlantı ayarları geçersiz.", "Bağlantı Testi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // _settings is non-null here because UpdateSettings() creates it when missing.
            if (TestConnection(_settings.ConnectionString, out string error))
            {
                MessageBox.Show("Bağlantı başarılı.", "Bağlantı Testi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Bağlantı başarısız: " + error, "Bağlantı Testi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void UpdateSettings()
        {
            if (_settings == null)
            {
                _settings = new DbSettings();
            }

            _settings.Server = cmbServer.Text;
            _settings.Database = cmbDb.Text;
            _settings.User = txtUser.Text;
            _settings.Password = txtPassword.Text;
            _settings.Trusted = radioWindows.Checked;
            _settings.UpdateConnectionString();
        }

        /// <summary>
        /// Any exception from Open is logged and its message is returned in error; the using
        /// disposes the connection on both paths.
        /// </summary>
        private static bool TestConnection(string connectionString, out string error)
        {
            error = string.Empty;
            using SqlConnection connection = new(connectionString);
            try
            {
                connection.Open();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                error = ex.Message;
                return false;
            }
        }

        private void FillDbNames()
        {
            // The finally restores the cursor, though GetDatabaseList already catches its own
            // exceptions and returns an empty list on failure.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                cmbDb.Items.Clear();
                cmbDb.Items.AddRange(GetDatabaseList().ToArray());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private List<string> GetDatabaseList()
        {
            List<string> list = new();

            try
            {
                // Only null when the form was shown without the static UpdateSettings.
                if (_settings == null)
                {
                    MessageBox.Show("Veritabanı ayarları eksik.", "Veritabanı Listesi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return list;
                }

                // Syncs the typed values first, then connects with the settings' master connection
                // string instead of ConnectionString.
                UpdateSettings();

                using SqlConnection connection = new(_settings.GetMasterConnectionString());
                using SqlCommand cmd = new("SELECT name FROM sys.databases", connection);
                connection.Open();

                SqlDataReader dataReader = cmd.ExecuteReader();
                while (dataReader.Read())
                {
                    // One row per database in sys.databases, system databases included.
                    list.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                MessageBox.Show("Veritabanı listesi alınamadı: " + ex.Message, "Veritabanı Listesi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return list;
        }

        private void cmbDb_Enter(object sender, EventArgs e)
        {
            // Runs on every focus entry, so the list is re-queried each time and replaces the
            // designer's default items.
            FillDbNames();
        }
    }
}
