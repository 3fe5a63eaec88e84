namespace Talk.Platform.Common.Actors;

/// <summary>
/// Values are implicit from zero, so inserting a member in the middle shifts every later value.
/// </summary>
public enum ActorType
{
	Unknown,
	/// <summary> Анонимный пользователь в браузере </summary>
	Anonymous,
	FullAnonymous,
	Application,
	/// <summary> Сервис, работающий в закрытом контуре </summary>
	Internal,
	InternalClient,
	/// <summary> Пользователь </summary>
	User,
	RegisteredUser = User,
	RegUser = User,
	/// <summary> Анонимный пользователь со своим идентификатором </summary>
	AnonymousUser,
	ServiceUser,
	KioskUser,
	ExternalUser,
	System,
}
