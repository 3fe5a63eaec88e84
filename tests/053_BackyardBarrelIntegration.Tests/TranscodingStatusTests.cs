/*
 * Checks Newtonsoft.Json round trips of transcoding and audio processing status with
 * JsonSettingsFactory.Default. camelCase names and enum values are read into their C# members, and
 * a status without files reads as an empty list. Writing leaves out null and default members.
 */
using Backyard.Barrel.Integration;
using Newtonsoft.Json;

namespace Backyard.Barrel.Integration.Tests;

public class TranscodingStatusTests
{
    [Fact]
    public void Stored_transcoding_status_is_read_back()
    {
        const string json = """
            {"status":"error","progress":40,"duration":12,"aspectRatio":"16:9",
             "files":[{"filePath":"v/720.mp4","quality":"720p","status":"complete","progress":100}],
             "errorDetails":{"code":"noVideoStream","description":"no video"}}
            """;

        var info = JsonConvert.DeserializeObject<TranscodingInfo>(json, JsonSettingsFactory.Default);

        Assert.Equal((TranscodingStatus.Error, 40, 12, "16:9"), (info.Status, info.Progress, info.Duration, info.AspectRatio));
        Assert.Equal(TranscodingErrorCode.NoVideoStream, info.ErrorDetails.Code);
        var file = Assert.Single(info.Files);
        Assert.Equal(("v/720.mp4", "720p", TranscodingStatus.Complete), (file.FilePath, file.Quality, file.Status));
    }

    [Fact]
    public void Status_without_files_reads_as_empty_list()
    {
        var info = JsonConvert.DeserializeObject<TranscodingInfo>("{\"status\":\"processing\"}", JsonSettingsFactory.Default);

        Assert.Equal(TranscodingStatus.Processing, info.Status);
        Assert.Empty(info.Files);
    }

    [Fact]
    public void Written_status_uses_camel_case_names_and_omits_defaults()
    {
        var audio = AudioProcessingInfo.Processing;
        audio.ErrorDetails = new AudioProcessingErrorDetails(AudioProcessingErrorCode.NoAudioStream, null);

        // The null description is dropped from errorDetails. Waiting holds only default values, so
        // it writes as an empty object.
        Assert.Equal("{\"status\":\"processing\",\"errorDetails\":{\"code\":\"noAudioStream\"}}", JsonConvert.SerializeObject(audio, JsonSettingsFactory.Default));
        Assert.Equal("{}", JsonConvert.SerializeObject(AudioProcessingInfo.Waiting, JsonSettingsFactory.Default));
    }
}
