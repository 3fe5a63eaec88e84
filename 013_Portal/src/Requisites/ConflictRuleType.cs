/*
 * Three ways to settle a conflict: merge, retain or replace.
 */
namespace Portal.Requisites
{
    public enum ConflictRuleType
    {
        Merge,
        Retain,
        Replace
    }
}
