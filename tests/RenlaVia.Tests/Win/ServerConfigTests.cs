/*
 * Tests the ServerConfig window and its DbConfig dialog against the FLAP and RESTAURANT test
 * databases, driving their controls and private handlers through the Ui helpers. The constructor
 * deletes the settings file, reloads it, sets port 5045, and reseeds the users admin, ali and
 * veli, the default permission row and a licence row. Dispose stops the REST API, disposes every
 * window a test made and restores the test database settings. Window gives a form that has a
 * handle but was never loaded. Shown goes through Load, which starts the service, and brings the
 * form back from the tray. Until waits for state the window changes in the background.
 */
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using RenlaVia.Api;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using RenlaVia.Shared.Services;
using RenlaVia.Win;
using static RenlaVia.Tests.Win.Ui;

namespace RenlaVia.Tests.Win;

/// <summary>
/// The server window's jobs through its own handlers, over the stand-in databases: settings in the file the window
/// names, the service, the database dialog, the administrator's permission page, printers and the log.
/// </summary>
public class ServerConfigTests : IDisposable
{
    /// <summary>
    /// The user name that stores the default permission row and heads the user list.
    /// </summary>
    private const string Default = "<Varsayılan>";
    /// <summary>
    /// Tests reload this same path to check what the window saved.
    /// </summary>
    private static readonly string SettingsPath = Application.StartupPath + "\\FlapService3Settings.bin";
    /// <summary>
    /// Every form a test creates, disposed in Dispose.
    /// </summary>
    private readonly List<Form> _forms = new();

