/*
 * Message holds one message on a table's bill, with its author and time in both DateTime and text
 * form. MessageTime keeps only the latest message time per table and bill.
 */
namespace RenlaVia.Data.Models;

public class Message
{
    public DateTime Timestamp { get; set; }
    public string TimestampText { get; set; }
    public string Content { get; set; }
    public int TableID { get; set; }
    public string BillNr { get; set; }
    public string UserName { get; set; }
}

public class MessageTime
{
    public int TableID { get; set; }
    public string BillNr { get; set; }
    public DateTime? LatestMessageTime { get; set; }
}
