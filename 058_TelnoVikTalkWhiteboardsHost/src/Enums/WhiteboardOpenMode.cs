namespace TelnoVik.Talk.Whiteboards.Host.Enums;

/// <summary>
/// Explicit values start at 1, so default(WhiteboardOpenMode) = 0 is not a valid mode.
/// </summary>
public enum WhiteboardOpenMode
{
    View = 1,  // Просмотр
    Edit = 2,  // Редактирование
    SilentView = 3,  // Просмотр без присутствия
    SyncDisabled = 4,
}
