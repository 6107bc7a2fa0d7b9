/*
 * The form is the service's control window. On load it routes log lines into the log box, reads
 * the settings file into the database and port fields, subscribes to RestApi state changes, and
 * then tries to start the REST service on the chosen port, hiding itself to the tray. The database
 * buttons edit cloned settings and save them only when the dialog returns a non-null result, while
 * the port list saves on every change. The permissions tab opens only after an admin login, which
 * fills the user list with a default entry at index 0 followed by users from the database;
 * selecting an entry loads its MobilePermissions into _selectedPermissions and then into the check
 * boxes. Ticking a permission or the mobile-user box writes that one value straight to the
 * database, and _loadingPermissions keeps loads done from code from writing back.
 */
using RenlaVia.Api;
using RenlaVia.Api.Services;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using RenlaVia.Shared.Services;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;

namespace RenlaVia.Win
{
	public partial class ServerConfig : Form
	{
		/// <summary>
		/// Mirrors the last state reported through RestApi.OnStateChange by way of UpdateUIState.
		/// ToggleService reads it to choose between stopping and starting.
		/// </summary>
		private bool _isRunning = false;
		/// <summary>
		/// Set while ToggleService dispatches a start or stop, so a second call returns at once. It
		/// is cleared in finally as soon as the task is queued, not when the service has actually
		/// changed state.
		/// </summary>
		private bool _inProgress = false;
		/// <summary>
		/// Set only by ExitApp_Click, so that ServerConfig_FormClosing lets the close through
		/// instead of minimizing.
		/// </summary>
		private bool _exiting = false;
		/// <summary>
		/// Set by LoginAsync only after the user list is filled, and cleared by Logout.
		/// UpdatePermissionUI shows or hides the permission groups from it.
		/// </summary>
		private bool _loggedIn = false;
		/// <summary>
		/// True while LoadPermissionsUI sets boxes from code, so permissionsList_ItemCheck does not
		/// write those changes to the database.
		/// </summary>
		private bool _loadingPermissions = false;
		/// <summary>
		/// Holds the permissions of the selected list entry. It is replaced on load, copy or
		/// logout, and LoadPermissionsUI copies it into the controls.
		/// </summary>
		private MobilePermissions _selectedPermissions = new();
		/// <summary>
		/// A count of one lets only one ReloadCache restart run at a time.
		/// </summary>
		private readonly SemaphoreSlim _reloadSemaphore = new(1, 1);
		public ServerConfig()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The order matters. Logging is hooked first so the later messages reach the box, settings
		/// load before ToggleService reads the port and connection text, and the state handler is
		/// in place before a start can report.
		/// </summary>
		private void ServerConfig_Load(object sender, EventArgs e)
		{
			StartLogging();
			StartSettings();
			StartUpdateUI();

			Logger.Write("Uygulama hazır.");

			// A start is attempted on every launch, without the empty-database check that
			// btnToggleService_Click makes.
			ToggleService();
		}

