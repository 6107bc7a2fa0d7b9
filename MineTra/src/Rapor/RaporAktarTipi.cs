/*
 * Four implicitly numbered members, from Excel at 0 to Resim at 3.
 */
namespace MineTra.Rapor
{
    public enum RaporAktarTipi
    {
        Excel,
        Pdf,
        MailGonder,
        Resim
    }
}
