/*
 * Answers whether a given Uri counts as whitelisted, as a boolean.
 */
using System;

namespace Drive2.Client
{
    internal interface IUserUrlValidator
    {
        bool IsWhitelisted(Uri url);
    }
}
