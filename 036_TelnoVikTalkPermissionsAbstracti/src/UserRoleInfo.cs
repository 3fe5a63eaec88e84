namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

/// <summary>
/// Role summary without permissions. Description and Editable are optional init-only values.
/// </summary>
public class UserRoleInfo(string roleId, string title, bool clientVisible)
    : UserRoleRef(roleId, title)
{
    public string? Description { get; init; }

    public bool Editable { get; init; }

    // Если true, то роль можно использовать на фронте: в форме назначения ролей, в форме управления ролями и т.д. На фронт приходят только роли с ClientVisible: true.
    // При этом доступными разрешения в этой роли будут только с ClientVisible: true. Разрешения с ClientVisible: false в роли не будет на фронте.
    // Если false, то скрывать нужно на уровне бэка и не давать работать с этой ролью. При этом если раньше роль была доступна, и в форме управления ролями мы ее могли
    // отредактировать, а теперь роль стала невидима - в данце случае эта роль будже получать разрешения с ClientVisible: false.
    public bool ClientVisible { get; } = clientVisible;
}
