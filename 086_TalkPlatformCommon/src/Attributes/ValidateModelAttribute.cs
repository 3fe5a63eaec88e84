/*
 * MVC action filter that runs before the action. When model state holds errors, it joins every
 * error message with "; " and returns a 400 result carrying a TalkError with the validation error
 * code.
 */
using System.Linq;
using System.Net;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

using Talk.Platform.Common.Exceptions;

namespace Talk.Platform.Common.Attributes;

public class ValidateModelAttribute : ActionFilterAttribute
{
	public override void OnActionExecuting(ActionExecutingContext context)
	{
		if (context.ModelState.IsValid)
		{
			return;
		}
		var errors = context
			.ModelState
			.Where(x => x.Value?.Errors.Any() ?? false)
			.SelectMany(x => x.Value.Errors.Select(error => error.ErrorMessage));

		var fullMessage = string.Join("; ", errors);
		var error = new TalkError(HttpStatusCode.BadRequest.ToString(), fullMessage)
		{
			ErrorCode = ErrorCodes.ErrorCodes.Common.ValidationError
		};
		// Setting Result stops the action from running.
		context.Result = new BadRequestObjectResult(error);
	}
}
