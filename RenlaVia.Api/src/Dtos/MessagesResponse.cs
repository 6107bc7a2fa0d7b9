/*
 * Returns a list of messages with a separate Count that is set on its own.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class MessagesResponse
{
    public IEnumerable<Message> List { get; set; } = default!;
    public int Count { get; set; } = default!;
}
