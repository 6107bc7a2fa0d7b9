/*
 * Looks up an active row in Kullanici whose Parola equals the given value, using Dapper over an
 * injected connection, and maps it to a User or null.
 */
using Dapper;
using RenlaVia.Data.Models;
using System.Data;

namespace RenlaVia.Data.Services
{
    public class AuthService
    {
        IDbConnection connection;

        public AuthService(IDbConnection connection)
        {
            this.connection = connection;
        }

        public async Task<User?> GetUserByPassword(string password)
        {
            // Rows come back dynamic, so column names are resolved at runtime; when several rows
            // match, only the first is used.
            var row = (await connection.QueryAsync("SELECT * FROM Kullanici WHERE (Parola = @Password AND Aktif = 1)", new
            {
                Password = password
            })).FirstOrDefault();

            // No active match yields null instead of throwing.
            if (row == null) return null;

            return new User()
            {
                Uid = row.ID,
                UserName = row.KullaniciAdi,
                FirstName = row.Adi,
                LastName = row.Soyadi
            };
        }

    }
}
