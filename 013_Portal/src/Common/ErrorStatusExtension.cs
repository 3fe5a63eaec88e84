/*
 * Maps an ErrorStatus value to the HTTP code declared by HttpResponseCodeAttribute on its enum
 * member.
 */
using System;

namespace Portal.Common
{
    public static class ErrorStatusExtension
    {
        public static int GetHttpResponseCode(this ErrorStatus value)
        {
            // Looks the member up by the value's name; a value with no named member, such as an
            // undefined number, finds nothing and falls through to the exception.
            var memberInfo = value.GetType().GetMember(value.ToString());

            if (memberInfo.Length > 0)
            {
                var statusCodes = memberInfo[0].GetCustomAttributes(typeof(HttpResponseCodeAttribute), false);

                if (statusCodes.Length > 0) return ((HttpResponseCodeAttribute) statusCodes[0]).StatusCode;
            }

            throw new Exception($"Не найдено значение response code для '{value}'");
        }
    }
}
