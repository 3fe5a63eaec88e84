/*
 * Two values telling whether something is current: Actual, the default 0, or NotActual.
 */
namespace Portal.Addresses
{
    public enum RelevanceState
    {
        Actual,
        NotActual
    }
}
