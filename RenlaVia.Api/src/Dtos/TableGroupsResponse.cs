/*
 * Wraps a sequence of table groups in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class TableGroupsResponse
{
    public IEnumerable<TableGroup> Result { get; set; } = default!;
}
