/*
 * Holds the latest known property of each name for one member of a whiteboard session, keyed by
 * property name in a concurrent dictionary. Every write goes through the private TryUpdate, which
 * rejects properties of another type or another object id and merges each one into what is already
 * stored. The public Update overloads apply client or user-info changes. The internal *IfNeed
 * methods build server-side properties that switch a member to deleted, restored, cursor-hidden or
 * selection-cleared, and they write only when the stored value differs. Each of these methods
 * reports through its out parameter the property that ends up stored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using TelnoVik.Talk.WebSockets;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;
using TelnoVik.Talk.Whiteboards.Server.Exceptions;
using TelnoVik.Talk.Whiteboards.Server.Extensions;

namespace TelnoVik.Talk.Whiteboards.Server.Session.State;

public class WhiteboardMemberState
{
    internal WhiteboardMemberState(string sessionHash)
    {
        _sessionHash = sessionHash;
    }

    public IEnumerable<WhiteboardSingleProperty> GetProperties()
    {
        return _properties.Values;
    }

    /// <summary>
    /// Returns only the properties that changed, so the caller has something to send. Incoming user
    /// info also sets "deleted" back to false, which brings back a member that was removed earlier.
    /// </summary>
    public IList<WhiteboardSingleProperty> Update(WsUserInfo userInfo)
    {
        var userInfoProperty = userInfo.ToUserInfoProperty(_sessionHash);
        var updateProperties = new List<WhiteboardSingleProperty>();
        if (TryUpdate(userInfoProperty, out var actualUserInfoProperty))
            updateProperties.Add(actualUserInfoProperty);
        if (RestoreIfNeed(out var actualDeletedProperty))
            updateProperties.Add(actualDeletedProperty);
        return updateProperties;
    }

    /// <summary>
    /// Results are ignored. An invalid property throws and stops the loop, and the properties
    /// before it stay applied.
    /// </summary>
    public void Update(IEnumerable<WhiteboardSingleProperty> properties)
    {
        foreach (var property in properties)
        {
            TryUpdate(property, out _);
        }
    }

    /// <summary>
    /// Reads userInfo.isRecorder. A missing userInfo, a non-object userInfo, a missing flag or a
    /// non-bool flag all give false.
    /// </summary>
    public bool IsRecorder()
    {
        if (!_properties.TryGetValue(Properties.UserInfo, out var objectProperty) ||
            objectProperty.Value is not WhiteboardObjectPropertyValue objectPropertyValue)
            return false;

        if (!objectPropertyValue.Value.TryGetValue(Properties.IsRecorder, out var isRecorderProperty) ||
            isRecorderProperty is not WhiteboardSimplePropertyValue<bool> booleanPropertyValue)
            return false;

        return booleanPropertyValue.Value;
    }

    internal bool RestoreIfNeed(out WhiteboardSingleProperty actualDeletedProperty)
    {
        return TryUpdateDeleteProperty(newValue: false, out actualDeletedProperty);
    }

    internal bool RemoveIfNeed(out WhiteboardSingleProperty actualDeletedProperty)
    {
        return TryUpdateDeleteProperty(newValue: true, out actualDeletedProperty);
    }

    /// <summary>
    /// A missing cursor is created at rev 0 as a void value. A non-void cursor is replaced with rev
    /// one higher, for example rev 3 becomes 4, and a null rev becomes 1 through GetValueOrDefault.
    /// </summary>
    internal bool HideCursorIfNeed(out WhiteboardSingleProperty actualCursorProperty)
    {
        if (!_properties.TryGetValue(Properties.Cursor, out var cursorProperty))
        {
            var newCursorProperty = CreateProperty(Properties.Cursor, 0, new WhiteboardVoidPropertyValue());
            return TryUpdate(newCursorProperty, out actualCursorProperty);
        }

        // A cursor that is already void is left alone and reported as unchanged.
        if (cursorProperty.Value is not WhiteboardVoidPropertyValue)
        {
            var newCursorProperty = CreateProperty(Properties.Cursor, cursorProperty.Rev.GetValueOrDefault() + 1, new WhiteboardVoidPropertyValue());
            return TryUpdate(newCursorProperty, out actualCursorProperty);
        }

        actualCursorProperty = cursorProperty;
        return false;
    }

    /// <summary>
    /// Clears the selection the same way as the cursor: it creates an empty array at rev 0, or
    /// bumps the rev when the stored array has items. A selection that is empty, null or not an
    /// array stays as it is.
    /// </summary>
    internal bool HideSelectionIfNeed(out WhiteboardSingleProperty actualSelectionProperty)
    {
        if (!_properties.TryGetValue(Properties.Selection, out var selectionProperty))
        {
            var newSelectionProperty = CreateProperty(Properties.Selection, 0, Array.Empty<double>());
            return TryUpdate(newSelectionProperty, out actualSelectionProperty);
        }

        if (selectionProperty.Value is WhiteboardArrayPropertyValue arrayPropertyValue && arrayPropertyValue.Value is {Count: > 0})
        {
            var newSelectionProperty = CreateProperty(Properties.Selection, selectionProperty.Rev.GetValueOrDefault() + 1, Array.Empty<double>());
            return TryUpdate(newSelectionProperty, out actualSelectionProperty);
        }

        actualSelectionProperty = selectionProperty;
        return false;
    }

    /// <summary>
    /// Shared by RestoreIfNeed (false) and RemoveIfNeed (true). If "deleted" is stored as something
    /// other than a bool, nothing is written and false is returned.
    /// </summary>
    private bool TryUpdateDeleteProperty(bool newValue, out WhiteboardSingleProperty actualDeletedProperty)
    {
        if (!_properties.TryGetValue(Properties.Deleted, out var deletedProperty))
        {
            var newDeletedProperty = CreateProperty(Properties.Deleted, 0, newValue);
            return TryUpdate(newDeletedProperty, out actualDeletedProperty);
        }

        if (deletedProperty.Value is WhiteboardSimplePropertyValue<bool> booleanPropertyValue && booleanPropertyValue.Value != newValue)
        {
            var newDeletedProperty = CreateProperty(Properties.Deleted, deletedProperty.Rev.GetValueOrDefault() + 1, newValue);
            return TryUpdate(newDeletedProperty, out actualDeletedProperty);
        }

        actualDeletedProperty = deletedProperty;
        return false;
    }

    /// <summary>
    /// Both checks come before the write, so a foreign property never reaches the dictionary. An
    /// object id that differs from this member's session hash is reported as
    /// SessionPermissionDenied.
    /// </summary>
    private bool TryUpdate(WhiteboardSingleProperty newProperty, out WhiteboardSingleProperty actualProperty)
    {
        if (newProperty.Type != Type)
            throw new WhiteboardUpdateSessionException($"Некорректный тип объекта {newProperty.Type}. Ожидается member");
        if (newProperty.ObjId != _sessionHash)
            throw new WhiteboardUpdateSessionException("Неожиданное значение идентификатора объекта", WhiteboardUpdateErrors.SessionPermissionDenied);

        // On the add path newProperty itself is stored. On the update path the stored value is
        // whatever Merge returns, which may be the old property.
        actualProperty = _properties.AddOrUpdate(newProperty.Name,
                                                  _ => newProperty,
                                                  (_, oldProperty) => oldProperty.Merge(newProperty));

        // A true result means the dictionary now holds a value equal to newProperty by ==. The
        // callers use this as "the change was accepted".
        return actualProperty == newProperty;
    }

    private WhiteboardSingleProperty CreateProperty<T>(string propertyName, int rev, T value)
    {
        // Member properties are created without a nonce, whereas spotlight properties use one.
        return WhiteboardPropertyHelper.CreateProperty(_sessionHash, propertyName, Type, withNonce: false, rev, value);
    }

    /// <summary>
    /// Overload for array values. It is chosen for the empty double array used to clear a
    /// selection.
    /// </summary>
    private WhiteboardSingleProperty CreateProperty<T>(string propertyName, int rev, T[] value)
    {
        return WhiteboardPropertyHelper.CreateProperty(_sessionHash, propertyName, Type, withNonce: false, rev, value);
    }

    public static class Properties
    {
        public const string UserInfo = "userInfo";
        public const string Key = "userKey";
        public const string Name = "userName";
        public const string Post = "post";
        public const string AvatarUrl = "avatarUrl";
        public const string IsAuthenticated = "isAuthenticated";
        public const string IsCurrent = "isCurrent";
        public const string Deleted = "deleted";
        public const string Cursor = "cursor";
        public const string Selection = "selection";

        public const string IsRecorder = "isRecorder";
    }

    public const string Type = "member";

    /// <summary>
    /// Holds one entry per property name, and AddOrUpdate keeps each read-merge-write on a name
    /// atomic.
    /// </summary>
    private readonly ConcurrentDictionary<string, WhiteboardSingleProperty> _properties = new();
    private readonly string _sessionHash;
}
