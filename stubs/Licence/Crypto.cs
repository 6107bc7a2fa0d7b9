// Stand-in for the licence's decryption (Crypto.DecryptAES): the real key and cipher cannot be had here, so it always refuses.
namespace RenlaVia.Shared.Services;

public static class Crypto
{
    public static string DecryptAES(string text, string key) =>
        throw new NotSupportedException("Lisans çözülemedi: bu kurulumda lisans anahtarı yok.");
}
