/*
 * Two kinds of key identity, Plain or Hash; KeyIdentityTypeJsonConverter writes them as "plain"
 * and "hash".
 */
namespace Portal.ApiKeys
{
    public enum KeyIdentityType
    {
        Plain,
        Hash
    }
}