    public ServerConfigTests()
    {
        // Deleting the file first makes Load start from defaults, so no test inherits another
        // test's saved settings.
        File.Delete(SettingsPath);
        Settings.Load(SettingsPath);
        TestDb.Use();
        Settings.Instance.ServiceSettings.LocalPort = "5045";
        Settings.Instance.SaveChanges();

        // admin's password is 9876, and ali's and veli's PINs are 3141 and 3142. The default row
        // allows collecting payment and treats, ali may only cancel, and veli has no permission
        // row at all.
        TestDb.Flap(@"DELETE FROM Kullanici WHERE KullaniciAdi IN (@admin, @ali, @veli);
            DELETE FROM MobilYetkiler WHERE KullaniciAdi IN (@ali, @veli, @Default);
            DELETE FROM Lisans;
            INSERT INTO Kullanici (KullaniciAdi, Parola, Adi, Soyadi) VALUES (@admin, '9876', 'Yönetici', ''), (@ali, '3141', 'Ali', 'Kaya'), (@veli, '3142', 'Veli', 'Ak');
            INSERT INTO MobilYetkiler (KullaniciAdi, MobilKullanici, HesapAlabilsin, IkramYapabilsin) VALUES (@Default, 1, 1, 1);
            INSERT INTO MobilYetkiler (KullaniciAdi, MobilKullanici, IptalEdebilsin) VALUES (@ali, 1, 1);
            INSERT INTO Lisans (Kod, Deger, Deger2) VALUES ('bXV6', 'ZGVnZXI=', 'Y')", new { admin = "admin", ali = "ali", veli = "veli", Default });
        // Reads and drops whatever Boxes had collected, so later Boxes calls in a test see only
        // what that test caused.
        Boxes();
        Watching = true;
    }

    public void Dispose()
    {
        Watching = false;
        // The service is stopped only if it was started, with a wait of up to 30 s.
        if (RestApi.Services != null) RestApi.StopAsync().Wait(TimeSpan.FromSeconds(30));
        Call(() => _forms.ForEach(f => f.Dispose()));
        // Logger.OnLog and RestApi.OnStateChange are static, so handlers the test's windows
        // attached are removed before the next test.
        Unhook(typeof(Logger), nameof(Logger.OnLog));
        Unhook(typeof(RestApi), nameof(RestApi.OnStateChange));
        TestDb.Use();
    }

    /// <summary>A window with its handle, not loaded (loading starts the service).</summary>
    private ServerConfig Window()
    {
        // Reading Handle creates the window without showing it, so its Load, which starts the
        // service, never runs.
        var form = Call(() => { var f = new ServerConfig(); _ = f.Handle; return f; });
        _forms.Add(form);
        return form;
    }

    private static T C<T>(Form form, string name) => Get<T>(form, name);

    /// <summary>The window as the program shows it: loading starts the service and sends it to the tray, whose
    /// menu item brings it back on the tab given.</summary>
    private ServerConfig Shown(string page = "pageSettings")
    {
        var form = Call(() => { var f = new ServerConfig(); f.Show(); return f; });
        _forms.Add(form);
        // Load starts the service in the background, so the test waits for _isRunning.
        Until(() => Get<bool>(form, "_isRunning"), "service started");
        Call(() =>
        {
            // Loading sends the window to the tray; clicking ShowForm brings it back, and then the
            // requested tab is selected.
            C<ToolStripMenuItem>(form, "ShowForm").PerformClick();
            C<TabControl>(form, "tab").SelectedTab = C<TabPage>(form, page);
        });
        return form;
    }

    /// <summary>Clicks the button as a user can: only while it is visible and enabled.</summary>
    private static void Press(Form form, string button) => Call(() =>
    {
        var b = C<Button>(form, button);
        Assert.True(b.Visible && b.Enabled, button + " cannot be pressed");
        b.PerformClick();
    });

    private static MobilePermissions Permissions(string user)
    {
        using var db = new FlapDb();
        // GetPermissionsAsync is waited on synchronously so tests can poll it inside Until.
        return new MobilePermissionService(db.Connection).GetPermissionsAsync(user).GetAwaiter().GetResult();
    }

    private static string Login(int port, string pin)
    {
        using var web = new WebClient { Encoding = System.Text.Encoding.UTF8 };
        web.Headers[HttpRequestHeader.ContentType] = "application/json";
        // Posts the PIN as login JSON and returns the response body; a refused or unreachable call
        // throws WebException, which the stopped-service check relies on.
        return web.UploadString($"http://127.0.0.1:{port}/api/auth/login", "{\"password\":\"" + pin + "\"}");
    }

    [Fact]
    public void LoadsSettingsStartsTheServiceForThePhonesAndStopsIt()
    {
        // The lines already in Flap3Log.txt are counted, so only lines written during this test
        // are searched.
        var logged = File.Exists("Flap3Log.txt") ? File.ReadAllLines("Flap3Log.txt").Length : 0;
        var form = Shown();

        Assert.Contains("Database=RESTAURANT", Call(() => C<TextBox>(form, "txtConnectionString").Text));
        Assert.Contains("Database=FLAP", Call(() => C<TextBox>(form, "txtSysConnectionString").Text));
        Assert.Equal("5045", Call(() => C<ComboBox>(form, "cmbLocalPort").Text));
        // ali's PIN gets a token on port 5045, so the service is really serving the phones.
        Assert.Contains("\"accessToken\"", Login(5045, "3141"));
        // the licence rows were read; the stand-in refuses to decrypt them, so nothing is licensed
        Assert.False(Settings.Instance.LicenseDetails.RestaurantPDAv3);
        // The failed licence read is written to the log file.
        Assert.Contains(File.ReadAllLines("Flap3Log.txt").Skip(logged), l => l.Contains("Lisans çözülemedi"));
        Assert.Contains("Uygulama hazır.", Call(() => C<RichTextBox>(form, "txtLog").Text));

        // Pressed while the service runs, the toggle stops it.
        Press(form, "btnToggleService");

        Until(() => !Get<bool>(form, "_isRunning"), "service stopped");
        // Once stopped, the status label and button offer starting again.
        Assert.Equal(("Durduruldu", "Başlat"), Call(() => (C<Label>(form, "lblStatus").Text, C<Button>(form, "btnToggleService").Text)));
        Assert.Throws<WebException>(() => Login(5045, "3141"));
    }

    [Fact]
    public void OnAFreshInstallTheServiceStopsAndRunsOnTheDatabasesTheDialogsSet()
    {
        // Empty database settings are saved, as on a fresh install.
        Settings.Instance.DbSettings = new();
        Settings.Instance.SysDbSettings = new();
        Settings.Instance.SaveChanges();
        var form = Shown();

        Press(form, "btnToggleService");
        Until(() => !Get<bool>(form, "_isRunning"), "service stopped");
        // Binding 5045 after the stop shows the service released the port; Start would throw if
        // the port were still in use.
        var port = new System.Net.Sockets.TcpListener(IPAddress.Any, 5045);
        port.Start();
        port.Stop();

        // The restaurant database is set with the SQL login sa/gizli.
        Dialog(() => Press(form, "btnDbConfig"), dialog =>
        {
            C<ComboBox>(dialog, "cmbServer").Text = ".";
            C<RadioButton>(dialog, "radioSqlServer").Checked = true;
            C<TextBox>(dialog, "txtUser").Text = "sa";
            C<TextBox>(dialog, "txtPassword").Text = "gizli";
            C<ComboBox>(dialog, "cmbDb").Text = "RESTAURANT";
            C<Button>(dialog, "btnOk").PerformClick();
        });
        // The system database is set to FLAP, keeping the dialog's other values.
        Dialog(() => Press(form, "btnSysDbConfig"), dialog =>
        {
            C<ComboBox>(dialog, "cmbServer").Text = ".";
            C<ComboBox>(dialog, "cmbDb").Text = "FLAP";
            C<Button>(dialog, "btnOk").PerformClick();
        });
        // Kept so the test can check that a cancelled dialog leaves the settings object in place.
        var edited = Settings.Instance.DbSettings;
        Dialog(() => Press(form, "btnDbConfig"), dialog =>
        {
            C<ComboBox>(dialog, "cmbDb").Text = "YOK";
            C<Button>(dialog, "btnCancel").PerformClick();
        });

        // Cancel did not replace DbSettings, so the YOK typed before it was never applied.
        Assert.Same(edited, Settings.Instance.DbSettings);
        var shown = Call(() => C<TextBox>(form, "txtConnectionString").Text);
        Assert.Contains("Database=RESTAURANT", shown);
        // The window shows the connection string with the password masked.
        Assert.Contains("Password=*****", shown);
        Assert.DoesNotContain("gizli", shown);
        Assert.Contains("Database=FLAP", Call(() => C<TextBox>(form, "txtSysConnectionString").Text));
        Press(form, "btnToggleService");
        // Toggling again restarts the service on the databases just set.
        Until(() => Get<bool>(form, "_isRunning"), "service started again");
        // the phones' login reads FLAP, the table groups RESTAURANT
        using var web = new WebClient();
        web.Headers[HttpRequestHeader.Authorization] = "Bearer " + Newtonsoft.Json.Linq.JObject.Parse(Login(5045, "3141"))["accessToken"];
        // DownloadString throws on a failed call, so reaching the next line means the table groups
        // were read.
        web.DownloadString("http://127.0.0.1:5045/api/table/groups");
        // None of these steps raised a message box.
        Assert.Empty(Boxes());
        // Reloading the file shows the dialog's values were saved, password included.
        Settings.Load(SettingsPath);
        var saved = Settings.Instance.DbSettings;
        Assert.Equal((".", "RESTAURANT", false, "sa", "gizli"), (saved.Server, saved.Database, saved.Trusted, saved.User, saved.Password));
    }

    [Fact]
    public void ConnectionTestOnGoodAndBadSettings()
    {
        // The dialog is created but not shown, and its test handler is called directly.
        var dialog = Call(() => new DbConfig());
        _forms.Add(dialog);
        void Test(string server, string db, string user = null)
        {
            Call(() =>
            {
                C<ComboBox>(dialog, "cmbServer").Text = server;
                C<ComboBox>(dialog, "cmbDb").Text = db;
                // No user means Windows authentication and a user means a SQL login; in the
                // Windows cases the user box gets null.
                C<RadioButton>(dialog, user == null ? "radioWindows" : "radioSqlServer").Checked = true;
                C<TextBox>(dialog, "txtUser").Text = user;
                Run(dialog, "btnTest_Click", null, EventArgs.Empty);
            });
        }

        // Four tries in order: Windows login to FLAP, SQL login sa to RESTAURANT on (local), the
        // missing database YOK, and an empty server name.
        Test(".", "FLAP");
        Test("(local)", "RESTAURANT", "sa");
        Test(".", "YOK");
        Test("", "FLAP");

        var boxes = Boxes();
        Assert.Equal(new[] { "Bağlantı başarılı.", "Bağlantı başarılı." }, boxes.Take(2));
        // The failed connection's box starts with this prefix, followed by the error.
        Assert.StartsWith("Bağlantı başarısız: ", boxes[2]);
        // An empty server is refused as invalid settings instead of being tried.
        Assert.Equal("Bağlantı ayarları geçersiz.", boxes[3]);
    }

    [Fact]
    public void DatabaseListComesFromTheServer()
    {
        var names = new List<string>();
        // UpdateSettings opens the dialog with the given title and settings, and the callback
        // works on it while it is open.
        Dialog(() => DbConfig.UpdateSettings("Restoran Veritabanı", new DbSettings { Server = ".", Trusted = true }), dialog =>
        {
            // Entering the database box fills it from the server's list of databases.
            Run(dialog, "cmbDb_Enter", null, EventArgs.Empty);
            names.AddRange(C<ComboBox>(dialog, "cmbDb").Items.Cast<string>());
            C<TextBox>(dialog, "txtUser").Text = "kimse";
            C<RadioButton>(dialog, "radioSqlServer").Checked = true;
            // With the SQL login "kimse" the listing is refused and the box is left with no items.
            Run(dialog, "cmbDb_Enter", null, EventArgs.Empty);
            // The item count is stored behind a "|" so it cannot be mistaken for a database name.
            names.Add("|" + C<ComboBox>(dialog, "cmbDb").Items.Count);
            C<Button>(dialog, "btnCancel").PerformClick();
        });

        Assert.Contains("RESTAURANT", names);
        Assert.Contains("FLAP", names);
        // a login the server refuses: the box tells it and the list stays empty
        Assert.Equal("|0", names.Last());
        // The refusal is the only box shown, and it starts with this prefix.
        Assert.StartsWith("Veritabanı listesi alınamadı: ", Boxes().Single());
    }

    [Fact]
    public void ChosenPortIsSaved()
    {
        var form = Window();

        // Choosing an item saves the port at once; no button is pressed.
        Call(() => C<ComboBox>(form, "cmbLocalPort").SelectedItem = "5035");

        // Reloading from the file proves the choice was written, not only held in memory.
        Settings.Load(SettingsPath);
        Assert.Equal("5035", Settings.Instance.ServiceSettings.LocalPort);
    }

    private static void LogIn(ServerConfig form, string user, string password)
    {
        Call(() =>
        {
            C<TextBox>(form, "txtUserName").Text = user;
            C<TextBox>(form, "txtPassword").Text = password;
        });
        Press(form, "btnLogin");
    }

    /// <summary>Waits until the boxes show the expected state and the loads behind it are over.</summary>
    private static void Shows(ServerConfig form, bool mobile, params int[] ticked)
    {
        // The ticked indices must equal the given ones in order, and CheckedIndices lists them
        // ascending.
        Until(() => C<CheckBox>(form, "chkIsMobileUser").Checked == mobile
            && C<CheckedListBox>(form, "permissionsList").CheckedIndices.Cast<int>().SequenceEqual(ticked), "permissions shown");
        Thread.Sleep(300);
        Until(() => !Get<bool>(form, "_loadingPermissions"), "permissions loaded");
    }

    private static ServerConfig LoggedIn(ServerConfig form)
    {
        LogIn(form, "admin", "9876");
        // After login the button becomes "Çıkış", and the default row shows first with items 2 and
        // 6 ticked.
        Until(() => Get<bool>(form, "_loggedIn") && C<Button>(form, "btnLogin").Text == "Çıkış", "logged in");
        Shows(form, true, 2, 6);
        return form;
    }

    [Fact]
    public void OnlyAdminLogsInAndLogsOutWhileTheServiceRuns()
    {
        var form = Shown("pagePermissions");

        // "Admin" with a capital letter is refused as not the administrator, so the name check is
        // case sensitive.
        LogIn(form, "Admin", "9876");
        Until(() => Boxes().Contains("Yalnızca yönetici yetkilendirme yapabilir."), "name refused");
        // The right name with a wrong password gets the invalid-login box.
        LogIn(form, "admin", "0000");
        Until(() => Boxes().Contains("Geçersiz kullanıcı adı ya da parola!"), "password refused");
        Assert.False(Get<bool>(form, "_loggedIn"));

        LoggedIn(form);
        var users = Call(() => C<ListBox>(form, "userList").Items.Cast<string>().ToList());
        // The default row heads the list, and admin itself is not listed.
        Assert.Equal(Default, users[0]);
        Assert.Contains("ali", users);
        Assert.DoesNotContain("admin", users);
        // choosing a user and logging out restart the running service's cache from the window's thread
        Call(() => C<ListBox>(form, "userList").SelectedItem = "ali");
        // ali's one stored permission shows as item 7 alone.
        Shows(form, true, 7);

        // Pressed while logged in, the same button logs out.
        Press(form, "btnLogin");

        Assert.False(Get<bool>(form, "_loggedIn"));
        // Logging out empties the user list and permission boxes, clears and enables the user name
        // box, and resets the button to "Giriş".
        Assert.Equal((0, false, 0, "", true, "Giriş"), Call(() => (C<ListBox>(form, "userList").Items.Count,
            C<CheckBox>(form, "chkIsMobileUser").Checked, C<CheckedListBox>(form, "permissionsList").CheckedItems.Count,
            C<TextBox>(form, "txtUserName").Text, C<TextBox>(form, "txtUserName").Enabled, C<Button>(form, "btnLogin").Text)));
        // Logging out while the service runs raised no error box.
        Assert.Empty(Boxes());
    }

    [Fact]
    public void UsersPermissionsLoadAndTickedOnesAreStored()
    {
        var form = LoggedIn(Shown("pagePermissions"));

        Call(() => C<ListBox>(form, "userList").SelectedItem = "ali");
        Shows(form, true, 7);
        // Ticking item 3 is stored as AllowPrintCheck, and Until polls the database until it
        // appears.
        Call(() => C<CheckedListBox>(form, "permissionsList").SetItemChecked(3, true));
        Until(() => Permissions("ali").AllowPrintCheck, "ticked permission stored");
        // Unticking the mobile user box is stored as well.
        Call(() => C<CheckBox>(form, "chkIsMobileUser").Checked = false);
        Until(() => !Permissions("ali").IsMobileUser, "mobile user box stored");

        var ali = Permissions("ali");
        // AllowCancel remains from the seed, AllowPrintCheck was just added, and
        // AllowCollectPayment was never set for ali.
        Assert.Equal((true, true, false), (ali.AllowCancel, ali.AllowPrintCheck, ali.AllowCollectPayment));

        // a restart of the cache that fails to load (the restaurant database is gone) leaves the window free
        Settings.Instance.DbSettings = new DbSettings { Server = ".", Database = "YOK", Trusted = true };
        Settings.Instance.DbSettings.UpdateConnectionString();
        Call(() => C<CheckBox>(form, "chkIsMobileUser").Checked = true);
        // The permission is still stored in FLAP even though the restaurant database is gone.
        Assert.True(Permissions("ali").IsMobileUser);
        // a box that cannot be stored says so and shows the stored value again
        Settings.Instance.SysDbSettings = Settings.Instance.DbSettings;
        Boxes();
        Call(() => C<CheckBox>(form, "chkIsMobileUser").Checked = false);
        // Settings are restored before the boxes are read, so Permissions reads FLAP again.
        TestDb.Use();
        Assert.Contains("\"YOK\"", Boxes().Single());
        // The box returns to the stored true, and the database still holds true.
        Assert.True(Call(() => C<CheckBox>(form, "chkIsMobileUser").Checked));
        Assert.True(Permissions("ali").IsMobileUser);
    }

    [Fact]
    public void PermissionsCopyFromTheDefaultToOneUserAndToAll()
    {
        var form = LoggedIn(Shown("pagePermissions"));

        Call(() => C<ListBox>(form, "userList").SelectedItem = "ali");
        Shows(form, true, 7);
        // With a user chosen, the button copies from the default row.
        Assert.Equal("Varsayılandan Kopyala", Call(() => C<Button>(form, "btnCopyPermissions").Text));
        Press(form, "btnCopyPermissions");
        // ali now shows the default's items 2 and 6 and has lost item 7.
        Shows(form, true, 2, 6);
        var ali = Permissions("ali");
        // The copy replaces ali's permissions: payment and treat come from the default, and cancel
        // is gone.
        Assert.Equal((true, true, false), (ali.AllowCollectPayment, ali.AllowOfferTreat, ali.AllowCancel));
        // Copying to one user leaves veli unchanged.
        Assert.False(Permissions("veli").AllowCollectPayment);

        // Index 0 is the default row, which turns the button into copy-to-all.
        Call(() => C<ListBox>(form, "userList").SelectedIndex = 0);
        Shows(form, true, 2, 6);
        Assert.Equal("Tüm Kullanıcılara Kopyala", Call(() => C<Button>(form, "btnCopyPermissions").Text));
        Press(form, "btnCopyPermissions");

        Until(() => Permissions("veli").AllowCollectPayment, "copied to all");
        var veli = Permissions("veli");
        // veli gains the default's treat permission, but the copy does not make veli a mobile
        // user.
        Assert.Equal((true, false, false), (veli.AllowOfferTreat, veli.AllowCancel, veli.IsMobileUser));
    }

    [Fact]
    public void TestPrinterChoiceReachesThePrintClient()
    {
        var form = Window();

        // Changing the radio sets the static PrintServiceClient.TestPrint at once.
        Call(() => C<RadioButton>(form, "radioTest").Checked = true);
        Assert.True(PrintServiceClient.TestPrint);
        Call(() => C<RadioButton>(form, "radioDefinedPrinters").Checked = true);
        Assert.False(PrintServiceClient.TestPrint);
    }

    [Fact]
    public void LogLinesReachTheLogBoxNewestFirstAndTheLogFile()
    {
        var form = Window();
        // StartLogging is invoked on the window so Logger lines reach its log box.
        Call(() => Run(form, "StartLogging"));
        var first = Guid.NewGuid().ToString();
        var second = Guid.NewGuid().ToString();

        // Two unique lines, so their positions can be found in both the box and the file.
        Logger.Write(first);
        Logger.Write(second);

        var log = Call(() => C<RichTextBox>(form, "txtLog").Text);
        // The box puts the newest line on top, so the second line comes before the first.
        Assert.True(log.IndexOf(second) < log.IndexOf(first) && log.IndexOf(second) >= 0);
        var file = File.ReadAllText("Flap3Log.txt");
        // The file appends, so the first line comes before the second.
        Assert.True(file.IndexOf(first) < file.IndexOf(second) && file.IndexOf(first) >= 0);
    }
}
