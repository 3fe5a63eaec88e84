/*
 * Touch capability of a device, with Unknown as the default zero.
 */
namespace Talk.Platform.Common.Data;

public enum DeviceTouchSupport
{
	Unknown = 0,
	Unavailable = 1,
	Available = 2,
}
