/*
 * Returns the part of the flowing userCallContextData property before its first semicolon, for
 * example abc from abc;def. It returns an empty string when the property is absent.
 */
using System;

using Vostok.Context;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    internal class DefaultUserInfoProvider : IUserInfoProvider
    {
        public string Get()
        {
            var userCallContext = FlowingContext.Properties.Get<string>("userCallContextData");
            var userCallContextData = userCallContext?.Split(new[] { ";" }, StringSplitOptions.None) ?? new[] { string.Empty };
            return userCallContextData[0];
        }
    }
}
