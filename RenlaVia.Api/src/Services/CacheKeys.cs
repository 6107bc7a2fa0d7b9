/*
 * Defines constant string keys for cached data sets (tables, products and groups, bill headers and
 * items, mobile permissions) and for a latest-update entry.
 */
namespace RenlaVia.Api.Services;

public static class CacheKeys
{
    public const string LatestUpdate = "latest-update";
    public const string Tables = "tables";
    public const string Products = "products";
    public const string ProductGroups = "product-groups";
    public const string ProductSubGroups = "product-subgroups";
    public const string BillHeaders = "bill-headers";
    public const string BillItems = "bill-items";
    public const string MobilePermissions = "mobile-permissions";
}
