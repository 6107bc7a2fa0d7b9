namespace RenlaVia.Data.Services;
public partial class BillService
{
}
