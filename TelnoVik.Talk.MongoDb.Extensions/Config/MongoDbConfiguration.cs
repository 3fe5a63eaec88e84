namespace TelnoVik.Talk.MongoDb.Extensions.Config;

public class MongoDbConfiguration
{
    public const string SectionName = "MongoDb";

    public string CommonConnectionString { get; set; } = null!;

    /// <summary>
    /// Empty means the transcript data lives in the common database.
    /// </summary>
    public string? TranscriptConnectionString { get; set; }
}
