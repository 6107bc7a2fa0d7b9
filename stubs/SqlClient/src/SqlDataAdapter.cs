// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System.Data.Common;

namespace Microsoft.Data.SqlClient;

public sealed class SqlDataAdapter : DbDataAdapter
{
    public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
}
