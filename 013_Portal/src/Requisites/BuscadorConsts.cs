/*
 * Internal constant that gives "id" as the primary key name.
 */
namespace Portal.Requisites
{
    static class BuscadorConsts
    {
        public const string PrimaryKeyName = "id";
    }
}
