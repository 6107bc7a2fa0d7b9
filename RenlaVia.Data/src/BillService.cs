/*
 * Gives the bill service a database connection supplied by its caller.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using RenlaVia.External.Shared;
using Dapper;

namespace RenlaVia.Data.Services
{
  public partial class BillService
  {
    public BillService(IDbConnection db)
    {
      // Kept as given; this constructor does not open the connection.
      _db = db;
    }
  }
}
