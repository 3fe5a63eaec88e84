/*
 * Calls the broadcasting service's HTTP API to report artifact status for tasks, upload recording
 * audio and video, and start or stop video editor and agent workflows. Each method fills a path
 * template with path variables and query parameters. It sends the request through one sender and
 * one configuration, both built in the constructor. It then either returns the Started flag from a
 * typed response or hands the raw response to EnsureSuccessful with a label. Recording calls pass
 * the domain through GetDomainUrl, so only its host reaches the query string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

using Microsoft.Extensions.Options;

using TelnoVik.Talk.BroadcastingService.Client.Configuration;
using TelnoVik.Talk.BroadcastingService.Client.Responses;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Requests;
using Talk.Platform.Client.Common.Requests.Multipart;

namespace TelnoVik.Talk.BroadcastingService.Client
{
    public class BroadcastingServiceApiClient : IBroadcastingServiceApiClient
    {
        public BroadcastingServiceApiClient(
            IApiSenderFactory factory,
            IOptions<BroadcastingServiceClientConfiguration> config)
        {
            // Combines the options' URL and key with a fixed 20-minute span. Options are read only
            // here, so changes made after construction are never picked up by this instance.
            this.config = new TalkApiClientConfiguration(
                config.Value.Url,
                config.Value.ApiKey,
                TimeSpan.FromMinutes(20));
            // The sender is created once per client. The module registers the client as a
            // singleton, so the whole container uses this one sender.
            sender = factory.Create();
        }

        /// <summary>
        /// Reports that the task's artifacts are loaded. The task id goes in the query string and
        /// no body is sent.
        /// </summary>
        public async Task MarkArtifactsAsLoaded(string broadcastingTaskId)
        {
            (await sender
                .Post(config, "api/broadcastingTasks/readyArtifacts", queryParameters: new[] {("broadcastingTaskId", broadcastingTaskId)}))
                .EnsureSuccessful("Признак, что артефакты загружены");
        }

        /// <summary>
        /// Reports that loading the task's artifacts failed, using the same query-only request
        /// shape as MarkArtifactsAsLoaded.
        /// </summary>
        public async Task ErrorLoadingArtifacts(string broadcastingTaskId)
        {
            (await sender
                .Post(config, "api/broadcastingTasks/errorArtifacts", queryParameters: new[] {("broadcastingTaskId", broadcastingTaskId)}))
                .EnsureSuccessful("Ошибка загрузки артефактов");
        }

        /// <summary>
        /// Reports that no audio was captured for the recording. The recorder key fills the
        /// {recordingKey} slot in the path.
        /// </summary>
        public async Task MarkAudioNotCaptured(string recorderKey, string domainUrl, string broadcastingTaskId)
        {
            var response = await sender.Post(config, "api/recordings/{recordingKey}/audio/empty", pathVariables: new Dictionary<string, string> {["recordingKey"] = recorderKey}, queryParameters: new[] {("domainUrl", GetDomainUrl(domainUrl).Host), ("broadcastingTaskId", broadcastingTaskId)});

            const string errorCodeKey = "errorCode";
            const string validationErrorKey = "ValidationError";
            const string alreadyUploadedError = "alreadyUploaded";
            // A 400 whose error code is ValidationError and whose details map errorCode to
            // alreadyUploaded counts as success, so repeating the call after an earlier one
            // succeeded does not fail. The null checks let a 400 without details fall through to
            // EnsureSuccessful.
            if (response is {StatusCode: HttpStatusCode.BadRequest, Error.ErrorCode: validationErrorKey} && response.Error.ErrorDetails?.ContainsKey(errorCodeKey) == true && response.Error.ErrorDetails[errorCodeKey]?.ToString() == alreadyUploadedError)
                return;
            response.EnsureSuccessful("Аудио загружено");
        }

        public async Task LoadRecorderAudio(
            string recorderKey,
            string domainUrl,
            string broadcastingTaskId,
            Stream payload)
        {
            // Sends the stream as a multipart part named audio, with file name audio.zip and a
            // generic binary content type. This method does not dispose the stream.
            var audioBinaryContent = MultipartFormDataRequest.Create("audio", "audio.zip", payload, "application/octet-stream");
            var response = await sender.Post(config, "api/recordings/{recordingKey}/audio", audioBinaryContent, pathVariables: new Dictionary<string, string> {["recordingKey"] = recorderKey}, queryParameters: new[] {("domainUrl", GetDomainUrl(domainUrl).Host), ("broadcastingTaskId", broadcastingTaskId)});
            const string errorCodeKey = "errorCode";
            const string validationErrorKey = "ValidationError";
            const string alreadyUploadedError = "alreadyUploaded";
            // Same already-uploaded rule as MarkAudioNotCaptured: such a 400 returns quietly, and
            // any other outcome goes to EnsureSuccessful.
            if (response is {StatusCode: HttpStatusCode.BadRequest, Error.ErrorCode: validationErrorKey} && response.Error.ErrorDetails?.ContainsKey(errorCodeKey) == true && response.Error.ErrorDetails[errorCodeKey]?.ToString() == alreadyUploadedError)
                return;
            response.EnsureSuccessful("Аудио загружено");

        }

        public async Task LoadRecorderVideo(string recorderKey,
                                            string domainUrl,
                                            string broadcastingTaskId,
                                            Stream payload)
        {
            // Video goes as part video, file recording.mp4, type video/mp4. Unlike the audio
            // upload, an already-uploaded 400 is not excused here.
            var videoBinaryContent = MultipartFormDataRequest.Create("video", "recording.mp4", payload, "video/mp4");
            (await sender.Post(config, "api/recordings/{recordingKey}/video", videoBinaryContent, pathVariables: new Dictionary<string, string> {["recordingKey"] = recorderKey}, queryParameters: new[] {("domainUrl", GetDomainUrl(domainUrl).Host), ("broadcastingTaskId", broadcastingTaskId)}))
            .EnsureSuccessful("Видео загружено");
        }

        public async Task<bool> CanLoadArtifacts(string broadcastingTaskId)
        {
            var response = await sender.Get(config, "api/broadcastingTasks/canLoadArtifacts", queryParameters: new[] {("broadcastingTaskId", broadcastingTaskId)});
            // Any 400, whatever its body, means the artifacts cannot be loaded and yields false.
            // Other failures reach EnsureSuccessful, and a success yields true.
            if (response.StatusCode == HttpStatusCode.BadRequest)
                return false;

            response.EnsureSuccessful("Проверка возможности загрузки артефактов");
            return true;
        }

        public async Task<bool> StartVideoEditorWorkflow(string recordingId, int version)
        {
            // Posts an empty object as the body and returns the Started flag from the typed
            // response. The version number is turned into text for the {version} path slot.
            var response = await sender.Post<object, TryStartVideoEditorResponse>(
                config,
                "api/recordings/videoeditor/internal/{recordingId}/{version}/start",
                new {},
                pathVariables: new Dictionary<string, string>
                {
                    ["recordingId"] = recordingId,
                    ["version"] = version.ToString()
                });

            return response.EnsureResponse("Запуск host-side workflow edited-версии").Started;
        }

        public async Task<bool> StartVideoEditorCleanupWorkflow(string recordingId, int version)
        {
            // Same request shape as StartVideoEditorWorkflow, sent to the cleanup endpoint instead
            // of the start endpoint.
            var response = await sender.Post<object, TryStartVideoEditorResponse>(
                config,
                "api/recordings/videoeditor/internal/{recordingId}/{version}/cleanup",
                new {},
                pathVariables: new Dictionary<string, string>
                {
                    ["recordingId"] = recordingId,
                    ["version"] = version.ToString()
                });

            return response.EnsureResponse("Запуск host-side cleanup workflow edited-версии").Started;
        }

        public async Task<bool> StartSummaryAgent(string taskId)
        {
            // Starts the summary agent for the task and returns the Started flag read from the
            // response body.
            var response = await sender.Post<object, StartSummaryAgentResponse>(
                config,
                "api/agents/summary/internal/{taskId}/start",
                new {},
                pathVariables: new Dictionary<string, string>
                {
                    ["taskId"] = taskId
                });

            return response.EnsureResponse("Запуск SummaryAgentWorkflow").Started;
        }

        public async Task<bool> StartScenarioAgent(string runId)
        {
            // Starts the scenario agent run. The run id fills the path, and the result is the
            // response's Started flag.
            var response = await sender.Post<object, StartScenarioAgentResponse>(
                config,
                "api/agents/scenario/{runId}/start",
                new {},
                pathVariables: new Dictionary<string, string>
                {
                    ["runId"] = runId
                });

            return response.EnsureResponse("Запуск ScenarioAgentWorkflow").Started;
        }

        public async Task TerminateScenarioAgent(string runId)
        {
            // Termination sends no body and reads no typed response. Only the status is checked.
            var response = await sender.Post(
                config,
                "api/agents/scenario/{runId}/terminate",
                pathVariables: new Dictionary<string, string>
                {
                    ["runId"] = runId
                });

            response.EnsureSuccessful("Завершение ScenarioAgentWorkflow");
        }

        /// <summary>
        /// Adds an https scheme when the text has no "://", so a bare host can be parsed; a value
        /// that already has a scheme is kept as it is. Callers read only Host, so any path or port
        /// is dropped. A null argument throws at Contains, and text that is still not a valid URI
        /// throws from the Uri constructor.
        /// </summary>
        private static Uri GetDomainUrl(string domainAddress)
        {
            if (!domainAddress.Contains(Uri.SchemeDelimiter))
                domainAddress = Uri.UriSchemeHttps + Uri.SchemeDelimiter + domainAddress;
            return new Uri(domainAddress);
        }

        private readonly ITalkApiSender sender;
        private readonly TalkApiClientConfiguration config;
    }
}
