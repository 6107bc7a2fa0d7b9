/*
 * Table holds a table's group, occupied and open flags, person count, opening time, and current
 * bill with its amount. It also holds print flags, type, last update and user, latest message time
 * and WarningMinutes. TableGroup is a named group with a description.
 */
namespace RenlaVia.Data.Models;

public class Table
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int GroupID { get; set; }
    public string GroupName { get; set; }
    public bool Occupied { get; set; }
    public int PersonCount { get; set; }
    public DateTime? OpenedAt { get; set; }
    public int? BillID { get; set; }
    public string BillNr { get; set; }
    public decimal BillAmount { get; set; }
    public string BillAmountFormated { get; set; }
    public bool IsPrinted { get; set; }
    public bool IsBillPrinted { get; set; }
    public bool IsOpen { get; set; }
    public string Type { get; set; }
    public DateTime? LastUpdate { get; set; }
    public string LastUpdateBy { get; set; }
    public DateTime? LatestMessageTime { get; set; }
    public int WarningMinutes { get; set; }
    public string User { get; set; }
}

public class TableGroup
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
