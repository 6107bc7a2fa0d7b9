/*
 * Reads and writes mobile-app user data with Dapper through one injected connection: a credential
 * check on Kullanici, a user list, a per-user permission read from MobilYetkiler, and a
 * single-column permission upsert. The caller owns the connection, and no method here opens or
 * disposes it. The list, read and write methods log any exception through Logger and then rethrow
 * it unchanged.
 */
using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.Services;
using System.Data;

namespace RenlaVia.Data.Services
{
    public class MobilePermissionService
    {
        private IDbConnection db;

        public MobilePermissionService(IDbConnection sysDb)
        {
            db = sysDb;
        }

        /// <summary>
        /// Returns normally when a Kullanici row matches both name and password, and throws
        /// ArgumentException otherwise, so callers take normal completion as a successful login.
        /// </summary>
        public async Task LoginAsync(string userName, string password)
        {
            var r = await db.QueryFirstOrDefaultAsync("SELECT * FROM Kullanici WHERE KullaniciAdi = @UserName AND Parola = @Password", new { UserName = userName, Password = password }).ConfigureAwait(false);
            if (r == null)
            {
                throw new ArgumentException("Geçersiz kullanıcı adı ya da parola!");
            }
        }

        public async Task<IEnumerable<User>> GetUsersAsync()
        {
            try
            {
                // Leaves out the row whose KullaniciAdi is exactly 'admin'. The query maps each
                // dynamic row to a User only when the result is enumerated.
                var rs = await db.QueryAsync("SELECT * FROM Kullanici WHERE KullaniciAdi != 'admin'").ConfigureAwait(false);
                return from i in rs
                       select new User { Uid = i.ID, UserName = i.KullaniciAdi, FirstName = i.Adi, LastName = i.Soyadi };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }

        public async Task<MobilePermissions> GetPermissionsAsync(string userName)
        {
            try
            {
                // With no MobilYetkiler row, r is null and every field falls back to Uid 0 and
                // false. An unknown user therefore gets no rights instead of an error. CompanyCode
                // is always "RESTAURANT".
                var r = await db.QueryFirstOrDefaultAsync("SELECT * FROM MobilYetkiler WHERE KullaniciAdi = @UserName", new { UserName = userName }).ConfigureAwait(false);
                return new MobilePermissions
                {
                    Uid = r?.Uid ?? 0,
                    CompanyCode = "RESTAURANT",
                    IsMobileUser = r?.MobilKullanici ?? false,
                    AllowCancel = r?.IptalEdebilsin ?? false,
                    AllowCancelPrinted = r?.YazdirilaniIptalEdebilsin ?? false,
                    AllowCancelTable = r?.MasaIptalEdebilsin ?? false,
                    AllowChangePrice = r?.FiyatDegistirebilsin ?? false,
                    AllowCollectPayment = r?.HesapAlabilsin ?? false,
                    AllowDiscount = r?.IndirimYapabilsin ?? false,
                    AllowOfferTreat = r?.IkramYapabilsin ?? false,
                    AllowPrintCheck = r?.HesapYazdirabilsin ?? false,
                    AllowTransferTable = r?.MasaAktarabilsin ?? false,
                    AllowViewQuantity = r?.MiktarGorebilsin ?? false,
                    AllowManageAllTables = r?.TumMasalaraMudehaleEdebilsin ?? false,
                    AllowReprint = r?.TekrarYazdirabilsin ?? false
                };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }

        public async Task SetPermissionAsync(string key, bool value, string userName)
        {
            try
            {
                // Rejects null, empty and whitespace-only keys before they become a column name.
                if (key == null || key.Trim().Length == 0)
                {
                    throw new ArgumentException("Geçersiz yetki kodu.", nameof(key));
                }
                const string sqlTemplate =
                @"
				IF EXISTS (
					SELECT 1 
					FROM MobilYetkiler 
					WHERE KullaniciAdi = @UserName
				)
				BEGIN
					UPDATE MobilYetkiler 
					SET [{0}] = @Value 
					WHERE KullaniciAdi = @UserName;
				END
				ELSE
				BEGIN
					INSERT INTO MobilYetkiler (KullaniciAdi, [{0}])
					VALUES (@UserName, @Value);
				END";
                // The key becomes a bracketed column name, because SQL parameters can't name
                // columns. Doubling ] keeps the key inside the brackets, so "a]b" becomes [a]]b].
                // A key that names no column makes the statement fail, and that error is logged
                // and rethrown.
                await db.ExecuteAsync(String.Format(sqlTemplate, key.Replace("]", "]]")), new { Value = value, UserName = userName }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
    }
}
