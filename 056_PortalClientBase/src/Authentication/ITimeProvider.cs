/*
 * Returns the current time as a DateTime; its kind is up to implementations.
 */
using System;

namespace Portal.Client.Base.Authentication
{
    internal interface ITimeProvider
    {
        DateTime GetNowTime();
    }
}
