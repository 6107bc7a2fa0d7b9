/*
 * Undo-treat request body. The endpoint records the acting user from the token.
 */
namespace RenlaVia.Api.Dtos;

public class UndoTreatRequest
{
    public string? User { get; set; } = default!;
}
