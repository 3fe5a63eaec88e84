/*
 * Declares an internal abstraction that returns the current time as a UTC DateTime.
 */
using System;

namespace Portal.ClientEx.Common.Authentication {
	internal interface ITimeService {
		DateTime GetCurrentUtcTime();
	}
}
