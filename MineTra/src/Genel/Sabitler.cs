/*
 * Holds regKey, a public static path string that any code can reassign.
 */
namespace MineTra.Genel
{
    public class Sabitler
    {
        public static string regKey = @"DALVITIX\YK\Layouts\MainLayout";
    }
}
