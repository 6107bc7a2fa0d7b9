namespace MineTra
{
    /// <summary>
    /// The logged-in user's permissions (SirketBilgileri.yetki).
    /// </summary>
    public class Yetki
    {
    }
}
