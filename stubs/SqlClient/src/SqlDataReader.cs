// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

// Column names come back as the command text or the schema spells them (PostgreSQL folds them to
// lower case), bigint values as int when they fit (SQL Server's COUNT and SUM of int give int).
public sealed class SqlDataReader : DbDataReader
{
    private readonly NpgsqlCommand _command;
    private readonly NpgsqlDataReader _reader;
    private readonly string _text;
    private readonly IDictionary<string, string> _schemaNames;
    private readonly SqlConnection _closeConnection;
    private string[] _names;

    internal SqlDataReader(NpgsqlCommand command, NpgsqlDataReader reader, string text, IDictionary<string, string> schemaNames, SqlConnection closeConnection)
    {
        _command = command; _reader = reader; _text = text; _schemaNames = schemaNames; _closeConnection = closeConnection;
        Spell();
    }

    private void Spell()
    {
        _names = new string[_reader.FieldCount];
        for (int i = 0; i < _names.Length; i++)
            _names[i] = TSql.Spell(_reader.GetName(i), _text, _schemaNames);
    }

    internal static object Narrow(object value) => value is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : value;

    public override int FieldCount => _reader.FieldCount;
    public override int Depth => 0;
    public override bool HasRows => _reader.HasRows;
    public override bool IsClosed => _reader.IsClosed;
    public override int RecordsAffected => _reader.RecordsAffected;
    public override object this[int ordinal] => GetValue(ordinal);
    public override object this[string name] => GetValue(GetOrdinal(name));

    public override string GetName(int ordinal) => _names[ordinal];
    public override int GetOrdinal(string name)
    {
        var i = Array.IndexOf(_names, name);
        if (i < 0) i = Array.FindIndex(_names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        return i >= 0 ? i : throw new IndexOutOfRangeException(name);
    }
    public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
    public override Type GetFieldType(int ordinal) { var t = _reader.GetFieldType(ordinal); return t == typeof(long) ? typeof(int) : t; }
    public override object GetValue(int ordinal) => Narrow(_reader.GetValue(ordinal));
    public override int GetValues(object[] values)
    {
        var n = Math.Min(values.Length, FieldCount);
        for (int i = 0; i < n; i++) values[i] = GetValue(i);
        return n;
    }
    public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);
    /// <summary>
    /// These getters go through Convert, so a value of another type is converted here. For example,
    /// GetInt32 on a column holding the text "12" returns 12, while SqlClient's typed getters do no
    /// conversion and throw InvalidCastException. GetFieldType also reports int for every bigint
    /// column, where SqlClient reports long.
    /// </summary>
    public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
    public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
    public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
    public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
    public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
    public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
    public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
    public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
    public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
    public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
    public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
    public override string GetString(int ordinal) => (string)GetValue(ordinal);
    public override IEnumerator GetEnumerator() => new DbEnumerator(this);

    public override DataTable GetSchemaTable()
    {
        var table = _reader.GetSchemaTable();
        foreach (DataRow row in table.Rows)
        {
            var i = Convert.ToInt32(row["ColumnOrdinal"]);
            row["ColumnName"] = _names[i];
            row["DataType"] = GetFieldType(i);
        }
        return table;
    }

    public override bool Read() => _reader.Read();
    public override bool NextResult()
    {
        if (!_reader.NextResult()) return false;
        Spell();
        return true;
    }

    public override void Close()
    {
        if (_reader.IsClosed) return;
        _reader.Close();
        _command.Dispose();
        _closeConnection?.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) Close();
        base.Dispose(disposing);
    }
}
