namespace TelnoVik.Talk.ConferencesHistory.Entities;

/// <summary>
/// Something made or shown during a conference (a recording, a whiteboard…), by its type and key.
/// </summary>
public record ConferenceContent(string Type, string Key);
