/*
 * Stores the properties of one spotlight object and validates each incoming one before merging it.
 * The checks ensure the type and object id match. For the "session" property they also ensure that
 * the sender may start it: an all-target spotlight may only name the sender as presenter, and a
 * user-target one must include the sender as presenter or viewer, with two different people.
 * DisableSpotlightIfNeed marks the spotlight deleted from the server side. GetPresenterId exposes
 * who presents so that the session state can find spotlights by presenter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;
using TelnoVik.Talk.Whiteboards.Server.Exceptions;
using TelnoVik.Talk.Whiteboards.Server.Extensions;
using TelnoVik.Talk.Whiteboards.Helpers;

namespace TelnoVik.Talk.Whiteboards.Server.Session.State;

public class WhiteboardSpotlightState
{
    public static class Properties
    {
        public const string Session = "session";
        public const string Target = "target";
        public const string TargetId = "targetId";
        public const string PresenterId = "presenterId";
        public const string Deleted = "deleted";
    }

    public static class Targets
    {
        public const string All = "all";
        public const string User = "user";
    }

    public const string Type = "spotlight";

    internal WhiteboardSpotlightState(string spotlightObjId)
    {
        _spotlightObjId = spotlightObjId;
    }

    public IEnumerable<WhiteboardSingleProperty> GetProperties()
    {
        return _properties.Values;
    }

    /// <summary>
    /// Validation runs first and throws on failure, so a rejected property is never stored. The
    /// true or false result follows the same rule as in the member state.
    /// </summary>
    public bool TryUpdate(WhiteboardSingleProperty newProperty, string? currentMemberSessionHash, out WhiteboardSingleProperty actualProperty)
    {
        ValidateProperty(newProperty, currentMemberSessionHash);
        actualProperty = _properties.AddOrUpdate(newProperty.Name,
                                                  _ => newProperty,
                                                  (_, oldProperty) => oldProperty.Merge(newProperty));

        return actualProperty == newProperty;
    }

    public void Update(IEnumerable<WhiteboardSingleProperty> properties, string currentMemberSessionHash)
    {
        foreach (var property in properties)
        {
            TryUpdate(property, currentMemberSessionHash, out _);
        }
    }

    /// <summary>
    /// A null currentMemberSessionHash only matters for the "session" property, because the other
    /// names skip the permission checks.
    /// </summary>
    private void ValidateProperty(WhiteboardSingleProperty property, string? currentMemberSessionHash)
    {
        if (property.Type != Type)
            throw new WhiteboardUpdateSessionException($"Некорректный тип объекта {property.Type}. Ожидается spotlight");
        if (property.ObjId != _spotlightObjId)
            throw new WhiteboardUpdateSessionException("Неожиданное значение идентификатора объекта");

        // Only "session" carries content rules; any other name, such as deleted or targetId,
        // passes once type and id match.
        switch (property.Name)
        {
            case Properties.Session:
            {
                if (property.Value is not WhiteboardObjectPropertyValue sessionPropertyValue)
                    throw new WhiteboardUpdateSessionException("Неизвестный формат свойства session");
                var target = GetSessionPropertyValue<string>(sessionPropertyValue, Properties.Target);
                // The value is read as a string, so a missing or non-string target throws before
                // this allowed-value check.
                if (!new[] {Targets.All, Targets.User}.Contains(target))
                    throw new WhiteboardUpdateSessionException("Параметр target может принимать только значения all или user");
                var presenterId = GetSessionPropertyValue<string>(sessionPropertyValue, Properties.PresenterId);
                switch (target)
                {
                    // With member "A", presenter "A" passes and presenter "B" throws.
                    case Targets.All:
                        //если target=all, то разрешено указывать в качестве ведущего только себя
                        if (presenterId != currentMemberSessionHash)
                            throw new WhiteboardUpdateSessionException("При включении общей spotlight-сессии разрешено указывать в качестве презентующего только себя", WhiteboardUpdateErrors.SessionPermissionDenied);
                        break;
                    case Targets.User:
                        var targetId = GetSessionPropertyValue<string>(sessionPropertyValue, Properties.TargetId);
                        // With member "A", presenter "A" and target "B" passes, and presenter "B"
                        // and target "A" passes as well. Presenter "B" and target "C" throws.
                        if (targetId != currentMemberSessionHash && presenterId != currentMemberSessionHash)
                            throw new WhiteboardUpdateSessionException("При включении частной spotlight-сессии текущий пользователь должен быть указан либо в качестве презентующего, либо в качестве наблюдателя", WhiteboardUpdateErrors.SessionPermissionDenied);
                        // Checked after the membership test, so presenter "A" with target "A" is
                        // rejected even when the sender is "A".
                        if (targetId == presenterId)
                            throw new WhiteboardUpdateSessionException("Запрещается указывать себя и в качестве презентующего и в качестве наблюдателя", WhiteboardUpdateErrors.SessionPermissionDenied);
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Writes with a null member hash, which is allowed here because the property is "deleted" and
    /// not "session".
    /// </summary>
    internal bool DisableSpotlightIfNeed(out WhiteboardSingleProperty actualDeletedProperty)
    {
        if (!_properties.TryGetValue(Properties.Deleted, out var deletedProperty))
        {
            var newDeletedProperty = CreateProperty(Properties.Deleted, 0, true);
            return TryUpdate(newDeletedProperty, currentMemberSessionHash: null, out actualDeletedProperty);
        }

        // A "deleted" value that is already true, or that is not a bool, is left as it is, and
        // false is returned.
        if (deletedProperty.Value is WhiteboardSimplePropertyValue<bool> {Value: false})
        {
            var newDeletedProperty = CreateProperty(Properties.Deleted, deletedProperty.Rev.GetValueOrDefault() + 1, true);
            return TryUpdate(newDeletedProperty, currentMemberSessionHash: null, out actualDeletedProperty);
        }

        actualDeletedProperty = deletedProperty;
        return false;
    }

    /// <summary>
    /// Returns null when there is no session object. A session object without a string presenterId
    /// throws instead.
    /// </summary>
    internal string? GetPresenterId()
    {
        if (!_properties.TryGetValue(Properties.Session, out var sessionProperty) ||
            sessionProperty.Value is not WhiteboardObjectPropertyValue sessionPropertyValue)
            return null;
        return GetSessionPropertyValue<string>(sessionPropertyValue, Properties.PresenterId);
    }

    /// <summary>
    /// The type must match exactly: a value stored under another generic argument counts as an
    /// unexpected format and throws.
    /// </summary>
    private static T GetSessionPropertyValue<T>(WhiteboardObjectPropertyValue sessionPropertyValue, string propertyName)
    {
        if (!sessionPropertyValue.Value.TryGetValue(propertyName, out var value))
            throw new WhiteboardUpdateSessionException($"Отсутствует обязательный параметр {propertyName}");
        if (value is not WhiteboardSimplePropertyValue<T> simplePropertyValue)
            throw new WhiteboardUpdateSessionException($"Параметр {propertyName} имеет неожиданный формат");
        return simplePropertyValue.Value;
    }

    private WhiteboardSingleProperty CreateProperty<T>(string propertyName, int rev, T value)
    {
        // Unlike member properties, spotlight properties are created with a nonce.
        return WhiteboardPropertyHelper.CreateProperty(_spotlightObjId, propertyName, Type, withNonce: true, rev, value);
    }

    private readonly ConcurrentDictionary<string, WhiteboardSingleProperty> _properties = new();
    private readonly string _spotlightObjId;
}
