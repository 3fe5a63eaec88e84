using System;
using System.Linq;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

public class Transcript
{
    public Transcript()
    {
    }

    /// <summary>
    /// Tracks and Errors stay null, not empty, when the source lists are null.
    /// </summary>
    internal Transcript(Guid transcriptId, Guid recordId, TranscriptionResult speechcoreTranscript)
    {
        Id = transcriptId;
        RecordId = recordId;
        Tracks = speechcoreTranscript.Tracks?.Select(t => new Track(t)).ToArray();
        Errors = speechcoreTranscript.Errors?.Select(e => new Error(e)).ToArray();
    }

    /// <summary>
    /// Участники с транскриптом речи
    /// </summary>
    public Track[]? Tracks { get; init; }

    /// <summary>
    /// Фрагменты, при транскрибации которых возникли ошибки
    /// </summary>
    public Error[]? Errors { get; init; }

    /// <summary>
    /// Id транскрипта
    /// </summary>
    public Guid Id { get; init; }

    /// <summary>
    /// Id записи совещания
    /// </summary>
    public Guid RecordId { get; init; }

    /// <summary>
    /// Участник транскрибации речи
    /// </summary>
    public class Track
    {
        /// <summary>
        /// This constructor never sets SpeakerIndex, so it stays null.
        /// </summary>
        public Track(string id, string userName, Chunk[] chunks, bool isDiarized = false, string? speakerId = null, bool isRenamed = false, double? confidence = null)
        {
            Id = id;
            IsDiarized = isDiarized;
            UserName = userName;
            SpeakerId = speakerId;
            IsRenamed = isRenamed;
            Chunks = chunks;
            Confidence = confidence;
        }

        internal Track(TranscriptionTrack speechcoreTrack)
        {
            Id = speechcoreTrack.Id;
            // The null-forgiving operator only silences the compiler, so a null source name
            // reaches UserName unchecked.
            UserName = speechcoreTrack.Name!;
            IsDiarized = speechcoreTrack.IsDiarized;
            SpeakerId = speechcoreTrack.SpeakerId;
            IsRenamed = speechcoreTrack.IsRenamed;
            // Chunks has no null check here, unlike Tracks and Errors in the parent.
            Chunks = speechcoreTrack.Chunks
                .Select(c => new Chunk(c))
                .ToArray();
            Confidence = speechcoreTrack.Confidence;
            // Only this mapping sets SpeakerIndex.
            SpeakerIndex = speechcoreTrack.SpeakerIndex;
        }

        /// <summary>
        /// Куски транскриптов по дорожке
        /// </summary>
        public Chunk[] Chunks { get; }

        /// <summary>
        /// Id участника конференции
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Распознаётся спикеринг в дорожке
        /// </summary>
        public bool IsDiarized { get; }

        /// <summary>
        /// Имя спикера переименовано
        /// </summary>
        public bool IsRenamed { get; }

        /// <summary>
        /// Id спикера в рамках дорожки
        /// </summary>
        public string? SpeakerId { get; }

        /// <summary>
        /// Id спикера в рамках диаризации
        /// </summary>
        public int? SpeakerIndex { get; }

        /// <summary>
        /// Имя участника конференции до транскрибации
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Доверительная вероятность транскрипта
        /// </summary>
        public double? Confidence { get; set; }

        /// <summary>
        /// Чанк транскриписации
        /// </summary>
        public class Chunk
        {
            public Chunk(string id, TimeSpan? startTime, TimeSpan? endTime, string transcript, Word[] words, string? name = null, string? speakerId = null, double? confidence = null)
            {
                Id = id;
                StartTime = startTime;
                EndTime = endTime;
                Transcript = transcript;
                Words = words;
                Name = name;
                SpeakerId = speakerId;
                Confidence = confidence;
            }

