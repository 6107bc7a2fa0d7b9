/*
 * Names the table and bill number to cancel, together with a description.
 */
namespace RenlaVia.Api.Dtos;

public class BillCancelRequest
{
    public int TableID { get; set; } = default!;
    public string BillNr { get; set; } = default!;
    public string Description { get; set; } = default!;
}
