/*
 * Carries a message text to send for a table and bill number.
 */
namespace RenlaVia.Api.Dtos;

public class MessageSendRequest
{
    public int TableID { get; set; } = default!;
    public string? BillNr { get; set; } = default!;
    public string? Content { get; set; } = default!;
}
