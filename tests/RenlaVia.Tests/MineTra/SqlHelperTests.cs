/*
 * Runs the MineTra connection extension methods against real tables created through TestDb:
 * ExecSql, typed and untyped Select and Find, ExecScalar and GetDbStatus. The tests pin down how
 * the helpers treat the connection. A closed connection is closed again after a call, and an open
 * one stays open even after a failed statement. An empty result gives null from typed Find but an
 * empty dictionary from untyped Find.
 */
using MineTra.ExtensionMethods;

namespace RenlaVia.Tests.Erp;

/// <summary>The SQL helpers on a connection: rows to objects and dictionaries, statements, the DB status record.</summary>
public class SqlHelperTests
{
    /// <summary>
    /// Its property names match the columns of mt_kisi, and Select&lt;Kisi&gt; fills it by those
    /// names.
    /// </summary>
    public class Kisi
    {
        public int ID { get; set; }
        public string Ad { get; set; }
        /// <summary>
        /// Nullable, so the NULL Tutar of row 2 reads back as null.
        /// </summary>
        public decimal? Tutar { get; set; }
    }

    [Fact]
    public void RowsMapToObjectsAndDictionaries()
    {
        TestDb.Restaurant("DROP TABLE IF EXISTS mt_kisi; CREATE TABLE mt_kisi (ID int, Ad varchar(50), Tutar numeric(18,2))");
        using var c = new Microsoft.Data.SqlClient.SqlConnection(TestDb.RestaurantConnection);
        // ExecSql returns the affected row count, so one statement inserting two rows gives 2.
        Assert.Equal(2, c.ExecSql("insert into mt_kisi (ID, Ad, Tutar) values (1, 'Ayşe', 12.50), (2, 'Can', null)"));
        var kisiler = c.Select<Kisi>("select ID, Ad, Tutar from mt_kisi order by ID").ToList();
        Assert.Equal(new[] { "Ayşe", "Can" }, kisiler.Select(k => k.Ad));
        Assert.Equal(12.50m, kisiler[0].Tutar);
        Assert.Null(kisiler[1].Tutar);
        // No row has ID 99, so typed Find returns null.
        Assert.Null(c.Find<Kisi>("select ID, Ad from mt_kisi where ID = 99"));
        // The test never opened the connection, and it is closed again after the helpers ran.
        Assert.Equal(System.Data.ConnectionState.Closed, c.State);

        var satirlar = c.Select("select ID, Ad from mt_kisi order by ID");
        // The dictionary keys follow the select's column order.
        Assert.Equal(new[] { "ID", "Ad" }, satirlar[0].Keys);
        Assert.Equal("Can", satirlar[1]["Ad"]);
        Assert.Equal(2, c.Find("select ID, Ad from mt_kisi where Ad = 'Can'")["ID"]);
        // When no row matches, untyped Find returns an empty dictionary, not null.
        Assert.Empty(c.Find("select ID from mt_kisi where ID = 99"));
        Assert.Equal(2, c.ExecScalar<int>("select count(*) from mt_kisi"));
    }

    [Fact]
    public void ExecSqlRollsBackItsOwnTransactionOnError()
    {
        TestDb.Restaurant("DROP TABLE IF EXISTS mt_hareket; CREATE TABLE mt_hareket (ID int PRIMARY KEY, Tutar numeric(18,2))");
        // ErpDb.Open hands back an open connection, and the helpers keep it open.
        using var c = ErpDb.Open();
        c.ExecSql("insert into mt_hareket values (1, 10)");
        // With the second argument true, ExecSql runs both inserts in its own transaction. The
        // duplicate key 1 fails the second insert, the insert of 2 is rolled back with it, and the
        // exception still reaches the caller.
        Assert.ThrowsAny<Exception>(() => c.ExecSql("insert into mt_hareket values (2, 20); insert into mt_hareket values (1, 30)", true));
        Assert.Equal(System.Data.ConnectionState.Open, c.State);
        // Only the row inserted before the failing call remains, so the count is 1.
        Assert.Equal(1, c.ExecScalar<int>("select count(*) from mt_hareket"));
        // The same transactional form commits when nothing fails: one row affected, and the count
        // becomes 2.
        Assert.Equal(1, c.ExecSql("insert into mt_hareket values (3, 40)", true));
        Assert.Equal(2, c.ExecScalar<int>("select count(*) from mt_hareket"));
    }

    [Fact]
    public void GetDbStatusTellsAMissingRecordFromAFailingQuery()
    {
        var applied = Guid.NewGuid();
        // An existing Z_DB_STATUS record for K-7, with a known ID to compare against.
        TestDb.Restaurant($"INSERT INTO Z_DB_STATUS (ID, Code, Status, AppliedOn, AppliedToVersion, Disabled) VALUES ('{applied}', 'K-7', 'OK', '2024-05-01 10:00', '3.1', false)");
        using var c = ErpDb.Open();
        var status = c.GetDbStatus("K-7");
        Assert.Equal(applied, status.ID);
        Assert.Equal("K-7", status.Code);
        Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), status.AppliedOn);
        Assert.False(status.Disabled);

        var code = "K-8";
        // K-8 has no record, and the result is still a record, with a null ID and the requested
        // code.
        var yeni = c.GetDbStatus(code);
        Assert.Null(yeni.ID);
        Assert.Equal(code, yeni.Code);

        // On this connection the query itself fails, and GetDbStatus returns null, which tells a
        // failure apart from a missing record.
        using var flap = ErpDb.Open(TestDb.FlapConnection);
        Assert.Null(flap.GetDbStatus(code));
    }
}