		private void StartUpdateUI()
		{
			// RestApi may raise state changes off the window's thread. Invoke waits until the
			// window's thread has applied them.
			RestApi.OnStateChange += (sender, args) =>
			  {
				  if (InvokeRequired)
				  {
					  this.Invoke(new EventHandler<(string state, bool isRunning)>((s, e) =>
					  {
						  UpdateUIState(e.state, e.isRunning);
					  }), sender, args);

					  return;
				  }

				  UpdateUIState(args.state, args.isRunning);
			  };
		}
		private void StartLogging()
		{
			// Clears the designer's ">" placeholder, so the box holds only logged lines.
			txtLog.Text = "";
			Logger.OnLog += (sender, log) =>
			{
				// Posted, not waited for: the window's thread may itself be waiting on the code that logs.
				if (InvokeRequired)
				{
					this.BeginInvoke(new EventHandler<string>((s, e) =>
					{
						AddLog(e);
					}), sender, log);

					return;
				}

				AddLog(log);
			};
		}
		private void StartSettings()
		{
			// The file sits beside the executable. For each database, the two Update calls then
			// rebuild the connection string and the separate DisplayedConnectionString shown in
			// the read-only boxes.
			Settings.Load(Application.StartupPath + "\\FlapService3Settings.bin");
			Settings.Instance.DbSettings.UpdateConnectionString();
			Settings.Instance.DbSettings.UpdateDisplayedConnectionString();

			Settings.Instance.SysDbSettings.UpdateConnectionString();
			Settings.Instance.SysDbSettings.UpdateDisplayedConnectionString();

			txtConnectionString.Text = Settings.Instance.DbSettings.DisplayedConnectionString;
			txtSysConnectionString.Text = Settings.Instance.SysDbSettings.DisplayedConnectionString;
			// Falls back to "localhost" when Network.BaseAddress is null.
			txtLocalAddress.Text = Network.BaseAddress ?? "localhost";
			cmbLocalPort.Text = Settings.Instance.ServiceSettings.LocalPort;

			// The licence is read only when a system database connection is configured, and the
			// displayed text serves as the test.
			if (!String.IsNullOrEmpty(txtSysConnectionString.Text))
			{
				LicenseChecked();
			}

			Logger.Write("Ayarlar yüklendi.");
		}
		/// <summary>
		/// While the service runs, the database and port controls are locked, so their settings
		/// cannot change under it. Each call builds a new bold Font from the current one, and
		/// DoEvents repaints at once.
		/// </summary>
		private void UpdateUIState(string state, bool isRunning)
		{
			_isRunning = isRunning;
			lblStatus.Text = state;
			lblStatus.ForeColor = isRunning ? Color.Blue : Color.Gray;
			lblStatus.Font = new Font(lblStatus.Font, FontStyle.Bold);
			lblStatus.Cursor = Cursors.Default;

			btnDbConfig.Enabled = !isRunning;
			btnSysDbConfig.Enabled = !isRunning;
			cmbLocalPort.Enabled = !isRunning;
			btnToggleService.Text = _isRunning ? "Durdur" : "Başlat";

			Application.DoEvents();
		}

		private void AddLog(string log)
		{
			// Prepends, so the newest line is on top. The whole text is rewritten for each line,
			// so the cost grows with the log's length.
			txtLog.Text = log + txtLog.Text;

			Application.DoEvents();
		}

		private void cmbLocalPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Saved at once. The port takes effect at the next start, when ToggleService parses
			// the combo; the combo is disabled while the service runs.
			Settings.Instance.ServiceSettings.LocalPort = cmbLocalPort.Text;
			Settings.Instance.SaveChanges();
		}

		private void btnDbConfig_Click(object sender, EventArgs e)
		{
			// The dialog edits a clone, so a cancelled dialog, which returns null, leaves the live
			// settings untouched.
			var dbSettings = DbConfig.UpdateSettings(
				"Restoran Veritabanı",
				Settings.Instance.DbSettings.Clone()
			);
			if (dbSettings is null)
			{
				return;
			}

			Settings.Instance.DbSettings = dbSettings;
			Settings.Instance.SaveChanges();
			txtConnectionString.Text = Settings.Instance.DbSettings.DisplayedConnectionString;

			Logger.Write("Veritabanı ayarları güncellendi.");
		}

		private void btnSysDbConfig_Click(object sender, EventArgs e)
		{
			// Same flow as btnDbConfig_Click, applied to SysDbSettings.
			var dbSettings = DbConfig.UpdateSettings(
				"Flap Veritabanı",
				Settings.Instance.SysDbSettings.Clone()
			);
			if (dbSettings is null)
			{
				return;
			}

			Settings.Instance.SysDbSettings = dbSettings;
			Settings.Instance.SaveChanges();
			txtSysConnectionString.Text = Settings.Instance.SysDbSettings.DisplayedConnectionString;

			Logger.Write("Sistem veritabanı ayarları güncellendi.");
		}

