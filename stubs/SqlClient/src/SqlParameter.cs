// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Data.SqlClient;

public sealed class SqlParameter : DbParameter
{
    private DbType? _dbType;

    public SqlParameter() { }
    public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }

    /// <summary>
    /// With no DbType set this reports String whatever Value holds, whereas SqlClient's
    /// SqlParameter infers the type from the value.
    /// </summary>
    public override DbType DbType { get => _dbType ?? DbType.String; set => _dbType = value; }
    public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    public override bool IsNullable { get; set; }
    public override string ParameterName { get; set; } = "";
    /// <summary>
    /// Size is stored but ToPostgres never passes it on, so values are not cut to it, whereas
    /// SqlClient sizes and truncates parameters by Size.
    /// </summary>
    public override int Size { get; set; }
    public override string SourceColumn { get; set; } = "";
    public override bool SourceColumnNullMapping { get; set; }
    public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
    public override object Value { get; set; }
    public override void ResetDbType() => _dbType = null;

    internal string Name => ParameterName.TrimStart('@');

    // DateTime goes as timestamp (not timestamptz), strings as text (the database casts text to
    // timestamp/int/numeric as SQL Server converts), a typed null keeps its type.
    internal NpgsqlParameter ToPostgres()
    {
        var value = Value ?? DBNull.Value;
        var p = new NpgsqlParameter(Name, value) { Direction = Direction };
        if (value is DateTime) p.NpgsqlDbType = NpgsqlDbType.Timestamp;
        else if (value is string) p.NpgsqlDbType = NpgsqlDbType.Text;
        else if (value is DBNull && _dbType is DbType t)
            p.NpgsqlDbType = t switch
            {
                DbType.Int16 or DbType.Byte => NpgsqlDbType.Smallint,
                DbType.Int32 => NpgsqlDbType.Integer,
                DbType.Int64 => NpgsqlDbType.Bigint,
                DbType.Decimal or DbType.Currency => NpgsqlDbType.Numeric,
                DbType.Double => NpgsqlDbType.Double,
                DbType.Single => NpgsqlDbType.Real,
                DbType.Boolean => NpgsqlDbType.Boolean,
                DbType.DateTime or DbType.DateTime2 or DbType.Date => NpgsqlDbType.Timestamp,
                DbType.Binary => NpgsqlDbType.Bytea,
                DbType.Guid => NpgsqlDbType.Uuid,
                _ => NpgsqlDbType.Text,
            };
        return p;
    }
}

public sealed class SqlParameterCollection : DbParameterCollection
{
    private readonly List<SqlParameter> _items = new();

    public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));
    public SqlParameter Add(SqlParameter value) { _items.Add(value); return value; }
    public new SqlParameter this[int index] { get => _items[index]; set => _items[index] = value; }
    public new SqlParameter this[string parameterName] { get => _items[IndexOf(parameterName)]; set => _items[IndexOf(parameterName)] = value; }
    internal IEnumerable<SqlParameter> Items => _items;

    public override int Count => _items.Count;
    public override object SyncRoot => _items;
    public override bool IsFixedSize => false;
    public override bool IsReadOnly => false;
    public override bool IsSynchronized => false;
    public override int Add(object value) { _items.Add((SqlParameter)value); return _items.Count - 1; }
    public override void AddRange(Array values) { foreach (var v in values) Add(v); }
    public override void Clear() => _items.Clear();
    public override bool Contains(object value) => _items.Contains(value as SqlParameter);
    public override bool Contains(string value) => IndexOf(value) >= 0;
    public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
    public override IEnumerator GetEnumerator() => _items.GetEnumerator();
    public override int IndexOf(object value) => _items.IndexOf(value as SqlParameter);
    public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.Name, parameterName?.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
    public override void Insert(int index, object value) => _items.Insert(index, (SqlParameter)value);
    public override void Remove(object value) => _items.Remove(value as SqlParameter);
    public override void RemoveAt(int index) => _items.RemoveAt(index);
    public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
    protected override DbParameter GetParameter(int index) => _items[index];
    protected override DbParameter GetParameter(string parameterName) => this[parameterName];
    protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlParameter)value;
    protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (SqlParameter)value;
}
