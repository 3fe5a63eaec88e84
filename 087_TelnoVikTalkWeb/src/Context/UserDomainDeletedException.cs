/*
 * Defines the not-found error for a deleted user domain, carrying the domain id in its details and
 * logged at Trace level with the id as a structured parameter.
 */
using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using System.Collections.Generic;

namespace TelnoVik.Talk.Web.Context;

public class UserDomainDeletedException(string domainId)
    : NotFoundException(ErrorCodes.Domains.DomainDeleted, new Dictionary<string, object> { { "domainId", domainId } }, $"Пространство {domainId} удалено", Microsoft.Extensions.Logging.LogLevel.Trace, logMessageTemplate: "Пространство {domainId} удалено", logMessageParameters: new object[] { domainId });