		private void btnToggleService_Click(object sender, EventArgs e)
		{
			// Only a start needs the databases: a service started on load without them can still be stopped.
			if (!_isRunning && (Settings.Instance.SysDbSettings.IsEmpty || Settings.Instance.DbSettings.IsEmpty))
			{
				MessageBox.Show("Servisi başlatmak için veritabanı ayarlarını tamamlayın.");

				UpdateUIState("Durduruldu", false);

				return;
			}

			ToggleService();
		}
		/// <summary>
		/// Neither branch waits for the service: start and stop run on the thread pool, and the UI
		/// learns the outcome only through OnStateChange. The catch sees only what throws on this
		/// thread, chiefly int.Parse of the port text.
		/// </summary>
		private void ToggleService()
		{
			// Queued on every call, before the _inProgress test, and kept off the window's thread
			// because LicenseChecked blocks on a database call.
			if (!String.IsNullOrEmpty(txtSysConnectionString.Text))
			{
				Task.Run(() =>
				{
					LicenseChecked();
				});
			}

			if (_inProgress) return;
			_inProgress = true;

			btnToggleService.Enabled = false;
			Application.DoEvents();

			try
			{
				// Returning here still runs finally, which re-enables the button; the window stays
				// visible on a stop.
				if (_isRunning)
				{
					Task.Run(RestApi.StopAsync);
					return;
				}

				// "5035" parses to 5035. Empty text, with no item selected, throws a
				// FormatException, which is logged, shown and reset to the stopped state.
				var port = int.Parse(cmbLocalPort.Text);
				Task.Run(async () =>
				{
					await RestApi.StartAsync(port);
				});

				// Once a start is queued, the window goes to the tray; ShowForm_Click brings it
				// back.
				Hide();
			}
			catch (Exception ex)
			{
				Logger.Write("Hata: " + ex.Message);

				MessageBox.Show(ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);

				UpdateUIState("Durduruldu", false);
			}
			finally
			{
				_inProgress = false;

				btnToggleService.Enabled = true;
				Application.DoEvents();
			}
		}

		private void lblStatus_Click(object sender, EventArgs e)
		{

		}

		private void btnShowLogHistory_Click(object sender, EventArgs e)
		{
			try
			{
				// UseShellExecute opens the file with its associated program. The relative name
				// resolves against the current directory.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("Flap3Log.txt") { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				MessageBox.Show("Log dosyası açılamadı: " + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void printerRadios_CheckedChanged(object sender, EventArgs e)
		{
			// Both radios share this handler and only radioTest is read, so either event sets the
			// same static flag.
			PrintServiceClient.TestPrint = radioTest.Checked;
		}

		private void LicenseChecked()
		{
			// The licence flags come from the Flap database. A failure leaves them as they were, so
			// no licence is granted by it.
			try
			{
				using var sysDb = new FlapDb();
				// Blocks until GetLicenseAsync finishes. Its returned value is discarded.
				new LicenseService(sysDb.Connection).GetLicenseAsync().ConfigureAwait(false).GetAwaiter().GetResult();
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);
			}
		}

		private void ShowForm_Click(object sender, EventArgs e)
		{
			// Show alone would leave a minimized window minimized, so the state is reset to
			// Normal.
			Show();
			this.WindowState = FormWindowState.Normal;
		}

		private void ServerConfig_Resize(object sender, EventArgs e)
		{
			// Hiding a minimized window removes it from the taskbar and leaves only the tray icon.
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.Hide();
			}
		}

		private void ExitApp_Click(object sender, EventArgs e)
		{
			_exiting = true;

			// The tray icon is hidden before exiting so it leaves the notification area at once.
			// _exiting lets the closing raised by Application.Exit proceed.
			trayIcon.Visible = false;
			Application.DoEvents();

			Application.Exit();
		}

