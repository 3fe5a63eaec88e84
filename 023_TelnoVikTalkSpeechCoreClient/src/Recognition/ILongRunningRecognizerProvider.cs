/*
 * Declares long-running speech recognition: submitting a task form, fetching a task by id, and
 * preparing a storage path for a media file that lives a given number of days.
 */
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Responses;

namespace TelnoVik.Talk.SpeechCoreClient.Recognition;

public interface ILongRunningRecognizerProvider
{
    Task<LongRunningRecognitionTask?> RecognizeAsync(LongRunningRecognitionTaskForm taskForm);
    Task<LongRunningRecognitionTask?> GetTaskAsync(Guid taskId);
    Task<string> PrepareMediaDrive2PathAsync(string fileName, int daysToLive);
}
