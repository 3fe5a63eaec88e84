/*
 * Checks survey display rules against a real MongoDB. The constructor wires the survey module into
 * a new service container pointed at a database with a random name. Because xUnit builds a new
 * class instance for each test, every test gets its own database. PublishSurvey creates a survey
 * whose period runs from yesterday to tomorrow and publishes it. Each test then records SurveyShow
 * entries for a user key and checks whether GetPostMeetingSurvey still offers the survey to that
 * user.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Surveys.Entities;
using TelnoVik.Talk.Surveys.Services;

namespace TelnoVik.Talk.Surveys.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class SurveysServiceTests
{
    private readonly ISurveysService _surveys;

    public SurveysServiceTests()
    {
        // MONGO_URL replaces the local default. The database name gets the first 8 hex characters
        // of a new Guid, so databases from earlier runs or other instances are never reused.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_surveys_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        // The connection string is the only setting given. The same configuration object goes to
        // both the cache and the Mongo context registrations.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        services.AddCacheConfiguration(configuration, new HostingEnvironment { ApplicationName = "tests", EnvironmentName = Environments.Development });
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new SurveyModule().ConfigureDependencies(services);
        // The survey service is resolved once per test instance and shared by that test's calls.
        _surveys = services.BuildServiceProvider().GetRequiredService<ISurveysService>();
    }

    [Fact]
    public async Task Published_survey_is_shown_once_per_day_and_not_again()
    {
        var survey = await PublishSurvey(SurveyFrequency.OncePerDay);

        // The first query for user-1 must find the survey. The show recorded next, dated now, is
        // what hides it from user-1. User-2 has no show, so it is still offered to user-2: shows
        // count per user key.
        Assert.Equal(survey.Id, (await _surveys.GetPostMeetingSurvey(survey.DomainId, "user-1"))?.Id);
        await _surveys.Create(new SurveyShow { DomainId = survey.DomainId, SurveyId = survey.Id, UserKey = "user-1", ShowDate = DateTime.UtcNow });

        Assert.Null(await _surveys.GetPostMeetingSurvey(survey.DomainId, "user-1"));
        Assert.Equal(survey.Id, (await _surveys.GetPostMeetingSurvey(survey.DomainId, "user-2"))?.Id);
    }

    /// <summary>
    /// Each row is a frequency, the days since the last show and whether the survey is offered
    /// again. For example, OncePerWeek is hidden after 6 days but offered after 8. EveryMeeting is
    /// offered even at 0 days. OncePerMonth is still hidden at 29 days, and OncePerQuarter is
    /// offered at 91.
    /// </summary>
    [Theory]
    [InlineData(SurveyFrequency.EveryMeeting, 0, true)]
    [InlineData(SurveyFrequency.OncePerWeek, 6, false)]
    [InlineData(SurveyFrequency.OncePerWeek, 8, true)]
    [InlineData(SurveyFrequency.OncePerMonth, 29, false)]
    [InlineData(SurveyFrequency.OncePerQuarter, 91, true)]
    public async Task Frequency_decides_whether_a_shown_survey_is_shown_again(SurveyFrequency frequency, int daysSinceShow, bool shown)
    {
        var survey = await PublishSurvey(frequency);
        // ShowDate is moved back by daysSinceShow, so the frequency window is measured from that
        // earlier time.
        await _surveys.Create(new SurveyShow { DomainId = survey.DomainId, SurveyId = survey.Id, UserKey = "user-1", ShowDate = DateTime.UtcNow.AddDays(-daysSinceShow) });

        Assert.Equal(shown, await _surveys.GetPostMeetingSurvey(survey.DomainId, "user-1") != null);
    }

    [Fact]
    public async Task Unpublishing_clears_the_shows_so_the_survey_is_offered_again()
    {
        var survey = await PublishSurvey(SurveyFrequency.OncePerQuarter);
        await _surveys.Create(new SurveyShow { DomainId = survey.DomainId, SurveyId = survey.Id, UserKey = "user-1", ShowDate = DateTime.UtcNow });
        // With OncePerQuarter and a show dated now, the survey would stay hidden. Unpublishing and
        // publishing again is expected to drop that show, so user-1 is offered the survey again.
        await _surveys.Unpublish(survey.Id, survey.DomainId, "admin");
        await _surveys.Publish(survey.Id, survey.DomainId);

        Assert.Equal(survey.Id, (await _surveys.GetPostMeetingSurvey(survey.DomainId, "user-1"))?.Id);
    }

    private async Task<Survey> PublishSurvey(SurveyFrequency frequency)
    {
        // Id and DomainId are random, so one test never reads another's survey.
        var survey = await _surveys.Create(new Survey
        {
            Id = Guid.NewGuid().ToString("N"),
            DomainId = "domain-" + Guid.NewGuid().ToString("N")[..8],
            Name = "После встречи",
            Url = "https://surveys.example/1",
            Frequency = frequency,
            Period = new SurveyPeriod { StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) },
        });
        // The survey returned by Publish is what tests use for Id and DomainId.
        return await _surveys.Publish(survey.Id, survey.DomainId);
    }
}
