/*
 * Holds the state of one whiteboard session as two concurrent maps: members by session hash and
 * spotlights by object id. An update group is split by property type. Member properties are routed
 * to the sender's own member state, and spotlight properties are grouped per object id with the
 * sender's hash passed along for permission checks. GetProperties then streams the combined
 * snapshot, members first and spotlights after.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;

using System.Linq;

namespace TelnoVik.Talk.Whiteboards.Server.Session.State;

public class WhiteboardSessionState
{
    internal WhiteboardSessionState()
    {
    }

    public WhiteboardMemberState GetOrAddMemberState(string sessionHash)
    {
        // Under contention the factory may run more than once, but only one instance is kept and
        // returned.
        return _memberStates.GetOrAdd(sessionHash, _ => new WhiteboardMemberState(sessionHash));
    }

    public WhiteboardSpotlightState GetOrAddSpotlightState(string spotlightObjId)
    {
        return _spotlightStates.GetOrAdd(spotlightObjId, _ => new WhiteboardSpotlightState(spotlightObjId));
    }

    public IEnumerable<WhiteboardSpotlightState> GetSpotlightStatesBy(string presenterSessionHash)
    {
        // Spotlights without a session property give null and are skipped. A session property that
        // lacks presenterId makes the enumeration throw.
        return _spotlightStates.Values.Where(spotlightState => spotlightState.GetPresenterId() == presenterSessionHash);
    }

    /// <summary>
    /// Evaluated lazily while the caller enumerates. The predicate can exclude whole members, but
    /// spotlights are always included.
    /// </summary>
    public IEnumerable<WhiteboardSingleProperty> GetProperties(Func<string, WhiteboardMemberState, bool> skipMemberStateCondition)
    {
        foreach (var (sessionHash, memberState) in _memberStates)
        {
            if (skipMemberStateCondition(sessionHash, memberState))
                continue;
            foreach (var property in memberState.GetProperties())
            {
                yield return property;
            }
        }

        foreach (var (_, spotlightState) in _spotlightStates)
        {
            foreach (var property in spotlightState.GetProperties())
            {
                yield return property;
            }
        }
    }

    public void Update(string sessionHash, WhiteboardUpdateGroup updateGroup)
    {
        // Member properties are always applied to the sender's own state. Since that state checks
        // the object id, a property aimed at another member throws.
        var memberProperties = updateGroup.Update.Where(p => p.Type == WhiteboardMemberState.Type).OfType<WhiteboardSingleProperty>().ToList();
        GetOrAddMemberState(sessionHash).Update(memberProperties);

        // Grouping by ObjId lets one update group touch several spotlights, each validated against
        // its own id.
        var spotlightGroupPropertiesByObjId = updateGroup.Update.Where(p => p.Type == WhiteboardSpotlightState.Type)
                                                         .OfType<WhiteboardSingleProperty>()
                                                         .GroupBy(p => p.ObjId)
                                                         .ToList();
        foreach (var spotlightProperties in spotlightGroupPropertiesByObjId)
        {
            GetOrAddSpotlightState(spotlightProperties.Key).Update(spotlightProperties, sessionHash);
        }
    }

    private readonly ConcurrentDictionary<string, WhiteboardMemberState> _memberStates = new();
    private readonly ConcurrentDictionary<string, WhiteboardSpotlightState> _spotlightStates = new();
}
