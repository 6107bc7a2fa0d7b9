/*
 * Looks up one Z_DB_STATUS row by its Code through the generic Find extension, which fills a
 * DbStatusRecord by matching column names to its property names.
 */
using System;
using System.Linq;

namespace MineTra.ExtensionMethods
{
    public static class DbStatusExtensions
    {
        public class DbStatusRecord
        {
            public DbStatusRecord() { }

            public DbStatusRecord(string code)
            {
                this.Code = code;
            }
            public Guid? ID { get; set; }

            public string Code { get; set; }

            public string Status { get; set; }

            public string StatusLog { get; set; }

            public DateTime? AppliedOn { get; set; }

            public string AppliedToVersion { get; set; }

            public bool? Disabled { get; set; }
        }

        public static DbStatusRecord GetDbStatus(this Microsoft.Data.SqlClient.SqlConnection connection,string code)
        {
           
            try {
                 // Doubling single quotes keeps the code inside the SQL string literal, and a null
                 // code searches for an empty one. When no row matches, a new record holding only
                 // the requested code is returned, so null comes back only when the query throws.
                 return connection.Find<DbStatusRecord>("select * from Z_DB_STATUS where Code = '" + (code ?? string.Empty).Replace("'", "''") + "'") ?? new DbStatusRecord(code);
            }
            catch (Exception)
            {
                return null;
            }
        }

    }

}
