namespace TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

/// <summary>
/// Результат транскрибации записи совещания
/// </summary>
public class TranscribingResult
{
    /// <summary>
    /// Общий статус транскрибации
    /// </summary>
    public TranscribingStatus? Status { get; init; }

    /// <summary>
    /// Ошибка (необязательное поле)
    /// </summary>
    public string? Error { get; init; }
}
