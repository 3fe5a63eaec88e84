namespace Talk.Platform.Common.Data;

/// <summary>
/// Unknown is -1, so the default value 0 means Personal rather than an unset value.
/// </summary>
public enum DeviceType
{
	/// <summary> Неопределённый (ещё не получивший значение) </summary>
	Unknown = -1,

	/// <summary> Персональный </summary>
	Personal = 0,

	/// <summary> Программно ограниченый (киоск) </summary>
	Kiosk = 1,

	/// <summary> Контроллер </summary>
	Controller = 2,

	/// <summary> Информационная табло </summary>
	Panel = 3,

	/// <summary> Устройство на самообслуживании (администратор) </summary>
	AdminController = 4,

	/// <summary> Устройство на самообслуживании (обычный режим) </summary>
	DynamicController = 5,
}
