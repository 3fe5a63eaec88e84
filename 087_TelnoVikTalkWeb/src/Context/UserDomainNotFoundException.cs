/*
 * Defines the not-found error for an unknown user domain; HttpExecutionContext passes the request
 * host as the name, which goes into the details and the Trace-level log.
 */
using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using System.Collections.Generic;

namespace TelnoVik.Talk.Web.Context;

public class UserDomainNotFoundException(string domainName)
    : NotFoundException(ErrorCodes.Domains.DomainNotFound, new Dictionary<string, object> { { "domainName", domainName } }, $"Пространство {domainName} не найдено", Microsoft.Extensions.Logging.LogLevel.Trace, logMessageTemplate: "Пространство {domainName} не найдено", logMessageParameters: new object[] { domainName });
