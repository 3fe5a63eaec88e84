/*
 * Holds the starting requisites version number, which is zero.
 */
namespace Portal.Requisites
{
    public static class RequisitesVersion
    {
        public const int StartVersion = 0;
    }
}
