/*
 * Holds the two design code strings, one for bills and one for orders.
 */
namespace RenlaVia.External.Shared
{
    public static class DesignCode
    {
        public const string Bill = "BILL";
        public const string Order = "ORDER";
    }
}
