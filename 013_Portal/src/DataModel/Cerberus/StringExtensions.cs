/*
 * Converts strings to UTF-8 bytes and splits semicolon-separated token strings into lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Portal.DataModel.Cerberus
{
    public static class StringExtensions
    {
        public const char TokenizeStringDelimeter = ';';

        public static byte[] UTF8ToBytesArray(this string source)
            => Encoding.UTF8.GetBytes(source);

        /// <summary>
        /// Empty tokens are kept: "a;;b" gives ["a", "", "b"], and "" gives one empty item.
        /// </summary>
        public static List<string> ToListFromTokenizeString(this string source)
            => source.Split(TokenizeStringDelimeter).ToList();
    }
}