            internal Chunk(TranscriptionChunk speechcoreChunk)
            {
                Id = speechcoreChunk.Id;
                StartTime = speechcoreChunk.StartTime;
                EndTime = speechcoreChunk.EndTime;

                // Picks the alternative with the highest confidence and counts a null confidence
                // as 0. For confidences null, 0.4 and 0.9 it picks 0.9. On a tie MaxBy keeps the
                // first. With no alternatives it returns null and the next line throws.
                var bestAlternative = speechcoreChunk.Alternatives.MaxBy(a => a.Confidence ?? 0);

                Transcript = bestAlternative!.Transcript;
                Words = bestAlternative.Words.Select(w => new Word(w)).ToArray();
                Name = speechcoreChunk.Name;
                SpeakerId = speechcoreChunk.SpeakerId;
                // This takes the winning alternative's own confidence, so it stays null even when
                // that alternative won at 0.
                Confidence = bestAlternative.Confidence;
            }

            /// <summary>
            /// Доверительная вероятность транскрипта
            /// </summary>
            public double? Confidence { get; }

            /// <summary>
            /// Конец чанки на дорожке
            /// </summary>
            public TimeSpan? EndTime { get; }

            /// <summary>
            /// Id чанка транскриписации
            /// </summary>
            public string Id { get; }

            /// <summary>
            /// Начало чанки на дорожке
            /// </summary>
            public TimeSpan? StartTime { get; }

            /// <summary>
            /// Полный транскрипт чанки
            /// </summary>
            public string Transcript { get; }

            /// <summary>
            /// Транскрибированные слова
            /// </summary>
            public Word[] Words { get; }

            /// <summary>
            /// Имя спикера. Задаётся при редактировании
            /// </summary>
            public string? Name { get; set; }

            /// <summary>
            /// Id спикера в рамках дорожки
            /// </summary>
            public string? SpeakerId { get; set; }
        }
    }

    /// <summary>
    /// Отдельное слово в транскриции
    /// </summary>
    public class Word
    {
        /// <summary>
        /// The times are required here although the properties are nullable, so words built this
        /// way always carry both times.
        /// </summary>
        public Word(TimeSpan startTime, TimeSpan endTime, string value, double? confidence = null)
        {
            StartTime = startTime;
            EndTime = endTime;
            Value = value;
            Confidence = confidence;
        }

        /// <summary>
        /// Times and confidence are copied as they come from the recognizer, without checks.
        /// </summary>
        internal Word(TranscriptionWord speechcoreWord)
        {
            StartTime = speechcoreWord.StartTime;
            EndTime = speechcoreWord.EndTime;
            Value = speechcoreWord.Word;
            Confidence = speechcoreWord.Confidence;
        }

        /// <summary>
        /// Доверительная вероятность транскрипта
        /// </summary>
        public double? Confidence { get; }

        /// <summary>
        /// Конец слова на дорожке
        /// </summary>
        public TimeSpan? EndTime { get; }

        /// <summary>
        /// Начало слова на дорожке
        /// </summary>
        public TimeSpan? StartTime { get; }

        /// <summary>
        /// Текст слова
        /// </summary>
        public string Value { get; }
    }

    /// <summary>
    /// Ошибка транскрибации
    /// </summary>
    public class Error
    {
        public Error(TimeSpan audioFrom, TimeSpan audioTo, string errorMessage)
        {
            AudioFrom = audioFrom;
            AudioTo = audioTo;
            ErrorMessage = errorMessage;
        }

        internal Error(TranscriptionError speechcoreError)
        {
            AudioFrom = speechcoreError.AudioFrom;
            AudioTo = speechcoreError.AudioTo;
            ErrorMessage = speechcoreError.ErrorMessage;
        }

        /// <summary>
        /// Время начала фрагмента (на записи беседы)
        /// </summary>
        public TimeSpan AudioFrom { get; }

        /// <summary>
        /// Время конца фрагмента (на записи беседы)
        /// </summary>
        public TimeSpan AudioTo { get; }

        /// <summary>
        /// Детали ошибки
        /// </summary>
        public string ErrorMessage { get; }
    }
}