		private void ServerConfig_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_exiting || e.CloseReason == CloseReason.WindowsShutDown)
			{
				return;
			}

			// The close box only minimizes, and ServerConfig_Resize then hides the form. Only
			// ExitApp, or a system shutdown or logoff, lets the close go through.
			e.Cancel = true;
			this.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// One button both logs in and logs out. LoginAsync catches its own exceptions, so this
		/// async void handler does not surface them.
		/// </summary>
		private async void btnLogin_Click(object sender, EventArgs e)
		{
			if (_loggedIn)
			{
				Logout();

				txtUserName.Text = "";
				txtPassword.Text = "";
			}
			else
			{
				await LoginAsync();
			}

			// Runs after either path. After a failed login _loggedIn stays false, so the groups
			// stay hidden.
			UpdatePermissionUI();
		}
		private void Logout()
		{
			_loggedIn = false;

			// The list is emptied first, so no user is selected while the boxes are cleared and
			// nothing is written back.
			userList.Items.Clear();

			// A new MobilePermissions holds the type's default values, and LoadPermissionsUI then
			// shows those in the boxes.
			_selectedPermissions = new();
			LoadPermissionsUI();
		}

		private void UpdatePermissionUI()
		{
			userListGroup.Visible = _loggedIn;
			permissionsGroup.Visible = _loggedIn;

			txtUserName.Enabled = !_loggedIn;
			txtPassword.Enabled = !_loggedIn;
			btnLogin.Text = _loggedIn ? "Çıkış" : "Giriş";

			if (_loggedIn)
			{
				// Checked after the group has been made visible. Selecting index 0 raises
				// userList_SelectedIndexChanged, which loads the default entry's permissions
				// again.
				if (userList.Visible)
				{
					if (userList.Items.Count > 0)
					{
						userList.SelectedIndex = 0;
					}

					userList.Focus();
				}
			}

			Application.DoEvents();
		}

		/// <summary>
		/// The checks run in order: a non-blank name, exactly "admin", then a non-blank password,
		/// and each failure is shown as a warning. After the first ConfigureAwait(false) await the
		/// code may run on a pool thread, which is why the list update tests InvokeRequired.
		/// </summary>
		private async Task LoginAsync()
		{
			try
			{
				var userName = txtUserName.Text;
				if (String.IsNullOrWhiteSpace(userName))
				{
					throw new ArgumentException("Kullanıcı adı geçersiz");
				}

				if (userName is not "admin")
				{
					throw new ArgumentException("Yalnızca yönetici yetkilendirme yapabilir.");
				}

				if (String.IsNullOrWhiteSpace(txtPassword.Text))
				{
					throw new ArgumentException("Parola geçersiz");
				}

				using var sysDb = new FlapDb();
				var permissionService = new MobilePermissionService(sysDb.Connection);
				await permissionService.LoginAsync(txtUserName.Text, txtPassword.Text).ConfigureAwait(false);

				var users = await permissionService.GetUsersAsync().ConfigureAwait(false);
				var usersList = new List<string>()
				{
					"<Varsayılan>"
				};

				// A user with a null name gets the placeholder, and order follows GetUsersAsync.
				// For example, users "garson1" and null give ["<Varsayılan>", "garson1",
				// "<Bilinmeyen Kullanıcı>"].
				usersList.AddRange(users.Select(i => i.UserName ?? "<Bilinmeyen Kullanıcı>"));

				if (userList.InvokeRequired)
				{
					userList.Invoke(new Action(() =>
					{
						userList.Items.Clear();
						userList.Items.AddRange(usersList.ToArray());
					}));
				}
				else
				{
					userList.Items.Clear();
					userList.Items.AddRange(usersList.ToArray());
				}

				_loggedIn = true;

				await LoadPermissionsAsync().ConfigureAwait(false);
			}
			catch (ArgumentException aex)
			{
				MessageBox.Show(aex.Message, "Giriş Hatası", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Beklenmeyen bir hata oluştu:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Reads the selected name on the window's thread. With no selection it falls back to index
		/// 0, the default entry, whose display text is passed as the user name. Any failure,
		/// including an empty list, resets _selectedPermissions, and finally always pushes the
		/// result to the controls.
		/// </summary>
		private async Task LoadPermissionsAsync()
		{
			try
			{
				var selectedUser = default(string);

				userList.Invoke(new Action(() =>
				{
					if (userList.Items.Count == 0)
						throw new Exception("Tanımlı kullanıcı yok.");

					selectedUser = userList.Items[Math.Max(userList.SelectedIndex, 0)]?.ToString();
				}));

				using var sysDb = new FlapDb();
				// The "" fallback applies only when the item's ToString returns null.
				_selectedPermissions = await new MobilePermissionService(sysDb.Connection)
					.GetPermissionsAsync(selectedUser ?? "")
					.ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				Logger.WriteException(ex);
				_selectedPermissions = new();
			}
			finally
			{
				LoadPermissionsUI();
			}
		}

		/// <summary>
		/// May run on any thread, so each control write is marshalled to the window's thread.
		/// </summary>
		private void LoadPermissionsUI()
		{
			_loadingPermissions = true;

			try
			{
				if (_selectedPermissions is null)
				{
					throw new Exception("Ayarlar yüklenemedi.");
				}

				if (chkIsMobileUser.InvokeRequired)
				{
					chkIsMobileUser.Invoke(new Action(() =>
					{
						chkIsMobileUser.Checked = _selectedPermissions.IsMobileUser;
					}));
				}
				else
				{
					chkIsMobileUser.Checked = _selectedPermissions.IsMobileUser;
				}

				// Indices 0–11 must follow the item order in permissionsList and the switch in
				// permissionsList_ItemCheck.
				SetChecked(0, _selectedPermissions.AllowCancelTable);
				SetChecked(1, _selectedPermissions.AllowTransferTable);
				SetChecked(2, _selectedPermissions.AllowCollectPayment);
				SetChecked(3, _selectedPermissions.AllowPrintCheck);
				SetChecked(4, _selectedPermissions.AllowChangePrice);
				SetChecked(5, _selectedPermissions.AllowDiscount);
				SetChecked(6, _selectedPermissions.AllowOfferTreat);
				SetChecked(7, _selectedPermissions.AllowCancel);
				SetChecked(8, _selectedPermissions.AllowCancelPrinted);
				SetChecked(9, _selectedPermissions.AllowViewQuantity);
				SetChecked(10, _selectedPermissions.AllowManageAllTables);
				SetChecked(11, _selectedPermissions.AllowReprint);
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);
				MessageBox.Show(ex.Message);
			}
			finally
			{
				_loadingPermissions = false;
			}
		}

		private void SetChecked(int index, bool value)
		{
			// A failure on one item, such as an index out of range, is logged and swallowed, so
			// the other items still load.
			try
			{
				if (permissionsList.InvokeRequired)
				{
					permissionsList.Invoke(new Action(() =>
					{
						permissionsList.SetItemChecked(index, value);

					}));
				}
				else
				{
					permissionsList.SetItemChecked(index, value);
				}

				// Every SetChecked call also restarts the cache and blocks until it finishes, so
				// one load restarts it twelve times. A failure is logged.
				ReloadCache().ConfigureAwait(false).GetAwaiter().GetResult();
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);
			}
			finally
			{
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Raised before the box changes; e.NewValue is the state about to be applied.
		/// </summary>
		private void permissionsList_ItemCheck(object? sender, ItemCheckEventArgs e)
		{
			if (_loadingPermissions)
			{
				return;
			}

			try
			{


				var permissionKey = default(string);
				// Maps an index to its database key, using the same keys as SetPermissionsAsync.
				// An index outside 0–11 leaves the key null.
				switch (e.Index)
				{
					case 0: permissionKey = "MasaIptalEdebilsin"; break;
					case 1: permissionKey = "MasaAktarabilsin"; break;
					case 2: permissionKey = "HesapAlabilsin"; break;
					case 3: permissionKey = "HesapYazdirabilsin"; break;
					case 4: permissionKey = "FiyatDegistirebilsin"; break;
					case 5: permissionKey = "IndirimYapabilsin"; break;
					case 6: permissionKey = "IkramYapabilsin"; break;
					case 7: permissionKey = "IptalEdebilsin"; break;
					case 8: permissionKey = "YazdirilaniIptalEdebilsin"; break;
					case 9: permissionKey = "MiktarGorebilsin"; break;
					case 10: permissionKey = "TumMasalaraMudehaleEdebilsin"; break;
					case 11: permissionKey = "TekrarYazdirabilsin"; break;
				}

				if (permissionKey is null)
				{
					throw new Exception("Yetki yok!");
				}

				using var sysDb = new FlapDb();
				// Waited for here, so that a failed save can still refuse the tick below.
				new MobilePermissionService(sysDb.Connection).SetPermissionAsync(permissionKey,
					e.NewValue == CheckState.Checked,
					userList.Items[userList.SelectedIndex].ToString()
				).ConfigureAwait(false).GetAwaiter().GetResult();
			}
			catch (Exception ex)
			{
				// Writing CurrentValue back cancels the tick, so the box keeps matching the
				// database. This also covers no selection, where SelectedIndex -1 throws on
				// indexing.
				e.NewValue = e.CurrentValue;

				Logger.WriteException(ex);

				MessageBox.Show(ex.Message);
			}
		}

		private async void userList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex becomes -1 when Logout clears the list, which hides the group and the
			// copy button.
			var selected = userList.SelectedIndex >= 0;

			permissionsGroup.Visible = selected;
			// For example, an entry "garson1" gives the title "Yetkiler (garson1)".
			permissionsGroup.Text = selected ? $"Yetkiler ({userList.Items[userList.SelectedIndex]})" : "Yetkiler";

			btnCopyPermissions.Visible = selected;
			// The default entry (index 0) copies its permissions to every user; a user copies
			// them from the default.
			btnCopyPermissions.Text =
				userList.SelectedIndex == 0 ? "Tüm Kullanıcılara Kopyala" : "Varsayılandan Kopyala";

			await LoadPermissionsAsync().ConfigureAwait(false);
		}

		private void btnCopyPermissions_Click(object sender, EventArgs e)
		{
			// The default entry pushes its values to every user from this thread. Any other entry
			// pulls from the default on the thread pool.
			if (userList.SelectedIndex == 0)
			{
				CopyToAllUsers();
				return;
			}

			Task.Run(CopyFromDefault);
		}

		/// <summary>
		/// The default's permissions are read once and then written for each user in list order. A
		/// failure stops the loop at that user, and earlier users stay updated.
		/// </summary>
		private async Task CopyToAllUsers()
		{
			try
			{
				using var sysDb = new FlapDb();
				var permissionService = new MobilePermissionService(sysDb.Connection);

				// Index 0 is the default entry; every entry after it is a user.
				var defaultUserName = userList.Items[0].ToString();
				// For the list [<Varsayılan>, a, b] the default name is "<Varsayılan>" and the
				// users are [a, b].
				var userNames = userList.Items.Cast<object>().Skip(1).Select(i => i.ToString()).ToList();

				var defaultPermissions = await permissionService.GetPermissionsAsync(defaultUserName).ConfigureAwait(false);

				foreach (var userName in userNames)
				{
					await SetPermissionsAsync(permissionService, defaultPermissions, userName).ConfigureAwait(false);
				}

				_selectedPermissions = defaultPermissions;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);

				MessageBox.Show(ex.Message);
			}
			finally
			{
				LoadPermissionsUI();
			}
		}

		/// <summary>
		/// Runs on the thread pool, so reads of the list go through Invoke. Only the selected user
		/// receives the default's values.
		/// </summary>
		private async Task CopyFromDefault()
		{
			try
			{
				var userName = default(string);
				var defaultUserName = default(string);
				using var sysDb = new FlapDb();
				var permissionService = new MobilePermissionService(sysDb.Connection);

				if (userList.InvokeRequired)
				{
					userList.Invoke(new Action(() =>
					{
						userName = userList.Items[userList.SelectedIndex].ToString();
						defaultUserName = userList.Items[0].ToString();
					}));
				}
				else
				{
					userName = userList.Items[userList.SelectedIndex].ToString();
					defaultUserName = userList.Items[0].ToString();
				}

				if (userName is null || defaultUserName is null)
				{
					// Nothing is copied here, but finally still refreshes the boxes.
					return;
				}

				var defaultPermissions = await permissionService.GetPermissionsAsync(defaultUserName);

				await SetPermissionsAsync(permissionService, defaultPermissions, userName).ConfigureAwait(false);

				_selectedPermissions = defaultPermissions;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);

				MessageBox.Show(ex.Message);
			}
			finally
			{
				LoadPermissionsUI();
			}
		}

		/// <summary>
		/// Writes the permission keys one by one, each awaited before the next. "MobilKullanici" is
		/// not among them, so the mobile-user flag is not copied.
		/// </summary>
		private static async Task SetPermissionsAsync(MobilePermissionService permissionService, MobilePermissions defaultPermissions, string userName)
		{
			await permissionService.SetPermissionAsync("MasaIptalEdebilsin", defaultPermissions.AllowCancelTable, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("MasaAktarabilsin", defaultPermissions.AllowTransferTable, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("HesapAlabilsin", defaultPermissions.AllowCollectPayment, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("HesapYazdirabilsin", defaultPermissions.AllowPrintCheck, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("FiyatDegistirebilsin", defaultPermissions.AllowChangePrice, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("IndirimYapabilsin", defaultPermissions.AllowDiscount, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("FiyatDegistirebilsin", defaultPermissions.AllowChangePrice, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("IkramYapabilsin", defaultPermissions.AllowOfferTreat, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("IptalEdebilsin", defaultPermissions.AllowCancel, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("YazdirilaniIptalEdebilsin", defaultPermissions.AllowCancelPrinted, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("MiktarGorebilsin", defaultPermissions.AllowViewQuantity, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("TumMasalaraMudehaleEdebilsin", defaultPermissions.AllowManageAllTables, userName).ConfigureAwait(false);
			await permissionService.SetPermissionAsync("TekrarYazdirabilsin", defaultPermissions.AllowReprint, userName).ConfigureAwait(false);
		}

		private void chkIsMobileUser_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// The permission list shows only for mobile users. With no selection only this
				// visibility changes, and nothing is saved.
				permissionsList.Visible = chkIsMobileUser.Checked;
				Application.DoEvents();

				if (userList.SelectedIndex < 0)
				{
					return;
				}

				if (chkIsMobileUser.InvokeRequired)
				{
					chkIsMobileUser.Invoke(new Action(() =>
					{
						// Both branches block until the write and the cache restart finish.
						SetIsMobileUser().ConfigureAwait(false).GetAwaiter().GetResult();
					}));
				}
				else
				{
					SetIsMobileUser().ConfigureAwait(false).GetAwaiter().GetResult();
				}
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex);
				MessageBox.Show(ex.Message);
				// The box shows the stored value again; switching it back saves nothing.
				chkIsMobileUser.CheckedChanged -= chkIsMobileUser_CheckedChanged;
				chkIsMobileUser.Checked = !chkIsMobileUser.Checked;
				permissionsList.Visible = chkIsMobileUser.Checked;
				chkIsMobileUser.CheckedChanged += chkIsMobileUser_CheckedChanged;
				return;
			}
			finally
			{
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Saves "MobilKullanici" for the selected entry from the box's current state, then
		/// restarts the cache once.
		/// </summary>
		private async Task SetIsMobileUser()
		{
			using var sysDb = new FlapDb();
			await new MobilePermissionService(sysDb.Connection).SetPermissionAsync("MobilKullanici",
				chkIsMobileUser.Checked,
				userList.Items[userList.SelectedIndex].ToString()
			).ConfigureAwait(false);

			await ReloadCache().ConfigureAwait(false);
		}

		/// <summary>
		/// Restarts CacheUpdateService by stopping it and then starting it. The semaphore keeps two
		/// restarts from interleaving. This returns quietly when RestApi.Services is null or has no
		/// such service. The window's thread may be blocked on it (SetChecked), so nothing here resumes
		/// on that thread: the stop and the start run on the thread pool, and with them the service's loop.
		/// </summary>
		private async Task ReloadCache()
		{
			await _reloadSemaphore.WaitAsync().ConfigureAwait(false);

			try
			{
				var cacheService = RestApi.Services?.GetService<CacheUpdateService>();
				if (cacheService is null)
				{
					return;
				}

				// The stop completes before the start begins.
				await Task.Run(() => cacheService.StopAsync(CancellationToken.None)).ConfigureAwait(false);
				await Task.Run(() => cacheService.StartAsync(CancellationToken.None)).ConfigureAwait(false);
			}
			finally
			{
				_reloadSemaphore.Release();
			}
		}
	}
}
