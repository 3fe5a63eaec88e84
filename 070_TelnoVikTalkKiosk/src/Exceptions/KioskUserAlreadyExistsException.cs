/*
 * Reports a conflict with an existing user tied to a calendar email, as an
 * EntityAlreadyExistsException with code Kiosks.UserAlreadyExists.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskUserAlreadyExistsException : EntityAlreadyExistsException
    {
        /// <summary>
        /// The email goes into the dictionary and both texts; only the template adds that the kiosk
        /// cannot be changed.
        /// </summary>
        public KioskUserAlreadyExistsException(string email)
            : base(ErrorCodes.Kiosks.UserAlreadyExists,
                   new Dictionary<string, object> {{"email", email}},
                   $"Пользователь с таким календарём уже существует {email}",
                   LogLevel.Warning,
                   "Киоск невозможно изменить - пользователь с календарём {email} уже существует",
                   email)
        {
        }
    }
}
