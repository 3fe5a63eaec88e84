/*
 * Implements the recognizer provider without any remote call. Both recognition methods return an
 * already completed task whose status is Error, and preparing a media path yields an empty string.
 */
using System;
using System.Threading.Tasks;

using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Responses;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.SpeechToTextApi;
using SpeechCore.Api.SpeechCore.SpeechToText.Models.LongRunningTasks;

namespace TelnoVik.Talk.SpeechCoreClient.Recognition;

public class NoopLongRunningRecognizerProvider : ILongRunningRecognizerProvider
{
    /// <summary>
    /// Only Status is set, so every other property of the returned task keeps its default value.
    /// </summary>
    public Task<LongRunningRecognitionTask> RecognizeAsync(LongRunningRecognitionTaskForm taskForm)
        => Task.FromResult(new LongRunningRecognitionTask
        {
            Status = LongRunningRecognitionTaskStatus.Error,
        });

    public Task<LongRunningRecognitionTask> GetTaskAsync(Guid taskId)
        => Task.FromResult(new LongRunningRecognitionTask
        {
            Status = LongRunningRecognitionTaskStatus.Error,
        });

    /// <summary>
    /// Returns an empty string rather than null, so callers always get a non-null path with no
    /// content.
    /// </summary>
    public Task<string> PrepareMediaDrive2PathAsync(string fileName, int daysToLive)
        => Task.FromResult(string.Empty);
}
