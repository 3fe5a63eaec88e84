/*
 * Holds Sprache combinators used by the filter grammar: one wraps a parser in parentheses, and the
 * other reads a non-empty list and keeps its separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sprache;

namespace Kontur.Rest.Filter.Extensions
{
    internal static class ParserExtensions
    {
        public static Parser<T> EnclosedInBraces<T>(this Parser<T> innerParser)
        {
            // Token() on both brackets lets whitespace stand around them, and only the inner
            // result is returned.
            return
                from c in Parse.Char('(').Token()
                from result in innerParser
                from tail in Parse.Char(')').Token()
                select result;
        }

        public static Parser<Tuple<IEnumerable<T>, IEnumerable<U>>> SepByOne<T, U>(this Parser<T> parser, Parser<U> sepParser)
        {
            var sepThenP =
                from sep in sepParser
                from el in parser
                select Tuple.Create(el, sep);

            // One element is required first. Many() lets the separator-and-element pairs be
            // absent, so a lone element yields an empty separator sequence, and n elements yield n
            // - 1 separators.
            return
                from first in parser
                from list in sepThenP.Many()
                select Tuple.Create(list.Select(x => x.Item1).InsertToHead(first), list.Select(x => x.Item2));
        }
    }
}
