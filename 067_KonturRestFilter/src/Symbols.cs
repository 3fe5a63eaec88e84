/*
 * Quote, apostrophe and wildcard characters, each as a string and as a char. WildCard holds the
 * same "*" as FilterConstants.WildCard.
 */
namespace Kontur.Rest.Filter
{
    internal static class Symbols
    {
        public const string Apostrophe = "'";
        public const string Quote = "\"";

        public const char ApostropheChar = '\'';
        public const char QuoteChar = '\"';

        public const string WildCard = "*";
        public const char WildCardChar = '*';
    }
}
