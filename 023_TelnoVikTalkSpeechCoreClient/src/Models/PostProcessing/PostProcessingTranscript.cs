using TelnoVik.Talk.SpeechCoreClient.Extensions;

namespace TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;

/// <summary>
/// Transcript reduced to its id and the plain text of each chunk, in chunk order.
/// </summary>
public class PostProcessingTranscript
{
    /// <summary>
    /// Идентификатор транскрипта.
    /// </summary>
    public required string Id { get; init; }

    /// <summary>
    /// Текст чанков. Каждый чанк - одна реплика.
    /// </summary>
    /// <remarks>
    /// Для получения данных из facade, чанки требуется объединить с таймкодами сегментов.
    /// Для обработки требуется преобразовать в другой формат — см. методы расширения пространства имён 
    /// <see cref="PostProcessingExtensions"/>
    /// </remarks>
    public required string[] Chunks { get; init; }
}
