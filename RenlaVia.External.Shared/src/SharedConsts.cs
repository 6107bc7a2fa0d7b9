/*
 * Fixed names for the printing pipe and the printing service.
 */
namespace RenlaVia.External.Shared
{
    public static class SharedConsts
    {
        public const string PrintingPipeName = "minetra-printing-pipe";
        public const string PrintingServiceName = "RenlaVia.Print";
    }
}
