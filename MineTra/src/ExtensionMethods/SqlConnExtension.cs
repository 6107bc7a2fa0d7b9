/*
 * Extension methods that run SQL text on a SqlConnection and return rows as reflected objects
 * (Select<T>, Find<T>), as name-to-value dictionaries (Select, Find), as an affected-row count
 * (ExecSql) or as one value (ExecScalar). Each method opens the connection only if it was not
 * already open and closes it in a finally block, so the caller's open or closed state is kept. The
 * generic readers call GetMappings once per result set to pair column names with public
 * properties, then CreateObject per row to fill a new instance. The SQL text is sent exactly as
 * given, with no parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MineTra.ExtensionMethods
{
    /// <summary>
    /// Maps each column name to that row's raw value as the reader returned it, so a SQL NULL stays
    /// DBNull.Value rather than null.
    /// </summary>
    public class ValueList : Dictionary<string, object>
    {

    }

    /// <summary>
    /// Holds one ValueList per row, in the order the reader produced them.
    /// </summary>
    public class RecordList : List<ValueList>
    {

    }

    public static class SqlConnExtensions
    {

        /// <summary>
        /// Every row is read and the reader closed before returning, so the IQueryable runs over an
        /// in-memory list and later LINQ operators never go back to the database.
        /// </summary>
        public static IQueryable<T> Select<T>(this Microsoft.Data.SqlClient.SqlConnection connection, string select) where T : class, new()
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(select))
                throw new ArgumentException("select");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(select))
            {
                cmd.Connection = connection;
                // Remembers whether the caller had opened the connection so the finally block
                // restores that state; a connection opened here is closed again even if reading
                // throws.
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();

                try
                {

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Built once from the result-set schema and reused for every row instead
                        // of matching names per row.
                        var mappings = GetMappings<T>(reader.GetSchemaTable());

                        var result = new List<T>();

                        while (reader.Read())
                            result.Add(CreateObject<T>(reader, mappings));

                        reader.Close();
                        return result.AsQueryable();
                    }

                }
                finally
                {
                    if (!wasOpen)
                        connection.Close();
                }

            }

        }

        public static T Find<T>(this Microsoft.Data.SqlClient.SqlConnection connection, string select) where T : class, new()
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(select))
                throw new ArgumentException("select");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(select))
            {
                cmd.Connection = connection;
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();

                try
                {

                    using (var reader = cmd.ExecuteReader())
                    {
                        var mappings = GetMappings<T>(reader.GetSchemaTable());

                        T result = null;

                        // Only the first row is read and any further rows are ignored; an empty
                        // result gives null rather than an empty object.
                        if (reader.Read())
                            result = CreateObject<T>(reader, mappings);
                        reader.Close();
                        return result;
                    }

                }
                finally
                {
                    if (!wasOpen)
                        connection.Close();
                }
            }
         
     

        }

        public static RecordList Select(this Microsoft.Data.SqlClient.SqlConnection connection, string select)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(select))
                throw new ArgumentException("select");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(select))
            {
                cmd.Connection = connection;
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();

                try
                {

                    using (var reader = cmd.ExecuteReader())
                    {
                   
                        var schema = reader.GetSchemaTable();

                        var result = new RecordList();

                        while (reader.Read())
                        {
                            var valueList = new ValueList();

                            // Each row of the schema table describes one result-set column.
                            foreach (System.Data.DataRow col in schema.Rows)
                            {
                                // A column name that appears twice in the result set makes Add
                                // throw ArgumentException on the second occurrence.
                                valueList.Add((string)col["ColumnName"],reader[(string)col["ColumnName"]]);
                            }

                            result.Add(valueList);
                        }

                        reader.Close();
                        return result;
                    }

                }
                finally
                {
                    if (!wasOpen)
                        connection.Close();
                }

            }

        }

        /// <summary>
        /// Uses yield, so names are read only while the caller enumerates them and the reader must
        /// still be open at that time; names come out in ordinal order.
        /// </summary>
        public static IEnumerable<string> GetColumnNames(this Microsoft.Data.SqlClient.SqlDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                yield return reader.GetName(i);
            }
        }

        public static ValueList Find(this Microsoft.Data.SqlClient.SqlConnection connection, string select)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(select))
                throw new ArgumentException("select");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(select))
            {
                cmd.Connection = connection;
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();

                try
                {

                    using (var reader = cmd.ExecuteReader())
                    {


                        var result = new ValueList();

                        // With no row the result is an empty ValueList, not null as Find<T>
                        // returns; only the first row is read.
                        if (reader.Read())
                            foreach (string columnName in reader.GetColumnNames())
                            {
                                result.Add(columnName,reader[columnName]);
                            }

                        reader.Close();
                        return result;
                    }

                }
                finally
                {
                    if (!wasOpen)
                        connection.Close();
                }

            }



        }
        /// <summary>
        /// Update or Delete or Insert
        /// </summary>
        /// <param name="connection">Connection to DB</param>
        /// <param name="cmdText">SQL command</param>
        /// <param name="ownTransaction">If this connection is open, false for joining connection transaction, true for new transaction</param>
        public static int ExecSql(this Microsoft.Data.SqlClient.SqlConnection connection, string cmdText,  bool ownTransaction = false)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(cmdText))
                throw new ArgumentException("cmdText");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(cmdText))
            {
                cmd.Connection = connection;
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();

                // With ownTransaction true the command runs in a transaction begun here that is
                // committed or rolled back within this call; with false the command's Transaction
                // stays null.
                var tran = ownTransaction ? connection.BeginTransaction() : null;
                cmd.Transaction = tran;

                try
                {

                    // Returns the number of rows affected; SQL Server reports -1 for statements
                    // that are not inserts, updates or deletes.
                    var result = cmd.ExecuteNonQuery();

                    if (tran != null)
                        tran.Commit();


                    return result;

                }
                catch
                {
                    // Undoes the transaction begun here, then rethrows the original exception so
                    // the caller still sees the failure.
                    if (tran != null)
                        tran.Rollback();

                    throw;
                }
                finally
                {
                    if (tran != null)
                        tran.Dispose();

                    if (!wasOpen)
                        connection.Close();
                }

            }
        }

        public static object ExecScalar(this Microsoft.Data.SqlClient.SqlConnection connection, string cmdText)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrWhiteSpace(cmdText))
                throw new ArgumentException("cmdText");

            using (var cmd = new Microsoft.Data.SqlClient.SqlCommand(cmdText))
            {
                cmd.Connection = connection;
                bool wasOpen = connection.State == System.Data.ConnectionState.Open;
                if (!wasOpen)
                    connection.Open();


                try
                {

                    // Returns the first column of the first row; an empty result set gives null
                    // and a SQL NULL gives DBNull.Value.
                    return cmd.ExecuteScalar();
                }
                finally
                {
                    if (!wasOpen)
                        connection.Close();
                }

            }
        }

        public static T ExecScalar<T>(this Microsoft.Data.SqlClient.SqlConnection connection, string cmdText)
        {
            // A direct cast: the boxed value must already be exactly T, so reading an int column
            // as long throws, and a null or DBNull result throws when T is a value type.
            return (T)connection.ExecScalar(cmdText);
        }

        /// <summary>
        /// Return mapping of DB columns to object properties
        /// </summary>
        /// <typeparam name="T">Returned object type</typeparam>
        /// <param name="schema">DataReader schema</param>
        private static Dictionary<string, PropertyInfo> GetMappings<T>(System.Data.DataTable schema) where T : class, new()
        {
            // Only public instance properties are candidates, matched to column names exactly and
            // case-sensitively; a column named ID maps to a property ID, but a column named id
            // maps to nothing and is skipped.
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).ToList();

            var mappings = new Dictionary<string, PropertyInfo>();

            foreach (System.Data.DataRow col in schema.Rows)
            {
                var prop = properties.FirstOrDefault(i => i.Name == (string)col["ColumnName"]);
                if (prop != null)
                    mappings.Add((string)col["ColumnName"], prop);
            }

            return mappings;
        }

        private static T CreateObject<T>(System.Data.IDataRecord record, Dictionary<string, PropertyInfo> mappings) where T : class, new()
        {
            T result = new T();

            foreach (var property in mappings.Keys)
            {
                var value = record[property];
                // SQL NULL is turned into null before assignment; otherwise the column's CLR type
                // must fit the property, so an int column set into a Guid? property makes SetValue
                // throw ArgumentException.
                mappings[property].SetValue(result, value == DBNull.Value ? null : value);
            }

            return result;
        }
    }
}
