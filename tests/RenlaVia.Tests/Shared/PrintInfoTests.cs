/*
 * Round-trips a PrintInfo through Serialize and Deserialize and checks every field, with
 * DesignCode.Bill coming back as "BILL". It also checks that Deserialize refuses a six-field
 * string lacking the connection string with ArgumentException.
 */
using RenlaVia.External.Shared;

namespace RenlaVia.Tests.Shared;

public class PrintInfoTests
{
    [Fact]
    public void PrintJobComesBackWholeAndAWrongFieldCountIsRefused()
    {
        var sent = new PrintInfo { TableID = 5, BillNr = "A12", DesignCode = DesignCode.Bill, CompanyCode = "C1", ConnectionString = "Server=.;Database=R", Repeat = true, Test = false };

        var got = PrintInfo.Deserialize(sent.Serialize());

        Assert.Equal((5, "A12", "BILL", "C1", "Server=.;Database=R", true, false), (got.TableID, got.BillNr, got.DesignCode, got.CompanyCode, got.ConnectionString, got.Repeat, got.Test));
        Assert.Throws<ArgumentException>(() => PrintInfo.Deserialize("5|A12|BILL|C1|False|True"));
    }
}
